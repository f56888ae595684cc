// Stand-in for the Alipay gateway library (Com.Alipay: Config, Submit, Notify), a billing service
// that can't be had here. Submit builds the request form from its parameters and sends nothing;
// Notify.Verify asks no server and answers unpaid (false) unless a test's own call sets Verified.
using System.Collections.Generic;
using System.Text;
using System.Web;

namespace Com.Alipay
{
    /// <summary>
    /// The gateway's settings: no partner here; the texts are UTF-8.
    /// </summary>
    public static class Config
    {
        public static string Partner
        {
            get { return string.Empty; }
        }

        public static string Input_charset
        {
            get { return "utf-8"; }
        }
    }

    /// <summary>
    /// Builds the page that would take the payer to the gateway.
    /// </summary>
    public static class Submit
    {
        /// <summary>
        /// A form (by the method given) with one hidden field per parameter and a button with the
        /// text given, sent by script when the page loads. It names no gateway address.
        /// </summary>
        public static string BuildRequest(SortedDictionary<string, string> sParaTemp, string strMethod, string strButtonValue)
        {
            StringBuilder html = new StringBuilder();
            html.Append("<form id=\"alipaysubmit\" name=\"alipaysubmit\" action=\"\" method=\"" + HttpUtility.HtmlAttributeEncode(strMethod) + "\">");
            foreach (KeyValuePair<string, string> para in sParaTemp)
            {
                html.Append("<input type=\"hidden\" name=\"" + HttpUtility.HtmlAttributeEncode(para.Key) + "\" value=\"" + HttpUtility.HtmlAttributeEncode(para.Value) + "\"/>");
            }
            html.Append("<input type=\"submit\" value=\"" + HttpUtility.HtmlAttributeEncode(strButtonValue) + "\"/></form>");
            html.Append("<script>document.forms['alipaysubmit'].submit();</script>");
            return html.ToString();
        }
    }

    /// <summary>
    /// Checks a callback from the gateway.
    /// </summary>
    public class Notify
    {
        /// <summary>
        /// The answer every Verify gives: false (unpaid) until a test sets it.
        /// </summary>
        public static bool Verified { get; set; }

        public bool Verify(SortedDictionary<string, string> inputPara, string notify_id, string sign)
        {
            return Verified;
        }
    }
}
