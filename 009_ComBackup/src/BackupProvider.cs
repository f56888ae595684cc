namespace Com_Backup
{
    /// <summary>
    /// The backup page's data source. The section forms make one before they are drawn; every
    /// value of theirs (paths, options, the archive list) is read by BackupManager itself, so the
    /// provider holds nothing.
    /// </summary>
    public class BackupProvider
    {
        /// <summary>
        /// Prepares the provider for a section form; there is no base information to keep, as
        /// the caller reads nothing back from it.
        /// </summary>
        public void SetBaseInfo()
        {
        }
    }
}
