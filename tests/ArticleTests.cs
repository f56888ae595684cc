/*
 * Drives the article plugin through the same dispatcher a browser uses: Browser.Call with the
 * plugin key, a method name and positional string arguments. Each test checks the JSON answer and
 * then the rows the ORM finds. Each test builds a Desk, which signs up a fresh user, makes
 * catalogs A and B through the catalog editor, and resets the shared settings it touches when
 * disposed. Per-catalog counts are read and rebuilt through PluginManager's FindCount, SaveCount
 * and RemoveCount. The two download tests run inside WithImageServer, which points the site root
 * at a temporary folder and serves one PNG response on a local port.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Any.Core;
using Any.Core.ORM;
using Any.Engine;
using Any.Model;
using Xunit;

namespace Any.Tests
{
    public class ArticleTests
    {
        /// <summary>
        /// Plugin name used both for Browser.Call and for PluginManager, so dispatcher calls and
        /// direct method calls reach the same plugin.
        /// </summary>
        private const string Key = "Com_Article";

        /// <summary>
        /// A site with two catalogs, A and B (made by the catalog editor), and a signed-in user
        /// of the role; the audit switch is put back on dispose.
        /// </summary>
        private sealed class Desk : IDisposable
        {
            /// <summary>
            /// Shared by every Desk in the class, so each sign-up gets a new name ("articles1",
            /// "articles2", ...) and never collides with an account made by an earlier test.
            /// </summary>
            private static int _Users;
            private readonly Site _Site = new Site();
            public readonly Browser Admin, User;
            public readonly int A, B;

            /// <summary>
            /// With the default role, User and Admin are the same browser. Any other role signs up
            /// a second account (name + "u") with that role, while Admin keeps the account that
            /// made the catalogs and can audit.
            /// </summary>
            public Desk(string role = "Admin")
            {
                // Set for the desk's lifetime and put back to empty in Dispose.
                new GlobalContext().SysRelativeUrl = "/";
                string name = "articles" + (++_Users);
                Site.SignUp(name, "Admin");
                Browser admin = Admin = Site.SignIn(name);
                foreach (string catalog in new[] { "A", "B" })
                {
                    // Each catalog is made at root "0", visible, with the URL name.aspx. The
                    // fields go as a fragment of JSON members whose keys end in -1.
                    admin.Call("Com_CatalogEditor", "Create", "0", "\"Name-1\":\"" + catalog + "\",\"IsHidden-1\":\"0\",\"Url-1\":\"" + catalog + ".aspx\"", "1", "1");
                }
                // The Create answers are not parsed, so the ids are found afterwards by name; the
                // names A and B must be unique on the site for these lookups to pick the right
                // rows.
                List<CatalogSite> catalogs = new ORMManager().FindAll<CatalogSite>(DBSource.Main);
                A = catalogs.Find(c => "A" == c.Name).Id;
                B = catalogs.Find(c => "B" == c.Name).Id;
                if ("Admin" == role)
                {
                    User = admin;
                }
                else
                {
                    Site.SignUp(name + "u", role);
                    User = Site.SignIn(name + "u");
                }
            }

            /// <summary>
            /// Create with a linked title and the given fields; bold, title link "http://t.test/" to
            /// "_self" with alt "tip".
            /// </summary>
            public string Add(int catalog, string title, string content = "<p>Some body text</p>", string summary = "", string keywords = "",
                string note = "", string auto = "0", string download = "0", string image = "")
            {
                return User.Call(Key, "Create", "", catalog.ToString(), title, content, "2024-01-02", "5", "short", "#ff0000", "1", "0", "0",
                    "http://t.test/", "_self", "tip", auto, download, image, "", "_blank", "", "0", "sub", "author", "source", "copy", note, keywords, summary);
            }

            /// <summary>
            /// Ordered by id ascending, so index 0 is the first article created and index 1 the
            /// next.
            /// </summary>
            public List<Article> Articles()
            {
                return new ORMManager().FindBy<Article>(DBSource.Main, null, Expression.OrderAsc("id"));
            }

            /// <summary>
            /// The first article whose title matches exactly; tests give each article a distinct
            /// title so this is unambiguous.
            /// </summary>
            public int Id(string title)
            {
                return Articles().Find(a => title == a.Title).Id;
            }

            /// <summary>
            /// The audit switch and relative URL are set through fresh GlobalContext instances and
            /// still take effect, so they act as shared state. They are reset here so a test that
            /// switched audit on does not leave later articles held unaudited.
            /// </summary>
            public void Dispose()
            {
                new GlobalContext().SysSetting.IsOpenAudit = 0;
                new GlobalContext().SysRelativeUrl = string.Empty;
                _Site.Dispose();
            }
        }

        /// <summary>
        /// Builds the JSON array of quoted ids the plugin's list methods take, e.g. Ids(3, 7) gives
        /// ["3","7"].
        /// </summary>
        private static string Ids(params int[] ids)
        {
            return "[\"" + string.Join("\",\"", ids) + "\"]";
        }

        [Fact]
        public void WorkspacePageOpensTheGridOnTheFirstCatalog()
        {
            using (Desk d = new Desk())
            {
                // An empty catalog argument opens on path id 0 with no current name; naming B
                // yields B's id and name, with the grid sorted by EditTime.
                Assert.Contains("pathID:'0',pathCur:''", d.User.Call(Key, "GetArticle", ""));
                string page = d.User.Call(Key, "GetArticle", "B");
                Assert.Contains("sortKey:'EditTime'", page);
                Assert.Contains("pathID:'" + d.B + "',pathCur:'B'", page);
                // A browser that never signed in gets the session-timeout text instead of the
                // page.
                Assert.Contains("登录超时", new Browser().Call(Key, "GetArticle", ""));
            }
        }

        [Fact]
        public void CreateSavesTheArticleItsDetailStylesAndCount()
        {
            using (Desk d = new Desk())
            {
                Assert.Contains("\"IsSuccess\":1", d.User.Call(Key, "GetCreateWin", "A"));
                Assert.Contains("\"IsSuccess\":1", d.Add(d.A, "First news", "<p>Hello <b>world</b> of news</p>"));
                Article a = d.Articles()[0];
                Assert.Equal(d.A, a.CatalogId);
                Assert.Equal(1, a.IsTitleBold);
                Assert.Equal("#ff0000", a.TitleColor);
                Assert.Equal("http://t.test/|_self|tip", a.TitleUrl);
                Assert.Equal(1, a.IsAudit);
                // CreateTime is a yyyyMMddHHmmss number, so dividing by 1,000,000 leaves the date
                // part 20240102.
                Assert.Equal(20240102, (int)(a.CreateTime / 1000000));
                ArticleDetail detail = new ORMManager().FindBy<ArticleDetail>(DBSource.Main, Expression.WhereEqual("articleid", a.Id), null)[0];
                // Content is stored HTML-encoded, so it is decoded before searching for the bold
                // word.
                Assert.Contains("world", System.Web.HttpUtility.HtmlDecode(detail.Content));
                // With no summary given, the summary is the content with its tags removed.
                Assert.Equal("Hello world of news", detail.Summary);
                // The count is kept per catalog when articles are created, so it is 1 right after
                // this create.
                Assert.Equal(1, new PluginManager(Key).ExcuteMethod("FindCount", d.A));
            }
        }

        [Fact]
        public void CreateRefusesLongFieldsAndCatalogsOutOfReach()
        {
            using (Desk d = new Desk())
            {
                // Limits are 200 characters for summary and note and 50 for keywords; one
                // character over each is refused with that field's message.
                Assert.Contains("摘要不能超过200个字符", d.Add(d.A, "Long", summary: new string('s', 201)));
                Assert.Contains("关键字不能超过50个字符", d.Add(d.A, "Long", keywords: new string('k', 51)));
                Assert.Contains("编辑记录不能超过200个字符", d.Add(d.A, "Long", note: new string('n', 201)));
                // A catalog id the user cannot reach answers 2, the same code as a missing right.
                Assert.Contains("\"IsSuccess\":2", d.Add(9999, "Nowhere"));
                // A three-character body with no markup is refused with 0.
                Assert.Contains("\"IsSuccess\":0", d.Add(d.A, "Short body", "abc"));
                // Exactly 200 summary characters are accepted, so this is the only row saved by
                // the test.
                Assert.Contains("\"IsSuccess\":1", d.Add(d.A, "Fits", summary: new string('s', 200)));
                Assert.Single(d.Articles());
            }
        }

        [Fact]
        public void ListIsPagedSortedSearchedAndFilteredByCatalog()
        {
            using (Desk d = new Desk())
            {
                d.Add(d.A, "Beta");
                d.Add(d.A, "Alpha");
                d.Add(d.B, "Gamma");
                // The arguments are page index 0, page size 2, sort key Title, ascending true,
                // then search text and a last parameter, both empty. IndexRoot covers every
                // catalog, so the first page holds Alpha then Beta and Gamma falls to page 1.
                string all = d.User.Call(Key, "GetDataPaging", "0", "IndexRoot", "0", "2", "Title", "true", "", "");
                Assert.Matches("\"Title\":\"Alpha\".*\"Title\":\"Beta\"", all);
                Assert.DoesNotContain("Gamma", all);
                Assert.Contains("Gamma", d.User.Call(Key, "GetDataPaging", "0", "IndexRoot", "1", "2", "Title", "true", "", ""));
                // A path below IndexRoot limits the list to that catalog's articles.
                string inB = d.User.Call(Key, "GetDataPaging", "0", "IndexRoot/B", "0", "10", "EditTime", "false", "", "");
                Assert.Contains("Gamma", inB);
                Assert.DoesNotContain("Alpha", inB);
                // The catalog editor keeps names URL-encoded; the grid's path names them as its tree shows them.
                d.Admin.Call("Com_CatalogEditor", "Create", "0", "\"Name-1\":\"Tech%20news\",\"IsHidden-1\":\"0\"", "1", "1");
                // The new catalog has the largest id, which is how its id is found without parsing
                // the editor's answer.
                d.Add(new ORMManager().FindAll<CatalogSite>(DBSource.Main).Max(c => c.Id), "Delta");
                Assert.Contains("Delta", d.User.Call(Key, "GetDataPaging", "0", "IndexRoot/Tech news", "0", "10", "Title", "true", "", ""));
                // An empty path searches everywhere; the search text carries markup and a
                // different case and still finds Alpha only.
                string found = d.User.Call(Key, "GetDataPaging", "0", "", "0", "10", "Title", "true", "<b>ALP</b>", "");
                Assert.Contains("Alpha", found);
                Assert.DoesNotContain("Beta", found);
            }
        }

        [Fact]
        public void GridTitleAndCreationTimeColumnsSortByTheirFields()
        {
            using (Desk d = new Desk())
            {
                // The grid's column sort keys are checked here: title and creation-time columns
                // use the ArticleControl prefix.
                Assert.Contains("sortKeyArr:['Id','ArticleControlTitle','CreateName','ArticleControlCreateTime'", d.User.Call(Key, "GetArticle", "A"));
                d.Add(d.A, "Beta");
                d.Add(d.A, "Alpha");
                // Both articles were created with the same date, so Beta is backdated to make
                // creation-time order differ from title order.
                new ORMManager().UpdateBy<Article>(DBSource.Main, Expression.SetEqual("createtime", 20200101000000L), Expression.WhereEqual("title", "Beta"));
                Assert.Matches("\"Title\":\"Alpha\".*\"Title\":\"Beta\"", d.User.Call(Key, "GetDataPaging", "0", "", "0", "10", "ArticleControlTitle", "true", "", ""));
                Assert.Matches("\"Title\":\"Beta\".*\"Title\":\"Alpha\"", d.User.Call(Key, "GetDataPaging", "0", "", "0", "10", "ArticleControlTitle", "false", "", ""));
                // Ascending creation time puts the backdated Beta first, the reverse of title
                // order.
                Assert.Matches("\"Title\":\"Beta\".*\"Title\":\"Alpha\"", d.User.Call(Key, "GetDataPaging", "0", "", "0", "10", "ArticleControlCreateTime", "true", "", ""));
            }
        }

        [Fact]
        public void ModifyChangesTheFormFieldsAndKeepsTheCreator()
        {
            using (Desk d = new Desk())
            {
                d.Add(d.A, "Draft");
                Article before = d.Articles()[0];
                Assert.Contains("Draft", d.User.Call(Key, "GetModifyWin", "A", Ids(before.Id)));
                // Modify takes the id before the catalog and replaces every form field: catalog B,
                // title Final, a new body and date, and cleared link fields. One of the flags
                // turns italics on.
                string result = d.User.Call(Key, "Modify", "", before.Id.ToString(), d.B.ToString(), "Final", "<p>New body text</p>", "2020-05-06", "0",
                    "1", "", "", "0", "1", "0", "", "_blank", "", "0", "0", "", "", "_blank", "", "1", "", "", "", "", "", "", "");
                Assert.Contains("\"IsSuccess\":1", result);
                Article after = d.Articles()[0];
                Assert.Equal("Final", after.Title);
                Assert.Equal(d.B, after.CatalogId);
                Assert.Equal(1, after.IsTitleItalic);
                Assert.Equal("", after.TitleUrl);
                // The date "2020-05-06" sent with Modify does not replace the creation time or
                // creator.
                Assert.Equal(before.CreateTime, after.CreateTime);
                Assert.Equal(before.CreateName, after.CreateName);
                // Moving the article through Modify moves its count from A to B.
                Assert.Equal(0, new PluginManager(Key).ExcuteMethod("FindCount", d.A));
                Assert.Equal(1, new PluginManager(Key).ExcuteMethod("FindCount", d.B));
            }
        }

        [Fact]
        public void ModifyNameRenamesTheArticle()
        {
            using (Desk d = new Desk())
            {
                d.Add(d.A, "Old name");
                Assert.Contains("\"IsSuccess\":1", d.User.Call(Key, "ModifyName", "A", Ids(d.Id("Old name")), "New name"));
                Assert.Equal("New name", d.Articles()[0].Title);
            }
        }

        [Fact]
        public void MoveWindowShowsTheTreeAndMoveChangesTheCatalog()
        {
            using (Desk d = new Desk())
            {
                d.Add(d.A, "Mover");
                // The move window's catalog tree lists B by id, escaped inside the JSON answer.
                Assert.Contains("value=\\\"" + d.B + "\\\"", d.User.Call(Key, "GetMoveWin", "A"));
                // Move takes the ids and a path under IndexRoot, not a catalog id.
                Assert.Contains("\"IsSuccess\":1", d.User.Call(Key, "Move", Ids(d.Id("Mover")), "IndexRoot/B"));
                Assert.Equal(d.B, d.Articles()[0].CatalogId);
                Assert.Equal(1, new PluginManager(Key).ExcuteMethod("FindCount", d.B));
            }
        }

        [Fact]
        public void CopyAddsANumberedCopyWithItsDetail()
        {
            using (Desk d = new Desk())
            {
                d.Add(d.A, "Original");
                Assert.Contains("\"IsSuccess\":1", d.User.Call(Key, "Copy", "A", Ids(d.Id("Original"))));
                Article copy = d.Articles()[1];
                // The copy keeps the title with a number in brackets appended.
                Assert.Matches(@"^Original\(\d+\)$", copy.Title);
                // The copy gets its own detail row under its new id.
                Assert.Equal(1, new ORMManager().FindCountBy<ArticleDetail>(DBSource.Main, Expression.WhereEqual("articleid", copy.Id)));
                Assert.Equal(2, new PluginManager(Key).ExcuteMethod("FindCount", d.A));
            }
        }

        [Fact]
        public void DeleteRemovesTheArticlesAndTheirDetails()
        {
            using (Desk d = new Desk())
            {
                d.Add(d.A, "Gone one");
                d.Add(d.A, "Gone two");
                d.Add(d.A, "Stays");
                Assert.Contains("\"IsSuccess\":1", d.User.Call(Key, "GetDeleteWin", "A", Ids(d.Id("Gone one"))));
                // Two ids in one call delete both articles and their detail rows.
                Assert.Contains("\"IsSuccess\":1", d.User.Call(Key, "Delete", "A", Ids(d.Id("Gone one"), d.Id("Gone two"))));
                Assert.Equal("Stays", d.Articles().Find(a => true).Title);
                Assert.Equal(1, new ORMManager().FindAllCount<ArticleDetail>(DBSource.Main));
                Assert.Equal(1, new PluginManager(Key).ExcuteMethod("FindCount", d.A));
            }
        }

        [Fact]
        public void CountsPerCatalogAreKeptRebuiltAndDropped()
        {
            using (Desk d = new Desk())
            {
                d.Add(d.B, "Counted");
                PluginManager plugin = new PluginManager(Key);
                // An empty WhereNode moves every article to A straight in the database, bypassing
                // the plugin, so the stored counts go stale.
                new ORMManager().UpdateBy<Article>(DBSource.Main, Expression.SetEqual("catalogid", d.A), new WhereNode());
                // FindCount reads the stored count and does not recount, so B still shows 1.
                Assert.Equal(1, plugin.ExcuteMethod("FindCount", d.B));
                // SaveCount recounts a catalog from its articles: B drops to 0 and A rises to 1.
                plugin.ExcuteMethod("SaveCount", d.B);
                plugin.ExcuteMethod("SaveCount", d.A);
                Assert.Equal(0, plugin.ExcuteMethod("FindCount", d.B));
                Assert.Equal(1, plugin.ExcuteMethod("FindCount", d.A));
                // RemoveCount drops the stored count to 0 even though the article is still in A.
                plugin.ExcuteMethod("RemoveCount", d.A);
                Assert.Equal(0, plugin.ExcuteMethod("FindCount", d.A));
            }
        }

        /// <summary>
        /// The content's outside images are fetched into the site's upload folder (the image is
        /// served from 127.0.0.1) and the first one, with its link, becomes the thumbnail.
        /// </summary>
        [Fact]
        public void DownloadOptionFetchesOutsideImagesAndTheFirstBecomesTheThumbnail()
        {
            // Inside the server, the site root is the temporary folder, so downloaded files land
            // under root + "upload".
            WithImageServer((root, port) =>
            {
                GlobalContext gc = new GlobalContext();
                using (Desk d = new Desk())
                {
                    string image = "http://127.0.0.1:" + port + "/pic.png";
                    // The image is wrapped in a link with target _top so the test can check that
                    // the link is kept with the thumbnail.
                    string content = "<p>Look <a href=\"http://link.test/\" target=\"_top\"><img src=\"" + image + "\" alt=\"Pic\" /></a></p>";
                    Assert.Contains("\"IsSuccess\":1", d.Add(d.A, "Pictures", content, auto: "1", download: "1"));
                    Article a = d.Articles()[0];
                    Assert.StartsWith("upload/", a.Image);
                    // The downloaded image is the only file under upload, and its path is the
                    // thumbnail path.
                    Assert.Equal(root + a.Image, Directory.GetFiles(root + "upload", "*", SearchOption.AllDirectories)[0]);
                    // The thumbnail link joins the image's link, its target and "pic" with '|'.
                    Assert.Equal("http://link.test/|_top|pic", a.ImageUrl);
                    string kept = new ORMManager().FindAll<ArticleDetail>(DBSource.Main)[0].Content;
                    // The stored body refers to the downloaded file through the $siteUrl$ mark,
                    // not the outside address.
                    Assert.Contains("src=\"$siteUrl$" + a.Image, System.Web.HttpUtility.HtmlDecode(kept));
                    // The visitor's article module (020) puts the site's address in for the mark.
                    Assert.Contains("src=\"" + gc.SysDomain + "/" + a.Image, new Browser().Call("Mod_Common", "Excute", "false", "false", "news.html", "", "120",
                        "600", "400", "n", "t", "", "{\"mod_common_article_layout\":\"t\"}", "{\"a\":\"" + a.Id + "\"}"));
                }
            });
        }

        /// <summary>
        /// With download ticked, an outside title image (served from 127.0.0.1) is fetched under the
        /// path the article keeps.
        /// </summary>
        [Fact]
        public void DownloadOptionFetchesTheTitleImageUnderItsStoredPath()
        {
            WithImageServer((root, port) =>
            {
                using (Desk d = new Desk())
                {
                    // The title image is given as an outside URL with download ticked, so it is
                    // fetched rather than kept as a link.
                    Assert.Contains("\"IsSuccess\":1", d.Add(d.A, "Titled", download: "1", image: "http://127.0.0.1:" + port + "/Title.PNG"));
                    string image = d.Articles()[0].Image;
                    Assert.StartsWith("upload/", image);
                    Assert.True(File.Exists(root + image), image);
                }
            });
        }

        /// <summary>
        /// Runs the body with the site's root in a new folder and a PNG served once from 127.0.0.1
        /// (the body gets the root and the port), then puts the root back.
        /// </summary>
        private static void WithImageServer(Action<string, int> body)
        {
            GlobalContext gc = new GlobalContext();
            string oldRoot = gc.SysRootPath;
            // The root ends in "/" so the code can append "upload" and stored relative paths
            // directly.
            string root = Path.Combine(Path.GetTempPath(), "any-article-" + Guid.NewGuid().ToString("N")) + "/";
            HttpListener listener = new HttpListener();
            // Random.Next excludes its upper bound, so the port is between 20000 and 39999.
            int port = new Random().Next(20000, 40000);
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            // The background thread answers exactly one request with four bytes typed image/png
            // and then ends, so each test can fetch one image.
            new Thread(() =>
            {
                HttpListenerContext context = listener.GetContext();
                context.Response.ContentType = "image/png";
                context.Response.OutputStream.Write(new byte[] { 137, 80, 78, 71 }, 0, 4);
                context.Response.Close();
            }) { IsBackground = true }.Start();
            // The root is switched inside try so finally always restores it and stops the
            // listener, even when an assertion fails.
            try
            {
                gc.SysRootPath = root;
                body(root, port);
            }
            finally
            {
                gc.SysRootPath = oldRoot;
                listener.Close();
                // Errors while deleting the temporary folder are ignored so they do not hide the
                // test's own result.
                try { Directory.Delete(root, true); } catch { }
            }
        }

        /// <summary>
        /// With the audit switched on, an author without the audit right writes articles that wait
        /// (marked in the list) until one with the right audits them.
        /// </summary>
        [Fact]
        public void OpenAuditHoldsArticlesOfAuthorsWithoutTheAuditRight()
        {
            using (Desk d = new Desk("User"))
            {
                IORM orm = new ORMManager();
                // The User role's id comes from the master database, where rights are granted per
                // role.
                int role = orm.FindBy<UserRole>(DBSource.Master, Expression.WhereEqual("name", "User"), null)[0].Id;
                // The role gets create, size and catalog rights but not the audit right.
                foreach (string right in new[] { "Article_Create", "Article_ArticleSize", "Article_ArticleSort" })
                {
                    int id = orm.FindBy<UserRoleRightsReg>(DBSource.Master, Expression.WhereEqual("name", right), null)[0].Id;
                    orm.Save(DBSource.Master, new UserRoleRights(0, role, id, 0, "", 0));
                }
                // Switched on through a new GlobalContext and reset by Desk.Dispose.
                new GlobalContext().SysSetting.IsOpenAudit = 1;
                Assert.Contains("\"IsSuccess\":1", d.Add(d.A, "Waiting"));
                int waiting = d.Id("Waiting");
                Assert.Equal(0, d.Articles()[0].IsAudit);
                // Without the audit right, Audit answers 2 and the article stays unaudited.
                Assert.Contains("\"IsSuccess\":2", d.User.Call(Key, "Audit", "A", Ids(waiting)));
                // The admin's list marks the waiting article with the unaudited tag.
                Assert.Contains("[未审]", d.Admin.Call(Key, "GetDataPaging", "0", "", "0", "10", "EditTime", "false", "", ""));
                Assert.Contains("\"IsSuccess\":1", d.Admin.Call(Key, "Audit", "A", Ids(waiting)));
                Assert.Equal(1, d.Articles()[0].IsAudit);
                // An article the admin creates while audit is on is audited at once, since the
                // admin holds the audit right.
                Assert.Contains("\"IsSuccess\":1", d.Admin.Call(Key, "Create", "", d.A.ToString(), "By admin", "<p>Some body text</p>", "2024-01-02", "", "", "", "0", "0", "0",
                    "", "_blank", "", "0", "0", "", "", "_blank", "", "0", "", "", "", "", "", "", ""));
                Assert.Equal(1, d.Articles()[1].IsAudit);
            }
        }

        [Fact]
        public void CatalogRangeOfTheRoleLimitsTheGridAndCreate()
        {
            using (Desk d = new Desk("User"))
            {
                IORM orm = new ORMManager();
                int role = orm.FindBy<UserRole>(DBSource.Master, Expression.WhereEqual("name", "User"), null)[0].Id;
                foreach (string right in new[] { "Article_Browse", "Article_Create", "Article_ArticleSize", "Article_ArticleSort" })
                {
                    int id = orm.FindBy<UserRoleRightsReg>(DBSource.Master, Expression.WhereEqual("name", right), null)[0].Id;
                    // Only Article_ArticleSort carries a range, the JSON list holding B's id; the
                    // other rights are granted with no range.
                    orm.Save(DBSource.Master, new UserRoleRights(0, role, id, 0, "Article_ArticleSort" == right ? "[\"" + d.B + "\"]" : "", 0));
                }
                // The admin puts an article in A for the grid check below.
                d.Admin.Call(Key, "Create", "", d.A.ToString(), "In A", "<p>Some body text</p>", "2024-01-02", "", "", "", "0", "0", "0",
                    "", "_blank", "", "0", "0", "", "", "_blank", "", "0", "", "", "", "", "", "", "");
                // Creating in A, outside the role's range, answers 2.
                Assert.Contains("\"IsSuccess\":2", d.Add(d.A, "Not mine"));
                Assert.Contains("\"IsSuccess\":1", d.Add(d.B, "In B"));
                // The unfiltered grid shows only articles in catalogs within the role's range.
                string all = d.User.Call(Key, "GetDataPaging", "0", "", "0", "10", "EditTime", "false", "", "");
                Assert.Contains("In B", all);
                Assert.DoesNotContain("In A", all);
            }
        }
    }
}
