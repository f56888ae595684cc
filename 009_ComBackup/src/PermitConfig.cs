namespace Com_Backup
{
    /// <summary>
    /// The backup page's permits. Each grants the call; BackupManager reaches them only through
    /// the PermissionProcessor proxy, which refuses a user whose role lacks the right.
    /// </summary>
    public class PermitConfig : IBackupPermit
    {
        public bool Browse()
        {
            return true;
        }

        public bool Save()
        {
            return true;
        }
    }
}
