using System;
using System.Globalization;
using System.Text;

namespace Any.Helper
{
    /// <summary>
    /// Text helpers: script and style tags, cutting, counting, random keys, and the catalog
    /// editor's default page code.
    /// </summary>
    public static class StringHelper
    {
        private static readonly Random Rand = new Random();

        #region 目录编辑器默认代码

        /// <summary>
        /// Opens the editor's inline script (the script is wrapped by GetJavaScriptCode).
        /// </summary>
        public static string JavaScriptQuoteToken
        {
            get { return "//<![CDATA[\r\n"; }
        }

        /// <summary>
        /// Separates the script's blocks.
        /// </summary>
        public static string DefaultJavaScriptSplit
        {
            get { return "\r\n"; }
        }

        public static string DefaultJQueryCode
        {
            get { return "jQuery.ajaxSetup({ cache: false });"; }
        }

        /// <summary>
        /// Format: {0} = the page title.
        /// </summary>
        public static string DefaultJSResizeCode
        {
            get { return "document.title = '{0}';\r\n$(window).resize(function () {{ cssHeight = $(window).height(); }});\r\n"; }
        }

        public static string DefaultJquerySumbitCode
        {
            get { return "$('form').submit(function () {{ return false; }});\r\n"; }
        }

        public static string DefaultJqueryClickCode
        {
            get { return "$('a[href=\"#\"]').click(function (e) {{ e.preventDefault(); }});\r\n"; }
        }

        public static string DefaultCssWaitJsCode
        {
            get { return "$('body').css('cursor', 'wait');\r\n$(window).load(function () {{ $('body').css('cursor', 'default'); }});\r\n"; }
        }

        /// <summary>
        /// Format: {0} = the menu items as JSON.
        /// </summary>
        public static string DefaultMenuDefinedJsCode
        {
            get { return "var menuItems = {0};\r\n"; }
        }

        /// <summary>
        /// Format: {0} = the menu HTML.
        /// </summary>
        public static string DefaultCatalogTreeCode
        {
            get { return "$('body').append('{0}');\r\n"; }
        }

        /// <summary>
        /// Format: {0} = the URL of the style folder.
        /// </summary>
        public static string DefaultCssTemplateLinkCode
        {
            get { return "{0}catalogeditor.css"; }
        }

        /// <summary>
        /// Shown to a visitor who is not signed in.
        /// </summary>
        public static string AllowDefaultCatalogEditor
        {
            get { return "<div class=\"norights\">请先登录后再使用栏目编辑器</div>"; }
        }

        public static string NullString
        {
            get { return string.Empty; }
        }

        #endregion

        /// <summary>
        /// The text without line breaks and tabs; JSON keeps its meaning, as its strings escape them.
        /// </summary>
        public static string GetShort(string json)
        {
            return null == json ? string.Empty : json.Replace("\r", string.Empty).Replace("\n", string.Empty).Replace("\t", string.Empty);
        }

        /// <summary>
        /// Style for a page head: a style sheet URL becomes a link tag, style code is put in a
        /// style tag, and markup (text starting with '&lt;') is kept as it is.
        /// </summary>
        public static string GetCssQuoteCode(string code)
        {
            string text = code ?? string.Empty;
            if (text.TrimStart().StartsWith("<"))
            {
                return text;
            }
            if (-1 == text.IndexOfAny(new char[] { '{', ';', '(', ' ', '\r', '\n' }))
            {
                return string.Format("<link href=\"{0}\" type=\"text/css\" rel=\"stylesheet\" />", text);
            }
            return string.Format("<style type=\"text/css\">{0}</style>", text);
        }

        /// <summary>
        /// A script tag holding the code.
        /// </summary>
        public static string GetJavaScriptCode(string jsCode)
        {
            return string.Format("<script type=\"text/javascript\">\r\n{0}\r\n</script>", jsCode);
        }

        /// <summary>
        /// A script tag loading the URL.
        /// </summary>
        public static string GetJavaScriptQuoteCode(string url)
        {
            return string.Format("<script type=\"text/javascript\" src=\"{0}\"></script>", url);
        }

        /// <summary>
        /// How often the part occurs in the text (without overlaps).
        /// </summary>
        public static int GetCount(string script, string part)
        {
            if (string.IsNullOrEmpty(script) || string.IsNullOrEmpty(part))
            {
                return 0;
            }
            int count = 0;
            for (int i = script.IndexOf(part, StringComparison.Ordinal); -1 != i; i = script.IndexOf(part, i + part.Length, StringComparison.Ordinal))
            {
                count++;
            }
            return count;
        }

        /// <summary>
        /// A camel-case name in CSS form: "fontSize" gives "font-Size" (callers lower-case it).
        /// </summary>
        public static string GetCamelCaseDecode(string key)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in key ?? string.Empty)
            {
                if (char.IsUpper(c) && 0 < sb.Length)
                {
                    sb.Append('-');
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// The opening and closing tags of a link and its address: [0] = &lt;a href target title&gt;,
        /// [1] = &lt;/a&gt;, [2] = the href. The query is appended with '?' or '&amp;' as the link
        /// needs; an empty link gives three empty strings.
        /// </summary>
        public static string[] GetHrefArr(string link, string target, string title, string query)
        {
            if (string.IsNullOrEmpty(link))
            {
                return new string[] { string.Empty, string.Empty, string.Empty };
            }
            if (!string.IsNullOrEmpty(query))
            {
                query = query.TrimStart('?', '&');
                link += (-1 == link.IndexOf('?') ? "?" : "&") + query;
            }
            StringBuilder tag = new StringBuilder(string.Format("<a href=\"{0}\"", link));
            if (!string.IsNullOrEmpty(target))
            {
                tag.AppendFormat(" target=\"{0}\"", target);
            }
            if (!string.IsNullOrEmpty(title))
            {
                tag.AppendFormat(" title=\"{0}\"", title);
            }
            tag.Append(">");
            return new string[] { tag.ToString(), "</a>", link };
        }

        /// <summary>
        /// A random number in [0, 1) as text, for one-off keys and cache breakers.
        /// </summary>
        public static string GetRandomDoubleString()
        {
            lock (Rand)
            {
                return Rand.NextDouble().ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// A random string of the given number of digits.
        /// </summary>
        public static string GetRandomInt32String(int length)
        {
            StringBuilder sb = new StringBuilder();
            lock (Rand)
            {
                for (int i = 0; i < length; i++)
                {
                    sb.Append((char)('0' + Rand.Next(10)));
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// The display length of the text: a character beyond ASCII (e.g. Chinese) counts 2.
        /// </summary>
        public static int GetStringLength(string title)
        {
            int length = 0;
            foreach (char c in title ?? string.Empty)
            {
                length += 127 < c ? 2 : 1;
            }
            return length;
        }

        /// <summary>
        /// The text cut to the display length (see GetStringLength), with "..." when cut.
        /// </summary>
        public static string GetStringCut(string title, int length)
        {
            if (GetStringLength(title) <= length)
            {
                return title ?? string.Empty;
            }
            int used = 0;
            int i = 0;
            for (; i < title.Length && used + (127 < title[i] ? 2 : 1) <= length; i++)
            {
                used += 127 < title[i] ? 2 : 1;
            }
            return title.Substring(0, i) + "...";
        }
    }
}
