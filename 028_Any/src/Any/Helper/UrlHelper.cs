using System;
using System.Text;
using System.Web;

namespace Any.Helper
{
    /// <summary>
    /// URL encoding (UTF-8) and the site's address as the current request sees it.
    /// </summary>
    public static class UrlHelper
    {
        public static string GetUrlEncode(string text)
        {
            return HttpUtility.UrlEncode(text ?? string.Empty, Encoding.UTF8);
        }

        public static string GetUrlDecode(string text)
        {
            return HttpUtility.UrlDecode(text ?? string.Empty, Encoding.UTF8);
        }

        /// <summary>
        /// Encoded text made fit for a quoted script string and for decodeURIComponent: '+' and the
        /// characters UrlEncode leaves (' ( ) ! *) become %-escapes.
        /// </summary>
        public static string GetUrlSpecialReplace(string text)
        {
            return (text ?? string.Empty).Replace("+", "%20").Replace("'", "%27").Replace("(", "%28")
                .Replace(")", "%29").Replace("!", "%21").Replace("*", "%2A");
        }

        /// <summary>
        /// A link as typed made usable: trimmed, '\' turned into '/', "http://" put before a link
        /// that starts with "www.", and, during a request, a path relative to the site (no scheme,
        /// not starting with '/', '#' or '?') made the site's full address.
        /// </summary>
        public static string GetUrlCorrect(string url)
        {
            string link = (url ?? string.Empty).Trim().Replace('\\', '/');
            if (link.StartsWith("www.", StringComparison.OrdinalIgnoreCase))
            {
                return "http://" + link;
            }
            string site = GetDomainAndPortAndVirtual();
            if (0 == link.Length || 0 == site.Length || -1 != link.IndexOf(':') || -1 != "/#?".IndexOf(link[0]))
            {
                return link;
            }
            return site + "/" + link;
        }

        /// <summary>
        /// Host and port of the current request (e.g. "example.com:8080"), lower-case; empty
        /// outside a request.
        /// </summary>
        public static string GetFiterDomainAndPort()
        {
            HttpContext context = HttpContext.Current;
            return null == context ? string.Empty : context.Request.Url.Authority.ToLower();
        }

        /// <summary>
        /// The site's address: scheme, host, port and virtual folder without a closing '/', e.g.
        /// "http://example.com:8080/app" (callers join "/" and a path to it); empty outside a request.
        /// </summary>
        public static string GetDomainAndPortAndVirtual()
        {
            string host = GetFiterDomainAndPort();
            if (string.IsNullOrEmpty(host))
            {
                return string.Empty;
            }
            string url = new GlobalContext().SysRelativeUrl;
            return HttpContext.Current.Request.Url.Scheme + "://" + host + (url ?? string.Empty).TrimEnd('/');
        }
    }
}
