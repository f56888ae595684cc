/*
 * Builds the back-office page guide: an HTML console page, JSON lists of check steps, and per-step
 * checks that inspect site settings, the catalog tree and the text of site pages. Two static
 * caches are shared by every instance. dicPage is filled once by the constructor's LoadPages and
 * maps lowercased page paths to file text. catalogSite is refreshed from the catalog editor plugin
 * by LoadTreeList. The client fetches step lists from GetCheck or GetCheckPage, then calls Check
 * or CheckPage per step; both gate on the proxied permit object's Save and return a serialized
 * AjaxResult. CheckPage first expands the requested page with the pages it references through
 * PageKeyVerify, then hands that dictionary to one of the table-building helpers.
 */
using System;
using Any;
using Any.Com;
using Com_User;
using Any.Helper;
using Any.Model;
using Any.Core.ORM;
using Any.Engine;
using System.Collections.Generic;
using Any.IO;
using System.Data;
using System.Text;
using Any.Arithmetic;
using Any.Arithmetic.Tree;
using Any.Core;
using Any.Core.AOPProcessor;

namespace Com_PageGuide
{
    /// <summary>
    /// 后台向导管理类
    /// </summary>
    public class PageGuideManager : IWebStageToolbar, IWebStageTopbar, ILang, IPlugin, IRights
    {
        //后台向导权限管理成员
        IPageGuidePermit permit = AopManager.CreateDynaProxy<IPageGuidePermit>(new PageGuidePermitImpl(), new PermissionProcessor());

        /// <summary>
        /// 构造方法
        /// </summary>
        public PageGuideManager()
        {
            // Fills the shared page cache on first construction; later instances see a non-empty
            // dicPage and skip the disk scan, so pages added after that first load are not picked
            // up by any instance.
            LoadPages();
        }

        //页面缓存
        static Dictionary<string, string> dicPage = new Dictionary<string, string>();

        //栏目缓存
        static List<CatalogSite> catalogSite = null;

        #region 接口实现

        // 获取向导管理页面
        public string GetPageGuide()
        {
            // 管理员权限管理
            bool isBrowse = permit.Browse();
            // 浏览权限控制
            if (!isBrowse)
            {
                // Without Browse permission the whole page is replaced by the login notice; Save
                // is not consulted here, so a Browse-only user still gets the console while Check
                // and CheckPage answer that user with code 2.
                return "<br />" + GetHtml4Login();
            }

            // 相对与运行程序的文件目录
            string relativeFilePath = IOHelper.GetRelativeRootPath("Com.PageGuide/Check.aspx");
            // The id query value is a fixed literal; the resulting relative path is reused below
            // as the script base, the first footer link target and the relativeUrl variable in the
            // page script.
            string relativeCatalogPath = IOHelper.GetRelativeRootPath(string.Format("Com.PageGuide/Catalog.aspx?id={0}", "Com.PageGuide"));
            string relativePluginPath = IOHelper.GetRelativeRootPath("Com.PageGuide/Plugin.aspx");
            string relativeUserPath = IOHelper.GetRelativeRootPath(string.Format("Com.PageGuide/User.aspx"));
            string relativeInstallPath = IOHelper.GetRelativeRootPath(string.Format("Com.PageGuide/Install.aspx"));

            // 文档类型声明
            StringBuilder sbCtrlHtml = new StringBuilder();
            GlobalContext context = new GlobalContext();

            sbCtrlHtml.Append("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Strict//EN\"\n");
            sbCtrlHtml.Append("\t\"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\">\n");
            sbCtrlHtml.Append("<html xmlns=\"http://www.w3.org/1999/xhtml\">\n");
            // 页头引用的样式及脚本
            StringBuilder sbMeta = new StringBuilder();
            // Stylesheet and script tags go into sbMeta, which WebStageManager receives separately
            // from the body markup at the end of the method; each tag uses a different relative
            // base computed above.
            sbMeta.Append(StringHelper.GetCssQuoteCode(string.Format("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}style/public.style.css\" />", relativeFilePath)));
            sbMeta.Append(StringHelper.GetCssQuoteCode(string.Format("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}style/Com.PageGuide.css\" />", relativePluginPath)));
            sbMeta.Append(StringHelper.GetCssQuoteCode(string.Format("<script type=\"text/javascript\" language=\"javascript\" src=\"{0}script/jquery.message.js\"></script>", relativeCatalogPath)));

            // html内容
            sbCtrlHtml.Append("<head>\n");
            sbCtrlHtml.Append("<title></title>");
            sbCtrlHtml.Append("</head>\n");
            sbCtrlHtml.Append("<body>\n");
            sbCtrlHtml.Append("\n");
            sbCtrlHtml.Append("<div id=\"console_container\">");
            sbCtrlHtml.Append("<div id=\"console_menu\">");
            sbCtrlHtml.Append("\n");
            sbCtrlHtml.Append("<div id=\"console_right_wrapper\">");
            // div_1000 starts empty; the page script later sets its display to block and writes
            // title_1000 and back_1000, which are not in this markup, so those writes only take
            // effect if the hosting stage page provides them.
            sbCtrlHtml.Append("<div id=\"div_1000\"></div>");
            sbCtrlHtml.Append("\n");
            sbCtrlHtml.Append("\n");
            sbCtrlHtml.Append("\n");
            sbCtrlHtml.Append("</div>");
            sbCtrlHtml.Append("<div id=\"console_right\">");
            sbCtrlHtml.Append("<div id=\"console_right_display\">");
            // GetMenu's output, a script assignment text, is inserted straight into the
            // console_right_display div as body text rather than inside a script block.
            sbCtrlHtml.Append(GetMenu());
            sbCtrlHtml.Append("\n");
            sbCtrlHtml.Append("</div><!-- console_right_display -->");
            sbCtrlHtml.Append("</div><!-- console_right -->");
            sbCtrlHtml.Append("\n");
            sbCtrlHtml.Append("<div id=\"console_tail\"></div>");
            sbCtrlHtml.Append("\n");
            sbCtrlHtml.Append("\n");
            sbCtrlHtml.Append("</div><!-- console_container -->");
            sbCtrlHtml.Append("\n");
            sbCtrlHtml.Append("</body>\n");

            // 监控页面的加载完成
            StringBuilder sbCheck = new StringBuilder("$(document).ready(function(){");
            // The ready handler toggles each .CHILDREN element, swaps the back icon class and
            // wires menu clicks. string.Format on the literal further down turns its '}}' into
            // '}', which closes the ready function, so every statement appended after it runs when
            // the script loads rather than on document ready.
            sbCheck.Append("$(\".CHILDREN\").each(function(){$(this).toggle();});");
            sbCheck.Append("$(\"#back_1000 i\").attr(\"class\", \"icon-arrow-left\");");
            // Click handlers are registered for menu ids 1 to 4, 6 to 11 and 13 to 15; ids 5 and
            // 12 get none.
            sbCheck.Append("addMenuClickEvent(1);addMenuClickEvent(2);addMenuClickEvent(3);addMenuClickEvent(4);");
            sbCheck.Append("addMenuClickEvent(6);addMenuClickEvent(7);addMenuClickEvent(8);addMenuClickEvent(9);");
            sbCheck.Append(string.Format("addMenuClickEvent(10);addMenuClickEvent(11);addMenuClickEvent(13);addMenuClickEvent(14);addMenuClickEvent(15);}});"));
            // The title comes from the language list through GetNodeName, which yields an empty
            // string when the key is missing, leaving the title blank.
            sbCheck.Append(string.Format("$(\"#title_1000\").html(\"{0}\");", GetNodeName("Com.PageGuide")));
            sbCheck.Append(string.Format("$(\"#back_1000\").html(\"返回频道\");"));
            sbCheck.Append(string.Format("$(\"#div_1000\").css(\"display\",\"block\");"));
            sbCheck.Append(";\n");
            // Turns off jQuery's AJAX caching so repeated check requests reach the server instead
            // of reusing earlier responses.
            sbCheck.Append("$.ajaxSetup({cache:false});");
            // 相应几个页脚第二排几个链接的点击事件
            sbCheck.Append(string.Format("$(\"#FooterTd2 a:eq(0), #FooterTd2-sm a:eq(0)\").click(function() {{{0}}});", string.Format("window.open(\"{0}\");", relativeCatalogPath)));
            sbCheck.Append(string.Format("$(\"#FooterTd2 a:eq(1), #FooterTd2-sm a:eq(1)\").click(function() {{{0}}});", string.Format("window.open(\"{0}\");", relativeUserPath)));
            sbCheck.Append(string.Format("$(\"#FooterTd2 a:eq(2), #FooterTd2-sm a:eq(2)\").click(function() {{{0}}});", string.Format("window.open(\"{0}\");", relativeInstallPath)));

            // 栏目页面列表
            TreeNode<CatalogTreeNode> catalogRootNode = GetCatalog();
            // The array starts with an empty string, so the first child URL sits at index 1 and
            // the array length is the child count plus one.
            StringBuilder sbPages = new StringBuilder("var catalogPages = [\"\"");
            if (null != catalogRootNode.Childs && 0 != catalogRootNode.Childs.Count)
            {
                foreach (TreeNode<CatalogTreeNode> childNode in catalogRootNode.Childs)
                {
                    // Only the part before the first '|' and then before the first '?' is kept:
                    // 'news/list.aspx?id=3|extra' becomes 'news/list.aspx'. A child without a URL
                    // contributes an empty string, so positions stay aligned with child order.
                    sbPages.Append(string.Format(",\"{0}\"", !string.IsNullOrEmpty(childNode.Value.Url) ? childNode.Value.Url.Split('|')[0].Split('?')[0] : string.Empty));
                }
            }
            sbCheck.Append(string.Format("{0}];", sbPages.ToString()));
            sbCheck.Append(string.Format("$(\"#div_1000\").css(\"display\",\"block\");"));
            sbCheck.Append(";\n");
            //注册点击导航菜单的事件
            sbCheck.Append("var focusId=\"1000\";");
            // The relativeUrl declaration reuses the catalog path that the first footer link
            // opens.
            sbCheck.Append(string.Format("\tvar relativeUrl=\"{0}\";\n", relativeCatalogPath));
            //跳转离开视图
            sbCheck.Append("function jumpNoView() {$(\"#console_right_wrapper\").addClass(\"console_right_wrapper_moved\");focusForm(2);$(\"#CHECK_1002_2\").click();$(\"#check_message\").remove();showCheckPage();}");
            // When jQuery's IE6 flag is truthy, a browser warning is shown through the $.message
            // plugin that the head loads from jquery.message.js.
            sbCheck.Append("if ($.IE6) {$.message(\"您使用的浏览器IE6版本过低会导致一些页面显示不正常甚至不可用，建议使用IE8以上及其它浏览器!\");};");
            sbCheck.Append(";\n");
            // The whole script text is wrapped by StringHelper.GetJavaScriptCode and appended
            // after the closing body tag in the same builder.
            sbCtrlHtml.Append(StringHelper.GetJavaScriptCode(sbCheck.ToString()));

            // 把管理页面注册到窗体工作舞台
            IWebStage iw = new WebStageManager();
            // The stage manager receives the plugin id, the head markup and the body markup as
            // separate arguments and returns the final page.
            return iw.GetHtmlWithToolBar("Com_PageGuide", sbMeta.ToString(), sbCtrlHtml.ToString());
        }

        /// <summary>
        /// 获取向导的权限
        /// </summary>
        /// <returns></returns>
        public bool GetPermit()
        {
            // 管理员权限管理
            bool isBrowse = permit.Browse();
            // Save is queried even when Browse is false, so both permission calls happen on every
            // call; the method returns true only when both are granted.
            bool isSave = permit.Save();
            if (isBrowse)
            {
                return isSave;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 获取菜单字符串
        /// </summary>
        /// <returns></returns>
        public string GetMenu()
        {
            StringBuilder jsonString = new StringBuilder();
            TreeNode<CatalogTreeNode> catalogRootNode = GetCatalog();
            // index starts at 1 and is incremented before each use, so the first child becomes
            // 1002_2, the second 1002_3 and so on; 1002_0 is the fixed head entry and 1002_1 is
            // not produced here.
            int index = 1;

            // 构造出系统需要检测的项
            jsonString.Append(string.Format("var menuVar = '[{{\"MenuName\":\"Default\",\"Enabled\":true,\"MenuItem\":[{{\"id\":\"1000\",\"child\":[{{\"id\":\"1000_1\",\"name\":\"{0}\",\"url\":\"\"}}]}}", "1002_2_4", "1002_2_4_0"));

            // 构造出菜单目录
            jsonString.Append(string.Format(",{{\"id\":\"1002\",\"child\":[{{\"id\":\"1002_0\",\"name\":\"{0}\",\"url\":\"\"}}", "1002_3", "1002_2_4_0"));
            // Each first-level child of the catalog root adds an entry with its URL-decoded name
            // and its URL cut at '|' and '?'; a null or empty child list leaves only the fixed
            // entries.
            if (null != catalogRootNode.Childs && 0 < catalogRootNode.Childs.Count)
            {
                foreach (TreeNode<CatalogTreeNode> childNode in catalogRootNode.Childs)
                {
                    index++;
                    jsonString.Append(string.Format(",{{\"id\":\"1002_{0}\",\"name\":\"{1}\",\"url\":\"{2}\"}}", index, UrlHelper.GetUrlDecode(childNode.Value.Name), !string.IsNullOrEmpty(childNode.Value.Url) ? childNode.Value.Url.Split('|')[0].Split('?')[0] : string.Empty));
                }
            }
            return jsonString.ToString();
        }

        /// <summary>
        /// 获取检测的JSON字符串
        /// </summary>
        /// <returns></returns>
        public string GetCheck()
        {
            // Steps 1 to 15 listed here are exactly the cases Check handles; every item names
            // method Check and passes its step number in args.
            StringBuilder jsonString = new StringBuilder("\r\n");
            jsonString.Append("[{\"CheckName\":\"WebSystems\",\"Enabled\":true,\"CheckItem\":[");
            // The key field does not always equal the id: step 2 shares key 1002_1 with step 1,
            // and steps 6, 8, 11 and 15 carry keys 1002_5, 1002_7, 1002_11_0 and 1002_16.
            jsonString.Append("{\"id\":\"1002_1\",\"key\":\"1002_1\",\"package\":\"Com.PageGuide\",\"method\":\"Check\",\"args\":\"[{'Key':'step','Value':'1'}]\",\"param\":\"\"}");
            jsonString.Append(",{\"id\":\"1002_2\",\"key\":\"1002_1\",\"package\":\"Com.PageGuide\",\"method\":\"Check\",\"args\":\"[{'Key':'step','Value':'2'}]\",\"param\":\"\"}]}");
            jsonString.Append("\r\n");
            jsonString.Append("\r\n");
            // Groups are separated by a comma written at the start of the next group's literal;
            // the CRLF pairs between them are only whitespace in the JSON text.
            jsonString.Append(",{\"CheckName\":\"BaseParameters\",\"Enabled\":true,\"CheckItem\":[");
            jsonString.Append("{\"id\":\"1002_3\",\"key\":\"1002_3\",\"package\":\"Com.PageGuide\",\"method\":\"Check\",\"args\":\"[{'Key':'step','Value':'3'}]\",\"param\":\"\"}");
            jsonString.Append(",{\"id\":\"1002_4\",\"key\":\"1002_4\",\"package\":\"Com.PageGuide\",\"method\":\"Check\",\"args\":\"[{'Key':'step','Value':'4'}]\",\"param\":\"\"}");
            jsonString.Append(",{\"id\":\"1002_5\",\"key\":\"1002_5\",\"package\":\"Com.PageGuide\",\"method\":\"Check\",\"args\":\"[{'Key':'step','Value':'5'}]\",\"param\":\"\"}]}");
            jsonString.Append("\r\n");
            jsonString.Append("\r\n");
            jsonString.Append(",{\"CheckName\":\"DocumentCheck\",\"Enabled\":true,\"CheckItem\":[");
            jsonString.Append("{\"id\":\"1002_6\",\"key\":\"1002_5\",\"package\":\"Com.PageGuide\",\"method\":\"Check\",\"args\":\"[{'Key':'step','Value':'6'}]\",\"param\":\"\"}");
            jsonString.Append(",{\"id\":\"1002_7\",\"key\":\"1002_7\",\"package\":\"Com.PageGuide\",\"method\":\"Check\",\"args\":\"[{'Key':'step','Value':'7'}]\",\"param\":\"\"}");
            jsonString.Append(",{\"id\":\"1002_8\",\"key\":\"1002_7\",\"package\":\"Com.PageGuide\",\"method\":\"Check\",\"args\":\"[{'Key':'step','Value':'8'}]\",\"param\":\"\"}");
            jsonString.Append(",{\"id\":\"1002_9\",\"key\":\"1002_9\",\"package\":\"Com.PageGuide\",\"method\":\"Check\",\"args\":\"[{'Key':'step','Value':'9'}]\",\"param\":\"\"}");
            jsonString.Append(",{\"id\":\"1002_10\",\"key\":\"1002_10\",\"package\":\"Com.PageGuide\",\"method\":\"Check\",\"args\":\"[{'Key':'step','Value':'10'}]\",\"param\":\"\"}");
            jsonString.Append(",{\"id\":\"1002_11\",\"key\":\"1002_11_0\",\"package\":\"Com.PageGuide\",\"method\":\"Check\",\"args\":\"[{'Key':'step','Value':'11'}]\",\"param\":\"\"}");
            jsonString.Append(",{\"id\":\"1002_12\",\"key\":\"1002_12\",\"package\":\"Com.PageGuide\",\"method\":\"Check\",\"args\":\"[{'Key':'step','Value':'12'}]\",\"param\":\"\"}");
            jsonString.Append("]}");
            jsonString.Append("\r\n");
            jsonString.Append("\r\n");
            jsonString.Append(",{\"CheckName\":\"CatalogCheck\",\"Enabled\":true,\"CheckItem\":[");
            jsonString.Append("{\"id\":\"1002_13\",\"key\":\"1002_13\",\"package\":\"Com.PageGuide\",\"method\":\"Check\",\"args\":\"[{'Key':'step','Value':'13'}]\",\"param\":\"\"}");
            jsonString.Append("\r\n");
            jsonString.Append("\r\n");
            jsonString.Append(",{\"id\":\"1002_14\",\"key\":\"1002_14\",\"package\":\"Com.PageGuide\",\"method\":\"Check\",\"args\":\"[{'Key':'step','Value':'14'}]\",\"param\":\"\"}");
            jsonString.Append(",{\"id\":\"1002_15\",\"key\":\"1002_16\",\"package\":\"Com.PageGuide\",\"method\":\"Check\",\"args\":\"[{'Key':'step','Value':'15'}]\",\"param\":\"\"}]}]");
            // The JSON list becomes the message string of an AjaxResult with code 1; that object
            // is serialized again and passed through StringHelper.GetShort, so the list reaches
            // the client as a string field inside the outer JSON.
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(new AjaxResult(1, jsonString.ToString())));
        }

        /// <summary>
        /// 获取检测页面
        /// </summary>
        public string GetCheckPage()
        {
            // Steps 1 to 18 here match the cases of CheckPage and name method CheckPage; args
            // carry only the step, so the page argument must come from elsewhere in the caller.
            StringBuilder jsonString = new StringBuilder("\r\n");
            jsonString.Append("[");
            jsonString.Append("{\"CheckName\":\"CheckMuiltple\",\"Enabled\":true,\"CheckItem\":[");
            jsonString.Append("{\"id\":\"1002_1\",\"key\":\"10022_1\",\"package\":\"Com.PageGuide\",\"method\":\"CheckPage\",\"args\":\"[{'Key':'step','Value':'1'}]\",\"param\":\"\"}");
            jsonString.Append(",{\"id\":\"1002_2\",\"key\":\"10022_1\",\"package\":\"Com.PageGuide\",\"method\":\"CheckPage\",\"args\":\"[{'Key':'step','Value':'2'}]\",\"param\":\"\"}]}");
            jsonString.Append("\n");
            jsonString.Append("\r\n");
            jsonString.Append("\r\n");
            jsonString.Append(",{\"CheckName\":\"CheckLock\",\"Enabled\":true,\"CheckItem\":[");
            jsonString.Append("{\"id\":\"1002_3\",\"key\":\"1002_3_1\",\"package\":\"Com.PageGuide\",\"method\":\"CheckPage\",\"args\":\"[{'Key':'step','Value':'3'}]\",\"param\":\"\"}");
            jsonString.Append("\r\n");
            jsonString.Append(",{\"id\":\"1002_4\",\"key\":\"1002_4_1\",\"package\":\"Com.PageGuide\",\"method\":\"CheckPage\",\"args\":\"[{'Key':'step','Value':'4'}]\",\"param\":\"\"}");
            jsonString.Append(",{\"id\":\"1002_5\",\"key\":\"1002_5_1\",\"package\":\"Com.PageGuide\",\"method\":\"CheckPage\",\"args\":\"[{'Key':'step','Value':'5'}]\",\"param\":\"\"}");
            jsonString.Append("\r\n");
            jsonString.Append("\r\n");
            jsonString.Append(",{\"id\":\"1002_6\",\"key\":\"1002_6\",\"package\":\"Com.PageGuide\",\"method\":\"CheckPage\",\"args\":\"[{'Key':'step','Value':'6'}]\",\"param\":\"\"}");
            jsonString.Append(",{\"id\":\"1002_7\",\"key\":\"1002_7_2\",\"package\":\"Com.PageGuide\",\"method\":\"CheckPage\",\"args\":\"[{'Key':'step','Value':'7'}]\",\"param\":\"\"}");
            jsonString.Append(",{\"id\":\"1002_8\",\"key\":\"1002_8_2\",\"package\":\"Com.PageGuide\",\"method\":\"CheckPage\",\"args\":\"[{'Key':'step','Value':'8'}]\",\"param\":\"\"}]}");
            jsonString.Append(",{\"CheckName\":\"CheckIndex\",\"Enabled\":true,\"CheckItem\":[");
            jsonString.Append("{\"id\":\"1002_9\",\"key\":\"1002_9_3\",\"package\":\"Com.PageGuide\",\"method\":\"CheckPage\",\"args\":\"[{'Key':'step','Value':'9'}]\",\"param\":\"\"}");
            jsonString.Append(",{\"id\":\"1002_10\",\"key\":\"1002_10_3\",\"package\":\"Com.PageGuide\",\"method\":\"CheckPage\",\"args\":\"[{'Key':'step','Value':'10'}]\",\"param\":\"\"}");
            jsonString.Append(",{\"id\":\"1002_11\",\"key\":\"1002_11_3\",\"package\":\"Com.PageGuide\",\"method\":\"CheckPage\",\"args\":\"[{'Key':'step','Value':'11'}]\",\"param\":\"\"}");
            jsonString.Append("\r\n");
            jsonString.Append("\r\n");
            jsonString.Append(",{\"id\":\"1002_12\",\"key\":\"1002_12_3\",\"package\":\"Com.PageGuide\",\"method\":\"CheckPage\",\"args\":\"[{'Key':'step','Value':'12'}]\",\"param\":\"\"}]}");
            jsonString.Append(",{\"CheckName\":\"CheckList\",\"Enabled\":true,\"CheckItem\":[");
            jsonString.Append("{\"id\":\"1002_13\",\"key\":\"1002_13_4\",\"package\":\"Com.PageGuide\",\"method\":\"CheckPage\",\"args\":\"[{'Key':'step','Value':'13'}]\",\"param\":\"\"}");
            jsonString.Append(",{\"id\":\"1002_14\",\"key\":\"1002_14_4\",\"package\":\"Com.PageGuide\",\"method\":\"CheckPage\",\"args\":\"[{'Key':'step','Value':'14'}]\",\"param\":\"\"}");
            jsonString.Append(",{\"id\":\"1002_15\",\"key\":\"1002_15_4\",\"package\":\"Com.PageGuide\",\"method\":\"CheckPage\",\"args\":\"[{'Key':'step','Value':'15'}]\",\"param\":\"\"}");
            jsonString.Append(",{\"id\":\"1002_16\",\"key\":\"1002_16_4\",\"package\":\"Com.PageGuide\",\"method\":\"CheckPage\",\"args\":\"[{'Key':'step','Value':'16'}]\",\"param\":\"\"}");
            jsonString.Append(",{\"id\":\"1002_17\",\"key\":\"1002_17_4\",\"package\":\"Com.PageGuide\",\"method\":\"CheckPage\",\"args\":\"[{'Key':'step','Value':'17'}]\",\"param\":\"\"}");
            // Step 18 uses key 1002_11_4 rather than the 1002_n_4 form of its neighbours.
            jsonString.Append(",{\"id\":\"1002_18\",\"key\":\"1002_11_4\",\"package\":\"Com.PageGuide\",\"method\":\"CheckPage\",\"args\":\"[{'Key':'step','Value':'18'}]\",\"param\":\"\"}");
            jsonString.Append("]}");
            jsonString.Append("]");
            jsonString.Append("\n");
            jsonString.Append("\n");
            jsonString.Append("\n");
            // Wrapped and shortened the same way as GetCheck, with code 1.
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(new AjaxResult(1, jsonString.ToString())));
        }

        /// <summary>
        /// 检测环境
        /// </summary>
        /// <param name="step">检测步骤</param>
        /// <returns>Json类型</returns>
        public string Check(int step)
        {
            // 检查用户的登录状态
            bool isSave = permit.Save();
            AjaxResult result = null;
            GlobalContext context = new GlobalContext();
            // error is declared once for the whole switch, but only one case runs per call, so it
            // starts empty for whichever case runs.
            string error = string.Empty;
            // Only users with Save permission run checks; others get code 2 with the login notice.
            // Codes set below: 1 for a result, 3 when steps 1 to 4 or 15 flag something, 4 when a
            // step's own try fails, 5 from some delegated checks, 0 for an unknown step or an
            // exception reaching the outer catch.
            if (isSave)
            {
                try
                {
                    switch (step)
                    {
                        case 1:
                            #region 网站名称
                            try
                            {
                                // A null SysSetting gives code 4 instead of a comparison result.
                                if (null != context.SysSetting)
                                {
                                    // Each setting still equal to its fixed sample value appends a
                                    // newline, a label and the '、' separator to error; settings
                                    // that were changed add nothing.
                                    if ("示例网" == context.SysSetting.CompanyTitle)
                                    {
                                        error += "\n名称、";
                                    }
                                    if ("(029)1234-5678" == context.SysSetting.CompanyTel)
                                    {
                                        error += "\n网站电话、";
                                    }
                                    if ("(029)1234-5678" == context.SysSetting.CompanyFax)
                                    {
                                        error += "\n网站传真、";
                                    }
                                    if ("xxx市示例区XX路XXXX号XX号楼XX层" == context.SysSetting.CompanyAdress)
                                    {
                                        error += "\n网站地址、";
                                    }
                                    if ("400-1234-0911" == context.SysSetting.CompanyHotline)
                                    {
                                        error += "\n网站服务热线、";
                                    }
                                    if ("(029)1234-5678" == context.SysSetting.CompanyFax)
                                    {
                                        error += "\n网站传真、";
                                    }
                                    if ("714000" == context.SysSetting.CompanyZipCode)
                                    {
                                        error += "\n邮政编码、";
                                    }
                                    if ("陕ICP备123456789号" == context.SysSetting.CompanyRecord)
                                    {
                                        error += "\n网站备案、";
                                    }
                                    if (!string.IsNullOrEmpty(error))
                                    {
                                        // Substring drops the last two characters of the collected
                                        // text before it goes into the message; the icon block and
                                        // the message text are concatenated into one string.
                                        result = new AjaxResult(3, GetIconDetailString("check_config_0", string.Format("check_config_4", context.SysDomain, context.SysRelativeUrl)) + string.Format("check_config_3", error.Substring(0, error.Length - 2), context.SysDomain, context.SysRelativeUrl));
                                    }
                                    else
                                    {
                                        result = new AjaxResult(1, GetIconDetailString("check_config_1", string.Format("check_config_4", context.SysDomain, context.SysRelativeUrl)) + string.Format("check_config_2", context.SysDomain, context.SysRelativeUrl));
                                    }
                                }
                                else
                                {
                                    result = new AjaxResult(4, "check_error_12");
                                }
                            }
                            catch
                            {
                                // Any exception while reading settings is reported as code 4 for
                                // this step instead of reaching the outer catch.
                                result = new AjaxResult(4, "check_error_11");
                            }
                            #endregion
                            break;

                        case 2:
                            #region 联系人
                            try
                            {
                                if (null != context.SysSetting)
                                {
                                    // Same pattern as step 1 for the contact name and contact
                                    // phone, with its own message keys and error codes.
                                    if ("张经理" == context.SysSetting.MasterName)
                                    {
                                        error += "\n联系人、";
                                    }
                                    if ("(029)1234-5678" == context.SysSetting.MasterTel)
                                    {
                                        error += "\n网站电话、";
                                    }

                                    if (!string.IsNullOrEmpty(error))
                                    {
                                        result = new AjaxResult(3, GetIconDetailString("check_config_4_1", string.Format("check_config_5", context.SysDomain, context.SysRelativeUrl)) + string.Format("check_config_7", error.Substring(0, error.Length - 2), context.SysDomain, context.SysRelativeUrl));
                                    }
                                    else
                                    {
                                        result = new AjaxResult(1, GetIconDetailString("check_config_8", string.Format("check_config_5", context.SysDomain, context.SysRelativeUrl)) + string.Format("check_config_9", context.SysDomain, context.SysRelativeUrl));
                                    }
                                }
                                else
                                {
                                    result = new AjaxResult(4, "check_error_21");
                                }
                            }
                            catch
                            {
                                result = new AjaxResult(4, "check_error_22");
                            }
                            #endregion
                            break;

                        case 3:
                            #region 网站栏目
                            try
                            {
                                // GetCatalog reloads catalogs from the plugin and rebuilds the
                                // tree, so this step always reflects current catalog data.
                                TreeNode<CatalogTreeNode> rootNode = GetCatalog();
                                if (null != rootNode)
                                {
                                    // A root with no children appends one message, a root with one
                                    // to three children appends another, and more than three adds
                                    // nothing.
                                    if (0 == rootNode.Childs.Count)
                                    {
                                        error += "check_error_63";
                                    }
                                    else if (3 >= rootNode.Childs.Count)
                                    {
                                        error += "check_error_62";
                                    }

                                    // isBoolLink lets the nested loop stop the outer loop once a
                                    // second-level item without a link is found, so at most one
                                    // such item is reported.
                                    bool isBoolLink = false;
                                    #region 判断根节点
                                    // 网站导航缺少链接
                                    if (null == rootNode.Value)
                                    {
                                        if (null != rootNode.Childs)
                                        {
                                            foreach (TreeNode<CatalogTreeNode> childTreeNode in rootNode.Childs)
                                            {
                                                if (null != childTreeNode.Value)
                                                {
                                                    // An empty URL or the placeholder link text counts
                                                    // as missing; the first such first-level item is
                                                    // reported and the scan of that level stops.
                                                    if (string.IsNullOrEmpty(childTreeNode.Value.Url) || "guide_home_link" == childTreeNode.Value.Url)
                                                    {
                                                        error += string.Format("导航【{0}】！", childTreeNode.Value.Name);
                                                        break;
                                                    }
                                                }
                                            }

                                            // 栏目缺少链接
                                            foreach (TreeNode<CatalogTreeNode> childTreeNode in rootNode.Childs)
                                            {
                                                if (null != childTreeNode.Childs)
                                                {
                                                    foreach (TreeNode<CatalogTreeNode> subChildTreeNode in childTreeNode.Childs)
                                                    {
                                                        if (null != subChildTreeNode.Value)
                                                        {
                                                            if (string.IsNullOrEmpty(subChildTreeNode.Value.Url) || "guide_home_link" == subChildTreeNode.Value.Url)
                                                            {
                                                                isBoolLink = true;
                                                                error += string.Format("栏目【·{0}】！", subChildTreeNode.Value.Name);
                                                                break;
                                                            }
                                                        }
                                                    }
                                                    if (isBoolLink)
                                                    {
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else if (string.IsNullOrEmpty(rootNode.Value.Url))
                                    {
                                        // 栏目缺少链接
                                        error += "check_error_64";
                                    }
                                    #endregion

                                    // Any collected message gives code 3 with the icon block;
                                    // otherwise code 1.
                                    if (!string.IsNullOrEmpty(error))
                                    {
                                        result = new AjaxResult(3, GetIconDetailString("check_success_61", string.Format("check_config_13", context.SysDomain, context.SysRelativeUrl)) + string.Format("check_error_65", error, context.SysDomain, context.SysRelativeUrl));
                                    }
                                    else
                                    {
                                        result = new AjaxResult(1, string.Format("check_success_72", context.SysDomain, context.SysRelativeUrl));
                                    }
                                }
                                else
                                {
                                    // A null root node gives code 4.
                                    result = new AjaxResult(4, "check_error_66");
                                }
                            }
                            catch
                            {
                                result = new AjaxResult(4, "check_error_67");
                            }
                            #endregion
                            break;

                        case 4:
                            #region 向导页面

                            try
                            {
                                // Passing the static catalogSite lets LoadCatalogPages reuse the
                                // cached list and reload from the plugin only when it is null or
                                // empty; each returned URL is lowercased and cut at '|' and '?'.
                                List<string> pages = LoadCatalogPages(catalogSite);
                                foreach (string page in pages)
                                {
                                    // Each page whose file is not found adds '】', the path and '、'
                                    // to error; existing pages add nothing.
                                    if (!IOHelper.IsFileExist(page))
                                    {
                                        error = error + "】" + page + "、";
                                    }
                                }
                                if (string.IsNullOrEmpty(error))
                                {
                                    result = new AjaxResult(1, GetIconDetailString("check_success_42", string.Format("check_config_23", context.SysDomain, context.SysRelativeUrl)) + string.Format("check_config_25", context.SysDomain, context.SysRelativeUrl));
                                }
                                else
                                {
                                    // The last two characters are cut before the list is placed in
                                    // the code 3 message.
                                    error = error.Substring(0, error.Length - 2);
                                    result = new AjaxResult(3, GetIconDetailString("check_success_43", string.Format("check_config_23", context.SysDomain, context.SysRelativeUrl)) + string.Format("check_error_43", error, context.SysDomain, context.SysRelativeUrl));
                                }
                            }
                            catch
                            {
                                result = new AjaxResult(4, "check_error_44");
                            }
                            #endregion
                            break;

                        case 5:
                            // Steps 5 to 14 go to the private Check5 to Check14 methods, which
                            // have no try blocks of their own, so their exceptions fall to the
                            // outer catch and become code 0.
                            result = Check5();
                            break;

                        case 6:
                            result = Check6();
                            break;

                        case 7:
                            result = Check7();
                            break;

                        case 8:
                            result = Check8();
                            break;

                        case 9:
                            result = Check9();
                            break;

                        case 10:
                            result = Check10();
                            break;

                        case 11:
                            result = Check11();
                            break;

                        case 12:
                            result = Check12();
                            break;

                        case 13:
                            result = Check13();
                            break;

                        case 14:
                            result = Check14();
                            break;

                        case 15:
                            #region 编码规范检测
                            try
                            {
                                string errorCode = string.Empty;
                                string errorPage = string.Empty;

                                // The same folder list is passed as the fourth argument of
                                // IOHelper.ExecuteQuery, the position LoadPages uses for its
                                // exclusion list; the returned rows drive the checks below.
                                List<string> errorCodeList = new List<string>();
                                errorCodeList.Add("WebUI/files/upload/image");
                                errorCodeList.Add("WebUI/files/upload/image/common");
                                errorCodeList.Add("WebUI/files/upload/image/noview");
                                errorCodeList.Add("WebUI/files/upload/image/noview/source");
                                errorCodeList.Add("WebUI/files/upload/image/noview/source/source");
                                errorCodeList.Add("WebUI/files/upload/image/noview/template");
                                errorCodeList.Add("WebUI/files/upload/image/noview/template/source");
                                errorCodeList.Add("WebUI/files/upload/image/noview/Web");
                                errorCodeList.Add("WebUI/files/upload/image/noview/Web/Style");
                                errorCodeList.Add("WebUI/files/upload/image/noview/Web/Style/Interface");
                                errorCodeList.Add("WebUI/files/upload/image/noview/Web/UserControl");
                                errorCodeList.Add("WebUI/files/upload/image/noview/Web/UserControl/Interface");
                                errorCodeList.Add("WebUI/files/upload/image/noview/Web/UserControl/Manager");
                                errorCodeList.Add("WebUI/files/upload/file");
                                errorCodeList.Add("WebUI/files/upload/image/1");
                                errorCodeList.Add("WebUI/files/upload/image/1/2011");
                                errorCodeList.Add("WebUI/files/upload/image/1/2011/5");
                                errorCodeList.Add("WebUI/files/upload/media");
                                errorCodeList.Add("WebUI/files/upload/flash");

                                #region 检测目录是否存在
                                DataSet dsIO = IOHelper.ExecuteQuery(string.Empty, null, null, errorCodeList);
                                List<string> catalogPages = LoadCatalogPages(catalogSite);
                                bool isReferenced = false;
                                // Each returned path is sorted into one of two lists: an existing
                                // folder goes to errorCode; otherwise a non-empty path that is not
                                // a catalog page and whose text appears in no cached page goes to
                                // errorPage.
                                foreach (DataRow dr in dsIO.Tables[0].Rows)
                                {
                                    if (IOHelper.IsFolderExist(dr["Path"].ToString()))
                                    {
                                        errorCode = errorCode + "】" + dr["Path"].ToString() + "、";
                                    }
                                    else if (!catalogPages.Contains(dr["Path"].ToString().ToLower()) && string.Empty != dr["Path"].ToString().ToLower())
                                    {
                                        isReferenced = false;
                                        // The reference test is a plain substring search over the
                                        // lowercased text of every cached page; the first hit ends
                                        // the scan for that path.
                                        foreach (var item in dicPage)
                                        {
                                            // 页面中是否引用了该文件
                                            if (-1 != item.Value.ToLower().IndexOf(dr["Path"].ToString().ToLower()))
                                            {
                                                isReferenced = true;
                                                break;
                                            }
                                        }
                                        if (!isReferenced)
                                        {
                                            errorPage = errorPage + "】" + dr["Path"].ToString() + "、";
                                        }
                                    }
                                }
                                #endregion
                                // Nothing collected gives code 1; otherwise each non-empty list
                                // loses its final '、' and both are combined into a code 3 result.
                                if (string.IsNullOrEmpty(errorCode) && string.IsNullOrEmpty(errorPage))
                                {
                                    result = new AjaxResult(1, string.Format("check_success_71"));
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(errorCode))
                                    {
                                        error += string.Format("check_error_71", errorCode.Substring(0, errorCode.Length - 1));
                                    }
                                    if (!string.IsNullOrEmpty(errorPage))
                                    {
                                        error += string.Format("check_error_72", errorPage.Substring(0, errorPage.Length - 1));
                                    }
                                    result = new AjaxResult(3, string.Format("check_error_73", error));
                                }
                            }
                            catch
                            {
                                result = new AjaxResult(4, "check_error_75");
                            }
                            #endregion
                            break;

                        default:
                            // A step outside 1 to 15 yields code 0.
                            result = new AjaxResult(0, "check_error_17");
                            break;
                    }
                }
                catch
                {
                    // Exceptions not caught inside a case, including those from Check5 to Check14,
                    // end here as code 0.
                    result = new AjaxResult(0, "check_error_18");
                }
            }
            else
            {
                // Without Save permission no check runs and the login notice is returned with code
                // 2.
                result = new AjaxResult(2, GetHtml4Login());
            }
            // Every path serializes the AjaxResult and shortens it with StringHelper.GetShort
            // before returning.
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
        }

        private string GetIconDetailString(string title, string detail)
        {
            // The block's id is the one jumpNoView removes in the page script; the title goes in
            // the bold element before the detail, although detail is the first format argument.
            return string.Format(" <div id='check_message'><p><span></span><i></i><b>{1}</b>{0}</p></div> ", detail, title);
        }

        private string GetIconLinkString(string title, string detail)
        {
            // Same block as GetIconDetailString plus an anchor that opens in a new window; no href
            // is written here.
            return string.Format(" <div id='check_message'><p><span></span><i></i><b>{1}</b>{0}<a target=\"_blank\">去优化</a></p></div> ", detail, title);
        }

        /// <summary>
        /// 检测页面
        /// </summary>
        /// <param name="step">检测步骤</param>
        /// <param name="page">页面</param>
        /// <returns>Json类型</returns>
        public string CheckPage(int step, string page)
        {
            // 检查用户的登录状态
            bool isSave = permit.Save();
            AjaxResult result = null;
            GlobalContext context = new GlobalContext();

            // Null becomes empty and other names are lowercased so they can match the lowercased
            // keys LoadPages stores.
            page = string.IsNullOrEmpty(page) ? string.Empty : page.ToLower();

            string catalogCode = string.Empty;
            // The cache keys are lowercased paths too (LoadPages).
            if (dicPage.ContainsKey(page))
            {
                catalogCode = dicPage[page];
            }
            else
            {
                // An unknown page returns code 0 at once, before the Save permission is checked.
                result = new AjaxResult(0, "check_page_10");
                return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
            }

//配置检查
if (isSave)
{
    try
    {
        // The dictionary holds the requested page and any pages it references; a failure in
        // PageKeyVerify, such as a duplicate referenced path, falls to the catch below and gives
        // code 0.
        Dictionary<string, string> dic = PageKeyVerify(page, catalogCode);
        IUser user = null;
        User entity = null;

        // 相关的检查语句
        switch (step)
        {
            case 1:
                #region 用户状态

                // GetUser is called with null; a user whose IsNotify is 2 or 3 gets the extra icon
                // block, and every branch of this step returns code 1.
                user = new UserManager();
                entity = user.GetUser(null);
                if (null != entity)
                {
                    if (2 == entity.IsNotify || 3 == entity.IsNotify)
                    {
                        // string.Format runs over the combined icon text and trailing literal,
                        // with domain, relative URL and page as its three arguments.
                        result = new AjaxResult(1, string.Format(GetIconDetailString("check_config_121", string.Format("check_config_122", context.SysDomain, context.SysRelativeUrl, page)) + "check_config_123", context.SysDomain, context.SysRelativeUrl, page));
                    }
                    else
                    {
                        result = new AjaxResult(1, string.Format("check_config_123", context.SysDomain, context.SysRelativeUrl, page));
                    }
                }
                else
                {
                    result = new AjaxResult(1, string.Format("check_config_123", context.SysDomain, context.SysRelativeUrl, page));
                }
                #endregion
                break;

            case 2:
                #region 栏目标识
                result = PageCatalogKey(dic);
                #endregion
                break;

            case 3:
                #region 组件导入
                // Steps 3 to 9 list component tags through PageAnyImport; each passes a different
                // tag name and tip but the same end marker.
                result = PageAnyImport(dic, "check_page_1", "check_page_2", "check_page_3");
                #endregion
                break;

            case 4:
                #region 栏目组件
                result = PageAnyImport(dic, "check_page_8", "check_page_2", "check_page_5");
                #endregion
                break;

            case 5:
                #region 栏目组件
                result = PageAnyImport(dic, "check_page_4", "check_page_2", "check_page_5");
                #endregion
                break;

            case 6:
                #region 栏目组件
                result = PageAnyImport(dic, "check_page_13", "check_page_2", "check_page_21");
                #endregion
                break;

            case 7:
                #region Org
                result = PageAnyImport(dic, "check_page_14", "check_page_2", "check_page_5");
                #endregion
                break;

            case 8:
                #region 栏目组件
                result = PageAnyImport(dic, "check_page_15", "check_page_2", "check_page_5");
                #endregion
                break;

            case 9:
                #region 目录定义
                result = PageAnyImport(dic, "check_page_9", "check_page_2", "check_page_5");
                #endregion
                break;

            case 10:
                #region 目录定义
                // Steps 10 to 15 and 17 resolve catalog ids through PageCatalogInner; steps 16 and
                // 18 only list ids through PageCatalogLink.
                result = PageCatalogInner(dic, "check_page_9", "check_page_50", "check_page_5");
                #endregion
                break;

            case 11:
                #region 目录定义
                result = PageCatalogInner(dic, "check_page_16", "check_page_50", "check_page_5");
                #endregion
                break;

            case 12:
                #region 目录定义
                result = PageCatalogInner(dic, "check_page_16", "check_page_50", "check_page_5");
                #endregion
                break;

            case 13:
                #region Org
                result = PageCatalogInner(dic, "check_page_17", "check_page_50", "check_page_5");
                #endregion
                break;

            case 14:
                #region Org
                result = PageCatalogInner(dic, "check_page_17", "check_page_50", "check_page_5");
                #endregion
                break;

            case 15:
                #region Org
                result = PageCatalogInner(dic, "check_page_18", "check_page_50", "check_page_5");
                #endregion
                break;

            case 16:
                #region Org
                result = PageCatalogLink(dic, "check_page_18", "check_page_51", "check_page_5");
                #endregion
                break;

            case 17:
                #region Org
                result = PageCatalogInner(dic, "check_page_17", "check_page_50", "check_page_56");
                #endregion
                break;

            case 18:
                #region Org
                result = PageCatalogLink(dic, "check_page_31", "check_page_51", "check_page_56");
                #endregion
                break;

            default:
                result = new AjaxResult(0, "check_error_17");
                break;
        }
    }
    catch
    {
        // Any exception from PageKeyVerify or a step helper is reported as code 0 with one fixed
        // message.
        result = new AjaxResult(0, "check_page_11");
    }
}
else
{
    result = new AjaxResult(2, GetHtml4Login());
}
// Every path after the page lookup serializes and shortens the result the same way.
return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
        }

        /// <summary>
        /// 栏目检查
        /// </summary>
        /// <returns></returns>
        private AjaxResult Check5()
        {
            GlobalContext context = new GlobalContext();
            AjaxResult result = null;
            string leafs = string.Empty;
            TreeNode<CatalogTreeNode> catalog = GetCatalog();
            // Only first-level children of the catalog root are listed; each name is prefixed with
            // '、'.
            if (null != catalog.Childs && 0 != catalog.Childs.Count)
            {
                foreach (TreeNode<CatalogTreeNode> child in catalog.Childs)
                {
                    leafs = leafs + "、" + child.Value.Name;
                }
            }

            if (!string.IsNullOrEmpty(leafs))
            {
                // Substring(1) removes the leading separator: children A and B build '、A、B', which
                // becomes 'A、B'.
                leafs = leafs.Substring(1, leafs.Length - 1);
                result = new AjaxResult(1, GetIconDetailString("check_success_50", string.Format("check_config_13", context.SysDomain, context.SysRelativeUrl)) + string.Format("check_success_51", leafs, context.SysDomain, context.SysRelativeUrl));
            }
            else
            {
                // A root with no children gives code 5.
                result = new AjaxResult(5, GetIconDetailString("check_success_50", string.Format("check_config_13", context.SysDomain, context.SysRelativeUrl)) + string.Format("check_error_51", context.SysDomain, context.SysRelativeUrl));
            }

            return result;
        }

        // 检测模块尺寸
        private AjaxResult Check6()
        {
            AjaxResult result = null;

            TextManager tm = new TextManager();
            TempClear tcname = null;

            string content = string.Empty;
            string modelName = string.Empty;
            string sizeText = string.Empty;
            string bdx_e = string.Empty;
            string sizePair = string.Empty;
            string sub_s = string.Empty;
            string sub_e = string.Empty;

            // Scans the cached pages in enumeration order and uses only the first whose lowercased
            // text contains the quoted sizex bean marker; modelName is that page's lowercased
            // path.
            foreach (var item in dicPage)
            {
                content = item.Value.ToLower();
                if (-1 != content.IndexOf("<bean sizex=\""))
                {
                    modelName = item.Key.ToLower();

                    // TextManager.Test matches the sizex attribute pattern in that page; the
                    // returned TempClear then supplies the strings below through ThirdClear and
                    // Second calls with the markers shown.
                    tcname = tm.Test(content, "sizex=\"[^\">]+\"");
                    sizeText = tcname.ThirdClear("\"", "\"x\"").ToString();
                    sizePair = tcname.ThirdClear("\"", "\"y\"").ToString();
                    sub_s = tcname.Second("<module sizex=\"[^\">]+\">;").ToString();
                    sub_e = tcname.Second("</dataset>").ToString();
                    bdx_e = tcname.Second("</bean>").ToString();

                    break;
                }
            }

            // Without a size text the step reports code 5.
            if (!string.IsNullOrEmpty(sizeText))
            {
                int sx = 0;
                int sy = 0;
                // With no pair, the module and dataset segments supply x and y; otherwise the pair
                // is split on '|'. After 'sizex=' and quotes are removed, '120|80' gives sx 120
                // and sy 80; a missing second part parses an empty string, so sy stays 0, as does
                // any text int.TryParse rejects.
                if (string.IsNullOrEmpty(sizePair))
                {
                    int.TryParse(sub_s.Replace("sizex=", string.Empty).Replace("\"", string.Empty).Trim(), out sx);
                    int.TryParse(sub_e.Replace("sizex=", string.Empty).Replace("\"", string.Empty).Trim(), out sy);
                }
                else
                {
                    string[] sizes = sizePair.Split('|');
                    int.TryParse(sizes[0].Replace("sizex=", string.Empty).Replace("\"", string.Empty).Trim(), out sx);
                    int.TryParse((sizes.Length > 1 ? sizes[1] : string.Empty).Replace("sizex=", string.Empty).Replace("\"", string.Empty).Trim(), out sy);
                }

                // The bean text is uppercased for display before going into the message with the
                // page path.
                bdx_e = string.IsNullOrEmpty(bdx_e) ? string.Empty : bdx_e.ToUpper();

                // Code 1 is returned whenever a size text was found; the sizes are not compared to
                // any limit here.
                result = new AjaxResult(1, GetIconLinkString("check_success_121", string.Format("check_success_12_6", modelName, bdx_e)) + string.Format("check_error_121", sx, sy, modelName, bdx_e));
            }
            else
            {
                result = new AjaxResult(5, string.Format("check_error_122"));
            }

            return result;
        }

        // 检测模块尺寸
        private AjaxResult Check7()
        {
            AjaxResult result = null;

            TextManager tm = new TextManager();
            TempClear tcname = null;

            string content = string.Empty;
            string modelName = string.Empty;
            string sizeText = string.Empty;
            string bdx_e = string.Empty;
            string sizePair = string.Empty;
            string sub_s = string.Empty;
            string sub_e = string.Empty;

            // Same flow as Check6, but the page test has no quote after 'sizex=', the size text
            // uses the z marker, and the result keys differ.
            foreach (var item in dicPage)
            {
                content = item.Value.ToLower();
                if (-1 != content.IndexOf("<bean sizex="))
                {
                    modelName = item.Key.ToLower();

                    tcname = tm.Test(content, "sizex=\"[^\">]+\"");
                    sizeText = tcname.ThirdClear("\"", "\"z\"").ToString();
                    sizePair = tcname.ThirdClear("\"", "\"y\"").ToString();
                    sub_s = tcname.Second("<module sizex=\"[^\">]+\">;").ToString();
                    sub_e = tcname.Second("</dataset>").ToString();
                    bdx_e = tcname.Second("</bean>").ToString();

                    break;
                }
            }

            if (!string.IsNullOrEmpty(sizeText))
            {
                int sx = 0;
                int sy = 0;
                if (string.IsNullOrEmpty(sizePair))
                {
                    int.TryParse(sub_s.Replace("sizex=", string.Empty).Replace("\"", string.Empty).Trim(), out sx);
                    int.TryParse(sub_e.Replace("sizex=", string.Empty).Replace("\"", string.Empty).Trim(), out sy);
                }
                else
                {
                    string[] sizes = sizePair.Split('|');
                    int.TryParse(sizes[0].Replace("sizex=", string.Empty).Replace("\"", string.Empty).Trim(), out sx);
                    int.TryParse((sizes.Length > 1 ? sizes[1] : string.Empty).Replace("sizex=", string.Empty).Replace("\"", string.Empty).Trim(), out sy);
                }

                bdx_e = string.IsNullOrEmpty(bdx_e) ? string.Empty : bdx_e.ToUpper();

                result = new AjaxResult(1, GetIconLinkString("check_success_120", string.Format("check_success_12_6", modelName, bdx_e)) + string.Format("check_error_120", sx, sy, modelName, bdx_e));
            }
            else
            {
                result = new AjaxResult(5, string.Format("check_error_124"));
            }

            return result;
        }

        // 检测栏目数据集
        private AjaxResult Check8()
        {
            GlobalContext context = new GlobalContext();
            AjaxResult result = null;

            TextManager tm = new TextManager();
            TempClear tm1 = null;

            string content = string.Empty;
            string modelName = string.Empty;
            string modelBean = string.Empty;
            string modelKey = string.Empty;

            foreach (var item in dicPage)
            {
                content = item.Value.ToLower();
                // Picks the first cached page that has a dataset whose key begins with 'catalog'.
                if (-1 != content.IndexOf("<dataset key=\"catalog"))
                {
                    modelName = item.Key.ToLower();
                    tm1 = tm.Test(content, "<dataset key=\"catalog[^\">]*\">");
                    modelBean = tm1.Second("</bean>").ToString();
                    // modelKey, the text up to the closing quote and bracket, is the third format
                    // argument of the detail link.
                    modelKey = tm1.ThirdClear("\"", "\">").ToString();

                    break;
                }
            }

            // Both branches give code 1; the marker test only chooses between the detail block
            // with the key and the link block with the page path.
            if (!string.IsNullOrEmpty(modelBean))
            {
                modelBean = string.IsNullOrEmpty(modelBean) ? string.Empty : modelBean.ToUpper();
                // modelBean has been uppercased, so the marker is compared without regard to case.
                if (0 == modelBean.IndexOf("check_page_18", StringComparison.OrdinalIgnoreCase))
                {
                    result = new AjaxResult(1, GetIconDetailString("check_success_12_6", string.Format("check_config_93", context.SysDomain, context.SysRelativeUrl, modelKey)) + string.Format("check_success_92", context.SysDomain, context.SysRelativeUrl, modelKey));
                }
                else
                {
                    result = new AjaxResult(1, GetIconLinkString("check_success_12_6", string.Format("check_success_12_6", modelName, modelBean)) + string.Format("check_success_92", modelName, modelBean));
                }
            }
            else
            {
                result = new AjaxResult(5, string.Format("check_error_92"));
            }

            return result;
        }

        // 检查Key领域是否正确填写
        private AjaxResult Check9()
        {
            GlobalContext context = new GlobalContext();
            AjaxResult result = null;

            TextManager tm = new TextManager();
            TempClear tcname = null;

            string content = string.Empty;
            string modelName = string.Empty;
            string modelBean = string.Empty;
            string modelKey = string.Empty;
            foreach (var item in dicPage)
            {
                content = item.Value.ToLower();
                // Any dataset key qualifies here, not only catalog ones, and the first matching
                // page wins.
                if (-1 != content.IndexOf("<dataset key="))
                {
                    modelName = item.Key.ToLower();
                    tcname = tm.Test(content, "<dataset key=\"[^\">]+\">");
                    modelBean = tcname.Second("</bean>").ToString();
                    modelKey = tcname.ThirdClear("\"", "\">").ToString();
                    break;
                }
            }

            if (!string.IsNullOrEmpty(modelBean))
            {
                // Unlike Check8, the marker is compared before uppercasing, with IndexOf's
                // culture-sensitive default, and uppercasing happens only in the else branch.
                if (0 == modelBean.IndexOf("check_page_18"))
                {
                    result = new AjaxResult(1, GetIconDetailString("check_success_93_1", string.Format("check_config_93", context.SysDomain, context.SysRelativeUrl, modelKey)) + string.Format("check_success_93", context.SysDomain, context.SysRelativeUrl, modelKey));
                }
                else
                {
                    modelBean = string.IsNullOrEmpty(modelBean) ? string.Empty : modelBean.ToUpper();
                    result = new AjaxResult(1, GetIconLinkString("check_success_93_1", string.Format("check_success_12_6", modelName, modelBean)) + string.Format("check_success_93", modelName, modelBean));
                }
            }
            else
            {
                result = new AjaxResult(5, string.Format("check_error_93"));
            }

            return result;
        }

        // 检测专题文章
        private AjaxResult Check10()
        {
            GlobalContext context = new GlobalContext();
            AjaxResult result = null;
            string articleId = string.Empty;
            IORM orm = new ORMManager();
            // Reads Site articles with specialType '1' ordered by Sort ascending; only the first
            // row's Id is used, so the article with the lowest Sort decides the link.
            List<Article> articleList = orm.FindBy<Article>(DBSource.Site, Expression.WhereEqual("specialType", "1"), Expression.OrderAsc("Sort"));
            if (null != articleList && 0 != articleList.Count)
            {
                articleId = articleList[0].Id.ToString();
            }

            // No matching article gives code 5.
            if (!string.IsNullOrEmpty(articleId))
            {
                result = new AjaxResult(1, GetIconDetailString("check_success_12_6", string.Format("check_config_93", context.SysDomain, context.SysRelativeUrl, articleId)) + string.Format("check_success_13"));
            }
            else
            {
                result = new AjaxResult(5, string.Format("check_error_131"));
            }

            return result;
        }

        // 检测专题文章
        private AjaxResult Check11()
        {
            GlobalContext context = new GlobalContext();
            AjaxResult result = null;
            string articleId = string.Empty;
            IORM orm = new ORMManager();
            // Same query as Check10 with specialType '2'.
            List<Article> articleList = orm.FindBy<Article>(DBSource.Site, Expression.WhereEqual("specialType", "2"), Expression.OrderAsc("Sort"));
            if (null != articleList && 0 != articleList.Count)
            {
                articleId = articleList[0].Id.ToString();
            }

            if (!string.IsNullOrEmpty(articleId))
            {
                result = new AjaxResult(1, GetIconDetailString("check_success_14_1", string.Format("check_config_93", context.SysDomain, context.SysRelativeUrl, articleId)) + string.Format("check_success_14"));
            }
            else
            {
                result = new AjaxResult(5, string.Format("check_error_14"));
            }

            return result;
        }

        // 检测专题文章
        private AjaxResult Check12()
        {
            GlobalContext context = new GlobalContext();
            AjaxResult result = null;
            string articleId = string.Empty;
            IORM orm = new ORMManager();
            // Same query as Check10 with specialType '3'.
            List<Article> articleList = orm.FindBy<Article>(DBSource.Site, Expression.WhereEqual("specialType", "3"), Expression.OrderAsc("Sort"));
            if (null != articleList && 0 != articleList.Count)
            {
                articleId = articleList[0].Id.ToString();
            }

            if (!string.IsNullOrEmpty(articleId))
            {
                result = new AjaxResult(1, GetIconDetailString("check_success_15_1", string.Format("check_config_93", context.SysDomain, context.SysRelativeUrl, articleId)) + string.Format("check_success_15"));
            }
            else
            {
                result = new AjaxResult(5, string.Format("check_error_15"));
            }

            return result;
        }

        // 检查配置文件是否正确
        private AjaxResult Check13()
        {
            AjaxResult result = null;

            TextManager tm = new TextManager();
            TempClear tcname = null;

            string content = string.Empty;
            string modelName = string.Empty;
            string modelBean = string.Empty;
            foreach (var item in dicPage)
            {
                content = item.Value.ToLower();
                // Pages are matched on a '<dbencode>' element, and the package key element pattern
                // supplies the bean text shown in the message.
                if (-1 != content.IndexOf("<dbencode>"))
                {
                    modelName = item.Key.ToLower();
                    tcname = tm.Test(content, "<packagekey>[^<]+<");
                    modelBean = tcname.Second("</bean>").ToString();
                    break;
                }
            }

            if (!string.IsNullOrEmpty(modelBean))
            {
                modelBean = string.IsNullOrEmpty(modelBean) ? string.Empty : modelBean.ToUpper();
                result = new AjaxResult(1, GetIconLinkString("check_success_110", string.Format("check_success_12_6", modelName, modelBean)) + string.Format("check_error_110_6", modelName, modelBean));
            }
            else
            {
                result = new AjaxResult(5, string.Format("check_error_112"));
            }

            return result;
        }

        // 检测
        private AjaxResult Check14()
        {
            // Returns a fixed code 1 result without inspecting any page or setting.
            AjaxResult result = new AjaxResult(1, GetIconLinkString("check_success_140", string.Format("check_config_140", string.Empty, string.Empty)) + string.Format("check_success_141"));
            return result;
        }

        #region 检测图标及其关联url路径

        /// <summary>
        /// 获取栏目的完整路径
        /// </summary>
        /// <param name="currentId">栏目ID</param>
        /// <returns></returns>
        private string GetCatalogPath(long currentId)
        {
            ITree<List<CatalogTreeNode>, CatalogTreeNode> treeManager = new TreeManager<List<CatalogTreeNode>, CatalogTreeNode>();
            // The 'Checker' tree is built only if the tree manager does not hold one yet; when it
            // exists, as after PageCatalogKey, the stored tree is reused without reloading
            // catalogs.
            if (!treeManager.IsExist("Checker"))
            {
                List<CatalogTreeNode> list = new List<CatalogTreeNode>();
                LoadTreeList();
                foreach (CatalogSite catalog in catalogSite)
                {
                    // Catalogs with IsHidden equal to 1 are left out, so a path stops at a hidden
                    // ancestor because its node is not found.
                    if (1 != catalog.IsHidden)
                    {
                        list.Add(new CatalogTreeNode(
                            catalog.Id,
                            catalog.Name,
                            catalog.ParentId,
                            catalog.Sort,
                            catalog.Bind,
                            catalog.Url,
                            0,
                            0
                            ));
                    }
                }
                // 加入新的节点数组把栏目转换为节点树
                treeManager.Add("Checker", list);
            }

            TreeList<CatalogTreeNode> treeList = treeManager.Get("Checker");
            string leafs = string.Empty;
            TreeNode<CatalogTreeNode> currentNode = null;
            // Walks from the given id up through ParentID until 0 or a missing node, prepending
            // each decoded name with '->'. For node 7 named B whose parent 3 is A with parent 0,
            // the result is 'A->B'; an unknown id gives an empty string.
            while (0 != currentId)
            {
                currentNode = treeList.GetNode(currentId);
                if (null == currentNode)
                {
                    break;
                }
                leafs = string.IsNullOrEmpty(leafs) ? UrlHelper.GetUrlDecode(currentNode.Value.Name) : UrlHelper.GetUrlDecode(currentNode.Value.Name) + "->" + leafs;
                currentId = currentNode.ParentID;
            }
            return leafs;
        }

        /// <summary>
        /// 获取栏目树的根节点
        /// </summary>
        /// <returns></returns>
        public TreeNode<CatalogTreeNode> GetCatalog()
        {
            TextManager tm = new TextManager();
            TempClear tcname = null;
            string content = string.Empty;
            string rootKey = string.Empty;
            int rootId = 0;
            // The root id comes from the first cached page containing a catalogroot attribute;
            // when none is found or the value is not a number, rootId stays 0.
            foreach (var item in dicPage)
            {
                content = item.Value.ToLower();
                if (-1 != content.IndexOf("catalogroot=\""))
                {
                    tcname = tm.Test(content, "catalogroot=\"[^\"]*\"");
                    rootKey = tcname.ThirdClear("\"", "\"/>").ToString();
                    break;
                }
            }
            if (!string.IsNullOrEmpty(rootKey))
            {
                int.TryParse(rootKey, out rootId);
            }
            // Catalogs are reloaded from the plugin on every call, and the 'Catalog' tree is
            // removed and rebuilt so the returned node matches the current list.
            LoadTreeList();

            ITree<List<CatalogTreeNode>, CatalogTreeNode> treeManager = new TreeManager<List<CatalogTreeNode>, CatalogTreeNode>();
            List<CatalogTreeNode> list = new List<CatalogTreeNode>();
            if (treeManager.IsExist("Catalog"))
            {
                treeManager.Remove("Catalog");
            }
            foreach (CatalogSite catalog in catalogSite)
            {
                // Hidden catalogs (IsHidden 1) do not enter the tree.
                if (1 != catalog.IsHidden)
                {
                    list.Add(new CatalogTreeNode(
                        catalog.Id,
                        catalog.Name,
                        catalog.ParentId,
                        catalog.Sort,
                        catalog.Bind,
                        catalog.Url,
                        0,
                        0
                        ));
                }
            }
            // 加入新的节点数组把栏目转换为节点树
            treeManager.Add("Catalog", list);
            // Returns the node for rootId from the rebuilt tree; callers read its Childs and
            // Value.
            return treeManager.GetNode("Catalog", rootId);
        }

        /// <summary>
        /// 加载页面缓存
        /// </summary>
        public void LoadPages()
        {
            // The cache is filled only while empty; after the first load this method never
            // refreshes it.
            if (null == dicPage || 0 == dicPage.Count)
            {
                List<string> extensionList = new List<string>();
                // Only page, control, master and HTML files are read.
                extensionList.Add("*.aspx");
                extensionList.Add("*.ascx");
                extensionList.Add("*.master");
                extensionList.Add("*.html");

                List<string> excludeList = new List<string>();
                excludeList.Add("WebUI/files/upload/image");
                excludeList.Add("WebUI/files/upload/image/common");
                excludeList.Add("WebUI/files/upload/image/noview");
                excludeList.Add("WebUI/files/upload/image/noview/source");
                excludeList.Add("WebUI/files/upload/image/noview/source/source");
                excludeList.Add("WebUI/files/upload/image/noview/template");
                excludeList.Add("WebUI/files/upload/image/noview/template/source");
                excludeList.Add("WebUI/files/upload/image/noview/Web");
                excludeList.Add("WebUI/files/upload/image/noview/Web/Style");
                excludeList.Add("WebUI/files/upload/image/noview/Web/Style/Interface");
                excludeList.Add("WebUI/files/upload/image/noview/Web/UserControl");

                // The first argument is an empty string and the third is null; the listed upload
                // folders go in the fourth position.
                DataSet dsIO = IOHelper.ExecuteQuery(string.Empty, extensionList, null, excludeList);
                foreach (DataRow dr in dsIO.Tables[0].Rows)
                {
                    // Rows without a path, or whose path lacks 'webui' in any letter case, are
                    // skipped.
                    if (null != dr["Path"] && !string.IsNullOrEmpty(dr["Path"].ToString()) && -1 != dr["Path"].ToString().ToLower().IndexOf("webui"))
                    {
                        // Keys are the trimmed path text, lowercased as CheckPage looks them up.
                        // Dictionary.Add throws if the same path appears twice.
                        dicPage.Add(dr["Path"].ToString().Trim().ToLower(), IOHelper.GetFileText(dr["Path"].ToString().Trim()));
                    }
                }
            }
        }

        /// <summary>
        /// 返回需要检测的页面文件
        /// </summary>
        /// <returns>模型侧需要检测的页面文件列表</returns>
        public List<string> LoadCatalogPages(List<CatalogSite> catalogSite)
        {
            // The parameter shadows the static field; a null or empty argument triggers a reload
            // and falls back to the static list.
            if (null == catalogSite || 0 == catalogSite.Count)
            {
                LoadTreeList();
                catalogSite = PageGuideManager.catalogSite;
            }
            List<string> webSiteList = new List<string>();
            if (null != catalogSite && 0 != catalogSite.Count)
            {
                foreach (CatalogSite cs in catalogSite)
                {
                    if (null != cs && !string.IsNullOrEmpty(cs.Url))
                    {
                        // Each URL is cut at the first '|', then at the first '?', and lowercased,
                        // so 'Web/List.aspx?id=2' becomes 'web/list.aspx'; duplicates are kept.
                        webSiteList.Add(cs.Url.Split('|')[0].Split('?')[0].ToLower());
                    }
                }
            }
            // When the plugin supplies nothing usable, the returned list is empty.
            return webSiteList;
        }

        /// <summary>
        /// 加载栏目缓存
        /// </summary>
        private void LoadTreeList()
        {
            PluginManager pm = new PluginManager("Com_CatalogEditor");
            // The catalogs come from the catalog plugin's GetCatalogList method, called with no
            // arguments.
            object obj = pm.ExcuteMethod("GetCatalogList", null);
            // A null result leaves the previous static list in place; a result of another type
            // makes 'as' return null, which then replaces the list.
            if (null != obj)
            {
                catalogSite = obj as List<CatalogSite>;
            }
        }

        /// <summary>
        /// 检查登录状态
        /// </summary>
        /// <returns></returns>
        private string GetHtml4Login()
        {
            // 相对与运行程序的文件目录
            string relativeFilePath = IOHelper.GetRelativeRootPath("Com.PageGuide/Check.aspx");
            IUser user = new UserManager();
            // Both branches prepend the same stylesheet link; only the trailing text differs
            // between a visitor who is not logged in and one who is.
            if (!user.IsLogin(null))
            {
                return StringHelper.GetCssQuoteCode(string.Format("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}style/public.style.css\" />", relativeFilePath)) + "check_page_34";
            }
            else
            {
                return StringHelper.GetCssQuoteCode(string.Format("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}style/public.style.css\" />", relativeFilePath)) + "check_page_35";
            }
        }
        #endregion
        #endregion

        #region bindingdictionary
        /// <summary>
        /// 读取页面及其引用的页面
        /// </summary>
        /// <returns>页面名称与页面内容</returns>
        private Dictionary<string, string> PageKeyVerify(string pageName, string pageContent)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // The requested page goes in first under its own name; referenced pages follow under
            // their decoded action paths.
            dic.Add(pageName, pageContent);

            TextManager tmanager = new TextManager();
            TempClear tcname = null;
            string path = string.Empty;
            // The search is case-sensitive on the stored file text, which LoadPages does not
            // lowercase.
            int pos = pageContent.IndexOf("<ANYSYS.");
            if (-1 != pos)
            {
                while (-1 != pos)
                {
                    // Each pass runs the action pattern over the remaining content and takes the
                    // path from the match through ThirdClear.
                    tcname = tmanager.Test(pageContent, "action=\"Any.Drawing.Data.Static.GetCommonChannel.*?\"");
                    path = tcname.ThirdClear("\"", "\" ").ToString();
                    tcname.Second("</bean>");
                    path = UrlHelper.GetUrlDecode(path);
                    // Dictionary.Add throws if a path is found twice or equals the page name;
                    // CheckPage turns that into code 0.
                    dic.Add(path, IOHelper.GetFileText(path));

                    // The content is cut to start 12 characters after the match and to lose its
                    // final character: with length 100 and a match at 10, the kept text runs from
                    // index 22 for 77 characters. The loop ends when no further tag remains.
                    pageContent = pageContent.Substring(pos + 12, pageContent.Length - pos - 13);
                    pos = pageContent.IndexOf("<ANYSYS.");
                }
            }
            return dic;
        }

        /// <summary>
        /// 组件引用检测
        /// </summary>
        /// <param name="dic">页面代码</param>
        /// <param name="tagName">组件标签</param>
        /// <param name="endMark">属性结束标记</param>
        /// <param name="tip">提示</param>
        /// <returns></returns>
        private AjaxResult PageAnyImport(Dictionary<string, string> dic, string tagName, string endMark, string tip)
        {
            AjaxResult result = null;
            GlobalContext context = new GlobalContext();
            StringBuilder sb = new StringBuilder();
            bool isFound = false;
            int index = 0;
            // The table header shows the tip; rows follow for each tag found in each page of the
            // dictionary.
            sb.Append("<table class=\"check_table\"><tr><th colspan=\"3\">" + tip + "</th></tr>");
            foreach (var item in dic)
            {
                TextManager tm = new TextManager();
                TempClear tcname = null;
                string value = string.Empty;
                string tagText = string.Empty;
                string pageName = item.Key;
                string content = item.Value;
                // Tags are found by the literal '<ANYSYS:' plus tagName, case-sensitive; the colon
                // is escaped in the regex pattern below.
                int pos = content.IndexOf("<ANYSYS:" + tagName);
                if (-1 != pos)
                {
                    isFound = true;
                    while (-1 != pos)
                    {
                        tcname = tm.Test(content, "<ANYSYS\\:" + tagName + "[^>]*>");
                        value = tcname.ThirdClear("\"", endMark).ToString();
                        tagText = tcname.Second("</bean>").ToString();
                        value = TextManager.GetTextNoHtml(UrlHelper.GetUrlDecode(value));
                        // The first enumerated page (index 0) gets only the tip in the first cell;
                        // later pages get their path in bold before it. tagText loses its first
                        // eight characters, and a value over 80 characters becomes its first 80
                        // plus '...'. A tagText shorter than eight characters makes Substring
                        // throw, which CheckPage reports as code 0.
                        sb.Append(string.Format("<tr><td>{0}</td><td>{1}</td><td>{2}</td>", (0 == index ? string.Empty : "<b>" + pageName + "</b><br />") + tip, tagText.Substring(8, tagText.Length - 8), value.Length > 80 ? value.Substring(0, 80) + "..." : value));
                        // A link column is added only when endMark contains 'url' in any case; its
                        // target is domain, relative URL and the value up to the first ';'.
                        if (-1 != endMark.ToLower().IndexOf("url"))
                        {
                            sb.Append(string.Format("<td><a href=\"{0}{1}{2}\" target=\"_blank\">{2}</a></td>", context.SysDomain, context.SysRelativeUrl, value.Split(';')[0]));
                        }
                        // The empty trailing cell's id joins the page path and tag text.
                        sb.Append(string.Format("<td id=\"{0}_{1}\"></td></tr>", pageName, tagText));

                        // Same cut as in PageKeyVerify: skip 12 characters past the match, drop
                        // the last character, then look for the next tag.
                        content = content.Substring(pos + 12, content.Length - pos - 13);
                        pos = content.IndexOf("<ANYSYS:" + tagName);
                    }
                }
                // index counts pages, not tags, so only the first page's rows lack the bold page
                // name.
                index++;
            }

            // No tag in any page gives code 5 with a one-row table repeating the tip.
            if (isFound)
            {
                result = new AjaxResult(1, sb.ToString());
            }
            else
            {
                result = new AjaxResult(5, "<table class=\"check_table\"><tr><th colspan=\"3\">" + tip + "</th></tr><tr><td colspan=\"3\">" + tip + "</td></tr></table>");
            }
            return result;
        }

        /// <summary>
        /// 栏目标识检测
        /// </summary>
        private AjaxResult PageCatalogKey(Dictionary<string, string> dic)
        {
            AjaxResult result = null;
            GlobalContext context = new GlobalContext();
            StringBuilder sb = new StringBuilder();
            int catalogType = 0;
            // Only the first enumerated entry is examined, because every path through the loop
            // body ends in break. Text containing 'check_page_18' gives type 1, 'check_page_17'
            // type 2, 'check_page_31' type 4; none of them leaves 0.
            foreach (var item in dic)
            {
                if (-1 != item.Value.IndexOf("check_page_18"))
                {
                    catalogType = 1;
                    break;
                }
                if (-1 != item.Value.IndexOf("check_page_17"))
                {
                    catalogType = 2;
                    break;
                }
                if (-1 != item.Value.IndexOf("check_page_18"))
                {
                    catalogType = 3;
                    break;
                }
                if (-1 == item.Value.IndexOf("check_page_31"))
                {
                    break;
                }
                catalogType = 4;
                break;
            }

            // Type 0 means none of the markers was found and gives code 5.
            if (0 != catalogType)
            {
                sb.Append("<table class=\"check_table\">");
                foreach (var item in dic)
                {
                    string content = item.Value;
                    TextManager tm = new TextManager();
                    TempClear tcname = null;
                    // The catalog list is reloaded from the plugin for each page visited.
                    LoadTreeList();
                    string catalogKey = string.Empty;
                    int pos = content.IndexOf("catalogkey=\"");
                    if (-1 != pos)
                    {
                        tcname = tm.Test(content, "catalogkey=\"[^\"]*\"");
                        // The catalogkey value is URL-decoded; an empty value adds a single notice
                        // row and ends the scan.
                        catalogKey = tcname.ThirdClear("\"", "\"]").ToString();
                        catalogKey = UrlHelper.GetUrlDecode(catalogKey);
                        catalogKey = string.IsNullOrEmpty(catalogKey) ? string.Empty : catalogKey;
                        if (string.IsNullOrEmpty(catalogKey))
                        {
                            sb.Append("<tr><td>check_page_5_1</td></tr>");
                            break;
                        }

                        ITree<List<CatalogTreeNode>, CatalogTreeNode> treeManager = new TreeManager<List<CatalogTreeNode>, CatalogTreeNode>();
                        List<CatalogTreeNode> list = new List<CatalogTreeNode>();
                        // 'Checker' is rebuilt here from the fresh list, which also refreshes the
                        // tree GetCatalogPath reuses below.
                        if (treeManager.IsExist("Checker"))
                        {
                            treeManager.Remove("Checker");
                        }
                        foreach (CatalogSite catalog in catalogSite)
                        {
                            if (1 != catalog.IsHidden)
                            {
                                list.Add(new CatalogTreeNode(catalog.Id, catalog.Name, catalog.ParentId, catalog.Sort, catalog.Bind, catalog.Url, 0, 0));
                            }
                        }
                        treeManager.Add("Checker", list);
                        TreeList<CatalogTreeNode> treeList = treeManager.Get("Checker");
                        int catalogId = 0;
                        // A non-numeric key parses to 0 and the node is looked up by that id; a
                        // node without a child list ends the scan with no rows for it.
                        int.TryParse(catalogKey, out catalogId);
                        TreeNode<CatalogTreeNode> node = treeList.GetNode(catalogId);
                        if (null == node.Childs)
                        {
                            break;
                        }
                        if (null != node.Value)
                        {
                            // Types 1 and 3 link to the Article catalog page, other types to the
                            // Product one; the path parameter is the URL-encoded '->' path from
                            // GetCatalogPath.
                            sb.Append(string.Format("<tr><th>{0}</th><td><a href=\"{1}{2}Com.{3}/Catalog.aspx?id={4}&path={5}\" target=\"_blank\">{4}</a></td></tr>", node.Value.Name, context.SysDomain, context.SysRelativeUrl, (1 == catalogType || 3 == catalogType) ? "Article" : "Product", node.ID, UrlHelper.GetUrlEncode(GetCatalogPath(node.ID))));
                            sb.Append(string.Format("<tr><td id=\"catalog_{0}\"></td></tr>", node.ID));
                        }
                        // Each child gets a row with its link plus two empty cells keyed by its
                        // id.
                        foreach (TreeNode<CatalogTreeNode> child in node.Childs)
                        {
                            sb.Append(string.Format("<tr><td>{0}</td><td><a href=\"{1}{2}Com.{3}/Catalog.aspx?id={4}&path={5}\" target=\"_blank\">{4}</a></td></tr>", child.Value.Name, context.SysDomain, context.SysRelativeUrl, (1 == catalogType || 3 == catalogType) ? "Article" : "Product", child.ID, UrlHelper.GetUrlEncode(GetCatalogPath(child.ID))));
                            sb.Append(string.Format("<tr><td id=\"catalog_{0}\"></td></tr>", child.ID));
                            sb.Append(string.Format("<tr><td id=\"catalog_child_{0}\"></td></tr>", child.ID));
                        }
                        if (null == node.Value)
                        {
                            break;
                        }
                        #region 提示专业用户的平台扩展性特性
                        // Only the first page with a catalogkey attribute is processed; the
                        // closing link block ends the loop.
                        sb.Append("<br />" + GetIconLinkString("check_config_33", string.Format("check_success_4", node.ID)));
                        #endregion
                        break;
                    }
                }
                // Code 1 is returned for any non-zero type, even when no page had catalogkey, in
                // which case the table holds only its opening tag.
                result = new AjaxResult(1, sb.ToString());
            }
            else
            {
                result = new AjaxResult(5, "check_success_5");
            }
            return result;
        }

        // 栏目引用检测
        private AjaxResult PageCatalogInner(Dictionary<string, string> dic, string tagName, string endMark, string tip)
        {
            AjaxResult result = null;
            GlobalContext context = new GlobalContext();
            StringBuilder sb = new StringBuilder();
            bool isFound = false;
            int index = 0;
            sb.Append("<table class=\"check_table\"><tr><th colspan=\"3\">" + tip + "</th></tr>");
            foreach (var item in dic)
            {
                string pageName = item.Key;
                string content = item.Value;
                TextManager tm = new TextManager();
                TempClear tcname = null;
                CatalogSite catalog = null;
                // Catalogs are reloaded from the plugin once per page entry.
                LoadTreeList();
                string value = string.Empty;
                string tagText = string.Empty;
                string catalogId = "0";
                string catalogType = "0";
                int id = 0;
                int pos = content.IndexOf("<ANYSYS:" + tagName);
                if (-1 != pos)
                {
                    isFound = true;
                    while (-1 != pos)
                    {
                        tcname = tm.Test(content, "<ANYSYS\\:" + tagName + "[^>]*>");
                        value = tcname.ThirdClear("\"", endMark).ToString();
                        tagText = tcname.Second("</bean>").ToString();
                        value = UrlHelper.GetUrlDecode(value);
                        value = string.IsNullOrEmpty(value) ? string.Empty : value;
                        // An empty value means the tag names no catalog, so the catalog whose
                        // normalized URL equals the page key is used; its type follows the tag
                        // name, 'check_page_17' giving Product and any other Article.
                        if (string.IsNullOrEmpty(value))
                        {
                            // If no catalog matches, Find returns null and reading its Id throws,
                            // which CheckPage reports as code 0.
                            catalog = catalogSite.Find(cs => !string.IsNullOrEmpty(cs.Url) && cs.Url.Split('|')[0].Split('?')[0].ToLower() == pageName);
                            catalogId = catalog.Id.ToString();
                            int.TryParse(catalogId, out id);
                            if (tagName == "check_page_17")
                            {
                                catalogType = "Product";
                            }
                            else
                            {
                                catalogType = "Article";
                            }
                        }
                        else
                        {
                            // A value like '12|x|Product' gives id 12 and type Product; '12|x' has
                            // only two parts, so the type stays '0', which links to Article.
                            catalogId = value.Split('|')[0];
                            catalogType = value.Split('|').Length <= 2 ? "0" : value.Split('|')[2];
                            int.TryParse(catalogId, out id);
                            catalog = catalogSite.Find(cs => cs.Id == id);
                        }
                        // catalog.Name needs a catalog with the parsed id; a missing id also ends
                        // in CheckPage's catch.
                        sb.Append(string.Format("<tr><td>{0}</td><td>{1}</td><td>{2}:{3}</td>", (0 == index ? string.Empty : "<b>" + pageName + "</b><br />") + tip, tagText.Substring(8, tagText.Length - 8), catalogId, catalog.Name));
                        string catalogPath = UrlHelper.GetUrlEncode(GetCatalogPath(id));
                        // Types '0' and 'Article' link to Com.Article, any other text to
                        // Com.Product; the visible link text is the encoded path.
                        sb.Append(string.Format("<td><a href=\"{0}{1}Com.{2}/Catalog.aspx?id={3}&path={4}\" target=\"_blank\">{4}</a></td>", context.SysDomain, context.SysRelativeUrl, "0" == catalogType || "Article" == catalogType ? "Article" : "Product", catalogId, catalogPath));
                        // The last cell carries page path and tag text as class and title.
                        sb.Append(string.Format("<td class=\"{0}\" title=\"{1}\"></td></tr>", pageName, tagText));

                        content = content.Substring(pos + 12, content.Length - pos - 13);
                        pos = content.IndexOf("<ANYSYS:" + tagName);
                    }
                }
                index++;
            }

            // Code 5 only when no page has the tag at all.
            if (isFound)
            {
                result = new AjaxResult(1, sb.ToString());
            }
            else
            {
                result = new AjaxResult(5, "<table class=\"check_table\"><tr><th colspan=\"3\">" + tip + "</th></tr><tr><td colspan=\"3\">" + tip + "</td></tr></table>");
            }
            return result;
        }

        // 栏目链接检测
        private AjaxResult PageCatalogLink(Dictionary<string, string> dic, string tagName, string endMark, string tip)
        {
            AjaxResult result = null;
            GlobalContext context = new GlobalContext();
            StringBuilder sb = new StringBuilder();
            bool isFound = false;
            int index = 0;
            sb.Append("<table class=\"check_table\"><tr><th colspan=\"3\">" + tip + "</th></tr>");
            foreach (var item in dic)
            {
                string pageName = item.Key;
                string content = item.Value;
                TextManager tm = new TextManager();
                TempClear tcname = null;
                LoadTreeList();
                string value = string.Empty;
                string tagText = string.Empty;
                string catalogId = "0";
                // Unlike PageCatalogInner, finding a tag is not enough: isFound is set only when a
                // tag carries a non-empty value.
                int pos = content.IndexOf("<ANYSYS:" + tagName);
                if (-1 != pos)
                {
                    while (-1 != pos)
                    {
                        tcname = tm.Test(content, "<ANYSYS\\:" + tagName + "[^>]*>");
                        value = tcname.ThirdClear("\"", endMark).ToString();
                        tagText = tcname.Second("</bean>").ToString();
                        value = UrlHelper.GetUrlDecode(value);
                        value = string.IsNullOrEmpty(value) ? string.Empty : value;
                        if (!string.IsNullOrEmpty(value))
                        {
                            isFound = true;
                            // The id is the part before the first '|'; when a later tag has an
                            // empty value, catalogId keeps the earlier tag's id, starting from '0'
                            // for each page.
                            catalogId = value.Split('|')[0];
                        }
                        sb.Append(string.Format("<tr><td>{0}</td><td>{1}</td><td>id={2}</td>", (0 == index ? string.Empty : "<b>" + pageName + "</b><br />") + tip, tagText.Substring(8, tagText.Length - 8), catalogId));
                        // Tag 'check_page_18' links to Com.Article, any other to Com.Product; no
                        // path parameter is added here.
                        sb.Append(string.Format("<td><a href=\"{0}{1}Com.{2}/Catalog.aspx?id={3}\" target=\"_blank\">{3}</a></td>", context.SysDomain, context.SysRelativeUrl, tagName == "check_page_18" ? "Article" : "Product", catalogId));
                        sb.Append(string.Format("<td class=\"{0}\" title=\"{1}\"></td></tr>", pageName, tagText));

                        content = content.Substring(pos + 12, content.Length - pos - 13);
                        pos = content.IndexOf("<ANYSYS:" + tagName);
                    }
                }
                index++;
            }

            // Rows are written for every tag, but code 1 needs at least one non-empty value;
            // otherwise the fallback table with code 5 is returned.
            if (isFound)
            {
                result = new AjaxResult(1, sb.ToString());
            }
            else
            {
                result = new AjaxResult(5, "<table class=\"check_table\"><tr><th colspan=\"3\">" + tip + "</th></tr><tr><td colspan=\"3\">" + tip + "</td></tr></table>");
            }
            return result;
        }
        #endregion

        #region 插件、语言及权限

        public string Name
        {
            get
            {
                // The display name comes from the language list; a missing key gives an empty
                // name.
                return GetNodeName("Com.PageGuide");
            }
        }

        public void Update(string version)
        {
        }

        public void Install()
        {
        }

        public void Uninstall()
        {
        }

        public void SetCulture(string lang)
        {
            // The constructed PageGuideLang is not kept; any effect of the language choice comes
            // from its constructor.
            new PageGuideLang(lang);
        }

        public string GetNodeName(string nodeKey)
        {
            PageGuideLang lang;
            LangNode node;
            try
            {
                lang = new PageGuideLang();
                // GetLangList is called twice, once for the count and once for the search; an
                // empty list or no match returns an empty string.
                if (0 != lang.GetLangList().Count)
                {
                    node = lang.GetLangList().Find(n => n.Key == nodeKey);
                }
                else
                {
                    node = null;
                }
                return null == node ? string.Empty : node.Name;
            }
            catch
            {
                // Any failure is rethrown as a new Exception naming the key; the original
                // exception is not attached to it.
                throw new Exception(string.Format("GetNodeName:{0}", nodeKey));
            }
        }

        public LangList GetNodeList()
        {
            PageGuideLang lang = new PageGuideLang();
            return lang.GetLangList();
        }

        public RightsList RegRights()
        {
            RightsList rights = new RightsList();
            // The two rights registered, Browse and Save, carry the same names as the permit
            // methods that gate GetPageGuide, Check and CheckPage.
            rights.Add(new Rights("Com.PageGuide", "Browse", "浏览"));
            rights.Add(new Rights("Com.PageGuide", "Save", "保存"));
            return rights;
        }

        public ChannelList RegTopbarChannel()
        {
            // No topbar channels are offered: null is returned.
            return null;
        }

        public ChannelList RegToolbarChannel()
        {
            // An empty list is returned, so no toolbar channels are registered.
            ChannelList channels = new ChannelList();
            return channels;
        }
        #endregion
    }
}
