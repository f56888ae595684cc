/*
 * Exercises the Com_Site page jobs through Browser.Call as an administrator, each test inside a
 * Pages fixture. Pages keeps the current SysRootPath, points it at a fresh temporary folder and
 * signs in a new admin; Dispose restores the old root, deletes the folder and disposes its Site.
 * Code reads IsSuccess from the JSON answer, and Page and Style read name/name.html and
 * Style/Default.css, so assertions check the files the jobs write. Catalogs are made through the
 * catalog editor and read back from DBSource.And_ISE.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Any.Core;
using Any.Core.ORM;
using Any.Engine;
using Any.Model;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Any.Tests
{
    /// <summary>
    /// The site's page files (011), called through the dispatcher as a signed-in administrator.
    /// </summary>
    public class SiteManagerTests
    {
        /// <summary>
        /// A fresh site in its own root folder, the administrator signed in.
        /// </summary>
        private sealed class Pages : IDisposable
        {
            /// <summary>
            /// A field initializer, so it is built before the constructor body signs up the admin;
            /// Dispose disposes it last.
            /// </summary>
            private readonly Site _Site = new Site();
            /// <summary>
            /// Captured before the constructor changes the root, so Dispose can put it back.
            /// </summary>
            private readonly string _OldRoot = new GlobalContext().SysRootPath;
            public readonly string Root = Path.Combine(Path.GetTempPath(), "any-site-" + Guid.NewGuid().ToString("N")) + "/";
            public readonly Browser Admin;
            // Sign-ups of one e-mail address are refused for a minute, so each site has its own.
            private static int _Count;

            public Pages()
            {
                Directory.CreateDirectory(Root);
                new GlobalContext().SysRootPath = Root;
                string name = "admin" + ++_Count;
                Site.SignUp(name, "Admin");
                Admin = Site.SignIn(name);
            }

            public JObject Call(string method, params string[] args)
            {
                // Each answer is parsed as JSON, so a job answering plain text throws here instead
                // of failing an assertion.
                return JObject.Parse(Admin.Call("Com_Site", method, args));
            }

            public int Code(string method, params string[] args)
            {
                // In these tests 1 is success, 0 a refusal, and 2 what a never-signed-in browser
                // gets.
                return (int)Call(method, args)["IsSuccess"];
            }

            public void Create(string name)
            {
                // No catalog, title "<name> title", description "the <name> page"; GetFiles later
                // expects htmlText "home title".
                Assert.Equal(1, Code("Create", "", name, name + " title", "the " + name + " page", "a, b"));
            }

            public string Page(string name)
            {
                // A page lives in a folder of its own name, e.g. home/home.html.
                return File.ReadAllText(Root + name + "/" + name + ".html");
            }

            public string Style()
            {
                return File.ReadAllText(Root + "Style/Default.css");
            }

            /// <summary>
            /// A new top-level catalog, made by the catalog editor (which keeps the name URL-encoded).
            /// </summary>
            public int Catalog(string name)
            {
                Admin.Call("Com_CatalogEditor", "Create", "0", "\"Name-1\":\"" + Uri.EscapeDataString(name) + "\",\"IsHidden-1\":\"0\"", "1", "1");
                // The newest catalog is taken to be the one with the largest Id.
                return new ORMManager().FindAll<CatalogSite>(DBSource.And_ISE).Max(c => c.Id);
            }

            public string CatalogUrl(int id)
            {
                // Url holds page and colour joined by a bar, e.g. about.html|blue after binding.
                return new ORMManager().FindBy<CatalogSite>(DBSource.And_ISE, Expression.WhereKeyEqual(id), null)[0].Url;
            }

            /// <summary>
            /// The navigation bar module (020), which lists the catalogs with their addresses.
            /// </summary>
            public string Nav()
            {
                // The answer is the rendered navigation bar, so a catalog's link shows up only
                // once its Url is set.
                return Admin.Call("Mod_Common", "Excute", "false", "false", "page.html", "", "111", "300", "50", "n", "t", "",
                    "{\"mod_common_nav_type\":\"0\",\"mod_common_nav_way\":\"0\"}", "{}");
            }

            public void Dispose()
            {
                // The root is restored before the delete; Directory.Delete is not guarded here, so
                // a locked file makes Dispose throw.
                new GlobalContext().SysRootPath = _OldRoot;
                Directory.Delete(Root, true);
                _Site.Dispose();
            }
        }

        [Fact]
        public void CreateMakesThePageAndBindsItsCatalog()
        {
            using (Pages site = new Pages())
            {
                int about = site.Catalog("About us");
                Assert.DoesNotContain("about.html", site.Nav());
                // Passing the catalog as //About us binds the new page to it.
                Assert.Equal(1, site.Code("Create", "//About us", "about", "About us", "Who we are", "team, history"));
                Assert.Contains("href=\"about.html\"", site.Nav());
                Assert.Contains("<title>About us</title>", site.Page("about"));
                // Binding stores the page with |blue as the catalog's Url.
                Assert.Equal("about.html|blue", site.CatalogUrl(about));
                Assert.Equal(1, site.Code("GetCreateWin"));
            }
        }

        [Fact]
        public void CreateRefusesBadNamesAndStrangers()
        {
            using (Pages site = new Pages())
            {
                site.Create("home");
                // Each is refused: empty, 33 characters, an extension, a slash, a space, non-ASCII
                // letters, "..", and the existing home.
                foreach (string name in new string[] { "", new string('a', 33), "a.html", "a/b", "a b", "页面", "..", "home" })
                {
                    Assert.Equal(0, site.Code("Create", "", name, "t", "d", "k"));
                }
                // Only home's folder sits beside Style, so no refused name left a folder.
                Assert.Single(Directory.GetDirectories(site.Root), d => !d.EndsWith("Style"));
                Assert.Contains("\"IsSuccess\":2", new Browser().Call("Com_Site", "Create", "", "other", "t", "d", "k"));
            }
        }

        [Fact]
        public void WorkspacePageNamesTheGridColumns()
        {
            using (Pages site = new Pages())
            {
                site.Create("home");
                Assert.Contains("var any_grid_columns = 'name,ftype,htmlText,updatetime';", site.Admin.Call("Com_Site", "GetPageHtml", ""));
                // A stranger's page is the refusal put into the right panel, one closed script string.
                Assert.Matches(@"^\$\('#pannelRight'\)\.html\('([^'\\]|\\.)*'\);$", new Browser().Call("Com_Site", "GetPageHtml", ""));
            }
        }

        [Fact]
        public void EachModeMapsEachFieldToItsOwnEntry()
        {
            // A bare Site and a browser that never signed in: GetNodeName answers without sign-in.
            using (new Site())
            {
                Browser browser = new Browser();
                // In DATABASE culture the name comes back unchanged; the finally returns to cn
                // even if the assertion fails, since the next two expect the cn names.
                browser.Call("Com_Site", "SetCulture", "DATABASE");
                try
                {
                    Assert.Equal("KKi_field47", browser.Call("Com_Site", "GetNodeName", "KKi_field47"));
                }
                finally
                {
                    browser.Call("Com_Site", "SetCulture", "cn");
                }
                // Two fields sharing the KKi_ prefix map to separate entries.
                Assert.Equal("KBM_column_KKi_tanggalLahir", browser.Call("Com_Site", "GetNodeName", "KKi_tanggalLahir"));
                Assert.Equal("KBM_column_KKi_kodeKota", browser.Call("Com_Site", "GetNodeName", "KKi_kodeKota"));
            }
        }

        [Fact]
        public void DataPagingGivesOnePageOfTheFoundPages()
        {
            using (Pages site = new Pages())
            {
                site.Create("a1");
                site.Create("b1");
                site.Create("b2");
                // With the filter b and a page size of one, the answer holds b1 but neither b2 nor
                // a1.
                string json = site.Admin.Call("Com_Site", "GetDataPaging", "0", "", "1", "1", "name", "false", "b", "");
                Assert.Contains("b1.html", json);
                Assert.DoesNotContain("b2.html", json);
                Assert.DoesNotContain("a1.html", json);
            }
        }

        [Fact]
        public void DataPagingOfACatalogGivesItsPage()
        {
            using (Pages site = new Pages())
            {
                site.Catalog("News");
                site.Create("home");
                // Bound to News, named here without the // prefix.
                Assert.Equal(1, site.Code("Create", "News", "news", "t", "d", "k"));
                // Filtering by //News leaves only the page bound to that catalog.
                string json = site.Admin.Call("Com_Site", "GetDataPaging", "0", "//News", "0", "10", "name", "true", "", "");
                Assert.Contains("news.html", json);
                Assert.DoesNotContain("home.html", json);
            }
        }

        [Fact]
        public void PageChooseDialogOffersThePages()
        {
            using (Pages site = new Pages())
            {
                site.Create("home");
                // One option per page, with the file name as both value and text.
                Assert.Equal("<option value=\"home.html\">home.html</option>", (string)site.Call("GetPageChooseDialog", "")["Content"]);
            }
        }

        [Fact]
        public void GetFilesListsThePagesForOtherParts()
        {
            using (Pages site = new Pages())
            {
                site.Create("home");
                // Called through PluginManager rather than a browser, GetFiles returns a DataSet
                // whose htmlText column is the page title.
                DataSet pages = (DataSet)new PluginManager("Com_Site").ExcuteMethod("GetFiles", "");
                Assert.Equal("home title", pages.Tables[0].Rows[0]["htmlText"]);
            }
        }

        [Fact]
        public void ModifySavesTitleMetaTextsAndContentStyle()
        {
            using (Pages site = new Pages())
            {
                site.Create("home");
                Assert.Equal(1, site.Code("GetModifyWin", "", "[\"home\"]"));
                Assert.Equal(1, site.Code("Modify", "", "home", "Start", "960", "div-tag", "", "#ff0000", "sysouter", "content-center:top center no-repeat", "Our start", "x y, z"));
                Assert.Contains("<title>Start</title>", site.Page("home"));
                Assert.Contains("content=\"x y, z\"", site.Page("home"));
                // The content style goes to Style/Default.css under divContent-tag, while title
                // and meta go into the page.
                Assert.Contains("divContent-tag{pageBg:\"#ff0000\";outer:\"sysouter\";style:head:\"content-center:top center no-repeat\";}", site.Style());
                Assert.Equal(1, site.Code("KeywordsModify", "", "home", "Other", "k"));
                // KeywordsModify's first text argument ends up as a meta content value.
                Assert.Contains("content=\"Other\"", site.Page("home"));
            }
        }

        [Fact]
        public void CopyMakesANewPageOnceOnly()
        {
            using (Pages site = new Pages())
            {
                site.Create("home");
                Assert.Equal(1, site.Code("GetCopyWin", "", "[\"home\"]"));
                Assert.Equal(1, site.Code("Copy", "", "home", "home2", "Second", "d", "k"));
                Assert.Contains("<title>Second</title>", site.Page("home2"));
                // Copying onto an existing page name fails.
                Assert.Equal(0, site.Code("Copy", "", "home", "home2", "Third", "d", "k"));
            }
        }

        [Fact]
        public void DeleteRemovesPagesAndReportsAMissingOne()
        {
            using (Pages site = new Pages())
            {
                site.Create("home");
                // A role that may only browse the pages is refused their deletion (no right names Delete).
                site.Admin.Call("Com_Member", "GetMember");
                // The User role is given only the browse right, so the viewer signed up next lacks
                // any delete right.
                site.Admin.Call("Com_Member", "ModifyRoleRights", "User", "com_site_permit_site_browse=on");
                Site.SignUp("viewer", "User");
                Browser viewer = Site.SignIn("viewer");
                Assert.Contains("\"IsSuccess\":1", viewer.Call("Com_Site", "GetPageChooseDialog", ""));
                // The viewer may open the chooser but is refused the delete.
                Assert.Contains("\"IsSuccess\":2", viewer.Call("Com_Site", "Delete", "", "[\"home.html\"]"));
                Assert.Equal(1, site.Code("GetDeleteWin", "", "[\"home\"]"));
                Assert.Equal(1, site.Code("GetDeletePageWin", "", "[\"home\"]"));
                // Delete takes names with .html; a second call with the bare name home finds
                // nothing and answers 0.
                Assert.Equal(1, site.Code("Delete", "", "[\"home.html\"]"));
                Assert.False(Directory.Exists(site.Root + "home"));
                Assert.Equal(0, site.Code("Delete", "", "[\"home\"]"));
            }
        }

        [Fact]
        public void WindowsReportAMissingPage()
        {
            using (Pages site = new Pages())
            {
                // Window and change jobs answer 0 for a page that does not exist.
                Assert.Equal(0, site.Code("GetModifyWin", "", "[\"none\"]"));
                Assert.Equal(0, site.Code("GetDivWidthModifyWin", "", "[\"none\"]"));
                Assert.Equal(0, site.Code("MaxHeadBgModify", "", "none", "", "#000000", "", ""));
            }
        }

        [Fact]
        public void HeadBackgroundBindsThePageToItsStyle()
        {
            using (Pages site = new Pages())
            {
                site.Create("home");
                Assert.Equal(1, site.Code("GetMaxHeadBgModifyWin", "", "[\"home\"]"));
                Assert.Equal(1, site.Code("MaxHeadBgModify", "", "home", "@divhead-skin-red", "#aa0000", "sysouter", ""));
                Assert.Contains("data-site=\"style:head bind\" data-value=\"@divhead-skin-red\"", site.Page("home"));
                // The skin name becomes the page's data-value and a rule in the style file.
                Assert.Contains("@divhead-skin-red{pageBg:\"#aa0000\";outer:\"sysouter\";style:head:\"\";}", site.Style());
                // A name containing } is refused.
                Assert.Equal(0, site.Code("MaxHeadBgModify", "", "home", "bad}name", "#aa0000", "", ""));
            }
        }

        [Fact]
        public void FootBackgroundDefaultsToTheDefaultFootStyle()
        {
            using (Pages site = new Pages())
            {
                site.Create("home");
                Assert.Equal(1, site.Code("GetMaxFootBgModifyWin", "", "[\"home\"]"));
                // An empty skin name falls back to @divfoot-skin-default.
                Assert.Equal(1, site.Code("MaxFootBgModify", "", "home", "", "#00aa00", "", ""));
                Assert.Contains("@divfoot-skin-default{pageBg:\"#00aa00\";", site.Style());
            }
        }

        [Fact]
        public void BodyBackgroundIsThePagesOwnOnlyWhenCustom()
        {
            using (Pages site = new Pages())
            {
                site.Create("home");
                Assert.Equal(1, site.Code("GetBodyBgModifyWin", "", "[\"home\"]"));
                // With custom the colours go into the page's own skin_ attribute; with full that
                // attribute is emptied and the colour goes to the site-wide divContent-tag rule.
                Assert.Equal(1, site.Code("BodyBgModify", "", "home", "custom", "#0000aa", "", ""));
                Assert.Contains("skin_='pageBg:\"#0000aa\";outer:\"\";style:head:\"\";'", site.Page("home"));
                Assert.Equal(1, site.Code("BodyBgModify", "", "home", "full", "#0000bb", "", ""));
                Assert.Contains("skin_=''", site.Page("home"));
                Assert.Contains("divContent-tag{pageBg:\"#0000bb\";", site.Style());
            }
        }

        [Fact]
        public void DivBackgroundAndWidthAreSiteWide()
        {
            using (Pages site = new Pages())
            {
                site.Create("home");
                Assert.Equal(1, site.Code("GetDivBgModifyWin", "", "[\"home\"]"));
                Assert.Equal(1, site.Code("DivBgModify", "", "home", "#eeeeee", "", ""));
                Assert.Equal(1, site.Code("GetDivWidthModifyWin", "", "[\"home\"]"));
                // Width 1200, offset 10, mode custom: the page is marked div-custom, the offset
                // joins the div-tag rule with the background set above, and 1200 becomes
                // pageWidth's full value.
                Assert.Equal(1, site.Code("DivWidthModify", "", "home", "1200", "10", "custom"));
                Assert.Contains("data-site=\"div width\" data-value=\"div-custom\"", site.Page("home"));
                Assert.Contains("div-tag{offset:\"10\";pageBg:\"#eeeeee\";", site.Style());
                Assert.Contains("pageWidth{full:\"1200\";}", site.Style());
            }
        }

        [Fact]
        public void BindModifyMakesThePageTheCatalogsAddress()
        {
            using (Pages site = new Pages())
            {
                int news = site.Catalog("Latest news");
                site.Create("news");
                Assert.DoesNotContain("news.html", site.Nav());
                // Binding an existing page by catalog Id sets the catalog's Url and puts the link
                // in the nav bar.
                Assert.Equal(1, site.Code("BindModify", "", "news", news.ToString()));
                Assert.Contains("href=\"news.html\"", site.Nav());
                Assert.Equal("news.html|blue", site.CatalogUrl(news));
                // The bind window shows the catalog's name decoded, although the editor stored it
                // URL-encoded.
                Assert.Contains("id=\"catalogList\" class=\"tb\" maxlength=\"200\" value=\"Latest news\"", (string)site.Call("GetBindModifyWin", "", "[\"news\"]")["Content"]);
                // A non-numeric catalog Id is refused.
                Assert.Equal(0, site.Code("BindModify", "", "news", "x"));
            }
        }
    }
}
