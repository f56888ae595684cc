/*
 * Builds and serves the admin page for the site's single settings record, and handles the page's
 * actions. GetSetting reads the CompanySetting row and emits a tabbed HTML form plus the jQuery
 * script that drives its menu tree. Save, ReStart, ImgTempClear and SignClear each return a
 * shortened JSON AjaxResult. Every public action first asks the psetting permission proxy (Browse
 * for the page, Save for the rest) and answers with GetAuthErrHtml text when refused. All form
 * markup goes through the GetFieldItem overloads, which funnel into one renderer. Save replaces
 * the stored row, puts it into GlobalContext.SysSetting and asks PluginManager to run "Init",
 * whose culture follows SoftLan.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using Any;
using Any.Com;
using Com_User;
using Any.Core;
using Any.Core.AOPProcessor;
using Any.Core.ORM;
using Any.Engine;
using Any.Helper;
using Any.IO;
using Any.Model;

namespace Com_Setting
{
    /// <summary>
    /// 系统配置 类
    /// </summary>
    public class SettingManager : IWebStageToolbar, IWebStageTopbar,
        ILang, IPlugin, IRights
    {
        /// <summary>
        /// Permission proxy built by AopManager from two processors. Its Browse() and Save()
        /// results are the only gate in front of each public action: false means the caller gets
        /// the not-logged-in or no-rights text instead of the real work.
        /// </summary>
        private ISettingPermit psetting = AopManager.CreateDynaProxy<ISettingPermit>(new SettingManagerPermitProcessor(), new PermissionProcessor());
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public SettingManager()
        {
        }
        #endregion

        #region 查询表单
        /// <summary>
        /// 查询表单
        /// </summary>
        /// <returns></returns>
        public string GetSetting()
        {
            // A refused Browse replaces the whole page with the short error fragment, so nothing
            // below runs and no settings are read.
            bool b = this.psetting.Browse();
            if (!b)
            {
                return this.GetAuthErrHtml();
            }
            //程序所需的图片和变量
            string loadingImagePath = IOHelper.GetRelativeRootPath("Images/loading.gif");
            // This image path is used twice in the script built later: initEvents puts it into
            // #stageToolbarLogo, and menuTreeClickEvents sets it as the src of #stageLogo on each
            // click.
            string alderoImagePath = IOHelper.GetRelativeRootPath("Images/aldero.jpg");
            //获取导航条
            IOHelper.GetRelativeRootPath("Admin/GoToolBar.aspx");
            // jsStr collects the page body. The stageCenter div opened here stays open through all
            // the tabs and is only closed by the tag appended after the last tab, so tabs added in
            // between must each close their own divs.
            StringBuilder jsStr = new StringBuilder("<div id='stageCenter'>");
            //导航条
            jsStr.Append("<div id='stageToolbar'><ul id='stageToolbarTree'></ul>");
            jsStr.Append("<div id='stageToolbarLogo'></div>");
            //循环图片
            StringBuilder jsSlideStr = new StringBuilder();
            // jsSlideStr holds only the loading image. It is handed separately to
            // GetHtmlWithToolBar as the second argument and is not part of the body markup.
            jsSlideStr.Append(StringHelper.GetCssQuoteCode(string.Format("<img src='{0}' alt='' />", loadingImagePath)));
            jsStr.Append("<div id='stageToolbarTips'>");
            jsStr.Append("</div>");
            jsStr.Append("</div><div id='mainTabs'>");
            // Tab titles matter to the script: a click on a tree node runs tabs('select',
            // node.text). A tab is selected from the tree only when its title equals a node text
            // exactly, as '系统设置' does for node 1.
            jsStr.Append("<div id='stageTabframeContainer1' title='系统设置'>");
            jsStr.Append("<div class='stageCenterTips'>");
            // A fresh GlobalContext is enough to read the shared settings: Save, SignClear and
            // Init also create new instances yet read or write the same SysSetting.
            GlobalContext context = new GlobalContext();
            SettingDal settingDal = new SettingDal();
            // The form is filled from the stored row, not from SysSetting. A null result here
            // would make the first property read below throw NullReferenceException.
            CompanySetting companysetting = settingDal.GetModel();
            // topTxtWidth becomes the input or textarea width in px and topLabWidth its left
            // margin in px. Several company and contact rows pass their own margins (100, 50 or
            // 30) instead of topLabWidth.
            int topTxtWidth = 350;
            int topLabWidth = 20;
            jsStr.Append("</div>");
            jsStr.Append("<div class='stageDefault'>");
            // The check renderer marks the box checked for any value except "0". Passing the
            // literal "1" means this box is always rendered checked, whatever is stored.
            jsStr.Append(this.GetFieldItem(ParamsType.check, "Default", string.Empty, "1", "系统", topTxtWidth, topLabWidth, true));
            jsStr.Append("</div>");
            jsStr.Append("</div>");
            //系统设置
            jsStr.Append("<div id='stageTabframeContainer3' title='网站基本配置'><div class='formBox'>");
            // isBold false makes GetFieldItem add the class 'underLine'. Only SoftTitle,
            // SoftDomain, SoftIp, CompanyID and OnlineMargin are rendered that way.
            jsStr.Append(this.GetFieldItem(ParamsType.text, "SoftTitle", "SoftTitle", companysetting.SoftTitle, topTxtWidth, topLabWidth, false));
            jsStr.Append(this.GetFieldItem(ParamsType.text, "SoftDomain", "SoftDomain", companysetting.SoftDomain, topTxtWidth, topLabWidth, false));
            jsStr.Append(this.GetFieldItem(ParamsType.text, "SoftIp", "SoftIp", companysetting.SoftIp, topTxtWidth, topLabWidth, false));
            jsStr.Append(this.GetFieldItem(ParamsType.text, "SoftLan", "SoftLan", companysetting.SoftLan, topTxtWidth, topLabWidth, true));
            // Numeric settings are turned into text here. Save turns them back with int.TryParse,
            // so text the user leaves unparsable comes back as 0 on the next load.
            jsStr.Append(this.GetFieldItem(ParamsType.text, "SoftSize", "SoftSize", companysetting.SoftSize.ToString(), topTxtWidth, topLabWidth, true));
            jsStr.Append(this.GetFieldItem(ParamsType.text, "SoftSizeNow", "SoftSizeNow", companysetting.SoftSizeNow.ToString(), topTxtWidth, topLabWidth, true));
            jsStr.Append(this.GetFieldItem(ParamsType.text, "SoftTimeOut", "SoftTimeOut", companysetting.SoftTimeOut.ToString(), topTxtWidth, topLabWidth, true));
            jsStr.Append("</div>");
            jsStr.Append("</div>");
            //公司信息设置
            jsStr.Append("<div id='stageTabframeContainer5' title='网站公司信息'><div class='formBox'>");
            jsStr.Append(this.GetFieldItem(ParamsType.text, "CompanyID", "CompanyID", companysetting.CompanyID.ToString(), topTxtWidth, topLabWidth, false));
            // Save stores company texts HtmlEncoded. Placed inside the value attribute, the
            // entities are decoded by the browser, so "A&amp;B" in the row shows as "A&B" in the
            // box and round-trips on the next save.
            jsStr.Append(this.GetFieldItem(ParamsType.text, "CompanyTitle", "CompanyTitle", companysetting.CompanyTitle, topTxtWidth, 100, true));
            jsStr.Append(this.GetFieldItem(ParamsType.text, "CompanyLogo", "CompanyLogo", companysetting.CompanyLogo, topTxtWidth, 100, true));
            jsStr.Append(this.GetFieldItem(ParamsType.text, "CompanyTel", "CompanyTel", companysetting.CompanyTel, topTxtWidth, 50, true));
            jsStr.Append(this.GetFieldItem(ParamsType.text, "CompanyFax", "CompanyFax", companysetting.CompanyFax, topTxtWidth, 50, true));
            jsStr.Append(this.GetFieldItem(ParamsType.text, "CompanyEmail", "CompanyEmail", companysetting.CompanyEmail, topTxtWidth, 50, true));
            jsStr.Append(this.GetFieldItem(ParamsType.text, "CompanyAdress", "CompanyAdress", companysetting.CompanyAdress, topTxtWidth, 100, true));
            jsStr.Append(this.GetFieldItem(ParamsType.text, "CompanyHotline", "CompanyHotline", companysetting.CompanyHotline, topTxtWidth, 50, true));
            jsStr.Append(this.GetFieldItem(ParamsType.text, "CompanyMobile", "CompanyMobile", companysetting.CompanyMobile, topTxtWidth, 50, true));
            jsStr.Append(this.GetFieldItem(ParamsType.text, "CompanyZipCode", "CompanyZipCode", companysetting.CompanyZipCode, topTxtWidth, 50, true));
            jsStr.Append(this.GetFieldItem(ParamsType.text, "CompanyRecord", "CompanyRecord", companysetting.CompanyRecord, topTxtWidth, 30, true));
            jsStr.Append("</div>");
            jsStr.Append("</div>");
            //负责人信息设置
            jsStr.Append("<div id='stageTabframeContainer6' title='负责公司信息'><div class='formBox'>");
            jsStr.Append(this.GetFieldItem(ParamsType.text, "MasterName", "MasterName", companysetting.MasterName, topTxtWidth, topLabWidth, true));
            jsStr.Append(this.GetFieldItem(ParamsType.text, "MasterTel", "MasterTel", companysetting.MasterTel, topTxtWidth, 50, true));
            jsStr.Append(this.GetFieldItem(ParamsType.text, "MasterEmail", "MasterEmail", companysetting.MasterEmail, topTxtWidth, 50, true));
            jsStr.Append("</div>");
            jsStr.Append("</div>");
            //数据默认地区设置
            jsStr.Append("<div id='stageTabframeContainer7' title='地区配置信息'><div class='formBox'>");
            jsStr.Append(this.GetFieldItem(ParamsType.text, "Province", "Province", companysetting.Province, topTxtWidth, topLabWidth, true));
            jsStr.Append(this.GetFieldItem(ParamsType.text, "City", "City", companysetting.City, topTxtWidth, topLabWidth, true));
            jsStr.Append(this.GetFieldItem(ParamsType.text, "Town", "Town", companysetting.Town, topTxtWidth, topLabWidth, true));
            jsStr.Append("</div>");
            jsStr.Append("</div>");
            //附属设置
            jsStr.Append("<div id='stageTabframeContainer8' title='系统配置设置'><div class='formBox'>");
            jsStr.Append(this.GetFieldItem(ParamsType.text, "ImageCompressWidth", "ImageCompressWidth", companysetting.ImageCompressWidth.ToString(), topTxtWidth, topLabWidth, true));
            jsStr.Append(this.GetFieldItem(ParamsType.text, "ImageCompressQuality", "ImageCompressQuality", companysetting.ImageCompressQuality.ToString(), topTxtWidth, topLabWidth, true));
            // clearText puts the third argument into the span's title and the fourth into its
            // body. This row is a fixed hint about the two compression fields above it, with red
            // words marked by font tags.
            jsStr.Append(this.GetFieldItem(ParamsType.clearText, string.Empty, "ImageCompressTip", "图片<font color='red'>尺寸</font>和<font color='red'>质量</font>比例数越大，<font color='red'>上传速度越快</font>，保存的<font color='red'>图片越清晰</font>，<font color='red'>建议正常调节1-15</font>", topTxtWidth, topLabWidth, true));
            jsStr.Append("</div>");
            jsStr.Append("</div>");
            //留言管理
            jsStr.Append("<div id='stageTabframeContainer4' title='留言管理配置'><div class='formBox'>");
            // Each option is a {value, label} pair. The select renderer skips arrays whose length
            // is not 2, and it marks as selected the option whose value equals the stored value
            // lowercased. For example, a stored FeedbackType of 2 gives "2", which selects '审核'.
            List<string[]> feedbackTypeList = new List<string[]>();
            feedbackTypeList.Add(new string[] { "1", "验证" });
            feedbackTypeList.Add(new string[] { "0", "不验证" });
            feedbackTypeList.Add(new string[] { "2", "审核" });
            feedbackTypeList.Add(new string[] { "3", "允许" });
            // This hint reads SoftTimeOut from SysSetting, not from the row loaded above, and
            // shows it minus one. Save never stores less than 10, so after a save through this
            // form the smallest text reads 9.
            jsStr.Append(this.GetFieldItem(ParamsType.tipsMsg, "Default", string.Format("最大失败{0}次账号和IP被加入死亡IP", context.SysSetting.SoftTimeOut - 1), string.Empty, topTxtWidth, topLabWidth, true, null));
            jsStr.Append(this.GetFieldItem(ParamsType.tipsMsg, "Default", "已经被加入死亡IP的账号和Ip请求等待系统软重启时回复", string.Empty, topTxtWidth, topLabWidth, true, null));
            jsStr.Append(this.GetFieldItem(ParamsType.text, "FeedbackEmail", "FeedbackEmail", companysetting.FeedbackEmail, topTxtWidth, topLabWidth, true));
            // The stored integer is compared as text with the option values. A stored value
            // missing from the list, such as 5, leaves no option marked and the browser shows the
            // first one.
            jsStr.Append(this.GetFieldItem(ParamsType.select, "FeedbackType", "FeedbackType", companysetting.FeedbackType.ToString(), topTxtWidth, topLabWidth, true, feedbackTypeList));
            jsStr.Append("</div>");
            jsStr.Append("</div>");
            //留言审核
            jsStr.Append("<div id='stageTabframeContainer10' title='留言审核配置'><div class='formBox'>");
            // verifyList offers four states and auditList only two. Save stores whatever integer
            // the select posts, so the stored value follows the option value here, not its
            // position in the list.
            List<string[]> verifyList = new List<string[]>();
            verifyList.Add(new string[] { "1", "开启" });
            verifyList.Add(new string[] { "0", "关闭" });
            verifyList.Add(new string[] { "2", "会员开启" });
            verifyList.Add(new string[] { "3", "游客开启" });
            jsStr.Append(this.GetFieldItem(ParamsType.select, "IsOpenVerify", "IsOpenVerify", companysetting.IsOpenVerify.ToString(), topTxtWidth, topLabWidth, true, verifyList));
            List<string[]> auditList = new List<string[]>();
            auditList.Add(new string[] { "1", "开启" });
            auditList.Add(new string[] { "0", "关闭" });
            jsStr.Append(this.GetFieldItem(ParamsType.select, "IsOpenAudit", "IsOpenAudit", companysetting.IsOpenAudit.ToString(), topTxtWidth, topLabWidth, true, auditList));
            jsStr.Append(this.GetFieldItem(ParamsType.tipsMsg, "Default", "开启时要留言需管理员通过审核才能显示，关闭时直接显示留言内容", string.Empty, topTxtWidth, topLabWidth, true, null));
            jsStr.Append("</div>");
            jsStr.Append("</div>");
            //页脚部分
            jsStr.Append("<div id='stageTabframeContainer9' title='页脚配置设置'><div class='formBox'>");
            jsStr.Append(this.GetFieldItem(ParamsType.tipsMsg, "Default", "页尾代码", string.Empty, topTxtWidth, topLabWidth, true, null));
            // FootCode is stored HtmlEncoded and written as textarea content without decoding. The
            // textarea therefore shows the decoded markup, and saving it unchanged encodes it
            // again in the same way.
            jsStr.Append(this.GetFieldItem(ParamsType.textarea, "FootCode", "FootCode", companysetting.FootCode == null ? string.Empty : companysetting.FootCode, topTxtWidth, topLabWidth, true));
            jsStr.Append("</div>");
            jsStr.Append("</div>");
            //在线客服
            jsStr.Append("<div id='stageTabframeContainer12' title='在线客服'><div class='formBox'>");
            // The position list has values 0, 2 and 4 only. Save parses the posted value as it
            // comes, so the meaning of each number belongs to whatever reads OnlinePos, not to
            // this list.
            List<string[]> onlineStyleList = new List<string[]>();
            onlineStyleList.Add(new string[] { "1", "风格一" });
            onlineStyleList.Add(new string[] { "0", "风格二" });

            List<string[]> onlinePosList = new List<string[]>();
            onlinePosList.Add(new string[] { "0", "左上" });
            onlinePosList.Add(new string[] { "2", "右上" });
            onlinePosList.Add(new string[] { "4", "左下" });

            List<string[]> onlineMemoryList = new List<string[]>();
            onlineMemoryList.Add(new string[] { "1", "启用" });
            onlineMemoryList.Add(new string[] { "0", "禁用" });

            jsStr.Append(this.GetFieldItem(ParamsType.select, "OnlineStyle", "OnlineStyle", companysetting.OnlineStyle.ToString(), topTxtWidth, topLabWidth, true, onlineStyleList));
            jsStr.Append(this.GetFieldItem(ParamsType.select, "OnlinePos", "OnlinePos", companysetting.OnlinePos.ToString(), topTxtWidth, topLabWidth, true, onlinePosList));
            jsStr.Append(this.GetFieldItem(ParamsType.select, "OnlineMemory", "OnlineMemory", companysetting.OnlineMemory.ToString(), topTxtWidth, topLabWidth, true, onlineMemoryList));
            // OnlineMargin and OnlineRandom are tested for null before ToString. These two rows
            // use a margin of 100 instead of topLabWidth, and OnlineMargin is the only row in this
            // tab drawn with 'underLine'.
            jsStr.Append(this.GetFieldItem(ParamsType.text, "OnlineMargin", "OnlineMargin", companysetting.OnlineMargin == null ? string.Empty : companysetting.OnlineMargin.ToString(), topTxtWidth, 100, false));
            jsStr.Append(this.GetFieldItem(ParamsType.text, "OnlineRandom", "OnlineRandom", companysetting.OnlineRandom == null ? string.Empty : companysetting.OnlineRandom.ToString(), topTxtWidth, 100, true));

            //在线客服
            jsStr.Append(this.GetFieldItem(ParamsType.tipsMsg, "Default", "客服一", "请填写在线客服代码", topTxtWidth, topLabWidth, true, null));
            // The fifteen OnlineCodeN boxes map one-to-one onto Save's onlineCode1 to onlineCode15
            // parameters. Adding a box means adding a parameter and an assignment there too.
            jsStr.Append(this.GetFieldItem(ParamsType.textarea, "OnlineCode1", "OnlineCode1", companysetting.OnlineCode1, topTxtWidth, topLabWidth, true));
            jsStr.Append(this.GetFieldItem(ParamsType.textarea, "OnlineCode2", "OnlineCode2", companysetting.OnlineCode2, topTxtWidth, topLabWidth, true));
            jsStr.Append(this.GetFieldItem(ParamsType.textarea, "OnlineCode3", "OnlineCode3", companysetting.OnlineCode3, topTxtWidth, topLabWidth, true));
            jsStr.Append(this.GetFieldItem(ParamsType.textarea, "OnlineCode4", "OnlineCode4", companysetting.OnlineCode4, topTxtWidth, topLabWidth, true));
            jsStr.Append(this.GetFieldItem(ParamsType.textarea, "OnlineCode5", "OnlineCode5", companysetting.OnlineCode5, topTxtWidth, topLabWidth, true));
            jsStr.Append(this.GetFieldItem(ParamsType.textarea, "OnlineCode6", "OnlineCode6", companysetting.OnlineCode6, topTxtWidth, topLabWidth, true));
            jsStr.Append(this.GetFieldItem(ParamsType.textarea, "OnlineCode7", "OnlineCode7", companysetting.OnlineCode7, topTxtWidth, topLabWidth, true));
            jsStr.Append(this.GetFieldItem(ParamsType.textarea, "OnlineCode8", "OnlineCode8", companysetting.OnlineCode8, topTxtWidth, topLabWidth, true));
            jsStr.Append(this.GetFieldItem(ParamsType.textarea, "OnlineCode9", "OnlineCode9", companysetting.OnlineCode9, topTxtWidth, topLabWidth, true));
            jsStr.Append(this.GetFieldItem(ParamsType.textarea, "OnlineCode10", "OnlineCode10", companysetting.OnlineCode10, topTxtWidth, topLabWidth, true));
            jsStr.Append(this.GetFieldItem(ParamsType.textarea, "OnlineCode11", "OnlineCode11", companysetting.OnlineCode11, topTxtWidth, topLabWidth, true));
            jsStr.Append(this.GetFieldItem(ParamsType.textarea, "OnlineCode12", "OnlineCode12", companysetting.OnlineCode12, topTxtWidth, topLabWidth, true));
            jsStr.Append(this.GetFieldItem(ParamsType.textarea, "OnlineCode13", "OnlineCode13", companysetting.OnlineCode13, topTxtWidth, topLabWidth, true));
            jsStr.Append(this.GetFieldItem(ParamsType.textarea, "OnlineCode14", "OnlineCode14", companysetting.OnlineCode14, topTxtWidth, topLabWidth, true));
            jsStr.Append(this.GetFieldItem(ParamsType.textarea, "OnlineCode15", "OnlineCode15", companysetting.OnlineCode15, topTxtWidth, topLabWidth, true));

            // Records whether the extra tab 11 was emitted, so the menu tree built later gets the
            // matching node 11 only in that case.
            bool bFalseOrTrue = false;
            //普通网站配置
            string localDomain = UrlHelper.GetFiterDomainAndPort();
            bool isLocalDomain = NetHelper.IsLocalDomain(localDomain);
            // Tab 11 needs three things: registration has passed or the request's host is local,
            // SysSetting exists, and its SoftTitle is empty. Once SignClear puts a title into
            // SysSetting, the tab and its tree node disappear.
            if (PluginManager.IsRegPass || isLocalDomain)
            {
                if (context.SysSetting != null && string.IsNullOrEmpty(context.SysSetting.SoftTitle))
                {
                    bFalseOrTrue = true;
                    // These two tags close the online-service formBox and its tab before tab 11
                    // opens. The closing pair appended after this block then ends tab 11 instead,
                    // so the nesting stays balanced either way.
                    jsStr.Append("</div>");
                    jsStr.Append("</div>");
                    jsStr.Append("<div id='stageTabframeContainer11' title='水印制作'><div class='formBox'>");
                    jsStr.Append(this.GetFieldItem(ParamsType.clearText, string.Empty, "AlderoUpdate", "水印制作可用于产品拍摄或图片处理水印制作可用于产品拍摄或图片处理水印制作可用于产品拍摄或图片处理", topTxtWidth, topLabWidth, true));
                }
            }

            //中间区域左右尺寸
            jsStr.Append("</div></div>");
            jsStr.Append("</div>");
            jsStr.Append("</div>");
            jsStr.Append("<div id='stageRight'><div id='stageTabRight'></div>");
            jsStr.Append("</div>");
            jsStr.Append("<div id='stageTips'></div>");

            // The ready handler calls initSettingFrame, sizeFrame and initEvents. Those functions
            // are declared after it in the same script block, which works because JavaScript
            // function declarations are hoisted. In string.Format the doubled braces "}}" produce
            // a single "}".
            StringBuilder eventFunc = new StringBuilder("$(function(){");
            eventFunc.Append("initSettingFrame();");
            eventFunc.Append("sizeFrame();");
            eventFunc.Append("$(window).resize(function(){");
            eventFunc.Append("sizeFrame();");
            eventFunc.Append(string.Format("}});"));
            // The page title uses the localized name of the plugin. If that key is missing from
            // the language list, GetNodeName returns an empty string and the title is blank.
            eventFunc.Append(string.Format("document.title='{0}';", this.GetNodeName("Com_Setting_SettingManager")));
            eventFunc.Append(string.Format("initEvents();"));
            eventFunc.Append(string.Format("}});"));
            eventFunc.Append("\r\n");
            // Keeps the centre area filling the window below the toolbar. For example, an 800 px
            // window with a 40 px toolbar gives stageCenter a height of 760 px, recomputed on
            // every resize.
            eventFunc.Append("function sizeFrame(){$('#stageCenter').height($(window).height()-$('#stageToolbar').height());}");
            // The image markup uses single quotes because it is placed inside a double-quoted
            // JavaScript string. A double quote here would end that string early.
            eventFunc.Append(string.Format("function initEvents(){{$('#stageToolbarLogo').html(\"{0}\");}}", string.Format("<img src='{0}' alt='' />", alderoImagePath)));

            //菜单函数
            StringBuilder tipsCode = new StringBuilder();
            // tipsCode also ends up inside a double-quoted JavaScript string argument, so it too
            // is built only with single quotes.
            tipsCode.Append(string.Format("<div class='stageTips'>"));
            tipsCode.Append(string.Format("<span class='stageTipsTitle'>系统设置</span>"));
            tipsCode.Append("<span class='stageTipsText'></span>");
            tipsCode.Append(string.Format("</div>"));

            // The click handler uses the node ids only to spot id 2, which reloads the page and
            // has no tab. Every other node selects the tab titled with its text, so a node text
            // and its tab title must be changed together.
            List<TreeNode> treeNodes = new List<TreeNode>();
            // The two lists differ only in node 11 and in which final node carries 1 in the fourth
            // constructor argument: node 11 when the extra tab exists, node 10 otherwise.
            if (bFalseOrTrue)
            {
                treeNodes.Add(new TreeNode(1L, "系统设置", 1, 0, 0, 0, null));
                treeNodes.Add(new TreeNode(2L, "刷新页面", 0, 0, 0, 0, null));
                treeNodes.Add(new TreeNode(3L, "网站基本配置", 0, 0, 0, 0, null));
                treeNodes.Add(new TreeNode(4L, "留言管理配置", 0, 0, 0, 0, null));
                treeNodes.Add(new TreeNode(5L, "网站公司信息", 0, 0, 0, 0, null));
                treeNodes.Add(new TreeNode(6L, "负责公司信息", 0, 0, 0, 0, null));
                treeNodes.Add(new TreeNode(7L, "地区配置信息", 0, 0, 0, 0, null));
                treeNodes.Add(new TreeNode(8L, "系统配置设置", 0, 0, 0, 0, null));
                treeNodes.Add(new TreeNode(9L, "页脚配置设置", 0, 0, 0, 0, null));
                treeNodes.Add(new TreeNode(10L, "在线客服", 0, 0, 0, 0, null));
                treeNodes.Add(new TreeNode(11L, "水印制作", 0, 1, 0, 0, null));
            }
            else
            {
                treeNodes.Add(new TreeNode(1L, "系统设置", 1, 0, 0, 0, null));
                treeNodes.Add(new TreeNode(2L, "刷新页面", 0, 0, 0, 0, null));
                treeNodes.Add(new TreeNode(3L, "网站基本配置", 0, 0, 0, 0, null));
                treeNodes.Add(new TreeNode(4L, "留言管理配置", 0, 0, 0, 0, null));
                treeNodes.Add(new TreeNode(5L, "网站公司信息", 0, 0, 0, 0, null));
                treeNodes.Add(new TreeNode(6L, "负责公司信息", 0, 0, 0, 0, null));
                treeNodes.Add(new TreeNode(7L, "地区配置信息", 0, 0, 0, 0, null));
                treeNodes.Add(new TreeNode(8L, "系统配置设置", 0, 0, 0, 0, null));
                treeNodes.Add(new TreeNode(9L, "页脚配置设置", 0, 0, 0, 0, null));
                treeNodes.Add(new TreeNode(10L, "在线客服", 0, 1, 0, 0, null));
            }
            // The node list is serialized to JSON, shortened by StringHelper.GetShort, and placed
            // directly as the data literal of the tree call. The JSON must therefore be valid
            // JavaScript as it stands.
            string jsTreeArr = StringHelper.GetShort(ConvertHelper.GetJsonFromObject<List<TreeNode>>(treeNodes));
            eventFunc.Append(string.Format("function initSettingFrame(){{"));
            eventFunc.Append(string.Format("$('#stageToolbarTree').tree({{data:{0},", jsTreeArr));
            eventFunc.Append(string.Format("onClick:function(node){{menuTreeClickEvents(node,\"{0}\");}}", tipsCode.ToString()));
            eventFunc.Append(string.Format("}});"));
            eventFunc.Append("\r\n");
            eventFunc.Append("}");
            // For node id 2 the page reloads and returns at once. Any other click swaps the logo
            // src, selects the tab named by node.text, and writes tipsCode into #stageTips.
            eventFunc.Append(string.Format("function menuTreeClickEvents(node,tipsCode){{if(node.id==2){{window.location.reload();return;}}$('#stageLogo').attr('src','{0}');", alderoImagePath));
            eventFunc.Append("$('#mainTabs').tabs('select',node.text);$('#stageTips').html(tipsCode);");
            eventFunc.Append("}");
            eventFunc.Append("\r\n");
            // The script is wrapped by StringHelper.GetJavaScriptCode and appended after all the
            // markup, so the elements it looks up by id are already in the body.
            jsStr.Append(StringHelper.GetJavaScriptCode(eventFunc.ToString()));

            IWebStage jsStage = new WebStageManager();
            // The final page is composed by WebStageManager under the "Com_Setting" key, with the
            // slide content and this body as separate arguments.
            return jsStage.GetHtmlWithToolBar("Com_Setting", jsSlideStr.ToString(), jsStr.ToString());
        }
        #endregion

        #region 系统重启
        /// <summary>
        /// 系统重启
        /// </summary>
        /// <returns></returns>
        public string ReStart()
        {
            // ReStart is gated by the Save right, not Browse. Its result codes are 1 for success
            // and 2 for a refused permission; Save also uses 0 for validation or storage errors.
            bool b = this.psetting.Save();
            AjaxResult objAjaxResult = null;
            if (b)
            {
                // The engine is stopped first. Then the Logs/ directory is created and deleted,
                // with a 30 ms pause after each step. The success reply does not depend on what
                // these calls return, only on none of them throwing.
                EngineManager.Stop();

                IOHelper.DirectoryCreate(@"Logs/");

                System.Threading.Thread.Sleep(30);
                IOHelper.DirectoryDelete(@"Logs/");

                System.Threading.Thread.Sleep(30);
                objAjaxResult = new AjaxResult(1, "系统参数已经重启!");

            }
            else
            {
                objAjaxResult = new AjaxResult(2, this.GetAuthErrHtml());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(objAjaxResult));
        }
        #endregion
        /// <summary>
        /// 清理图片
        /// </summary>
        /// <returns></returns>
        public string ImgTempClear()
        {
            // Deleting and then recreating Images/Temp/ leaves the folder present but empty. The
            // reverse order would leave no folder for later uploads to write into.
            bool b = this.psetting.Save();
            AjaxResult objAjaxResult = null;
            if (b)
            {
                IOHelper.DirectoryDelete(@"Images/Temp/");
                IOHelper.DirectoryCreate(@"Images/Temp/");
                objAjaxResult = new AjaxResult(1, "缓存图片已被删除!");

            }
            else
            {
                objAjaxResult = new AjaxResult(2, this.GetAuthErrHtml());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(objAjaxResult));
        }
        #region 清除水印
        /// <summary>
        /// 清除水印
        /// </summary>
        /// <returns></returns>
        public string SignClear()
        {
            bool b = this.psetting.Save();
            AjaxResult objAjaxResult = null;
            if (b)
            {
                // Updates the settings row whose key equals 1, the same Id that Save always
                // writes, setting the column named by SetNode("SoftTitle").
                IORM iORM = new ORMManager();
                iORM.UpdateBy<CompanySetting>(DBSource.Default, new SetNode("SoftTitle"), Expression.WhereKeyEqual(1));
                // The in-memory SoftTitle is replaced as well, so GetSetting's check for an empty
                // SoftTitle fails right away without a reload of the settings. If SysSetting were
                // null, this line would throw.
                GlobalContext context = new GlobalContext();
                context.SysSetting.SoftTitle = "ALDERO Software Corporation";
                objAjaxResult = new AjaxResult(1, "系统已经后台已经被授权了");
            }
            else
            {
                objAjaxResult = new AjaxResult(2, this.GetAuthErrHtml());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(objAjaxResult));
        }
        #endregion
        #region 保存
        /// <summary>
        /// 保存
        /// </summary>
        /// <returns></returns>
        public string Save(string softIsFastLoad, string softRestart, string softTitle, string softDomain, string softIp,
            string softLan, string softSize, string softSizeNow, string softTimeOut, string companyID,
            string companyTitle, string companyLogo, string companyTel, string companyFax, string companyEmail,
            string companyAdress, string companyHotline, string companyMobile, string companyZipCode, string companyRecord,
            string masterName, string masterTel, string masterEmail, string province, string city,
            string town, string pageTitle, string pageDescription, string pageKeywords,
            string feedbackEmail, string feedbackType, string imageCompressWidth, string imageCompressQuality,
            string rewrite301, string footCode, string onlineStyle, string onlinePos, string onlineMemory,
            string onlineMargin, string onlineRandom, string onlineCode1, string onlineCode2, string onlineCode3, string onlineCode4, string onlineCode5, string onlineCode6, string onlineCode7,
            string onlineCode8, string onlineCode9, string onlineCode10, string onlineCode11, string onlineCode12, string onlineCode13, string onlineCode14, string onlineCode15,
            string isOpenAudit, string isOpenVerify
            )
        {
            // Everything, including validation, runs only after the Save right is granted. A
            // refused request returns code 2 with the error text and touches no data.
            bool b = this.psetting.Save();
            AjaxResult objAjaxResult = null;
            if (b)
            {
                #region before check value  保存对应的值
                //特殊符号
                try
                {
                    #region
                    // Any '<' or '>' in companyTitle rejects the whole save with code 0 before
                    // anything is read or written. A null companyTitle throws here and ends in the
                    // generic failure reply from the outer catch.
                    if (-1 != companyTitle.IndexOf(">") || -1 != companyTitle.IndexOf("<"))
                    {
                        objAjaxResult = new AjaxResult(0, "系统拒绝尖括号");
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(objAjaxResult));
                    }
                    if ((-1 != companyTitle.IndexOf("<script")) ||
                        (-1 != companyTitle.IndexOf(">")) ||
                        (-1 != companyTitle.IndexOf("</script")) ||
                        (-1 != companyTitle.IndexOf("<Script")) ||
                        (-1 != companyTitle.IndexOf("</Script")) ||
                        (-1 != companyTitle.IndexOf("<SCRIPT")) ||
                        (-1 != companyTitle.IndexOf("</SCRIPT")) ||
                        (-1 != companyTitle.IndexOf("<Table")) ||
                        (-1 != companyTitle.IndexOf("</Table")) ||
                        (-1 != companyTitle.IndexOf("<Tbody")) ||
                        (-1 != companyTitle.IndexOf("</Tbody")) ||
                        (-1 != companyTitle.IndexOf("<Td")) ||
                        (-1 != companyTitle.IndexOf("</Td")) ||
                        (-1 != companyTitle.IndexOf("<TH")) ||
                        (-1 != companyTitle.IndexOf("</TH")) ||
                        (-1 != companyTitle.IndexOf("<")) ||
                        (-1 != companyTitle.IndexOf("<?")) ||
                        (-1 != companyTitle.IndexOf("<%")) ||
                        (-1 != companyTitle.IndexOf("%>")) ||
                        (-1 != companyTitle.IndexOf("<img")) ||
                        (-1 != companyTitle.IndexOf("</img")) ||
                        (-1 != companyTitle.IndexOf("<IMG")) ||
                        (-1 != companyTitle.IndexOf("</IMG")) ||
                        (-1 != companyTitle.IndexOf("<span")) ||
                        (-1 != companyTitle.IndexOf("</span")) ||
                        (-1 != companyTitle.IndexOf("<Span")) ||
                        (-1 != companyTitle.IndexOf("</Span")))
                    {
                        objAjaxResult = new AjaxResult(0, "系统拒绝尖括号");
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(objAjaxResult));
                    }
                    #endregion
                    // The stored row is read so that settings this form does not post survive the
                    // save. A null row would throw at the first copy and land in the catch block.
                    SettingDal settingDal = new SettingDal();
                    CompanySetting oldCompanySetting = settingDal.GetModel();

                    // intValue is shared by every parse. int.TryParse sets it to 0 when parsing
                    // fails, so "abc" for softSize stores 0 rather than the previous field's
                    // number.
                    int intValue = 0;
                    CompanySetting objCompanySetting = new CompanySetting();
                    // The table holds a single settings row with key 1. Update relies on this Id
                    // to replace that row, and SignClear addresses the same key.
                    objCompanySetting.Id = 1;//默认为1，不能修改
                    // PageDescription, PageKeywords and Rewrite301 are copied here but overwritten
                    // later from the parameters. IsUrlRewrite, IsFastload and FastCssCode are the
                    // values that actually carry over from the old row.
                    objCompanySetting.PageDescription = oldCompanySetting.PageDescription;
                    objCompanySetting.PageKeywords = oldCompanySetting.PageKeywords;
                    objCompanySetting.Rewrite301 = oldCompanySetting.Rewrite301;
                    objCompanySetting.IsUrlRewrite = oldCompanySetting.IsUrlRewrite;
                    objCompanySetting.IsFastload = oldCompanySetting.IsFastload;
                    objCompanySetting.FastCssCode = oldCompanySetting.FastCssCode;
                    objCompanySetting.SoftTitle = softTitle;
                    objCompanySetting.SoftDomain = softDomain;
                    objCompanySetting.SoftIp = softIp;
                    objCompanySetting.SoftLan = softLan;
                    int.TryParse(softSize, out intValue);
                    objCompanySetting.SoftSize = intValue;
                    int.TryParse(softSizeNow, out intValue);
                    objCompanySetting.SoftSizeNow = intValue;
                    int.TryParse(softTimeOut, out intValue);
                    // SoftTimeOut never drops below 10. For example, "5" becomes 10, an empty or
                    // unparsable value becomes 0 and then 10, and "30" stays 30.
                    intValue = intValue <= 10 ? 10 : intValue;
                    objCompanySetting.SoftTimeOut = intValue;
                    int.TryParse(companyID, out intValue);
                    objCompanySetting.CompanyID = intValue;
                    // Text fields are stored HtmlEncoded, so "A&B" is saved as "A&amp;B" and "<"
                    // as "&lt;". Code that renders these values receives the encoded form.
                    objCompanySetting.CompanyTitle = HttpUtility.HtmlEncode(companyTitle);
                    objCompanySetting.CompanyLogo = HttpUtility.HtmlEncode(companyLogo);
                    objCompanySetting.CompanyTel = HttpUtility.HtmlEncode(companyTel);
                    objCompanySetting.CompanyFax = HttpUtility.HtmlEncode(companyFax);
                    objCompanySetting.CompanyEmail = HttpUtility.HtmlEncode(companyEmail);
                    objCompanySetting.CompanyAdress = HttpUtility.HtmlEncode(companyAdress);
                    objCompanySetting.CompanyHotline = HttpUtility.HtmlEncode(companyHotline);
                    objCompanySetting.CompanyMobile = HttpUtility.HtmlEncode(companyMobile);
                    objCompanySetting.CompanyZipCode = HttpUtility.HtmlEncode(companyZipCode);
                    objCompanySetting.CompanyRecord = HttpUtility.HtmlEncode(companyRecord);

                    objCompanySetting.MasterName = HttpUtility.HtmlEncode(masterName);
                    objCompanySetting.MasterTel = HttpUtility.HtmlEncode(masterTel);
                    objCompanySetting.MasterEmail = HttpUtility.HtmlEncode(masterEmail);

                    objCompanySetting.Province = HttpUtility.HtmlEncode(province);
                    objCompanySetting.City = HttpUtility.HtmlEncode(city);
                    objCompanySetting.Town = HttpUtility.HtmlEncode(town);

                    objCompanySetting.PageTitle = HttpUtility.HtmlEncode(pageTitle);
                    objCompanySetting.PageDescription = HttpUtility.HtmlEncode(pageDescription);
                    objCompanySetting.PageKeywords = HttpUtility.HtmlEncode(pageKeywords);

                    objCompanySetting.FeedbackEmail = HttpUtility.HtmlEncode(feedbackEmail);
                    int.TryParse(feedbackType, out intValue);
                    objCompanySetting.FeedbackType = intValue;

                    int.TryParse(imageCompressWidth, out intValue);
                    objCompanySetting.ImageCompressWidth = intValue;

                    int.TryParse(imageCompressQuality, out intValue);
                    objCompanySetting.ImageCompressQuality = intValue;

                    objCompanySetting.Rewrite301 = HttpUtility.HtmlEncode(rewrite301);

                    int.TryParse(onlineStyle, out intValue);
                    objCompanySetting.OnlineStyle = intValue;
                    int.TryParse(onlinePos, out intValue);
                    objCompanySetting.OnlinePos = intValue;
                    int.TryParse(onlineMemory, out intValue);
                    objCompanySetting.OnlineMemory = intValue;


                    int.TryParse(isOpenAudit, out intValue);
                    objCompanySetting.IsOpenAudit = intValue;
                    int.TryParse(isOpenVerify, out intValue);
                    objCompanySetting.IsOpenVerify = intValue;

                    // Footer and customer-service code are encoded too, so markup such as
                    // "<script>" is stored as "&lt;script&gt;". Whatever renders them on the site
                    // receives that encoded text.
                    objCompanySetting.FootCode = HttpUtility.HtmlEncode(footCode);

                    objCompanySetting.OnlineMargin = HttpUtility.HtmlEncode(onlineMargin);
                    objCompanySetting.OnlineRandom = HttpUtility.HtmlEncode(onlineRandom);

                    objCompanySetting.OnlineCode1 = HttpUtility.HtmlEncode(onlineCode1);
                    objCompanySetting.OnlineCode2 = HttpUtility.HtmlEncode(onlineCode2);
                    objCompanySetting.OnlineCode3 = HttpUtility.HtmlEncode(onlineCode3);
                    objCompanySetting.OnlineCode4 = HttpUtility.HtmlEncode(onlineCode4);
                    objCompanySetting.OnlineCode5 = HttpUtility.HtmlEncode(onlineCode5);
                    objCompanySetting.OnlineCode6 = HttpUtility.HtmlEncode(onlineCode6);
                    objCompanySetting.OnlineCode7 = HttpUtility.HtmlEncode(onlineCode7);
                    objCompanySetting.OnlineCode8 = HttpUtility.HtmlEncode(onlineCode8);
                    objCompanySetting.OnlineCode9 = HttpUtility.HtmlEncode(onlineCode9);
                    objCompanySetting.OnlineCode10 = HttpUtility.HtmlEncode(onlineCode10);
                    objCompanySetting.OnlineCode11 = HttpUtility.HtmlEncode(onlineCode11);
                    objCompanySetting.OnlineCode12 = HttpUtility.HtmlEncode(onlineCode12);
                    objCompanySetting.OnlineCode13 = HttpUtility.HtmlEncode(onlineCode13);
                    objCompanySetting.OnlineCode14 = HttpUtility.HtmlEncode(onlineCode14);
                    objCompanySetting.OnlineCode15 = HttpUtility.HtmlEncode(onlineCode15);

                    // The restart option matches "enabled" in any letter case and runs ReStart
                    // before the update. ReStart checks the Save right again, and its JSON reply
                    // is discarded.
                    if (!string.IsNullOrEmpty(softRestart) && "enabled" == softRestart.ToLower())
                    {
                        this.ReStart();
                    }
                    // Only a successful update replaces SysSetting and re-runs the Init methods.
                    // On failure the running settings keep their previous values and the caller
                    // gets code 0.
                    bool isUpdated = settingDal.Update(objCompanySetting);
                    if (isUpdated)
                    {
                        GlobalContext objContext = new GlobalContext();
                        // The new object replaces the shared settings whole. Any CompanySetting
                        // property not assigned above keeps its default from the constructor, both
                        // here and in the stored row.
                        objContext.SysSetting = objCompanySetting;
                        // Asks the plugin framework to run "Init" for this plugin, so the plugin's
                        // culture follows the SoftLan just saved.
                        PluginManager objPluginManager = new PluginManager("Com_Setting");
                        objPluginManager.ExcuteMethodNone("Init", null);
                        try
                        {
                            PluginManager objPm = new PluginManager("CloudSite");
                            objPm.ExcuteMethodNone("Init", null);
                        }
                        catch (KeyNotFoundException)
                        {
                            // A site without the CloudSite plugin keeps the settings just saved.
                        }
                        objAjaxResult = new AjaxResult(1, "系统保存配置成功!");
                    }
                    else
                    {
                        objAjaxResult = new AjaxResult(0, "系统保存配置失败!");
                    }
                }
                catch (Exception exLog)
                {
                    // Logging is wrapped in its own try/catch so that a failure to log still lets
                    // the failure reply go out.
                    try
                    {
                        string strLog = string.Empty;
                        if (exLog.InnerException != null && !string.IsNullOrEmpty(exLog.InnerException.Message))
                        {
                            // The inner exception's message is preferred when present. It is
                            // passed through GetNodeName as a language key, so a message with no
                            // matching node logs as "失败原因:" followed by nothing.
                            strLog = string.Format("失败原因:{0}", this.GetNodeName(exLog.InnerException.Message));
                        }
                        else
                        {
                            strLog = string.Format("失败原因:{0}", this.GetNodeName(exLog.Message));
                        }
                        ILog objLog = new LogManager();
                        objLog.Append(strLog, LogLevel.Failure);
                    }
                    catch { }
                    // Any exception in validation, parsing, storage or re-initialisation ends here
                    // with code 0 and this fixed hint about field types and lengths.
                    objAjaxResult = new AjaxResult(0, "系统保存配置失败,请注意字段类型和长度是否正确过大");
                }
                #endregion
            }
            else
            {
                objAjaxResult = new AjaxResult(2, this.GetAuthErrHtml());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(objAjaxResult));
        }
        #endregion

        #region 输出没有权限的页面
        /// <summary>
        /// 输出没有权限的页面
        /// </summary>
        /// <returns></returns>
        private string GetAuthErrHtml()
        {
            // The reply distinguishes a visitor who is not logged in from a logged-in user who
            // lacks the right, by asking UserManager.IsLogin with a null argument.
            string strConstLoadingImagePath = IOHelper.GetRelativeRootPath("Images/loading.gif");
            IUser objIUser = new UserManager();
            if (!objIUser.IsLogin(null))
            {
                return StringHelper.GetCssQuoteCode(string.Format("<img src='{0}' alt='' />", strConstLoadingImagePath)) + "<br/>请先登录登录前台后台管理系统!";
            }
            else
            {
                return StringHelper.GetCssQuoteCode(string.Format("<img src='{0}' alt='' />", strConstLoadingImagePath)) + "<br/>您暂时没有权限提交系统";
            }
        }
        #endregion

        #region GetFieldItem                     -- 获取字段列表字串
        /// <summary>
        /// 获取字段列表字串
        /// </summary>
        /// <param name="paramsType">字段类型</param>
        /// <param name="strFieldIdAndName">字段ID和Name</param>
        /// <param name="strTableElementText">字段显示的文字</param>
        /// <param name="strTableElementValue">字段显示的内容</param>
        /// <param name="intTopTxtWidth">TextArea&TextBox左侧长度</param>
        /// <param name="intTopLabWidth">Checkbox&Radio&Select左侧长度</param>
        /// <param name="isBold">是否加粗</param>
        /// <returns>返回表格输出内容</returns>
        private string GetFieldItem(ParamsType paramsType, string strFieldIdAndName, string strTableElementText, string strTableElementValue,
                int intTopTxtWidth, int intTopLabWidth, bool isBold)
        {
            // Shorthand with no font colour and no option list, for text, textarea, password,
            // tips, check and clear-text rows.
            return this.GetFieldItem(paramsType, strFieldIdAndName, strTableElementText, strTableElementValue,
                 string.Empty, intTopTxtWidth, intTopLabWidth, isBold, null);
        }
        /// <summary>
        /// 获取字段列表字串
        /// </summary>
        /// <param name="paramsType">字段类型</param>
        /// <param name="strFieldIdAndName">字段ID和Name</param>
        /// <param name="strTableElementText">字段显示的文字</param>
        /// <param name="strTableElementValue">字段显示的内容</param>
        /// <param name="strFontColor">字段字体颜色</param>
        /// <param name="intTopTxtWidth">TextArea&TextBox左侧长度</param>
        /// <param name="intTopLabWidth">Checkbox&Radio&Select左侧长度</param>
        /// <param name="isBold">是否加粗</param>
        /// <returns>返回表格输出内容</returns>
        private string GetFieldItem(ParamsType paramsType, string strFieldIdAndName, string strTableElementText, string strTableElementValue,
                string strFontColor, int intTopTxtWidth, int intTopLabWidth, bool isBold)
        {
            // Shorthand that keeps the font colour but passes no option list, so it must not be
            // used for select rows.
            return this.GetFieldItem(paramsType, strFieldIdAndName, strTableElementText, strTableElementValue,
                 strFontColor, intTopTxtWidth, intTopLabWidth, isBold, null);
        }
        /// <summary>
        /// 获取字段列表字串
        /// </summary>
        /// <param name="paramsType">字段类型</param>
        /// <param name="strFieldIdAndName">字段ID和Name</param>
        /// <param name="strTableElementText">字段显示的文字</param>
        /// <param name="strTableElementValue">字段显示的内容</param>
        /// <param name="intTopTxtWidth">TextArea&TextBox左侧长度</param>
        /// <param name="intTopLabWidth">Checkbox&Radio&Select左侧长度</param>
        /// <param name="isBold">是否加粗</param>
        /// <param name="listArray">循环源数据</param>
        /// <returns>返回表格输出内容</returns>
        private string GetFieldItem(ParamsType paramsType, string strFieldIdAndName, string strTableElementText, string strTableElementValue,
                int intTopTxtWidth, int intTopLabWidth, bool isBold, List<string[]> listArray)
        {
            // Shorthand for select and tips rows: the font colour is empty and the option list is
            // passed through.
            return this.GetFieldItem(paramsType, strFieldIdAndName, strTableElementText, strTableElementValue,
                 string.Empty, intTopTxtWidth, intTopLabWidth, isBold, listArray);
        }
        /// <summary>
        /// 获取字段列表字串
        /// </summary>
        /// <param name="paramsType">字段类型</param>
        /// <param name="strFieldIdAndName">字段ID和Name</param>
        /// <param name="strTableElementText">字段显示的文字</param>
        /// <param name="strTableElementValue">字段显示的内容</param>
        /// <param name="strFontColor">字段字体颜色</param>
        /// <param name="intTopTxtWidth">TextArea&TextBox左侧长度</param>
        /// <param name="intTopLabWidth">Checkbox&Radio&Select左侧长度</param>
        /// <param name="isBold">是否加粗</param>
        /// <param name="listArray">循环源数据</param>
        /// <returns>返回表格输出内容</returns>
        private string GetFieldItem(ParamsType paramsType, string strFieldIdAndName, string strTableElementText, string strTableElementValue,
                    string strFontColor, int intTopTxtWidth, int intTopLabWidth, bool isBold,
                    List<string[]> listArray)
        {
            // Every overload ends here. An unhandled paramsType matches none of the branches and
            // returns an empty string, adding nothing to the page.
            StringBuilder objStringBuilder = new StringBuilder();
            // isBold true gives an empty class attribute and false gives 'underLine'. The flag
            // changes only that CSS class.
            string strTableElementUnderLine = isBold ? string.Empty : "underLine";
            // text and textValidate produce identical markup. The value is placed unescaped inside
            // a single-quoted value attribute.
            if (paramsType == ParamsType.text || paramsType == ParamsType.textValidate)
            {
                objStringBuilder.Append("<div class='formItem'>");
                objStringBuilder.Append(string.Format("<label class='formLabel'><font color='red'>*</font>{0}：</label>", strTableElementText));
                objStringBuilder.Append(string.Format("<input type='text' id='{0}' name='{0}' value='{1}' style='width:{2}px;margin-left:{3}px;' class='{4}' />",
                    strFieldIdAndName, strTableElementValue, intTopTxtWidth.ToString(), intTopLabWidth.ToString(), strTableElementUnderLine));
                objStringBuilder.Append("</div>");
            }
            else if (paramsType == ParamsType.textarea)
            {
                objStringBuilder.Append("<div class='formItem'>");
                objStringBuilder.Append(string.Format("<label class='formLabel'><font color='red'>*</font>{0}：</label>", strTableElementText));
                objStringBuilder.Append(string.Format("<div class='formInput'>"));
                objStringBuilder.Append(string.Format("<textarea id='{0}' name='{0}' style='margin-left:{1}px;width:{4}px;' class='{2}'>{3}</textarea>",
                    strFieldIdAndName, intTopLabWidth.ToString(), strTableElementUnderLine, strTableElementValue, intTopTxtWidth.ToString()));
                objStringBuilder.Append("</div>");
                objStringBuilder.Append("</div>");
            }
            else if (paramsType == ParamsType.password)
            {
                objStringBuilder.Append("<div class='formItem'>");
                objStringBuilder.Append(string.Format("<label class='formLabel'><font color='red'>*</font>{0}：</label>", strTableElementText));
                objStringBuilder.Append(string.Format("<input type='password' id='{0}' name='{0}' value='{1}' style='width:{2}px;margin-left:{3}px;' class='{4}' />",
                    strFieldIdAndName, strTableElementValue, intTopTxtWidth.ToString(), intTopLabWidth.ToString(), strTableElementUnderLine));
                objStringBuilder.Append("</div>");
            }
            else if (paramsType == ParamsType.tipsMsg)
            {
                objStringBuilder.Append("<div class='formItem'>");
                objStringBuilder.Append(string.Format("<label class='formLabel'></label>"));
                objStringBuilder.Append(string.Format("<span class='tipsMsg'>{0}</span><span>{1}</span>", strTableElementText, strTableElementValue));
                objStringBuilder.Append("</div>");
            }
            else if (paramsType == ParamsType.check)
            {
                objStringBuilder.Append("<div class='formItem'>");
                objStringBuilder.Append(string.Format("<label class='formLabel'><font color='red'>*</font>{0}：</label>", strTableElementText));
                // The box is checked for any value other than the exact string "0", so an empty
                // string or "false" also renders it checked. strFontColor only colours an empty
                // font element after the box.
                objStringBuilder.Append(string.Format("<input type='checkbox' id='{0}' name='{0}' {1} class='{2}' /><font color='{3}'></font>",
                    strFieldIdAndName, "0" == strTableElementValue ? string.Empty : "checked='checked'", strTableElementUnderLine, strFontColor));
                objStringBuilder.Append("</div>");
            }
            else if (paramsType == ParamsType.clearText)
            {
                objStringBuilder.Append("<div class='formItem'>");
                objStringBuilder.Append(string.Format("<label class='formLabel'></label>"));
                objStringBuilder.Append(string.Format("<div class='formInput'>"));
                objStringBuilder.Append(string.Format("<span title='{0}'>{1}</span>", strTableElementText, strTableElementValue));
                objStringBuilder.Append("</div>");
                objStringBuilder.Append("</div>");
            }
            else if (paramsType == ParamsType.select)
            {
                objStringBuilder.Append("<div class='formItem'>");
                objStringBuilder.Append(string.Format("<label class='formLabel'><font color='red'>*</font>{0}：</label>", strTableElementText));
                objStringBuilder.Append(string.Format("<div class='formInput'>"));
                objStringBuilder.Append(string.Format("<select id='{0}' name='{0}' class='{1}'>", strFieldIdAndName, strTableElementUnderLine));
                // A select row needs a non-null list, because foreach over null throws. Each
                // matching option is compared with the lowercased stored value, so option values
                // should be lowercase.
                foreach (string[] arrItem in listArray)
                {
                    if (2 == arrItem.Length)
                    {
                        objStringBuilder.Append(string.Format("<option value='{0}' {2}>{1}</option>", arrItem[0], arrItem[1],
                            strTableElementValue.ToLower() == arrItem[0] ? "selected='selected'" : string.Empty));
                    }
                }
                objStringBuilder.Append("</select>");
                objStringBuilder.Append("</div>");
                objStringBuilder.Append("</div>");
            }
            return objStringBuilder.ToString();
        }
        #endregion
        #region IWebStage

        /// <summary>
        /// The display name comes from the language list and is an empty string when the key is
        /// missing.
        /// </summary>
        public string Name
        {
            get { return this.GetNodeName("Com_Setting_SettingManager"); }
        }
        #endregion

        #region IPlugins 执行

        /// <summary>
        /// Each case moves CompanySetting's table one step. The target version of one case is the
        /// source of the next, so applying the cases in order walks the full chain. Unknown
        /// versions do nothing.
        /// </summary>
        public void Update(string version)
        {
            switch (version)
            {
                case "1.0":
                    try
                    {
                        IORMSession ormSession = new ORMSessionManager();
                        ormSession.BeginTransaction();
                        // The first argument is the table's current version and the second the
                        // one it moves to, both of CompanySetting's table versions.
                        ormSession.UpdateTable<CompanySetting>("1.0.0.0", "1.0.0.0828");
                        ormSession.CommitTransaction(DBSource.Default);
                    }
                    catch (Exception ex)
                    {
                        // A failed step is logged and rethrown as a new Exception carrying the
                        // plugin name, the version and the cause. The original exception is kept
                        // only as text.
                        string strLog = string.Format("插件{0}的{1}版本的更新失败,失败原因:{2}", this.GetNodeName("Com_Setting_SettingManager"), version, ex.Message);
                        ILog objLog = new LogManager();
                        objLog.Append(strLog, LogLevel.Failure);
                        throw new Exception(strLog);
                    }
                    break;
                case "1.7.2":
                    try
                    {
                        IORMSession ormSession = new ORMSessionManager();
                        ormSession.BeginTransaction();
                        ormSession.UpdateTable<CompanySetting>("1.0.0.0828", "1.0.0.1028");
                        ormSession.CommitTransaction(DBSource.Default);
                    }
                    catch (Exception ex)
                    {
                        string strLog = string.Format("插件{0}的{1}版本的更新失败,失败原因:{2}", this.GetNodeName("Com_Setting_SettingManager"), version, ex.Message);
                        ILog objLog = new LogManager();
                        objLog.Append(strLog, LogLevel.Failure);
                        throw new Exception(strLog);
                    }
                    break;
                case "1.7.3":
                    try
                    {
                        IORMSession ormSession = new ORMSessionManager();
                        ormSession.BeginTransaction();
                        ormSession.UpdateTable<CompanySetting>("1.0.0.1028", "1.0.0.1116");
                        ormSession.CommitTransaction(DBSource.Default);
                    }
                    catch (Exception ex)
                    {
                        string strLog = string.Format("插件{0}的{1}版本的更新失败,失败原因:{2}", this.GetNodeName("Com_Setting_SettingManager"), version, ex.Message);
                        ILog objLog = new LogManager();
                        objLog.Append(strLog, LogLevel.Failure);
                        throw new Exception(strLog);
                    }
                    break;
                case "1.7.4":
                    try
                    {
                        IORMSession ormSession = new ORMSessionManager();
                        ormSession.BeginTransaction();
                        ormSession.UpdateTable<CompanySetting>("1.0.0.1116", "1.0.0.1128");
                        ormSession.CommitTransaction(DBSource.Default);
                    }
                    catch (Exception ex)
                    {
                        string strLog = string.Format("插件{0}的{1}版本的更新失败,失败原因:{2}", this.GetNodeName("Com_Setting_SettingManager"), version, ex.Message);
                        ILog objLog = new LogManager();
                        objLog.Append(strLog, LogLevel.Failure);
                        throw new Exception(strLog);
                    }
                    break;
                case "1.7.5":
                    try
                    {
                        IORMSession ormSession = new ORMSessionManager();
                        ormSession.BeginTransaction();
                        ormSession.UpdateTable<CompanySetting>("1.0.0.1128", "1.0.1.1327");
                        ormSession.CommitTransaction(DBSource.Default);
                    }
                    catch (Exception ex)
                    {
                        string strLog = string.Format("插件{0}的{1}版本的更新失败,失败原因:{2}", this.GetNodeName("Com_Setting_SettingManager"), version, ex.Message);
                        ILog objLog = new LogManager();
                        objLog.Append(strLog, LogLevel.Failure);
                        throw new Exception(strLog);
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// IPlugins
        /// 安装
        /// </summary>
        public void Install()
        {
            // Creates the CompanySetting table from its generated CREATE statement inside one
            // transaction, committed on the default data source.
            IORMSession ormSession = new ORMSessionManager();
            ormSession.BeginTransaction();
            ormSession.ExecuteSql(new CompanySetting().ToCreateString());
            ormSession.CommitTransaction(DBSource.Default);
        }
        /// <summary>
        /// IPlugins
        /// 卸载
        /// </summary>
        public void Uninstall()
        { }
        #endregion

        #region 实现 ILang,IPlugins 语言接口实现

        /// <summary>
        /// 设置文化
        /// </summary>
        /// <param name="lang"></param>
        public void SetCulture(string lang)
        {
            // The SettingLang instance is discarded at once, so any change of culture comes only
            // from its constructor.
            new SettingLang(lang);
        }
        /// <summary>
        /// 本地化取得字符串
        /// </summary>
        /// <param name="nodeKey"></param>
        /// <returns></returns>
        public string GetNodeName(string nodeKey)
        {
            try
            {
                SettingLang objConvertLang = new SettingLang();
                // Looks up the node by exact, case-sensitive key. An empty list or a missing key
                // gives an empty string rather than an error.
                LangNode objLangNode = objConvertLang.GetLangList().Count == 0 ? null : objConvertLang.GetLangList().Find(delegate(LangNode node)
                {
                    return node.NodeKey.Equals(nodeKey);
                });
                return objLangNode == null ? string.Empty : objLangNode.Name;
            }
            catch
            {
                // Any exception during the lookup is replaced by one naming the key, so callers
                // such as Save's logging see this message instead of the original.
                throw new Exception(string.Format("本地化节点'{0}'不存在!", nodeKey));
            }
        }
        /// <summary>
        /// IPlugins
        /// 取得本插件的列表
        /// </summary>
        /// <returns></returns>
        public LangList GetNodeList()
        {
            SettingLang objConvertLang = new SettingLang();
            return objConvertLang.GetLangList();
        }
        #endregion

        #region 实现 IRights
        /// <summary>
        /// 注册权限
        /// </summary>
        /// <returns></returns>
        public RightsList RegRights()
        {
            // Registers two rights under the Com_Setting_SettingManager group, named like the
            // Browse and Save calls made on psetting.
            RightsList objList = new RightsList();
            objList.Add(new Rights("Com_Setting_SettingManager", "Com_Setting_SettingManager_Browse",
                "Com_Setting_SettingManager_Browse"));
            objList.Add(new Rights("Com_Setting_SettingManager", "Com_Setting_SettingManager_Save",
                "Com_Setting_SettingManager_Save"));
            return objList;
        }
        #endregion

        #region 实现 IWebStageTopbar 可视化顶部导航条
        /// <summary>
        /// 注册可视化顶部导航条
        /// </summary>
        /// <returns></returns>
        public ChannelList RegTopbarChannel()
        {
            // Returning null registers no channel in the top bar.
            return null;
        }
        #endregion

        #region 实现IWebStageToolbar 可视化底部工具条
        /// <summary>
        /// 注册可视化底部导航条
        /// </summary>
        /// <returns></returns>
        public ChannelList RegToolbarChannel()
        {
            // Adds a single toolbar channel "Setting", with a localization key for its label and
            // null for its last argument.
            ChannelList objChannelList = new ChannelList();
            objChannelList.Add(new ChannelNode("Setting",
                    "Com_Setting_SettingManager_Setting", null));
            return objChannelList;
        }
        #endregion

        #region 初始化
        /// <summary>
        /// 初始化: Save calls it once the settings are replaced; the plugin's texts follow the
        /// language (SoftLan) of the site's settings.
        /// </summary>
        public void Init()
        {
            GlobalContext context = new GlobalContext();
            // Before any settings exist, SysSetting is null and the culture is left as it was.
            if (null != context.SysSetting)
            {
                this.SetCulture(context.SysSetting.SoftLan);
            }
        }
        #endregion
    }
}
