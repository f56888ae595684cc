/*
 * Drives the content-module plugin through a Browser's Call into its dispatcher, against a
 * temporary site root holding two articles, their details and a generated picture. The constructor
 * seeds that state and registers modules by hand. Each test calls the Excute, ExcuteModule or
 * ExcuteModuleBase entry with string arguments and compares the markup it returns. Dispose clears
 * the plugin cache and the root path so the next test starts fresh. Two tests reach private
 * CommonManager methods by reflection to check the list query's ordering and the site-address
 * substitution on their own.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using Any.Core;
using Any.Core.ORM;
using Any.Engine;
using Any.Model;
using Newtonsoft.Json;
using Xunit;

namespace Any.Tests
{
    /// <summary>
    /// 020's content modules, called through the dispatcher on a site with two articles in one
    /// catalog and a picture under its own site root.
    /// </summary>
    public class ModCommonTests : IDisposable
    {
        /// <summary>
        /// Each instance gets its own temp folder under a fresh GUID, ending in a slash because the
        /// paths below are built by plain concatenation, as in _root + "up".
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "any-mod-" + Guid.NewGuid().ToString("N")) + "/";
        private readonly Site _site = new Site();
        private readonly Browser _browser = new Browser();
        private readonly IORM _orm = new ORMManager();
        /// <summary>
        /// Ids returned by the ORM's Save for the two articles; the article tests pass them as the
        /// "a" parameter and expect them back in neighbour links.
        /// </summary>
        private readonly int _first;
        private readonly int _second;

        public ModCommonTests()
        {
            Directory.CreateDirectory(_root + "up");
            // The global root path points the plugin at this folder, so module paths such as
            // "up/a.jpg" resolve against it; Dispose sets it back to empty.
            new GlobalContext().SysRootPath = _root;
            // A blank 40 by 30 bitmap saved as JPEG gives the picture modules a real file; the
            // using block releases the bitmap as soon as the file is written.
            using (Bitmap picture = new Bitmap(40, 30))
            {
                picture.Save(_root + "up/a.jpg", ImageFormat.Jpeg);
            }
            // Both articles are in the same catalog, and the second has the later last stamp; the
            // article test expects the second as the catalog's newest and as the first article's
            // neighbour.
            _first = _orm.Save(DBSource.Main, new Article(0, 1, 1, "First news", "", "", 0, 0, 0, 1, "", "", "", 0, 0, 0, 0, 1, "ed", 20240101000000, 1, "ed", 20240102030400));
            _second = _orm.Save(DBSource.Main, new Article(0, 1, 2, "Second news", "", "", 0, 0, 0, 1, "", "", "", 0, 0, 0, 0, 1, "ed", 20240101000000, 1, "ed", 20240103000000));
            // The first body carries a script element that edit mode must strip, and the second a
            // [MyTitle] tag that content "0" fills with the site's title.
            _orm.Save(DBSource.Main, new ArticleDetail(0, _first, "", "", "", "", "", "Sum one", "", "Body one<script>x()</script>"));
            _orm.Save(DBSource.Main, new ArticleDetail(0, _second, "", "", "", "", "", "Sum two", "", "Body two [MyTitle]"));
            // The plugin's own modules (their ids are hidden lookups) load only while the registry
            // is empty, so they are loaded before the page's modules are registered by hand: the
            // article detail through the plugin, the text block in place.
            _browser.Call("Mod_Common", "LoadAllMods");
            Regist("120", "Mod_Common", "mod_common_article_page");
            Regist("101", "taginfo", "content");
        }

        public void Dispose()
        {
            // The plugin keeps module output in a cache, so it is cleared here or a later test
            // could be given this test's markup.
            _browser.Call("Mod_Common", "CacheClear");
            new GlobalContext().SysRootPath = string.Empty;
            _site.Dispose();
            // Any error while deleting is swallowed so that cleanup alone cannot fail a test.
            try { Directory.Delete(_root, true); } catch { }
        }

        /// <summary>
        /// Builds a CMOD ModuleNode sized 200 by 100 with one String setting named by property, and
        /// hands its JSON to RegistModules under the given id.
        /// </summary>
        private void Regist(string id, string plugin, string property)
        {
            ModuleNode node = new ModuleNode(plugin, id, id, "CMOD", "", 200, 100,
                new List<ModuleProNode> { new ModuleProNode(SettingSort.Normal, property, ParamsType.String, "", 99, true) });
            _browser.Call("Mod_Common", "RegistModules", id, JsonConvert.SerializeObject(node));
        }

        /// <summary>
        /// Calls Excute with fixed page arguments (index.htm, 200 by 100) and the attributes and
        /// parameters as JSON objects; isEdit becomes the string "true" or "false" as the first
        /// argument, which switches modules to their edit-mode markup.
        /// </summary>
        private string Excute(string id, object attr, object parm, bool isEdit = false)
        {
            return _browser.Call("Mod_Common", "Excute", isEdit ? "true" : "false", "false", "index.htm", "", id, "200", "100", "n", "t", "",
                JsonConvert.SerializeObject(attr), JsonConvert.SerializeObject(parm));
        }

        /// <summary>
        /// Like Excute but through ExcuteModule, which draws the module inside its frame at 300 by
        /// 150 and takes attributes and parameters as query strings; the caching test uses this
        /// path.
        /// </summary>
        private string Module(bool isEdit, string id, string title, string skin, string attr, string parms)
        {
            return _browser.Call("Mod_Common", "ExcuteModule", isEdit ? "true" : "false", "index.htm", "", id, "300", "150", "n", title, "", "", "", skin, attr, parms, "");
        }

        [Fact]
        public void TextBlockFillsTheSiteDetails()
        {
            // [MyTitle] becomes the site title, which is "Test" on this site.
            Assert.Equal("Hello Test", Excute("101", new { content = "Hello [MyTitle]" }, new { }));
            // The op attribute other than "false" keeps the text as written.
            Assert.Equal("Hello [MyTitle]", Excute("101", new { content = "Hello [MyTitle]", op = "raw" }, new { }));
            // A link (the skin's "href|target", a list item's ";href;target") wraps the text in one anchor.
            Assert.Equal("<a href=\"about.html\" target=\"_blank\">Hello</a>", Excute("101", new { content = "Hello", skin = "about.html|_blank" }, new { }));
            // Module 102 takes items split by "|", each as "text;href;target"; only the first item
            // has a link, so only "One" is wrapped and "Two" follows as plain text.
            Assert.Equal("<a href=\"a.html\" target=\"_blank\">One</a>Two", Excute("102", new { contents = "One;a.html;_blank|Two" }, new { }));
            // Without a content attribute the text block returns nothing, and an id that is not
            // registered, such as 999, gives an empty string too.
            Assert.Equal(string.Empty, Excute("101", new { link = "x" }, new { }));
            Assert.Equal(string.Empty, Excute("999", new { content = "x" }, new { }));
        }

        [Fact]
        public void PicturesAreListedWithTheirLinksOutsideEditMode()
        {
            // One list item of five semicolon-separated fields; as the expected attributes show,
            // 20 becomes the height and 40 the width, with the link and target in between.
            object attr = new { contents = "up/a.jpg;20;http://x.test;_blank;40" };
            string live = Excute("105", attr, new { });
            Assert.StartsWith("<li class='cms-link'><a href=\"http://x.test\" target=\"_blank\"><img ", live);
            Assert.Contains("src=\"up/a.jpg\" width=\"40\" height=\"20\"", live);
            // In edit mode the same list is drawn without any anchor.
            Assert.DoesNotContain("<a ", Excute("105", attr, new { }, true));
            // A single picture whose file is there is drawn from its file.
            Assert.Contains("src=\"/up/a.jpg?", Excute("104", new { contents = "up/a.jpg" }, new { }));
            // A path with no file behind it returns the notice text instead of an img tag.
            Assert.Equal("【图片不是文件，无法查看图片属性】", Excute("104", new { contents = "up/none.jpg" }, new { }));
        }

        [Fact]
        public void PageIncludesItsModulesAndRefusesItself()
        {
            // The page holds one datagrid div whose scrollType names module 101001; the include
            // module replaces it with that module's frame.
            File.WriteAllText(_root + "part.htm", "<html><body>A<div class=\"cms-datagrid\" scrollType=\"101001\">x</div>B</body></html>");
            string page = Excute("103", new { src = "part.htm" }, new { });
            // Output starts at <body>, so the html wrapper is dropped, and the frame takes its id
            // 101001 from scrollType.
            Assert.StartsWith("<body>A<div id='101001' style=", page);
            Assert.EndsWith("B</body>", page);
            // Here the page being drawn is part.htm itself, so including part.htm would recurse;
            // the module answers with the loop notice instead.
            Assert.Contains("(死循环,已忽略)", _browser.Call("Mod_Common", "Excute", "false", "false", "part.htm", "", "103", "1", "1", "n", "t", "", "{\"src\":\"part.htm\"}", "{}"));
        }

        [Fact]
        public void FlashIsEmbeddedOnlyForAMovie()
        {
            // The movie URL is URL-encoded in both the param and the embed tag, so "/" appears as
            // %2f.
            string flash = Excute("110", new { mod_common_flash_url = "up/m.swf" }, new { });
            Assert.Contains("<param name=\"movie\" value=\"up%2fm.swf\"  />", flash);
            Assert.Contains("<embed src=\"up%2fm.swf\"", flash);
            // Edit mode shows only a placeholder, and a picture file in place of a movie gives an
            // empty string.
            Assert.Equal("【Flash】", Excute("110", new { mod_common_flash_url = "up/m.swf" }, new { }, true));
            Assert.Equal(string.Empty, Excute("110", new { mod_common_flash_url = "up/a.jpg" }, new { }));
        }

        [Fact]
        public void LoginBoxTiesItsFieldsToOneNumber()
        {
            string box = Excute("113", new { mod_common_login_url = "/login" }, new { });
            // The outer div's id ends in a six-character number, read back from just after the
            // prefix; the password field's id and the login call must carry the same number.
            string number = box.Substring("<div id=\"cms_login_".Length, 6);
            Assert.Contains("id=\"cms_login_pass" + number + "\"", box);
            Assert.Contains("anyJSID.login('" + number + "','/login');", box);
            // In edit mode the fields are disabled, even with no login URL set.
            Assert.Contains("disabled=\"disabled\"", Excute("113", new { }, new { }, true));
        }

        [Fact]
        public void ArticleIsShownWithItsNeighbourLinks()
        {
            // With no layout attribute the output runs from the title, through the stamp line
            // (last stamp as year-month-day hour:minute, then the editor) and the summary, to the
            // neighbour link.
            string shown = Excute("120", new { mod_common_article_page = "1" }, new { a = _first.ToString() });
            Assert.StartsWith("<div style=\"font-size:16px;font-weight:bold;text-align:center;\">First news</div>"
                + "<div style=\"color:#999999;text-align:center;\">2024-01-02 03:04 ed</div><div style=\"color:#666666;\">Sum one</div>", shown);
            // The first article's neighbour is the second, linked on the current page with its id
            // as the a parameter.
            Assert.EndsWith("<div><a href=\"index.htm?a=" + _second + "\">Second news</a></div>", shown);
            // Without an id the catalog's newest article is shown; the layout picks and orders the blocks.
            Assert.Equal("<div style=\"font-size:16px;font-weight:bold;text-align:center;\">Second news</div><div style=\"color:#666666;\">Sum two</div>",
                Excute("120", new { mod_common_article_layout = "ac" }, new { c = "1" }));
            // Content "0" fills the site's details into the body.
            Assert.Equal("<div style=\"color:#666666;\">Body two Test</div>", Excute("120",
                new { mod_common_article_layout = "t", mod_common_article_content = "0" }, new { a = _second.ToString() }));
            // In edit mode scripts in the body are taken out.
            string edit = Excute("120", new { x = "1" }, new { a = _first.ToString() }, true);
            Assert.Contains("Body one<div>【】</div>", edit);
            Assert.DoesNotContain("<script>", edit);
        }

        [Fact]
        public void ModuleOutputIsCachedOutsideEditModeUntilCleared()
        {
            // ExcuteModule takes parameters as a query string, so the article id goes in as a=id.
            string parms = "a=" + _first;
            Assert.Contains(">First news<", Module(false, "120001", "", "", "x=1", parms));
            // The rename changes the row, yet the next live call still returns the cached markup,
            // while the edit-mode call draws afresh and shows the new title.
            _orm.UpdateBy<Article>(DBSource.Main, new SetNode("title", "Renamed"), Expression.WhereEqual("id", _first));
            Assert.Contains(">First news<", Module(false, "120001", "", "", "x=1", parms));
            Assert.Contains(">Renamed<", Module(true, "120001", "", "", "x=1", parms));
            // After CacheClear the live call draws again and picks up the rename.
            _browser.Call("Mod_Common", "CacheClear");
            Assert.Contains(">Renamed<", Module(false, "120001", "", "", "x=1", parms));
            // A module whose plugin is "taginfo" is drawn by this plugin itself.
            Assert.Contains("overflow:auto;'>Hi", Module(false, "101002", "", "", "content=Hi&other=1", ""));
        }

        [Fact]
        public void ListQueryIsSortedTheWayItsTagAsks()
        {
            // The tag's parts: catalog, sort field, direction, count, rule.
            MethodInfo build = typeof(Mod_Common.CommonManager).GetMethod("BuildSqlQuery", BindingFlags.NonPublic | BindingFlags.Instance);
            // Invokes the private BuildSqlQuery with only the tag set and the other arguments
            // null, empty or zero, then renders its Orders as SQL; for "1|id|desc|5|only" the
            // second and third parts give "id DESC".
            Func<string, string> order = tag => ((Mod_Common.SqlBase)build.Invoke(new Mod_Common.CommonManager(), new object[] { tag, null, "", null, 0 })).Orders.ToSql(null, null);
            Assert.Equal("id DESC", order("1|id|desc|5|only"));
            Assert.Equal("name ASC", order("1|name|asc|5|only"));
        }

        [Fact]
        public void SiteAddressIsFilledInAndTheBlockKeepsItsCase()
        {
            // ResolveDomainUrl is reached by reflection and called with a mixed-case block and
            // true; the expected output keeps "A.html" and "Hello World" unchanged.
            MethodInfo resolve = typeof(Mod_Common.CommonManager).GetMethod("ResolveDomainUrl", BindingFlags.NonPublic | BindingFlags.Instance);
            GlobalContext context = new GlobalContext();
            string domain = context.SysDomain;
            // The domain has no trailing slash, yet the expected URL has one before News, so the
            // substitution supplies the separator.
            context.SysDomain = "http://example.test";
            try
            {
                Assert.Equal("<a href=\"http://example.test/News/A.html\">Hello World</a>",
                    resolve.Invoke(new Mod_Common.CommonManager(), new object[] { "<a href=\"$SiteUrl$News/A.html\">Hello World</a>", true }));
            }
            finally
            {
                // The domain is process-wide, so the old value is put back even when the assertion
                // fails.
                context.SysDomain = domain;
            }
        }

        [Fact]
        public void NavigationBarListsTheSitesCatalogs()
        {
            _orm.Save(DBSource.Main, new CatalogSite(0, 0, "Home", 1, "index.htm", "", 0, 0, 0));
            // The navigation bar turns the "+" in stored names into spaces, so "About+us" shows as
            // "About us".
            _orm.Save(DBSource.Main, new CatalogSite(0, 0, "About+us", 2, "about.htm", "", 0, 0, 0)); // as the catalog editor keeps names
            string bar = Excute("111", new { mod_common_nav_type = "0", mod_common_nav_way = "0" }, new { });
            Assert.Contains("<a href=\"index.htm\">Home</a>", bar);
            Assert.Contains("<a href=\"about.htm\">About us</a>", bar);
        }

        [Fact]
        public void FrameWithTitleSetsSizeAndBorderInTheirPlaces()
        {
            // Width 300PX comes out as 300px and the percent height passes unchanged; the single
            // border value shows up as the outer border, as the title background and as the body
            // box's border.
            string framed = _browser.Call("Mod_Common", "ExcuteModuleBase", "false", "index.htm", "", "m1", "300PX", "50%", "n", "T", "", "", "", "1px solid red", "BODY", "", "", "");
            Assert.StartsWith("<div id='m1' style='width:300px;height:50%;border:1px solid red;padding:0;", framed);
            Assert.Contains("background:1px solid red;'>T", framed);
            Assert.Contains("<div style='border:1px solid red;height:100%;dispaly:table;_overflow:auto;'>BODY", framed);
            // Without a title the body sits straight in the outer div, with auto overflow.
            Assert.StartsWith("<div id='m1' style='width:300px;height:50%;_height:100%;overflow:auto;'>BODY",
                _browser.Call("Mod_Common", "ExcuteModuleBase", "false", "index.htm", "", "m1", "300PX", "50%", "n", "", "", "", "", "", "BODY", "", "", ""));
            // An "auto" height stays automatic (no px suffix).
            Assert.StartsWith("<div id='m1' style='width:300px;height:auto!important;_height:100%;overflow:hidden;'",
                _browser.Call("Mod_Common", "ExcuteModuleBase", "true", "index.htm", "", "m1", "300", "auto", "n", "", "", "", "", "", "BODY", "", "", ""));
        }

        [Fact]
        public void RegistryListsTheModulesAndSettingsComeFromTheDatabase()
        {
            // The plugin context records Mod_Common with the CMOD type.
            Assert.Equal("CMOD", PluginManager.GetPluginContext()["Mod_Common"].Type);
            // The loader has asked the CMOD plugin for its content modules.
            List<ModuleNode> mods = JsonConvert.DeserializeObject<List<ModuleNode>>(_browser.Call("Mod_Common", "GetMods"));
            // The plugin reports 25 modules, and the lower-cased id of each one is a key in the
            // module registry.
            Assert.Equal(25, mods.Count);
            Assert.All(mods, m => Assert.True(Mod_Common.ModuleManager.GetModules().ContainsKey(m.ID.ToLower())));
            // The dispatcher's start loads the settings too, so this is called in-process.
            GlobalContext context = new GlobalContext();
            // SysSetting is cleared first so the title checked afterwards can only have come from
            // InitSetting.
            context.SysSetting = null;
            _orm.Save(DBSource.ReadOnly, new CompanySetting { CompanyTitle = "Stored", ImageCompressQuality = 80 });
            new Mod_Common.CommonManager().InitSetting(null);
            Assert.Equal("Stored", context.SysSetting.CompanyTitle);
        }
    }
}
