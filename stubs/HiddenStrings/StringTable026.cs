// Stand-in for a hidden-string lookup: it decodes nothing. The real table is
// not in the repository; a lookup by number returns the number as text. Callers: 026's
// LanguageSelector (ak), which resolves it in its own namespace Com_Product.
namespace Com_Product
{
    internal static class d
    {
        public static string ak(int id)
        {
            return "#" + id;
        }
    }
}
