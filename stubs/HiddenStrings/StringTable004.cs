// Stand-in for a hidden-string lookup: it decodes nothing. The real table is
// not in the repository; a lookup by number returns the number as text. Callers: 004's
// MemberOrderManager (al), which resolves it in its own namespace Com_MemberOrder.
namespace Com_MemberOrder
{
    internal static class StringTable
    {
        public static string al(int id)
        {
            return "#" + id;
        }
    }
}
