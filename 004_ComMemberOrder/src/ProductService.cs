using System.Collections.Generic;
using Any.Core;
using Any.Core.ORM;
using Any.Model;

namespace Com_MemberOrder
{
    /// <summary>
    /// Reads the products the orders are for.
    /// </summary>
    public class ProductService
    {
        /// <summary>
        /// The product of the first id, or null.
        /// </summary>
        public Product FindFirst(List<string> ids)
        {
            if (null == ids || 0 == ids.Count)
            {
                return null;
            }
            List<Product> products = new ORMManager().FindBy<Product>(DBSource.Main, Expression.WhereKeyEqual(ids[0]), null);
            return null == products || 0 == products.Count ? null : products[0];
        }
    }
}
