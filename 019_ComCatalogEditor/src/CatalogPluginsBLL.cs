using System.Collections.Generic;
using Any.Core;
using Any.DB;
using Any.Engine;
using Any.Model;

namespace Com_CatalogEditor
{
    /// <summary>
    /// The plugins whose items belong to catalogs: each enters itself in CatalogPlugins under its
    /// plugin key when installed, and answers FindCount, SaveCount and RemoveCount for a catalog
    /// id. The rows are kept once read, until ClearTemp or another user database.
    /// </summary>
    public class CatalogPluginsBLL
    {
        private static List<CatalogPlugins> _Temp;
        private static string _TempDb;
        private static readonly object _Lock = new object();

        /// <summary>
        /// The number of items each catalog plugin still holds in the catalog, by plugin key.
        /// </summary>
        public Dictionary<string, int> CheckDelete(int catalogId)
        {
            Dictionary<string, int> counts = new Dictionary<string, int>();
            foreach (CatalogPlugins row in GetModelList())
            {
                counts[row.Key] = (int)new PluginManager(row.Key).ExcuteMethod("FindCount", catalogId);
            }
            return counts;
        }

        /// <summary>
        /// The number of items the plugin holds in the catalog; 0 for a plugin that is not a
        /// catalog plugin.
        /// </summary>
        public int FindCount(string pluginKey, int catalogId)
        {
            CatalogPlugins row = GetModelList().Find(p => string.Equals(p.Key, pluginKey, System.StringComparison.OrdinalIgnoreCase));
            return null == row ? 0 : (int)new PluginManager(row.Key).ExcuteMethod("FindCount", catalogId);
        }

        /// <summary>
        /// Drops the deleted catalog's counts from every catalog plugin.
        /// </summary>
        public void DeleteRecord(int catalogId)
        {
            foreach (CatalogPlugins row in GetModelList())
            {
                new PluginManager(row.Key).ExcuteMethodNone("RemoveCount", catalogId);
            }
        }

        public void ClearTemp()
        {
            lock (_Lock)
            {
                _Temp = null;
            }
        }

        /// <summary>
        /// Rereads the plugins and has each start the new catalog's count.
        /// </summary>
        public void ClearTemp(int catalogId)
        {
            ClearTemp();
            foreach (CatalogPlugins row in GetModelList())
            {
                new PluginManager(row.Key).ExcuteMethodNone("SaveCount", catalogId);
            }
        }

        private static List<CatalogPlugins> GetModelList()
        {
            lock (_Lock)
            {
                string db = new DALManager().UserDBConnectionString;
                if (null == _Temp || _TempDb != db)
                {
                    _Temp = new ORMManager().FindAll<CatalogPlugins>(DBSource.Main);
                    _TempDb = db;
                }
                return _Temp;
            }
        }
    }
}
