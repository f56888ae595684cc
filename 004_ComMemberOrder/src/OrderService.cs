using System;
using System.Collections.Generic;
using Any.Core;
using Any.Core.ORM;
using Any.Model;

namespace Com_MemberOrder
{
    /// <summary>
    /// Reads and changes the member orders. Paying and deleting act only on unpaid orders; paying
    /// sets the payer's wallet to the balance left, in the same transaction.
    /// </summary>
    public class OrderService
    {
        private readonly IORM _Orm = new ORMManager();

        /// <summary>
        /// The unpaid orders among the ids.
        /// </summary>
        public List<Orders> FindUnpaid(List<string> ids)
        {
            WhereList where = Unpaid(ByKeys(ModelColumn.Orders.Id, ids, true));
            return null == where ? new List<Orders>() : _Orm.FindBys<Orders>(DBSource.Master, where, OrderList.Begin(Expression.OrderAsc(ModelColumn.Orders.Id)));
        }

        /// <summary>
        /// Deletes the unpaid orders among the ids; false when none was deleted.
        /// </summary>
        public bool DeleteUnpaid(string[] ids)
        {
            WhereList where = Unpaid(ByKeys(ModelColumn.Orders.Id, null == ids ? null : new List<string>(ids), true));
            return null != where && 0 < _Orm.RemoveBy<Orders>(DBSource.Master, where);
        }

        /// <summary>
        /// Sets the order's note.
        /// </summary>
        public bool SetNote(string id, string note)
        {
            int key;
            return int.TryParse(id, out key) && 0 < _Orm.UpdateBy<Orders>(DBSource.Master, Expression.SetEqual(ModelColumn.Orders.Note, note), Expression.WhereKeyEqual(key));
        }

        /// <summary>
        /// Marks the unpaid orders among the ids paid and sets the user's wallet to the balance.
        /// </summary>
        public void PayUnpaid(int userId, List<string> ids, decimal balance)
        {
            Pay(userId, Unpaid(ByKeys(ModelColumn.Orders.Id, ids, true)), balance);
        }

        /// <summary>
        /// The paid order with that order information (e.g. a domain) that ends last, or null.
        /// </summary>
        public Orders FindLastPaidByInfo(string productInfo)
        {
            List<Orders> orders = _Orm.FindBys<Orders>(DBSource.Master,
                WhereList.Begin(Expression.WhereEqual(ModelColumn.Orders.ProductInfo, productInfo ?? string.Empty)).And(Expression.WhereEqual(ModelColumn.Orders.IsPay, 1)),
                OrderList.Begin(Expression.OrderDesc(ModelColumn.Orders.EndTime)));
            return null == orders || 0 == orders.Count ? null : orders[0];
        }

        /// <summary>
        /// The unpaid orders with those order numbers.
        /// </summary>
        public List<Orders> FindUnpaidByNumbers(List<string> orderNumbers)
        {
            WhereList where = Unpaid(ByKeys(ModelColumn.Orders.OrderNumber, orderNumbers, false));
            return null == where ? new List<Orders>() : _Orm.FindBys<Orders>(DBSource.Master, where, OrderList.Begin(Expression.OrderAsc(ModelColumn.Orders.Id)));
        }

        /// <summary>
        /// Marks the unpaid orders with those order numbers paid and sets the user's wallet to the balance.
        /// </summary>
        public void PayUnpaidByNumbers(int userId, List<string> orderNumbers, decimal balance)
        {
            Pay(userId, Unpaid(ByKeys(ModelColumn.Orders.OrderNumber, orderNumbers, false)), balance);
        }

        /// <summary>
        /// The orders with those ids, paid or not.
        /// </summary>
        public List<Orders> FindByIds(List<string> ids)
        {
            WhereList keys = ByKeys(ModelColumn.Orders.Id, ids, true);
            return null == keys ? new List<Orders>() : _Orm.FindBys<Orders>(DBSource.Master, keys, OrderList.Begin(Expression.OrderAsc(ModelColumn.Orders.Id)));
        }

        private static void Pay(int userId, WhereList unpaid, decimal balance)
        {
            IORMSession session = new ORMSessionManager();
            session.BeginTransaction();
            if (null != unpaid)
            {
                session.UpdateBy<Orders>(Expression.SetEqual(ModelColumn.Orders.IsPay, 1), unpaid);
            }
            session.UpdateBy<Wallet>(Expression.SetEqual(ModelColumn.Wallet.UserMoney, Convert.ToDouble(balance)), Expression.WhereEqual(ModelColumn.Wallet.UserId, userId));
            session.CommitTransaction(DBSource.Master);
        }

        /// <summary>
        /// The unpaid ones of the rows; null for none.
        /// </summary>
        private static WhereList Unpaid(WhereList keys)
        {
            return null == keys ? null : WhereList.Begin(Expression.WhereEqual(ModelColumn.Orders.IsPay, 0)).AndChild(keys);
        }

        /// <summary>
        /// Rows whose field is one of the values (ids: only whole numbers count); null when no
        /// value counts.
        /// </summary>
        private static WhereList ByKeys(string field, List<string> values, bool isId)
        {
            WhereList any = null;
            foreach (string value in values ?? new List<string>())
            {
                int id = 0;
                if (isId && !int.TryParse(value, out id))
                {
                    continue;
                }
                WhereNode node = Expression.WhereEqual(field, isId ? (object)id : value);
                any = null == any ? WhereList.Begin(node) : any.Or(node);
            }
            return any;
        }
    }
}
