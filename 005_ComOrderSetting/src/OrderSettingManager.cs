/*
 * Builds the admin page for order and payment settings and stores what that page submits.
 * GetOrderSetting checks browse permission through the proxied permitModel and reads the stored
 * PaySetting through ConfigBLL. It renders each setting as a table row with the WriteLine
 * overloads, which all forward to the ten-parameter one. It then emits script that builds the
 * toolbar and the tree and binds the save button. That button sends nine form values by element id
 * to Save, which checks save permission, writes a PaySetting and answers with an AjaxResult as
 * JSON. The rest serves the plugin host: creating the table, registering rights and a toolbar
 * channel, and looking up localized names.
 */
using System;
using Any.Helper;
using Any.IO;
using Any.Engine;
using Any.Com;
using Com_User;
using Any;
using Any.Model;
using System.Collections.Generic;
using Any.Core;
using Any.Core.AOPProcessor;
using System.Text;

namespace Com_OrderSetting
{
    /// <summary>
    /// 订单设置管理
    /// </summary>
    public partial class OrderSettingManager : IWebStageToolbar, IWebStageTopbar, ILang, IPlugin, IRights
    {
        /// <summary>
        /// Wraps OrderSettingPermit in a dynamic proxy built with a PermissionProcessor.
        /// GetOrderSetting and Save act only on the booleans that these calls return.
        /// </summary>
        private IOrderSettingPermit permitModel = AopManager.CreateDynaProxy<IOrderSettingPermit>(new OrderSettingPermit(), new PermissionProcessor());

        /// <summary>
        /// 构造
        /// </summary>
        public OrderSettingManager() { }

        #region 过程方法
        /// <summary>
        /// Returns the whole page as one HTML string. When browsing is denied, it returns only the
        /// style tag and the text from GetNoRightInfo, so no settings are read.
        /// </summary>
        public string GetOrderSetting()
        {
            bool view = this.permitModel.Browse();
            if (!view)
            {
                return WebTag.WEBCODE_CSS_STYLE + GetNoRightInfo();
            }

            // pluginPath feeds the stylesheet link. pluginStaticPath feeds the menu.js load and
            // the staticPath script variable.
            string pluginPath = IOHelper.GetRelativeRootPath(PathResource);
            string pluginStaticPath = IOHelper.GetRelativeRootPath(PathScriptCss);
            IOHelper.GetRelativeRootPath(PathScriptJs);
            var str = new StringBuilder(WebTag.WEBCODE_DOCTYPE_HTML);
            str.Append(WebTag.WEBCODE_BODY_START);
            str.Append(WebTag.WEBCODE_DIV_START + WebTag.WEBCODE_CLASS_STYLE_R);
            // Holds only the stylesheet link. It is kept apart from str and passed as its own
            // argument to GetHtmlWithToolBar.
            StringBuilder styles = new StringBuilder();
            styles.Append(StringHelper.GetCssQuoteCode(string.Format("<link href=\"{0}Style.css\" type=\"text/css\" rel=\"Stylesheet\" />", pluginPath)));
            str.Append(WebTag.WEBCODE_DIV_END);
            str.Append(WebTag.WEBCODE_TR_END);
            str.Append(WebTag.WEBCODE_DIV_START);
            str.Append(WebTag.WEBCODE_TABLE_START + " border=\"0\" cellpadding=\"0\" cellspacing=\"0\" width=\"100%\">");
            str.Append(WebTag.WEBCODE_TBODY_START);

            // 构建内容
            new GlobalContext();
            /* 配置模块相关设置 */
            var config = new ConfigBLL();
            // paySetting may be null, and every field use below checks for that. In that case the
            // form shows "0" for the directory level, "1" for the Alipay type and empty strings
            // elsewhere.
            PaySetting paySetting = config.GetPaySetting();
            // labelWidth is passed as labW, and labelWidth1 or 200 as conW. Text inputs and
            // textareas take their width from conW, so these boxes are 200 px wide. labW sizes
            // only Range rows.
            int labelWidth = 350;
            int labelWidth1 = 20;

            /* 基本配置项 */
            str.Append(WebTag.WEBCODE_BR);
            str.Append(WebTag.WEBCODE_BR);
            str.Append("<span class=\"f16\">基本配置项</span>");
            // Each option is a {value, text} pair. WriteLine skips any array whose length is not 2
            // and marks as selected the option whose value equals the current value.
            List<string[]> srcDirConst = new List<string[]>();
            srcDirConst.Add(new string[] { "0", "0级目录存储" });
            srcDirConst.Add(new string[] { "1", "依顺序展开" });
            srcDirConst.Add(new string[] { "2", "依顺序展开" });
            srcDirConst.Add(new string[] { "3", "依顺序展开" });
            str.Append(WriteLine(ParamsType.Title, "shop 目录上下文：", "", string.Empty, labelWidth, labelWidth1, true, null));
            // For a DropList the second argument becomes the select's id and the third fills the
            // label cell. The id must stay "shopFristPath", because SetFormControl reads it by
            // that selector.
            str.Append(WriteLine(ParamsType.DropList, "shopFristPath", "shop 顺序目录存储级别：", (paySetting == null) ? "0" : paySetting.ShopFristPath.ToString(), labelWidth, labelWidth1, true, srcDirConst));
            /* 线下支付相关 */
            str.Append(WebTag.WEBCODE_BR);
            str.Append(WebTag.WEBCODE_BR);
            str.Append("<span class=\"f16\">线下支付相关</span>");
            // A Normal row puts the third argument in the bordered label cell. It puts the
            // HTML-encoded stored value into a text input whose id is the second argument.
            str.Append(WriteLine(ParamsType.Normal, "payInfo", "支付说明：1.银行汇款/1.8.请联系客服.", (paySetting == null) ? string.Empty : paySetting.PayInfo, labelWidth, 200, true));
            str.Append(WriteLine(ParamsType.Normal, "payAccount", "开户账号：如：1500 1500 1500", (paySetting == null) ? string.Empty : paySetting.PayAccount, labelWidth, 200, true));
            str.Append(WriteLine(ParamsType.Normal, "payPerson", "收款人：如：示例网络有限公司", (paySetting == null) ? string.Empty: paySetting.PayPerson, labelWidth, 200, true));
            /* 支付宝 */
            str.Append(WebTag.WEBCODE_BR);
            str.Append(WebTag.WEBCODE_BR);
            str.Append("<span class=\"f16\">支付宝</span>");
            // In a Title row, the third argument is shown in the f16 span, followed by the fourth.
            // The second argument, which input rows use as the id, is not written.
            str.Append(WriteLine(ParamsType.Title, "合作者身份(Partner):", "YOUR_PARTNER_ID", string.Empty, labelWidth, labelWidth1, true, null));
            str.Append(WriteLine(ParamsType.Normal, "alipayPartner", "安全校验码(Partner):YOUR_PARTNER_CODE", (paySetting == null) ? string.Empty : paySetting.AlipayPartner, labelWidth, 200, true));
            str.Append(WriteLine(ParamsType.Title, "安全密匙(Key)：", "YOUR_SECURITY_KEY", string.Empty, labelWidth, labelWidth1, true, null));
            str.Append(WriteLine(ParamsType.Normal, "alipayKey", "安全检验码(Key)：YOUR_SECURITY_CODE", (paySetting == null) ? string.Empty : paySetting.AlipayKey, labelWidth, 200, true));
            str.Append(WriteLine(ParamsType.Normal, "alipayAccount", "支付宝账户(Key)：user@mail.example", (paySetting == null) ? string.Empty : paySetting.AlipayAccount, labelWidth, 200, true));

            // There is only option "1". A stored AlipayType with another value leaves no option
            // selected, so the browser shows this one.
            List<string[]> aliPayType = new List<string[]>();
            aliPayType.Add(new string[] { "1", "标准双接口" });
            str.Append(WriteLine(ParamsType.DropList, "alipayType", "网站集成类型：", (paySetting == null) ? "1" : paySetting.AlipayType.ToString(), labelWidth, 200, true, aliPayType));
            // TextareaRows2 places the HTML-encoded value as the textarea's content rather than in
            // a value attribute.
            str.Append(WriteLine(ParamsType.TextareaRows2, "alipayInfo", "信息：使用支付宝前，请收到跟认这些信息", (paySetting == null) ? string.Empty : paySetting.AlipayInfo, labelWidth, 200, true));

            str.Append(WebTag.WEBCODE_TBODY_END);
            str.Append(WebTag.WEBCODE_TR_END);
            str.Append(WebTag.WEBCODE_TR_END);
            str.Append(WebTag.WEBCODE_TABLE_END);
            str.Append(WebTag.WEBCODE_TR_END);
            str.Append(WebTag.WEBCODE_BODY_END);

            //输出脚本到前端
            var script = new StringBuilder("jQuery(function($){$(\".menu .note-item\").mouseenter(function(event){var $this=$(this);$this.find(\".tip\").removeClass(\"none\").css({");
            script.Append("left:$this.width()/2-10});$this.find(\".arrows-left\").css({left:11}).removeClass(\"none\");");
            script.Append("event.stopPropagation();});$(\".menu .note-item\").mouseleave(function(event){var $this=$(this);");
            script.Append("$this.find(\".tip\").addClass(\"none\");$this.find(\".arrows-left\").addClass(\"none\");");
            script.Append("event.stopPropagation();});");

            script.Append(string.Format("var toolsNodes=["));//工具栏内容数据
            // The toolbar node makes the button with id BtnSave; its click is bound in SetFormControl,
            // which passes all form values to Save, so the node's own onclick does nothing.
            script.Append(string.Format("{{\"id\":\"3\",\"text\":\"{0}\",\"event\":\"onclick\",\"value\":function onclick(){{}}", this.GetNodeName(Lang.Key)));
            script.Append(string.Format(",PMDiv:tiptools,PMID:'BtnSave'}}"));
            script.Append(string.Format("];"));
            script.Append("\n");
            // onCreate calls SetFormControl, so the click handler is bound only after the toolbar
            // has created the BtnSave element. The trailing "});" closes the ready handler opened
            // above.
            script.Append("var toolbar=new toolbar(\"#anyToolbar\");toolbar.data(toolsNodes).menuIncrease(false).setting({onCreate: function onCreate(){SetFormControl()}}).create();});");
            script.Append(string.Format("$.getScript(\"{0}\");", string.Format("{0}/menu.js", pluginStaticPath)));

            StringBuilder menuHtml = new StringBuilder();
            menuHtml.Append(string.Format("<tr class=\"menu\">"));
            menuHtml.Append(string.Format("<td class=\"note-item\">"));
            menuHtml.Append("<span class=\"tip none\"></span><span class=\"arrows-left none\"></span></td>");
            menuHtml.Append(string.Format(WebTag.WEBCODE_TR_END));

            // Three fixed nodes are serialized to JSON and shortened with GetShort. The result is
            // assigned to the script's treeNodes variable.
            List<TreeNode> treeNodes = new List<TreeNode>();
            treeNodes.Add(new TreeNode(1L, "订单设置", 1, 0, 0, 0, null));
            treeNodes.Add(new TreeNode(2L, "基本配置", 0, 0, 0, 0, null));
            treeNodes.Add(new TreeNode(3L, "支付设置", 0, 1, 0, 0, null));
            string treeJson = StringHelper.GetShort(ConvertHelper.GetJsonFromObject<List<TreeNode>>(treeNodes));

            script.Append(string.Format("var treeNodes = new Array();var setting = new setting(\"setting\");"));
            script.Append(string.Format("treeNodes = {0};", treeJson));
            // menuHtml is embedded inside a single-quoted JavaScript literal, so it must contain
            // no single quotes or line breaks.
            script.Append(string.Format("var menus = ['{0}'", menuHtml.ToString()));
            script.Append(string.Format("];"));
            script.Append("\n");
            // The handler is assigned as a string. Clicks on level-0 nodes are ignored, and other
            // nodes open their accessPath in the same window.
            script.Append("setting.callback.onClick = \"function(event, treeId, treeNode, clickFlag){if(treeNode.level==0){return;}window.open(treeNode.accessPath,'_self');};\";");
            script.Append(string.Format("var staticPath = \"{0}\";", pluginStaticPath));
            // Parses the JSON string that Save returns and shows its msg field with jAlert.
            script.Append("function GetSaveResult(result){var data = eval('(' + result + ')');var msg = data.msg;jAlert(msg, \"\", null, null);};");
            // Values are passed by position. This order must match Save's parameter list exactly,
            // and each id must match one that WriteLine wrote. A new field therefore needs both
            // lists changed together.
            script.Append("function SetFormControl() { $(\"#BtnSave\").click(function () { OrderSettingManager.Save($(\"#shopFristPath\").val(),$(\"#payInfo\").val(),$(\"#payAccount\").val(),$(\"#payPerson\").val(),$(\"#alipayPartner\").val(),$(\"#alipayKey\").val(),$(\"#alipayAccount\").val(),$(\"#alipayType\").val(),$(\"#alipayInfo\").val() , function (result) { GetSaveResult(result); }); }); };");
            script.Append("\n");
            // The wrapped script is appended after the body end tag already written to str.
            str.Append(StringHelper.GetJavaScriptCode(script.ToString()));
            IWebStage stage = new WebStageManager();
            return stage.GetHtmlWithToolBar(Lang.Key, styles.ToString(), str.ToString());
        }
        /// <summary>
        /// 保存配置
        /// </summary>
        /// <param name="shopFristPath">shop 站点，第一级目录存储级别</param>
        /// <param name="payInfo">线下付款信息</param>
        /// <param name="payAccount">银行开户账号</param>
        /// <param name="payPerson">收款人</param>
        /// <param name="alipayPartner">支付宝合作者身份(Partner)</param>
        /// <param name="alipayKey">支付宝安全密匙(Key)</param>
        /// <param name="alipayAccount">支付宝账户(Key)</param>
        /// <param name="alipayType">支付宝网站集成类型</param>
        /// <param name="alipayInfo">支付宝支付备注信息</param>
        /// <returns></returns>
        public string Save(string shopFristPath, string payInfo, string payAccount, string payPerson, string alipayPartner, string alipayKey, string alipayAccount,
            string alipayType, string alipayInfo)
        {
            // Permission is checked before any input is parsed. On denial the result is NoRight,
            // with GetNoRightInfo's text, including its stylesheet link, as the message.
            bool edit = this.permitModel.Save();
            AjaxResult result = null;
            if (edit)
            {
                try
                {
                    var paySetting = new Any.Model.PaySetting();
                    // intTemp is reused for both integer fields. TryParse sets it to 0 on failure,
                    // so an empty or non-numeric shopFristPath or alipayType is stored as 0. For
                    // example, alipayType "abc" becomes 0, which matches no option in the form.
                    int intTemp = 0;

                    // Every save builds a record with Id 1, whatever was loaded before.
                    paySetting.Id = 1;
                    int.TryParse(shopFristPath, out intTemp);
                    paySetting.ShopFristPath = intTemp;
                    paySetting.PayInfo = payInfo;
                    paySetting.PayAccount = payAccount;
                    paySetting.PayPerson = payPerson;
                    paySetting.AlipayPartner = alipayPartner;
                    paySetting.AlipayKey = alipayKey;
                    paySetting.AlipayAccount = alipayAccount;
                    int.TryParse(alipayType, out intTemp);
                    paySetting.AlipayType = intTemp;
                    paySetting.AlipayInfo = alipayInfo;

                    var config = new ConfigBLL();
                    // A true return gives Success with Tips_2. A false return gives Failed with
                    // Tips_18, without throwing.
                    bool saveResult = config.SavePaySetting(paySetting);
                    if (saveResult)
                    {
                        result = new AjaxResult((int)OpertaionResult.Success, NodeKey.Tips_2);
                    }
                    else
                    {
                        result = new AjaxResult((int)OpertaionResult.Failed, NodeKey.Tips_18);
                    }
                }
                catch (Exception ex)
                {
                    // Logging has its own empty catch. A failure while formatting or writing the
                    // log still lets the Failed result with Tips_19 be returned.
                    try
                    {
                        string msg = string.Empty;
                        // The inner exception's message is used when present and non-empty. Either
                        // message is looked up as a language key through GetNodeName, which yields
                        // an empty string when no node matches.
                        if (ex.InnerException != null && !string.IsNullOrEmpty(ex.InnerException.Message))
                        {
                            msg = string.Format(NodeKey.Tips_1, this.GetNodeName(ex.InnerException.Message));
                        }
                        else
                        {
                            msg = string.Format(NodeKey.Tips_1, this.GetNodeName(ex.Message));
                        }
                        ILog log = new LogManager();
                        log.Append(msg, LogLevel.Error);
                    }
                    catch
                    {
                    }
                    result = new AjaxResult((int)OpertaionResult.Failed, NodeKey.Tips_19);
                }
            }
            else
            {
                result = new AjaxResult((int)OpertaionResult.NoRight, this.GetNoRightInfo());
            }
            // Every branch has set result by now. The returned JSON string is what GetSaveResult
            // parses in the browser.
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
        }

        /// <summary>
        /// 获取没有权限的提示信息
        /// </summary>
        /// <returns></returns>
        private string GetNoRightInfo()
        {
            // Both branches prepend the same stylesheet link. Only the message differs: Tips_25
            // when nobody is logged in, and Tips_15 when logged in without the right.
            string pluginPath = IOHelper.GetRelativeRootPath(PathResource);
            IUser model = new UserManager();
            bool isLogin = model.IsLogin(null);
            if (!isLogin)
            {//没有登录
                return StringHelper.GetCssQuoteCode(string.Format("<link href=\"{0}Style.css\" type=\"text/css\" rel=\"Stylesheet\" />", pluginPath)) + NodeKey.Tips_25;
            }
            else
            {//无操作权限
                return StringHelper.GetCssQuoteCode(string.Format("<link href=\"{0}Style.css\" type=\"text/css\" rel=\"Stylesheet\" />", pluginPath)) + NodeKey.Tips_15;
            }
        }
        /// <summary>
        /// 输出一行设置条目，6 个参数
        /// </summary>
        /// <param name="paramsType">设置条目类型</param>
        /// <param name="title">标题</param>
        /// <param name="tagName">标签内容</param>
        /// <param name="value1">值 1</param>
        /// <param name="labW">标题的宽度</param>
        /// <param name="conW">内容的宽度</param>
        /// <param name="colorB">是否显示隔行换色的底色</param>
        /// <returns></returns>
        private string WriteLine(ParamsType paramsType, string title, string tagName, string value1, int labW, int conW, bool colorB)
        {
            // Fills value2 with an empty string and srcConst with null. A DropList row needs a
            // non-null srcConst because it iterates it, so this overload does not fit that type.
            return WriteLine(paramsType, title, tagName, value1, string.Empty, labW, conW, colorB, null);
        }
        /// <summary>
        /// 输出一行设置条目，7 个参数
        /// </summary>
        /// <param name="paramsType">设置条目类型</param>
        /// <param name="title">标题</param>
        /// <param name="tagName">标签内容</param>
        /// <param name="value1">值 1</param>
        /// <param name="value2">值 2</param>
        /// <param name="labW">标题的宽度</param>
        /// <param name="conW">内容的宽度</param>
        /// <param name="colorB">是否显示隔行换色的底色</param>
        /// <returns></returns>
        private string WriteLine(ParamsType paramsType, string title, string tagName, string value1, string value2, int labW, int conW, bool colorB)
        {
            // Passes a null srcConst, so this overload also does not fit DropList rows.
            return WriteLine(paramsType, title, tagName, value1, value2, labW, conW, colorB, null);
        }
        /// <summary>
        /// 输出一行设置条目，9 个参数
        /// </summary>
        /// <param name="paramsType">设置条目类型</param>
        /// <param name="title">标题</param>
        /// <param name="tagName">标签内容</param>
        /// <param name="value1">值 1</param>
        /// <param name="labW">标题的宽度</param>
        /// <param name="conW">内容的宽度</param>
        /// <param name="colorB">是否显示隔行换色的底色</param>
        /// <param name="srcConst">下拉框数据</param>
        /// <returns></returns>
        private string WriteLine(ParamsType paramsType, string title, string tagName, string value1, int labW, int conW, bool colorB, List<string[]> srcConst)
        {
            // This is the overload the DropList and Title calls in GetOrderSetting use. value2 is
            // always empty here.
            return WriteLine(paramsType, title, tagName, value1, string.Empty, labW, conW, colorB, srcConst);
        }
        /// <summary>
        /// 输出一行设置条目，10 个参数
        /// </summary>
        /// <param name="paramsType">设置条目类型</param>
        /// <param name="title">标题</param>
        /// <param name="tagName">标签内容</param>
        /// <param name="value1">值 1</param>
        /// <param name="value2">值 2</param>
        /// <param name="labW">标题的宽度</param>
        /// <param name="conW">内容的宽度</param>
        /// <param name="colorB">是否显示隔行换色的底色</param>
        /// <param name="srcConst">下拉框数据</param>
        /// <returns></returns>
        private string WriteLine(ParamsType paramsType, string title, string tagName, string value1, string value2, int labW, int conW, bool colorB, List<string[]> srcConst)
        {
            // Each branch writes one table row for its ParamsType. A type that no branch handles
            // yields an empty string.
            StringBuilder str = new StringBuilder();
            // colorB true adds nothing. colorB false inserts WEBCODE_STYLE_R1 into the control's
            // attribute list for row striping.
            string classAdd = colorB ? string.Empty : WebTag.WEBCODE_STYLE_R1;//隔行换色
            if ((paramsType == ParamsType.Normal) || (paramsType == ParamsType.Custom))
            {
                str.Append(WebTag.WEBCODE_TR_START);
                str.Append(string.Format(WebTag.WEBCODE_TD_START_BORDER1, tagName));
                // Format slots: {0} is the id taken from title, {1} is the encoded value, {3} is
                // the width from conW, and {4} is the striping class.
                str.Append(string.Format("<input class=\"textbox\" type=\"text\" value=\"{1}\" style=\"width:{3}px\" id=\"{0}\" {4}/>", title, System.Net.WebUtility.HtmlEncode(value1), labW.ToString(), conW.ToString(), classAdd));
                str.Append(WebTag.WEBCODE_TR_END);
            }
            else if (paramsType == ParamsType.TextareaRows2)
            {
                str.Append(WebTag.WEBCODE_TR_START);
                str.Append(string.Format(WebTag.WEBCODE_TD_START_BORDER1, tagName));
                str.Append(string.Format(WebTag.WEBCODE_TD_START));
                str.Append(string.Format("<textarea style=\"width:{1}px\" row=\"3\" id=\"{0}\" {2}>{3}</textarea>", title, conW.ToString(), classAdd, System.Net.WebUtility.HtmlEncode(value1), labW.ToString()));
                str.Append(WebTag.WEBCODE_TR_END);
                str.Append(WebTag.WEBCODE_TR_END);
            }
            else if (paramsType == ParamsType.Range)
            {
                string[] values;
                // value1 "10,20" fills two inputs, with ids title and title plus "2". An empty
                // value1 gives two empty inputs, and a value without a comma fills only the first.
                // Each input is labW/2-10 wide, for example 350 gives 165 px.
                if (!string.IsNullOrEmpty(value1))
                {
                    values = value1.Split(new char[] { ',' });
                }
                else
                {
                    values = new string[] { string.Empty, string.Empty };
                }
                str.Append(WebTag.WEBCODE_TR_START);
                str.Append(string.Format(WebTag.WEBCODE_TD_START_BORDER1, tagName));
                str.Append(string.Format("<input class=\"textbox\" type=\"text\" value=\"{1}\" style=\"width:{3}px\" id=\"{0}\" {5}/>{4}<input class=\"textbox\" type=\"text\" value=\"{2}\" style=\"width:{3}px\" id=\"{0}2\" {5}/>", title, System.Net.WebUtility.HtmlEncode(values[0]), (2 > values.Length) ? string.Empty : System.Net.WebUtility.HtmlEncode(values[1]), (labW / 2 - 10).ToString(), "-", classAdd));
                str.Append(WebTag.WEBCODE_TR_END);
            }
            else if (paramsType == ParamsType.DropList)
            {
                str.Append(WebTag.WEBCODE_TR_START);
                str.Append(string.Format(WebTag.WEBCODE_TD_START_BORDER1, tagName));
                str.Append(string.Format(WebTag.WEBCODE_TD_START));
                str.Append(string.Format("<select id=\"{0}\" {1}>", title, classAdd));
                foreach (string[] src in srcConst)
                {
                    if (2 == src.Length)
                    {
                        // value1 is lowercased and compared with src[0] exactly. For example, a
                        // stored value "2" selects the option whose value is "2".
                        str.Append(string.Format("<option {2} value=\"{0}\">{1}</option>", src[0], src[1], ((value1.ToLower() == src[0]) ? "selected=\"selected\"" : string.Empty)));
                    }
                }
                str.Append(WebTag.WEBCODE_SELECT_END);
                str.Append(WebTag.WEBCODE_TR_END);
                str.Append(WebTag.WEBCODE_TR_END);
            }
            else if (paramsType == ParamsType.Password)
            {
                str.Append(WebTag.WEBCODE_TR_START);
                str.Append(string.Format(WebTag.WEBCODE_TD_START_BORDER1, tagName));
                str.Append(string.Format("<input class=\"textbox\" type=\"password\" value=\"{1}\" style=\"width:{3}px\" id=\"{0}\" {4}/>", title, System.Net.WebUtility.HtmlEncode(value1), labW.ToString(), conW.ToString(), classAdd));
                str.Append(WebTag.WEBCODE_TR_END);
            }
            else if (paramsType == ParamsType.Title)
            {
                str.Append(WebTag.WEBCODE_TR_START);
                str.Append(string.Format(WebTag.WEBCODE_TD_START_TITLE));
                // tagName and value1 go into the row without HTML encoding, unlike the input
                // values, so they may carry markup.
                str.Append(string.Format("&nbsp;&nbsp;&nbsp;&nbsp;<span class=\"f16\">{0}</span>{1}", tagName, value1));
                str.Append(WebTag.WEBCODE_TR_END);
            }
            else if (paramsType == ParamsType.CheckBox)
            {
                str.Append(WebTag.WEBCODE_TR_START);
                str.Append(string.Format(WebTag.WEBCODE_TD_START_BORDER1, tagName));
                // The box is checked only when value1 is exactly "1". value2 is written as text
                // right after the box.
                str.Append(string.Format("<input type=\"checkbox\" id=\"{0}\" {1} {2}/>{3}", title, ("1" == value1) ? "checked=\"checked\"" : "", classAdd, value2));
                str.Append(WebTag.WEBCODE_TR_END);
            }
            else if (paramsType == ParamsType.SpLabel)
            {
                str.Append(WebTag.WEBCODE_TR_START);
                str.Append(string.Format(WebTag.WEBCODE_TD_START_TITLE));
                str.Append(string.Format(WebTag.WEBCODE_TD_START));
                // Like a Title row, but value1 gets its own span and an extra cell start is
                // written.
                str.Append(string.Format("&nbsp;&nbsp;&nbsp;&nbsp;<span class=\"f16\">{0}</span><span>{1}</span>", tagName, value1));
                str.Append(WebTag.WEBCODE_TR_END);
                str.Append(WebTag.WEBCODE_TR_END);
            }
            return str.ToString();
        }
        #endregion

        /* 插件相关的方法 */

        #region 插件相关的方法

        public string Name
        {
            get
            {
                // The localized name for Lang.Key, or an empty string when no language node
                // matches.
                return GetNodeName(Lang.Key);
            }
        }

        public void Update(string version) //实现接口：IPlugin 的方法
        {
        }

        /// <summary>
        /// Runs PaySetting's create statement inside a transaction committed on DBSource.Main. Any
        /// failure is logged with Tips_12 and rethrown as a new exception with the same message, so
        /// the host sees the install fail.
        /// </summary>
        public void Install()
        {
            try
            {
                IORMSession bllSession = new ORMSessionManager();
                bllSession.BeginTransaction();
                
                bllSession.ExecuteSql(new PaySetting().ToCreateString());

                bllSession.CommitTransaction(DBSource.Main);
            }
            catch (Exception ex)
            {
                string ErrorMsg = string.Format(NodeKey.Tips_12, this.GetNodeName(Lang.Key), ex.Message);
                ILog log = new LogManager();
                log.Append(ErrorMsg, LogLevel.Error);
                throw new Exception(ErrorMsg);
            }
        }

        public void Uninstall()
        {
        }

        public void SetCulture(string lang) //实现接口：ILang 的方法
        {
            new Lang(lang);
        }

        public string GetNodeName(string nodeKey)
        {
            try
            {
                var model = new Lang();
                // Finds the first language node whose Key equals nodeKey. An empty list or no
                // match returns an empty string. Any exception during the lookup is replaced by
                // one that names the key.
                var rt = model.GetList().Count == 0 ? null : model.GetList().Find(delegate(LangNode node) { return node.Key == nodeKey; });
                return null == rt ? string.Empty : rt.Name;
            }
            catch { throw new Exception(string.Format("没有节点名称，当前节点 Key 为：{0}", nodeKey)); }
        }

        public LangList GetNodeList()
        {
            var model = new Lang();
            return model.GetList();
        }

        /// <summary>
        /// Registers two rights, browse and save. Each is tied to Lang.Key, a NodeKey name and a
        /// permission path string.
        /// </summary>
        public RightsList RegRights()
        {
            RightsList source = new RightsList();
            source.Add(new Rights(Lang.Key, NodeKey.Menu_Rights_Browse, "Com_Admin.ModelResource.PermitRight.Browse"));
            source.Add(new Rights(Lang.Key, NodeKey.Menu_Rights_Save, "Com_Admin.ModelResource.PermitRight.Save"));
            return source;
        }

        #endregion

        /// <summary>
        /// Returns null, so no top-bar channel is offered.
        /// </summary>
        public ChannelList RegTopbarChannel()
        {
            return null;
        }

        /// <summary>
        /// Adds one toolbar channel, labelled by Menu_OrderSetting, that points at "/Plugins/"
        /// followed by Tag.
        /// </summary>
        public ChannelList RegToolbarChannel()
        {
            ChannelList source = new ChannelList();
            source.Add(new ChannelNode(NodeKey.Menu_OrderSetting, "/Plugins/"+OrderSettingManager.Tag, null));
            return source;
        }
    }
}
