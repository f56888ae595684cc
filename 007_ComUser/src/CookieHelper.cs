using System;

namespace Com_User
{
    /// <summary>
    /// Reads one cookie out of a request's cookie text.
    /// </summary>
    public static class CookieHelper
    {
        /// <summary>
        /// The value of the named cookie in "name=value; name2=value2", or empty.
        /// </summary>
        public static string GetCookieFrom(string cookies, string name)
        {
            if (string.IsNullOrEmpty(cookies) || string.IsNullOrEmpty(name))
            {
                return string.Empty;
            }
            foreach (string pair in cookies.Split(';'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0 && string.Equals(pair.Substring(0, eq).Trim(), name, StringComparison.OrdinalIgnoreCase))
                {
                    return pair.Substring(eq + 1).Trim();
                }
            }
            return string.Empty;
        }
    }
}
