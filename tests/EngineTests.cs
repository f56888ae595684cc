using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Web;
using Any.Core;
using Any.Core.AOPProcessor;
using Any.Core.ORM;
using Any.Engine;
using Any.Model;
using Xunit;

namespace Any.Tests
{
    /// <summary>
    /// Calls the dispatcher as the site does, one request per call, and keeps the cookies the
    /// answers set for the next call.
    /// </summary>
    internal sealed class Browser
    {
        // System.Web takes the process's configuration over at its first request; it is put back
        // after each call, so the rest of the tests read their own settings.
        private static readonly FieldInfo _Config = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic);

        static Browser()
        {
            // System.Web reads its own settings from the application's folder.
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
        }

        public readonly Dictionary<string, string> Cookies = new Dictionary<string, string>();

        public int Status { get; private set; }

        /// <summary>The address the requests are made to.</summary>
        public string Url = "http://127.0.0.1/plugin.ashx";

        public string Call(string key, string method, params string[] args)
        {
            string query = "key=" + Uri.EscapeDataString(key) + "&method=" + Uri.EscapeDataString(method);
            foreach (string arg in args)
            {
                query += "&arg=" + Uri.EscapeDataString(arg);
            }
            object config = _Config.GetValue(null);
            StringWriter output = new StringWriter();
            HttpContext context = new HttpContext(new HttpRequest("", Url, query), new HttpResponse(output));
            HttpContext.Current = context;
            try
            {
                foreach (KeyValuePair<string, string> cookie in Cookies)
                {
                    context.Request.Cookies.Add(new HttpCookie(cookie.Key, cookie.Value));
                }
                new PluginHandler().ProcessRequest(context);
                foreach (string name in context.Response.Cookies.AllKeys)
                {
                    Cookies[name] = context.Response.Cookies[name].Value;
                }
            }
            finally
            {
                HttpContext.Current = null;
                _Config.SetValue(null, config);
            }
            Status = context.Response.StatusCode;
            return output.ToString();
        }
    }

    /// <summary>
    /// A fresh site database with its first start done, and accounts made through the user
    /// plugin's own registration.
    /// </summary>
    internal sealed class Site : IDisposable
    {
        private readonly TestDb _Db = new TestDb();

        public Site(int registType = 0)
        {
            GlobalContext gc = new GlobalContext();
            gc.SysDomain = "example.test";
            // As on the site, the first start finds no settings loaded: its settings load makes the
            // settings table (so 008's own create statement finds it there), then the test's settings.
            gc.SysSetting = null;
            FirstStart.Run();
            gc.SysSetting = new CompanySetting { CompanyTitle = "Test", RegistType = registType, ForbidRegistWord = string.Empty };
        }

        /// <summary>
        /// Registers the user and gives it the role; the password is "secret1".
        /// </summary>
        public static User SignUp(string name, string role)
        {
            Assert.Contains("\"IsSuccess\":1", new Browser().Call("Com_User", "Regist", name, name + "@example.test", "secret1", "secret1"));
            IORM orm = new ORMManager();
            User user = orm.FindBy<User>(DBSource.Master, Expression.WhereEqual("name", name), null)[0];
            int roleId = orm.FindBy<UserRole>(DBSource.Master, Expression.WhereEqual("name", role), null)[0].Id;
            orm.UpdateBy<UserRoleRelation>(DBSource.Master, new SetNode("roleid", roleId), Expression.WhereEqual("userid", user.Id));
            return user;
        }

        public static Browser SignIn(string name)
        {
            Browser browser = new Browser();
            Assert.Contains("\"Name\":\"" + name + "\"", browser.Call("Com_User", "Login", name, "secret1"));
            return browser;
        }

        public void Dispose()
        {
            _Db.Dispose();
        }
    }

    public class EngineTests
    {
        [Fact]
        public void DispatcherFindsPluginsByKey()
        {
            using (new Site())
            {
                Browser browser = new Browser();
                Assert.Equal("false", browser.Call("com_user", "IsLogin"));
                Assert.Equal(200, browser.Status);
                browser.Call("Com_Central", "RemoveMenu");
                Assert.Equal(404, browser.Status);
                browser.Call("Com_User", "NoSuchMethod");
                Assert.Equal(404, browser.Status);
            }
        }

        [Fact]
        public void FirstStartRegistersThePartsAndSeedsTheRoles()
        {
            using (new Site())
            {
                // A plugin that lists no modules is entered under no type.
                Assert.Equal(string.Empty, PluginManager.GetPluginContext()["Com_User"].Type);
                Assert.Equal(3, new ORMManager().FindAllCount<UserRole>(DBSource.Master));
            }
        }

        [Fact]
        public void PermitCallNeedsTheRoleToHoldTheRight()
        {
            using (new Site())
            {
                IORM orm = new ORMManager();
                orm.Save(DBSource.SysDB, new SoftPlugins(0, 99, "COM", "Note", "", "", typeof(Note.NoteManager).FullName, 0, "", "", "", "", "", "1.0.0.0", 1));
                PluginManager.ClearRegistry();
                int browse = orm.Save(DBSource.Master, new UserRoleRightsReg(0, "Note", "permit_note_browse", "", 1, ""));
                orm.Save(DBSource.Master, new UserRoleRightsReg(0, "Note", "Delete", "", 1, ""));
                int userRole = orm.FindBy<UserRole>(DBSource.Master, Expression.WhereEqual("name", "User"), null)[0].Id;
                orm.Save(DBSource.Master, new UserRoleRights(0, userRole, browse, 0, "", 0));
                Site.SignUp("nora", "User");
                Site.SignUp("adam", "Admin");

                Assert.Equal("refused", new Browser().Call("Note", "Read"));
                Browser nora = Site.SignIn("nora");
                Assert.Equal("read", nora.Call("Note", "Read"));
                Assert.Equal("refused", nora.Call("Note", "Remove"));
                Assert.Equal("removed", Site.SignIn("adam").Call("Note", "Remove"));

                // Rights that name no permit method open the plugin as a whole.
                orm.RemoveBy<UserRoleRightsReg>(DBSource.Master, Expression.WhereEqual("pluginkey", "Note"));
                orm.Save(DBSource.Master, new UserRoleRights(0, userRole, orm.Save(DBSource.Master, new UserRoleRightsReg(0, "Note", "RightsOfNote", "", 1, "")), 0, "", 0));
                Assert.Equal("removed", nora.Call("Note", "Remove"));
            }
        }
    }
}

namespace Any.Tests.Note
{
    public interface INotePermit
    {
        bool Browse();
        bool Delete();
    }

    public class NotePermit : INotePermit
    {
        public bool Browse() { return true; }
        public bool Delete() { return true; }
    }

    /// <summary>
    /// A manager as the parts write them: each call asks its permit proxy first.
    /// </summary>
    public class NoteManager : IPlugin
    {
        private readonly INotePermit _Permit = AopManager.CreateDynaProxy<INotePermit>(new NotePermit(), new PermissionProcessor());

        public string Name { get { return "Note"; } }
        public void Install() { }
        public void Uninstall() { }
        public void Update(string version) { }

        public string Read() { return _Permit.Browse() ? "read" : "refused"; }
        public string Remove() { return _Permit.Delete() ? "removed" : "refused"; }
    }
}
