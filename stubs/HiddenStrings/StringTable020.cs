// Stand-in for a hidden-string lookup: it decodes nothing. The real table is
// not in the repository; a lookup by number returns the number as text. Callers: 020's
// CommonManager (at), which resolves it in its own namespace Mod_Common.
namespace Mod_Common
{
    internal static class StringTable
    {
        public static string at(int id)
        {
            return "#" + id;
        }
    }
}
