namespace Any.Engine
{
    /// <summary>
    /// Fixed texts of the file viewer: its plugin keys, the language codes and the parts of a file
    /// key that DealWord takes off or puts on. A key names a file of the site's file folder
    /// ("Files", in the site root "web"): "Files/a.jpg", "a.jpg", "web/Files/a.jpg" and
    /// "~/Files/a.jpg" all become "Files/a.jpg".
    /// </summary>
    public static class AnyConstString
    {
        /// <summary>The file viewer's plugin key (its namespace).</summary>
        public const string PLUGIN_KEY_FILEVIEWER = "Com_FileViewer";

        /// <summary>The plugin that frames the admin pages and holds the shared texts.</summary>
        public const string PLUGIN_KEY_HOST = "Com_WebStage";

        /// <summary>The site's language codes, upper case (the language is compared upper-cased).</summary>
        public const string CULTURE_EN = "EN";

        public const string CULTURE_ZH_CN = "CN";

        /// <summary>The protocol taken off a key given as an address.</summary>
        public const string PROTOCOL_BASICAL = "http://";

        /// <summary>The site root as a path starts with it ("~/").</summary>
        public const string WEBSITE_ROOT = "~/";

        /// <summary>The folder of the site itself, the file folder's parent (3 letters: DealWord cuts 4 with the separator).</summary>
        public const string REL_DIRECTORY_PARENT = "web";

        /// <summary>The site's file folder, the one the viewer shows (5 letters: DealWord cuts 6 with the separator).</summary>
        public const string REL_DIRECTORY_CURRENT = "Files";

        public const string REL_DIRECTORY_SPLITER = "/";

        /// <summary>A key under the file folder: {0} the separator (empty for the folder itself), {1} the rest.</summary>
        public const string FORMAT_AUTO_ROOT = REL_DIRECTORY_CURRENT + "{0}{1}";
    }
}
