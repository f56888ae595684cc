using System.Collections.Generic;
using Any;
using Any.Arithmetic;
using Any.Arithmetic.Tree;
using Any.DB;
using Any.Model;

namespace Com_CatalogEditor
{
    /// <summary>
    /// The catalog tree, built from the catalog rows and kept (in the shared TreeManager store)
    /// per plugin key and tree key until cleared. A plugin's tree carries in each node the
    /// number of the plugin's items in that catalog; the tree of no plugin (empty key) counts 0.
    /// </summary>
    public class CatalogEditorBLL
    {
        private static readonly HashSet<string> _Keys = new HashSet<string>();

        private readonly TreeManager<List<CatalogTreeNode>, CatalogTreeNode> _Trees = new TreeManager<List<CatalogTreeNode>, CatalogTreeNode>();

        public TreeList<CatalogTreeNode> GetTree(string pluginKey, string treeKey)
        {
            string key = GetKey(pluginKey, treeKey);
            lock (_Keys)
            {
                if (!_Trees.IsExist(key))
                {
                    CatalogPluginsBLL plugins = new CatalogPluginsBLL();
                    List<CatalogTreeNode> nodes = new List<CatalogTreeNode>();
                    foreach (CatalogSite cs in new CatalogSiteBLL().GetModelList())
                    {
                        int count = string.IsNullOrEmpty(pluginKey) ? 0 : plugins.FindCount(pluginKey, cs.Id);
                        nodes.Add(new CatalogTreeNode(cs.Id, cs.Name, cs.ParentId, cs.Sort, cs.Bind, cs.Url, count, cs.IsHidden));
                    }
                    _Trees.Add(key, nodes);
                    _Keys.Add(key);
                }
                return _Trees.Get(key);
            }
        }

        /// <summary>
        /// The node with the id, or null.
        /// </summary>
        public TreeNode<CatalogTreeNode> GetTreeNode(string pluginKey, string treeKey, long id)
        {
            return GetTree(pluginKey, treeKey).GetNode(id);
        }

        /// <summary>
        /// The children of the node with the id (empty when there is none); id 0 gives the
        /// top-level catalogs.
        /// </summary>
        public TreeList<CatalogTreeNode> GetTreeChilds(string pluginKey, string treeKey, long id)
        {
            TreeList<CatalogTreeNode> tree = GetTree(pluginKey, treeKey);
            return 0 == id ? tree : _Trees.GetChilds(GetKey(pluginKey, treeKey), id);
        }

        /// <summary>
        /// Drops the plugin's kept tree; an empty plugin key drops every kept tree, as a change
        /// of the catalogs makes them all old.
        /// </summary>
        public void ClearTree(string pluginKey, string treeKey)
        {
            lock (_Keys)
            {
                if (string.IsNullOrEmpty(pluginKey))
                {
                    foreach (string key in _Keys)
                    {
                        _Trees.Remove(key);
                    }
                    _Keys.Clear();
                    return;
                }
                string one = GetKey(pluginKey, treeKey);
                _Trees.Remove(one);
                _Keys.Remove(one);
            }
        }

        /// <summary>
        /// Trees are kept per user database, so a site that changes its database reads anew.
        /// </summary>
        private static string GetKey(string pluginKey, string treeKey)
        {
            return string.Format("catalog|{0}|{1}|{2}", new DALManager().UserDBConnectionString, pluginKey, treeKey).ToLower();
        }
    }
}
