/*
 * Permission checks the backup manager calls: Browse for viewing, Save for changes.
 */
namespace Com_Backup
{
    using Any;

    public interface IBackupPermit
    {
        bool Browse();
        bool Save();
    }
}
