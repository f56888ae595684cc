// Stand-in for a hidden-string lookup: it decodes nothing. The real table is
// not in the repository; a lookup by number returns the number as text. Callers: 021's page
// editor, which resolves StringDecoder in three namespaces: Com_PageEditor (PageEditorManager),
// Any.Helper (PageFileService) and AnyLib (Default.aspx.cs).
namespace Com_PageEditor
{
    internal static class StringDecoder
    {
        public static string GetString(int id)
        {
            return "#" + id;
        }
    }
}

namespace Any.Helper
{
    internal static class StringDecoder
    {
        public static string GetString(int id)
        {
            return "#" + id;
        }
    }
}

namespace AnyLib
{
    internal static class StringDecoder
    {
        public static string GetString(int id)
        {
            return "#" + id;
        }
    }
}
