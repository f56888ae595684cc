// Stand-in for the hidden-string lookups of 015's StyleEditorManager: it decodes
// nothing. The real tables are not in the repository. A lookup by number (_.g, f.ba) returns the
// number as text, an encrypted literal (CS.m3) is returned as given, and a constant of the
// generated table AppLang returns its own name. Callers resolve them in their namespace
// Com_StyleEditor.
namespace Com_StyleEditor
{
    internal static class _
    {
        public static string g(int id)
        {
            return "#" + id;
        }
    }

    internal static class f
    {
        public static string ba(int id)
        {
            return "#" + id;
        }
    }

    internal static class CS
    {
        public static string m3(string literal)
        {
            return literal;
        }
    }

    internal static class AppLang
    {
        public const string CM03010108 = "CM03010108";
        public const string CM03010109 = "CM03010109";
        public const string CM09010301 = "CM09010301";
        public const string COM_CM08020077 = "COM_CM08020077";
        public const string COM_CM08020078 = "COM_CM08020078";
        public const string COM_CM08020079 = "COM_CM08020079";
        public const string COM_CM08020080 = "COM_CM08020080";
        public const string COM_CM08020081 = "COM_CM08020081";
        public const string COM_CM08020082 = "COM_CM08020082";
        public const string COM_CM08020083 = "COM_CM08020083";
        public const string COM_CM08020089 = "COM_CM08020089";
        public const string COM_CM08020092 = "COM_CM08020092";
        public const string COM_CM08020093 = "COM_CM08020093";
        public const string COM_CM08020094 = "COM_CM08020094";
        public const string COM_CM08020095 = "COM_CM08020095";
        public const string COM_CM08020098 = "COM_CM08020098";
        public const string COM_CM08020099 = "COM_CM08020099";
        public const string COM_CM08020100 = "COM_CM08020100";
        public const string COM_CM08020101 = "COM_CM08020101";
        public const string COM_CM08020102 = "COM_CM08020102";
        public const string COM_CM08020103 = "COM_CM08020103";
        public const string COM_CM08020104 = "COM_CM08020104";
        public const string COM_CM08020105 = "COM_CM08020105";
        public const string COM_CM08020106 = "COM_CM08020106";
        public const string COM_CM08020107 = "COM_CM08020107";
        public const string COM_CM08020108 = "COM_CM08020108";
        public const string COM_CM08020109 = "COM_CM08020109";
        public const string COM_CM08020110 = "COM_CM08020110";
        public const string COM_CM08020111 = "COM_CM08020111";
        public const string COM_CM08020113 = "COM_CM08020113";
        public const string COM_CM08020114 = "COM_CM08020114";
        public const string COM_CM08020115 = "COM_CM08020115";
        public const string COM_CM08020119 = "COM_CM08020119";
        public const string COM_CM08020120 = "COM_CM08020120";
        public const string COM_CM08020121 = "COM_CM08020121";
        public const string COM_CM08020122 = "COM_CM08020122";
        public const string COM_CM08020123 = "COM_CM08020123";
        public const string COM_CM08020125 = "COM_CM08020125";
        public const string COM_CM08020127 = "COM_CM08020127";
        public const string COM_CM08020128 = "COM_CM08020128";
        public const string COM_CM08020129 = "COM_CM08020129";
        public const string COM_CM08020130 = "COM_CM08020130";
        public const string COM_CM08020131 = "COM_CM08020131";
        public const string COM_CM08020132 = "COM_CM08020132";
        public const string COM_CM08020133 = "COM_CM08020133";
        public const string COM_CM08020134 = "COM_CM08020134";
        public const string COM_CM08020135 = "COM_CM08020135";
        public const string COM_CM08020136 = "COM_CM08020136";
        public const string COM_CM08020137 = "COM_CM08020137";
        public const string COM_CM08020138 = "COM_CM08020138";
        public const string COM_CM08020139 = "COM_CM08020139";
        public const string COM_CM08020140 = "COM_CM08020140";
        public const string COM_CM08020141 = "COM_CM08020141";
        public const string COM_CM08020142 = "COM_CM08020142";
        public const string COM_CM08020143 = "COM_CM08020143";
        public const string COM_CM08020144 = "COM_CM08020144";
        public const string COM_CM08020145 = "COM_CM08020145";
        public const string COM_CM08020146 = "COM_CM08020146";
        public const string COM_CM08020148 = "COM_CM08020148";
        public const string COM_CM08020149 = "COM_CM08020149";
        public const string COM_CM08020150 = "COM_CM08020150";
        public const string COM_CM08020152 = "COM_CM08020152";
        public const string COM_CM08020153 = "COM_CM08020153";
        public const string COM_CM08020154 = "COM_CM08020154";
        public const string COM_CM08020155 = "COM_CM08020155";
        public const string COM_CM08020156 = "COM_CM08020156";
        public const string COM_CM08020157 = "COM_CM08020157";
        public const string COM_CM08020158 = "COM_CM08020158";
        public const string COM_CM08020159 = "COM_CM08020159";
        public const string COM_CM08020160 = "COM_CM08020160";
        public const string COM_CM08020161 = "COM_CM08020161";
        public const string COM_CM08020162 = "COM_CM08020162";
        public const string COM_CM08020163 = "COM_CM08020163";
        public const string COM_CM08020165 = "COM_CM08020165";
        public const string COM_CM08020166 = "COM_CM08020166";
        public const string COM_CM08020168 = "COM_CM08020168";
        public const string COM_CM08020169 = "COM_CM08020169";
        public const string COM_CM08020170 = "COM_CM08020170";
        public const string COM_CM08020171 = "COM_CM08020171";
        public const string COM_CM08020172 = "COM_CM08020172";
        public const string COM_CM08020173 = "COM_CM08020173";
        public const string COM_CM08020174 = "COM_CM08020174";
        public const string COM_CM08020175 = "COM_CM08020175";
        public const string COM_CM08020176 = "COM_CM08020176";
        public const string COM_CM08020177 = "COM_CM08020177";
        public const string COM_CM08020180 = "COM_CM08020180";
        public const string COM_CM08020181 = "COM_CM08020181";
        public const string COM_CM08020182 = "COM_CM08020182";
        public const string COM_CM08020183 = "COM_CM08020183";
        public const string COM_CM08020184 = "COM_CM08020184";
        public const string COM_CM08020185 = "COM_CM08020185";
        public const string COM_CM08020186 = "COM_CM08020186";
        public const string COM_CM08020187 = "COM_CM08020187";
        public const string COM_CM08020188 = "COM_CM08020188";
        public const string COM_CM08020189 = "COM_CM08020189";
        public const string COM_CM08020190 = "COM_CM08020190";
        public const string COM_CM08020191 = "COM_CM08020191";
        public const string COM_CM08020192 = "COM_CM08020192";
        public const string COM_CM08020193 = "COM_CM08020193";
        public const string COM_CM08020194 = "COM_CM08020194";
        public const string COM_CM08020195 = "COM_CM08020195";
        public const string COM_CM08020196 = "COM_CM08020196";
        public const string COM_CM08020197 = "COM_CM08020197";
        public const string COM_CM08020198 = "COM_CM08020198";
        public const string COM_CM08020199 = "COM_CM08020199";
        public const string COM_CM08020200 = "COM_CM08020200";
        public const string COM_CM08020201 = "COM_CM08020201";
        public const string COM_CM08020202 = "COM_CM08020202";
        public const string COM_CM08020203 = "COM_CM08020203";
        public const string COM_CM08020204 = "COM_CM08020204";
        public const string COM_CM08020205 = "COM_CM08020205";
        public const string COM_CM08020206 = "COM_CM08020206";
        public const string COM_CM08020207 = "COM_CM08020207";
        public const string COM_CM08020208 = "COM_CM08020208";
        public const string COM_CM08020209 = "COM_CM08020209";
        public const string COM_CM08020210 = "COM_CM08020210";
        public const string COM_CM08020211 = "COM_CM08020211";
        public const string COM_CM08020212 = "COM_CM08020212";
        public const string COM_CM08020213 = "COM_CM08020213";
        public const string COM_CM08020214 = "COM_CM08020214";
        public const string COM_CM08020215 = "COM_CM08020215";
        public const string COM_CM08020216 = "COM_CM08020216";
        public const string COM_CM08020217 = "COM_CM08020217";
        public const string COM_CODEDEFINE = "COM_CODEDEFINE";
        public const string COM_CODEDEFINE_NAME = "COM_CODEDEFINE_NAME";
        public const string COM_CONFIG = "COM_CONFIG";
        public const string COM_CONFIG_CSS_GLOBAL = "COM_CONFIG_CSS_GLOBAL";
        public const string COM_IMG_THEME_3 = "COM_IMG_THEME_3";
        public const string COM_INSTALL_NAME_MANAGE = "COM_INSTALL_NAME_MANAGE";
        public const string LANG_CM03010115 = "LANG_CM03010115";
        public const string LANG_CM09010298 = "LANG_CM09010298";
        public const string LANG_CM09010303 = "LANG_CM09010303";
        public const string LANG_CM09010367 = "LANG_CM09010367";
        public const string LANG_CM09010368 = "LANG_CM09010368";
        public const string LANG_CM09010382 = "LANG_CM09010382";
        public const string LANG_CM09010403 = "LANG_CM09010403";
        public const string LANG_COLLECTNAME = "LANG_COLLECTNAME";
        public const string LANG_COM_CONTRIBUTEDATE = "LANG_COM_CONTRIBUTEDATE";
        public const string LANG_COM_INFO_CONTRIBUTECONTENT = "LANG_COM_INFO_CONTRIBUTECONTENT";
        public const string LANG_CONFIG_NAME = "LANG_CONFIG_NAME";
        public const string LANG_FILTER_CLASS = "LANG_FILTER_CLASS";
        public const string LANG_FILTER_SETCSS = "LANG_FILTER_SETCSS";
        public const string LANG_FILTER_SETCSSTYLE = "LANG_FILTER_SETCSSTYLE";
        public const string LANG_FILTER_SETSTYLE = "LANG_FILTER_SETSTYLE";
        public const string LANG_FILTER_STYLELOOK = "LANG_FILTER_STYLELOOK";
        public const string LANG_FILTER_TRANTOSET = "LANG_FILTER_TRANTOSET";
        public const string LANG_GENERAL_STR_45671 = "LANG_GENERAL_STR_45671";
        public const string LANG_GENERAL_STR_45672 = "LANG_GENERAL_STR_45672";
        public const string LANG_GENERAL_STR_45680 = "LANG_GENERAL_STR_45680";
        public const string LANG_SET_STYLELOOKCSSTYLE = "LANG_SET_STYLELOOKCSSTYLE";
        public const string LANG_STYLE_CN_COLORTEXT = "LANG_STYLE_CN_COLORTEXT";
        public const string LANG_STYLE_CN_CONTAINER = "LANG_STYLE_CN_CONTAINER";
        public const string LANG_STYLE_CN_IMAGE = "LANG_STYLE_CN_IMAGE";
        public const string LANG_STYLE_CN_KEY = "LANG_STYLE_CN_KEY";
        public const string LANG_STYLE_CN_TITLE = "LANG_STYLE_CN_TITLE";
        public const string LANG_SYSTEMTYPE = "LANG_SYSTEMTYPE";
        public const string XN1001 = "XN1001";
        public const string XN1002 = "XN1002";
        public const string XN1003 = "XN1003";
        public const string XN1004 = "XN1004";
        public const string XN1005 = "XN1005";
        public const string XN1006 = "XN1006";
        public const string XN1007 = "XN1007";
        public const string XN1009 = "XN1009";
        public const string XN1010 = "XN1010";
        public const string XN1011 = "XN1011";
        public const string XN1012 = "XN1012";
        public const string XN1013 = "XN1013";
        public const string XN1014 = "XN1014";
    }
}
