// Stand-in for a hidden-string lookup: it decodes nothing. The real table is
// not in the repository; a lookup by number returns the number as text.
namespace Any.Model
{
    internal static class a
    {
        public static string y(int id)
        {
            return "#" + id;
        }
    }
}
