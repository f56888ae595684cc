namespace Com_StyleEditor
{
    /// <summary>
    /// Paths and markup of the style editor's page and windows.
    /// </summary>
    internal static class Const
    {
        /// <summary>The editor's own folder under the site root.</summary>
        public const string DataAppKey = "Com_StyleEditor/";

        /// <summary>The folder of the site's style sheets (the sheet's name is not part of it).</summary>
        public const string CodePageRootfiles = "Style/";

        /// <summary>The site's main style sheet, which the editor lists when no sheet is chosen.</summary>
        public const string DataBaseAlisaName = CodePageRootfiles + "style.css";

        /// <summary>A style's path: its sheet, then its name.</summary>
        public const string CodeTwoParam = "{0}/{1}";

        /// <summary>Reads a whole rule text; {0} is the regular expression's escape character.</summary>
        public const string CodeTestData = "{0}s*(.+)";

        public const string CodeQueryCue = "<div class=\"a-win-row\">";
        public const string CodeDeleteAlert = "<div style=\"float:left;font-size:10pt;\">&nbsp;&nbsp;{0}</div></div>";
        public const string CodeDeleteTable = "<div class=\"a-win-row\" style=\"text-align:center;\"><div class=\"a-row-center\">";
        public const string CodeDeleteFormat = "<input id=\"OK\" type=\"button\" value=\"{0}\" onclick=\"Any.stage.frameCur._p.submitAction('Delete');\" class=\"a-win-button a-ui-click\" />";
        public const string CodeDeleteFormatEnd = "<input id=\"Cancel\" type=\"button\" value=\"{0}\" onclick=\"jQuery.closeWin();window.top.Any.stage.setPluginWinMode(0);\" class=\"a-win-button a-ui-click\" /></div></div>";
    }

    /// <summary>
    /// The fields of the style form that SaveCss reads ("field=value&amp;…"), and the rules it writes.
    /// A property comes as its value field, an optional unit field (added to the value) and a
    /// default field (ignored). A field carrying a selector's tag belongs to that selector's rule
    /// (e.g. "_Class_FontWeight"); with the final tag as well its value is a finished declaration.
    /// </summary>
    internal static class CSEConstant
    {
        public const string StyleID = "StyleID";
        public const string End = "_end";
        public const string EmptyMark = "undefined";
        public const string CSS_Color = "CSS_Color";
        public const string SpecialProperty = "SpecialProperty";
        public const string SpecialPropertyFormat = "{1};";

        // The five rules beside a style: its states. The tags are the keys in lower case.
        public const string FinalTag = "_final";
        public const string ClassKey = "_Class_";
        public const string ClassTag = "_class_";
        public const string ClassSelectorFormat = "{0}:hover";
        public const string ClassTagKey = "_ClassTag_";
        public const string ClassTagTag = "_classtag_";
        public const string ClassTagSelectorFormat = "{0}:focus";
        public const string IDKey = "_ID_";
        public const string IDTag = "_id_";
        public const string IDSelectorFormat = "{0}:before";
        public const string ElementKey = "_Element_";
        public const string ElementTag = "_element_";
        public const string ElementSelectorFormat = "{0}:after";
        public const string ElementClassKey = "_ElementClass_";
        public const string ElementClassTag = "_elementclass_";
        public const string ElementClassSelectorFormat = "{0}:not-allowed";

        // Master styles are named "part-part-name"; these marks stand for the '-' too.
        public const string Master = "master";
        public const string MasterMark1 = "_";
        public const string MasterMark2 = ".";
        public const string MasterMark3 = "/";
        public const string StyleSelectorPrefix = "[class*=\"";

        // Element styles, used by their own names.
        public const string ReservedStyle1 = "body";
        public const string ReservedStyle2 = "html";
        public const string ReservedStyle3 = "a";
        public const string ReservedStyle4 = "td";

        public const string PaddingLeft = "PaddingLeft";
        public const string PaddingLeftUnit = "PaddingLeftUnit";
        public const string PaddingLeftDefault = "PaddingLeftDefault";
        public const string PaddingRight = "PaddingRight";
        public const string PaddingRightUnit = "PaddingRightUnit";
        public const string PaddingRightDefault = "PaddingRightDefault";
        public const string PaddingTop = "PaddingTop";
        public const string PaddingTopUnit = "PaddingTopUnit";
        public const string PaddingTopDefault = "PaddingTopDefault";
        public const string PaddingBottom = "PaddingBottom";
        public const string PaddingBottomUnit = "PaddingBottomUnit";
        public const string PaddingBottomDefault = "PaddingBottomDefault";
        public const string Width = "Width";
        public const string WidthUnit = "WidthUnit";
        public const string WidthDefault = "WidthDefault";
        public const string Height = "Height";
        public const string HeightUnit = "HeightUnit";
        public const string HeightDefault = "HeightDefault";
        public const string TextDecoration = "TextDecoration";
        public const string TextDecorationUnit = "TextDecorationUnit";
        public const string TextDecorationDefault = "TextDecorationDefault";
        public const string BackgroundPosition = "BackgroundPosition";
        public const string BackgroundPositionUnit = "BackgroundPositionUnit";
        public const string BackgroundPositionDefault = "BackgroundPositionDefault";
        public const string TextAlign = "TextAlign";
        public const string TextAlignUnit = "TextAlignUnit";
        public const string TextAlignDefault = "TextAlignDefault";
        public const string BackgroundColor = "BackgroundColor";
        public const string BackgroundColorUnit = "BackgroundColorUnit";
        public const string BackgroundColorDefault = "BackgroundColorDefault";
        public const string BackgroundColorFormat = "background-color:{0};";
        public const string Color = "Color";
        public const string ColorUnit = "ColorUnit";
        public const string ColorDefault = "ColorDefault";
        public const string ColorFormat = "color:{0};";
        public const string VerticalAlign = "VerticalAlign";
        public const string VerticalAlignUnit = "VerticalAlignUnit";
        public const string VerticalAlignDefault = "VerticalAlignDefault";
        public const string VerticalAlignFormat = "vertical-align:{0};";
        public const string FontFamily = "FontFamily";
        public const string FontFamilyUnit = "FontFamilyUnit";
        public const string FontFamilyDefault = "FontFamilyDefault";
        public const string FontFamilyFormat = "font-family:{0};";
        public const string FontSize = "FontSize";
        public const string FontSizeUnit = "FontSizeUnit";
        public const string FontSizeDefault = "FontSizeDefault";
        public const string FontSizeFormat = "font-size:{0};";
        public const string TextShadow = "TextShadow";
        public const string TextShadowUnit = "TextShadowUnit";
        public const string TextShadowDefault = "TextShadowDefault";
        public const string TextShadowFormat = "text-shadow:{0};";
        public const string BorderWidth = "BorderWidth";
        public const string BorderWidthUnit = "BorderWidthUnit";
        public const string BorderWidthDefault = "BorderWidthDefault";
        public const string BorderWidthFormat = "border-width:{0};";
        public const string BorderStyle = "BorderStyle";
        public const string BorderStyleUnit = "BorderStyleUnit";
        public const string BorderStyleDefault = "BorderStyleDefault";
        public const string BorderStyleFormat = "border-style:{0};";
        public const string BorderColor = "BorderColor";
        public const string BorderColorUnit = "BorderColorUnit";
        public const string BorderColorDefault = "BorderColorDefault";
        public const string BorderColorFormat = "border-color:{0};";
        public const string Cursor = "Cursor";
        public const string CursorUnit = "CursorUnit";
        public const string CursorDefault = "CursorDefault";
        public const string CursorFormat = "cursor:{0};";
        public const string Float = "Float";
        public const string FloatUnit = "FloatUnit";
        public const string FloatDefault = "FloatDefault";
        public const string FloatFormat = "float:{0};";
    }
}
