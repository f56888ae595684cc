using System.Text.RegularExpressions;

namespace Any.Helper
{
    /// <summary>
    /// Checks of user input.
    /// </summary>
    public static class RegexHelper
    {
        /// <summary>
        /// A template's language tag: group 1 an optional tag before it, group 2 the "{Lang…}" token.
        /// </summary>
        public static string RegexOuts
        {
            get { return @"(<[^<>]*>)?(\{[Ll]ang[^{}]*\})"; }
        }

        /// <summary>
        /// Whether the text holds a Chinese character.
        /// </summary>
        public static bool IsCNChar(string text)
        {
            return Regex.IsMatch(text ?? string.Empty, @"[\u4e00-\u9fa5]");
        }

        /// <summary>
        /// Whether the text holds a character other than letters, digits, '_', '-', '.' and '@'.
        /// </summary>
        public static bool IsContainSpecialChar(string text)
        {
            return Regex.IsMatch(text ?? string.Empty, @"[^\w\-\.@]");
        }

        public static bool IsEmail(string text)
        {
            return Regex.IsMatch(text ?? string.Empty, @"^[\w\-\.+]+@[\w\-]+(\.[\w\-]+)+$");
        }

        /// <summary>
        /// Whether the text is a mainland mobile number: 11 digits starting with 1.
        /// </summary>
        public static bool IsMob(string text)
        {
            return Regex.IsMatch(text ?? string.Empty, @"^1[3-9]\d{9}$");
        }
    }
}
