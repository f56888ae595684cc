using System.Text.RegularExpressions;
using System.Web;

namespace Any.IO
{
    /// <summary>
    /// Finds a piece of a text (HTML, style or script) and hands it out as a TempClear, through
    /// which the piece is read or changed.
    /// </summary>
    public class TextManager
    {
        /// <summary>
        /// The text of HTML: scripts, styles and tags dropped, entities decoded, runs of white space
        /// made one space.
        /// </summary>
        public static string GetTextNoHtml(string content)
        {
            string text = Regex.Replace(content ?? string.Empty, @"<(script|style)[^>]*>.*?</\1\s*>", " ", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            text = HttpUtility.HtmlDecode(Regex.Replace(text, @"<[^>]*>", " "));
            return Regex.Replace(text, @"\s+", " ").Trim();
        }

        /// <summary>
        /// The first match of the pattern (a regular expression, case ignored). A match inside an
        /// opening tag stands for that whole element, e.g. "page-head" for
        /// &lt;div class="page-head"&gt;…&lt;/div&gt;.
        /// </summary>
        public TempClear Test(string text, string pattern)
        {
            return new TempClear(text, pattern, null, -1);
        }

        /// <summary>
        /// The first piece that runs from the start text to the next end text (plain text).
        /// </summary>
        public TempClear Test(string text, string start, string end)
        {
            return new TempClear(text, start, end, -1);
        }

        /// <summary>
        /// The first match of the pattern, its inner part being the given group.
        /// </summary>
        public TempClear Test(string text, string pattern, int group)
        {
            return new TempClear(text, pattern, null, group);
        }
    }
}
