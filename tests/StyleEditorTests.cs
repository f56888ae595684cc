/*
 * Runs the style editor plugin through the dispatcher as a freshly registered administrator,
 * against a temporary site root whose Style folder holds one sheet with two rules. The constructor
 * builds that root, points the global context at it, starts a Site, then registers and signs in
 * the administrator. Dispose undoes those steps and removes the folder. Each test goes through
 * Call, which sends the plugin name, a method and string arguments through the administrator's
 * browser. Results are read from the returned JSON or HTML text, or straight from the sheet files
 * through Sheet.
 */
using System;
using System.IO;
using Xunit;

namespace Any.Tests
{
    /// <summary>
    /// The style editor (015) through the dispatcher, as the administrator, on a site root of its
    /// own whose main sheet holds two styles.
    /// </summary>
    public class StyleEditorTests : IDisposable
    {
        /// <summary>
        /// A new folder for each test instance, since xUnit builds one instance per fact, so no two
        /// tests share a root; it ends in a slash so the paths below are joined by plain
        /// concatenation.
        /// </summary>
        private readonly string _Root = Path.Combine(Path.GetTempPath(), "any-style-" + Guid.NewGuid().ToString("N")) + "/";
        private readonly Site _Site;
        private readonly Browser _Admin;

        public StyleEditorTests()
        {
            Directory.CreateDirectory(_Root + "Style");
            // The main sheet holds exactly two rules, .box first and .nav a second; the paging and
            // window tests count on both that number and that order.
            File.WriteAllText(_Root + "Style/style.css", ".box{color:red;}\n.nav a{font-size:12px;}\n");
            // Points the global context at the new root, where the plugin reads and writes the
            // Style folder for every call below.
            new GlobalContext().SysRootPath = _Root;
            _Site = new Site();
            // A name of its own: the user plugin keeps signed-in users by name for the process.
            string name = "ad" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Registration through the stage plugin is what gives this user the administrator
            // role; asserting success stops the run here rather than letting every later call fail
            // for lack of rights.
            Assert.Contains("\"IsSuccess\":1", new Browser().Call("Com_WebStage", "Regist", name, "ada@example.test", "secret1", "secret1"));
            _Admin = Site.SignIn(name);
        }

        public void Dispose()
        {
            // The root is cleared before the site is disposed, and a failed folder delete is
            // ignored so cleanup cannot fail a test whose assertions already passed.
            new GlobalContext().SysRootPath = string.Empty;
            _Site.Dispose();
            try { Directory.Delete(_Root, true); } catch { }
        }

        private string Call(string method, params string[] args)
        {
            return _Admin.Call("Com_StyleEditor", method, args);
        }

        private string Sheet(string name)
        {
            // Sheet names are passed without extension; .css is added here.
            return File.ReadAllText(_Root + "Style/" + name + ".css");
        }

        [Fact]
        public void EditorPageComesInTheFrameWithTheSheetsTree()
        {
            string html = Call("GetStyleEditor", "");
            Assert.Contains("navbar-brand\" href=\"#\">样式表</a>", html);
            Assert.Contains("var parameterValues=\"style\";", html);
        }

        [Fact]
        public void DataPagingListsOnePageOfTheSheetsStyles()
        {
            // With the third and fourth arguments both 1, the page holds only the second style,
            // nav a, while FileCount still counts both rules.
            string page = Call("GetDataPaging", "0", "", "1", "1", "", "true", "", "");
            Assert.Contains("\"FileCount\":2", page);
            Assert.Contains("\"ID\":\"nav a\"", page);
            Assert.DoesNotContain("\"ID\":\"box\"", page);
        }

        [Fact]
        public void ClearCacheShowsAChangeMadeToTheSheet()
        {
            Assert.Contains("\"FileCount\":2", Call("GetDataPaging", "0", "", "0", "10", "", "true", "", ""));
            // The appended rule is not counted until ClearCache runs, so the listing is served
            // from what the first call cached.
            File.AppendAllText(_Root + "Style/style.css", "body{margin:0;}");
            Assert.Contains("\"FileCount\":2", Call("GetDataPaging", "0", "", "0", "10", "", "true", "", ""));
            Call("ClearCache");
            Assert.Contains("\"FileCount\":3", Call("GetDataPaging", "0", "", "0", "10", "", "true", "", ""));
        }

        [Fact]
        public void CreateWindowOffersTheCodeOfTheStyleAndItsLinkStates()
        {
            string win = Call("GetCreateWin", "", "code", "tip");
            Assert.Contains("\"Title\":\"新建样式\"", win);
            Assert.Contains("id=\\\"StyleName\\\"", win);
            Assert.Contains("<span>a:active.tip</span>", win);
            // A non-empty first argument such as Css is answered with a refusal result instead of
            // a window.
            Assert.Contains("\"Result\":\"此目录不能新建样式！\"", Call("GetCreateWin", "Css", "code", "tip"));
        }

        [Fact]
        public void CreateRefusesBadNamesAndWritesNothing()
        {
            // Empty names, names starting with a digit or underscore, and names holding an
            // underscore, a hyphen or a star are each refused.
            foreach (string name in new[] { "", "9tip", "_tip", "s_tip", "my-tip", "t*p" })
            {
                Assert.Contains("\"IsSuccess\":0", Call("Create", "", name, "", "", "", "", "", ""));
            }
            // Only style.css is left, so no refused name wrote a sheet.
            Assert.Single(Directory.GetFiles(_Root + "Style"));
        }

        [Fact]
        public void ModifyWindowsShowTheStylesCurrentCode()
        {
            // Ids are a JSON list of one-based rows, so 1 is .box and its code fills the textarea;
            // the by-name call finds nav a and returns its code as the result.
            Assert.Contains(">color:red;</textarea>", Call("GetModifyWin", "", "[\"1\"]", "", "", "code"));
            Assert.Contains("\"Result\":\"font-size:12px;\"", Call("GetModifyWinByName", "", "nav a", "", "", "form"));
        }

        [Fact]
        public void CopyAndDeleteWindows()
        {
            string copy = Call("GetCopyWin", "", "[\"1\"]");
            Assert.Contains("\"Title\":\"复制样式\"", copy);
            // The style's name, and an input for the copy's name.
            Assert.Contains("id=\\\"WDCY\\\" class=\\\"tb\\\" maxlength=\\\"50\\\" value=\\\"box\\\"", copy);
            Assert.Contains("type=\\\"text\\\" id=\\\"WDNR\\\"", copy);
            Assert.Contains("确定要删除选中的样式吗？", Call("GetDeleteWin", "", "[\"1\"]"));
        }

        [Fact]
        public void DeleteLeavesTheDefaultCatalogAlone()
        {
            // The first argument names the catalog: Default is refused with its message, while
            // master is allowed.
            Assert.Contains("\"IsSuccess\":0,\"Result\":\"目录节点不允许重命名！\"", Call("Delete", "Default", "[\"1\"]"));
            // The master catalog's styles may be deleted.
            Assert.Contains("\"IsSuccess\":1,\"Result\":\"样式已成功删除！\"", Call("Delete", "master", "[\"1\"]"));
        }

        [Fact]
        public void SaveCssWritesTheStyleAndItsStatesFromTheFormFields()
        {
            // Form fields become CSS in class.css: StyleID is lower-cased into the selector,
            // FontSize and FontSizeUnit join into 12px, FontSizeDefault and x_end are not written,
            // and the _Class_ prefix puts FontWeight into the hover state.
            Assert.Contains("保存成功！", Call("SaveCss", "StyleID=Btn&Color=red&FontSizeDefault=9&FontSize=12&FontSizeUnit=px&_Class_FontWeight=bold&x_end=1"));
            string sheet = Sheet("class");
            Assert.Contains("[class=\"btn\"]", sheet);
            Assert.Contains("color:red;font-size:12px;", sheet);
            Assert.Contains("[class=\"btn:hover\"]", sheet);
            Assert.Contains("font-weight:bold;", sheet);
            Assert.DoesNotContain("9", sheet);
            Assert.DoesNotContain("x-end", sheet);
        }

        [Fact]
        public void DeletingAStyleLeavesTheOthersAsSaved()
        {
            // Two styles are saved into the same class sheet, so deleting one must rewrite that
            // file without dropping the other's declarations.
            Call("SaveCss", "StyleID=btn&Color=red&x_end=1");
            Call("SaveCss", "StyleID=tip&TextAlign=center&FontFamily=Arial&x_end=1");
            Assert.Contains("text-align:center;font-family:Arial;", Sheet("class"));
            Call("DeleteCss", "", "btn");
            Assert.DoesNotContain("[class=\"btn\"]", Sheet("class"));
            Assert.Contains("text-align:center;font-family:Arial;", Sheet("class"));
        }

        [Fact]
        public void GetStyleIDNamesTheStylesOfTheSelectorSheet()
        {
            // The sheet is written by hand so ids 1 and 2 map to its two rules; the result joins
            // their names, keeping the attribute selector whole and dropping the dot of the class
            // selector.
            File.WriteAllText(_Root + "Style/class.css", "[class=\"btn\"]{color:red;}\n.tip{}");
            Assert.Contains("\"Result\":\"\\\"[class=\\\"btn\\\"]\\\",\\\"tip\\\"\"", Call("GetStyleID", "", "[\"1\",\"2\"]"));
        }

        [Fact]
        public void WithoutARightOfThePluginEveryJobIsRefused()
        {
            // The Guest role holds no right on the plugin: the editor page comes back as the
            // winFace page, each job answers IsSuccess 2, and the Style folder is left as it was.
            Site.SignUp("styleguest", "Guest");
            Browser guest = Site.SignIn("styleguest");
            Assert.Contains("<div id=\"winFace\">", guest.Call("Com_StyleEditor", "GetStyleEditor", ""));
            Assert.Contains("\"IsSuccess\":2", guest.Call("Com_StyleEditor", "GetCreateWin", "", "code", "tip"));
            Assert.Contains("\"IsSuccess\":2", guest.Call("Com_StyleEditor", "Create", "", "tip", "", "", "", "", "", ""));
            Assert.Contains("\"IsSuccess\":2", guest.Call("Com_StyleEditor", "SaveCss", "StyleID=x"));
            Assert.Contains("\"IsSuccess\":2", guest.Call("Com_StyleEditor", "GetPpCssModify", "", "", ""));
            Assert.Contains("\"IsSuccess\":2", guest.Call("Com_StyleEditor", "DeleteCss", "", "x"));
            Assert.Single(Directory.GetFiles(_Root + "Style"));
        }
    }
}
