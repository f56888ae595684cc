/*
 * Reads and tops up a user's wallet balance through the ORM on the Main data source. Both methods
 * find Wallet rows by UserId in ascending WalletId order. TopUp either inserts a new wallet or
 * adds to the stored balance, and every exception becomes 0 or false.
 */
namespace Com_MemberOrder
{
    using Any;
    using Any.Core;
    using Any.Helper;
    using Any.Model;
    using System;
    using System.Collections.Generic;
    using System.Web;
    using ORM = Any.Core.ORM;

    public class WalletBase
    {
        public WalletBase()
        {
        }

        /// <summary>
        /// Returns 0 both when the user has no wallet and when any step throws, so zero alone does
        /// not tell these apart.
        /// </summary>
        public decimal GetMoney(string userId)
        {
            try
            {
                IORM orm = new ORMManager();
                IExpression owner = ORM.Expression.WhereEqual("UserId", userId);
                IExpression expression2 = ORM.Expression.OrderAsc("WalletId");
                List<Wallet> list = orm.FindBy<Wallet>(DBSource.Main, owner, expression2);
                if ((list != null) && (list.Count != 0))
                {
                    return Convert.ToDecimal(list[0].UserMoney);
                }
            }
            catch
            {
            }
            return 0M;
        }

        public bool TopUp(int userId, decimal money)
        {
            try
            {
                IORM orm = new ORMManager();
                List<Wallet> list = orm.FindBy<Wallet>(DBSource.Main, ORM.Expression.WhereEqual("UserId", userId), ORM.Expression.OrderAsc("WalletId"));
                DateTime now = DateTime.Now;
                int num = 0;
                if ((list == null) || (list.Count == 0))
                {
                    // Rounds to two decimals, e.g. 10.456 becomes "10.46" and is stored as the
                    // double 10.46.
                    string str = money.ToString("0.00");
                    double result = 0.0;
                    double.TryParse(str, out result);
                    Wallet wallet = new Wallet(1, userId, result, DateHelper.GetLongFromDate(now), DateHelper.GetLongFromDate(now), DateHelper.GetLongFromDate(now));
                    num = orm.Save<Wallet>(DBSource.Main, wallet);
                }
                else
                {
                    // The database adds the amount itself, and every row with this UserId is
                    // changed, while GetMoney reads only the lowest WalletId.
                    num = orm.UpdateBy<Wallet>(DBSource.Main, ORM.Expression.SetDefine("UserMoney=UserMoney+" + money.ToString("0.00")), ORM.Expression.WhereEqual("UserId", userId));
                }
                // True only when the save or update reports a positive count.
                return (num > 0);
            }
            catch
            {
                return false;
            }
        }
    }
}
