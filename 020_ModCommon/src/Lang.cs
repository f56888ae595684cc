namespace Mod_Common
{
    /// <summary>
    /// Keys, defaults and markup of the article detail module (DrawModArticleShow).
    /// </summary>
    public static class Lang
    {
        // The blocks of an article, one character each; the layout attribute lists them in the
        // order they are drawn. The title's and the summary's characters are also the names of
        // the request's article id and catalog id.
        public const string ArticleID = "a";
        public const string InfoBlock = "i";
        public const string CatalogID = "c";
        public const string ContentBlock = "t";

        // Attribute keys.
        public const string CurrentID = "mod_common_article_id";
        public const string ContainerStyle = "mod_common_article_layout";
        public const string ContentVisible = "mod_common_article_content";
        public const string TitleVisible = "mod_common_article_title";
        public const string InfoVisible = "mod_common_article_info";
        public const string SummaryVisible = "mod_common_article_summary";
        public const string PageVisible = "mod_common_article_page";
        public const string PageTitleStyle = "mod_common_article_page_title";
        public const string PageLinkStyle = "mod_common_article_page_link";

        // Defaults.
        public const string DefaultContainerStyle = ArticleID + InfoBlock + CatalogID + ContentBlock;
        public const string DefaultTitleStyle = "font-size:16px;font-weight:bold;text-align:center;";
        public const string DefaultInfoStyle = "color:#999999;text-align:center;";
        public const string DefaultSummaryStyle = "color:#666666;";
        public const string DefaultPageTitleStyle = "font-weight:bold;";
        public const string DefaultPageLinkStyle = "";
        // Flags are "1" and "0"; "0" is also an id that names nothing, as a missing id becomes
        // after NormalizeKey.
        public const string TrueString = "1";
        public const string FalseString = "0";

        // Columns of Article and ArticleDetail.
        public const string F_Id = "id";
        public const string F_CatalogId = "catalogid";
        public const string F_ArticleId = "articleid";

        /// <summary>The query of a link to an article (the article id follows).</summary>
        public const string S_ModArticleDetails = "?" + ArticleID + "=";

        // The catalog plugin and its method that gives a catalog's tree node by id.
        public const string Mod_Catalog = "Com_CatalogEditor";
        public const string DrawModCatalog_GetCatalog = "GetTreeNode";

        // Names looked up through GetNodeName.
        public const string Module = "文章详情";
        public const string Article = "文章";
        public const string NodeArticleDetailsEmpty = "文章内容为空";
        public const string NodeArticleClearContent = "首层不推荐使用通用控件";
        public const string NodeArticlePage = "上一篇/下一篇";

        // Markup: FmtDiv {0} a name; FmtTag2 {0} text, {1} style attribute; FmtArticleInfo {0}
        // time, {1} editor, {2} style attribute; FmtView2 {0} title, {1} style attribute, {2}{3}
        // the link's tags.
        public const string FmtDiv = "<div>【{0}】</div>";
        public const string FmtTag2 = "<div{1}>{0}</div>";
        public const string FmtArticleInfo = "<div{2}>{0} {1}</div>";
        public const string FmtView2 = "<div{1}>{2}{0}{3}</div>";
        public const string FmtStyle = " style=\"";
        public const string FmtStyleEnd = "\"";
        public const string Format7 = "yyyy-MM-dd HH:mm";
        public const string FmtMsg2 = "【文章详情({0})】";
        public const string ErrMsg = "【文章详情模式】";

        // The site's details an article's body may name (as in the text module).
        public const string CompanyFax = "[MyFax]";
        public const string CompanyTel = "[MyTel]";
        public const string CompanyAdress = "[MyAddress]";
        public const string CompanyEmail = "[MyMail]";
        public const string CompanyTitle = "[MyTitle]";
        public const string CompanyHotline = "[MyHotline]";
        public const string CompanyMobile = "[MyMobile]";
        public const string CompanyZipCode = "[MyZipCode]";
        public const string CompanyRecord = "[MyRecord]";

        // Blocks taken out of the body in edit mode: the marks that must both be present and the
        // expressions of each block's three spellings.
        public const string Scrip1 = "<script";
        public const string Scrip2 = "</script>";
        public const string Object1 = "<object";
        public const string Object2 = "</object>";
        public const string Style1 = "<style";
        public const string Style2 = "</style>";
        public const string Expr1 = "<script.*?</script>";
        public const string Expr2 = "<Script.*?</Script>";
        public const string Expr3 = "<SCRIPT.*?</SCRIPT>";
        public const string Expr4 = "<object.*?</object>";
        public const string Expr5 = "<Object.*?</Object>";
        public const string Expr6 = "<OBJECT.*?</OBJECT>";
        public const string Expr7 = "<style.*?</style>";
        public const string Expr8 = "<Style.*?</Style>";
        public const string Expr9 = "<STYLE.*?</STYLE>";
    }
}
