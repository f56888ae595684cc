namespace Mod_Common
{
    /// <summary>
    /// Values of the option lists of the navigation, flash and login modules.
    /// </summary>
    public static class LangOption
    {
        public const string ValueOfShow = "show";
        public const string ValueOfNoShow = "noshow";
        public const string ValueOfNo = "no";
        public const string ValueOfCenter = "center";
        public const string ValueOfTable = "table";
    }

    /// <summary>
    /// Log formats of the flash and navigation modules ({0}: the error's message).
    /// </summary>
    public static class State
    {
        public const string ModFlashDrawException = "【Flash模块({0})】";
        public const string ModTreeDrawException = "【导航模块({0})】";
    }

    /// <summary>
    /// Names of the link parameters the navigation modules append.
    /// </summary>
    public static class ConstModParmName
    {
        /// <summary>The catalog id query of a menu link ({0}: the catalog id).</summary>
        public const string CatalogId = "?catalogid={0}";
    }

    /// <summary>
    /// Names used by the navigation modules' catalog trees.
    /// </summary>
    public static class DataTableOption
    {
        /// <summary>The prefix of the key a menu keeps its catalog tree under.</summary>
        public const string ValueOfAnyCMStructurePrefix = "AnyCMStructure_";
    }

    /// <summary>
    /// The "{Lang…}" token of a catalog path template (see RegexHelper.RegexOuts): Serialize() is
    /// the path form, Serialize(Null.NullString) the breadcrumb form.
    /// </summary>
    public static class LangMold
    {
        public static string Serialize()
        {
            return "{Lang";
        }

        public static string Serialize(object tail)
        {
            return "{Lang" + tail;
        }
    }

    /// <summary>
    /// The tail that marks the breadcrumb form of the "{Lang…}" token.
    /// </summary>
    public static class Null
    {
        public const string NullString = "Null";
    }

    /// <summary>
    /// The pieces a catalog path is joined and cut with.
    /// </summary>
    public static class NameHelper
    {
        /// <summary>The separator between the levels of a catalog path.</summary>
        public const string CHAR_GT = ">";
        public const string NullString = "";
        /// <summary>A wrap name that names no catalog.</summary>
        public const string NullWarp = "null";
        /// <summary>A tag end in single quotes; it is made a LgFormat before cutting.</summary>
        public const string SmlFormat = "'>";
        /// <summary>A tag end in double quotes.</summary>
        public const string LgFormat = "\">";
        /// <summary>LgFormat while the path is cut at its separators.</summary>
        public const string GtFormat = "\"&#gt;";
        /// <summary>A link's end tag.</summary>
        public const string LfFormat = "</a>";
        /// <summary>LfFormat while the path is cut at its separators.</summary>
        public const string LfFormat2 = "</a&#gt;";
    }

    /// <summary>
    /// The formats of a catalog path.
    /// </summary>
    public static class ResourceHelper
    {
        /// <summary>Text before, the path, text after.</summary>
        public const string MOLD_SERIALLEFT_MID_SERIALRIGHT = "{0}{1}{2}";
        /// <summary>A catalog that is not found ({0}: its id or name).</summary>
        public const string MOLD_UNDEFINEDFORMAT = "【{0}】";
        /// <summary>A path template that names no catalog.</summary>
        public const string MOLD_UNDEFINEDLANG = "【未定义栏目】";
    }

    /// <summary>
    /// The language page of the site.
    /// </summary>
    public static class ActionHelper
    {
        public const string LANG_HTML = "lang.htm";
    }

    /// <summary>
    /// The page a module is drawn for in place of the language page.
    /// </summary>
    public static class LocalFixed
    {
        public const string LOCAL_EVROROHTM = "error.htm";
    }
}
