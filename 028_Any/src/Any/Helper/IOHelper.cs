using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace Any.Helper
{
    /// <summary>
    /// Files and folders of the site. A path such as "/UserData/x", "~/x" or "x" is relative to the
    /// site root: GlobalContext.SysRootPath when set, else the application's folder, else the
    /// current folder. URLs are built from GlobalContext.SysRelativeUrl ("/" when unset).
    /// </summary>
    public static class IOHelper
    {
        /// <summary>
        /// The site root as a folder path ending with a separator.
        /// </summary>
        public static string GetRootPath()
        {
            string root = new GlobalContext().SysRootPath;
            if (string.IsNullOrEmpty(root))
            {
                root = HttpRuntime.AppDomainAppPath;
            }
            if (string.IsNullOrEmpty(root))
            {
                root = Environment.CurrentDirectory;
            }
            root = root.Replace('\\', '/');
            return root.EndsWith("/") ? root : root + "/";
        }

        /// <summary>
        /// The file system path of a path relative to the site root; a path already under the root,
        /// or one with a drive, is returned as it is (with '/' separators).
        /// </summary>
        public static string GetAbsolutePath(string filePath)
        {
            string root = GetRootPath();
            string path = (filePath ?? string.Empty).Trim().Replace('\\', '/');
            if (path.StartsWith(root, StringComparison.OrdinalIgnoreCase) || (1 < path.Length && ':' == path[1]))
            {
                return path;
            }
            return root + TrimHead(path);
        }

        /// <summary>
        /// The URL of a path relative to the site root, e.g. "core/x.css" gives "/core/x.css" on a
        /// site at "/" and "/app/core/x.css" on a site at "/app/".
        /// </summary>
        public static string GetRelativeRootPath(string pathResource)
        {
            string url = new GlobalContext().SysRelativeUrl;
            url = string.IsNullOrEmpty(url) ? "/" : url.Replace('\\', '/');
            url = url.EndsWith("/") ? url : url + "/";
            return url + TrimHead((pathResource ?? string.Empty).Replace('\\', '/'));
        }

        /// <summary>
        /// A path relative to the root in one form: '/' separators, no doubled separators, no
        /// leading "/" or "~/"; a folder gets a trailing '/'.
        /// </summary>
        public static string GetCorrectPath(string key, bool isFolder)
        {
            string path = (key ?? string.Empty).Trim().Replace('\\', '/');
            while (-1 != path.IndexOf("//"))
            {
                path = path.Replace("//", "/");
            }
            path = TrimHead(path);
            if (isFolder && 0 < path.Length && !path.EndsWith("/"))
            {
                path += "/";
            }
            return path;
        }

        /// <summary>
        /// The URL of a file: URLs (from the root or with a scheme) stay as they are, a path under
        /// the root folder or relative to it becomes a URL from the site root.
        /// </summary>
        public static string GetUrlPath(string tmpVirImgPath)
        {
            string path = (tmpVirImgPath ?? string.Empty).Replace('\\', '/');
            string root = GetRootPath();
            if (path.StartsWith(root, StringComparison.OrdinalIgnoreCase))
            {
                return GetRelativeRootPath(path.Substring(root.Length));
            }
            if (path.StartsWith("/") || -1 != path.IndexOf("://"))
            {
                return path;
            }
            return GetRelativeRootPath(path);
        }

        /// <summary>
        /// The full URL of a file (see GetUrlPath).
        /// </summary>
        public static string GetFileFullName(string pageName)
        {
            return GetUrlPath(pageName);
        }

        /// <summary>
        /// The extension without its dot ("jpg"), or empty; a query string is ignored.
        /// </summary>
        public static string GetFileExtName(string path)
        {
            string name = (path ?? string.Empty).Split('?', '#')[0].Replace('\\', '/');
            name = name.Substring(name.LastIndexOf('/') + 1);
            int dot = name.LastIndexOf('.');
            return -1 == dot ? string.Empty : name.Substring(dot + 1);
        }

        /// <summary>
        /// Whether the extension is one of the types, given as a list separated by '|', ',', ';' or
        /// spaces (case and leading dots do not count).
        /// </summary>
        public static bool IsTheType(string pageExt, string types)
        {
            return IsTheType(pageExt, (types ?? string.Empty).Split(new char[] { '|', ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// Whether the extension is one of the types (case and leading dots do not count).
        /// </summary>
        public static bool IsTheType(string pageExt, IEnumerable<string> types)
        {
            string ext = (pageExt ?? string.Empty).TrimStart('.');
            foreach (string type in types ?? new string[0])
            {
                if (string.Equals(ext, (type ?? string.Empty).Trim().TrimStart('*').TrimStart('.'), StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsFileExist(string page)
        {
            return File.Exists(GetAbsolutePath(page));
        }

        public static bool IsFolderExist(string path)
        {
            return Directory.Exists(GetAbsolutePath(path));
        }

        /// <summary>
        /// The text of a file (UTF-8), or empty when the file is missing.
        /// </summary>
        public static string GetFileText(string xmlpath)
        {
            string path = GetAbsolutePath(xmlpath);
            return File.Exists(path) ? File.ReadAllText(path, Encoding.UTF8) : string.Empty;
        }

        /// <summary>
        /// Writes the text to the file (UTF-8), creating its folder. Nothing here caches file text,
        /// so isRefreshDom changes nothing: every write goes to the disk at once.
        /// </summary>
        public static void FileUpdateText(string filePath, string xmltext, bool isRefreshDom)
        {
            string path = GetAbsolutePath(filePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, xmltext ?? string.Empty, new UTF8Encoding(false));
        }

        /// <summary>
        /// Writes the bytes given as base64 to the file, replacing it.
        /// </summary>
        public static void CreateFileFromStringBase64(string filePath, string base64)
        {
            string path = GetAbsolutePath(filePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, Convert.FromBase64String(base64));
        }

        /// <summary>
        /// Copies a file over the target, creating the target's folder.
        /// </summary>
        public static void FileCopy(string source, string target)
        {
            string path = GetAbsolutePath(target);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.Copy(GetAbsolutePath(source), path, true);
        }

        public static void FileDelete(string path)
        {
            string file = GetAbsolutePath(path);
            if (File.Exists(file))
            {
                File.Delete(file);
            }
        }

        public static void DirectoryCreate(string dir)
        {
            Directory.CreateDirectory(GetAbsolutePath(dir));
        }

        /// <summary>
        /// Deletes the folder with everything in it, if it is there.
        /// </summary>
        public static void DirectoryDelete(string dir)
        {
            string path = GetAbsolutePath(dir);
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
        }

        /// <summary>
        /// The MD5 of the file's bytes as upper-case hex.
        /// </summary>
        public static string GetFileSignature(string filePath)
        {
            using (MD5 md5 = MD5.Create())
            using (FileStream stream = File.OpenRead(GetAbsolutePath(filePath)))
            {
                return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty);
            }
        }

        /// <summary>
        /// The root-relative paths of the .aspx files in the folder and below it, sorted.
        /// </summary>
        public static List<string> GetAspxFromTheDirectory(string folder)
        {
            List<string> pages = new List<string>();
            foreach (DataRow row in ExecuteQuery(folder, new List<string> { "*.aspx" }, null, null).Tables[0].Rows)
            {
                pages.Add((string)row["Path"]);
            }
            return pages;
        }

        /// <summary>
        /// Lists the files under a folder (empty = the site root) as one table with the columns
        /// Path (relative to the root, '/' separators), Name, Ext, Size and UpdateTime, sorted by
        /// Path. patterns: search patterns such as "*.aspx" (none = every file); folders: only these
        /// sub-folders of it (none = the folder itself); excludes: folders (relative to the root)
        /// whose own files are left out; their sub-folders are still listed.
        /// </summary>
        public static DataSet ExecuteQuery(string folder, List<string> patterns, List<string> folders, List<string> excludes)
        {
            DataTable table = new DataTable("Files");
            table.Columns.Add("Path", typeof(string));
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Ext", typeof(string));
            table.Columns.Add("Size", typeof(long));
            table.Columns.Add("UpdateTime", typeof(DateTime));
            string root = GetRootPath();
            string basePath = GetCorrectPath(folder, true);
            List<string> starts = new List<string>();
            if (null == folders || 0 == folders.Count)
            {
                starts.Add(basePath);
            }
            else
            {
                foreach (string sub in folders)
                {
                    starts.Add(GetCorrectPath(basePath + sub, true));
                }
            }
            HashSet<string> skip = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (string exclude in excludes ?? new List<string>())
            {
                skip.Add(GetCorrectPath(exclude, false).TrimEnd('/'));
            }
            List<string> searches = (null == patterns || 0 == patterns.Count) ? new List<string> { "*" } : patterns;
            SortedDictionary<string, FileInfo> found = new SortedDictionary<string, FileInfo>(StringComparer.OrdinalIgnoreCase);
            foreach (string start in starts)
            {
                string dir = root + start;
                if (!Directory.Exists(dir))
                {
                    continue;
                }
                foreach (string search in searches)
                {
                    foreach (string file in Directory.GetFiles(dir, search, SearchOption.AllDirectories))
                    {
                        string rel = file.Replace('\\', '/').Substring(root.Length);
                        int slash = rel.LastIndexOf('/');
                        if (!skip.Contains(-1 == slash ? string.Empty : rel.Substring(0, slash)))
                        {
                            found[rel] = new FileInfo(file);
                        }
                    }
                }
            }
            foreach (KeyValuePair<string, FileInfo> file in found)
            {
                table.Rows.Add(file.Key, file.Value.Name, GetFileExtName(file.Value.Name), file.Value.Length, file.Value.LastWriteTime);
            }
            DataSet set = new DataSet();
            set.Tables.Add(table);
            return set;
        }

        private static string TrimHead(string path)
        {
            if (path.StartsWith("~"))
            {
                path = path.Substring(1);
            }
            return path.TrimStart('/');
        }
    }
}
