using System;
using System.Web;

namespace Any.Helper
{
    /// <summary>
    /// Style property values kept inside "key:value;" lists in page files. A value is stored
    /// encoded, so that its own quotes, ':' and ';' do not break the list.
    /// </summary>
    public static class StyleHelper
    {
        /// <summary>
        /// The value encoded for storing under the key.
        /// </summary>
        public static string GetProHtmlEncode(string key, string value)
        {
            return HttpUtility.HtmlEncode(value ?? string.Empty).Replace("'", "&#39;").Replace(":", "&#58;").Replace(";", "&#59;");
        }

        /// <summary>
        /// The stored pair "key:value;" with the value encoded.
        /// </summary>
        public static string GetProOuterHtmlEncode(string key, string value)
        {
            return string.Format("{0}:{1};", key, GetProHtmlEncode(key, value));
        }

        /// <summary>
        /// The stored value decoded, with surrounding quotes taken off (see the three-argument form).
        /// </summary>
        public static string GetProHtmlDecode(string key, string value)
        {
            return GetProHtmlDecode(key, value, true);
        }

        /// <summary>
        /// The stored value decoded. A value given as the whole pair ("key:value;") loses the key
        /// and the ';'. With isTrimQuote, quotes around the value are taken off.
        /// </summary>
        public static string GetProHtmlDecode(string key, string value, bool isTrimQuote)
        {
            string text = (value ?? string.Empty).Trim();
            if (!string.IsNullOrEmpty(key) && text.StartsWith(key + ":", StringComparison.OrdinalIgnoreCase))
            {
                text = text.Substring(key.Length + 1).TrimEnd(';');
            }
            text = HttpUtility.HtmlDecode(text);
            return isTrimQuote ? text.Trim('"', '\'') : text;
        }
    }
}
