namespace Com_OrderSetting
{
    /// <summary>
    /// The HTML pieces the settings page is written with. WEBCODE_TABLE_START leaves its tag
    /// open for the attributes that follow it; WEBCODE_TD_START_BORDER1 is a row's label cell
    /// ({0} the label) and opens the value cell that WEBCODE_TR_END closes with the row.
    /// </summary>
    internal static class WebTag
    {
        public static string WEBCODE_DOCTYPE_HTML { get { return "<!DOCTYPE html>"; } }

        public static string WEBCODE_CSS_STYLE { get { return "<style type=\"text/css\">body{font-size:12px;}.f16{font-size:16px;}.r{float:right;}</style>"; } }

        public static string WEBCODE_BODY_START { get { return "<body>"; } }

        public static string WEBCODE_BODY_END { get { return "</body>"; } }

        public static string WEBCODE_DIV_START { get { return "<div>"; } }

        public static string WEBCODE_DIV_END { get { return "</div>"; } }

        public static string WEBCODE_CLASS_STYLE_R { get { return "<span class=\"r\"></span>"; } }

        /// <summary>The attribute of an alternate row's field.</summary>
        public static string WEBCODE_STYLE_R1 { get { return "style=\"background-color:#F5F5F5;\""; } }

        public static string WEBCODE_BR { get { return "<br />"; } }

        public static string WEBCODE_TABLE_START { get { return "<table"; } }

        public static string WEBCODE_TABLE_END { get { return "</table>"; } }

        public static string WEBCODE_TBODY_START { get { return "<tbody>"; } }

        public static string WEBCODE_TBODY_END { get { return "</tbody>"; } }

        public static string WEBCODE_TR_START { get { return "<tr>"; } }

        public static string WEBCODE_TR_END { get { return "</td></tr>"; } }

        public static string WEBCODE_TD_START { get { return "<td>"; } }

        public static string WEBCODE_TD_START_TITLE { get { return "<td colspan=\"2\" height=\"30\">"; } }

        public static string WEBCODE_TD_START_BORDER1 { get { return "<td align=\"right\" width=\"200\" style=\"border-bottom:1px solid #E5E5E5;\">{0}</td><td style=\"border-bottom:1px solid #E5E5E5;\">"; } }

        public static string WEBCODE_SELECT_END { get { return "</select>"; } }
    }
}
