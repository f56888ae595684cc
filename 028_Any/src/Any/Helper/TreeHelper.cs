using System;

namespace Any.Helper
{
    /// <summary>
    /// Paths of tree nodes such as "IndexRoot/News/Local".
    /// </summary>
    public static class TreeHelper
    {
        /// <summary>
        /// The path without its leading head: the first of the heads that begins it (case aside),
        /// and then one separator, is cut off. "IndexRoot/News" with head "IndexRoot" gives "News";
        /// "/a/b" with head "/" gives "a/b". A head that is a word counts only when a separator or
        /// the end follows it.
        /// </summary>
        public static string GetPathHeadRemove(string catalogPath, params string[] heads)
        {
            string path = catalogPath ?? string.Empty;
            foreach (string head in heads ?? new string[0])
            {
                if (string.IsNullOrEmpty(head) || !path.StartsWith(head, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                string rest = path.Substring(head.Length);
                bool isSeparator = head.EndsWith("/") || head.EndsWith("\\");
                if (isSeparator || 0 == rest.Length || '/' == rest[0] || '\\' == rest[0])
                {
                    return isSeparator || 0 == rest.Length ? rest : rest.Substring(1);
                }
            }
            return path;
        }
    }
}
