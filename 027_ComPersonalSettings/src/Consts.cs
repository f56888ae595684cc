namespace Com_PersonalSettings
{
    /// <summary>
    /// The folders of the personal settings' web files, relative to the site root.
    /// </summary>
    public static class Consts
    {
        /// <summary>The folder of the components' web files.</summary>
        public static string Path_Plugin
        {
            get { return "Plugins/Component"; }
        }

        /// <summary>The folder of this component's scripts, styles and images.</summary>
        public static string Path_Resources
        {
            get { return "Plugins/Component/Com_PersonalSettings/Resources"; }
        }

        /// <summary>The folder of this component's pages.</summary>
        public static string Path_Web
        {
            get { return "Plugins/Component/Com_PersonalSettings"; }
        }
    }
}
