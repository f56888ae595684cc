/*
 * Exercises the user plugin through a Browser against a Site created for each test: sign-in by
 * password and by cookie, session checks, registration under the site's audit setting, and mailed
 * activation and password reset. Mail goes to an SmtpSink that Sink points the site's mail
 * settings at. NextMail waits for a captured message and decodes its body so links and passwords
 * can be pulled out by regex. Row reads a member's stored record so tests can check the fields a
 * call changed. Some tests reach into the plugin's static state, through UserManageStorageProvider
 * or by reflection, to set up their case.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Any.Core;
using Any.Core.ORM;
using Any.Model;
using Com_User;
using Xunit;

namespace Any.Tests
{
    public class UserTests
    {
        /// <summary>
        /// A mail sink on a free port, set as the site's mail server.
        /// </summary>
        private static SmtpSink Sink()
        {
            // Binding to port 0 makes the system pick a free port, which is read and released so
            // the sink can bind it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The site's mail server fields are set to loopback and that port, so the mailer's
            // next send reaches the sink.
            CompanySetting setting = new GlobalContext().SysSetting;
            setting.EmailServer = "127.0.0.1";
            setting.EmailServerPort = port;
            setting.EmailPassport = "site";
            setting.EmailPassword = "";
            setting.EmailAdress = "site@example.test";
            return new SmtpSink(port);
        }

        /// <summary>
        /// The body of the sink's next mail, decoded; waits up to ten seconds for it.
        /// </summary>
        private static string NextMail(SmtpSink sink)
        {
            // Polls every 100 ms up to 100 times, about ten seconds; if nothing arrives, reading
            // the first message below fails the test.
            for (int i = 0; i < 100 && 0 == sink.Messages.Count; i++)
            {
                Thread.Sleep(100);
            }
            string mail;
            lock (sink.Messages)
            {
                mail = sink.Messages[0];
                sink.Messages.RemoveAt(0);
            }
            // Headers end at the first blank line; the split uses bare newlines, so the body
            // starts two characters past it.
            int head = mail.IndexOf("\n\n", StringComparison.Ordinal);
            string body = mail.Substring(head + 2);
            // Only the header part is searched for base64; when it is found, the body's line
            // breaks are dropped and the bytes are read as UTF-8.
            if (-1 != mail.IndexOf("base64", 0, head, StringComparison.OrdinalIgnoreCase))
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(body.Replace("\n", "")));
            }
            // Otherwise the body is read as quoted-printable: soft breaks are removed, then each
            // =XX becomes the byte 0xXX, so =3D turns into an equals sign, and the bytes are read
            // as UTF-8.
            body = Regex.Replace(body, "=\n", "");
            return Encoding.UTF8.GetString(Array.ConvertAll(Regex.Replace(body, "=([0-9A-F]{2})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString())
                .ToCharArray(), c => (byte)c));
        }

        private static User Row(string name)
        {
            // Takes the first row with that name; the indexing fails if no member has it.
            return new ORMManager().FindBy<User>(DBSource.Master, Expression.WhereEqual("name", name), null)[0];
        }

        [Fact]
        public void LoginChecksThePassword()
        {
            using (new Site())
            {
                Site.SignUp("lena", "Guest");
                Browser browser = new Browser();
                // A wrong password gets an empty reply and no passport cookie.
                Assert.Equal("", browser.Call("Com_User", "Login", "lena", "wrong-one"));
                Assert.False(browser.Cookies.ContainsKey(CommonConfig.SYS_PASSPORT));
                Assert.Contains("\"Name\":\"lena\"", browser.Call("Com_User", "Login", "lena", "secret1"));
                // After success the passport cookie holds the member's name.
                Assert.Equal("lena", browser.Cookies[CommonConfig.SYS_PASSPORT]);
                // Regist keeps the name lower-cased; the member signs in with it as typed.
                Assert.Contains("\"Name\":\"lena\"", new Browser().Call("Com_User", "Login", "Lena", "secret1"));
            }
        }

        [Fact]
        public void SessionCheckHoldsUntilLogout()
        {
            using (new Site())
            {
                Site.SignUp("otto", "Guest");
                Assert.Equal("false", new Browser().Call("Com_User", "IsLogin"));
                Browser otto = Site.SignIn("otto");
                Assert.Equal("true", otto.Call("Com_User", "IsLogin"));
                // Logout ends the session for this browser, so the same check now answers false.
                otto.Call("Com_User", "Logout");
                Assert.Equal("false", otto.Call("Com_User", "IsLogin"));
            }
        }

        [Fact]
        public void CookieLogsInAgainAfterRestart()
        {
            using (new Site())
            {
                Site.SignUp("rita", "Guest");
                Browser rita = Site.SignIn("rita");
                Browser forged = new Browser();
                // The cookie names a real member but carries a made-up dynamic key, so it is
                // refused both while the member is online and after the member is removed from the
                // online list.
                forged.Cookies[CommonConfig.SYS_PASSPORT] = "rita";
                forged.Cookies[CommonConfig.SYS_PASSPORT_DYNKEY] = "0badc0de" + DateTime.Now.ToString("yyMMddHHmmss");
                Assert.Equal("false", forged.Call("Com_User", "IsLogin"));
                // Removing the member from the online list does not sign out the browser whose
                // cookies came from a real login; its cookie logs it in again.
                UserManageStorageProvider.RemoveOnLine("rita");
                Assert.Equal("false", forged.Call("Com_User", "IsLogin"));
                Assert.Equal("true", rita.Call("Com_User", "IsLogin"));
            }
        }

        [Fact]
        public void LoginFromASecondClientSignsItIn()
        {
            using (new Site())
            {
                Site.SignUp("tove", "Guest");
                Browser first = Site.SignIn("tove");
                // A second sign-in for the same member leaves the first client signed in as well.
                Browser second = Site.SignIn("tove");
                Assert.Equal("true", second.Call("Com_User", "IsLogin"));
                Assert.Equal("true", first.Call("Com_User", "IsLogin"));
            }
        }

        [Fact]
        public void RegistTypeSetsTheAudit()
        {
            // Under the site built with 1, Regist answers with a notice and stores the new member
            // with AuditType 0.
            using (new Site(1))
            {
                Assert.Contains("后台验证账户", new Browser().Call("Com_User", "Regist", "vera", "vera@example.test", "secret1", "secret1"));
                Assert.Equal(0, Row("vera").AuditType);
                // With RegistType set to 0, a member made through SignUp is stored with AuditType
                // 1.
                new GlobalContext().SysSetting.RegistType = 0;
                Site.SignUp("walt", "Guest");
                Assert.Equal(1, Row("walt").AuditType);
                // Another Regist sent straight after that SignUp is refused.
                Assert.Contains("操作速度过快", new Browser().Call("Com_User", "Regist", "walt2", "walt@example.test", "secret1", "secret1"));
            }
        }

        [Fact]
        public void FreedEmailRegistersAgain()
        {
            using (new Site())
            {
                Site.SignUp("ulla", "Guest");
                // ulla moves to another address; more than a minute later her old one is registered again
                new ORMManager().UpdateBy<User>(DBSource.Master, new SetNode(CommonConfig.SYS_DBFIELD_EMAIL, "ulla2@example.test"), Expression.WhereEqual("name", "ulla"));
                // The plugin's static dictionary maps an address to a time; moving this address's
                // entry two minutes back lets Regist accept it for another member.
                Dictionary<string, DateTime> sent = (Dictionary<string, DateTime>)typeof(UserManager).GetField("m_emailSManage", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                sent["ulla@example.test"] = DateTime.Now.AddMinutes(-2);
                Assert.Contains("\"IsSuccess\":1", new Browser().Call("Com_User", "Regist", "uwe", "ulla@example.test", "secret1", "secret1"));
            }
        }

        [Fact]
        public void MailedLinkActivatesTheAccount()
        {
            // Under the site built with 2, Regist mails a link whose passport parameter is pulled
            // from the decoded body.
            using (new Site(2))
            using (SmtpSink sink = Sink())
            {
                Assert.Contains("\"IsSuccess\":1", new Browser().Call("Com_User", "Regist", "ivan", "ivan@example.test", "secret1", "secret1"));
                string passport = Regex.Match(NextMail(sink), "passport=([0-9a-z]+)").Groups[1].Value;
                // A passport made from the name, 32 zeros and a suffix is rejected, while the
                // mailed one redirects to the sign-in page and sets AuditType to 1.
                Assert.Equal("非法操作^_^", new Browser().Call("Com_User", "MailActivate", "ivan" + new string('0', 32) + "04"));
                Assert.EndsWith("/passport/signin.aspx", new Browser().Call("Com_User", "MailActivate", passport));
                Assert.Equal(1, Row("ivan").AuditType);
            }
        }

        [Fact]
        public void PasswordResetIsMailed()
        {
            using (new Site())
            using (SmtpSink sink = Sink())
            {
                Site.SignUp("hugo", "Admin");
                Browser signedIn = Site.SignIn("hugo");
                // A wrong address for the name is refused; with the right one, the reply names the
                // address and a mail carries a six-hex-digit password.
                Assert.StartsWith("不是此用户", new Browser().Call("Com_User", "SendNewPwdToEmail", "hugo", "other@example.test"));
                Assert.Contains("hugo@example.test", new Browser().Call("Com_User", "SendNewPwdToEmail", "hugo", "hugo@example.test"));
                string password = Regex.Match(NextMail(sink), "为:<font color=\"red\">([0-9a-f]{6})<").Groups[1].Value;
                // a session still signed in keeps the mailed password
                signedIn.Call("Com_User", "SetNotify", "1");
                signedIn.Call("Com_PersonalSettings", "SaveEmail", "hugo@example.test");
                Assert.Contains("\"Name\":\"hugo\"", new Browser().Call("Com_User", "Login", "hugo", password));
            }
        }

        [Fact]
        public void SignedInUserSetsNotifyAndExpertLevel()
        {
            using (new Site())
            {
                Site.SignUp("nina", "Guest");
                Browser nina = Site.SignIn("nina");
                nina.Call("Com_User", "SetNotify", "1");
                nina.Call("Com_User", "SetUserExpertLevel", "3");
                // Both settings are read back from the stored row, IsNotify 1 and ExpertLevel 3.
                Assert.Equal(new[] { 1, 3 }, new[] { Row("nina").IsNotify, Row("nina").ExpertLevel });
            }
        }
    }
}
