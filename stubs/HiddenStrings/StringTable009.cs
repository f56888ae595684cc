// Stand-in for a hidden-string lookup: it decodes nothing. The real table is
// not in the repository; a lookup by number returns the number as text. Callers: 009's
// BackupManager (Get), which resolves it in its own namespace Com_Backup.
namespace Com_Backup
{
    internal static class StringTable
    {
        public static string Get(int id)
        {
            return "#" + id;
        }
    }
}
