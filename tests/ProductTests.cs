/*
 * Tests drive Com_Product through Browser.Call as a shop administrator registered through
 * Com_WebStage. Each test runs inside a Shop fixture that wraps a Site, saves two catalogs and
 * clears the catalog editor's tree. Products are made with Shop.Save, which sends the form's
 * fields by position to Create, or to Modify with the id and one more field inserted; Add reads
 * the new id from the reply text. The tests then read Product, ProductDetail and ProductCount rows
 * back from the default source, and catalog counts through FindCount. This covers creation,
 * validation, grid paging and sorting, role rights, modify, rename, move, copy, audit, delete,
 * count upkeep and image download. The download test runs a local HttpListener that returns a PNG
 * for every request.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Any.Core;
using Any.Core.ORM;
using Any.Engine;
using Any.Model;
using Xunit;

namespace Any.Tests
{
    public class ProductTests
    {
        private const string Key = "Com_Product";

        /// <summary>
        /// A site whose administrator is signed in, with the catalogs Shoes and Hats.
        /// </summary>
        private sealed class Shop : IDisposable
        {
            /// <summary>
            /// Shared by all fixtures in the process, so shop names run shop1, shop2 and so on, and
            /// no name is registered twice.
            /// </summary>
            private static int _Users;
            private readonly Site _Site = new Site();
            public readonly Browser Admin;
            public readonly string Name = "shop" + (++_Users);
            public readonly int Shoes, Hats;

            public Shop()
            {
                // Registration takes the name, an email and the password twice. The fixture stops
                // here unless the reply reports IsSuccess 1.
                Assert.Contains("\"IsSuccess\":1", new Browser().Call("Com_WebStage", "Regist", Name, Name + "@example.test", "secret1", "secret1"));
                // Each test signs in a new name: the sign-in is kept per name beyond one database.
                Admin = Site.SignIn(Name);
                IORM orm = new ORMManager();
                // The last constructor arguments differ from the page-guide catalogs; Save returns
                // each new id, kept in Shoes and Hats.
                Shoes = orm.Save(DBSource.Main, new CatalogSite(0, 0, "Shoes", 1, "shoes.aspx", "", 0, 1, 0));
                Hats = orm.Save(DBSource.Main, new CatalogSite(0, 0, "Hats", 2, "hats.aspx", "", 0, 1, 0));
                // Called after catalogs are saved directly through the ORM; the role-rights test
                // repeats it after adding catalogs the same way.
                new PluginManager("Com_CatalogEditor").ExcuteMethodNone("ClearTree", "");
            }

            /// <summary>
            /// Create's 32 fields (Modify's, with the product's id, when id is given).
            /// </summary>
            public string Save(string title, int catalog = 0, string id = null, string image = "/upload/a.png", string content = "<p>Red shoes</p>",
                string download = "false", string keywords = "shoe", string titleUrl = "http://", string auto = "false")
            {
                List<string> args = new List<string> { "Root", (0 == catalog ? Shoes : catalog).ToString(), title, content, "2024-05-06", "1", "short", titleUrl, "_blank", "alt",
                    "Acme", "42", "S,M", "#ff0000", "99.5", "89.5", "79.5", "12", auto, download, image, "http://", "", "", "/upload/b.png", "0",
                    "Ann", "Acme Ltd", "(c)", "note", keywords, "" };
                if (null != id)
                {
                    // Worked order for Modify: inserting the id at 1 pushes the catalog to 2 and
                    // the date to 5, so the "false" inserted at 6 lands right after the date.
                    // Modify thus gets 34 fields.
                    args.Insert(1, id);
                    args.Insert(6, "false");
                }
                return Admin.Call(Key, null == id ? "Create" : "Modify", args.ToArray());
            }

            public int Add(string title, int catalog = 0)
            {
                // Takes the digits after the label in the reply. If the create was refused there
                // is no match, the group is empty, and int.Parse throws.
                return int.Parse(Regex.Match(Save(title, catalog), "序列值:(\\d+)").Groups[1].Value);
            }

            public void Dispose()
            {
                _Site.Dispose();
            }
        }

        private static Product Row(int id)
        {
            // List.Find returns null when no row matches, which the delete test relies on.
            return new ORMManager().FindBy<Product>(DBSource.Default, Expression.WhereKeyEqual(id), null).Find(p => true);
        }

        private static ProductDetail Detail(int id)
        {
            return new ORMManager().FindBy<ProductDetail>(DBSource.Default, Expression.WhereEqual("ProductId", id), null).Find(p => true);
        }

        private static string Ids(params int[] ids)
        {
            // Builds the JSON array of id strings the grid methods take; Ids(3, 4) gives
            // ["3","4"].
            return "[\"" + string.Join("\",\"", ids) + "\"]";
        }

        private static void Unaudit(int id)
        {
            // Clears the audit flag directly in the table, bypassing the plugin.
            new ORMManager().UpdateBy<Product>(DBSource.Default, Expression.SetEqual("IsAudit", 0), Expression.WhereKeyEqual(id));
        }

        [Fact]
        public void WorkspacePageFramesTheGrid()
        {
            using (Shop s = new Shop())
            {
                // Status is the HTTP status of the last call; gridColumns is the hidden field
                // naming the grid's columns.
                string page = s.Admin.Call(Key, "GetProduct", "");
                Assert.Equal(200, s.Admin.Status);
                Assert.Contains("id=\"gridColumns\" value=\"Id,ProductTitle,CreateName,CommonDateTime,EditName,EditTime\"", page);
                Assert.Contains("com_product.js", page);
            }
        }

        [Fact]
        public void CreateStoresTheProductItsDetailAndTheCatalogCount()
        {
            using (Shop s = new Shop())
            {
                Assert.Contains("\"IsSuccess\":1", s.Admin.Call(Key, "GetCreateWin", "Root"));
                Product p = Row(s.Add("Red shoes"));
                Assert.Equal(s.Shoes, p.CatalogId);
                // Prices, size, colour, both images, the audit flag and the creator all come from
                // the fixed form fields and the signed-in name.
                Assert.Equal(new object[] { 99.5, 89.5, 79.5, 12, "S,M", "#ff0000", "/upload/a.png", "/upload/b.png", 1, s.Name },
                    new object[] { p.Prices, p.WebPrices, p.MemberPrices, p.Stock, p.Sizes, p.Color, p.Image, p.Images, p.IsAudit, p.CreateName });
                // The form's bare "http://" is an empty link: nothing is stored, not "http://||".
                Assert.Equal("", p.TitleUrl);
                Assert.Equal("", p.ImageUrl);
                Assert.Equal("Ann", Detail(p.Id).Author);
                Assert.Contains("Red shoes", Detail(p.Id).Content);
                // FindCount answers the catalog's product count as text.
                Assert.Equal("1", s.Admin.Call(Key, "FindCount", s.Shoes.ToString()));
            }
        }

        [Fact]
        public void CreateRefusesWrongFields()
        {
            using (Shop s = new Shop())
            {
                // Each call breaks one rule: title length, empty thumbnail, keywords over 50
                // characters, and content too short.
                Assert.Contains("标题不能少于3个字符", s.Save("ab"));
                Assert.Contains("缩略图不能为空", s.Save("Red shoes", image: ""));
                Assert.Contains("关键字长度在50以内", s.Save("Red shoes", keywords: new string('k', 51)));
                Assert.Contains("文章内容不能少于5个字符", s.Save("Red shoes", content: "abc"));
                // Catalog 999 does not exist, so Create gives IsSuccess 2. None of the attempts
                // leaves a product row.
                Assert.Contains("\"IsSuccess\":2", s.Save("Red shoes", 999));
                Assert.Equal(0, new ORMManager().FindAllCount<Product>(DBSource.Default));
            }
        }

        [Fact]
        public void DataPagingSortsSearchesAndMarksTheUnaudited()
        {
            using (Shop s = new Shop())
            {
                s.Add("Boots");
                s.Add("Clogs");
                Unaudit(s.Add("Hat one", s.Hats));
                // The arguments are the page, the catalog path, "0", the page size, the sort
                // field, the ascending flag, the search text and "". With size 2 sorted by Title
                // ascending, the first page is Boots and Clogs, so Hat one is left out.
                string page = s.Admin.Call(Key, "GetDataPaging", "1", "Root", "0", "2", "Title", "true", "", "");
                Assert.Contains("Clogs", page);
                Assert.DoesNotContain("Hat one", page);
                // Descending, the first page is Hat one and Clogs, so Boots is gone. Searching
                // "log" with size 10 matches only Clogs.
                Assert.DoesNotContain("Boots", s.Admin.Call(Key, "GetDataPaging", "1", "Root", "0", "2", "Title", "false", "", ""));
                Assert.DoesNotContain("Boots", s.Admin.Call(Key, "GetDataPaging", "1", "Root", "0", "10", "Title", "true", "log", ""));
                // The path Root/Hats limits the grid to that catalog; the unaudited row is marked
                // with the verfiy.gif image.
                string hats = s.Admin.Call(Key, "GetDataPaging", "1", "Root/Hats", "0", "10", "Title", "true", "", "");
                Assert.Contains("Hat one", hats);
                Assert.DoesNotContain("Boots", hats);
                Assert.Contains("verfiy.gif", hats);
                // The catalog editor keeps names URL-encoded; the grid's path names them as its tree shows them.
                s.Admin.Call("Com_CatalogEditor", "Create", "0", "\"Name-1\":\"Rain%20wear\",\"IsHidden-1\":\"0\"", "1", "1");
                // The new catalog is found by its stored, encoded name, with a plus for the space.
                s.Add("Mac", new ORMManager().FindBy<CatalogSite>(DBSource.Main, Expression.WhereEqual("name", "Rain+wear"), null)[0].Id);
                Assert.Contains("Mac", s.Admin.Call(Key, "GetDataPaging", "1", "Root/Rain wear", "0", "10", "Title", "true", "", ""));
            }
        }

        [Fact]
        public void GridTitleAndCreationDateColumnsSortByTheirFields()
        {
            using (Shop s = new Shop())
            {
                int boots = s.Add("Boots");
                s.Add("Anklets");
                // Gives Boots an older creation time than Anklets.
                new ORMManager().UpdateBy<Product>(DBSource.Default, Expression.SetEqual("CreateTime", 20200101000000L), Expression.WhereKeyEqual(boots));
                Assert.Matches("Anklets.*Boots", s.Admin.Call(Key, "GetDataPaging", "1", "Root", "0", "10", "ProductTitle", "true", "", ""));
                Assert.Matches("Boots.*Anklets", s.Admin.Call(Key, "GetDataPaging", "1", "Root", "0", "10", "ProductTitle", "false", "", ""));
                // Sorted by creation date with the flag true, the older Boots comes first; by
                // title, Anklets leads ascending and trails descending.
                Assert.Matches("Boots.*Anklets", s.Admin.Call(Key, "GetDataPaging", "1", "Root", "0", "10", "CommonDateTime", "true", "", ""));
            }
        }

        [Fact]
        public void RoleRightsLimitTheCatalogsAndTheAudit()
        {
            using (Shop s = new Shop())
            {
                s.Add("Boots");
                int hat = s.Add("Hat one", s.Hats);
                Unaudit(hat);
                Site.SignUp(s.Name + "u", "User");
                IORM orm = new ORMManager();
                // Under Wear: Caps in the range, then Socks (with a child) out of it.
                int wear = orm.Save(DBSource.Main, new CatalogSite(0, 0, "Wear", 3, "wear.aspx", "", 0, 1, 0));
                int caps = orm.Save(DBSource.Main, new CatalogSite(0, wear, "Caps", 1, "caps.aspx", "", 0, 1, 0));
                int socks = orm.Save(DBSource.Main, new CatalogSite(0, wear, "Socks", 2, "socks.aspx", "", 0, 1, 0));
                orm.Save(DBSource.Main, new CatalogSite(0, socks, "Wool", 1, "wool.aspx", "", 0, 1, 0));
                new PluginManager("Com_CatalogEditor").ExcuteMethodNone("ClearTree", "");
                s.Add("Cap one", caps);
                s.Add("Sock one", socks);
                // Rights are attached to the User role that the second account was signed up with.
                int role = orm.FindBy<UserRole>(DBSource.Master, Expression.WhereEqual("name", "User"), null)[0].Id;
                // The rights the role window shows as browse and catalog range.
                foreach (UserRoleRightsReg reg in orm.FindBy<UserRoleRightsReg>(DBSource.Master, Expression.WhereEqual("pluginkey", Key), null)
                    .FindAll(r => "BrowseDescription" == r.Desc || "SortRangeDescription" == r.Desc))
                {
                    // For the right of Type 3, the catalog range, the value is the JSON array of
                    // Hats and Caps; the browse right gets an empty value.
                    orm.Save(DBSource.Master, new UserRoleRights(0, role, reg.Id, 0, 3 == reg.Type ? "[\"" + s.Hats + "\",\"" + caps + "\"]" : "", 0));
                }
                Browser user = Site.SignIn(s.Name + "u");
                string page = user.Call(Key, "GetDataPaging", "1", "Root", "0", "10", "Title", "true", "", "");
                Assert.Contains("Hat one", page);
                Assert.Contains("Cap one", page);
                Assert.DoesNotContain("Boots", page);
                Assert.DoesNotContain("Sock one", page);
                // The role holds no audit right, so Audit gives IsSuccess 2.
                Assert.Contains("\"IsSuccess\":2", user.Call(Key, "Audit", "Root", Ids(hat)));
            }
        }

        [Fact]
        public void ModifyWritesTheFormAndKeepsTheRest()
        {
            using (Shop s = new Shop())
            {
                int id = s.Add("Red shoes");
                Unaudit(id);
                string win = s.Admin.Call(Key, "GetModifyWin", "Root", Ids(id));
                Assert.Contains("\"IsSuccess\":1", win);
                // The window comes back as JSON inside JSON, so the quotes around editorId are
                // backslash-escaped; the regex takes the digits of the editor id.
                string editor = Regex.Match(win, "editorId\\\\\" value=\\\\\"(\\d+)").Groups[1].Value;
                Assert.Contains("Red shoes", s.Admin.Call(Key, "GetProductContent", editor));
                // The content is handed out once per editor id: the second call returns an empty
                // string.
                Assert.Equal("", s.Admin.Call(Key, "GetProductContent", editor));

                Assert.Contains("\"IsSuccess\":1", s.Save("Blue shoes", s.Hats, id.ToString(), content: "<p>Blue shoes</p>", titleUrl: "http://a.test/x"));
                Product p = Row(id);
                // Title, catalog and title url come from the new form. The product stays
                // unaudited, and the creator is kept.
                Assert.Equal(new object[] { "Blue shoes", s.Hats, "http://a.test/x|_blank|alt", 0, s.Name }, new object[] { p.Title, p.CatalogId, p.TitleUrl, p.IsAudit, p.CreateName });
                Assert.Contains("Blue shoes", Detail(id).Content);
                // Moving the product by Modify lowers the Shoes count to 0 and raises Hats to 1.
                Assert.Equal("0", s.Admin.Call(Key, "FindCount", s.Shoes.ToString()));
                Assert.Equal("1", s.Admin.Call(Key, "FindCount", s.Hats.ToString()));
            }
        }

        [Fact]
        public void ModifyNameRenames()
        {
            using (Shop s = new Shop())
            {
                int id = s.Add("Red shoes");
                // ModifyName takes the path, the ids and the new title.
                Assert.Contains("\"IsSuccess\":1", s.Admin.Call(Key, "ModifyName", "Root", Ids(id), "Green shoes"));
                Assert.Equal("Green shoes", Row(id).Title);
            }
        }

        [Fact]
        public void MoveChangesTheCatalogAndBothCounts()
        {
            using (Shop s = new Shop())
            {
                int a = s.Add("Red shoes"), b = s.Add("Blue shoes");
                Assert.Contains("Hats", s.Admin.Call(Key, "GetMoveWin", "Root"));
                // Move takes the ids and the target path rather than a catalog id; both catalogs'
                // counts follow.
                Assert.Contains("\"IsSuccess\":1", s.Admin.Call(Key, "Move", Ids(a, b), "Root/Hats"));
                Assert.Equal(s.Hats, Row(b).CatalogId);
                Assert.Equal("0", s.Admin.Call(Key, "FindCount", s.Shoes.ToString()));
                Assert.Equal("2", s.Admin.Call(Key, "FindCount", s.Hats.ToString()));
            }
        }

        [Fact]
        public void CopyAddsNumberedCopiesWithTheirDetails()
        {
            using (Shop s = new Shop())
            {
                int id = s.Add("Red shoes");
                Assert.Contains("\"IsSuccess\":1", s.Admin.Call(Key, "Copy", "Root", Ids(id)));
                // The copy is the first row with a key above the original's; its title starts with
                // the plugin's copy prefix.
                Product copy = new ORMManager().FindBy<Product>(DBSource.Default, Expression.WhereKeyGt(id), null)[0];
                Assert.StartsWith("副本.", copy.Title);
                Assert.Equal(99.5, copy.Prices);
                Assert.Equal("Ann", Detail(copy.Id).Author);
                // The copy counts in Shoes next to the original, giving 2.
                Assert.Equal("2", s.Admin.Call(Key, "FindCount", s.Shoes.ToString()));
            }
        }

        [Fact]
        public void AuditMarksTheProductsAudited()
        {
            using (Shop s = new Shop())
            {
                int id = s.Add("Red shoes");
                Unaudit(id);
                Assert.Contains("\"IsSuccess\":1", s.Admin.Call(Key, "Audit", "Root", Ids(id)));
                Assert.Equal(1, Row(id).IsAudit);
                // id + 1 names no product, so Audit gives IsSuccess 0.
                Assert.Contains("\"IsSuccess\":0", s.Admin.Call(Key, "Audit", "Root", Ids(id + 1)));
            }
        }

        [Fact]
        public void DeleteRemovesProductsDetailsAndCounts()
        {
            using (Shop s = new Shop())
            {
                int a = s.Add("Red shoes"), b = s.Add("Blue shoes");
                Assert.Contains("\"IsSuccess\":1", s.Admin.Call(Key, "GetDeleteWin", "Root", Ids(a)));
                Assert.Contains("\"IsSuccess\":1", s.Admin.Call(Key, "Delete", "Root", Ids(a)));
                Assert.Null(Row(a));
                // Delete removes the detail row along with the product, and the other product
                // stays.
                Assert.Null(Detail(a));
                Assert.NotNull(Row(b));
                Assert.Equal("1", s.Admin.Call(Key, "FindCount", s.Shoes.ToString()));
            }
        }

        [Fact]
        public void CountsForTheCatalogPlugin()
        {
            using (Shop s = new Shop())
            {
                // A product saved straight through the ORM is not counted, so FindCount stays 0
                // until SaveCount recounts the catalog.
                new ORMManager().Save(DBSource.Default, new Product { CatalogId = s.Hats, Title = "Hat one", CreateName = "x", EditId = 1, EditName = "x" });
                Assert.Equal("0", s.Admin.Call(Key, "FindCount", s.Hats.ToString()));
                s.Admin.Call(Key, "SaveCount", s.Hats.ToString());
                Assert.Equal("1", s.Admin.Call(Key, "FindCount", s.Hats.ToString()));
                s.Admin.Call(Key, "RemoveCount", s.Hats.ToString());
                // RemoveCount deletes the catalog's count row, leaving the count table empty.
                Assert.Equal(0, new ORMManager().FindAllCount<ProductCount>(DBSource.Default));
            }
        }

        [Fact]
        public void CreateDownloadsOutsideImages()
        {
            // Random.Next's upper bound is exclusive, so the port lies between 20000 and 29999.
            string root = Path.Combine(Path.GetTempPath(), "any-root-" + Guid.NewGuid().ToString("N")) + "/";
            HttpListener host = new HttpListener();
            int port = new Random().Next(20000, 30000);
            host.Prefixes.Add("http://127.0.0.1:" + port + "/");
            host.Start();
            // Starts the first accept; Serve re-arms itself for each later request.
            host.BeginGetContext(Serve, host);
            // Downloaded images are written under this root, which the finally block resets.
            new GlobalContext().SysRootPath = root;
            try
            {
                using (Shop s = new Shop())
                {
                    string url = "http://127.0.0.1:" + port + "/";
                    string saved = s.Save("Red shoes", image: url + "Title.PNG", content: "<p><img src=\"" + url + "body.png\" alt=\"x\" /></p>", download: "true");
                    Product p = Row(int.Parse(Regex.Match(saved, "序列值:(\\d+)").Groups[1].Value));
                    // With download true, the outside thumbnail is stored under /upload/.
                    // Substring(1) drops the leading slash to find the file under the root.
                    Assert.StartsWith("/upload/", p.Image);
                    Assert.True(File.Exists(root + p.Image.Substring(1)));
                    // Content images are also replaced by local upload paths, so the listener's
                    // address no longer appears.
                    Assert.DoesNotContain("127.0.0.1:" + port, Detail(p.Id).Content);
                    Assert.Contains("upload/", Detail(p.Id).Content);
                    // Its first content image, downloaded, as the title image: the copy's full address.
                    saved = s.Save("Blue shoes", image: "", content: "<p><img src=\"" + url + "Blue.png\" alt=\"x\" /></p>", download: "true", auto: "true");
                    string image = Row(int.Parse(Regex.Match(saved, "序列值:(\\d+)").Groups[1].Value)).Image;
                    Assert.StartsWith("http://127.0.0.1/upload/", image);
                    Assert.True(File.Exists(root + image.Substring("http://127.0.0.1/".Length)));
                }
            }
            finally
            {
                // Runs even when an assertion fails. Closing the listener ends the pending accept,
                // and errors while removing the directory are ignored.
                new GlobalContext().SysRootPath = string.Empty;
                host.Close();
                try { Directory.Delete(root, true); } catch { }
            }
        }

        /// <summary>
        /// Answers every request with a tiny PNG.
        /// </summary>
        private static void Serve(IAsyncResult ar)
        {
            HttpListener host = (HttpListener)ar.AsyncState;
            try
            {
                HttpListenerContext context = host.EndGetContext(ar);
                // Re-arms the accept before writing, so the next request is taken while this one
                // is answered.
                host.BeginGetContext(Serve, host);
                byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg==");
                context.Response.ContentType = "image/png";
                context.Response.OutputStream.Write(png, 0, png.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
