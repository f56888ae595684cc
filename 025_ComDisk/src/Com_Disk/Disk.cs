namespace Com_Disk
{
    /// <summary>
    /// The disk's folder: the site's file folder, which the disk lists and changes.
    /// </summary>
    internal static class Disk
    {
        /// <summary>
        /// The folder the disk manages, relative to the site root (the file viewer shows the same
        /// folder, see AnyConstString.REL_DIRECTORY_CURRENT).
        /// </summary>
        public static string DownloadPath
        {
            get { return "Files"; }
        }

        /// <summary>
        /// A sub-folder's path: {0} the folder, {1} the sub-folder's name.
        /// </summary>
        public static string DiskAddress
        {
            get { return "{0}/{1}"; }
        }
    }

    /// <summary>
    /// The keys the disk's folder tree is kept under.
    /// </summary>
    internal static class DiskConst
    {
        /// <summary>{0}: the prefix, {1}: the language.</summary>
        public static string CatalogTreerKey
        {
            get { return "{0}_{1}"; }
        }

        public static string CatalogTreerKeyPrex
        {
            get { return "Com_Disk_CatalogTree"; }
        }

        /// <summary>The site's language until one is set.</summary>
        public static string DefaultLanguage
        {
            get { return "cn"; }
        }
    }
}
