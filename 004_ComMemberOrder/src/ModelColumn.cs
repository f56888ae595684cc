/*
 * Names the database columns the member order code uses in its ORM expressions, with one nested
 * class per model. Keeping the strings here lets the queries and updates share a single spelling
 * of each column.
 */
namespace Com_MemberOrder
{
    /// <summary>
    /// The column names of the tables the member orders read, by model and property.
    /// </summary>
    public static class ModelColumn
    {
        /// <summary>
        /// ProductInfo is the order information that the paid order lookup in OrderService matches
        /// on.
        /// </summary>
        public static class Orders
        {
            public const string Id = "id";
            public const string Title = "producttitle";
            public const string OrderNumber = "ordernumber";
            public const string OrderType = "ordertype";
            public const string IsPay = "ispay";
            public const string ProductInfo = "productinfo";
            public const string Note = "note";
            public const string CreateId = "createid";
            public const string EndTime = "endtime";
        }

        public static class PayHistory
        {
            public const string Id = "id";
        }

        public static class UserRole
        {
            public const string Id = "id";
        }

        public static class UserRoleRelation
        {
            public const string Id = "id";
            public const string UserId = "userid";
        }

        public static class Wallet
        {
            /// <summary>
            /// A Wallet's key column is walletid, not id. Balances are updated by matching on
            /// userid.
            /// </summary>
            public const string Id = "walletid";
            public const string UserId = "userid";
            public const string UserMoney = "usermoney";
        }
    }
}
