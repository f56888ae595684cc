namespace Com_CatalogEditor
{
    /// <summary>
    /// Where the editor's files are, relative to the site root.
    /// </summary>
    public static class DefaultPath
    {
        public static string Css
        {
            get { return "Plugins/Component/Com_CatalogEditor/Css/"; }
        }

        public static string Js
        {
            get { return "Plugins/Component/Com_CatalogEditor/Js/"; }
        }

        /// <summary>
        /// The address that hands out the editor's generated HTML: the plugin dispatcher.
        /// </summary>
        public static string TempHtml
        {
            get { return "plugin.ashx"; }
        }
    }
}
