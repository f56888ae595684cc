// Stand-in for a hidden-string lookup: it decodes nothing. The real table is
// not in the repository; a lookup by number returns the number as text. Callers: 025's
// DiskManager (ai), which resolves it in its own namespace Com_Disk.
namespace Com_Disk
{
    internal static class CallerVerifier
    {
        public static string ai(int id)
        {
            return "#" + id;
        }
    }
}
