/*
 * Checks the order settings plugin. An administrator's saves keep a single settings row, which the
 * settings page shows back. A user whose role lacks the right cannot save, and a browser that is
 * not signed in gets the sign-in notice.
 */
using System.Collections.Generic;
using Any.Core;
using Any.Model;
using Xunit;

namespace Any.Tests
{
    public class OrderSettingTests
    {
        private static string Save(Browser browser, string shopFristPath, string payAccount)
        {
            // Only the first value and the account vary between calls; all the other values are
            // fixed.
            return browser.Call("Com_OrderSetting", "Save", shopFristPath, "bank", payAccount, "Shop Ltd", "partner", "key", "pay@example.test", "1", "note");
        }

        [Fact]
        public void SaveWritesRowOneAndThePageShowsIt()
        {
            using (new Site())
            {
                Site.SignUp("olga", "Admin");
                Browser admin = Site.SignIn("olga");
                Assert.Contains("id=\"payAccount\"", admin.Call("Com_OrderSetting", "GetOrderSetting"));
                Assert.Contains("\"IsSuccess\":1", Save(admin, "2", "6222 01"));
                // The second save replaces the first instead of adding a row.
                Assert.Contains("\"IsSuccess\":1", Save(admin, "3", "6222 02"));

                List<PaySetting> rows = new ORMManager().FindAll<PaySetting>(DBSource.Plugin);
                Assert.Single(rows);
                // The one row has key 1 and holds the second save's value.
                Assert.Equal(1, rows[0].Id);
                Assert.Equal(3, rows[0].ShopFristPath);
                string page = admin.Call("Com_OrderSetting", "GetOrderSetting");
                Assert.Contains("value=\"6222 02\" style=\"width:200px\" id=\"payAccount\"", page);
                // The page marks the saved ShopFristPath as the selected option.
                Assert.Contains("<option selected=\"selected\" value=\"3\">", page);
            }
        }

        [Fact]
        public void SaveNeedsTheSaveRight()
        {
            using (new Site())
            {
                Site.SignUp("mark", "User");
                // IsSuccess 2 is the refusal given to a signed-in user whose role lacks the save
                // right.
                Assert.Contains("\"IsSuccess\":2", Save(Site.SignIn("mark"), "1", "x"));
                // Without a sign-in, the page itself answers with the sign-in notice.
                Assert.Contains("请先登录", new Browser().Call("Com_OrderSetting", "GetOrderSetting"));
                Assert.Empty(new ORMManager().FindAll<PaySetting>(DBSource.Main));
            }
        }
    }
}
