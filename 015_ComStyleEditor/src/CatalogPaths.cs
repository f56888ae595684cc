using System.Collections.Generic;
using Any;
using Any.Arithmetic.Tree;

namespace Com_StyleEditor
{
    /// <summary>
    /// A catalog path as the page sends it, in the editor's tree's form: '\' separators.
    /// </summary>
    internal static class CatalogHelper
    {
        public static string GetSplitterPath(string catalogPath)
        {
            return (catalogPath ?? string.Empty).Replace('/', '\\');
        }
    }

    /// <summary>
    /// The folder part of a path ('/' separators): a last part that names a file (has an
    /// extension) is dropped, e.g. "class/a.css" gives "class".
    /// </summary>
    internal static class PathHelper
    {
        public static string GetPathEnd(string catalogPath)
        {
            string path = (catalogPath ?? string.Empty).Replace('\\', '/').TrimEnd('/');
            int slash = path.LastIndexOf('/');
            return -1 == path.IndexOf('.', slash + 1) ? path : path.Substring(0, slash + 1);
        }
    }

    internal static class PathFinder
    {
        /// <summary>
        /// The folder of a catalog path, as PathHelper.GetPathEnd gives it.
        /// </summary>
        public static string FinderPath(string catalogPath)
        {
            return PathHelper.GetPathEnd(catalogPath);
        }
    }

    /// <summary>
    /// The editor's tree of catalogs: one node per style sheet, its count the sheet's rules.
    /// </summary>
    public class CatalogTreeNodeManager
    {
        /// <summary>
        /// The tree below the node named by the path; an empty path gives the whole tree.
        /// </summary>
        public TreeList<CatalogTreeNode> GetCatalogTree(string catalogPath)
        {
            List<CatalogTreeNode> nodes = new List<CatalogTreeNode>();
            List<string> names = StyleEditorData.GetStyleName();
            for (int i = 0; i < names.Count; i++)
            {
                int count = StyleEditorData.GetRows(StyleEditorData.GetSheetPath(Const.DataBaseAlisaName, names[i])).Count;
                nodes.Add(new CatalogTreeNode(i + 1, names[i], 0, i, string.Empty, string.Empty, count, 0));
            }
            TreeList<CatalogTreeNode> tree = TreeList<CatalogTreeNode>.Build(nodes);
            if (string.IsNullOrEmpty(catalogPath))
            {
                return tree;
            }
            TreeNode<CatalogTreeNode> node = tree.Find(n => GetName(n.Value.Name).ToUpper() == GetName(catalogPath).ToUpper());
            return null == node ? new TreeList<CatalogTreeNode>() : node.Childs;
        }

        /// <summary>
        /// A node's own name: the last part of its path.
        /// </summary>
        public static string GetName(string name)
        {
            string path = (name ?? string.Empty).Replace('\\', '/').TrimEnd('/');
            return path.Substring(path.LastIndexOf('/') + 1);
        }
    }
}
