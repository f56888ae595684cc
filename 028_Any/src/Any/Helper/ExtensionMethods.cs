namespace Any.Helper
{
    /// <summary>
    /// Formatting called on the format text itself.
    /// </summary>
    public static class ExtensionMethods
    {
        public static string FormatStr(this string format, params object[] args)
        {
            return string.Format(format, args);
        }

        public static string FormatWith(this string format, params object[] args)
        {
            return string.Format(format, args);
        }
    }
}
