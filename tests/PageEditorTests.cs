/*
 * Exercises the page editor plugin, called as Com_PageEditor through a signed-in administrator's
 * browser, against a page file the tests write and then read back. Each test builds an Editor,
 * which creates a fresh root under the application's folder, writes one page with a head include,
 * two modules, an HTML item and a foot, and signs up and signs in a new admin user. Calls return
 * JSON whose IsSuccess and Result fields are checked, while effects on the page are checked by
 * reading the file again. Disposing the Editor resets the root path and deletes the folder.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Any.Core;
using Xunit;

namespace Any.Tests
{
    public class PageEditorTests
    {
        /// <summary>
        /// The plugin key passed on every call, including the rights check made with an anonymous
        /// browser.
        /// </summary>
        private const string Key = "Com_PageEditor";

        /// <summary>
        /// A site with the administrator signed in and a site root of its own inside the
        /// application's folder (the editor edits pages only there), with one page of modules.
        /// </summary>
        private sealed class Editor : IDisposable
        {
            /// <summary>
            /// Counts editors made in the process, so each sign-up gets a user name of its own.
            /// </summary>
            private static int _Users;
            private readonly Site _Site = new Site();
            public readonly Browser Admin;
            /// <summary>
            /// Root ends with a slash, since page paths are built by appending names to it.
            /// </summary>
            public readonly string Root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pe-" + Guid.NewGuid().ToString("N")) + "/";
            // The editor keeps page texts by name for the process, so each page has a name of its own
            // (with a capital, as the site's page names may have).
            public readonly string Page = "P" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".html";
            public readonly string Text;

            public Editor()
            {
                Directory.CreateDirectory(Root);
                new GlobalContext().SysRootPath = Root;
                // The page has a head div wrapping an include, a panel plan100 holding
                // Mod001111111, Mod001222222 outside it, an HTML item HTML001 with json "old", and
                // a foot div; the tests below remove, move or change each of these.
                Text = "<html><head><title>" + Page + "</title></head><body>\n<div class=\"page-head\"><include src=\"head.html\"></include></div>\n"
                    + "<div id=\"plan100\"><div id=\"Mod001111111\" parent=\"100Grid\"></div></div>\n<div id=\"Mod001222222\" parent=\"100Grid\"></div>\n"
                    + "<div id=\"HTML001\" json=\"old\">text</div>\n<div class=\"page-foot\">foot</div>\n</body></html>";
                File.WriteAllText(Root + Page, Text);
                string name = "pages" + (++_Users);
                // Signing up with the Admin role and signing in gives the browser the editor's
                // rights; without them calls answer with IsSuccess 2.
                Site.SignUp(name, "Admin");
                Admin = Site.SignIn(name);
            }

            public string Call(string method, params string[] args)
            {
                return Admin.Call(Key, method, args);
            }

            public string Read()
            {
                return File.ReadAllText(Root + Page);
            }

            public void Dispose()
            {
                new GlobalContext().SysRootPath = string.Empty;
                _Site.Dispose();
                try { Directory.Delete(Root, true); } catch { }
            }
        }

        [Fact]
        public void HeadAndFootActionsWithoutACallTakeTheIncludesOut()
        {
            using (Editor e = new Editor())
            {
                // An empty header path takes the head div out altogether, and the file is written
                // at once, so it is read back right away.
                Assert.Contains("\"IsSuccess\":1", e.Call("HeadAction", e.Page, "", "960", "full"));
                Assert.DoesNotContain("page-head", e.Read());
                Assert.Contains("\"IsSuccess\":1", e.Call("FootAction", e.Page, "", "960", "full"));
                Assert.DoesNotContain("page-foot", e.Read());
                // A header file that is not there is refused.
                Assert.Contains("\"IsSuccess\":0,\"Result\":\"页面不存在\"", e.Call("HeadAction", e.Page, "none.html", "960", "full"));
            }
        }

        [Fact]
        public void HeadWindowOpensWithNoModuleRegistered()
        {
            using (Editor e = new Editor())
            {
                // The module loader finds no plugin of its type on a new site and lets the window open.
                Assert.StartsWith("{\"Title\":\"#-1346392476\",\"Content\":\"<div", e.Call("GetHeadWin", e.Page));
            }
        }

        [Fact]
        public void UndoAndRedoStepThroughThePagesEdits()
        {
            using (Editor e = new Editor())
            {
                // Two edits leave two versions after the original page.
                e.Call("HeadAction", e.Page, "", "960", "full");
                string headless = e.Read();
                e.Call("FootAction", e.Page, "", "960", "full");
                string bare = e.Read();
                // The first undo goes back to the page after the head action with Result "0"; the
                // second reaches the original and reports Result "1".
                Assert.Contains("\"Result\":\"0\",\"AddResult\":\"0\"", e.Call("UndoAction", e.Page));
                Assert.Equal(headless, e.Read());
                Assert.Contains("\"Result\":\"1\",\"AddResult\":\"0\"", e.Call("UndoAction", e.Page));
                Assert.Equal(e.Text, e.Read());
                // At the first version there is nothing more to undo.
                Assert.Contains("\"Result\":\"1\",\"AddResult\":\"0\"", e.Call("UndoAction", e.Page));
                Assert.Equal(e.Text, e.Read());
                // After two redos the file equals the page with both head and foot removed, and
                // the second redo reports Result "1".
                e.Call("RedoAction", e.Page);
                Assert.Contains("\"Result\":\"1\",\"AddResult\":\"0\"", e.Call("RedoAction", e.Page));
                Assert.Equal(bare, e.Read());
            }
        }

        [Fact]
        public void PageActionMovesAndRemovesModules()
        {
            using (Editor e = new Editor())
            {
                // Steps of five values: the module moved, the kind (-1 into a panel, -4 remove), the target, the panel, the page.
                Assert.Contains("\"IsSuccess\":1", e.Call("PageAction", e.Page, "001222222,-1,0,200,300,0,-4,001111111,0,0"));
                string page = e.Read();
                Assert.Contains("<div id=\"Mod001222222\" parent=\"200Grid\" parentIndex=\"300Grid\"></div>", page);
                Assert.DoesNotContain("Mod001111111", page);
                // An unknown kind of step changes nothing.
                Assert.Contains("\"IsSuccess\":0", e.Call("PageAction", e.Page, "001222222,9,0,0,0"));
                Assert.Equal(page, e.Read());
            }
        }

        [Fact]
        public void ModifyModSetsAnHtmlItemsJsonInsideTheSiteOnly()
        {
            using (Editor e = new Editor())
            {
                // The value Data/X is stored lower-cased as data/x in the item's json attribute
                // and returned as the Result.
                Assert.Contains("\"IsSuccess\":1,\"Result\":\"data/x\"", e.Call("ModifyMod", "", e.Page, "HTML001", "MOD_JSON", "Data/X", ""));
                Assert.Contains("<div id=\"HTML001\" json=\"data/x\">", e.Read());
                // A page path that climbs out of the root through ../ is refused.
                Assert.Contains("\"IsSuccess\":0", e.Call("ModifyMod", "", "../../" + e.Page, "HTML001", "MOD_JSON", "y", ""));
            }
        }

        [Fact]
        public void PageCreateAndCopyCheckTheName()
        {
            using (Editor e = new Editor())
            {
                // A file named taken.aspx in the root makes the name taken unavailable, for page
                // creation and for copying alike.
                File.WriteAllText(e.Root + "taken.aspx", "x");
                Assert.Contains("栏目名不能包含空格！", e.Call("PageCreate", "", "my page", "t", "d", "k"));
                // The name default2 is refused too, so the check is not only for the exact name
                // default.
                Assert.Contains("栏目名不能用default！", e.Call("PageCreate", "", "default2", "t", "d", "k"));
                Assert.Contains("栏目名不能包含中文字符！", e.Call("PageCreate", "", "新页", "t", "d", "k"));
                Assert.Contains("\"IsSuccess\":0,\"Result\":\"杩仛taken.aspx", e.Call("PageCreate", "", "taken", "t", "d", "k"));
                Assert.Contains("\"IsSuccess\":0,\"Result\":\"杩仛taken.aspx", e.Call("PageCopy", "", e.Page, "taken", "t", "d", "k"));
            }
        }

        [Fact]
        public void CopyAndDeleteWindowsOfAPageThatIsNotThereFail()
        {
            using (Editor e = new Editor())
            {
                // The copy and delete windows open for an existing page and come back with empty
                // content and no script node for a missing one.
                Assert.Contains("\"IsSuccess\":1", e.Call("GetPageCopyWin", "/", e.Page));
                Assert.Contains("\"Content\":\"\",\"JsNode\":null,\"IsSuccess\":0", e.Call("GetPageCopyWin", "/", "none.html"));
                Assert.Contains("\"IsSuccess\":1", e.Call("GetPageDeleteWin", "/", e.Page));
                Assert.Contains("\"Content\":\"\",\"JsNode\":null,\"IsSuccess\":0", e.Call("GetPageDeleteWin", "/", "none.html"));
            }
        }

        [Fact]
        public void DeleteOfTheDefaultPageAndUnknownModesAreRefused()
        {
            using (Editor e = new Editor())
            {
                // The pages to delete are passed as a JSON array, and the default page among them
                // is refused.
                Assert.Contains("\"IsSuccess\":0", e.Call("PageDelete", "", "[\"default.aspx\"]"));
                // Mode 5 is not a known mode and gives the write-failed answer.
                Assert.Contains("\"IsSuccess\":0,\"Result\":\"写入数据失败！\"", e.Call("ModeAction", "5"));
                // Without the editor's rights the answer is the sign-in notice.
                Assert.Contains("\"IsSuccess\":2", new Browser().Call(Key, "UndoAction", e.Page));
            }
        }

        [Fact]
        public void SetDefaultToHtmlFetchesTheTemplateFromTheSite()
        {
            using (Editor e = new Editor())
            {
                Directory.CreateDirectory(e.Root + "gateway/locals");
                File.WriteAllText(e.Root + "gateway/locals/template.html", "x");
                // Binding a listener to port 0 lets the system pick a free port, which is released
                // at once for HttpListener to take.
                TcpListener free = new TcpListener(IPAddress.Loopback, 0);
                free.Start();
                int port = ((IPEndPoint)free.LocalEndpoint).Port;
                free.Stop();
                using (HttpListener site = new HttpListener())
                {
                    site.Prefixes.Add("http://127.0.0.1:" + port + "/");
                    site.Start();
                    // The listener serves one request and answers with a paragraph naming the path
                    // asked for, so the saved file shows which URL the editor fetched.
                    site.BeginGetContext(r =>
                    {
                        HttpListenerContext c = site.EndGetContext(r);
                        byte[] body = Encoding.UTF8.GetBytes("<p>template of " + c.Request.Url.AbsolutePath + "</p>");
                        c.Response.OutputStream.Write(body, 0, body.Length);
                        c.Response.Close();
                    }, null);
                    // Setting the browser's URL to the listener's address directs the editor's
                    // fetch there, as the saved file below shows.
                    e.Admin.Url = "http://127.0.0.1:" + port + "/plugin.ashx";
                    Assert.Contains("DefaultPageIsOk", e.Call("SetDefaultToHtml"));
                }
                // The editor asked for gateway/locals/template.html and saved the answer as
                // default.config in the same folder.
                Assert.Equal("<p>template of /gateway/locals/template.html</p>", File.ReadAllText(e.Root + "gateway/locals/default.config"));
            }
        }
    }
}
