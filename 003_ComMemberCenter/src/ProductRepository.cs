using System.Collections.Generic;
using Any.Core;
using Any.Core.ORM;
using Any.Model;

namespace Com_MemberCenter
{
    /// <summary>
    /// The shop's products (the product plugin's rows, main source), read by id.
    /// </summary>
    internal class ProductRepository
    {
        /// <summary>The first of the products named, or null when none is there.</summary>
        public Product FindFirst(List<string> ids)
        {
            List<Product> pList = new List<Product>();
            List<ProductDetail> pdList = new List<ProductDetail>();
            FindWithDetails(ids, ref pList, ref pdList);
            return 0 == pList.Count ? null : pList[0];
        }

        /// <summary>
        /// Adds each product named that is there to pList, and its detail (null when it has none)
        /// at the same place in pdList.
        /// </summary>
        public void FindWithDetails(List<string> ids, ref List<Product> pList, ref List<ProductDetail> pdList)
        {
            IORM orm = new ORMManager();
            foreach (string id in ids ?? new List<string>())
            {
                int productId;
                if (!int.TryParse(id, out productId))
                {
                    continue;
                }
                List<Product> products = orm.FindBy<Product>(DBSource.Main, Expression.WhereKeyEqual(productId), null);
                if (0 == products.Count)
                {
                    continue;
                }
                List<ProductDetail> details = orm.FindBy<ProductDetail>(DBSource.Main, Expression.WhereEqual("productid", productId), Expression.OrderAsc("id"));
                pList.Add(products[0]);
                pdList.Add(0 == details.Count ? null : details[0]);
            }
        }
    }
}
