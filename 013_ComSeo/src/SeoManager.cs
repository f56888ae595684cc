/*
 * Serves the admin side of an SEO plugin. It renders the tool shell and its tab pages as HTML, and
 * it saves title, keyword, description, fast-load, CSS-merge, URL-rewrite and 301 settings, then
 * asks the Html and Sys plugins to regenerate their pages. Every public action first asks the
 * permission proxy for Browse or Save rights and answers with an AjaxResult serialized to JSON:
 * code 1 for success, 0 for failure, 2 for missing rights. Tab 1 fills a static list of system
 * page files that Save later walks by index, so that tab must be loaded before its edits are
 * posted. UpdateSitemap recounts articles and products per catalog, reloads the static caches, and
 * walks the catalog tree with GetChildHtml to fill the shared Sitemaper before writing sitemap.xml
 * and Sitemap.html.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading;
using System.Web;
using Any;
using Any.Arithmetic;
using Any.Arithmetic.Tree;
using Any.Com;
using Com_User;
using Any.Core;
using Any.Core.AOPProcessor;
using Any.Core.ORM;
using Any.Engine;
using Any.Helper;
using Any.IO;
using Any.Model;

namespace Com_Seo
{
    /// <summary>
    /// SEO优化工具类
    /// </summary>
    public partial class SeoManager : IWebStageToolbar, IWebStageTopbar, ILang, IPlugin, IRights
    {
        #region 权限检查
        /// <summary>
        /// Every public action checks rights through this proxy. Browse gates the read-only pages,
        /// and Save gates every action that writes files or settings. Calls go through the proxy
        /// built from the two processors passed here.
        /// </summary>
        ISeoPermit permit = AopManager.CreateDynaProxy<ISeoPermit>(new SeoPermitProcessor(), new PermissionProcessor());
        #endregion

        #region 属性

        /// <summary>
        /// 栏目分类列表
        /// </summary>
        private static List<string> htmlCategroyFile = new List<string>();
        /// <summary>
        /// 访问数据库对象
        /// </summary>
        private static IORM dbOrm = new ORMManager();
        /// <summary>
        /// 栏目文章数量
        /// </summary>
        private static List<ArticleCount> articleCountList = new List<ArticleCount>();
        /// <summary>
        /// 栏目产品数量
        /// </summary>
        private static List<ProductCount> productCountList = new List<ProductCount>();
        /// <summary>
        /// 网站地图对象
        /// </summary>
        private static Sitemaper sitemaper = new Sitemaper();
        /// <summary>
        /// 最后一次更新地图时间
        /// </summary>
        private static DateTime mapCacheTime = default(DateTime);

        #endregion

        #region 公共方法

        #region 获取SEO页
        /// <summary>
        /// 获取SEO页
        /// </summary>
        /// <returns>获取SEO页</returns>
        public string GetSeo()
        {
            // Builds the complete admin page for the tool. Without Browse rights it returns only
            // the no-rights text.
            bool browse = permit.Browse();
            if (!browse)
            {
                // Without Browse rights the caller gets the no-rights text plus the icon script,
                // not the page wrapped by the web stage toolbar.
                return SystemLang.NO_RIGHTS + GetPlugNoRightsHtml();
            }
            // The three theme resources are resolved relative to the site root. The icon and CSS
            // paths reach the browser through gifUrlStr below, and Seo.js is injected by the
            // generated script.
            string iconSrc = IOHelper.GetRelativeRootPath(AdminInfo.THEME_PATH_IMAGE + "icon.png");
            string seoJsFilePath = IOHelper.GetRelativeRootPath(AdminInfo.THEME_PATH_JAVASCRIPT + "Seo.js");
            string cssFilePath = IOHelper.GetRelativeRootPath(AdminInfo.THEME_PATH_CSS + "Seo.css");

            //添加顶部菜单自定义容器
            StringBuilder arrHtmlCode = new StringBuilder("<div id=\"divMenu\"></div>");
            // {DoubleEnter} stays a literal placeholder in the markup; nothing in this method
            // replaces it.
            arrHtmlCode.Append("{DoubleEnter}");
            arrHtmlCode.Append("<div class=\"manager w980\">");

            // gifUrlStr becomes the head content passed to GetHtmlWithToolBar. It declares the
            // gifUrl and seoFileUrl script variables that the first two add_css calls in arrJsCode
            // read, so both strings must end up on the same page.
            StringBuilder gifUrlStr = new StringBuilder();
            gifUrlStr.Append(StringHelper.GetCssQuoteCode(string.Format("    var gifUrl = \"{0}\";\r\n", iconSrc)));
            gifUrlStr.Append(StringHelper.GetCssQuoteCode(string.Format("    var seoFileUrl = \"{0}\";\r\n", cssFilePath)));

            //添加菜单容器的外容器，整个模块的工具集合
            arrHtmlCode.Append("<div id=\"divSeoTitle\" class=\"title\">");
            arrHtmlCode.Append("</div>");
            // The menu and paging containers are emitted empty. This method writes nothing into
            // them, so their content has to come from the client side.
            arrHtmlCode.Append("<div id=\"divSeoContainer\" class=\"clearfix\">");
            arrHtmlCode.Append("<div id=\"divSeoMenu\" class=\"left\"></div>");
            arrHtmlCode.Append("<div id=\"divSeoRight\" class=\"right\">");
            arrHtmlCode.Append("<div id=\"divSeoPaging\" class=\"list\">");
            arrHtmlCode.Append("</div>");
            arrHtmlCode.Append("</div>");
            arrHtmlCode.Append("</div></div>");

            // Script order: load the two styles, register the keydown hook, then on window load
            // create ts with the plugin name and run SetSeoMenu and LoadSeoMenu. SetSeoMenu and
            // key_ctrl_f5_press are declared further down the same script and exist by the time
            // onload fires.
            StringBuilder arrJsCode = new StringBuilder("var doc = document;\r\n");
            arrJsCode.Append("add_css(gifUrl, \"head\", \"style\");\r\n");
            arrJsCode.Append("add_css(seoFileUrl, \"head\", \"link\");\r\n");
            arrJsCode.Append("add_eventListener(doc, \"keydown\", function (ev) {ev = ev || window.event; key_ctrl_f5_press(ev);});\r\n");
            arrJsCode.Append("var ts = null;\r\n");
            arrJsCode.Append("window.onload = function () {");
            // The doubled braces are string.Format escapes, so the script receives a literal
            // object such as ts = { Name: "..." } holding the localized plugin name.
            arrJsCode.Append(string.Format("    ts = {{ Name: \"{0}\" }};", GetNodeName("Name")));
            arrJsCode.Append("    SetSeoMenu();");
            arrJsCode.Append("    LoadSeoMenu(ts);");
            arrJsCode.Append("};");
            arrJsCode.Append("\r\n");
            // add_css with the "script" type appends Seo.js to the head; it is the same helper
            // that loads the two styles.
            arrJsCode.Append(string.Format("{0}\r\n", string.Format("add_css(\"{0}\", \"head\", \"script\");", seoJsFilePath)));
            arrJsCode.Append(string.Format("{0}\r\n", string.Format("add_css(\"{0}\", \"head\", \"script\");", seoJsFilePath)));

            //添加模块选项卡
            StringBuilder arrMenu = new StringBuilder();
            arrMenu.Append("<div class=\"menu clearfix\" id=\"divSeo\">");
            arrMenu.Append("{MenuHtml}");
            arrMenu.Append("</div>");

            // Tab list for the left menu, with ids 1 to 7 in display order. Only the first node
            // gets 1 as its third argument and the rest 0, and the last node takes one extra
            // argument. The list is serialized to JSON, shortened by GetShort and assigned to
            // ts.SeoManager inside SetSeoMenu.
            List<TreeNode> menuList = new List<TreeNode>();
            menuList.Add(new TreeNode(1, SeoLang.SYSTEM_SET, 1));
            menuList.Add(new TreeNode(2, SeoLang.TITLE_SET, 0));
            menuList.Add(new TreeNode(3, SeoLang.KEYWORD_SET, 0));
            menuList.Add(new TreeNode(4, SeoLang.DESCRIPTION_SET, 0));
            menuList.Add(new TreeNode(5, SeoLang.EXTEND_FUNC, 0));
            menuList.Add(new TreeNode(6, SeoLang.SITE_MAP, 0));
            menuList.Add(new TreeNode(7, SeoLang.ABOUT, 0, 1));
            string menuJson = StringHelper.GetShort(ConvertHelper.GetJsonFromObject<List<TreeNode>>(menuList));
            arrJsCode.Append("function SetSeoMenu() {");
            arrJsCode.Append(string.Format("    ts.SeoManager = {0};", menuJson));
            // The menu markup is embedded between single quotes in the script, so it must not
            // contain a single quote or a line break. {MenuHtml} stays a literal placeholder in
            // that string.
            arrJsCode.Append(string.Format("    ts.SeoHtml = '{0}';", arrMenu.ToString()));
            arrJsCode.Append("    LoadSeoMenu(ts);");
            arrJsCode.Append("};");
            arrJsCode.Append("function key_ctrl_f5_press(ev) {");
            // When Ctrl is held with key code 116, the handler injects Seo.js again. It always
            // returns true, so it does not cancel the browser's own handling of the key.
            arrJsCode.Append(string.Format("    if (ev.ctrlKey && 116 == ev.keyCode) {{ add_css(\"{0}\", \"head\", \"script\"); }}", seoJsFilePath));
            arrJsCode.Append("    return true;");
            arrJsCode.Append("\r\n");
            arrJsCode.Append("};");

            // All collected script is wrapped once by GetJavaScriptCode and appended after the
            // markup.
            arrHtmlCode.Append(StringHelper.GetJavaScriptCode(arrJsCode.ToString()));

            IWebStage webStage = new WebStageManager();
            // The web stage receives the "Com_Seo" key, the head content and the body, and returns
            // the final page with the toolbar.
            return webStage.GetHtmlWithToolBar("Com_Seo", gifUrlStr.ToString(), arrHtmlCode.ToString());
        }
        #endregion

        #region 分页页面显示
        /// <summary>
        /// 分页页面显示
        /// </summary>
        /// <param name="pageId">页面编号</param>
        /// <returns>分页页面</returns>
        public string GetPaging(int pageId)
        {
            // Builds the body of one settings tab and returns it as JSON. It returns code 1 with
            // the HTML when Browse passes, and code 2 with the no-rights text otherwise. A pageId
            // outside 1 to 7 still returns code 1, with an empty string.
            bool browse = permit.Browse();
            AjaxResult jsonBack = null;
            if (browse)
            {
                StringBuilder pagingHtml = new StringBuilder();
                AppWebProvider webProvider = new AppWebProvider();
                CompanySetting sysSetting = webProvider.GetCompanySetting();
                List<string[]> htmlArr = new List<string[]>();

                // Each option pair is a label followed by a value. When IsUrlRewrite is 0, the
                // allow option (value 1) comes first; otherwise the forbid option (value 0) comes
                // first. The STATE select on tab 5 is given an empty current value, so no option
                // is marked selected and the browser shows whichever pair is first.
                if (sysSetting.IsUrlRewrite == 0)
                {
                    htmlArr.Add(new string[] { "允许", "1" });
                    htmlArr.Add(new string[] { "禁止", "0" });
                }
                else
                {
                    htmlArr.Add(new string[] { "禁止", "0" });
                    htmlArr.Add(new string[] { "允许", "1" });
                }

                // Shared sizes for GetPagingChildHtml. txtW is the control width in pixels. The
                // last int is a maxlength for text inputs (100 for titles, pW 20 elsewhere) but a
                // height in pixels for textareas, so txtWTitle makes the keyword and description
                // boxes 200px tall.
                const int txtW = 350;
                const int pW = 20;
                const int txtWTitle = 200;
                switch (pageId)
                {
                    case 1:
                        #region 获取系统设置页
                        pagingHtml.Append("<div class=\"list\">");
                        pagingHtml.Append("<div class=\"list-head\" id=\"headSystem\"></div>");

                        pagingHtml.Append(GetPagingChildHtml(ParamsType.TEXT, "SetPageTitle", SeoLang.PAGE_TITLE, sysSetting.PageTitle == null ? string.Empty : sysSetting.PageTitle, txtW, 100, true));
                        pagingHtml.Append(GetPagingChildHtml(ParamsType.TEXTH, "SetKeywords", SeoLang.PAGE_KEYWORDS, sysSetting.PageKeywords, txtW, txtWTitle, true));
                        pagingHtml.Append(GetPagingChildHtml(ParamsType.TEXTH, "SetDescription", SeoLang.PAGE_DESCRIPTION, sysSetting.PageDescription, txtW, txtWTitle, true));

                        // The system page list comes from the Sys plugin's GetSysPage as a
                        // DataSet. Its first table is read directly below, so this tab depends on
                        // that call returning a DataSet with at least one table.
                        PluginManager sys = new PluginManager("Sys");
                        object sysPages = sys.ExcuteMethod("GetSysPage", new object[] { string.Empty });
                        DataSet pages = null == sysPages ? null : sysPages as DataSet;

                        TextManager textManager = new TextManager();
                        string seoContent = string.Empty;
                        string seoTitle = string.Empty;
                        string seoKeywords = string.Empty;
                        string seoDescription = string.Empty;
                        int i = 0;

                        // The count shown here covers every row, including rows skipped below
                        // because their PageFile is not an .html file.
                        pagingHtml.Append(GetPagingChildHtml(ParamsType.TEXT, "SetAllPage", "所有系统页", pages.Tables[0].Rows.Count.ToString(), txtW, pW, false));
                        pagingHtml.Append("<div class=\"list\">");
                        pagingHtml.Append(GetPagingChildHtml(ParamsType.TITLENOTE, string.Empty, string.Format("系统页SEO[{0}]", pages.Tables[0].Rows.Count), "建议系统页至少四行信息[title][keywords][description]+头部说明", txtW, pW, true));
                        pagingHtml.Append("<div class=\"list\">");
                        pagingHtml.Append("<div class=\"list-head\" id=\"headSysPage\"></div>");
                        foreach (DataRow dr in pages.Tables[0].Rows)
                        {
                            // Only rows whose PageFile contains ".html" in any letter case are
                            // shown. i counts only those rows, so the ids SetPageTitle0,
                            // SetPageTitle1 and so on follow the order of the accepted rows.
                            if (dr["PageFile"] != null && !string.IsNullOrEmpty(dr["PageFile"].ToString()) && -1 != dr["PageFile"].ToString().ToLower().IndexOf(".html"))
                            {
                                // htmlCategroyFile is static and shared by every instance. Each
                                // file is recorded once, and the list stops growing once it holds
                                // as many entries as the table has rows. Save later pairs entry n
                                // of this list with the nth posted title, keyword and description,
                                // so the posted values must follow the order of these ids.
                                if (htmlCategroyFile.Count < pages.Tables[0].Rows.Count && !htmlCategroyFile.Contains(dr["PageFile"].ToString()))
                                {
                                    htmlCategroyFile.Add(dr["PageFile"].ToString());
                                }
                                // Current values are read straight from the page file: the first
                                // title element, then the content attribute of the keywords and
                                // description meta tags. The patterns are non-greedy and span line
                                // breaks.
                                seoContent = IOHelper.GetFileText(dr["PageFile"].ToString());
                                seoTitle = textManager.Test(seoContent, "<title>(.|\n|\r)*?<\\/title>").Frist().ToString();
                                seoKeywords = textManager.Test(seoContent, "keywords\" content=\"(.|\n|\r)*?\"").Second("content=\"").ToString();
                                seoDescription = textManager.Test(seoContent, "description\" content=\"(.|\n|\r)*?\"").Second("content=\"").ToString();
                                pagingHtml.Append("<div class=\"list\">");

                                pagingHtml.Append("<div class=\"list\">");
                                // A TITLE row ignores the option list passed with it; only STATE
                                // rows render options.
                                pagingHtml.Append(GetPagingChildHtml(ParamsType.TITLE, "SetSysSEO", "页面名称： ", string.Format("【{0}】", dr["PageFile"].ToString()), txtW, pW, true, htmlArr));
                                pagingHtml.Append(GetPagingChildHtml(ParamsType.TEXT, "SetPageTitle" + i, SeoLang.PAGE_TITLE, seoTitle, txtW, 100, true));
                                pagingHtml.Append(GetPagingChildHtml(ParamsType.TEXTH, "SetKeywords" + i, SeoLang.PAGE_KEYWORDS, seoDescription, txtW, txtWTitle, true));
                                pagingHtml.Append(GetPagingChildHtml(ParamsType.TEXTH, "SetDescription" + i, SeoLang.PAGE_DESCRIPTION, seoKeywords, txtW, txtWTitle, true));

                                i++;
                            }
                        }
                        #endregion
                        break;
                    case 2:
                        #region 获取快速加载页
                        pagingHtml.Append("<div class=\"list\">");
                        pagingHtml.Append("<div class=\"list-head\" id=\"headFastLoad\"></div>");
                        // The radio label gets class onStatus when IsFastload is 1 and onDefStatus
                        // otherwise, through the "FastLoad" token that GetPagingChildHtml tests.
                        // The note text goes into the label's title attribute.
                        pagingHtml.Append(GetPagingChildHtml(ParamsType.LABEL_R, "RadioSoftLoad", SeoLang.FAST_LOAD, 1 == sysSetting.IsFastload ? "FastLoad" : "NotFastLoad", "加载按需限制模块数量，不影响基本功能使用", txtW, pW, true));
                        pagingHtml.Append(GetPagingChildHtml(ParamsType.TITLENOTE, string.Empty, "【1】优化目标", SeoLang.FAST_LOAD_NOTE, txtW, pW, true));
                        pagingHtml.Append(GetPagingChildHtml(ParamsType.TITLENOTE, string.Empty, "【2】此页面语言", "目前语言仅支持中文简体 (zh-CN)", txtW, pW, true));
                        #endregion
                        break;
                    case 3:
                        #region 获取CSS合并页
                        pagingHtml.Append("<div class=\"list\">");
                        pagingHtml.Append("<div class=\"list-head\" id=\"headCssMerge\"></div>");
                        // CSS merge counts as on whenever FastCssCode is non-empty. SetCssMerge
                        // stores the merged file's code there when enabling and clears it when
                        // disabling.
                        pagingHtml.Append(GetPagingChildHtml(ParamsType.LABEL_R, "RadioCssFile", SeoLang.FAST_CSS,
                                !String.IsNullOrEmpty(sysSetting.FastCssCode) ? "FastLoad" : "NotFastLoad", "加载按需限制模块数量，不影响基本功能使用", txtW, pW, true));
                        pagingHtml.Append(GetPagingChildHtml(ParamsType.TITLENOTE, string.Empty, "【1】优化目标", SeoLang.FAST_CSS_NOTE, txtW, pW, true));
                        #endregion
                        break;
                    case 4:
                        #region 获取功能说明页
                        pagingHtml.Append("<div class=\"list\">");
                        pagingHtml.Append("<div class=\"list-head\" id=\"headAbout\"></div>");
                        pagingHtml.Append(GetPagingChildHtml(ParamsType.TITLE, "SetSysSEO", "功能说明", SeoLang.CATE_INFO, txtW, pW, true, htmlArr));
                        pagingHtml.Append(GetPagingChildHtml(ParamsType.TITLE, "SetSysSEO", "功能说明", SeoLang.FAST_INFO2, txtW, pW, true, htmlArr));
                        pagingHtml.Append(GetPagingChildHtml(ParamsType.TITLE, "SetSysSEO", "功能说明", SeoLang.FAST_INFO, txtW, pW, true, htmlArr));
                        pagingHtml.Append(GetPagingChildHtml(ParamsType.TITLENOTE, string.Empty, "【关于】", "SEO优化工具", txtW, pW, true));
                        #endregion
                        break;
                    case 5:
                        #region 扩展功能
                        pagingHtml.Append("<div class=\"list\">");
                        pagingHtml.Append("<div class=\"list-head\" id=\"headExtend\"></div>");
                        // A STATE row renders a select from htmlArr. Its current value is empty
                        // and matches no label, so no option carries selected.
                        pagingHtml.Append(GetPagingChildHtml(ParamsType.STATE, "状态", "栏目页第一Title处理", string.Empty, txtW, pW, true, htmlArr));
                        pagingHtml.Append(GetPagingChildHtml(ParamsType.TITLE, "SetSysSEO", "功能说明", "提高搜索引擎对Title的识别，主要解决栏目页第一Title标签内容与网站Title一致问题", txtW, pW, true, htmlArr));
                        pagingHtml.Append(GetPagingChildHtml(ParamsType.TITLE, "SetSysSEO", "【2】特别提示", SeoLang.HTML_INFO, txtW, pW, true, htmlArr));
                        #endregion
                        break;
                    case 6:
                        #region 301Rewrite
                        pagingHtml.Append("<div class=\"list\">");
                        pagingHtml.Append("<div class=\"list\">");
                        pagingHtml.Append("<div class=\"list-head\" id=\"headRewrite\"></div>");
                        // Shows the stored Rewrite301 text in an input limited to 100 characters;
                        // Set stores that text HTML-encoded.
                        pagingHtml.Append(GetPagingChildHtml(ParamsType.TEXT, "Set301Rewrite", SeoLang.R301_Rewrite, sysSetting.Rewrite301, txtW, 100, true));
                        pagingHtml.Append(GetPagingChildHtml(ParamsType.TITLE, "SetRewriteNote", "【2】特别提示", "http://www.old-site.example/___http://www.new-site.example", txtW, pW, true, htmlArr));
                        #endregion
                        break;
                    case 7:
                        #region 关于优化
                        pagingHtml.Append("<div class=\"list\">");
                        pagingHtml.Append("<div class=\"list-head\" id=\"headOptimize\"></div>");
                        StringBuilder staticInfo = new StringBuilder("<p>1、静态化是把动态页面预先生成HTML文件，访问时直接读取文件。</p>");
                        staticInfo.Append("<p>2、静态页面无需查询数据库，响应速度更快。</p>");
                        staticInfo.Append("<p>3、搜索引擎更容易抓取和收录静态地址。</p>");
                        staticInfo.Append("<p>4、静态地址结构简单，便于访客记忆和分享。</p>");
                        staticInfo.Append("<p>5、静态页面减少服务器运算，降低资源占用。</p>");
                        staticInfo.Append("<p>6、内容更新后需要重新生成对应的静态页面。</p>");
                        staticInfo.Append("<p>7、修改系统设置后会自动重新生成全部页面。</p>");
                        staticInfo.Append("<p>8、栏目与文章页面可通过URL重写模拟静态地址。</p>");
                        staticInfo.Append("<p>9、开启快速加载后部分动态页面将指向静态文件。</p>");
                        staticInfo.Append("<p>10、请勿手动修改生成目录中的静态文件。</p>");
                        staticInfo.Append("<p>11、删除首页静态文件后首页将以动态方式显示。</p>");
                        staticInfo.Append("<p>12、建议在网站内容稳定后再进行全站静态化。</p>");
                        staticInfo.Append("<p>13、静态化不影响后台管理功能的正常使用。</p>");
                        StringBuilder optimizeInfo = new StringBuilder("<p>1、合理的Title能让搜索引擎准确识别页面主题。</p>");
                        optimizeInfo.Append("<p>2、Keywords应与页面内容相关，数量不宜过多。</p>");
                        optimizeInfo.Append("<p>3、Description用于搜索结果摘要，建议简洁明了。</p>");
                        optimizeInfo.Append("<p>4、每个页面应使用不同的Title与Description。</p>");
                        optimizeInfo.Append("<p>5、网站地图有助于搜索引擎发现全部页面。</p>");
                        optimizeInfo.Append("<p>6、sitemap.xml供搜索引擎抓取，sitemap.html供访客浏览。</p>");
                        optimizeInfo.Append("<p>7、合并CSS文件可减少页面请求次数。</p>");
                        optimizeInfo.Append("<p>8、快速加载可减少首次访问时加载的模块。</p>");
                        optimizeInfo.Append("<p>9、301重定向可在更换域名时保留原有收录。</p>");
                        optimizeInfo.Append("<p>10、栏目页第一Title优化可避免与网站Title重复。</p>");
                        optimizeInfo.Append("<p>11、优化效果通常需要一段时间才能体现。</p>");
                        optimizeInfo.Append("<p>12、请定期更新网站地图，保持内容同步。</p>");
                        optimizeInfo.Append("<p>13、优化应以提供有价值的内容为基础。</p>");
                        // Both lists render as TITLE rows, which use only the title and value; the
                        // width and length arguments have no effect for this type.
                        pagingHtml.Append(GetPagingChildHtml(ParamsType.TITLE, "SetSysSEO", "关于静态优化", staticInfo.ToString(), txtW, 100, true));
                        pagingHtml.Append(GetPagingChildHtml(ParamsType.TITLE, "SetSysSEO", "关于优化作用", optimizeInfo.ToString(), txtW, 100, true));
                        #endregion
                        break;
                }

                // Code 1 carries the assembled HTML. As in every other action, the serialized JSON
                // is passed through GetShort before it is returned.
                jsonBack = new AjaxResult(1, pagingHtml.ToString());
            }
            else
            {
                jsonBack = new AjaxResult(2, GetPlugNoRightsHtml());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(jsonBack));
        }
        #endregion

        #region 快速访问
        /// <summary>
        /// 快速访问
        /// </summary>
        /// <param name="softIsFastLoad">是否快速加载，1加载，0不加载</param>
        /// <returns>JSON反馈</returns>
        public string SetFast(string softIsFastLoad)
        {
            // Turns fast loading on or off. "true" or "1" selects 1, and any other text, including
            // null, selects 0. TryParse then always succeeds on the normalized string.
            bool save = permit.Save();
            AjaxResult jsonBack = null;
            if (save)
            {
                try
                {
                    AppWebProvider webProvider = new AppWebProvider();
                    webProvider.GetCompanySetting();

                    int isFastLoad = 0;

                    softIsFastLoad = "true" == softIsFastLoad || "1" == softIsFastLoad ? "1" : "0";
                    int.TryParse(softIsFastLoad, out isFastLoad);

                    // The generated static index.html is deleted before the flag changes.
                    // DeleteDefaultHtml repeats the Save check, and its JSON result is ignored
                    // here.
                    DeleteDefaultHtml();

                    IORMSession ormSession = new ORMSessionManager();
                    ormSession.BeginTransaction();
                    // The update targets the settings row whose key equals 1, inside a transaction
                    // on the Setting source. CommitTransaction returns the affected row count; 0
                    // means no row matched and is reported as a plain failure.
                    ormSession.UpdateBy<CompanySetting>(new SetNode(string.Format("IsFastload={0}", isFastLoad)), Expression.WhereKeyEqual(1));
                    int cnt = ormSession.CommitTransaction(DBSource.Setting);
                    if (0 < cnt)
                    {
                        // The copy cached in GlobalContext is patched to match the database, so
                        // code reading GlobalContext sees the new value without reloading
                        // settings. The Html and Sys plugins then run CreateAll, in that order.
                        GlobalContext context = new GlobalContext();
                        context.SysSetting.IsFastload = isFastLoad;
                        PluginManager pHtml = new PluginManager("Html");
                        pHtml.ExcuteMethodNone("CreateAll", null);
                        PluginManager pSys = new PluginManager("Sys");
                        pSys.ExcuteMethodNone("CreateAll", null);
                        jsonBack = new AjaxResult(1, SystemLang.SUCCESS);
                    }
                    else
                    {
                        jsonBack = new AjaxResult(0, GetNodeName("Operate"));
                    }
                }
                catch (Exception ex)
                {
                    // The error text is built from the inner exception when it has a message,
                    // otherwise from the outer one. That message is passed to GetNodeName as a
                    // language key, which returns an empty string when no node matches, so the
                    // part after the colon is often blank. If the lookup itself throws, only the
                    // generic Operate text is returned.
                    try
                    {
                        if (ex.InnerException != null && !string.IsNullOrEmpty(ex.InnerException.Message))
                        {
                            jsonBack = new AjaxResult(0, string.Format("{0}：{1}", GetNodeName("Operate"), GetNodeName(ex.InnerException.Message)));
                        }
                        else
                        {
                            jsonBack = new AjaxResult(0, string.Format("{0}：{1}", GetNodeName("Operate"), GetNodeName(ex.Message)));
                        }
                    }
                    catch
                    {
                        jsonBack = new AjaxResult(0, GetNodeName("Operate"));
                    }
                }
            }
            else
            {
                jsonBack = new AjaxResult(2, GetPlugNoRightsHtml());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(jsonBack));
        }
        #endregion

        #region 打开关闭CSS合并功能
        /// <summary>
        /// 打开关闭CSS合并功能
        /// </summary>
        /// <param name="softIsFastCss">css合并功能，1开启，0不开启</param>
        /// <returns>JSON反馈</returns>
        public string SetCssMerge(string softIsFastCss)
        {
            // Enabling builds the merged CSS through FastMergeCss, which writes its code to
            // FastCssCode itself; a non-empty code counts as one changed row. Disabling clears
            // FastCssCode in its own transaction and uses the committed row count.
            bool save = permit.Save();
            AjaxResult jsonBack = null;
            if (save)
            {
                try
                {
                    AppWebProvider webProvider = new AppWebProvider();
                    webProvider.GetCompanySetting();

                    int isFastCss = 0;
                    softIsFastCss = "true" == softIsFastCss || "1" == softIsFastCss ? "1" : "0";
                    int.TryParse(softIsFastCss, out isFastCss);
                    int cntNumP = 0;
                    string cssFileName = string.Empty;
                    if (1 == isFastCss)
                    {
                        cssFileName = FastMergeCss();
                        cntNumP = string.IsNullOrEmpty(cssFileName) ? 0 : 1;
                    }
                    else
                    {
                        IORMSession ormSession = new ORMSessionManager();
                        ormSession.BeginTransaction();
                        ormSession.UpdateBy<CompanySetting>(new SetNode("FastCssCode=''"), Expression.WhereKeyEqual(1));
                        cntNumP = ormSession.CommitTransaction(DBSource.Setting);
                    }

                    if (0 < cntNumP)
                    {
                        GlobalContext context = new GlobalContext();
                        // cssFileName is empty on the disable path, so the cached FastCssCode is
                        // cleared too, matching the empty value written to the database.
                        context.SysSetting.FastCssCode = cssFileName;
                        PluginManager pHtml = new PluginManager("Html");
                        pHtml.ExcuteMethodNone("CreateAll", null);
                        PluginManager pSys = new PluginManager("Sys");
                        pSys.ExcuteMethodNone("CreateAll", null);
                        jsonBack = new AjaxResult(1, SystemLang.SUCCESS);
                    }
                    else
                    {
                        jsonBack = new AjaxResult(0, GetNodeName("Operate"));
                    }
                }
                catch (Exception ex)
                {
                    try
                    {
                        if (ex.InnerException != null && !string.IsNullOrEmpty(ex.InnerException.Message))
                        {
                            jsonBack = new AjaxResult(0, string.Format("{0}：{1}", GetNodeName("Operate"), GetNodeName(ex.InnerException.Message)));
                        }
                        else
                        {
                            jsonBack = new AjaxResult(0, string.Format("{0}：{1}", GetNodeName("Operate"), GetNodeName(ex.Message)));
                        }
                    }
                    catch
                    {
                        jsonBack = new AjaxResult(0, GetNodeName("Operate"));
                    }
                }
            }
            else
            {
                jsonBack = new AjaxResult(2, GetPlugNoRightsHtml());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(jsonBack));
        }
        #endregion

        #region 删除默认页面
        /// <summary>
        /// 删除默认页面index.html
        /// </summary>
        /// <returns>JSON反馈</returns>
        public string DeleteDefaultHtml()
        {
            // Removes the generated static home page under Com_Html/Static. The success message
            // does not depend on any result from FileDelete.
            bool save = permit.Save();
            AjaxResult jsonBack = null;
            if (save)
            {
                IOHelper.FileDelete("Com_Html/Static/index.html");
                jsonBack = new AjaxResult(1, "首页设置已经是动态的. *真挺牛掰哦！*");
            }
            else
            {
                jsonBack = new AjaxResult(2, GetPlugNoRightsHtml());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(jsonBack));
        }
        #endregion

        #region 更新站点地图

        #region 更新地图页
        /// <summary>
        /// 更新网站地图
        /// </summary>
        /// <returns>JSON反馈</returns>
        public string UpdateSitemap()
        {
            // Rebuilds the site map at most once every 60 minutes for this process. mapCacheTime
            // starts at DateTime's default value, so the first call always passes. The wait is
            // measured from the last successful run.
            bool save = permit.Save();
            AjaxResult jsonBack = null;
            if (save)
            {
                try
                {
                    TimeSpan ts2 = DateTime.Now - mapCacheTime;
                    if (60 > ts2.TotalMinutes)
                    {
                        // Example: if the last update was 20.4 minutes ago, the wait is Floor(60 -
                        // 20.4) = 39, so the message asks for 39 minutes even though 39.6 remain.
                        jsonBack = new AjaxResult(0, string.Format("请在 {0} 分钟后操作，避免无效重复更新动作消耗服务器资源！", (Math.Floor(60 - ts2.TotalMinutes))));
                    }
                    else
                    {
                        IORM orm = new ORMManager();
                        List<CatalogSite> catalogs = orm.FindAll<CatalogSite>(DBSource.Main);
                        List<Article> articles = orm.FindAll<Article>(DBSource.Main);
                        // Counts articles per catalog. Every catalog starts at 0, so catalogs with
                        // no articles still get a row, and articles whose CatalogId matches no
                        // catalog are ignored. A duplicate catalog Id makes Add throw, which ends
                        // the run in the catch below.
                        Dictionary<int, int> cateCnt = new Dictionary<int, int>();
                        foreach (CatalogSite cs in catalogs)
                        {
                            cateCnt.Add(cs.Id, 0);
                        }
                        foreach (Article ai in articles)
                        {
                            if (cateCnt.ContainsKey(ai.CatalogId))
                            {
                                cateCnt[ai.CatalogId]++;
                            }
                        }

                        IORMSession ormSession = new ORMSessionManager();
                        ormSession.BeginTransaction();
                        // Existing article counts are removed with an always-true condition and
                        // rewritten as one row per catalog. Product counts follow the same pattern
                        // in the same session, so one commit on the Main source replaces both
                        // tables.
                        ormSession.RemoveBy<ArticleCount>(Expression.WhereDefine("1=1"));

                        foreach (CatalogSite cs in catalogs)
                        {
                            // Every row gets 1 as its first constructor argument, followed by the
                            // catalog Id and its count.
                            ormSession.Save<ArticleCount>(new ArticleCount(1, cs.Id, cateCnt[cs.Id]));
                        }

                        List<Product> products = orm.FindAll<Product>(DBSource.Main);
                        Dictionary<int, int> productCateCnt = new Dictionary<int, int>();
                        foreach (CatalogSite cs in catalogs)
                        {
                            productCateCnt.Add(cs.Id, 0);
                        }
                        foreach (Product ai in products)
                        {
                            if (productCateCnt.ContainsKey(ai.CatalogId))
                            {
                                productCateCnt[ai.CatalogId]++;
                            }
                        }

                        ormSession.RemoveBy<ProductCount>(Expression.WhereDefine("1=1"));

                        foreach (CatalogSite cs in catalogs)
                        {
                            ormSession.Save<ProductCount>(new ProductCount(1, cs.Id, productCateCnt[cs.Id]));
                        }
                        ormSession.CommitTransaction(DBSource.Main);

                        // The static ORM, both count lists and the Sitemaper are replaced before
                        // the walk. Entries from the previous run are therefore dropped, and
                        // GetChildHtml reads counts that match the rows just committed.
                        dbOrm = new ORMManager();
                        articleCountList = new List<ArticleCount>();
                        productCountList = new List<ProductCount>();
                        sitemaper = new Sitemaper();

                        GlobalContext context = new GlobalContext();
                        // Settings are reloaded into GlobalContext; if there is no settings row,
                        // the cached setting becomes null.
                        List<CompanySetting> companySettings = dbOrm.FindAll<CompanySetting>(DBSource.Setting);
                        context.SysSetting = null == companySettings || 1 > companySettings.Count ? null : companySettings[0];
                        articleCountList = dbOrm.FindAll<ArticleCount>(DBSource.Main);
                        productCountList = dbOrm.FindAll<ProductCount>(DBSource.Main);

                        // The tree is built only from catalogs whose IsHidden is not 1, with names
                        // URL-decoded. It is registered under the key "sort" and read back as a
                        // TreeList.
                        List<CatalogSite> catalogList = dbOrm.FindAll<CatalogSite>(DBSource.Main);
                        List<CatalogTreeNode> sortNode = new List<CatalogTreeNode>();
                        foreach (CatalogSite info in catalogList)
                        {
                            if (1 != info.IsHidden)
                            {
                                sortNode.Add(new CatalogTreeNode(info.Id, UrlHelper.GetUrlDecode(info.Name), info.ParentId, info.Sort, info.Bind, info.Url, 0, 0));
                            }
                        }

                        ITree<List<CatalogTreeNode>, CatalogTreeNode> tree = new TreeManager<List<CatalogTreeNode>, CatalogTreeNode>();
                        tree.Add("sort", sortNode);
                        TreeList<CatalogTreeNode> list = tree.Get("sort");

                        TextManager textManager = new TextManager();

                        // The title, keywords and description of the ArtPages home page become the
                        // head values of Sitemap.html. The title also labels the default entry
                        // added at depth 0.
                        string pageParentCategroy = IOHelper.GetFileText("~/ArtPages/index.html");
                        string seoTitle = textManager.Test(pageParentCategroy, "<title>(.|\n|\r)*?<\\/title>").Frist().ToString();
                        string seoKeywords = textManager.Test(pageParentCategroy, "keywords\" content=\"(.|\n|\r)*?\"").Second("content=\"").ToString();
                        string seoDescription = textManager.Test(pageParentCategroy, "description\" content=\"(.|\n|\r)*?\"").Second("content=\"").ToString();

                        sitemaper.AddDefault(new SitemapUrl(seoTitle, string.Empty, 0, DateTime.Now, ChangeFreqEnum.weekly));
                        StringBuilder arrCode = new StringBuilder();
                        arrCode.Append("<div class=\"catalogbox\">");
                        // GetChildHtml fills the Sitemaper as a side effect while returning the
                        // nested list markup. It must run before SaveToXml and SaveToHtml so that
                        // both outputs include the catalog, article and product entries.
                        arrCode.Append(GetChildHtml(list, string.Empty));
                        arrCode.Append("</div>");
                        sitemaper.SaveToXml("sitemap.xml");
                        sitemaper.SaveToHtml(@"~/Sitemap.html", seoTitle, seoKeywords, seoDescription, arrCode.ToString());
                        // The timestamp is set only after both files are written, so a failed run
                        // can be retried at once.
                        mapCacheTime = DateTime.Now;
                        jsonBack = new AjaxResult(1, "站点地图已经更新！");
                    }
                }
                catch
                {
                    // Any exception during the rebuild, whether from the database or from file
                    // access, is reported with the same timeout text.
                    jsonBack = new AjaxResult(0, "响应超时，请再次更新！");
                }
            }
            else
            {
                jsonBack = new AjaxResult(2, GetPlugNoRightsHtml());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(jsonBack));
        }

        #endregion

        #region 修改系统设置
        /// <summary>
        /// 修改系统设置
        /// </summary>
        /// <param name="pageTitle">首页标题</param>
        /// <param name="pageDescription">首页简述</param>
        /// <param name="pageKeywords">首页关键词</param>
        /// <param name="pageTitleList">系统页标题</param>
        /// <param name="pageKeywordList">系统页关键词</param>
        /// <param name="pageDescriptionList">系统页简述</param>
        /// <returns>JSON反馈</returns>
        public string Save(string pageTitle, string pageDescription, string pageKeywords, List<string> pageTitleList, List<string> pageKeywordList, List<string> pageDescriptionList)
        {
            // Writes the home page title, description and keywords to the settings row. It also
            // rewrites the title and meta tags of each system page file recorded by tab 1 of
            // GetPaging. Every value is HTML-encoded before use.
            bool save = permit.Save();
            AjaxResult jsonBack = null;
            if (save)
            {
                try
                {
                    // Entry i of htmlCategroyFile is paired with index i of each posted list, so
                    // each list needs at least as many items as the static list. A shorter list
                    // throws, which skips the settings update and returns the warning text. The
                    // false result of ModifyPageKeywords is ignored.
                    if (0 != htmlCategroyFile.Count)
                    {
                        int i = 0;
                        string pageTitleValue = string.Empty;
                        string pageDescriptionValue = string.Empty;
                        string pageKeywordValue = string.Empty;
                        foreach (string htmlUrl in htmlCategroyFile)
                        {
                            pageTitleValue = HttpUtility.HtmlEncode(pageTitleList[i]);
                            pageDescriptionValue = HttpUtility.HtmlEncode(pageDescriptionList[i]);
                            pageKeywordValue = HttpUtility.HtmlEncode(pageKeywordList[i]);
                            ModifyPageKeywords(htmlUrl, pageTitleValue, pageDescriptionValue, pageKeywordValue);
                            i++;
                        }
                    }

                    AppWebProvider webProvider = new AppWebProvider();
                    CompanySetting sysSetting = webProvider.GetCompanySetting();
                    // The key is forced to 1 so the update hits the same settings row that the
                    // other actions target with WhereKeyEqual(1).
                    sysSetting.Id = 1;
                    sysSetting.PageTitle = HttpUtility.HtmlEncode(pageTitle);
                    sysSetting.PageDescription = HttpUtility.HtmlEncode(pageDescription);
                    sysSetting.PageKeywords = HttpUtility.HtmlEncode(pageKeywords);

                    // Only a successful update triggers CreateAll in the Html and Sys plugins. A
                    // false result returns SAVE_TITLE without regenerating, and any page files
                    // already rewritten above stay rewritten.
                    bool isSuccess = webProvider.UpdateCompanySetting(sysSetting);
                    if (isSuccess)
                    {
                        PluginManager pHtml = new PluginManager("Html");
                        pHtml.ExcuteMethodNone("CreateAll", null);
                        PluginManager pSys = new PluginManager("Sys");
                        pSys.ExcuteMethodNone("CreateAll", null);
                        jsonBack = new AjaxResult(1, SystemLang.SUCCESS);
                    }
                    else
                    {
                        jsonBack = new AjaxResult(0, SeoLang.SAVE_TITLE);
                    }
                }
                catch (Exception ex)
                {
                    // On error the message is formatted into SeoLang.ERROR_FILE and logged at
                    // ERROR level. Any failure while formatting or logging is swallowed, so the
                    // caller always gets SAVE_TITLE_WARN.
                    try
                    {
                        string strException = string.Empty;
                        if (ex.InnerException != null && !string.IsNullOrEmpty(ex.InnerException.Message))
                        {
                            strException = string.Format(SeoLang.ERROR_FILE, GetNodeName(ex.InnerException.Message));
                        }
                        else
                        {
                            strException = string.Format(SeoLang.ERROR_FILE, GetNodeName(ex.Message));
                        }
                        ILog log = new LogManager();
                        log.Append(strException, LogLevel.ERROR);
                    }
                    catch
                    {
                    }
                    jsonBack = new AjaxResult(0, SeoLang.SAVE_TITLE_WARN);
                }
            }
            else
            {
                jsonBack = new AjaxResult(2, GetPlugNoRightsHtml());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(jsonBack));
        }
        #endregion

        #region 打开or关闭第一Title优化
        /// <summary>
        /// 打开or关闭第一Title优化
        /// </summary>
        /// <param name="isUrlRewrite">是否允许通过URL重写响应对应的页面，1允许，0禁止</param>
        /// <returns>JSON反馈</returns>
        public string Open(string isUrlRewrite)
        {
            // Switches the flag stored in IsUrlRewrite. Input is normalized as in SetFast: "true"
            // or "1" gives 1, anything else gives 0. The same flag decides in
            // GetChildHtmlStrFlagHref whether sitemap links pass through GetUrlReWrite.
            bool save = permit.Save();
            AjaxResult jsonBack = null;
            if (save)
            {
                try
                {
                    AppWebProvider webProvider = new AppWebProvider();
                    webProvider.GetCompanySetting();

                    int isSearch = 0;

                    isUrlRewrite = "true" == isUrlRewrite || "1" == isUrlRewrite ? "1" : "0";
                    int.TryParse(isUrlRewrite, out isSearch);

                    IORMSession ormSession = new ORMSessionManager();
                    ormSession.BeginTransaction();
                    // Follows the SetFast pattern: it updates key row 1 on the Setting source, and
                    // only when at least one row changed does it patch the cached value and have
                    // both plugins regenerate.
                    ormSession.UpdateBy<CompanySetting>(new SetNode(string.Format("IsUrlRewrite={0}", isSearch)), Expression.WhereKeyEqual(1));
                    int cnt = ormSession.CommitTransaction(DBSource.Setting);
                    if (0 < cnt)
                    {
                        GlobalContext context = new GlobalContext();
                        context.SysSetting.IsUrlRewrite = isSearch;
                        PluginManager pHtml = new PluginManager("Html");
                        pHtml.ExcuteMethodNone("CreateAll", null);

                        PluginManager pSys = new PluginManager("Sys");
                        pSys.ExcuteMethodNone("CreateAll", null);

                        jsonBack = new AjaxResult(1, SystemLang.SUCCESS);
                    }
                    else
                    {
                        jsonBack = new AjaxResult(0, GetNodeName("Operate"));
                    }
                }
                catch (Exception ex)
                {
                    try
                    {
                        if (ex.InnerException != null && !string.IsNullOrEmpty(ex.InnerException.Message))
                        {
                            jsonBack = new AjaxResult(0, string.Format("{0}：{1}", GetNodeName("Operate"), GetNodeName(ex.InnerException.Message)));
                        }
                        else
                        {
                            jsonBack = new AjaxResult(0, string.Format("{0}：{1}", GetNodeName("Operate"), GetNodeName(ex.Message)));
                        }
                    }
                    catch
                    {
                        jsonBack = new AjaxResult(0, GetNodeName("Operate"));
                    }
                }
            }
            else
            {
                jsonBack = new AjaxResult(2, GetPlugNoRightsHtml());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(jsonBack));
        }
        #endregion

        #region 301Rewrite转换
        /// <summary>
        /// 301Rewrite转换
        /// </summary>
        /// <param name="rewrite301">http://www.old-site.example/___http://www.new-site.example</param>
        /// <returns>JSON反馈</returns>
        public string Set(string rewrite301)
        {
            // Stores the 301 mapping text. Null or empty input is stored as an empty string;
            // anything else is HTML-encoded first. The value is placed between single quotes in
            // the SET expression text.
            bool save = permit.Save();
            AjaxResult jsonBack = null;
            if (save)
            {
                try
                {
                    AppWebProvider webProvider = new AppWebProvider();
                    webProvider.GetCompanySetting();

                    rewrite301 = string.IsNullOrEmpty(rewrite301) ? string.Empty : HttpUtility.HtmlEncode(rewrite301);

                    IORMSession ormSession = new ORMSessionManager();
                    ormSession.BeginTransaction();
                    ormSession.UpdateBy<CompanySetting>(new SetNode(string.Format("Rewrite301='{0}'", rewrite301)), Expression.WhereKeyEqual(1));
                    int cnt = ormSession.CommitTransaction(DBSource.Setting);
                    if (0 < cnt)
                    {
                        GlobalContext context = new GlobalContext();
                        // The cache holds the encoded form, the same text written to the database,
                        // so tab 6 shows one value either way.
                        context.SysSetting.Rewrite301 = rewrite301;
                        PluginManager pHtml = new PluginManager("Html");
                        pHtml.ExcuteMethodNone("CreateAll", null);
                        PluginManager pSys = new PluginManager("Sys");
                        pSys.ExcuteMethodNone("CreateAll", null);
                        jsonBack = new AjaxResult(1, SystemLang.SUCCESS);
                    }
                    else
                    {
                        jsonBack = new AjaxResult(0, GetNodeName("Operate"));
                    }
                }
                catch (Exception ex)
                {
                    try
                    {
                        if (ex.InnerException != null && !string.IsNullOrEmpty(ex.InnerException.Message))
                        {
                            jsonBack = new AjaxResult(0, string.Format("{0}：{1}", GetNodeName("Operate"), GetNodeName(ex.InnerException.Message)));
                        }
                        else
                        {
                            jsonBack = new AjaxResult(0, string.Format("{0}：{1}", GetNodeName("Operate"), GetNodeName(ex.Message)));
                        }
                    }
                    catch
                    {
                        jsonBack = new AjaxResult(0, GetNodeName("Operate"));
                    }
                }
            }
            else
            {
                jsonBack = new AjaxResult(2, GetPlugNoRightsHtml());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(jsonBack));
        }

        #endregion
        #endregion
        #endregion

        #region 私有方法

        #region 获取无权限显示
        /// <summary>
        /// 获取无权限显示
        /// </summary>
        /// <returns>无权限显示</returns>
        private string GetPlugNoRightsHtml()
        {
            // Both branches return the icon variable script followed by a message:
            // NO_RIGHTS_NOLOGIN when no user is logged in, NO_RIGHTS_PLUG when the user is logged
            // in but lacks rights.
            string iconSrc = IOHelper.GetRelativeRootPath(AdminInfo.THEME_PATH_IMAGE + "icon.png");
            IUser user = new UserManager();
            if (!user.IsLogin(null))
            {
                return StringHelper.GetCssQuoteCode(string.Format("    var gifUrl = \"{0}\";\r\n", iconSrc)) + SeoLang.NO_RIGHTS_NOLOGIN;
            }
            return StringHelper.GetCssQuoteCode(string.Format("    var gifUrl = \"{0}\";\r\n", iconSrc)) + SeoLang.NO_RIGHTS_PLUG;
        }
        #endregion

        #region 获取页面上下控制器HTML显示

        /// <summary>
        /// 获取页面上下控制器HTML显示
        /// </summary>
        /// <param name="pType">参数类型</param>
        /// <param name="strTbID">左侧栏目ID或其它绑定属性ID，类似如下格式：name、year、url、path</param>
        /// <param name="strTbTitle">左侧栏目显示名称</param>
        /// <param name="strIpValue">右侧输入属性当前默认值</param>
        /// <param name="pTxtW">左侧名称文本框宽度</param>
        /// <param name="pP">宽度</param>
        /// <param name="boolSave">Css压缩标记，是true否false</param>
        /// <returns>页面上下控制器HTML</returns>
        private string GetPagingChildHtml(ParamsType pType, string strTbID, string strTbTitle, string strIpValue, int pTxtW, int pP, bool boolSave)
        {
            // Forwards with an empty note and no option list. Notes are used only by LABEL_R rows,
            // and option lists only by STATE rows.
            return GetPagingChildHtml(pType, strTbID, strTbTitle, strIpValue, string.Empty, pTxtW, pP, boolSave, null);
        }
        /// <summary>
        /// 获取页面上下控制器HTML显示
        /// </summary>
        /// <param name="pType">参数类型</param>
        /// <param name="strTbID">左侧栏目ID或其它绑定属性ID，类似如下格式：name、year、url、path</param>
        /// <param name="strTbTitle">左侧栏目显示名称</param>
        /// <param name="strIpValue">右侧输入属性当前默认值</param>
        /// <param name="strNoteValue">右侧描述属性当前默认值</param>
        /// <param name="pTxtW">左侧名称文本框宽度</param>
        /// <param name="pP">宽度</param>
        /// <param name="boolSave">Css压缩标记，是true否false</param>
        /// <returns>页面上下控制器HTML</returns>
        private string GetPagingChildHtml(ParamsType pType, string strTbID, string strTbTitle, string strIpValue, string strNoteValue, int pTxtW, int pP, bool boolSave)
        {
            // Forwards with the note but no option list.
            return GetPagingChildHtml(pType, strTbID, strTbTitle, strIpValue, strNoteValue, pTxtW, pP, boolSave, null);
        }

        /// <summary>
        /// 获取页面上下控制器HTML显示
        /// </summary>
        /// <param name="pType">参数类型</param>
        /// <param name="strTbID">左侧栏目ID或其它绑定属性ID，类似如下格式：name、year、url、path</param>
        /// <param name="strTbTitle">左侧栏目显示名称</param>
        /// <param name="strIpValue">右侧输入属性当前默认值</param>
        /// <param name="pTxtW">左侧名称文本框宽度</param>
        /// <param name="pP">宽度</param>
        /// <param name="boolSave">Css压缩标记，是true否false</param>
        /// <param name="htmlArr">选项数据</param>
        /// <returns>页面上下控制器HTML</returns>
        private string GetPagingChildHtml(ParamsType pType, string strTbID, string strTbTitle, string strIpValue, int pTxtW, int pP, bool boolSave, List<string[]> htmlArr)
        {
            // Forwards with the option list but an empty note.
            return GetPagingChildHtml(pType, strTbID, strTbTitle, strIpValue, string.Empty, pTxtW, pP, boolSave, htmlArr);
        }

        /// <summary>
        /// 获取页面上下控制器HTML显示
        /// </summary>
        /// <param name="pType">参数类型</param>
        /// <param name="strTbID">左侧栏目ID或其它绑定属性ID，类似如下格式：name、year、url、path</param>
        /// <param name="strTbTitle">左侧栏目显示名称</param>
        /// <param name="strIpValue">右侧输入属性当前默认值</param>
        /// <param name="strNoteValue">右侧描述属性当前默认值</param>
        /// <param name="pTxtW">左侧名称文本框宽度</param>
        /// <param name="pP">宽度</param>
        /// <param name="boolSave">Css压缩标记，是true否false</param>
        /// <param name="htmlArr">选项数据</param>
        /// <returns>页面上下控制器HTML</returns>
        private string GetPagingChildHtml(ParamsType pType, string strTbID, string strTbTitle, string strIpValue, string strNoteValue, int pTxtW, int pP, bool boolSave, List<string[]> htmlArr)
        {
            // Renders one row whose markup depends on pType; a type outside the six handled
            // branches yields an empty string. When boolSave is false, the control gets
            // white-space:normal as an extra attribute; otherwise it gets nothing.
            StringBuilder returnString = new StringBuilder();
            string savestyle = boolSave ? string.Empty : "style=\"white-space:normal;\"";
            if (pType == ParamsType.TEXT || pType == ParamsType.PASD)
            {
                returnString.Append("<div class=\"item clearfix\">");
                returnString.Append(string.Format("<span class=\"item-title\">{0}</span>", strTbTitle));
                // Text inputs get an "id_" prefix on their id, and pP becomes the maxlength, so pP
                // 100 allows 100 characters.
                returnString.Append(string.Format("<input type=\"text\" id=\"id_{0}\" value=\"{1}\" style=\"width:{2}px\" maxlength=\"{3}\" {4}/>", strTbID, strIpValue, pTxtW.ToString(), pP.ToString(), savestyle));
                returnString.Append("</div>");
            }
            else if (pType == ParamsType.TITLE)
            {
                returnString.Append("<div class=\"item clearfix\">");
                returnString.Append(string.Format("<span class=\"item-title\">{0}</span>", strTbTitle));
                returnString.Append(string.Format("<span class=\"item-text\">{0}</span>", strIpValue));
                returnString.Append("</div>");
            }
            else if (pType == ParamsType.TITLENOTE)
            {
                returnString.Append("<div class=\"item clearfix\">");
                returnString.Append("<span class=\"item-title\"></span>");
                returnString.Append("<div class=\"item-value\">");
                returnString.Append(string.Format("<p class=\"item-note\"><b>{0}</b>{1}</p>", strTbTitle, strIpValue));
                returnString.Append("</div>");
                returnString.Append("</div>");
            }
            else if (pType == ParamsType.LABEL_R)
            {
                returnString.Append("<div class=\"item clearfix\">");
                returnString.Append(string.Format("<span class=\"item-title\">{0}</span>", strTbTitle));
                // The class is onStatus only when strIpValue is exactly "FastLoad"; any other
                // value, including "NotFastLoad", gives onDefStatus. Unlike the other controls,
                // the label id has no "id_" prefix.
                returnString.Append(string.Format("<p class=\"input-radio\"><label id=\"{0}\" class=\"{1}\" {2} title=\"{3}\"></label></p>", strTbID, "FastLoad" == strIpValue ? "onStatus" : "onDefStatus", savestyle, strNoteValue));
                returnString.Append("</div>");
            }
            else if (pType == ParamsType.TEXTH)
            {
                returnString.Append("<div class=\"item clearfix\">");
                returnString.Append(string.Format("<span class=\"item-title\">{0}</span>", strTbTitle));
                returnString.Append("<div class=\"item-value\">");
                // The format slots are out of order: {4} is the width and {1} the height, so txtW
                // 350 and pP 200 give width:350px;height:200px.
                returnString.Append(string.Format("<textarea id=\"id_{0}\" style=\"width:{4}px;height:{1}px\" {2}>{3}</textarea>", strTbID, pP.ToString(), savestyle, strIpValue, pTxtW.ToString()));
                returnString.Append("</div>");
                returnString.Append("</div>");
            }
            else if (pType == ParamsType.STATE)
            {
                returnString.Append("<div class=\"item clearfix\">");
                returnString.Append(string.Format("<span class=\"item-title\">{0}</span>", strTbTitle));
                returnString.Append("<div class=\"item-value\">");
                returnString.Append(string.Format("<select id=\"id_{0}\" {1}>", strTbID, savestyle));
                foreach (string[] option in htmlArr)
                {
                    if (2 == option.Length)
                    {
                        // Only two-element pairs become options, with the label first and the
                        // value second. The selected test compares the lowercased current value
                        // with the label, not with the value.
                        returnString.Append(string.Format("<option value=\"{1}\" {2}>{0}</option>", option[0], option[1], strIpValue.ToLower() == option[0] ? "selected=\"selected\"" : string.Empty));
                    }
                }
                returnString.Append("</select>");
                returnString.Append("</div>");
                returnString.Append("</div>");
            }
            return returnString.ToString();
        }
        #endregion

        #region 修改系统页Title、Description、Keywords
        /// <summary>
        /// 修改系统页Title、Description、Keywords
        /// </summary>
        /// <param name="pageName">路径地址：例如：www.site.example/demo.html，"demo.html"</param>
        /// <param name="pageTitle">网页Title</param>
        /// <param name="pageDescription">网页Keywords</param>
        /// <param name="pageKeywords">网页Description</param>
        /// <returns>处理反馈</returns>
        public bool ModifyPageKeywords(string pageName, string pageTitle, string pageDescription, string pageKeywords)
        {
            // Returns false when the theme file does not exist or when any step throws. It returns
            // true after the rewritten text is saved.
            try
            {
                // Example: "Demo.HTML" is lowercased to "demo.html", every ".html" is removed and
                // one is appended, giving "~/Art/Theme/Default/demo.html". A name without the
                // extension resolves to the same file.
                string htmlName = "~/Art/Theme/Default/" + pageName.ToLower().Replace(".html", string.Empty) + ".html";
                if (!System.IO.File.Exists(IOHelper.GetAbsolutePath(htmlName)))
                {
                    return false;
                }

                TextManager textManager = new TextManager();

                string pageVal = IOHelper.GetFileText(htmlName);
                // Each replacement works on the output of the previous one: first the title
                // element, then the content of the keywords meta, then the content of the
                // description meta. These are the same patterns GetPaging reads with.
                pageVal = textManager.Test(pageVal, "<title>(.|\n|\r)*?<\\/title>").Frist(pageTitle).ToString();
                pageVal = textManager.Test(pageVal, "keywords\" content=\"(.|\n|\r)*?\"").Second("content=\"", pageDescription).ToString();
                pageVal = textManager.Test(pageVal, "description\" content=\"(.|\n|\r)*?\"").Second("content=\"", pageKeywords).ToString();

                IOHelper.FileUpdateText(htmlName, pageVal, true);
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region 快速合并和压缩CSS文件
        /// <summary>
        /// 快速合并和压缩CSS文件
        /// </summary>
        /// <returns>处理状态</returns>
        private string FastMergeCss()
        {
            // Merges main.css and themestyle.css into cache/info.css and stores a short code
            // derived from the file signature in FastCssCode. Any failure is swallowed and an
            // empty string is returned, which SetCssMerge treats as failure.
            string reHashCode = string.Empty;
            try
            {
                int cutMin = 0;
                string cssMain = IOHelper.GetFileText("~/Art/Theme/Default/CSS/main.css");
                if (string.IsNullOrEmpty(cssMain))
                {
                    cssMain = string.Empty;
                }
                else
                {
                    cutMin = Math.Max(0, cssMain.IndexOf("/*****"));
                    cssMain = cssMain.Substring(cutMin, cssMain.Length - cutMin);
                    cssMain = cssMain.Replace("<style type=\"text/css\">", string.Empty).Replace("</style>", string.Empty).Replace("../theme/default/image", "../image").Replace("../../theme/default/", "../").Replace("/admin/theme/default/", "../");
                }

                string cssTheme = IOHelper.GetFileText("~/Art/Theme/Default/CSS/themestyle.css");
                if (string.IsNullOrEmpty(cssTheme))
                {
                    cssTheme = string.Empty;
                }
                else
                {
                    cutMin = Math.Max(0, cssTheme.IndexOf("/*****"));
                    cssTheme = cssTheme.Substring(cutMin, cssTheme.Length - cutMin);
                    // themestyle.css gets only the image path rewrite, not the
                    // ../../theme/default/ or /admin/theme/default/ ones.
                    cssTheme = cssTheme.Replace("<style type=\"text/css\">", string.Empty).Replace("</style>", string.Empty).Replace("../theme/default/image", "../image");
                }

                IOHelper.FileUpdateText("~/Art/Sitefile/cache/info.css", cssMain + cssTheme, true);
                // The code is the ten characters starting at index 6 of the uppercased signature.
                // A signature shorter than 16 characters throws, ending in the catch with an empty
                // result.
                reHashCode = IOHelper.GetFileSignature(IOHelper.GetAbsolutePath("~/Art/Sitefile/cache/info.css")).ToUpper().Substring(6, 10);

                IORM orm = new ORMManager();
                // Written directly through the ORM, outside any session transaction, to the
                // settings row with key 1.
                orm.UpdateBy<CompanySetting>(DBSource.Setting, new SetNode(string.Format("FastCssCode='{0}'", reHashCode)), Expression.WhereKeyEqual(1));
            }
            catch
            {
            }
            return reHashCode;
        }
        #endregion

        #region 获取栏目地图HTML
        /// <summary>
        /// 获取栏目地图HTML，并把链接加入网站地图
        /// </summary>
        /// <param name="list">栏目树</param>
        /// <param name="parentUrl">父栏目地址</param>
        /// <returns>栏目地图HTML</returns>
        private string GetChildHtml(TreeList<CatalogTreeNode> list, string parentUrl)
        {
            // Renders one level of the catalog tree as li items and adds each link to the static
            // sitemaper. It calls itself for child levels, passing the node's own Url as
            // parentUrl. Any exception discards this level's markup and returns an empty string,
            // but sitemap entries already added stay in sitemaper.
            try
            {
                StringBuilder childHtml = new StringBuilder();
                TextManager textManager = new TextManager();
                string indent = string.Empty;
                bool hasUrl = false;
                // hasUrl is true when at least one node at this level has a Url. When none do,
                // each node is listed through the parent page's article and product links rather
                // than as a page of its own.
                foreach (TreeNode<CatalogTreeNode> node in list)
                {
                    if (!string.IsNullOrEmpty(node.Value.Url))
                    {
                        hasUrl = true;
                        break;
                    }
                }

                CatalogScope scope = new CatalogScope();
                // One CatalogScope serves the whole level. Node is set to the current node before
                // the MatchCount and MatchCatalogCount predicates are passed to Find, so they read
                // the node being processed.
                foreach (TreeNode<CatalogTreeNode> node in list)
                {
                    scope.Node = node;
                    // A node deeper than 5 stops the level at that point and returns what was
                    // built so far, so later siblings are skipped too.
                    if (5 < node.Depth)
                    {
                        return childHtml.ToString();
                    }
                    // The indent is computed once, from the first node of the level, at four
                    // spaces per depth level. Depth 2 gives eight spaces, reused for every
                    // sibling.
                    if (string.IsNullOrEmpty(indent))
                    {
                        for (int i = 0; i < node.Depth; i++)
                        {
                            indent += "    ";
                        }
                    }
                    // Each node waits 10 ms, so a tree of 300 nodes adds at least 3 seconds to the
                    // run.
                    Thread.Sleep(10);

                    // A Url may hold several parts separated by '|', and only the first is used.
                    // filePath is that part without its query string: "a.html?x=1|b" gives
                    // filePath "a.html".
                    string[] urlArr = !string.IsNullOrEmpty(node.Value.Url) ? node.Value.Url.Split('|') : null;
                    string filePath = null != urlArr ? urlArr[0].Split('?')[0] : null;
                    string[] href = null;
                    string pageText = null;
                    string pageTitle = null;

                    if (!hasUrl)
                    {
                        if (!string.IsNullOrEmpty(parentUrl))
                        {
                            // The parent page is read to find where its entries link to: an
                            // articleurl attribute or, failing that, articlepath (likewise
                            // producturl and productpath). The first '|' part of that attribute is
                            // the detail page.
                            string parentPath = parentUrl.Split('|')[0].Split('?')[0];
                            pageText = IOHelper.GetFileText(parentPath);
                            // Counts come from the lists loaded by UpdateSitemap. When a list is
                            // empty, the lookup is skipped and null is used.
                            ArticleCount articleCount = 0 != articleCountList.Count ? articleCountList.Find(scope.MatchCount) : null;
                            ProductCount productCount = 0 != productCountList.Count ? productCountList.Find(scope.MatchCount) : null;

                            if (0 < articleCount.Count)
                            {
                                string articleList = textManager.Test(pageText, "articleurl=\"(.|\n|\r)*?\"").ThirdClear("=\"", "\"").ToString();
                                if (string.IsNullOrEmpty(articleList))
                                {
                                    articleList = textManager.Test(pageText, "articlepath=\"(.|\n|\r)*?\"").ThirdClear("=\"", "\"").ToString();
                                }
                                if (!string.IsNullOrEmpty(articleList))
                                {
                                    string articleUrl = articleList.Split('|')[0];
                                    pageText = IOHelper.GetFileText(articleUrl);
                                    pageTitle = textManager.Test(pageText, "<title>(.|\n|\r)*?<\\/title>").Frist().ToString();
                                    // Articles of this catalog are fetched newest Id first. Each
                                    // becomes a link to the detail page with ?id=, labelled "Title
                                    // - page title", plus a sitemap entry at the node's depth.
                                    List<Article> articles = dbOrm.FindPagingBys<Article>(DBSource.Main, WhereList.Begin(Expression.WhereEqual("CatalogId", node.ID.ToString())), OrderList.Begin(Expression.OrderDesc("Id")), 3000, 0, 9999999);
                                    foreach (Article article in articles)
                                    {
                                        href = GetChildHtmlStrFlagHref(articleUrl + "?id=" + article.Id, string.Empty, string.Empty, string.Empty);
                                        childHtml.Append(indent + "<li class=\"item\">" + href[0] + article.Title + " - " + pageTitle + href[1] + "</li>");
                                        sitemaper.Add(new SitemapUrl(article.Title + " - " + pageTitle, href[2], node.Depth, DateTime.Now, ChangeFreqEnum.weekly));
                                    }
                                }
                            }
                            if (0 < productCount.Count)
                            {
                                pageText = IOHelper.GetFileText(parentPath);
                                string productList = textManager.Test(pageText, "producturl=\"(.|\n|\r)*?\"").ThirdClear("=\"", "\"").ToString();
                                if (string.IsNullOrEmpty(productList))
                                {
                                    productList = textManager.Test(pageText, "productpath=\"(.|\n|\r)*?\"").ThirdClear("=\"", "\"").ToString();
                                }
                                if (!string.IsNullOrEmpty(productList))
                                {
                                    string productUrl = productList.Split('|')[0];
                                    pageText = IOHelper.GetFileText(productUrl);
                                    pageTitle = textManager.Test(pageText, "<title>(.|\n|\r)*?<\\/title>").Frist().ToString();
                                    List<Product> products = dbOrm.FindPagingBys<Product>(DBSource.Main, WhereList.Begin(Expression.WhereEqual("CatalogId", node.ID.ToString())), OrderList.Begin(Expression.OrderDesc("Id")), 3000, 0, 9999999);
                                    foreach (Product product in products)
                                    {
                                        // Product links carry ?pid= instead of ?id=, but are
                                        // otherwise built like the article links above.
                                        href = GetChildHtmlStrFlagHref(productUrl + "?pid=" + product.Id, string.Empty, string.Empty, string.Empty);
                                        childHtml.Append(indent + "<li class=\"item\">" + href[0] + product.Title + " - " + pageTitle + href[1] + "</li>");
                                        sitemaper.Add(new SitemapUrl(product.Title + " - " + pageTitle, href[2], node.Depth, DateTime.Now, ChangeFreqEnum.weekly));
                                    }
                                }
                            }
                        }
                    }
                    else if (!string.IsNullOrEmpty(filePath) && IOHelper.IsFileExist(filePath))
                    {
                        pageText = IOHelper.GetFileText(filePath);
                        pageTitle = textManager.Test(pageText, "<title>(.|\n|\r)*?<\\/title>").Frist().ToString();
                        // Nodes below the root whose first Url part has no query string are
                        // expanded according to their article and product counts. Root nodes and
                        // URLs with a query get a single catalog link titled from the page.
                        if (node.Depth != 0 && -1 == urlArr[0].IndexOf("?"))
                        {
                            ArticleCount articleCount = 0 != articleCountList.Count ? articleCountList.Find(scope.MatchCatalogCount) : null;
                            ProductCount productCount = 0 != productCountList.Count ? productCountList.Find(scope.MatchCatalogCount) : null;

                            // With zero articles and zero products, the node gets the plain page
                            // link. If either count is exactly 1, the link gets ?sort= with the
                            // node id and is titled "Name - page title", unless the page title
                            // already contains the name. Otherwise, for example node 7 with 3
                            // articles, the node links to "url?sort=7" and is followed by one
                            // subitem per article, one level deeper in the sitemap.
                            if (articleCount.Count == 0 && productCount.Count == 0)
                            {
                                href = GetChildHtmlStrFlagHref(urlArr[0], string.Empty, string.Empty, string.Empty);
                                childHtml.Append(indent + "<li class=\"catalog\">" + href[0] + pageTitle + href[1] + "</li>\r\n");
                                sitemaper.Add(new SitemapUrl(pageTitle, href[2], node.Depth, DateTime.Now, ChangeFreqEnum.weekly));
                            }
                            else if (1 == articleCount.Count || 1 == productCount.Count)
                            {
                                pageTitle = -1 != pageTitle.IndexOf(node.Value.Name) ? pageTitle : node.Value.Name + " - " + pageTitle;
                                href = GetChildHtmlStrFlagHref(urlArr[0] + "?sort=" + node.ID, string.Empty, string.Empty, string.Empty);
                                childHtml.Append(indent + "<li class=\"catalog\">" + href[0] + pageTitle + href[1] + "</li>\r\n");
                                sitemaper.Add(new SitemapUrl(pageTitle, href[2], node.Depth, DateTime.Now, ChangeFreqEnum.weekly));
                            }
                            else
                            {
                                href = GetChildHtmlStrFlagHref(urlArr[0] + "?sort=" + node.ID, string.Empty, string.Empty, string.Empty);
                                childHtml.Append(indent + "<li class=\"catalog\">" + href[0] + node.Value.Name + " - " + pageTitle + href[1] + "</li>\r\n");
                                sitemaper.Add(new SitemapUrl(node.Value.Name + " - " + pageTitle, href[2], node.Depth, DateTime.Now, ChangeFreqEnum.weekly));

                                pageText = IOHelper.GetFileText(filePath);
                                if (1 < articleCount.Count)
                                {
                                    string articleList = textManager.Test(pageText, "articleurl=\"(.|\n|\r)*?\"").ThirdClear("=\"", "\"").ToString();
                                    if (string.IsNullOrEmpty(articleList))
                                    {
                                        articleList = textManager.Test(pageText, "articlepath=\"(.|\n|\r)*?\"").ThirdClear("=\"", "\"").ToString();
                                    }
                                    if (!string.IsNullOrEmpty(articleList))
                                    {
                                        string articleUrl = articleList.Split('|')[0];
                                        pageText = IOHelper.GetFileText(articleUrl);
                                        pageTitle = textManager.Test(pageText, "<title>(.|\n|\r)*?<\\/title>").Frist().ToString();
                                        List<Article> articles = dbOrm.FindPagingBys<Article>(DBSource.Main, WhereList.Begin(Expression.WhereEqual("CatalogId", node.ID.ToString())), OrderList.Begin(Expression.OrderDesc("Id")), 3000, 0, 9999999);
                                        foreach (Article article in articles)
                                        {
                                            href = GetChildHtmlStrFlagHref(articleUrl + "?id=" + article.Id, string.Empty, string.Empty, string.Empty);
                                            childHtml.Append(indent + "<li class=\"subitem\">" + href[0] + article.Title + " - " + pageTitle + href[1] + "</li>");
                                            sitemaper.Add(new SitemapUrl(article.Title + " - " + pageTitle, href[2], node.Depth + 1, DateTime.Now, ChangeFreqEnum.weekly));
                                        }
                                    }
                                }
                                if (1 < productCount.Count)
                                {
                                    pageText = IOHelper.GetFileText(filePath);
                                    string productList = textManager.Test(pageText, "producturl=\"(.|\n|\r)*?\"").ThirdClear("=\"", "\"").ToString();
                                    if (string.IsNullOrEmpty(productList))
                                    {
                                        productList = textManager.Test(pageText, "productpath=\"(.|\n|\r)*?\"").ThirdClear("=\"", "\"").ToString();
                                    }
                                    if (!string.IsNullOrEmpty(productList))
                                    {
                                        string productUrl = productList.Split('|')[0];
                                        pageText = IOHelper.GetFileText(productUrl);
                                        pageTitle = textManager.Test(pageText, "<title>(.|\n|\r)*?<\\/title>").Frist().ToString();
                                        List<Product> products = dbOrm.FindPagingBys<Product>(DBSource.Main, WhereList.Begin(Expression.WhereEqual("CatalogId", node.ID.ToString())), OrderList.Begin(Expression.OrderDesc("Id")), 3000, 0, 9999999);
                                        foreach (Product product in products)
                                        {
                                            href = GetChildHtmlStrFlagHref(productUrl + "?pid=" + product.Id, string.Empty, string.Empty, string.Empty);
                                            childHtml.Append(indent + "<li class=\"subitem\">" + href[0] + product.Title + " - " + pageTitle + href[1] + "</li>");
                                            sitemaper.Add(new SitemapUrl(product.Title + " - " + pageTitle, href[2], node.Depth + 1, DateTime.Now, ChangeFreqEnum.weekly));
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            href = GetChildHtmlStrFlagHref(urlArr[0], string.Empty, string.Empty, string.Empty);
                            childHtml.Append(indent + "<li class=\"catalog\">" + href[0] + pageTitle + href[1] + "</li>\r\n");
                            sitemaper.Add(new SitemapUrl(pageTitle, href[2], node.Depth, DateTime.Now, ChangeFreqEnum.weekly));
                        }
                    }

                    // Children are rendered recursively. Their markup is wrapped in li and ul with
                    // this level's indent only when it is non-empty, so empty branches leave no
                    // empty list.
                    if (null != node.Childs && 0 != node.Childs.Count)
                    {
                        string childCode = GetChildHtml(node.Childs, node.Value.Url);
                        if (!string.IsNullOrEmpty(childCode))
                        {
                            childHtml.Append(indent + "<li>");
                            childHtml.Append(indent + "<ul>");
                            childHtml.Append(childCode);
                            childHtml.Append(indent + "</ul>");
                            childHtml.Append(indent + "</li>");
                        }
                    }
                }
                return childHtml.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }
        #endregion

        #region HTML3_0检查效验Href
        /// <summary>
        /// HTML3_0检查效验Href
        /// </summary>
        /// <param name="fileUrl">文件路径</param>
        /// <param name="strTitle">名称值</param>
        /// <param name="parentID">父ID</param>
        /// <param name="strFlag">操作值</param>
        /// <returns>处理类型</returns>
        private string[] GetChildHtmlStrFlagHref(string fileUrl, string strTitle, string parentID, string strFlag)
        {
            // Returns three strings: the opening anchor, the closing tag and the bare link. All
            // three are empty when fileUrl is empty or GetHrefArr returns null. "~/index.html" is
            // returned as is, before any fast-load or rewrite handling.
            GlobalContext context = new GlobalContext();

            if (string.IsNullOrEmpty(fileUrl))
            {
                return new string[] { string.Empty, string.Empty, string.Empty };
            }
            else if ("~/index.html" == fileUrl)
            {
                return new string[] { string.Format("<a href=\"{0}\">", fileUrl), "</a>", fileUrl };
            }

            string[] urlSplit = null;

            #region 检查动态参数

            // strFlag is appended to a URL that already has a query, so its '?' becomes '&'. Every
            // call in GetChildHtml passes an empty flag.
            if (-1 != fileUrl.IndexOf("?"))
            {
                strFlag = strFlag.Replace('?', '&');
            }

            #endregion

            #region 检查是否快速加载
            // With fast load on, .aspx links become .html, the ArtPages home page maps to the
            // static Com_Html copy, and longer URLs that start with the home page path move under
            // ~/ArtHtml/. For example, "~/ArtPages/index.html?id=5" drops its first 11 characters,
            // "~/ArtPages/", and becomes "~/ArtHtml/index.html?id=5".
            if (1 == context.SysSetting.IsFastload)
            {
                if (-1 != fileUrl.IndexOf(".aspx") || "~/ArtPages/index.html" == fileUrl || 0 == fileUrl.IndexOf("~/ArtPages/index.html"))
                {
                    if (-1 != fileUrl.IndexOf(".aspx"))
                    {
                        fileUrl = fileUrl.Replace(".aspx", ".html");
                    }
                    else if ("~/ArtPages/index.html" == fileUrl)
                    {
                        fileUrl = "Com_Html/Static/index.html";
                    }
                    else if (0 == fileUrl.IndexOf("~/ArtPages/index.html"))
                    {
                        fileUrl = string.Format("~/ArtHtml/{0}", fileUrl.Substring(11));
                    }
                }
            }
            #endregion

            #region 检查URL链接
            // With IsUrlRewrite set to 1, the flag is joined to the URL before GetUrlReWrite and
            // GetHrefArr gets an empty flag. Otherwise the URL and flag go to GetHrefArr
            // separately.
            if (1 == context.SysSetting.IsUrlRewrite)
            {
                urlSplit = StringHelper.GetHrefArr(GetUrlReWrite(fileUrl + strFlag), strTitle, parentID, string.Empty);
            }
            else
            {
                urlSplit = StringHelper.GetHrefArr(fileUrl, strTitle, parentID, strFlag);
            }

            if (null == urlSplit)
            {
                return new string[] { string.Empty, string.Empty, string.Empty };
            }
            #endregion

            // Only the first three elements of the array from GetHrefArr are copied, so that array
            // needs at least three.
            string[] data = new string[3];
            data[0] = urlSplit[0];
            data[1] = urlSplit[1];
            data[2] = urlSplit[2];

            return data;
        }

        /// <summary>
        /// 解析固定URL
        /// </summary>
        /// <param name="url">文件路径</param>
        /// <returns>返回处理结果</returns>
        private string GetUrlReWrite(string url)
        {
            // The URL is lowercased first. Anything containing "aspx", "javascript" or "http" is
            // then returned with no further change.
            url = url.ToLower();

            if ((-1 != url.IndexOf("aspx")) || (-1 != url.IndexOf("javascript")) || (-1 != url.IndexOf("http")))
            {
                return url;
            }

            url = url.Replace(".html", string.Empty);

            // Without a query, the path becomes the art parameter: "~/artpages/list.html" gives
            // "column/list.html?art=~/artpages/list".
            if (-1 == url.IndexOf("?"))
            {
                return string.Format("column/list.html?art={0}", url);
            }

            string[] urlArr = url.Split('?');

            // Slot 0 holds the path, and slots 1 to 5 hold page, sort, art, id and key. cutNum is
            // the highest filled slot minus one, so cutNum + 2 slots are joined with '&', keeping
            // any empty slots in between. Unrecognized keys are ignored, and a repeated key keeps
            // its last value. Example: "news.html?sort=3&page=2" fills news, 2, 3 with cutNum 1,
            // giving "column/list.html?art=news&2&3". A query with none of the keys leaves cutNum
            // at -1, so only the path is kept.
            string[] fileUrlArr = new string[20] { urlArr[0], string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };

            string[] arr = urlArr[1].Split('&');
            string[] arr2 = null;

            int cutNum = -1;
            for (int i = 0; i < arr.Length; i++)
            {
                arr2 = arr[i].Split('=');
                switch (arr2[0].ToLower())
                {
                    case "page":
                        cutNum = 0 > cutNum ? 0 : cutNum;
                        fileUrlArr[1] = arr2[1];
                        break;
                    case "sort":
                        cutNum = 1 > cutNum ? 1 : cutNum;
                        fileUrlArr[2] = arr2[1];
                        break;
                    case "art":
                        cutNum = 2 > cutNum ? 2 : cutNum;
                        fileUrlArr[3] = arr2[1];
                        break;
                    case "id":
                        cutNum = 3 > cutNum ? 3 : cutNum;
                        fileUrlArr[4] = arr2[1];
                        break;
                    case "key":
                        cutNum = 4 > cutNum ? 4 : cutNum;
                        fileUrlArr[5] = arr2[1];
                        break;
                }
            }

            url = string.Format("column/list.html?art={0}", string.Join("&", fileUrlArr, 0, cutNum + 2));
            return url;
        }
        #endregion

        #endregion

        #region IToolbar 成员

        /// <summary>
        /// 获取插件导航名称
        /// </summary>
        public string Name
        {
            // The navigation name is the localized "Name" node, or an empty string when the
            // language pack lacks it.
            get { return GetNodeName("Name"); }
        }

        #endregion

        #region IPlugin 成员

        /// <summary>
        /// 更新插件
        /// </summary>
        /// <param name="version">版本</param>
        public void Update(string version)
        {

        }

        /// <summary>
        /// 保存并处理文件
        /// </summary>
        public void Install() { }

        /// <summary>
        /// 卸载并强制释放文件
        /// </summary>
        public void Uninstall() { }
        #endregion

        #region ILang 成员
        /// <summary>
        /// 设置当前语言
        /// </summary>
        /// <param name="lang">语言包代号</param>
        public void SetCulture(string lang)
        {
            // The SeoLang instance is discarded, so changing the language depends only on what its
            // constructor does.
            new SeoLang(lang);
        }

        /// <summary>
        /// 语言包
        /// </summary>
        /// <param name="nodeKey">节点名</param>
        /// <returns>指定语言名称</returns>
        public string GetNodeName(string nodeKey)
        {
            // Looks up a node by exact key in a new SeoLang's data. A missing key or empty data
            // returns an empty string, and only an exception from loading or searching becomes a
            // new exception naming the key. The actions above also pass exception messages here as
            // keys.
            try
            {
                SeoLang langLoader = new SeoLang();
                LangNode lang = langLoader.LangData.Count == 0 ? null : langLoader.LangData.Find(delegate(LangNode langNode) { return langNode.Node == nodeKey; });
                return null == lang ? string.Empty : lang.Name;
            }
            catch
            {
                throw new Exception(string.Format(SystemLang.LANG_NO_KEY, nodeKey));
            }
        }

        /// <summary>
        /// 获取所有语言
        /// </summary>
        /// <returns>语言列表</returns>
        public LangList GetNodeList()
        {
            // Returns the LangData list of a newly created loader.
            SeoLang langLoader = new SeoLang();
            return langLoader.LangData;
        }
        #endregion

        #region IRights  成员

        /// <summary>
        /// 权限注册
        /// </summary>
        /// <returns>权限列表</returns>
        public RightsList RegRights()
        {
            // Registers two rights, both under the key "Name": one with the tool name and
            // HTML_INFO, the other with NAME_SAVE_SETTING in both text fields.
            RightsList list = new RightsList();
            list.Add(new Rights("Name", SeoLang.NAME_SEO_TOOLS, SeoLang.HTML_INFO));
            list.Add(new Rights("Name", SeoLang.NAME_SAVE_SETTING, SeoLang.NAME_SAVE_SETTING));
            return list;
        }
        #endregion

        #region IWebStageTopbar 成员

        /// <summary>
        /// 获取注册Topbar导航栏
        /// </summary>
        /// <returns>注册信息</returns>
        public ChannelList RegTopbarChannel()
        {
            // There are no top bar channels; the method returns null rather than an empty list.
            return null;
        }
        #endregion

        #region IWebStageToolbar 成员

        /// <summary>
        /// 获取注册ToolBar导航栏
        /// </summary>
        /// <returns>注册信息</returns>
        public ChannelList RegToolbarChannel()
        {
            // Seven toolbar entries, each a group name, an item name and an int flag. The flag is
            // 0 only for the sitemap update entry.
            ChannelList list = new ChannelList();
            list.Add(new ChannelNode("SitemapSetting", "SitemapUpdate", 0));
            list.Add(new ChannelNode("HtmlSetting", "HtmlSave", 1));
            list.Add(new ChannelNode("HtmlSetting", "HtmlOpen", 1));
            list.Add(new ChannelNode("CommonSetting", "SEO优化工具", 1));
            list.Add(new ChannelNode("HtmlSetting", "ExtendSetting", 1));
            list.Add(new ChannelNode("HtmlSetting", "OwnerSetting", 1));
            list.Add(new ChannelNode("OwnerSetting", "OwnerSettingInfo", 1));
            return list;
        }
        #endregion

        /// <summary>
        /// 当前栏目节点
        /// </summary>
        private sealed partial class CatalogScope
        {
            /// <summary>
            /// Holds the node GetChildHtml is processing. The count predicates read it, so it must
            /// be set before every Find.
            /// </summary>
            public TreeNode<CatalogTreeNode> Node;
        }
    }
}
