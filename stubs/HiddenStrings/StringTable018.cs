// Stand-in for a hidden-string lookup: it decodes nothing. The real table is
// not in the repository; a lookup by number returns the number as text. Callers: 018 TextLookup
// (GetString) and NativeMethods.assemblyCacheGuid (PYNmeWtnid).
namespace SXC02SI00jBQJypNB9g
{
    internal static class StringTable
    {
        public static string GetString(int id)
        {
            return "#" + id;
        }

        public static string PYNmeWtnid(int id)
        {
            return "#" + id;
        }
    }
}
