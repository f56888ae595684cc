/*
 * Calls the member-center plugin as signed-up members of role User. Its texts are hidden, so
 * outcomes are matched by text number, and refusals are told apart by which number comes back. A
 * member is made by optionally granting the role every rights registration of the plugin, then
 * signing up and in. Products go to the Main database and orders to the Plugin database, and each
 * Site scope holds the data a test creates.
 */
using Any.Core;
using Any.Core.ORM;
using Any.Model;
using Xunit;

namespace Any.Tests
{
    /// <summary>
    /// 003's texts, field names and the member-rights plugin's key are hidden (TextResolver), so
    /// its answers carry the lookup numbers; a refusal is told apart by its text's number.
    /// </summary>
    public class MemberCenterTests
    {
        /// <summary>A member of role User; with rights, the role holds the shop's registered rights.</summary>
        private static Browser Member(string name, bool withRights)
        {
            // The role id is read from Master, the same database the rights rows are saved to.
            IORM orm = new ORMManager();
            int role = orm.FindBy<UserRole>(DBSource.Master, Expression.WhereEqual("name", "User"), null)[0].Id;
            foreach (UserRoleRightsReg reg in orm.FindBy<UserRoleRightsReg>(DBSource.Master, Expression.WhereEqual("pluginkey", "Com_MemberCenter"), null))
            {
                if (withRights)
                {
                    // One rights row links the role to each of the plugin's registrations; without
                    // rights none are saved.
                    orm.Save(DBSource.Master, new UserRoleRights(0, role, reg.Id, 0, "", 0));
                }
            }
            Site.SignUp(name, "User");
            return Site.SignIn(name);
        }

        private static string Product(int orderType)
        {
            // OrderType is the only varying field; Save returns the new id, given back as a string
            // because the plugin calls take strings.
            return new ORMManager().Save(DBSource.Main, new Product { CatalogId = 1, Title = "Plan " + orderType, OrderType = orderType, MemberPrices = 200,
                CreateId = 1, CreateName = "admin", CreateTime = 20240101000000, EditId = 1, EditName = "admin", EditTime = 20240101000000 }).ToString();
        }

        private static int Order(string productId, string info, int isPay)
        {
            // An order for the given product with its info string and paid flag; Save returns its
            // id.
            return new ORMManager().Save(DBSource.Plugin, new Orders(0, "N1", 2, isPay, 200, int.Parse(productId), "Plan 2", info, 1, 200, 100, 0, "", "", "", 1, "mia", 20240101000000, 20240101000000, 20250101000000));
        }

        [Fact]
        public void ShopNeedsTheRoleToHoldTheShopRights()
        {
            using (new Site())
            {
                Browser mia = Member("mona", false);
                string product = Product(1);
                string page = mia.Call("Com_MemberCenter", "GetMemberCenter");
                // Without rights the page is framed by refusal texts rather than the member
                // center.
                Assert.StartsWith("#1196908618", page);
                Assert.EndsWith("#1196914671", page);
                // Each shop call returns IsSuccess 2 when the role lacks the rights.
                Assert.Contains("\"IsSuccess\":2", mia.Call("Com_MemberCenter", "GetCreateOrderWin", "", "['" + product + "']"));
                Assert.Contains("\"IsSuccess\":2", mia.Call("Com_MemberCenter", "GetBuyWin", "", product));
                Assert.Contains("\"IsSuccess\":2", mia.Call("Com_MemberCenter", "Buy", "", product, "1", "", "false"));
                Assert.Contains("\"IsSuccess\":2", mia.Call("Com_MemberCenter", "BuyAgain", "", "1", "1", ""));
            }
        }

        [Fact]
        public void BuyRefusesQuantitiesOutOfRangeAndOrderTypeZero()
        {
            using (new Site())
            {
                Browser mia = Member("mick", true);
                string product = Product(1);
                // Zero, a million and a non-number all draw the same quantity text.
                foreach (string number in new[] { "0", "1000000", "x" })
                {
                    Assert.Contains("\"Result\":\"#1196910826\"", mia.Call("Com_MemberCenter", "Buy", "", product, number, "", "false"));
                }
                // A different text comes back for 999999 on an order-type-0 product, so this
                // refusal comes from the order type, not the quantity.
                Assert.Contains("\"Result\":\"#1196910787\"", mia.Call("Com_MemberCenter", "Buy", "", Product(0), "999999", "", "false"));
                // No refusal writes an order.
                Assert.Equal(0, new ORMManager().FindAllCount<Orders>(DBSource.Plugin));
            }
        }

        [Fact]
        public void PeriodicBuyNeedsAnInfoNotOrderedYetAndRenewalNoUnpaidOrder()
        {
            using (new Site())
            {
                Browser mia = Member("milo", true);
                string product = Product(2);
                // Order type 2 refuses an empty info.
                Assert.Contains("\"Result\":\"#1196910808\"", mia.Call("Com_MemberCenter", "Buy", "", product, "1", "", "false"));
                Order(product, "a.example", 1);
                // A paid order with the same info makes a new buy of it refused.
                Assert.Contains("\"Result\":\"#1196910771\"", mia.Call("Com_MemberCenter", "Buy", "", product, "1", "a.example", "false"));
                int unpaid = Order(product, "b.example", 0);
                // An unpaid order with the same info gives its own refusal text.
                Assert.Contains("\"Result\":\"#1196910948\"", mia.Call("Com_MemberCenter", "Buy", "", product, "1", "b.example", "false"));
                // BuyAgain on that unpaid order is refused too.
                Assert.Contains("\"Result\":\"#1196910931\"", mia.Call("Com_MemberCenter", "BuyAgain", "", unpaid.ToString(), "1", "b.example"));
            }
        }
    }
}
