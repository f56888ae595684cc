/*
 * Tests drive the Com_PageGuide plugin through Browser.Call and PluginManager. Each test runs
 * inside a Guide fixture, which builds a temporary site root with page files under webui, saves
 * catalogs through the ORM, and signs up and signs in an administrator. The tests call
 * GetPageGuide, GetPermit, GetMenu, GetCheck, GetCheckPage, Check and CheckPage, then read
 * IsSuccess or Result from the JSON reply. The plugin's page cache is a static dictionary reached
 * by reflection. Guide clears it on construction and again in Dispose, and resets the root path in
 * GlobalContext, so one test's pages never reach the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Any.Arithmetic.Tree;
using Any.Core;
using Any.Core.ORM;
using Any.Engine;
using Any.Model;
using Com_PageGuide;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Any.Tests
{
    /// <summary>
    /// 006's set-up checker through the dispatcher, as a signed-in administrator, on a site with
    /// its own root: page files under webui, four top-level catalogs and one child. The checks
    /// lower-case the catalogs' pages, so their files have lower-case names (as on a Windows host).
    /// </summary>
    public class PageGuideTests
    {
        /// <summary>
        /// Each test builds its own Guide in a using block. The constructor's order matters: the
        /// directory exists before any file is written, the root is set before catalogs and pages
        /// are read, and the cache is cleared last.
        /// </summary>
        private sealed class Guide : IDisposable
        {
            private readonly Site _Site = new Site();
            /// <summary>
            /// A fresh directory per fixture. It ends with a slash because every other path is
            /// built by concatenation, as in Root + "webui".
            /// </summary>
            public readonly string Root = Path.Combine(Path.GetTempPath(), "any-guide-" + Guid.NewGuid().ToString("N")) + "/";
            public readonly Browser Admin;
            public readonly int Home;
            public readonly int Team;
            /// <summary>
            /// Shared by all fixtures in the process, so administrator names run guide1, guide2 and
            /// so on, and no name is signed up twice.
            /// </summary>
            private static int _Count;

            public Guide()
            {
                Directory.CreateDirectory(Root + "webui");
                // Points the application at the temporary root; Dispose sets it back to empty.
                new GlobalContext().SysRootPath = Root;
                // The home page refers to an image and to Home.html, and both files exist, so the
                // link checks pass on the untouched fixture.
                File.WriteAllText(Root + "webui/index.html", "<img src=\"/webui/logo.png\" /><a href=\"/webui/Home.html\">home</a>");
                File.WriteAllText(Root + "webui/Home.html", "<html><body><ANYSYS:check_page_1 src=\"a.ascx\" /></body></html>");
                File.WriteAllText(Root + "webui/logo.png", "png");
                File.WriteAllText(Root + "webui/news.aspx", "<p>news</p>");
                // The Team page opens with an ANYSYS tag. CheckPage's step 11 on this file gives a
                // link to the Article module carrying Team's id.
                File.WriteAllText(Root + "webui/team.html", "<ANYSYS:check_page_16 a=1>team</bean>");
                IORM orm = new ORMManager();
                // Save returns the new row's id, which is used as the parent of the child
                // catalogs. Home's url keeps its upper-case letters, and GetPageGuide lists it
                // unchanged.
                Home = orm.Save(DBSource.Main, new CatalogSite(0, 0, "Home", 1, "WebUI/index.html", "", 0, 0, 0));
                // A url with a query and a part after a bar. LoadCatalogPages reports it as plain
                // webui/news.aspx.
                orm.Save(DBSource.Main, new CatalogSite(0, Home, "News", 2, "webui/news.aspx?id=1|x", "", 0, 0, 0));
                Team = orm.Save(DBSource.Main, new CatalogSite(0, Home, "Team", 6, "webui/team.html", "", 0, 0, 0));
                foreach (string name in new[] { "About", "Contact", "Jobs" })
                {
                    orm.Save(DBSource.Main, new CatalogSite(0, 0, name, 3, "webui/index.html", "", 0, 0, 0));
                }
                string admin = "guide" + ++_Count;
                Site.SignUp(admin, "Admin");
                Admin = Site.SignIn(admin);
                // The cache is static, so it can still hold pages read from another fixture's root
                // when this one starts.
                Pages().Clear();
            }

            /// <summary>
            /// The page cache, kept for the process; each test site fills it from its own root.
            /// </summary>
            public static Dictionary<string, string> Pages()
            {
                // dicPage is private and static, hence reflection and GetValue(null). The returned
                // reference is the plugin's own dictionary, so Clear empties the real cache.
                return (Dictionary<string, string>)typeof(PageGuideManager).GetField("dicPage", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            }

            public JObject Call(string method, params string[] args)
            {
                return JObject.Parse(Admin.Call("Com_PageGuide", method, args));
            }

            public int Check(int step)
            {
                // IsSuccess holds the check's outcome code; the tests compare it with 0, 1, 2, 3
                // and 5.
                return (int)Call("Check", step.ToString())["IsSuccess"];
            }

            public void Dispose()
            {
                // Undoes the constructor: empty the cache, reset the root, remove the files, then
                // dispose the site.
                Pages().Clear();
                new GlobalContext().SysRootPath = string.Empty;
                Directory.Delete(Root, true);
                _Site.Dispose();
            }
        }

        [Fact]
        public void WizardPageListsTheCatalogsForTheAdministratorOnly()
        {
            using (Guide guide = new Guide())
            {
                string page = guide.Admin.Call("Com_PageGuide", "GetPageGuide");
                Assert.Contains("console_container", page);
                // The list opens with an empty entry, then Home's url as stored, then the
                // lower-case url of the next catalog.
                Assert.Contains("var catalogPages = [\"\",\"WebUI/index.html\",\"webui/index.html\"", page);
                // A browser that is not signed in gets a different page, recognisable by
                // check_page_34.
                Assert.Contains("check_page_34", new Browser().Call("Com_PageGuide", "GetPageGuide"));
            }
        }

        [Fact]
        public void PermitNeedsBothRightsAndMenuNamesTheCatalogs()
        {
            using (Guide guide = new Guide())
            {
                Assert.Equal("true", guide.Admin.Call("Com_PageGuide", "GetPermit"));
                Assert.Equal("false", new Browser().Call("Com_PageGuide", "GetPermit"));
                // Each menu item gives the catalog's name and its stored url.
                Assert.Contains("{\"id\":\"1002_2\",\"name\":\"Home\",\"url\":\"WebUI/index.html\"}", guide.Admin.Call("Com_PageGuide", "GetMenu"));
                // A catalog made by the catalog editor, which keeps the name URL-encoded.
                guide.Admin.Call("Com_CatalogEditor", "Create", "0", "\"Name-1\":\"Our%20team\",\"IsHidden-1\":\"0\",\"Url-1\":\"webui/team.html\"", "1", "1");
                Assert.Contains("\"name\":\"Our team\",\"url\":\"webui/team.html\"}", guide.Admin.Call("Com_PageGuide", "GetMenu"));
            }
        }

        [Fact]
        public void CheckListsNameEveryStep()
        {
            using (Guide guide = new Guide())
            {
                string sites = (string)guide.Call("GetCheck")["Result"];
                string pages = (string)guide.Call("GetCheckPage")["Result"];
                // The JSONPath filter counts every CheckItem, at any depth, whose method is Check;
                // the page list is counted the same way for CheckPage.
                Assert.Equal(15, JArray.Parse(sites).SelectTokens("$..CheckItem[?(@.method=='Check')]").Count());
                Assert.Equal(18, JArray.Parse(pages).SelectTokens("$..CheckItem[?(@.method=='CheckPage')]").Count());
            }
        }

        [Fact]
        public void SettingChecksFailOnTheSampleValues()
        {
            using (Guide guide = new Guide())
            {
                Assert.Equal(1, guide.Check(1));
                Assert.Equal(1, guide.Check(2));
                new GlobalContext().SysSetting.CompanyTitle = "示例网";
                new GlobalContext().SysSetting.MasterName = "张经理";
                // The two steps that gave 1 on the fresh settings give 3 once these values are
                // set. Step 16 gives 0, and a browser that is not signed in gets 2.
                Assert.Equal(3, guide.Check(1));
                Assert.Equal(3, guide.Check(2));
                Assert.Equal(0, guide.Check(16));
                Assert.Equal(2, (int)JObject.Parse(new Browser().Call("Com_PageGuide", "Check", "1"))["IsSuccess"]);
            }
        }

        [Fact]
        public void CatalogAndFileChecksFailOnMissingLinksPagesAndStrayFiles()
        {
            using (Guide guide = new Guide())
            {
                foreach (int step in new[] { 3, 4, 5, 15 })
                {
                    // On the fixture as built, steps 3, 4, 5 and 15 all give 1.
                    Assert.Equal(1, guide.Check(step));
                }
                IORM orm = new ORMManager();
                // Three additions make steps 3, 4 and 15 give 3: a catalog with an empty url, a
                // catalog pointing at a file that does not exist, and a file under webui that no
                // catalog names.
                orm.Save(DBSource.Main, new CatalogSite(0, guide.Home, "Blank", 4, "", "", 0, 0, 0));
                orm.Save(DBSource.Main, new CatalogSite(0, guide.Home, "Gone", 5, "webui/gone.html", "", 0, 0, 0));
                File.WriteAllText(guide.Root + "webui/old.png", "png");
                Assert.Equal(3, guide.Check(3));
                Assert.Equal(3, guide.Check(4));
                Assert.Equal(3, guide.Check(15));
            }
        }

        [Fact]
        public void ModuleAndArticleChecksFindWhatThePagesAndArticlesHold()
        {
            using (Guide guide = new Guide())
            {
                // Adds a page holding a bean, a dataset keyed to a catalog and a dbencode package
                // key, plus an article under Home with SpecialType 2. With these in place, steps
                // 6, 8, 9, 11 and 13 give 1, and steps 7, 10 and 12 give 5.
                File.WriteAllText(guide.Root + "webui/mod.html", "<bean sizex=\"120\" axis=\"x\"100|50\"><dataset key=\"catalog1\"></dataset></bean><dbencode><packagekey>k</packagekey></dbencode>");
                new ORMManager().Save(DBSource.Site, new Article { CatalogId = guide.Home, Title = "Topic", EditId = 1, EditName = "editor", SpecialType = 2 });
                foreach (int step in new[] { 6, 8, 9, 11, 13 })
                {
                    Assert.Equal(1, guide.Check(step));
                }
                foreach (int step in new[] { 7, 10, 12 })
                {
                    Assert.Equal(5, guide.Check(step));
                }
            }
        }

        [Fact]
        public void CheckPageFindsACachedPageWhateverTheCaseOfItsName()
        {
            using (Guide guide = new Guide())
            {
                // Step 3 finds Home.html even when the name is asked with WebUI in upper case, and
                // its Result holds the page text. Step 4 on the same page gives 5. A page that
                // does not exist yields check_page_10 as Result.
                JObject found = guide.Call("CheckPage", "3", "WebUI/Home.html");
                Assert.Equal(1, (int)found["IsSuccess"]);
                Assert.Contains("check_page_1 src=\"a.ascx\"", (string)found["Result"]);
                Assert.Equal(5, (int)guide.Call("CheckPage", "4", "webui/home.html")["IsSuccess"]);
                Assert.Equal("check_page_10", (string)guide.Call("CheckPage", "3", "WebUI/None.html")["Result"]);
                // A catalog tag without a value, other than the product one, links to the Article module.
                Assert.Contains("Com.Article/Catalog.aspx?id=" + guide.Team, (string)guide.Call("CheckPage", "11", "webui/team.html")["Result"]);
            }
        }

        [Fact]
        public void OtherPartsGetTheCatalogTreeAndTheCatalogPages()
        {
            using (Guide guide = new Guide())
            {
                PluginManager plugin = new PluginManager("Com_PageGuide");
                // PluginManager calls the plugin's methods directly, without a browser. The root
                // node has no value; its first child is Home, and Home's first child is News.
                TreeNode<CatalogTreeNode> root = (TreeNode<CatalogTreeNode>)plugin.ExcuteMethod("GetCatalog");
                Assert.Null(root.Value);
                Assert.Equal("News", root.Childs[0].Childs[0].Value.Name);
                // Given a null argument, LoadCatalogPages fills the static cache, keyed by each
                // catalog url without its query and bar suffix.
                List<string> pages = (List<string>)plugin.ExcuteMethod("LoadCatalogPages", new object[] { null });
                Assert.Contains("webui/news.aspx", pages);
                Assert.Equal("<p>news</p>", Guide.Pages()["webui/news.aspx"]);
            }
        }
    }
}
