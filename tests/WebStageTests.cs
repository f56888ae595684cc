/*
 * Calls the web stage and web grid plugins through a Browser and checks the HTML, JavaScript and
 * JSON they build. These cover admin frames with language maps and bar channels, model windows
 * drawn from a JSON form description, grid pages and rows, desktop setup, registration of the
 * first administrator, and jobs that need the update server. Probe enters the Com_StageProbe
 * plugin defined at the end of the file in the system database and clears the plugin registry, so
 * the stage finds it by name and reads its language list and channels. Root swaps the site root on
 * the global context for a temporary folder and restores it on dispose. Tests that change InitMode
 * put it back in finally blocks, since a value set through one GlobalContext is seen through every
 * other.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using Any.Core;
using Any.Core.ORM;
using Any.Engine;
using Any.Model;
using Com_WebStage;
using Xunit;

namespace Any.Tests
{
    public class WebStageTests
    {
        /// <summary>
        /// Enters the probe plugin (below) in the registry; a browser for the calls.
        /// </summary>
        private static Browser Probe()
        {
            // The row carries the key Com_StageProbe and the full type name of ProbeManager; the
            // registry is cleared afterwards so the plugin manager picks up the new row.
            new ORMManager().Save(DBSource.SysDB, new SoftPlugins(0, 99, "COM", "Com_StageProbe", "", "", typeof(Com_StageProbe.ProbeManager).FullName, 0, "", "", "", "", "", "1.0.0.0", 0));
            PluginManager.ClearRegistry();
            return new Browser();
        }

        /// <summary>
        /// A site root in a new folder for the files a job reads or writes; put back on dispose.
        /// </summary>
        private sealed class Root : IDisposable
        {
            /// <summary>
            /// Field initializers run before the constructor body, so this holds the root in force
            /// before the swap and Dispose can restore it.
            /// </summary>
            private readonly string _Old = new GlobalContext().SysRootPath;
            /// <summary>
            /// Ends in a slash so file names can be appended directly.
            /// </summary>
            public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "any-root-" + Guid.NewGuid().ToString("N")) + "/";

            public Root()
            {
                Directory.CreateDirectory(Path);
                new GlobalContext().SysRootPath = Path;
            }

            public void Dispose()
            {
                new GlobalContext().SysRootPath = _Old;
                // A failed delete is ignored so cleanup cannot fail a test.
                try { Directory.Delete(Path, true); } catch { }
            }
        }

        private static string Regist(Browser browser, string name, string pwd2 = "secret1")
        {
            // Every registration uses the same address and password; pwd2 lets a test send a
            // differing confirmation.
            return browser.Call("Com_WebStage", "Regist", name, "site@example.test", "secret1", pwd2);
        }

        [Fact]
        public void ToolBarFrameCarriesThePluginsLanguageAndToolChannels()
        {
            using (new Site())
            {
                string html = Probe().Call("Com_WebStage", "GetHtmlWithToolBar", "Com_StageProbe", "head-part", "body-part");
                // The head and body parts are joined around the closing head tag.
                Assert.Contains("head-part" + AP.HTML_CLOSE_HEAD + "body-part", html);
                // Only language nodes flagged true reach the map, under lower-cased keys:
                // Probe_Text appears as probe_text, and the Other node's Hidden text is left out.
                Assert.Contains(AP.JS_LANG_BEGIN + "'probe_text':'Probe'" + AP.JS_LANG_END, html);
                Assert.DoesNotContain("Hidden", html);
                // The tool channel is written under the upper-cased plugin key, with its script
                // wrapped in a function, followed by null for no sub-channels and 0.
                Assert.Contains("'toolbar':{'COM_STAGEPROBE':[\n\r\t'Tool',function(){\n\r\ttool()\n\r\t},null, 0]}", html);
                Assert.Contains(AP.JS_TOOLBAR_REMOVE, html);
            }
        }

        [Fact]
        public void TopBarFrameCarriesTheTopChannelsAndTheirSubChannels()
        {
            using (new Site())
            {
                string html = Probe().Call("Com_WebStage", "GetHtmlWithTopBar", "Com_StageProbe", "", "");
                // The top channel carries its sub-channels as nested arrays and the 1 it was built
                // with, where the tool channel had null and 0.
                Assert.Contains("'topbar':{'COM_STAGEPROBE':[\n\r\t'Top',function(){\n\r\ttop()\n\r\t},[['Sub',function(){\n\r\tsub()\n\r\t}]], 1]}", html);
                Assert.Contains(AP.JS_BAR_REMOVE, html);
            }
        }

        [Fact]
        public void SimpleFrameHasTheLanguageAndNoChannels()
        {
            using (new Site())
            {
                // The simple frame takes the title and the language map but writes no toolbar.
                string html = Probe().Call("Com_WebStage", "GetHtmlSimple", "Com_StageProbe", "Probe page", "", "", "true");
                Assert.Contains("<title>Probe page</title>", html);
                Assert.Contains("'probe_text':'Probe'", html);
                Assert.Contains(AP.JS_BAR_SELF, html);
                Assert.DoesNotContain("toolbar", html);
            }
        }

        [Fact]
        public void FrameOfAPluginWithoutLanguageListHasNoLanguageMap()
        {
            using (new Site())
            {
                Browser browser = new Browser();
                // A plugin with no language list still gets its frame with status 200, just
                // without the language block.
                string html = browser.Call("Com_WebStage", "GetHtmlSimple", "Com_WebGrid", "Grid", "", "", "false");
                Assert.Equal(200, browser.Status);
                Assert.DoesNotContain(AP.JS_LANG_BEGIN, html);
            }
        }

        [Fact]
        public void GridPageCarriesTheLanguageBothBarsAndTheGrid()
        {
            using (new Site())
            {
                // The grid page combines the head part, the title in the navbar, the count 7 in
                // sourceTotalCount, both bars and the language map.
                string html = Probe().Call("Com_WebStage", "GetHtmlForWebGridInit", "Com_StageProbe", "Probe grid", "false", "7", "head-part", "", "", "");
                Assert.Contains("head-part</head>", html);
                Assert.Contains("navbar-brand\" href=\"#\">Probe grid</a>", html);
                Assert.Contains("var sourceTotalCount = 7;", html);
                Assert.Contains("'probe_text':'Probe'", html);
                Assert.Contains("'topbar':{'COM_STAGEPROBE'", html);
                Assert.Contains("'toolbar':{'COM_STAGEPROBE'", html);
                Assert.Contains(AP.JS_GRIDBAR_REMOVE, html);
            }
        }

        [Fact]
        public void ModelWinDrawsItsPanelsAndButtons()
        {
            using (new Site())
            {
                // The form description is JSON with single quotes, and the field's default value
                // holds a double quote to check escaping.
                const string win = "{'FormName':'F','SubmitPage':'s.ashx','OnSubmitJs':'save({RandomNo})','OnCancelJs':'shut()','PannelList':[{'PannelName':'Main','PannelProList':"
                    + "[{'ID':'title','Name':'Title','Type':'C_S_StringEdit','MaxLength':30,'IsEnable':true,'DefaultValue':'a\"b'}]}]}";
                Browser browser = new Browser();
                string html = browser.Call("Com_WebStage", "GetModelWin", win);
                Assert.Contains("id=\"subFormUrl-F\" perx=\"s.ashx\"", html);
                Assert.Contains("<h2 class=\"cur\" id=\"setNav-1\">Main</h2>", html);
                // The double quote in the default is written as &quot; inside the value attribute.
                Assert.Contains("id=\"title\" class=\"tb\" maxlength=\"30\" value=\"a&quot;b\"", html);
                // In the plain window the {RandomNo} placeholder is replaced by nothing, so
                // save({RandomNo}) becomes save().
                Assert.Contains("caption-key=\"确定\" data-mode=\"enter\" onClick=\"save()\"", html);

                // In the random variant the form id gets a five-digit suffix and the same digits
                // fill {RandomNo}; the regex captures both, and [^$]* spans whatever lies between
                // them.
                Match random = Regex.Match(browser.Call("Com_WebStage", "GetModelWinRandom", win, "true"), "subFormUrl-F-([0-9]{5})\"[^$]*onClick=\"save\\(([0-9]{5})\\)\"");
                Assert.True(random.Success);
                Assert.Equal(random.Groups[1].Value, random.Groups[2].Value);
            }
        }

        [Fact]
        public void ModelWinDrawsThePlainFormTypesWithTheirValues()
        {
            using (new Site())
            {
                // One field for each plain type: password, text area, select, hidden and static.
                const string win = "{'FormName':'F','OnSubmitJs':'','OnCancelJs':'','PannelList':[{'PannelName':'Main','PannelProList':["
                    + "{'ID':'pwd','Name':'P','Type':'PwdSingleN','MaxLength':50,'IsEnable':true,'DefaultValue':'s1'},"
                    + "{'ID':'note','Name':'N','Type':'TextArea','MaxLength':500,'IsEnable':true,'DefaultValue':'gift wrap'},"
                    + "{'ID':'role','Name':'R','Type':'Select','MaxLength':30,'IsEnable':true,'DefaultValue':'2','SelectDefaultValues':[['1','Admin'],['2','User']]},"
                    + "{'ID':'ids','Name':'I','Type':'Hidden','MaxLength':100,'IsEnable':false,'DefaultValue':'3,4'},"
                    + "{'ID':'sum','Name':'S','Type':'Static','MaxLength':20,'IsEnable':false,'DefaultValue':'<b>9</b>'}]}]}";
                string html = new Browser().Call("Com_WebStage", "GetModelWin", win);
                // Type PwdSingleN is drawn as a text input carrying its value.
                Assert.Contains("type=\"text\" id=\"pwd\" class=\"tb\" maxlength=\"50\" value=\"s1\"", html);
                Assert.Contains("id=\"note\" class=\"ta\" maxlength=\"500\">gift wrap</textarea>", html);
                // The option whose value equals the default 2 is the selected one.
                Assert.Contains("<option value=\"2\" selected=\"selected\">User</option>", html);
                Assert.Contains("<input type=\"hidden\" id=\"ids\" value=\"3,4\" />", html);
                // Static content is written inside a span without escaping.
                Assert.Contains("<span id=\"sum\"><b>9</b></span>", html);
            }
        }

        [Fact]
        public void WebGridPageHasTheTitleAndTheCount()
        {
            using (new Site())
            {
                // The title holds an apostrophe to check that it is escaped inside the JavaScript
                // string.
                string html = new Browser().Call("Com_WebGrid", "GetWebGridHtml", "Bob's files", "true", "3", "head-part", "", "", "");
                Assert.StartsWith("<!DOCTYPE html>", html);
                Assert.Contains("head-part</head>", html);
                Assert.Contains("var isControlHide = true;", html);
                Assert.Contains("var sourceTotalCount = 3;", html);
                // One script block: the ready handler opens and closes in it, the bar goes into the page, the title is escaped.
                string script = html.Substring(html.IndexOf("<script type=\"text/javascript\">"));
                Assert.StartsWith("<script type=\"text/javascript\">\r\n$(document).ready(function () {", script);
                Assert.EndsWith("}); \r\n</script></body> </html> ", script);
                // Splitting on </script> gives two parts only when the tail holds exactly one
                // closing tag.
                Assert.Equal(2, script.Split(new[] { "</script>" }, System.StringSplitOptions.None).Length);
                Assert.Contains("$('body').prepend(barHtmlSource);", script);
                Assert.Contains(">Bob\\'s files</a>", script);
            }
        }

        [Fact]
        public void WebGridRowsGiveImagesAThumbnailAndOtherFilesTheirIcon()
        {
            using (new Site())
            using (Root root = new Root())
            {
                Directory.CreateDirectory(root.Path + "pics");
                // A real 400 by 300 PNG gives the first row an image file to make a thumbnail
                // from.
                using (Bitmap bitmap = new Bitmap(400, 300))
                {
                    bitmap.Save(root.Path + "pics/a.png", System.Drawing.Imaging.ImageFormat.Png);
                }
                // The arguments are JSON lists of ids, paths, extensions and cell values, then the
                // total 12, the 1 and the 10, and an extra parameter object.
                string json = new Browser().Call("Com_WebGrid", "GetWebGridPageHtml", "true", "['1','2']", "['pics/a.png','notes.txt']", "['.png','.txt']",
                    "[['a'],['b']]", "12", "1", "10", "{'k':'v'}");
                FileResult<object> result = Newtonsoft.Json.JsonConvert.DeserializeObject<FileResult<object>>(json);
                Assert.Equal(12, result.FileCount);
                Assert.Equal(12, result.Cursor);
                Assert.Equal("10", result.Rows[0].Cursor);
                // The image's icon is a generated file under /Common/img/temp with a six-hex-digit
                // prefix and 80_100 in its name; it exists under the root once the leading slash
                // is dropped.
                Assert.Matches("^/Common/img/temp/[0-9A-F]{6}_80_100_", result.Rows[0].TempIcon);
                Assert.True(File.Exists(root.Path + result.Rows[0].TempIcon.Substring(1)));
                Assert.Equal("/pics/a.png", result.Rows[0].Title);
                // A non-image such as .txt gets the site's text icon path instead of a thumbnail.
                Assert.Equal(new GlobalContext().SysTxtAbsPath, result.Rows[1].TempIcon);
                // The extra parameter is echoed first in the JSON as addParam, kept as the raw
                // string.
                Assert.StartsWith("{\"addParam\":\"{'k':'v'}\"", json);
            }
        }

        [Fact]
        public void DesktopShowsThePluginsOnceTheSitesOwnHomeIsSetUp()
        {
            using (new Site())
            using (Root root = new Root())
            {
                GlobalContext gc = new GlobalContext();
                string plugins = "{'Com_WebStage':{'Key':'Com_WebStage','Type':'COM'}}";
                Browser browser = new Browser();
                // Before setup the desktop answers with DESKTOP_NOTINIT instead of a plugin list.
                Assert.Equal(AP.DESKTOP_NOTINIT, browser.Call("Com_WebStage", "Display", plugins));
                // Finish changes the shared InitMode, so it is saved here and restored in finally
                // for the tests that follow.
                string mode = gc.InitMode;
                try
                {
                    // Finish with 1, -1 and 0 saves the parameters and writes homeBody.html into
                    // the root; Display then lists the plugin with its display name.
                    Assert.StartsWith("{\"IsSuccess\":1,\"Result\":\"" + AP.REMARK_SUCCESSSAVEPARAMS, browser.Call("Com_WebStage", "Finish", "1", "-1", "0"));
                    Assert.True(File.Exists(root.Path + "homeBody.html"));
                    Assert.Equal("[{\"Key\":\"Com_WebStage\",\"Type\":\"COM\",\"Name\":\"工作台\"}]", browser.Call("Com_WebStage", "Display", plugins));
                }
                finally
                {
                    gc.InitMode = mode;
                }
                Directory.CreateDirectory(root.Path + "admin");
                // An empty admin/index.aspx under the root shows up in the reply of GetPages.
                File.WriteAllText(root.Path + "admin/index.aspx", "");
                Assert.Contains("admin/index.aspx", browser.Call("Com_WebStage", "GetPages"));
            }
        }

        [Fact]
        public void FinishedSetUpIsLoadedAgainAfterARestart()
        {
            using (new Site())
            using (new Root())
            {
                GlobalContext gc = new GlobalContext();
                string plugins = "{'Com_WebStage':{'Key':'Com_WebStage','Type':'COM'}}";
                Browser browser = new Browser();
                string mode = gc.InitMode;
                try
                {
                    Assert.Contains("\"IsSuccess\":1", browser.Call("Com_WebStage", "Finish", "1", "-1", "0"));
                    // A restart: the process's settings are back at their defaults and not loaded.
                    gc.InitMode = mode;
                    gc.SysSetting = null;
                    Assert.Equal("[{\"Key\":\"Com_WebStage\",\"Type\":\"COM\",\"Name\":\"工作台\"}]", browser.Call("Com_WebStage", "Display", plugins));
                }
                finally
                {
                    gc.InitMode = mode;
                }
            }
        }

        [Fact]
        public void WelcomeAndForbiddenPluginsFollowTheUsersRole()
        {
            using (new Site())
            {
                Browser browser = new Browser();
                // The first Regist on a fresh site makes the administrator, which the welcome
                // checks take to have id 1.
                Regist(browser, "admin");
                User stella = Site.SignUp("stella", "User");
                Assert.StartsWith("欢迎, admin (", browser.Call("Com_WebStage", "GetWelcomeText", "1"));
                // An unknown id gets empty welcome text, the administrator has no forbidden
                // plugins, and a member in the User role is forbidden Com_WebStage.
                Assert.Equal("", browser.Call("Com_WebStage", "GetWelcomeText", "99"));
                Assert.Equal("", browser.Call("Com_WebStage", "GetForbidPlugin", "1"));
                Assert.Contains("Com_WebStage", browser.Call("Com_WebStage", "GetForbidPlugin", stella.Id.ToString()));
            }
        }

        [Fact]
        public void RegistMakesTheAdministratorAndTheSiteSettings()
        {
            using (new Site())
            {
                Browser browser = new Browser();
                // A mismatched confirmation, a two-letter name and a name with a semicolon are
                // each refused, and no user row is written.
                Assert.StartsWith("{\"IsSuccess\":0,\"Result\":\"" + AP.REGIST_PWDNOTSAME + "\"", Regist(browser, "admin", "other12"));
                Assert.Contains(AP.REGIST_NAMELENGTH, Regist(browser, "ad"));
                Assert.Contains(AP.REGIST_NAMECHAR, Regist(browser, "ad;min"));
                IORM orm = new ORMManager();
                Assert.Equal(0, orm.FindAllCount<User>(DBSource.Master));

                Assert.Contains("\"IsSuccess\":1", Regist(browser, "admin"));
                Assert.Contains("\"Name\":\"admin\"", browser.Call("Com_User", "Login", "admin", "secret1"));
                // The role linked by the first user-role relation is Admin, and the company
                // setting takes the registration address as MasterEmail.
                Assert.Equal("Admin", orm.FindBy<UserRole>(DBSource.Master, Expression.WhereKeyEqual(orm.FindAll<UserRoleRelation>(DBSource.Master)[0].RoleId), null)[0].Name);
                Assert.Equal("site@example.test", orm.FindAll<CompanySetting>(DBSource.Default)[0].MasterEmail);

                // SetSite stores the given number as the CompanyID of the company setting.
                browser.Call("Com_WebStage", "SetSite", "7");
                Assert.Equal(7, orm.FindAll<CompanySetting>(DBSource.Default)[0].CompanyID);
            }
        }

        [Fact]
        public void UpdateJobsEndInTheServersRefusal()
        {
            using (new Site())
            using (new Root())
            {
                // An anonymous call is refused with IsSuccess 2; the signed-in administrator
                // reaches the update call and gets IsSuccess 0 with SERVER_ERROR.
                Assert.StartsWith("{\"IsSuccess\":2,\"Result\":\"" + AP.SERVER_ERROR + "\"", new Browser().Call("Com_WebStage", "IgnoreUpdate"));
                Browser admin = new Browser();
                Regist(admin, "admin");
                admin.Call("Com_User", "Login", "admin", "secret1");
                Assert.StartsWith("{\"IsSuccess\":0,\"Result\":\"" + AP.SERVER_ERROR + "\"", admin.Call("Com_WebStage", "IgnoreUpdate"));
                Assert.Contains("升级包未能下载", admin.Call("Com_WebStage", "UpdateSystem"));
                // GetUpdate passes the server's refusal text through with status 500, while
                // GetNews still answers success with an empty result.
                Assert.Equal("The update server refused the call.", admin.Call("Com_WebStage", "GetUpdate"));
                Assert.Equal(500, admin.Status);
                Assert.Contains("\"IsSuccess\":1,\"Result\":\"\"", admin.Call("Com_WebStage", "GetNews", "1"));
            }
        }

        [Fact]
        public void TemplateFinishEndsInTheServersRefusal()
        {
            using (new Site())
            using (new Root())
            {
                Browser browser = new Browser();
                // An empty template argument is refused before any fetch; with template 5 the
                // fetch fails, and IsActioning is false again afterwards.
                Assert.Contains(AP.REMARK_NOTEMPLATESELECTED, browser.Call("Com_WebStage", "Finish", "1", "", "0"));
                Assert.StartsWith("{\"IsSuccess\":0,\"Result\":\"模版获取失败，请稍后重试\"", browser.Call("Com_WebStage", "Finish", "1", "5", "0"));
                Assert.False(new GlobalContext().IsActioning);
            }
        }

        [Fact]
        public void FinishWindowShowsItsNoteInTheStagesLanguage()
        {
            using (new Site())
            {
                string win = new Browser().Call("Com_WebStage", "GetFinishWin");
                // The window's title and note are built from the stage's own language text.
                Assert.Contains("\"Title\":\"欢迎\"", win);
                Assert.Contains("<b>提示：</b>", win);
            }
        }
    }
}

namespace Com_StageProbe
{
    /// <summary>
    /// A plugin as the admin pages frame it: a language list and channels on both bars.
    /// </summary>
    public class ProbeManager : IPlugin, ILang, Any.Com.IWebStageToolbar, Any.Com.IWebStageTopbar
    {
        public string Name { get { return "Probe"; } }
        /// <summary>
        /// The install, update and culture hooks do nothing, and GetNodeName hands back the key
        /// unchanged.
        /// </summary>
        public void Install() { }
        public void Uninstall() { }
        public void Update(string version) { }
        public void SetCulture(string lang) { }
        public string GetNodeName(string nodeKey) { return nodeKey; }

        public LangList GetNodeList()
        {
            // Two nodes, the first flagged true and the second false, so the frames show only the
            // first in the language map.
            return new LangList { new LangNode(true, "Probe_Text", "Probe"), new LangNode(false, "Other", "Hidden") };
        }

        public ChannelList RegToolbarChannel()
        {
            // One toolbar channel built without sub-channels, which the frame writes with null and
            // 0.
            return new ChannelList { new ChannelNode("Tool", "tool()") };
        }

        public ChannelList RegTopbarChannel()
        {
            // One top channel built with 1 and a one-entry sub-channel list, which the top bar
            // writes as nested arrays.
            SubChannelList subs = new SubChannelList { new SubChannelNode("Sub", "sub()", null) };
            return new ChannelList { new ChannelNode("Top", "top()", 1, subs) };
        }
    }
}
