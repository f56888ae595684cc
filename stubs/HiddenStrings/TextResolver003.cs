// Stand-in for a hidden-string lookup: it decodes nothing. The real table is
// not in the repository; a lookup by number returns the number as text. Callers: 003's
// MemberCenterManager (ap), which resolves it in its own namespace Com_MemberCenter.
namespace Com_MemberCenter
{
    internal static class TextResolver
    {
        public static string ap(int id)
        {
            return "#" + id;
        }
    }
}
