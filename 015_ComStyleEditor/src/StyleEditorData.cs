using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Any.Helper;

namespace Com_StyleEditor
{
    /// <summary>
    /// The rules of the site's style sheets as rows. The main sheet (the "database" the callers
    /// name) lies in the style folder beside the other sheets; a catalog is the name of a sheet
    /// there (file name without ".css"), and an empty catalog is the main sheet. A row is one rule:
    /// StyleName (its selector; a class's without the '.', "box" for ".box", as the editor names
    /// styles and builds "a.box", "a:hover.box" from them), PageFileEntity (the same, for the grid's path), PageFileNo (its
    /// place in the sheet, from 1), PageFileSize (the length of its body) and PageFileModifyTime
    /// (when the sheet was written). Rows are kept per sheet until the cache is cleared or a sheet
    /// is written with a refresh.
    /// </summary>
    public class StyleEditorData
    {
        private static readonly Dictionary<string, List<string[]>> _Cache = new Dictionary<string, List<string[]>>(StringComparer.OrdinalIgnoreCase);

        private static readonly Regex _Rule = new Regex(@"([^{}]+)\{([^{}]*)\}", RegexOptions.Singleline);

        /// <summary>
        /// Makes the main sheet if it is missing; the rows of the catalog.
        /// </summary>
        public List<string[]> InitStyleEditor(string dataBaseAlisaName, string catalogPath)
        {
            if (!IOHelper.IsFileExist(dataBaseAlisaName))
            {
                IOHelper.FileUpdateText(dataBaseAlisaName, string.Empty, true);
            }
            return GetRows(GetSheetPath(dataBaseAlisaName, catalogPath));
        }

        /// <summary>
        /// One page (pageIndex from 0) of the catalog's styles whose name holds the search text,
        /// ordered by the named column; rows gets the count of all that match.
        /// </summary>
        public DataSet GetStyle(string dataBaseAlisaName, string catalogPath, int pageIndex, int pageSize, string sortKey, bool isAsc, string where, ref int rows)
        {
            string path = GetSheetPath(dataBaseAlisaName, catalogPath);
            IEnumerable<string[]> found = GetRows(path).Where(r => string.IsNullOrEmpty(where) || -1 != r[0].IndexOf(where, StringComparison.OrdinalIgnoreCase));
            if ("StyleName" == sortKey)
            {
                found = found.OrderBy(r => r[0], StringComparer.OrdinalIgnoreCase);
            }
            else if ("PageFileSize" == sortKey)
            {
                found = found.OrderBy(r => r[1].Length);
            }
            List<string[]> list = found.ToList();
            if (!isAsc && !string.IsNullOrEmpty(sortKey))
            {
                list.Reverse();
            }
            rows = list.Count;

            DataTable table = new DataTable();
            table.Columns.Add("StyleName");
            table.Columns.Add("PageFileEntity");
            table.Columns.Add("PageFileNo");
            table.Columns.Add("PageFileSize");
            table.Columns.Add("PageFileModifyTime");
            string time = File.GetLastWriteTime(IOHelper.GetAbsolutePath(path)).ToString("yyyy-MM-dd HH:mm:ss");
            foreach (string[] row in list.Skip(pageIndex * pageSize).Take(pageSize))
            {
                table.Rows.Add(row[0], row[0], row[2], row[1].Length, time);
            }
            DataSet set = new DataSet();
            set.Tables.Add(table);
            return set;
        }

        /// <summary>
        /// The name of the style with the number or name given, or empty.
        /// </summary>
        public string GetStyleValue(string dataBaseAlisaName, string catalogPath, string id)
        {
            string[] row = FindRow(GetSheetPath(dataBaseAlisaName, catalogPath), id);
            return null == row ? string.Empty : row[0];
        }

        /// <summary>
        /// The body of the style with the name given, or empty.
        /// </summary>
        public string GetStyleValueNew(string dataBaseAlisaName, string catalogPath, string styleName)
        {
            string[] row = FindRow(GetSheetPath(dataBaseAlisaName, catalogPath), styleName);
            return null == row ? string.Empty : row[1];
        }

        /// <summary>
        /// The catalogs: the names of the sheets in the style folder.
        /// </summary>
        public static List<string> GetStyleName()
        {
            string folder = IOHelper.GetAbsolutePath(Path.GetDirectoryName(Const.DataBaseAlisaName));
            List<string> names = new List<string>();
            if (Directory.Exists(folder))
            {
                names.AddRange(Directory.GetFiles(folder, "*.css").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n, StringComparer.OrdinalIgnoreCase));
            }
            return names;
        }

        /// <summary>
        /// Drops the rows kept of every sheet.
        /// </summary>
        public void ClearFromCache(string dataBaseAlisaName)
        {
            lock (_Cache)
            {
                _Cache.Clear();
            }
        }

        /// <summary>
        /// The sheet of a catalog: the main sheet for an empty one, else the catalog's file in the
        /// main sheet's folder.
        /// </summary>
        internal static string GetSheetPath(string dataBaseAlisaName, string catalogPath)
        {
            if (string.IsNullOrEmpty(catalogPath))
            {
                return dataBaseAlisaName;
            }
            string name = catalogPath.EndsWith(".css", StringComparison.OrdinalIgnoreCase) ? catalogPath : catalogPath + ".css";
            return Path.GetDirectoryName(dataBaseAlisaName).Replace('\\', '/') + "/" + name;
        }

        /// <summary>
        /// The rule with the number or style name (case aside), or null.
        /// </summary>
        internal static string[] FindRow(string path, string id)
        {
            string key = (id ?? string.Empty).Trim();
            return GetRows(path).FirstOrDefault(r => r[2] == key || string.Equals(r[0], key, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The sheet's rules as [style name, body, number], comments left out.
        /// </summary>
        internal static List<string[]> GetRows(string path)
        {
            string file = IOHelper.GetAbsolutePath(path);
            lock (_Cache)
            {
                List<string[]> rows;
                if (!_Cache.TryGetValue(file, out rows))
                {
                    rows = new List<string[]>();
                    string text = Regex.Replace(IOHelper.GetFileText(path), @"/\*.*?\*/", string.Empty, RegexOptions.Singleline);
                    foreach (Match m in _Rule.Matches(text))
                    {
                        string selector = Regex.Replace(m.Groups[1].Value.Trim(), @"\s+", " ");
                        rows.Add(new string[] { selector.StartsWith(".") ? selector.Substring(1) : selector, m.Groups[2].Value.Trim(), (rows.Count + 1).ToString() });
                    }
                    _Cache[file] = rows;
                }
                return rows;
            }
        }
    }
}
