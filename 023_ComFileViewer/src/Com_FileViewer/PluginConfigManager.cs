namespace Com_FileViewer
{
    /// <summary>
    /// Where the file viewer's web files are.
    /// </summary>
    internal static class PluginConfigManager
    {
        /// <summary>The plugin's folder, relative to the site root, without a closing separator.</summary>
        public static string PluginRootPath
        {
            get { return "Plugins/Component/Com_FileViewer"; }
        }
    }
}
