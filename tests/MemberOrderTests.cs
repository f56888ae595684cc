/*
 * Tests the member-order plugin through the dispatcher as a signed-in member of the User role.
 * Orders are written directly into the Master database instead of being placed through the shop.
 * Member signs up, grants the User role the first rights entry registered for the plugin, saves a
 * pay setting with an Alipay account, and then signs in. Every test that makes orders calls Member
 * first, because UserId needs the account. Answers are checked by IsSuccess and by the literal
 * code strings the plugin returns. The callback test switches the static Notify.Verified on and
 * resets it in finally.
 */
using System;
using System.Collections.Generic;
using Any.Core;
using Any.Core.ORM;
using Any.Helper;
using Any.Model;
using Com_MemberOrder;
using Newtonsoft.Json.Linq;
using Xunit;
using Notify = Com.Alipay.Notify;

namespace Any.Tests
{
    /// <summary>
    /// The member orders (004) of a member signed in to a shop that takes Alipay. The orders are
    /// made as 003 places them; the texts of the plugin are hidden, so a result is told by the
    /// number of its text ("#-…", the stand-in's answer).
    /// </summary>
    public class MemberOrderTests
    {
        /// <summary>
        /// Shared by all helpers. Each call names the database it reads or writes.
        /// </summary>
        private static readonly IORM Orm = new ORMManager();

        /// <summary>A member of the role User, which is given one of the plugin's rights.</summary>
        private static Browser Member(string name)
        {
            Site.SignUp(name, "User");
            int role = Orm.FindBy<UserRole>(DBSource.Master, Expression.WhereEqual("name", "User"), null)[0].Id;
            // Gives the User role the first rights entry found under the plugin key. Without it, a
            // signed-in member is refused like the anonymous browser in the first test.
            Orm.Save(DBSource.Master, new UserRoleRights(0, role, Orm.FindBy<UserRoleRightsReg>(DBSource.Master, Expression.WhereEqual("pluginkey", "Com_MemberOrder"), null)[0].Id));
            // A PaySetting row with an Alipay account is saved for each member made. It supplies
            // the account the Alipay forms are built for.
            Orm.Save(DBSource.Master, new PaySetting { AlipayAccount = "shop@example.test" });
            return Site.SignIn(name);
        }

        private static int UserId(string name)
        {
            return Orm.FindBy<User>(DBSource.Master, Expression.WhereEqual("name", name), null)[0].Id;
        }

        /// <summary>A one-off order of the user, made the given hours ago.</summary>
        private static int Order(string user, double price, int isPay = 0, int hours = 0)
        {
            // The time is moved back by the given hours and stored in DateHelper's long form in
            // both time fields. For example, hours = 25 makes an order just over a day old for the
            // pay window's age check.
            long time = DateHelper.GetLongFromDate(DateTime.Now.AddHours(-hours));
            // The order number is "N" plus the price, e.g. "N30" for 30, which the Alipay form
            // test looks for. isPay 1 marks the order as paid.
            return Orm.Save(DBSource.Master, new Orders(0, "N" + price, 1, isPay, price, 1, "Pen", "", 1, price, 100, 0, "", "", "", UserId(user), user, time, time, 0));
        }

        private static Orders Row(int id)
        {
            // Find(o => true) returns the first row, or null when the key is gone. This lets the
            // delete test assert null instead of catching an index error.
            return Orm.FindBy<Orders>(DBSource.Master, Expression.WhereKeyEqual(id), null).Find(o => true);
        }

        private static string Call(Browser member, string method, params string[] args)
        {
            return member.Call("Com_MemberOrder", method, args);
        }

        private static JObject Json(Browser member, string method, params string[] args)
        {
            return JObject.Parse(Call(member, method, args));
        }

        private static string Ids(params int[] ids)
        {
            // Joins the ids into a JSON array of strings. For example, Ids(4, 5) gives ["4","5"].
            return "[\"" + string.Join("\",\"", ids) + "\"]";
        }

        [Fact]
        public void OrderPageOpensForAMemberOnly()
        {
            using (new Site())
            {
                Assert.Contains("会员订单", Call(Member("omia"), "GetMemberOrder"));
                // An anonymous browser gets a text answer starting with the refusal code instead
                // of the page.
                Assert.StartsWith("#-2081703725", Call(new Browser(), "GetMemberOrder"));
            }
        }

        [Fact]
        public void PayWindowRefusesAnOrderOlderThanADay()
        {
            using (new Site())
            {
                Browser m = Member("omax");
                Assert.Equal(1, (int)Json(m, "GetPayWin", "", Ids(Order("omax", 30)), "false")["IsSuccess"]);
                // Made 25 hours ago, this order exceeds the one-day limit, so its window is
                // refused with its own code. The fresh 30 order above opens normally.
                JObject old = Json(m, "GetPayWin", "", Ids(Order("omax", 5, 0, 25)), "false");
                Assert.Equal(0, (int)old["IsSuccess"]);
                Assert.Equal("#-2081704179", (string)old["Result"]);
            }
        }

        [Fact]
        public void RenewWindowTakesOnePaidOrder()
        {
            using (new Site())
            {
                Browser m = Member("omo");
                int paid = Order("omo", 8, 1);
                // The window is refused three ways, each with a distinct code: two ids at once, id
                // 99 (never made on a fresh site), and an unpaid order. Only a single paid order
                // opens it.
                Assert.Equal("#-2081707961", (string)Json(m, "GetBuyWin", "", Ids(paid, paid + 1))["Result"]);
                Assert.Equal("#-2081707926", (string)Json(m, "GetBuyWin", "", Ids(99))["Result"]);
                Assert.Equal("#-2081707881", (string)Json(m, "GetBuyWin", "", Ids(Order("omo", 30)))["Result"]);
            }
        }

        [Fact]
        public void ViewWindowShowsAnExistingOrder()
        {
            using (new Site())
            {
                Browser m = Member("omel");
                Assert.Equal(1, (int)Json(m, "GetViewWin", "", Ids(Order("omel", 30)))["IsSuccess"]);
                Assert.Equal(0, (int)Json(m, "GetViewWin", "", Ids(99))["IsSuccess"]);
            }
        }

        [Fact]
        public void NoteIsKeptOnTheOrder()
        {
            using (new Site())
            {
                Browser m = Member("omeg");
                int id = Order("omeg", 30);
                Assert.Equal(1, (int)Json(m, "GetNoteWin", "", Ids(id))["IsSuccess"]);
                // The note is sent URL-encoded and stored decoded, so %20 becomes a space.
                Assert.Equal(1, (int)Json(m, "Note", id.ToString(), "gift%20wrap")["IsSuccess"]);
                Assert.Equal("gift wrap", Row(id).Note);
            }
        }

        [Fact]
        public void DeleteRemovesOnlyUnpaidOrders()
        {
            using (new Site())
            {
                Browser m = Member("omae");
                int unpaid = Order("omae", 30), paid = Order("omae", 8, 1);
                Assert.Equal(1, (int)Json(m, "GetDeleteWin", "", Ids(unpaid, paid))["IsSuccess"]);
                // Delete takes the ids comma-separated, not as JSON. It skips the paid order and
                // removes only the unpaid one.
                Assert.Equal(1, (int)Json(m, "Delete", "", unpaid + "," + paid)["IsSuccess"]);
                Assert.Null(Row(unpaid));
                Assert.NotNull(Row(paid));
            }
        }

        [Fact]
        public void WalletPaysWhatItCoversAndTopUpAdds()
        {
            using (new Site())
            {
                Browser m = Member("omira");
                WalletBase wallet = new WalletBase();
                // Top-ups of 40 and 10.5 make 50.5. Paying the 30 order from the wallet (method 1)
                // leaves 20.5. The 25 order then exceeds the balance, so it is refused, stays
                // unpaid, and leaves the balance unchanged.
                wallet.TopUp(UserId("omira"), 40m);
                wallet.TopUp(UserId("omira"), 10.5m);
                int a = Order("omira", 30), b = Order("omira", 25);
                Assert.Equal(1, (int)Json(m, "Pay", "", a.ToString(), "1")["IsSuccess"]);
                Assert.Equal(1, Row(a).IsPay);
                Assert.Equal(20.5m, wallet.GetMoney(UserId("omira").ToString()));
                Assert.Equal("#-2081708079", (string)Json(m, "Pay", "", b.ToString(), "1")["Result"]);
                Assert.Equal(0, Row(b).IsPay);
                Assert.Equal(20.5m, wallet.GetMoney(UserId("omira").ToString()));
            }
        }

        [Fact]
        public void AlipayFormsCarryTheSumAndRefuseAmountsOutOfRange()
        {
            using (new Site())
            {
                Browser m = Member("omilo");
                // Method 2 returns the Alipay form. It shows the total with two decimals and the
                // order number as the trade number.
                string form = Call(m, "ToPay", Order("omilo", 30).ToString(), "2");
                Assert.Contains("value=\"30.00\"", form);
                Assert.Contains("value=\"N30\"", form);
                Assert.Contains("value=\"12.5\"", Call(m, "ToTopup", "12.5"));
                // Each form also records a PayHistory row with its sum, in the order made: 30 for
                // the order, then 12.5 for the top-up.
                Assert.Equal(new[] { 30.0, 12.5 }, Orm.FindAll<PayHistory>(DBSource.Master).ConvertAll(h => h.PayMoney));
                // Zero and ten million both fall outside the accepted top-up range and get the
                // same refusal code.
                Assert.Contains("#-2081711478", Call(m, "ToTopup", "0"));
                Assert.Contains("#-2081711478", Call(m, "ToTopup", "10000000"));
                // Topup refuses more than two decimals (12.345) and ten million, and accepts
                // 12.34.
                Assert.Equal(0, (int)Json(m, "Topup", "12.345")["IsSuccess"]);
                Assert.Equal(0, (int)Json(m, "Topup", "10000000")["IsSuccess"]);
                Assert.Equal(1, (int)Json(m, "Topup", "12.34")["IsSuccess"]);
            }
        }

        [Fact]
        public void UnverifiedCallbackPaysNothing()
        {
            using (new Site())
            {
                Browser m = Member("omyra");
                Call(m, "ToTopup", "12.5");
                // Takes the trade number of the PayHistory row the top-up form just made, so the
                // callback names a real payment.
                string trade = Orm.FindAll<PayHistory>(DBSource.Master)[0].OrderNumber;
                // The callback is a JSON object of the gateway's fields. notify_id and sign are
                // dummy values, which pass no check while Notify.Verified is false.
                string callback = "{\"notify_id\":\"1\",\"sign\":\"s\",\"#-2081711358\":\"" + trade + "\",\"#-2081712105\":\"T1\",\"#-2081712122\":\"#-2081712079\"}";
                // While unverified, the notify and return handlers answer with their refusal codes
                // and change nothing. The trade number stays empty, the wallet stays at 0, and the
                // pay state stays unsuccessful.
                Assert.Equal("#-2081712008", Call(m, "PayNotify", callback));
                Assert.Contains("#-2081710150", Call(m, "PayReturn", callback));
                Assert.Equal(string.Empty, Orm.FindAll<PayHistory>(DBSource.Master)[0].TradeNo);
                Assert.Equal(0m, new WalletBase().GetMoney(UserId("omyra").ToString()));
                Assert.Equal(0, (int)Json(m, "GetPayState")["IsSuccess"]);
                // Verified is static. It is reset in finally so that later tests do not see it on.
                Notify.Verified = true;
                try
                {
                    // Finishing the payment fails at the hidden column names, so the gateway is told to send it again.
                    Assert.Equal("#-2081712008", Call(m, "PayNotify", callback));
                }
                finally
                {
                    Notify.Verified = false;
                }
            }
        }
    }
}
