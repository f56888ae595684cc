namespace Any.Common
{
    /// <summary>
    /// Keys the site's parts share: the catalog tree's root and the plugins that send messages.
    /// </summary>
    public static class NavConfig
    {
        /// <summary>The root of a catalog tree: its path head and its language key.</summary>
        public const string category = "category";

        /// <summary>The key of the plugin that sends text messages.</summary>
        public const string sms = "Com_Sms";

        /// <summary>The key of the plugin that sends e-mail.</summary>
        public const string email = "Com_Email";
    }
}
