/*
 * Drives the Com_Seo jobs through Browser.Call as a signed-in administrator, each test on its own
 * TestDb and temporary site root. The constructor's order matters: make the root, point
 * GlobalContext at it, save the settings row, clear the cached setting so FirstStart.Run loads
 * that row, reset the sitemap timer, then sign up and sign in a new administrator. Results are
 * read back from the answer text, from the settings row through Row, and from files under _root.
 * Dispose empties the root path, drops the database and deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Any.Core;
using Any.Core.ORM;
using Any.Engine;
using Any.Model;
using Com_Seo;
using Xunit;

namespace Any.Tests
{
    /// <summary>
    /// 013's jobs through the dispatcher, as the administrator, on a site with its settings row 1
    /// and its own site root. The Html and Sys plugins are not in the build.
    /// </summary>
    public class SeoTests : IDisposable
    {
        /// <summary>
        /// Ends with a slash because every path here is built by plain concatenation, e.g. _root +
        /// "Sitemap.html".
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "any-seo-" + Guid.NewGuid().ToString("N")) + "/";
        private readonly TestDb _db = new TestDb();
        /// <summary>
        /// Static, so the counter runs across instances and each test signs up a distinct name:
        /// seo1, seo2, and so on.
        /// </summary>
        private static int _Admins;
        private readonly Browser _admin;

        public SeoTests()
        {
            Directory.CreateDirectory(_root);
            GlobalContext context = new GlobalContext();
            context.SysRootPath = _root;
            context.SysDomain = "http://example.test/";
            new ORMManager().Save(DBSource.Default, new CompanySetting { CompanyTitle = "Acme", PageTitle = "Old", ImageCompressQuality = 80 });
            // Clearing the cached setting makes FirstStart.Run and later reads pick up the row
            // just saved.
            context.SysSetting = null;
            FirstStart.Run();
            // The sitemap may be rebuilt once an hour per process.
            typeof(SeoManager).GetField("mapCacheTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, default(DateTime));
            string name = "seo" + ++_Admins;
            Site.SignUp(name, "Admin");
            _admin = Site.SignIn(name);
        }

        public void Dispose()
        {
            // The shared root path is emptied before the folder goes, and errors from the delete
            // are swallowed so teardown never throws.
            new GlobalContext().SysRootPath = string.Empty;
            _db.Dispose();
            try { Directory.Delete(_root, true); } catch { }
        }

        private string Seo(string method, params string[] args)
        {
            return _admin.Call("Com_Seo", method, args);
        }

        private static CompanySetting Row()
        {
            // Reads settings row 1 straight from the database, not from GlobalContext, so stored
            // and cached values can be compared.
            return new ORMManager().FindBy<CompanySetting>(DBSource.Default, Expression.WhereKeyEqual(1), null)[0];
        }

        private void Write(string path, string text)
        {
            // Missing folders are created first, so a nested theme path is written in one call.
            Directory.CreateDirectory(Path.GetDirectoryName(_root + path));
            File.WriteAllText(_root + path, text);
        }

        private static string Page(string title, string body = "")
        {
            // The meta values are "k-" and "d-" plus the title, so a sitemap assertion can tell
            // whose meta it copied: Page("Home") carries k-Home and d-Home.
            return "<html><head><title>" + title + "</title><meta name=\"keywords\" content=\"k-" + title + "\"><meta name=\"description\" content=\"d-" + title + "\"></head><body>" + body + "</body></html>";
        }

        [Fact]
        public void SeoPageNeedsSignInAndFramesTheTools()
        {
            // A new Browser has never signed in, so it gets the sign-in message instead of the
            // page.
            Assert.Contains("请先登录", new Browser().Call("Com_Seo", "GetSeo"));
            string page = Seo("GetSeo");
            Assert.Contains("divSeoContainer", page);
            Assert.Contains("ts = { Name: \"SEO优化工具\" }", page);
        }

        [Fact]
        public void TabPagesShowTheSettingsAndPageOneNeedsTheSysPlugin()
        {
            Seo("Set", "http://old.example");
            // Tab i + 2 must contain heads[i], so tabs 2 to 7 are checked in order; the fifth
            // expects the address saved by Set, a slash added and its quotes JSON-escaped.
            string[] heads = { "headFastLoad", "headCssMerge", "headAbout", "headExtend", "value=\\\"http://old.example/\\\"", "headOptimize" };
            for (int i = 0; i < heads.Length; i++)
            {
                string tab = Seo("GetPaging", (i + 2).ToString());
                Assert.StartsWith("{\"IsSuccess\":1", tab);
                Assert.Contains(heads[i], tab);
            }
            // Tab 1 answers with text naming 'Sys' and leaves the admin browser at status 404.
            Assert.Contains("'Sys'", Seo("GetPaging", "1"));
            Assert.Equal(404, _admin.Status);
            Assert.StartsWith("{\"IsSuccess\":2", new Browser().Call("Com_Seo", "GetPaging", "2"));
        }

        [Fact]
        public void SaveStoresTheSiteSeoThenFailsAtTheHtmlPlugin()
        {
            string answer = Seo("Save", "Acme & Co", "We make things", "acme,things", "[]", "[]", "[]");
            // The answer is a failure carrying SAVE_TITLE_WARN, yet the row checks below pass, so
            // the database write happens before the failing step.
            Assert.Contains("\"IsSuccess\":0", answer);
            Assert.Contains(SeoLang.SAVE_TITLE_WARN, answer);
            CompanySetting row = Row();
            // The title is HTML-encoded on save (& becomes &amp;), while CompanyTitle keeps the
            // value from the constructor.
            Assert.Equal(new[] { "Acme &amp; Co", "We make things", "acme,things", "Acme" }, new[] { row.PageTitle, row.PageDescription, row.PageKeywords, row.CompanyTitle });
            // The cached SysSetting gets the new title as well as the row.
            Assert.Equal("Acme &amp; Co", new GlobalContext().SysSetting.PageTitle);
            Assert.StartsWith("{\"IsSuccess\":2", new Browser().Call("Com_Seo", "Save", "X", "Y", "Z", "[]", "[]", "[]"));
        }

        [Fact]
        public void ModifyPageKeywordsRewritesTheThemePage()
        {
            Write("Art/Theme/Default/about.html", Page("About"));
            // The job is given About.html, and the lowercase about.html file is the one read back.
            Assert.Equal("true", Seo("ModifyPageKeywords", "About.html", "About us", "desc", "kw"));
            string page = File.ReadAllText(_root + "Art/Theme/Default/about.html");
            Assert.Contains("<title>About us</title>", page);
            // The per-page boxes show the keywords meta as the description and back: the round trip keeps them.
            Assert.Contains("keywords\" content=\"desc\"", page);
            Assert.Contains("description\" content=\"kw\"", page);
            // An unknown page answers with the text false rather than an error.
            Assert.Equal("false", Seo("ModifyPageKeywords", "missing", "a", "b", "c"));
        }

        [Fact]
        public void SwitchesAreStoredThoughTheHtmlPluginIsMissing()
        {
            Write("Com_Html/Static/index.html", "static");
            // SetFast answers with the failure text, yet the static home page is deleted and
            // IsFastload is stored, as the row check below shows.
            Assert.Contains("操作失败", Seo("SetFast", "1"));
            Assert.False(File.Exists(_root + "Com_Html/Static/index.html"));
            Seo("Open", "true");
            Seo("Set", "http://a.example/<x>");
            CompanySetting row = Row();
            Assert.Equal(new object[] { 1, 1, "http://a.example/&lt;x&gt;/" }, new object[] { row.IsFastload, row.IsUrlRewrite, row.Rewrite301 });
            // An address already ending in a slash is stored as given.
            Seo("Set", "https://a.example/");
            Assert.Equal("https://a.example/", Row().Rewrite301);
            Seo("SetFast", "0");
            // Open took "true" earlier and "0" here; they are stored as 1 and 0.
            Seo("Open", "0");
            Assert.Equal(new[] { 0, 0 }, new[] { Row().IsFastload, Row().IsUrlRewrite });
        }

        [Fact]
        public void CssMergeWritesTheCacheFileAndItsCode()
        {
            // The style tag ahead of the banner is there so the merge can be seen to drop it.
            Write("Art/Theme/Default/CSS/main.css", "<style type=\"text/css\">/***** main */body{color:red}");
            // No banner here, and the ../theme/default/image/ path comes out as ../image/ in the
            // merged file.
            Write("Art/Theme/Default/CSS/themestyle.css", "p{background:url(../theme/default/image/a.png)}");
            Seo("SetCssMerge", "1");
            // Each sheet is cut at its banner; one without a banner is kept whole.
            string css = File.ReadAllText(_root + "Art/Sitefile/cache/info.css");
            Assert.Equal("/***** main */body{color:red}p{background:url(../image/a.png)}", css);
            // Merging on stores a 10-character code in the row; merging off empties it.
            Assert.Equal(10, Row().FastCssCode.Length);
            Seo("SetCssMerge", "0");
            Assert.Equal(string.Empty, Row().FastCssCode);
        }

        [Fact]
        public void DeleteDefaultHtmlMakesTheHomePageDynamic()
        {
            Write("Com_Html/Static/index.html", "static");
            // A guest is refused and the file survives; only the administrator's call deletes it.
            Assert.StartsWith("{\"IsSuccess\":2", new Browser().Call("Com_Seo", "DeleteDefaultHtml"));
            Assert.True(File.Exists(_root + "Com_Html/Static/index.html"));
            Assert.StartsWith("{\"IsSuccess\":1", Seo("DeleteDefaultHtml"));
            Assert.False(File.Exists(_root + "Com_Html/Static/index.html"));
        }

        /// <summary>
        /// A catalog made by the catalog editor (a child of parentId, else top-level); it keeps the name URL-encoded.
        /// </summary>
        private int Catalog(string name, int parentId, string url, int isHidden = 0)
        {
            // The fourth argument is 1 for a top-level catalog and 2 for a child; the new Id is
            // taken as the largest Id in the Main source afterwards.
            _admin.Call("Com_CatalogEditor", "Create", parentId.ToString(), "\"Name-1\":\"" + Uri.EscapeDataString(name) + "\",\"IsHidden-1\":\"" + isHidden + "\",\"Url-1\":\"" + url + "\"", 0 == parentId ? "1" : "2", "1");
            return new ORMManager().FindAll<CatalogSite>(DBSource.Main).Max(c => c.Id);
        }

        [Fact]
        public void UpdateSitemapListsCatalogsArticlesAndProducts()
        {
            Write("ArtPages/index.html", Page("Home"));
            Write("ArtPages/news.html", Page("News page"));
            // list.html names article.html and product.html through articleurl and producturl, and
            // the sitemap builds item links from those pages.
            Write("ArtPages/list.html", Page("List", "<div articleurl=\"~/ArtPages/article.html\"></div><div producturl=\"~/ArtPages/product.html\"></div>"));
            Write("ArtPages/article.html", Page("Article"));
            Write("ArtPages/product.html", Page("Product"));
            int news = Catalog("News", 0, "~/ArtPages/news.html");
            int tech = Catalog("Tech news", news, "~/ArtPages/list.html");
            int solo = Catalog("Solo", news, "~/ArtPages/index.html");
            // Hidden (isHidden 1), so its name must stay out of Sitemap.html.
            Catalog("Secret", news, "~/ArtPages/list.html", 1);
            IORM orm = new ORMManager();
            foreach (string title in new[] { "First post", "Second post" })
            {
                orm.Save(DBSource.Main, new Article { Title = title, CatalogId = tech, EditId = 1, EditName = "ed" });
                orm.Save(DBSource.Main, new Product { Title = title.Replace("post", "box"), CatalogId = tech, CreateName = "ed", EditId = 1, EditName = "ed" });
            }
            orm.Save(DBSource.Main, new Article { Title = "Lone post", CatalogId = solo, EditId = 1, EditName = "ed" });
            // IsFastload is set in the row directly, not through SetFast.
            orm.UpdateBy<CompanySetting>(DBSource.Default, new SetNode("IsFastload", 1), Expression.WhereKeyEqual(1));

            Assert.StartsWith("{\"IsSuccess\":1", Seo("UpdateSitemap"));
            string html = File.ReadAllText(_root + "Sitemap.html");
            // Sitemap.html takes its head from index.html: a fixed title prefix plus Home, a fixed
            // keyword prefix plus k-Home, and d-Home as the description.
            Assert.Contains("<title>文章列表 - Home</title>", html);
            Assert.Contains("keywords\" content=\"文章,文章列表-k-Home\"", html);
            Assert.Contains("description\" content=\"d-Home\"", html);
            Assert.Contains(">News page</a>", html);
            // A catalog link is its page's address plus ?sort= and the catalog Id, labelled with
            // the catalog name, " - " and the page title.
            Assert.Contains("list.html?sort=" + tech + "\">Tech news - List</a>", html);
            Assert.Contains(">First post - Article</a>", html);
            Assert.Contains(">Second box - Product</a>", html);
            // Fast load points the home page's catalog links at the generated pages.
            Assert.Contains("\"~/ArtHtml/index.html?sort=" + solo + "\">Solo - Home</a>", html);
            Assert.DoesNotContain("Secret", html);
            string xml = File.ReadAllText(_root + "sitemap.xml");
            // sitemap.xml prefixes SysDomain to the stored ~/ address; articles use ?id= and
            // products ?pid=.
            Assert.Contains("<loc>http://example.test/~/ArtPages/article.html?id=", xml);
            Assert.Contains("product.html?pid=", xml);
            // Tech news holds two articles, so its ArticleCount row must read 2 after the rebuild.
            Assert.Equal(2, orm.FindBy<ArticleCount>(DBSource.Main, Expression.WhereEqual("catalogid", tech), null)[0].Count);

            // A second rebuild at once is refused with a wait of 59 minutes, counted from the
            // first run.
            Assert.Contains("请在 59 分钟后操作", Seo("UpdateSitemap"));
        }

        [Fact]
        public void UpdateSitemapReportsAFailure()
        {
            // Reading ArticleCount first makes the ORM create article_count, so the DROP below
            // finds a table.
            new ORMManager().FindAll<ArticleCount>(DBSource.Main);
            // Swapping the table for a fixed view makes the count update fail.
            new Any.DB.DALManager().ExecuteNonQuery(DBSource.Main, "DROP TABLE article_count; CREATE VIEW article_count AS SELECT 1 AS id, 1 AS catalogid, 0 AS count");
            Assert.StartsWith("{\"IsSuccess\":0", Seo("UpdateSitemap"));
            // After the failure no sitemap.xml is on disk.
            Assert.False(File.Exists(_root + "sitemap.xml"));
        }
    }
}
