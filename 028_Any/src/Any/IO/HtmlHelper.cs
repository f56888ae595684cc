using System.Collections.Generic;
using System.Text;
using System.Web;

namespace Any.IO
{
    /// <summary>
    /// Form and layout tags. Arguments are (id, css class, …, extra css); an empty argument leaves
    /// its attribute out. The extra css is a style when it holds ':' (e.g. "width:300px"), else
    /// one more class. Values are HTML-encoded; inner HTML is not.
    /// </summary>
    public static class HtmlHelper
    {
        public static string GetDivBegin(string id, string cssClass, string title, string css)
        {
            return "<div" + Attrs(id, cssClass, css) + Attr("title", title) + ">";
        }

        public static string GetDivEnd()
        {
            return "</div>";
        }

        public static string GetDiv(string id, string cssClass, string innerHtml, string css)
        {
            return "<div" + Attrs(id, cssClass, css) + ">" + innerHtml + "</div>";
        }

        public static string GetInputHidden(string id, string cssClass, string value, string css)
        {
            return "<input type=\"hidden\"" + Attrs(id, cssClass, css) + " value=\"" + Encode(value) + "\" />";
        }

        public static string GetInputText(string id, string cssClass, string value, int maxLength, string css)
        {
            return "<input type=\"text\"" + Attrs(id, cssClass, css) + " value=\"" + Encode(value) + "\""
                + (0 < maxLength ? " maxlength=\"" + maxLength + "\"" : string.Empty) + " />";
        }

        /// <summary>
        /// checkedText: "checked" (or any non-empty text) ticks the box.
        /// </summary>
        public static string GetInputCheckbox(string id, string cssClass, string css, string value, string checkedText)
        {
            return "<input type=\"checkbox\"" + Attrs(id, cssClass, css) + " value=\"" + Encode(value) + "\""
                + (string.IsNullOrEmpty(checkedText) ? string.Empty : " checked=\"checked\"") + " />";
        }

        public static string GetInputButton(string id, string cssClass, string value, string onclick, string css)
        {
            return "<input type=\"button\"" + Attrs(id, cssClass, css) + " value=\"" + Encode(value) + "\"" + Attr("onclick", onclick) + " />";
        }

        /// <summary>
        /// A system button: name is the action the page's script binds to.
        /// </summary>
        public static string GetInputSysButton(string id, string name, string value, string cssClass)
        {
            return "<input type=\"button\"" + Attr("id", id) + Attr("name", name) + Attr("class", cssClass) + " value=\"" + Encode(value) + "\" />";
        }

        /// <summary>
        /// A drop-down of keys (option values, as posted) and values (option texts; the key when
        /// missing); the option whose key is selectedValue is selected.
        /// </summary>
        public static string GetSelect(string id, string cssClass, List<string> keys, List<string> values, string selectedValue)
        {
            StringBuilder sb = new StringBuilder("<select" + Attrs(id, cssClass, null) + ">");
            for (int i = 0; null != keys && i < keys.Count; i++)
            {
                string text = null != values && i < values.Count ? values[i] : keys[i];
                sb.AppendFormat("<option value=\"{0}\"{1}>{2}</option>", Encode(keys[i]),
                    keys[i] == selectedValue ? " selected=\"selected\"" : string.Empty, Encode(text));
            }
            return sb.Append("</select>").ToString();
        }

        public static string GetTextarea(string id, string cssClass, string value, string css)
        {
            return "<textarea" + Attrs(id, cssClass, css) + ">" + Encode(value) + "</textarea>";
        }

        /// <summary>
        /// A whole page telling the visitor something, with an optional script.
        /// </summary>
        public static string GetPageHtml(string title, string message, string script)
        {
            return GetPageNotifyHtml(title, "<div class=\"message\">" + message + "</div>"
                + (string.IsNullOrEmpty(script) ? string.Empty : "<script type=\"text/javascript\">" + script + "</script>"));
        }

        /// <summary>
        /// A whole page with the given body.
        /// </summary>
        public static string GetPageNotifyHtml(string title, string bodyHtml)
        {
            return "<!DOCTYPE html><html><head><meta charset=\"utf-8\" /><title>" + Encode(title) + "</title></head><body>"
                + bodyHtml + "</body></html>";
        }

        private static string Attrs(string id, string cssClass, string css)
        {
            string style = null;
            if (!string.IsNullOrEmpty(css))
            {
                if (-1 != css.IndexOf(':'))
                {
                    style = css;
                }
                else
                {
                    cssClass = string.IsNullOrEmpty(cssClass) ? css : cssClass + " " + css;
                }
            }
            return Attr("id", id) + Attr("name", id) + Attr("class", cssClass) + Attr("style", style);
        }

        private static string Attr(string name, string value)
        {
            return string.IsNullOrEmpty(value) ? string.Empty : " " + name + "=\"" + Encode(value) + "\"";
        }

        private static string Encode(string value)
        {
            return HttpUtility.HtmlAttributeEncode(value ?? string.Empty);
        }
    }
}
