using Any.Core;
using Any.Core.ORM;
using Any.Model;

namespace Com_Product
{
    /// <summary>
    /// The number of products in each catalog (ProductCount, one row per catalog), which the
    /// catalog plugin reads for its tree and before it deletes a catalog.
    /// </summary>
    internal class ProductCountBLL
    {
        private readonly IORM _Orm = new ORMManager();

        /// <summary>
        /// The stored count of the catalog; 0 while it has none.
        /// </summary>
        public int SelectCount(int catalogId)
        {
            System.Collections.Generic.List<ProductCount> rows = _Orm.FindBy<ProductCount>(DBSource.Default, Expression.WhereEqual("CatalogId", catalogId), null);
            return 0 == rows.Count ? 0 : rows[0].Count;
        }

        /// <summary>
        /// Counts the catalog's products and stores the number.
        /// </summary>
        public void UpdateCount(int catalogId)
        {
            int count = _Orm.FindCountBy<Product>(DBSource.Default, Expression.WhereEqual("CatalogId", catalogId));
            if (0 == _Orm.UpdateBy<ProductCount>(DBSource.Default, Expression.SetEqual("Count", count), Expression.WhereEqual("CatalogId", catalogId)))
            {
                _Orm.Save(DBSource.Default, new ProductCount(0, catalogId, count));
            }
        }

        /// <summary>
        /// Drops the catalog's count.
        /// </summary>
        public void DeleteCount(int catalogId)
        {
            _Orm.RemoveBy<ProductCount>(DBSource.Default, Expression.WhereEqual("CatalogId", catalogId));
        }
    }
}
