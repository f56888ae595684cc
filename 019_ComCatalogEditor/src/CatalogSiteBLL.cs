using System.Collections.Generic;
using Any.Core;
using Any.Core.ORM;
using Any.Model;

namespace Com_CatalogEditor
{
    /// <summary>
    /// The catalog rows (CatalogSite). Sort orders the catalogs through the whole tree, so a
    /// catalog put in after another makes room by moving every later Sort one up.
    /// </summary>
    public class CatalogSiteBLL
    {
        private readonly IORM _Orm = new ORMManager();

        public List<CatalogSite> GetModelList()
        {
            return _Orm.FindBy<CatalogSite>(DBSource.Main, null, Expression.OrderAsc("sort"));
        }

        /// <summary>
        /// Frees the Sort after the given one: every catalog sorted after it moves one up.
        /// </summary>
        public void ShiftSortsAfter(int sort)
        {
            _Orm.UpdateBy<CatalogSite>(DBSource.Main, new SetNode("sort=sort+1"), Expression.WhereGt("sort", sort));
        }

        /// <summary>
        /// Adds the catalog and returns its new id.
        /// </summary>
        public int Insert(CatalogSite catalog)
        {
            return _Orm.Save<CatalogSite>(DBSource.Main, catalog);
        }

        public bool Modify(CatalogSite catalog)
        {
            return 0 < _Orm.Update<CatalogSite>(DBSource.Main, catalog);
        }

        public bool DeleteRecord(int catalogId)
        {
            return 0 < _Orm.RemoveBy<CatalogSite>(DBSource.Main, Expression.WhereKeyEqual(catalogId));
        }
    }
}
