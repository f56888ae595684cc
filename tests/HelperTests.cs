/*
 * Exercises the shared helpers against a temp site root made per test and set as GlobalContext's
 * root path. The tests cover the keyed tree store, path trimming and resolving, and JSON round
 * trips. They also cover MD5 and 3DES, zip and unzip, image thumbnails, table version metadata
 * against SQLite's real columns, string measuring and cutting, and TextManager's element edits.
 * Path-taking helpers are given paths relative to the root and write real files there, so later
 * steps in a test read what earlier ones wrote.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Any.Arithmetic;
using Any.Arithmetic.Tree;
using Any.Data.Entity;
using Any.DB;
using Any.Drawing;
using Any.Helper;
using Any.IO;
using Any.Model;
using Xunit;

namespace Any.Tests
{
    /// <summary>
    /// The shared helpers. Each test runs against its own site root in a temp folder.
    /// </summary>
    public class HelperTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "any-root-" + Guid.NewGuid().ToString("N")) + "/";

        public HelperTests()
        {
            Directory.CreateDirectory(_root);
            // Every IOHelper and image call below resolves relative paths against this root.
            new GlobalContext().SysRootPath = _root;
        }

        public void Dispose()
        {
            new GlobalContext().SysRootPath = string.Empty;
            try { Directory.Delete(_root, true); } catch { }
        }

        /// <summary>
        /// The helper's parameter order (id, parent, sort, name) differs from the constructor's
        /// (id, name, parent, sort), so arguments are reordered here.
        /// </summary>
        private static CatalogTreeNode Node(long id, long parent, long sort, string name)
        {
            return new CatalogTreeNode(id, name, parent, sort, string.Empty, string.Empty, 0, 0);
        }

        [Fact]
        public void TreeIsBuiltFromFlatNodesAndFound()
        {
            ITree<List<CatalogTreeNode>, CatalogTreeNode> tree = new TreeManager<List<CatalogTreeNode>, CatalogTreeNode>();
            tree.Add("t", new List<CatalogTreeNode> { Node(5, 1, 2, "Local"), Node(1, 0, 1, "News"), Node(6, 1, 1, "World"), Node(9, 0, 0, "Home") });
            // A second TreeManager instance reads tree "t", so the store is shared by key across
            // instances.
            TreeList<CatalogTreeNode> roots = new TreeManager<List<CatalogTreeNode>, CatalogTreeNode>().Get("t");
            // Roots are the parent-0 nodes ordered by sort: Home (sort 0) before News (sort 1),
            // whatever the input order.
            Assert.Equal(new long[] { 9, 1 }, new[] { roots[0].ID, roots[1].ID });
            Assert.True(roots[0].IsHead && roots[1].IsFoot && !roots[1].IsHead);
            TreeList<CatalogTreeNode> childs = tree.GetChilds("t", 1);
            // News' children come by sort as well: World (sort 1) before Local (sort 2).
            Assert.Equal(new[] { "World", "Local" }, new[] { childs[0].Value.Name, childs[1].Value.Name });
            // Roots sit at depth 0, so Local, a child of News, is at depth 1.
            Assert.Equal(1, tree.GetNode("t", 5).Depth);
            // An unknown id gives null rather than throwing.
            Assert.Null(roots.GetNode(42));
            tree.Remove("t");
            Assert.False(tree.IsExist("t"));
        }

        [Fact]
        public void PathHeadIsRemovedOnlyAsAWholeSegment()
        {
            Assert.Equal("News/Local", TreeHelper.GetPathHeadRemove("IndexRoot/News/Local", "IndexRoot"));
            Assert.Equal("a/b", TreeHelper.GetPathHeadRemove("/a/b", "/"));
            // "IndexRootX" only starts with "IndexRoot" and is not the whole first segment, so the
            // path is returned unchanged.
            Assert.Equal("IndexRootX/a", TreeHelper.GetPathHeadRemove("IndexRootX/a", "IndexRoot"));
        }

        [Fact]
        public void ResultsGoToJsonOnceAndComeBack()
        {
            FileResult<FilePath> result = new FileResult<FilePath>(1, "ok") { FileCount = 3, Rows = new List<FileRow>() };
            string json = ConvertHelper.GetJsonFromObject(result);
            // Only the public IsSuccess property is written; the underscored backing name never
            // appears.
            Assert.DoesNotContain("_IsSuccess", json);
            Assert.Contains("\"IsSuccess\":1", json);
            FileResult<FilePath> back = ConvertHelper.GetObjectFromJson<FileResult<FilePath>>(json);
            Assert.Equal(new object[] { 1, "ok", 3 }, new object[] { back.IsSuccess, back.Result, back.FileCount });
            AjaxResult ajax = ConvertHelper.GetObjectFromJson<AjaxResult>(ConvertHelper.GetJsonFromObject(new AjaxResult(2, "no", "x")));
            Assert.Equal("x", ajax.AddResult);
        }

        [Fact]
        public void PathsAreRelativeToTheSiteRoot()
        {
            Assert.Equal(_root + "UserData/x.txt", IOHelper.GetAbsolutePath("/UserData/x.txt"));
            Assert.Equal(_root + "UserData/x.txt", IOHelper.GetAbsolutePath(_root + "UserData/x.txt"));
            Assert.Equal("/core/a.css", IOHelper.GetRelativeRootPath("core/a.css"));
            // Backslashes become slashes, doubled slashes collapse, the leading slash is dropped,
            // and true appends a trailing slash.
            Assert.Equal("a/b/", IOHelper.GetCorrectPath("\\a//b", true));
            // The "~/" prefix resolves to the same file that "UserData/x.txt" reads back.
            IOHelper.FileUpdateText("~/UserData/x.txt", "文本", false);
            Assert.Equal("文本", IOHelper.GetFileText("UserData/x.txt"));
            // The missing "sub" folder is created by the write.
            IOHelper.FileUpdateText("UserData/sub/y.aspx", "y", false);
            DataSet listing = IOHelper.ExecuteQuery(string.Empty, null, null, new List<string> { "UserData" });
            // The listing takes files from subfolders, yet holds one row: the .aspx file is listed
            // and x.txt is not.
            Assert.Equal("UserData/sub/y.aspx", listing.Tables[0].Rows[0]["Path"]);
            Assert.Equal(1, listing.Tables[0].Rows.Count);
        }

        [Fact]
        public void Md5And3DesFollowTheStoredFormat()
        {
            // The known MD5 test value of "abc", as lower-case hex.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", SecurityHelper.GetMD5("abc"));
            using (TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider())
            {
                // The 16-byte MD5 of the password is the 3DES key, with ECB mode and default
                // padding, and the cipher is Base64; this is the format Get3DESDecrypt must
                // reverse.
                des.Key = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("k"));
                des.Mode = CipherMode.ECB;
                byte[] plain = Encoding.UTF8.GetBytes("smtp.example");
                string cipher = Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
                Assert.Equal("smtp.example", SecurityHelper.Get3DESDecrypt(cipher, "k"));
            }
            // "#5" is not valid Base64, so decryption throws rather than returning text.
            Assert.ThrowsAny<Exception>(() => SecurityHelper.Get3DESDecrypt("#5", "k"));
        }

        [Fact]
        public void ZipPutsFilesBackWhereTheyWere()
        {
            IOHelper.FileUpdateText("site/a.txt", "A", false);
            IOHelper.FileUpdateText("site/deep/b.txt", "B", false);
            IZip zip = new ZipManager();
            zip.ZipFile(new[] { "site/a.txt" }, new[] { "site/deep" }, "backup/b.zip", string.Empty, null, true, true, 5);
            IOHelper.DirectoryDelete("site");
            // After "site" is deleted, unzipping restores both files at their original relative
            // paths and returns them in archive order.
            List<string> written = zip.UnZipFileOverWrite("backup/b.zip", string.Empty, null, true);
            Assert.Equal(new[] { "site/a.txt", "site/deep/b.txt" }, written.ToArray());
            Assert.Equal("B", IOHelper.GetFileText("site/deep/b.txt"));
            // With the seventh argument false and the archive already present, zipping again
            // throws IOException.
            Assert.Throws<IOException>(() => zip.ZipFile(new[] { "site/a.txt" }, null, "backup/b.zip", string.Empty, null, true, false, 5));
        }

        [Fact]
        public void ThumbnailsFitTheBoxByMode()
        {
            Directory.CreateDirectory(_root + "img");
            using (Bitmap bitmap = new Bitmap(200, 100))
            {
                bitmap.Save(_root + "img/p.png", System.Drawing.Imaging.ImageFormat.Png);
            }
            IImage image = new ImageManager();
            int w = 80, h = 80;
            string thumb = image.CompressAuto("img/p.png", "temp/", ref w, ref h, 70, false, ImageCompressMode.Auto);
            // The thumbnail name starts with the first six hex characters of the MD5 of the
            // URL-encoded source path, upper-cased, so the same source maps to the same name.
            Assert.StartsWith("temp/" + SecurityHelper.GetMD5(UrlHelper.GetUrlEncode("img/p.png")).Substring(0, 6).ToUpper(), thumb);
            // Auto fits the 200×100 picture into the 80×80 box by width, giving 80 and 100·80/200
            // = 40, returned through the ref sizes.
            Assert.Equal(new[] { 80, 40 }, new[] { w, h });
            using (Image written = Image.FromFile(IOHelper.GetAbsolutePath(thumb)))
            {
                Assert.Equal(new Size(80, 40), written.Size);
            }
            // The ref sizes were overwritten to 80×40, so the box is set again before the next
            // call.
            w = 80;
            h = 80;
            image.Compress("img/p.png", "img/cut.png", ref w, ref h, 100, false, ImageCompressMode.Cut);
            // Cut fills the box exactly, so the result is 80×80 whatever the picture's ratio.
            Assert.Equal(new[] { 80, 80 }, new[] { w, h });
            // A missing source yields an empty string instead of throwing.
            Assert.Equal(string.Empty, image.CompressAuto("img/none.png", "temp/", ref w, ref h, 70, false, ImageCompressMode.Auto));
        }

        [Theory]
        [InlineData(typeof(Orders))]
        [InlineData(typeof(PaySetting))]
        [InlineData(typeof(PayHistory))]
        [InlineData(typeof(Wallet))]
        [InlineData(typeof(CompanySetting))]
        [InlineData(typeof(Product))]
        [InlineData(typeof(Feedback))]
        public void CreateStatementHoldsTheNewestFields(Type model)
        {
            using (new TestDb())
            {
                IDAL dal = new DALManager();
                // The model's own create statement builds its table in the test database.
                dal.ExecuteNonQuery(DBSource.Main, ((DbBase)Activator.CreateInstance(model)).ToCreateString());
                DbTableList tables = DbTableReader.Read(model);
                // The reader lists a model's table versions in order, so the last one holds the
                // newest fields.
                DbTable newest = tables[tables.Count - 1];
                DataTable columns = dal.ExecuteQuery(DBSource.Main, "pragma table_info(" + newest.Name + ")").Tables[0];
                List<string> names = new List<string>();
                foreach (DataRow row in columns.Rows)
                {
                    // Names are lower-cased because the field keys are compared in lower case.
                    names.Add(((string)row["name"]).ToLower());
                }
                foreach (string field in newest.FieldAttributes.Keys)
                {
                    Assert.Contains(field, names);
                }
            }
        }

        [Fact]
        public void NewUserFieldsBelongToTheTablesNextVersion()
        {
            DbTableList tables = DbTableReader.Read(typeof(User));
            Assert.False(tables.Find(t => "1.0.0.0" == t.Version).FieldAttributes.ContainsKey("emailkey"));
            Assert.True(tables.Find(t => "1.0.0.1" == t.Version).FieldAttributes.ContainsKey("emailkey"));
            Assert.True(DbTableReader.Read(typeof(UserRole)).Find(t => "1.0.0.1" == t.Version).FieldAttributes.ContainsKey("discount"));
        }

        [Fact]
        public void StylesAreQuotedAndTextCutByDisplayLength()
        {
            Assert.Equal("<link href=\"/core/a.css\" type=\"text/css\" rel=\"stylesheet\" />", StringHelper.GetCssQuoteCode("/core/a.css"));
            Assert.Equal("<style type=\"text/css\">.a{top:1px;}</style>", StringHelper.GetCssQuoteCode(".a{top:1px;}"));
            // Text that is already markup passes through unchanged.
            Assert.Equal("<img src='x' />", StringHelper.GetCssQuoteCode("<img src='x' />"));
            // Each CJK character counts as 2: a, b, 中 and c give 1+1+2+1 = 5.
            Assert.Equal(5, StringHelper.GetStringLength("ab中c"));
            // Cutting at 5 display units keeps "ab中" and appends "...".
            Assert.Equal("ab中...", StringHelper.GetStringCut("ab中文字", 5));
            // Counts separators, so three items give 2.
            Assert.Equal(2, StringHelper.GetCount("a,b,c", ","));
        }

        [Fact]
        public void TextPiecesAreReadAndReplacedInTheirElement()
        {
            string html = "<html><head><title>Home</title></head><body><div class=\"page-head\" style=\"full\"><p>a</p></div></body></html>";
            TextManager text = new TextManager();
            Assert.Equal("Home", text.Test(html, "<title>([^<]*)").Frist().ToString());
            Assert.Equal("full", text.Test(html, "page-head").Second("style").ToString());
            // Replacing the attribute keeps the element's other attributes and its content.
            Assert.Contains("<div class=\"page-head\" style=\"wide\"><p>a</p></div>", text.Test(html, "page-head").Second("style", "wide").ToString());
            Assert.Contains("<body>X<div", text.Test(html, "body").ZeroClear("X").ToString());
            // Frist with text replaces the element's content, so the inner paragraph is gone.
            Assert.Contains("\"page-head\" style=\"full\">new</div>", text.Test(html, "page-head").Frist("new").ToString());
            // A pattern not found leaves Pos at -1.
            Assert.Equal(-1, text.Test(html, "page-foot").Pos);
            TempClear css = text.Test(".a{color:red;width:1px}", "a");
            Assert.Equal("red", css.SecondClear(".a", "color").ToString());
            // The simple string is the rule with the color declaration removed.
            Assert.Equal(".a{width:1px}", css.SecondClear(".a", "color").ToSimpleString());
        }
    }
}
