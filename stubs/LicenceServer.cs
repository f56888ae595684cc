// Stand-in for the vendor's licence/activation, update, template and registration server, which
// can't be had here. It always refuses: it activates and registers nothing, offers no update
// text, package or template, and answers the calls that read an answer with none (null).
namespace Any.Helper
{
    internal static class LicenceServer
    {
        /// <summary>Refuses every activation code.</summary>
        public static bool Activate(string code)
        {
            return false;
        }

        /// <summary>No answer to an ignored update.</summary>
        public static string[] IgnoreUpdate(string client)
        {
            return null;
        }

        /// <summary>No text about a new version.</summary>
        public static string GetNewVerText()
        {
            return null;
        }

        /// <summary>No package to download.</summary>
        public static string[] GetUpdatePackage()
        {
            return new string[] { null };
        }

        /// <summary>No template list.</summary>
        public static string[] GetTemplate(int pageSize, int pageIndex, int industryType, int checkPerfectCount, int[] dimensions, int maxPrice, int minPrice, string where)
        {
            return null;
        }

        /// <summary>No template list.</summary>
        public static string[] GetTemplateRandom(int industryType, int pageSize)
        {
            return null;
        }

        /// <summary>No template package.</summary>
        public static string[] GetTemplatePackage(int templateId, int type)
        {
            return null;
        }

        /// <summary>Refuses to register the site.</summary>
        public static bool RegistClient(string client, bool isUpdate)
        {
            return false;
        }

        /// <summary>No news.</summary>
        public static string[] GetNews(string updateCode)
        {
            return null;
        }
    }
}
