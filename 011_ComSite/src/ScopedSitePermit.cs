using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using Any.Core;
using Any.Engine;
using Any.Helper;
using Any.Model;
using ORM = Any.Core.ORM;

namespace Com_Site
{
    /// <summary>
    /// A page is the file /{path}/{name}/{name}.html under the site root. Its title, meta texts and
    /// style bindings sit in tags marked data-site="…" (the value in the attribute after it), its own
    /// body background in the skin_ attribute of the divContent-tag element. The site-wide styles are
    /// blocks "node:property_document"NAME{key:"value";…} in Style/Default.css. Values are stored
    /// HTML-encoded, so that no quote or brace of theirs breaks a tag or a block.
    /// </summary>
    sealed partial class ScopedSitePermit
    {
        private const string StylePath = "Style/Default.css";
        private const string StyleMarker = "\"node:property_document\"";
        private const string HeadSkin = "@divhead-skin-default";
        private const string FootSkin = "@divfoot-skin-default";
        private const string FullWidth = "div-tag";
        private const string CustomWidth = "div-custom";

        private const string PageTemplate = @"<!DOCTYPE html>
<html>
<head>
<meta charset=""utf-8"" />
<title>{0}</title>
<meta name=""description"" data-site=""meta description"" content=""{1}"" />
<meta name=""keywords"" data-site=""meta keywords"" content=""{2}"" />
<link href=""{3}"" rel=""stylesheet"" type=""text/css"" />
</head>
<body>
<div id=""divHead"" class=""divhead-tag"" data-site=""style:head bind"" data-value=""" + HeadSkin + @"""></div>
<div id=""divContent"" class=""divContent-tag"" data-site=""style:div bind"" data-value="""" skin_=''>
<div id=""div"" class=""div-tag"" data-site=""div width"" data-value=""" + FullWidth + @"""></div>
</div>
<div id=""divFoot"" class=""divfoot-tag"" data-site=""style:foot bind"" data-value=""" + FootSkin + @"""></div>
</body>
</html>
";

        private const string StyleTemplate = "/* Site page styles, one block each, as the site manager keeps them.\n"
            + StyleMarker + "pageWidth{full:\"1000\";}\n"
            + StyleMarker + "div-tag{offset:\"0\";pageBg:\"\";outer:\"\";style:head:\"\";}\n"
            + StyleMarker + "divContent-tag{pageBg:\"\";outer:\"\";style:head:\"\";}\n"
            + StyleMarker + HeadSkin + "{pageBg:\"\";outer:\"\";style:head:\"\";}\n"
            + StyleMarker + FootSkin + "{pageBg:\"\";outer:\"\";style:head:\"\";}\n"
            + StyleMarker + "\n*/\n";

        /// <summary>
        /// The names of the table's columns.
        /// </summary>
        public static List<string> GetColumnNames(DataSet theCat)
        {
            List<string> names = new List<string>();
            foreach (DataColumn column in theCat.Tables[0].Columns)
            {
                names.Add(column.ColumnName);
            }
            return names;
        }

        /// <summary>
        /// Every page in the folder (see the paged form).
        /// </summary>
        public DataSet GetPaging(string path, string sortKey, bool isAsc, string where)
        {
            int totalCount = 0;
            return GetPaging(path, 0, int.MaxValue, sortKey, isAsc, where, ref totalCount);
        }

        /// <summary>
        /// One page (pageIndex from 0) of the pages in the folder whose file name or title holds the
        /// text where, sorted by the column sortKey (else by name). The columns: id (place in the
        /// whole list, from 1), catalog_id (the catalog whose address is the page, else 0), name
        /// ("x.html"), ftype, htmlText (the title) and updatetime. totalCount gets the number of
        /// pages found.
        /// </summary>
        public DataSet GetPaging(string path, int pageIndex, int pageSize, string sortKey, bool isAsc, string where, ref int totalCount)
        {
            DataTable table = new DataTable("Pages");
            table.Columns.Add("id", typeof(int));
            table.Columns.Add("catalog_id", typeof(int));
            table.Columns.Add("name", typeof(string));
            table.Columns.Add("ftype", typeof(string));
            table.Columns.Add("htmlText", typeof(string));
            table.Columns.Add("updatetime", typeof(string));

            string folder = IOHelper.GetAbsolutePath(IOHelper.GetCorrectPath(path, true));
            if (IsInnerFolder(path) && Directory.Exists(folder))
            {
                Dictionary<string, int> catalogs = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
                foreach (CatalogSite catalog in new ORMManager().FindAll<CatalogSite>(DBSource.And_ISE))
                {
                    string page = (catalog.Url ?? string.Empty).Split('|')[0].Split('?')[0];
                    if (!string.IsNullOrEmpty(page) && !catalogs.ContainsKey(page))
                    {
                        catalogs.Add(page, catalog.Id);
                    }
                }
                string text = (where ?? string.Empty).Trim();
                foreach (string dir in Directory.GetDirectories(folder))
                {
                    string name = Path.GetFileName(dir) + ".html";
                    string file = Path.Combine(dir, name);
                    if (!File.Exists(file))
                    {
                        continue;
                    }
                    Match title = Regex.Match(File.ReadAllText(file), @"<title>([^<]*)", RegexOptions.IgnoreCase);
                    string htmlText = HttpUtility.HtmlDecode(title.Groups[1].Value);
                    if (0 != text.Length && -1 == name.IndexOf(text, StringComparison.OrdinalIgnoreCase) && -1 == htmlText.IndexOf(text, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    int catalogId;
                    catalogs.TryGetValue(name, out catalogId);
                    table.Rows.Add(0, catalogId, name, IOHelper.GetFileExtName(name), htmlText, File.GetLastWriteTime(file).ToString("yyyy-MM-dd HH:mm:ss"));
                }
            }

            string sort = (null != sortKey && table.Columns.Contains(sortKey)) ? table.Columns[sortKey].ColumnName : "name";
            table.DefaultView.Sort = string.Format("{0} {1}, name ASC", sort, isAsc ? "ASC" : "DESC");
            DataTable sorted = table.DefaultView.ToTable();
            totalCount = sorted.Rows.Count;

            DataTable result = sorted.Clone();
            long first = Math.Max(0, (long)pageIndex * pageSize);
            for (int i = 0; i < sorted.Rows.Count; i++)
            {
                sorted.Rows[i]["id"] = i + 1;
                if (first <= i && i < first + pageSize)
                {
                    result.ImportRow(sorted.Rows[i]);
                }
            }
            DataSet set = new DataSet();
            set.Tables.Add(result);
            return set;
        }

        /// <summary>
        /// Makes the page file (and Style/Default.css while there is none); false when the name is
        /// not a page name or the page is there already.
        /// </summary>
        public bool GetPitchOn(string path, string pageName, string pageTitle, string pageDescription, string pageKeywords)
        {
            string file = GetPagePath(path, pageName);
            if (null == file || IOHelper.IsFileExist(file))
            {
                return false;
            }
            IOHelper.FileUpdateText(file, string.Format(PageTemplate, Encode(pageTitle), Encode(pageDescription), Encode(pageKeywords),
                IOHelper.GetRelativeRootPath(StylePath)), false);
            if (!IOHelper.IsFileExist(StylePath))
            {
                IOHelper.FileUpdateText(StylePath, StyleTemplate, false);
            }
            return true;
        }

        /// <summary>
        /// Copies the page to the page copyName (a trailing ".html" left off) with the new title and
        /// meta texts; false when the page is missing or the copy is there already.
        /// </summary>
        public bool GetPitchOn(string path, string pageName, string copyName, string pageTitle, string pageDescription, string pageKeywords)
        {
            string source = GetPagePath(path, pageName);
            string target = GetPagePath(path, copyName);
            if (null == source || null == target || !IOHelper.IsFileExist(source) || IOHelper.IsFileExist(target))
            {
                return false;
            }
            string html = SetMeta(IOHelper.GetFileText(source), pageDescription, pageKeywords);
            IOHelper.FileUpdateText(target, SetTitle(html, pageTitle), false);
            return true;
        }

        /// <summary>
        /// Saves the page's title, meta texts, width model (styleOuter) and content style binding
        /// (styleInner), and the site-wide width and content background (colour, outer or inner
        /// background, inner background position).
        /// </summary>
        public bool GetData(string path, string pageName, string pageTitle, string pageWidth, string styleOuter, string styleInner, string pageBg, string pageBgPos, string pageBgRepeat, string pageDescription, string pageKeywords)
        {
            string file = GetPagePath(path, pageName);
            if (null == file || !IOHelper.IsFileExist(file))
            {
                return false;
            }
            string html = SetMeta(SetTitle(IOHelper.GetFileText(file), pageTitle), pageDescription, pageKeywords);
            html = SetSite(SetSite(html, "div width", styleOuter), "style:div bind", styleInner);
            IOHelper.FileUpdateText(file, html, false);
            string css = SetStyle(ReadStyle(), "pageWidth", "full", pageWidth);
            SaveStyle(SetStyle(css, "divContent-tag", "pageBg", pageBg, "outer", pageBgPos, "style:head", pageBgRepeat));
            return true;
        }

        /// <summary>
        /// Saves the page's description and keywords.
        /// </summary>
        public bool SetKeywords(string path, string pageName, string pageDescription, string pageKeywords)
        {
            string file = GetPagePath(path, pageName);
            if (null == file || !IOHelper.IsFileExist(file))
            {
                return false;
            }
            IOHelper.FileUpdateText(file, SetMeta(IOHelper.GetFileText(file), pageDescription, pageKeywords), false);
            return true;
        }

        /// <summary>
        /// Binds the page's head to the style styleBind (empty: the default head style) and saves
        /// that style's background.
        /// </summary>
        public bool SetMaxHeadBg(string path, string pageName, string styleBind, string pageBg, string pageBgPos, string pageBgRepeat)
        {
            return SetSkin(path, pageName, "style:head bind", string.IsNullOrEmpty(styleBind) ? HeadSkin : styleBind, pageBg, pageBgPos, pageBgRepeat);
        }

        /// <summary>
        /// Binds the page's foot to the style styleBind (empty: the default foot style) and saves
        /// that style's background.
        /// </summary>
        public bool SetMaxFootBg(string path, string pageName, string styleBind, string pageBg, string pageBgPos, string pageBgRepeat)
        {
            return SetSkin(path, pageName, "style:foot bind", string.IsNullOrEmpty(styleBind) ? FootSkin : styleBind, pageBg, pageBgPos, pageBgRepeat);
        }

        /// <summary>
        /// The content background: with styleBind "custom" the page's own, else the page drops its
        /// own and the site-wide one is saved.
        /// </summary>
        public bool SetBodyBg(string path, string pageName, string styleBind, string pageBg, string pageBgPos, string pageBgRepeat)
        {
            string file = GetPagePath(path, pageName);
            if (null == file || !IOHelper.IsFileExist(file))
            {
                return false;
            }
            string skin = string.Empty;
            if ("custom" == styleBind)
            {
                skin = string.Format("pageBg:\"{0}\";outer:\"{1}\";style:head:\"{2}\";", Encode(pageBg), Encode(pageBgPos), Encode(pageBgRepeat));
            }
            else
            {
                SaveStyle(SetStyle(ReadStyle(), "divContent-tag", "pageBg", pageBg, "outer", pageBgPos, "style:head", pageBgRepeat));
            }
            string html = new Regex("skin_='[^']*'").Replace(IOHelper.GetFileText(file), m => "skin_='" + skin + "'", 1);
            IOHelper.FileUpdateText(file, html, false);
            return true;
        }

        /// <summary>
        /// Saves the site-wide background of the content's inner area.
        /// </summary>
        public bool SetDivBg(string path, string pageName, string pageBg, string pageBgPos, string pageBgRepeat)
        {
            string file = GetPagePath(path, pageName);
            if (null == file || !IOHelper.IsFileExist(file))
            {
                return false;
            }
            SaveStyle(SetStyle(ReadStyle(), "div-tag", "pageBg", pageBg, "outer", pageBgPos, "style:head", pageBgRepeat));
            return true;
        }

        /// <summary>
        /// Saves the site-wide width and offset, and whether the page is full width (pagePos "full")
        /// or of that width.
        /// </summary>
        public bool SetDivWidth(string path, string pageName, string divWidth, string divMargin, string pagePos)
        {
            string file = GetPagePath(path, pageName);
            if (null == file || !IOHelper.IsFileExist(file))
            {
                return false;
            }
            IOHelper.FileUpdateText(file, SetSite(IOHelper.GetFileText(file), "div width", "full" == pagePos ? FullWidth : CustomWidth), false);
            SaveStyle(SetStyle(SetStyle(ReadStyle(), "pageWidth", "full", divWidth), "div-tag", "offset", divMargin));
            return true;
        }

        /// <summary>
        /// Makes the page the address of the catalogs pageBind names (ids, separated by ',');
        /// false when the page is missing, an id is not a number or no catalog has it.
        /// </summary>
        public bool SetBind(string path, string pageName, string pageBind)
        {
            string file = GetPagePath(path, pageName);
            if (null == file || !IOHelper.IsFileExist(file))
            {
                return false;
            }
            List<int> ids = new List<int>();
            foreach (string id in (pageBind ?? string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int catalogId;
                if (!int.TryParse(id.Trim(), out catalogId))
                {
                    return false;
                }
                ids.Add(catalogId);
            }
            IORM orm = new ORMManager();
            string url = Path.GetFileName(file) + "|blue";
            int count = 0;
            foreach (int id in ids)
            {
                count += orm.UpdateBy<CatalogSite>(DBSource.And_ISE, ORM.Expression.SetEqual("url", url), ORM.Expression.WhereKeyEqual(id));
            }
            // The catalog plugin keeps its trees and the navigation its catalogs; they hold the old addresses.
            new PluginManager("Com_CatalogEditor").ExcuteMethod("ClearTree", string.Empty);
            new PluginManager("Mod_Common").ExcuteMethodNone("CacheClear", null);
            return 0 != ids.Count && ids.Count == count;
        }

        /// <summary>
        /// Deletes the pages (names with or without ".html"), and each page's folder once it is
        /// empty; false when there are none or one of them is missing.
        /// </summary>
        public bool DeleteData(string path, List<string> ids)
        {
            bool isAll = null != ids && 0 != ids.Count;
            foreach (string id in ids ?? new List<string>())
            {
                string file = GetPagePath(path, id);
                if (null == file || !IOHelper.IsFileExist(file))
                {
                    isAll = false;
                    continue;
                }
                IOHelper.FileDelete(file);
                string folder = Path.GetDirectoryName(IOHelper.GetAbsolutePath(file));
                if (0 == Directory.GetFileSystemEntries(folder).Length)
                {
                    Directory.Delete(folder);
                }
            }
            return isAll;
        }

        /// <summary>
        /// The page file of the name (a trailing ".html" left off) in the folder, or null when the
        /// name is no page name (ASCII letters, digits, '_', '-' and inner dots, up to 32) or the
        /// folder leaves the site.
        /// </summary>
        private static string GetPagePath(string path, string pageName)
        {
            string name = Regex.Replace(pageName ?? string.Empty, @"\.html$", string.Empty, RegexOptions.IgnoreCase);
            if (!Regex.IsMatch(name, @"^[A-Za-z0-9_\-][A-Za-z0-9_.\-]{0,31}$") || !IsInnerFolder(path))
            {
                return null;
            }
            return IOHelper.GetCorrectPath(string.Format("/{0}/{1}/{1}.html", path, name), false);
        }

        private static bool IsInnerFolder(string path)
        {
            foreach (string segment in (path ?? string.Empty).Split('/', '\\'))
            {
                if (".." == segment.Trim() || -1 != segment.IndexOf(':'))
                {
                    return false;
                }
            }
            return true;
        }

        private static string Encode(string value)
        {
            return HttpUtility.HtmlEncode(value ?? string.Empty).Replace("'", "&#39;").Replace("{", "&#123;").Replace("}", "&#125;");
        }

        private static string SetTitle(string html, string pageTitle)
        {
            return new Regex("(<title>)[^<]*(</title>)", RegexOptions.IgnoreCase).Replace(html, m => m.Groups[1].Value + Encode(pageTitle) + m.Groups[2].Value, 1);
        }

        private static string SetMeta(string html, string pageDescription, string pageKeywords)
        {
            return SetSite(SetSite(html, "meta description", pageDescription), "meta keywords", pageKeywords);
        }

        /// <summary>
        /// The page with the value of the tag marked data-site="key" set.
        /// </summary>
        private static string SetSite(string html, string key, string value)
        {
            Regex site = new Regex("(data-site=\"" + Regex.Escape(key) + "\"\\s+[\\w-]+=\")[^\"]*\"");
            return site.Replace(html, m => m.Groups[1].Value + Encode(value) + "\"", 1);
        }

        /// <summary>
        /// Binds the page's part (data-site key) to the style and saves the style's background; false
        /// when the page is missing or the style name is no name (ASCII letters, digits, '@', '_', '-').
        /// </summary>
        private bool SetSkin(string path, string pageName, string key, string styleName, string pageBg, string pageBgPos, string pageBgRepeat)
        {
            string file = GetPagePath(path, pageName);
            if (null == file || !IOHelper.IsFileExist(file) || !Regex.IsMatch(styleName, @"^[A-Za-z0-9@_\-]{1,50}$"))
            {
                return false;
            }
            IOHelper.FileUpdateText(file, SetSite(IOHelper.GetFileText(file), key, styleName), false);
            SaveStyle(SetStyle(ReadStyle(), styleName, "pageBg", pageBg, "outer", pageBgPos, "style:head", pageBgRepeat));
            return true;
        }

        private static string ReadStyle()
        {
            return IOHelper.IsFileExist(StylePath) ? IOHelper.GetFileText(StylePath) : StyleTemplate;
        }

        private static void SaveStyle(string css)
        {
            IOHelper.FileUpdateText(StylePath, css, false);
        }

        /// <summary>
        /// The style text with the keys of the named block set (pairs: key, value); a missing block
        /// is added before the closing marker.
        /// </summary>
        private static string SetStyle(string css, string name, params string[] pairs)
        {
            Match block = new Regex(Regex.Escape(StyleMarker + name) + @"\{([^}]*)\}").Match(css);
            string body = block.Success ? block.Groups[1].Value : string.Empty;
            for (int i = 0; i + 1 < pairs.Length; i += 2)
            {
                string item = string.Format("{0}:\"{1}\";", pairs[i], Encode(pairs[i + 1]));
                Regex key = new Regex("(?<=^|;)" + Regex.Escape(pairs[i]) + ":\"[^\"]*\";");
                body = key.IsMatch(body) ? key.Replace(body, m => item, 1) : body + item;
            }
            string text = StyleMarker + name + "{" + body + "}";
            if (block.Success)
            {
                return css.Substring(0, block.Index) + text + css.Substring(block.Index + block.Length);
            }
            int end = css.LastIndexOf(StyleMarker);
            return -1 == end ? css + text + "\n" + StyleMarker + "\n" : css.Insert(end, text + "\n");
        }
    }
}
