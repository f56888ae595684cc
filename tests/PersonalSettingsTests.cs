/*
 * Tests drive Com_PersonalSettings through Browser.Call, each inside its own Site, signing up and
 * signing in a user with the Admin role under a fresh name. They check the settings page, the two
 * forms that GetPaging serves, the password change with its refusals, and the email change,
 * reading Result or IsSuccess from the JSON reply. Effects are confirmed by logging in through
 * Com_User or by reading the User row from the master database.
 */
using Any.Core;
using Any.Core.ORM;
using Any.Model;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Any.Tests
{
    public class PersonalSettingsTests
    {
        private const string Key = "Com_PersonalSettings";

        /// <summary>
        /// The user signed in (password "secret1"); registration wants a new name in each test.
        /// </summary>
        private static Browser Sign(string name)
        {
            Site.SignUp(name, "Admin");
            return Site.SignIn(name);
        }

        /// <summary>
        /// Parses the plugin's reply as JSON, so it suits only methods that answer with a JSON
        /// object.
        /// </summary>
        private static JObject Call(Browser browser, string method, params string[] args)
        {
            return JObject.Parse(browser.Call(Key, method, args));
        }

        [Fact]
        public void PageHoldsTheTwoSettings()
        {
            using (new Site())
            {
                string page = Sign("pia").Call(Key, "GetPersonalSettings");
                Assert.Contains("\"Name\":\"changePassword\"", page);
                Assert.Contains("\"Name\":\"changeEmail\"", page);
                // A browser that is not signed in gets a message instead of the page.
                Assert.EndsWith("请先登录", new Browser().Call(Key, "GetPersonalSettings"));
            }
        }

        [Fact]
        public void FormsAskForPasswordsAndShowTheEmail()
        {
            using (new Site())
            {
                Browser paul = Sign("paul");
                // Form 1 asks for the passwords, with confirmPwd as a password field and a
                // required rule. Form 2 shows the email given at sign-up. A browser that is not
                // signed in gets IsSuccess 2.
                string passwords = (string)Call(paul, "GetPaging", "1")["Result"];
                Assert.Contains("\"id\":\"confirmPwd\",\"name\":\"confirmPwd\",\"type\":\"password\"", passwords);
                Assert.Contains(",required:true", passwords);
                Assert.Contains("\"value\":\"paul@example.test\"", (string)Call(paul, "GetPaging", "2")["Result"]);
                Assert.Equal(2, (int)Call(new Browser(), "GetPaging", "1")["IsSuccess"]);
            }
        }

        [Fact]
        public void NewPasswordLogsInAndTheOldOneNoLonger()
        {
            using (new Site())
            {
                // Save takes the old password, the new one and its repeat. Afterwards the old
                // password logs in to an empty reply, and the new one returns the user.
                Assert.Equal("密码保存成功", (string)Call(Sign("pete"), "Save", "secret1", "secret2", "secret2")["Result"]);
                Assert.Equal("", new Browser().Call("Com_User", "Login", "pete", "secret1"));
                Assert.Contains("\"Name\":\"pete\"", new Browser().Call("Com_User", "Login", "pete", "secret2"));
            }
        }

        [Fact]
        public void PasswordRulesRefuseTheChange()
        {
            using (new Site())
            {
                Browser pola = Sign("pola");
                // Each refusal covers one rule: a wrong old password, a new one that is too short,
                // and a repeat that differs. The original password still logs in, so none of these
                // was saved.
                Assert.Equal("原密码不正确", (string)Call(pola, "Save", "secret9", "secret2", "secret2")["Result"]);
                Assert.Equal("密码长度须为6到30个字符", (string)Call(pola, "Save", "secret1", "short", "short")["Result"]);
                Assert.Equal("两次输入的新密码不一致", (string)Call(pola, "Save", "secret1", "secret2", "secret3")["Result"]);
                Assert.Contains("\"Name\":\"pola\"", new Browser().Call("Com_User", "Login", "pola", "secret1"));
            }
        }

        [Fact]
        public void EmailChangeIsSavedWhenValid()
        {
            using (new Site())
            {
                Browser pim = Sign("pim");
                // An address without a domain is refused; a valid one is written to the user's
                // Email1 in the master database.
                Assert.Equal("邮箱格式不正确", (string)Call(pim, "SaveEmail", "pim@")["Result"]);
                Assert.Equal(1, (int)Call(pim, "SaveEmail", "pim@mail.example")["IsSuccess"]);
                Assert.Equal("pim@mail.example", new ORMManager().FindBy<User>(DBSource.Master, Expression.WhereEqual("name", "pim"), null)[0].Email1);
            }
        }

        [Fact]
        public void OwnSavesKeepTheForbidSetMeanwhile()
        {
            using (new Site())
            {
                Browser admin = Sign("pax");
                // SignUp returns the new user, whose id goes into the JSON array that ForbidUser
                // takes.
                string ids = "[\"" + Site.SignUp("pru", "Admin").Id + "\"]";
                Browser pru = Site.SignIn("pru");
                // pru is signed in before the administrator forbids the account and before pru
                // changes the notify flag. pru's two later saves must not undo either change, so
                // the row keeps AuditType 2 and IsNotify 1 next to the new email.
                Assert.Equal(1, (int)JObject.Parse(admin.Call("Com_Member", "ForbidUser", "Admin", ids))["IsSuccess"]);
                pru.Call("Com_User", "SetNotify", "1");
                Assert.Equal(1, (int)Call(pru, "SaveEmail", "pru@mail.example")["IsSuccess"]);
                Assert.Equal(1, (int)Call(pru, "Save", "secret1", "secret2", "secret2")["IsSuccess"]);
                User row = new ORMManager().FindBy<User>(DBSource.Master, Expression.WhereEqual("name", "pru"), null)[0];
                Assert.Equal(new object[] { 2, 1, "pru@mail.example" }, new object[] { row.AuditType, row.IsNotify, row.Email1 });
            }
        }
    }
}
