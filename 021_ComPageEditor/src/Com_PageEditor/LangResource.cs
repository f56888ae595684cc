namespace Com_PageEditor
{
    /// <summary>
    /// The names and markers FileTextCache reads and writes page items by. A page item is an
    /// element found by its id (id="{0}"); its layout values are attributes named as the page
    /// editor's layout code names them (parent, parentIndex, rowspan, colspan, width, height,
    /// styles, classes, start), its settings the attribute attr.
    /// </summary>
    public static class LangResource
    {
        /// <summary>The pattern that finds a module by its id.</summary>
        public const string MODULE_CODE_TEMPS = "id=\"{0}\"";
        /// <summary>The pattern that finds an HTML item by its id.</summary>
        public const string MODULE_CODE_DEL = "id=\"{0}\"";
        /// <summary>An HTML item's json value.</summary>
        public const string MODULE_CODE_DEL_JSON = "{0}";
        /// <summary>An HTML item's json value when none is given: an empty line.</summary>
        public const string BR_TEMP = "<br/>";
        /// <summary>The HTML item setting that holds its json value.</summary>
        public const string ONLY_JSON = "json";

        /// <summary>The attributes a module's values are read from, in ModuleStuctNode's order:
        /// settings (attr), width, height, link, title link, more, name, title, skin, module height.</summary>
        public const string MODULE_ATTR = "attr";
        public const string MODULE_PARENT = "parent";
        public const string MODULE_PARENT_INDEX = "parentIndex";
        public const string MODULE_WIDTH = "width";
        public const string MODULE_STYLES = "styles";
        public const string MODULE_HEIGHT = "height";
        public const string MODULE_ROWSPAN = "rowspan";
        public const string MODULE_COLSPAN = "colspan";
        public const string MODULE_CLASSES = "classes";
        public const string MODULE_START = "start";

        /// <summary>Escapes a posted value comes with: the escaped plus (yuming), the plus
        /// (jiahao), the vertical bar standing for '&amp;' (shuxian) and the escaped '&amp;' (bao).</summary>
        public const string TXT_YUMING1 = "%2B";
        public const string TXT_JIAHAO2 = "+";
        public const string TXT_SHUXIAN = "|";
        public const string TXT_BAO1 = "%26";

        /// <summary>The point settings a module takes by type ("#" and the setting's name).</summary>
        public const string TXT_POINT1 = "#";
        public const string TXT_POINT = "#POINT";
        public const string TXT_POINT_LOCATION = "#LOCATION";
        public const string TXT_POINT_CHANGE = "#CHANGE";
        public const string TXT_POINT_NEW = "#NEW";
        public const string TXT_POINT_CONT = "#CONT";
        public const string TXT_POINT_AD = "#AD";
        public const string TXT_POINT_TEXT = "#TEXT";
    }
}
