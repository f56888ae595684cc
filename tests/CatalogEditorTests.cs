/*
 * Exercises the catalog editor plugin through the dispatcher, with a site whose administrator is
 * signed in and a catalog plugin "Notes" whose item counts the test sets by hand. Each test builds
 * an Editor, adds catalogs through the same calls the editor's windows post, and then reads the
 * stored rows or the tree back. Tree order, field changes, moves, deletes, count rebuilds and the
 * per-plugin tree cache are each checked. NotesPlugin.Counts is static and is shared by every
 * test, so the Editor clears it on construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Any.Arithmetic.Tree;
using Any.Core;
using Any.Engine;
using Any.Model;
using Xunit;

namespace Any.Tests
{
    public class CatalogEditorTests
    {
        /// <summary>
        /// Dispatcher key of the catalog editor; every call below goes to it, either through
        /// Browser.Call or directly through PluginManager.
        /// </summary>
        private const string Key = "Com_CatalogEditor";

        /// <summary>
        /// A site with the administrator signed in and a catalog plugin "Notes".
        /// </summary>
        private sealed class Editor : IDisposable
        {
            /// <summary>
            /// Counter shared by all Editor instances; each fixture takes the next number so every
            /// sign-up uses a user name and e-mail it has not used before.
            /// </summary>
            private static int _Users;
            private readonly Site _Site = new Site();
            public readonly Browser Admin;

            public Editor()
            {
                // The Notes plugin is written to the system database only when the plugin registry
                // does not hold it yet. Clearing the registry afterwards makes the next lookup
                // load it with the new row.
                if (!PluginManager.GetPluginContext().ContainsKey("Notes"))
                {
                    new ORMManager().Save(DBSource.SysDB, new SoftPlugins(0, 90, "COM", "Notes", "", "", typeof(CatalogFixtures.NotesPlugin).FullName, 0, "", "", "", "", "", "1.0.0.0", 0));
                    PluginManager.ClearRegistry();
                }
                // Links Notes to the catalogs in the fresh site database; the Site creates a new
                // database per fixture, so this row is saved every time.
                new ORMManager().Save(DBSource.Main, new CatalogPlugins(0, "Notes", "Notes", ""));
                // Counts outlives each test because it is static; it is cleared here so a count
                // left by an earlier test cannot refuse a delete or show in a tree.
                CatalogFixtures.NotesPlugin.Counts.Clear();
                // Sign-ups are limited to one a minute per e-mail address.
                string name = "catalogs" + (++_Users);
                Site.SignUp(name, "Admin");
                Admin = Site.SignIn(name);
            }

            /// <summary>
            /// Create, CreateNext or CreateChild with the window's posted fields.
            /// </summary>
            public string Add(string method, int catalogId, string name, string kind = "1")
            {
                // The field names end in "-12345", the window id passed as the last argument, so
                // the server can find the posted fields by that id. Only the name is URL-escaped:
                // "News & notes" goes as "News%20%26%20notes", which Row and Names decode again.
                string paras = "\"Name-12345\":\"" + Uri.EscapeDataString(name) + "\",\"IsHidden-12345\":\"0\",\"Url-12345\":\"" + name + ".aspx\"";
                // Only Create takes the kind argument before the window id; CreateNext and
                // CreateChild get the catalog id, the fields and the window id.
                return "Create" == method ? Admin.Call(Key, method, catalogId.ToString(), paras, kind, "12345")
                    : Admin.Call(Key, method, catalogId.ToString(), paras, "12345");
            }

            public CatalogSite Row(string name)
            {
                // Matches on the URL-decoded stored name, so it finds what Add escaped; List.Find
                // gives null when no row has that name, which the delete test relies on.
                return new ORMManager().FindAll<CatalogSite>(DBSource.Main).Find(c => name == System.Web.HttpUtility.UrlDecode(c.Name));
            }

            public TreeList<CatalogTreeNode> Tree(string pluginKey = "")
            {
                // Calls GetTree directly instead of through the dispatcher. With the empty key the
                // nodes carry no plugin counts; with "Notes" they carry that plugin's counts, as
                // the last test shows.
                return (TreeList<CatalogTreeNode>)new PluginManager(Key).ExcuteMethod("GetTree", pluginKey);
            }

            public void Dispose()
            {
                _Site.Dispose();
            }
        }

        private static string Names(TreeList<CatalogTreeNode> tree)
        {
            // Writes the tree as names with each node's children in brackets, recursing into
            // Childs: a root A with children A1 and A2 followed by a root B gives "A(A1,A2),B".
            return string.Join(",", tree.Select(n => System.Web.HttpUtility.UrlDecode(n.Value.Name) + (0 == n.Childs.Count ? "" : "(" + Names(n.Childs) + ")")));
        }

        [Fact]
        public void EditorPageShowsTheTreeOrTheFirstCreateLink()
        {
            using (Editor e = new Editor())
            {
                // With no catalog yet, the page offers the link that creates the first one, with
                // arguments "0,1".
                Assert.Contains("args=\"0,1\"", e.Admin.Call(Key, "GetCatalogEditor"));
                e.Add("Create", 0, "News & notes");
                string page = e.Admin.Call(Key, "GetCatalogEditor");
                Assert.Contains("News &amp; notes", page);
                // A browser that is not signed in does not get the tree in its page.
                Assert.DoesNotContain("News &amp; notes", new Browser().Call(Key, "GetCatalogEditor"));
            }
        }

        [Fact]
        public void CreateAddsSiblingsAndChildrenInTreeOrder()
        {
            using (Editor e = new Editor())
            {
                string win = e.Admin.Call(Key, "GetCreateWin", "0", "1");
                Assert.Contains("\"IsSuccess\":1", win);
                Assert.Contains("Name-", win);
                // A catalog id of 0 with Create adds a catalog at the top level.
                Assert.Contains("\"IsSuccess\":1", e.Add("Create", 0, "A"));
                int a = e.Row("A").Id;
                // Create given catalog A adds B beside A at the top level, not under it, as the
                // expected tree "A(...),B" shows.
                e.Add("Create", a, "B", "1");
                e.Add("CreateChild", a, "A1");
                e.Add("CreateChild", a, "A2");
                // CreateNext places A1b directly after A1, ahead of A2, even though A2 was added
                // earlier.
                e.Add("CreateNext", e.Row("A1").Id, "A1b");
                Assert.Equal(a, e.Row("A2").ParentId);
                Assert.Equal("A(A1,A1b,A2),B", Names(e.Tree()));
                // An empty name is refused.
                Assert.Contains("\"IsSuccess\":0", e.Add("Create", 0, ""));
            }
        }

        [Fact]
        public void ModifyChangesOnlyTheFormFieldsOfThatCatalog()
        {
            using (Editor e = new Editor())
            {
                e.Add("Create", 0, "A");
                e.Add("CreateChild", e.Row("A").Id, "B");
                CatalogSite b = e.Row("B");
                // The window's answer carries the name as a JSON string inside JSON, hence the
                // escaped quotes around B.
                Assert.Contains("\\\"B\\\"", e.Admin.Call(Key, "GetModifyWin", b.Id.ToString(), "0"));
                Assert.Contains("\"IsSuccess\":1", e.Add("Modify", b.Id, "B 2"));
                CatalogSite b2 = e.Row("B 2");
                // Modify keeps the row: its id and parent stay the same, and only the posted
                // fields change.
                Assert.Equal(b.Id, b2.Id);
                Assert.Equal(b.ParentId, b2.ParentId);
                Assert.Equal("A(B 2)", Names(e.Tree()));
            }
        }

        [Fact]
        public void MoveSwapsWithTheNeighbourButNotPastTheEnds()
        {
            using (Editor e = new Editor())
            {
                e.Add("Create", 0, "A");
                e.Add("CreateNext", e.Row("A").Id, "B");
                string b = e.Row("B").Id.ToString();
                // B is the last sibling, so the move with "2" is refused.
                Assert.Contains("\"IsSuccess\":0", e.Admin.Call(Key, "Move", b, "2"));
                // The move with "1" swaps B with A; repeating it is refused, because B is now
                // first.
                Assert.Contains("\"IsSuccess\":1", e.Admin.Call(Key, "Move", b, "1"));
                Assert.Equal("B,A", Names(e.Tree()));
                Assert.Contains("\"IsSuccess\":0", e.Admin.Call(Key, "Move", b, "1"));
            }
        }

        [Fact]
        public void DeleteIsRefusedWhileAPluginCountsItemsUnderTheCatalog()
        {
            using (Editor e = new Editor())
            {
                e.Add("Create", 0, "A");
                string a = e.Row("A").Id.ToString();
                // Notes reports two items under A, so the editor refuses the delete and names the
                // plugin in its answer.
                CatalogFixtures.NotesPlugin.Counts[int.Parse(a)] = 2;
                string refused = e.Admin.Call(Key, "Delete", a);
                Assert.Contains("\"IsSuccess\":0", refused);
                Assert.Contains("Notes", refused);
                Assert.NotNull(e.Row("A"));
                CatalogFixtures.NotesPlugin.Counts[int.Parse(a)] = 0;
                // With the count back at 0 the delete goes through, and the editor calls the
                // plugin's RemoveCount, which drops A's key from Counts.
                Assert.Contains("\"IsSuccess\":1", e.Admin.Call(Key, "Delete", a));
                Assert.Null(e.Row("A"));
                Assert.False(CatalogFixtures.NotesPlugin.Counts.ContainsKey(int.Parse(a)));
            }
        }

        [Fact]
        public void ResetCountRebuildsArticleAndProductCounts()
        {
            using (Editor e = new Editor())
            {
                e.Add("Create", 0, "A");
                e.Add("CreateNext", e.Row("A").Id, "B");
                int a = e.Row("A").Id, b = e.Row("B").Id;
                IORM orm = new ORMManager();
                // A stale count of 7 for A and an article under catalog 999, which is no catalog,
                // check that ResetCount rebuilds from the rows and does not add to old counts.
                orm.Save(DBSource.Main, new ArticleCount(0, a, 7));
                orm.Save(DBSource.Main, new Article { CatalogId = a, Title = "one", EditId = 1, EditName = "adam" });
                orm.Save(DBSource.Main, new Article { CatalogId = a, Title = "two", EditId = 1, EditName = "adam" });
                orm.Save(DBSource.Main, new Article { CatalogId = 999, Title = "lost", EditId = 1, EditName = "adam" });
                orm.Save(DBSource.Main, new Product { CatalogId = b, Title = "thing", CreateName = "adam", EditId = 1, EditName = "adam" });
                Assert.Contains("\"IsSuccess\":1", e.Admin.Call(Key, "ResetCount"));
                // Each catalog gets one article count and one product count row: A has its two
                // articles and B has none. There is no row for 999, and the 7 is replaced.
                Assert.Equal(new[] { a + ":2", b + ":0" }, orm.FindAll<ArticleCount>(DBSource.Main).Select(c => c.CatalogId + ":" + c.Count));
                Assert.Equal(new[] { a + ":0", b + ":1" }, orm.FindAll<ProductCount>(DBSource.Main).Select(c => c.CatalogId + ":" + c.Count));
            }
        }

        [Fact]
        public void OtherPartsReadTheTreeWithTheirCountsByKey()
        {
            using (Editor e = new Editor())
            {
                e.Add("Create", 0, "A");
                e.Add("CreateChild", e.Row("A").Id, "A1");
                long a = e.Row("A").Id, a1 = e.Row("A1").Id;
                PluginManager catalogs = new PluginManager(Key);
                // GetTreeNode, GetTreeChilds and GetCatalogList are the entry points other plugins
                // use, called here through PluginManager with the ids as longs.
                Assert.Equal(a1, ((TreeNode<CatalogTreeNode>)catalogs.ExcuteMethod("GetTreeNode", a1)).ID);
                Assert.Equal("A1", Names((TreeList<CatalogTreeNode>)catalogs.ExcuteMethod("GetTreeChilds", a)));
                Assert.Equal(2, ((List<CatalogSite>)catalogs.ExcuteMethod("GetCatalogList")).Count);
                CatalogFixtures.NotesPlugin.Counts[(int)a1] = 3;
                // The first read for "Notes" takes the count 3 from the plugin.
                Assert.Equal(3, e.Tree("Notes")[0].Childs[0].Value.Count);
                CatalogFixtures.NotesPlugin.Counts[(int)a1] = 4;
                // The tree for "Notes" is cached, so the new count 4 shows only after
                // ClearTree("Notes").
                Assert.Equal(3, e.Tree("Notes")[0].Childs[0].Value.Count);
                catalogs.ExcuteMethodNone("ClearTree", "Notes");
                Assert.Equal(4, e.Tree("Notes")[0].Childs[0].Value.Count);
                // The tree without a plugin key still shows 0 for the same node.
                Assert.Equal(0, e.Tree()[0].Childs[0].Value.Count);
            }
        }
    }
}

namespace Any.Tests.CatalogFixtures
{
    /// <summary>
    /// A catalog plugin whose items per catalog are set by the test.
    /// </summary>
    public class NotesPlugin : IPlugin
    {
        /// <summary>
        /// Static so that the instance the plugin manager creates and the test read and write the
        /// same counts.
        /// </summary>
        public static readonly Dictionary<int, int> Counts = new Dictionary<int, int>();
        public string Name { get { return "Notes"; } }
        public void Install() { }
        public void Uninstall() { }
        public void Update(string version) { }
        /// <summary>
        /// A catalog with no entry counts as 0 items.
        /// </summary>
        public int FindCount(int catalogId) { int n; return Counts.TryGetValue(catalogId, out n) ? n : 0; }
        /// <summary>
        /// SaveCount starts a catalog at 0 items; RemoveCount drops its entry altogether.
        /// </summary>
        public void SaveCount(int catalogId) { Counts[catalogId] = 0; }
        public void RemoveCount(int catalogId) { Counts.Remove(catalogId); }
    }
}
