using System.Collections.Generic;
using Any.Arithmetic;
using Any.Core;
using Any.Core.ORM;
using Any.Model;

namespace Com_MemberCenter
{
    /// <summary>
    /// The members' orders (plugin source). A periodic order is known by its order info (the
    /// text the buyer enters, e.g. the domain a yearly service is for): renewals of it follow
    /// the latest order with that info.
    /// </summary>
    internal class OrderRepository
    {
        /// <summary>The order of that id, or null.</summary>
        public Orders FindOrder(string orderId)
        {
            int id;
            if (!int.TryParse(orderId, out id))
            {
                return null;
            }
            List<Orders> orders = new ORMManager().FindBy<Orders>(DBSource.Plugin, Expression.WhereKeyEqual(id), null);
            return 0 == orders.Count ? null : orders[0];
        }

        /// <summary>The order with this info that ends last, or null.</summary>
        public Orders FindLastByInfo(string productInfo)
        {
            List<Orders> orders = new ORMManager().FindBys<Orders>(DBSource.Plugin, WhereList.Begin(Expression.WhereEqual("productinfo", productInfo)),
                OrderList.Begin(Expression.OrderDesc("endtime")));
            return 0 == orders.Count ? null : orders[0];
        }

        /// <summary>Adds the order; gives its id.</summary>
        public int Add(Orders order)
        {
            return new ORMManager().Save(DBSource.Plugin, order);
        }

        /// <summary>Whether an order with this info is still unpaid, so it can't be renewed yet.</summary>
        public bool HasUnpaid(string productInfo)
        {
            return 0 < new ORMManager().FindCountBys<Orders>(DBSource.Plugin, WhereList.Begin(Expression.WhereEqual("productinfo", productInfo)).And(Expression.WhereEqual("ispay", 0)));
        }
    }
}
