/*
 * Renders HTML fragments for page module tags: a single text block, a list of texts, an included
 * page, a single image and an image list, plus an empty module. Each Draw method reads the tag's
 * attributes (attrDic) and the request parameters (parmDic) and returns markup. Every method
 * except DrawModEmpty returns a bracketed label in edit mode when its required attribute is
 * missing. Every method catches any exception, logs it through LogManager, and returns a
 * placeholder in edit mode or an empty string on a published page. The text methods replace
 * bracket tokens with brand and site-setting values and may pass the text to BuildPageLink, whose
 * failures are labeled using the shared static catalog site list filled by the constructor. Page
 * inclusion reads a file, replaces each cms-datagrid div with ExcuteModule output, and carries the
 * chain of included paths so a page cannot include itself.
 */
using System;
using System.Text;
using System.IO;
using System.Web;
using System.Collections.Generic;
using Any;
using Any.Engine;
using Any.Helper;
using Any.Model;
using Any.IO;
using Any.Cache;

namespace Mod_Common
{
    public partial class CommonManager : ILang, IMod, IPlugin, IDisposable
    {
        static List<CatalogSite> catalogSites;
        /// <summary>
        /// Each CommonManager gets its own string-to-string cache instance, unlike the static
        /// catalog list, which all instances share.
        /// </summary>
        IDynaCache<string, string> dynaCache = new DynaCacheManager<string, string>();

        public CommonManager()
        {
            // The catalog site list is static, so every instance shares what this loads, and the
            // menu-link error text reports it as lost when it is null or empty. At the first start,
            // which makes every plugin while the registry is still empty, the catalog plugin is not
            // found, so the list stays null and the plugin is still made.
            try { LoadCatalogSites(); } catch { }
        }

        #region ILang 成员
        /// <summary>
        /// Returns an empty string for every call; none of its parameters are read.
        /// </summary>
        public string DrawModEmpty(bool isEdit, bool isSetting, string pageName, string pagePath, string width, string height, string name, string title, string skin,
            Dictionary<string, string> attrDic, Dictionary<string, string> parmDic)
        {
            string exString; ILog log;
            try
            {
                return string.Empty;
            }
            catch (Exception ex)
            {
                exString = string.Format("【内置模型没有预料之外的错误】({0})", ex.Message);
                log = new LogManager();
                log.Append(exString, LogLevel.Exception);
                // Edit mode gets a visible marker, while a published page gets nothing, so a
                // failure leaves no text on the live page.
                return isEdit ? "【内置模型没有预料之外的错误】" : string.Empty;
            }
        }

        /// <summary>
        /// <para>IsEdit 时返回底纹 Default 时返回空串.</para>
        /// <para>name 为唯一标识符. title 为显示名, 不应做唯一依据, 且可能为空串.</para>
        /// <para>attrDic 是标签的属性, key 是属性名, value 是属性值.</para>
        /// <para>parmDic 是页面请求的参数, key 是属性名, value 是属性值.</para>
        /// </summary>
        public string DrawModText(bool isEdit, bool isSetting, string pageName, string pagePath, string width, string height, string name, string title, string skin, Dictionary<string, string> attrDic, Dictionary<string, string> parmDic)
        {
            StringBuilder returnBuilder = new StringBuilder();
            string exString, content, link, target, op, warn; ILog log;
            try
            {
                GlobalContext context = new GlobalContext();
                // The "content" attribute is required. Without it, edit mode shows the module's
                // bracketed name from GetNodeName and a published page gets an empty string. A
                // null attrDic throws here and ends in the outer catch, which logs it.
                if (attrDic.Count == 0 || !attrDic.ContainsKey("content")/*没有content*/)
                {
                    returnBuilder.Append(isEdit ? string.Format("【{0}】", GetNodeName("文本(单)")) : string.Empty);
                    return returnBuilder.ToString();
                }
                /*初始化属性*/
                skin = GetValueOrEmpty(attrDic, "skin");
                // The skin argument was just overwritten by the tag's own skin attribute, so the
                // caller's skin value plays no part in the output.
                content = GetValueOrEmpty(attrDic, "content");
                link = GetValueOrEmpty(attrDic, "link");
                target = GetValueOrEmpty(attrDic, "target");
                op = GetValueOrEmpty(attrDic, "op");
                // An empty target becomes "_blank". Later, only the exact values "true" and
                // "false" change the wrapping, so "_blank" or any other value leaves the content
                // as built.
                target = ValueOrDefault(target, "_blank");
                /*拆分成链接*/
                string[] links = null;
                string urlValue = string.Empty; string captionValue = string.Empty; string attrValue = string.Empty;
                // The skin value is split into pipe fields. Only the first two are used, as href
                // and target; links holds the anchor's opening and closing tags (none without href).
                SplitPipeFields(isEdit, skin, ref urlValue, ref captionValue, ref attrValue);
                // BuildHrefParts yields an opening and a closing part. These are placed around the
                // content after the token and edit-mode passes, so both elements must exist.
                links = BuildHrefParts(urlValue, captionValue, string.Empty, string.Empty);
                // With op empty, warn becomes "false", which turns token substitution on. Any
                // other op value, such as "true", leaves every bracket token in the content as
                // written.
                warn = string.IsNullOrEmpty(op) ? "false" : op;
                /*初始化属性*/
                string disop = GetValueOrEmpty(parmDic, "disop");
                // disop comes from the request, not from the tag. After normalizing, a value of
                // "false" becomes empty, so only some other value reaches BuildPageLink.
                disop = NormalizeKey(disop, true);
                disop = "false" == disop ? string.Empty : disop;
                // Substitution runs in three stages: brand tokens, company settings, then the page
                // link. Each stage rethrows with a label that names it, so the logged message
                // shows which stage failed.
                if ("false" == warn)
                {
                    try
                    {
                        //网址占位符
                        if (-1 != content.IndexOf("[MyWeb]"))
                        {
                            // A brand context is created only when its token is present, so text
                            // without brand tokens never touches it.
                            Any.Brand.Context context2 = new Any.Brand.Context();
                            content = content.Replace("[MyWeb]", context2.SoftAgentMainSite);
                        }
                        //商标占位符
                        if (-1 != content.IndexOf("[MyBrand]"))
                        {
                            Any.Brand.Context context2 = new Any.Brand.Context();
                            content = content.Replace("[MyBrand]", string.Format("<a href=\"{0}\">&copy;{1}</a>", context2.SoftAgentMainSite, context2.SoftName));
                        }
                        //年份占位符
                        if (-1 != content.IndexOf("[MyDt--Y]"))//年份
                        {
                            // The year and month tokens become the literal letters Y and M.
                            // string.Format with no format items returns its input unchanged, so
                            // "[MyDt--Y]" turns into "Y".
                            content = content.Replace("[MyDt--Y]", string.Format("Y"));
                        }
                        //月份占位符
                        if (-1 != content.IndexOf("[MyDt--M]"))//月份
                        {
                            content = content.Replace("[MyDt--M]", string.Format("M"));
                        }
                        //域名占位符
                        if (-1 != content.IndexOf("[MyDomain]"))//域名
                        {
                            // The inner string.Format only turns SysDomain into text, so
                            // "[MyDomain]" becomes the domain string as the global context reports
                            // it.
                            content = content.Replace("[MyDomain]", string.Format(string.Format("{0}", context.SysDomain)));
                        }
                    }
                    catch (Exception ex)
                    {
                        // Only the message is kept in the new exception. The outer catch logs that
                        // message text with the stage label in front.
                        exString = string.Format("【品牌替换：{0}】", ex.Message);
                        throw new Exception(exString);
                    }
                    try
                    {
                        //传真
                        if (-1 != content.IndexOf("[MyFax]"))
                        {
                            // Each company field is read from context.SysSetting only when its
                            // token appears. If SysSetting is null, the first matching token
                            // throws, and the catch below reports the settings as lost.
                            content = content.Replace("[MyFax]", context.SysSetting.CompanyFax);
                        }
                        //电话
                        if (-1 != content.IndexOf("[MyTel]"))
                        {
                            content = content.Replace("[MyTel]", context.SysSetting.CompanyTel);
                        }
                        //地址
                        if (-1 != content.IndexOf("[MyAddress]"))
                        {
                            content = content.Replace("[MyAddress]", context.SysSetting.CompanyAdress);
                        }
                        //邮箱
                        if (-1 != content.IndexOf("[MyMail]"))
                        {
                            content = content.Replace("[MyMail]", context.SysSetting.CompanyEmail);
                        }
                        //抬头
                        if (-1 != content.IndexOf("[MyTitle]"))
                        {
                            content = content.Replace("[MyTitle]", context.SysSetting.CompanyTitle);
                        }
                        //热线
                        if (-1 != content.IndexOf("[MyHotline]"))
                        {
                            content = content.Replace("[MyHotline]", context.SysSetting.CompanyHotline);
                        }
                        //手机
                        if (-1 != content.IndexOf("[MyMobile]"))
                        {
                            content = content.Replace("[MyMobile]", context.SysSetting.CompanyMobile);
                        }
                        //邮编
                        if (-1 != content.IndexOf("[MyZipCode]"))
                        {
                            content = content.Replace("[MyZipCode]", context.SysSetting.CompanyZipCode);
                        }
                        //备案
                        if (-1 != content.IndexOf("[MyRecord]"))
                        {
                            content = content.Replace("[MyRecord]", context.SysSetting.CompanyRecord);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A null SysSetting inserts "丢失了" into the label; otherwise the label
                        // carries only the caught message.
                        exString = string.Format("【raldatia{0}信息设置：{1}】", null == context.SysSetting ? "丢失了" : string.Empty, ex.Message);
                        throw new Exception(exString);
                    }
                    try
                    {
                        //网址替换
                        if (((-1 != content.IndexOf("[MyUrl]") || -1 != content.IndexOf("[MyWeb]")) && (-1 != content.IndexOf("[/MyUrl]") && -1 != content.IndexOf("[/MyWeb]")))
                            ||
                          ((-1 != content.IndexOf("[MyReg]") || -1 != content.IndexOf("[MyWeb]")) && (-1 != content.IndexOf("[/MyUrl]") && -1 != content.IndexOf("[/MyWeb]"))))
                        {
                            // BuildPageLink receives the current page name, the whole content and
                            // the normalized disop value, and its result replaces the content.
                            content = BuildPageLink(pageName, content, disop, string.Empty);
                        }
                    }
                    catch (Exception ex)
                    {
                        exString = string.Format("【raldatia{0}菜单处理：{1}】", null == catalogSites || 0 == catalogSites.Count ? "丢失了" : string.Empty, ex.Message);
                        throw new Exception(exString);
                    }
                }
                // Empty content skips the edit-mode stripping, and the anchor parts are still
                // added around it below.
                if (!string.IsNullOrEmpty(content))
                {
                    if (isEdit)
                    {
                        try
                        {
                            // A block is handled only when both its lowercased opening and closing
                            // tags occur. The three patterns then cover the lower, capitalised and
                            // upper spellings, and each result of Test(...).FristClear with the
                            // marker text replaces the content in turn.
                            if (-1 != content.ToLower().IndexOf("<object") && -1 != content.ToLower().IndexOf("</object>"))
                            {
                                TextManager textManager = new TextManager();
                                content = textManager.Test(content, "<object.*?</object>").FristClear(string.Format("【{0}】", GetNodeName("首层不推荐使用通用控件"))).ToString();
                                content = textManager.Test(content, "<Object.*?</Object>").FristClear(string.Format("【{0}】", GetNodeName("首层不推荐使用通用控件"))).ToString();
                                content = textManager.Test(content, "<OBJECT.*?</OBJECT>").FristClear(string.Format("【{0}】", GetNodeName("首层不推荐使用通用控件"))).ToString();
                            }
                            // The embed check follows the same rule: both the opening and the
                            // closing tag must be present, checked in lowercase.
                            if (-1 != content.ToLower().IndexOf("<embed") && -1 != content.ToLower().IndexOf("</embed>"))
                            {
                                TextManager textManager = new TextManager();
                                content = textManager.Test(content, "<embed.*?</embed>").FristClear(string.Format("【{0}】", GetNodeName("首层不推荐使用通用控件"))).ToString();
                                content = textManager.Test(content, "<Embed.*?</Embed>").FristClear(string.Format("【{0}】", GetNodeName("首层不推荐使用通用控件"))).ToString();
                                content = textManager.Test(content, "<EMBED.*?</EMBED>").FristClear(string.Format("【{0}】", GetNodeName("首层不推荐使用通用控件"))).ToString();
                            }
                            // Script blocks get the same three-spelling treatment, and this
                            // happens only in edit mode; published output keeps them.
                            if (-1 != content.ToLower().IndexOf("<script") && -1 != content.ToLower().IndexOf("</script>"))
                            {
                                TextManager textManager = new TextManager();
                                content = textManager.Test(content, "<script.*?</script>").FristClear(string.Format("【{0}】", GetNodeName("首层不推荐使用通用控件"))).ToString();
                                content = textManager.Test(content, "<Script.*?</Script>").FristClear(string.Format("【{0}】", GetNodeName("首层不推荐使用通用控件"))).ToString();
                                content = textManager.Test(content, "<SCRIPT.*?</SCRIPT>").FristClear(string.Format("【{0}】", GetNodeName("首层不推荐使用通用控件"))).ToString();
                            }
                        }
                        catch (Exception ex)
                        {
                            exString = string.Format("【不推荐通用控件处理：{0}】", ex.Message);
                            throw new Exception(exString);
                        }
                    }
                }
                /*组合*/
                content = links[0] + content + links[1];
                /*链接*/
                if (!isEdit)
                {
                    // Target "true" wraps the result in an anchor whose href is javascript:;.
                    // Target "false" removes empty anchors written as <a href=""> and every </a>,
                    // then wraps the text in a font tag. Any other value leaves the content as is.
                    if ("true" == target)
                    {
                        content = string.Format("<a class=\"cms-link\" href=\"javascript:;\">{0}</a>", content);
                    }
                    else if ("false" == target)
                    {
                        content = string.Format("<font class=\"cms-link\">{0}</font>", content.Replace("<a href=\"\">", string.Empty).Replace("</a>", string.Empty));
                    }
                }
                else
                {
                    // Edit mode wraps the content the same way, but with the cmsEditLink class in
                    // place of cms-link.
                    if ("true" == target)
                    {
                        content = string.Format("<a class=\"cmsEditLink\" href=\"javascript:;\">{0}</a>", content);
                    }
                    else if ("false" == target)
                    {
                        content = string.Format("<font class=\"cmsEditLink\">{0}</font>", content.Replace("<a href=\"\">", string.Empty).Replace("</a>", string.Empty));
                    }
                }
                // A non-empty link attribute is written into a title div placed before the
                // content. It is inserted as given, without encoding.
                returnBuilder.Append(string.IsNullOrEmpty(link) ? content : string.Format("<div class=\"cms-module-title\">{0}</div>{1}", link, content));
                return returnBuilder.ToString();
            }
            catch (Exception ex)
            {
                // This catch also receives every labeled exception rethrown by the stages above,
                // so the log shows "【字符(" followed by the stage label.
                exString = string.Format("【字符({0})】", ex.Message);
                log = new LogManager();
                log.Append(exString, LogLevel.Exception);
                return isEdit ? "【字符(单)模式】" : string.Empty;
            }
        }

        /// <summary>
        /// <para>IsEdit 时返回底纹 Default 时返回空串.</para>
        /// <para>name 为唯一标识符. title 为显示名, 不应做唯一依据, 且可能为空串.</para>
        /// <para>attrDic 是标签的属性, key 是属性名, value 是属性值.</para>
        /// <para>parmDic 是页面请求的参数, key 是属性名, value 是属性值.</para>
        /// </summary>
        public string DrawModTexts(bool isEdit, bool isSetting, string pageName, string pagePath, string width, string height, string name, string title, string skin, Dictionary<string, string> attrDic, Dictionary<string, string> parmDic)
        {
            StringBuilder returnBuilder = new StringBuilder();
            string exString, content, link, op; ILog log;
            try
            {
                GlobalContext context = new GlobalContext();
                // The list variant needs a "contents" attribute, not "content". Without it, edit
                // mode shows the list module's name.
                if (attrDic.Count == 0 || !attrDic.ContainsKey("contents")/*没有content*/)
                {
                    returnBuilder.Append(isEdit ? string.Format("【{0}】", GetNodeName("文本(列)")) : string.Empty);
                    return returnBuilder.ToString();
                }
                /*初始化属性*/
                content = GetValueOrEmpty(attrDic, "contents");
                link = GetValueOrEmpty(attrDic, "link");
                op = GetValueOrEmpty(attrDic, "op");
                // As in the single-text method, an empty op turns token substitution on for every
                // item.
                op = string.IsNullOrEmpty(op) ? "false" : op;
                /*初始化属性*/
                string disop = GetValueOrEmpty(parmDic, "disop");
                disop = NormalizeKey(disop, true);
                disop = "false" == disop ? string.Empty : disop;
                /*拆分成数组*/
                string[] arrays1 = content.Split('|');
                string[] array = null;
                string[] links = null;
                string text = string.Empty;
                foreach (string array1 in arrays1)
                {
                    array = array1.Split(';');
                    links = BuildHrefParts(1 < array.Length ? array[1] : string.Empty, 2 < array.Length ? array[2] : string.Empty, string.Empty, string.Empty);
                    // In edit mode the anchor parts are cleared, so items show their text only.
                    if (isEdit) { links = new string[2] { string.Empty, string.Empty }; }
                    // string.Split always returns at least one element, so array[0] exists even
                    // for an empty item, which yields empty text.
                    text = null == array ? string.Empty : array[0];
                    // Each item runs through the same three substitution stages as the single-text
                    // method, and an error in any item ends the whole list in the outer catch.
                    if ("false" == op)
                    {
                        try
                        {
                            //网址占位符
                            if (-1 != text.IndexOf("[MyWeb]"))
                            {
                                Any.Brand.Context context2 = new Any.Brand.Context();
                                text = text.Replace("[MyWeb]", context2.SoftAgentMainSite);
                            }
                            //商标占位符
                            if (-1 != text.IndexOf("[MyBrand]"))
                            {
                                Any.Brand.Context context2 = new Any.Brand.Context();
                                text = text.Replace("[MyBrand]", string.Format("<a href=\"{0}\">&copy;{1}</a>", context2.SoftAgentMainSite, context2.SoftName));
                            }
                            //年份占位符
                            if (-1 != text.IndexOf("[MyDt--Y]"))//年份
                            {
                                text = text.Replace("[MyDt--Y]", string.Format("Y"));
                            }
                            //月份占位符
                            if (-1 != text.IndexOf("[MyDt--M]"))//月份
                            {
                                text = text.Replace("[MyDt--M]", string.Format("M"));
                            }
                            //域名占位符
                            if (-1 != text.IndexOf("[MyDomain]"))//域名
                            {
                                text = text.Replace("[MyDomain]", string.Format(string.Format("{0}", context.SysDomain)));
                            }
                        }
                        catch (Exception ex)
                        {
                            exString = string.Format("【品牌替换：{0}】", ex.Message);
                            throw new Exception(exString);
                        }
                        try
                        {
                            //传真
                            if (-1 != text.IndexOf("[MyFax]"))
                            {
                                text = text.Replace("[MyFax]", context.SysSetting.CompanyFax);
                            }
                            //电话
                            if (-1 != text.IndexOf("[MyTel]"))
                            {
                                text = text.Replace("[MyTel]", context.SysSetting.CompanyTel);
                            }
                            //地址
                            if (-1 != text.IndexOf("[MyAddress]"))
                            {
                                text = text.Replace("[MyAddress]", context.SysSetting.CompanyAdress);
                            }
                            //邮箱
                            if (-1 != text.IndexOf("[MyMail]"))
                            {
                                text = text.Replace("[MyMail]", context.SysSetting.CompanyEmail);
                            }
                            //抬头
                            if (-1 != text.IndexOf("[MyTitle]"))
                            {
                                text = text.Replace("[MyTitle]", context.SysSetting.CompanyTitle);
                            }
                            //热线
                            if (-1 != text.IndexOf("[MyHotline]"))
                            {
                                text = text.Replace("[MyHotline]", context.SysSetting.CompanyHotline);
                            }
                            //手机
                            if (-1 != text.IndexOf("[MyMobile]"))
                            {
                                text = text.Replace("[MyMobile]", context.SysSetting.CompanyMobile);
                            }
                            //邮编
                            if (-1 != text.IndexOf("[MyZipCode]"))
                            {
                                text = text.Replace("[MyZipCode]", context.SysSetting.CompanyZipCode);
                            }
                            //备案
                            if (-1 != text.IndexOf("[MyRecord]"))
                            {
                                text = text.Replace("[MyRecord]", context.SysSetting.CompanyRecord);
                            }
                        }
                        catch (Exception ex)
                        {
                            exString = string.Format("【raldatia{0}信息设置：{1}】", null == context.SysSetting ? "丢失了" : string.Empty, ex.Message);
                            throw new Exception(exString);
                        }
                        try
                        {
                            //网址替换
                            if (((-1 != text.IndexOf("[MyUrl]") || -1 != text.IndexOf("[MyWeb]")) && (-1 != text.IndexOf("[/MyUrl]") && -1 != text.IndexOf("[/MyWeb]")))
                                ||
                              ((-1 != text.IndexOf("[MyReg]") || -1 != text.IndexOf("[MyWeb]")) && (-1 != text.IndexOf("[/MyUrl]") && -1 != text.IndexOf("[/MyWeb]"))))
                            {
                                text = BuildPageLink(pageName, text, disop, string.Empty);
                            }
                        }
                        catch (Exception ex)
                        {
                            exString = string.Format("【raldatia{0}菜单处理：{1}】", null == catalogSites || 0 == catalogSites.Count ? "丢失了" : string.Empty, ex.Message);
                            throw new Exception(exString);
                        }
                    }
                    // URL decoding happens after substitution, so a token stored encoded, such as
                    // %5BMyTel%5D, is decoded into text but not replaced.
                    text = links[0] + UrlHelper.GetUrlDecode(text) + links[1];
                    // With a link attribute, each item becomes an li whose name is the link value.
                    // Without one, items are written bare.
                    returnBuilder.Append(string.IsNullOrEmpty(link) ? text : string.Format("<li class=\"cms-link\" name=\"{0}\">{1}</li>", link, text));
                }
                // Items are concatenated with no separator between them.
                return returnBuilder.ToString();
            }
            catch (Exception ex)
            {
                exString = string.Format("【字符({0})】", ex.Message);
                log = new LogManager();
                log.Append(exString, LogLevel.Exception);
                return isEdit ? "【字符(列)模式】" : string.Empty;
            }
        }

        /// <summary>
        /// <para>IsEdit 时返回底纹 Default 时返回空串.</para>
        /// <para>name 为唯一标识符. title 为显示名, 不应做唯一依据, 且可能为空串.</para>
        /// <para>attrDic 是标签的属性, key 是属性名, value 是属性值.</para>
        /// <para>parmDic 是页面请求的参数, key 是属性名, value 是属性值.</para>
        /// </summary>
        public string DrawModPage(bool isEdit, bool isSetting, string pageName, string pagePath, string width, string height, string name, string title, string skin, 
            Dictionary<string, string> attrDic, Dictionary<string, string> parmDic)
        {
            StringBuilder returnBuilder = new StringBuilder();
            string src, errorText;
            string objectWidth = string.Empty, objectHeight = string.Empty, scrollType = string.Empty, margin = string.Empty, stopIime = string.Empty, isScriptDisAll = string.Empty, isContain = string.Empty, extraParm1 = string.Empty, extraParm2 = string.Empty, extraParm3 = string.Empty, others;
            TextManager textManager = null;
            string entireContent;
            TempClear tempClear; StringBuilder parmBuilder; string structText;
            ILog log;
            try
            {
                // The "src" attribute names the file to include. Without it, edit mode shows the
                // include module's name.
                if (attrDic.Count == 0 || !attrDic.ContainsKey("src")/*没有src*/)
                {
                    returnBuilder.Append(isEdit ? string.Format("【{0}】", GetNodeName("页面引用")) : string.Empty);
                    return returnBuilder.ToString();
                }
                /*格式化pageName*/
                pageName = NormalizePath(pageName);
                /*防止循环调用*/
                src = attrDic["src"].ToString();
                // A src that does not map to an existing file gives the bracketed label in both
                // edit and published mode, unlike a missing attribute. An empty src would normally
                // fail this check too, before the emptiness test below.
                if (!File.Exists(IOHelper.GetAbsolutePath(src)))
                {
                    returnBuilder.Append(string.Format("【{0}】", GetNodeName("页面引用")));
                    return returnBuilder.ToString();
                }
                if (!string.IsNullOrEmpty(src))
                {
                    // This is the cycle guard. The lowercased src is looked for in the normalized
                    // page name and in the chain of included paths. For example, with pagePath
                    // "|inc/a.htm" and src "inc/a.htm", the include is skipped with a warning li.
                    // The pagePath check is case-sensitive because only src is lowercased.
                    if (-1 != pageName.IndexOf(src.ToLower()) || (!string.IsNullOrEmpty(pagePath) && -1 != pagePath.IndexOf(src.ToLower())))
                    {
                        returnBuilder.Append(string.Format("<li style='color:#FFCC66'>{0}(死循环,已忽略)</li>", src));
                        return returnBuilder.ToString();
                    }
                }
                // The chain grows by "|" plus src and is passed to ExcuteModule, so nested
                // includes see every ancestor. For example, an empty chain and "inc/a.htm" give
                // "|inc/a.htm".
                pagePath = string.Format("{0}|{1}", pagePath, src);

                /*封装属性*/
                objectWidth = string.Empty;
                objectHeight = string.Empty;
                scrollType = string.Empty;
                margin = string.Empty;
                stopIime = string.Empty;
                isScriptDisAll = string.Empty;
                isContain = string.Empty;
                extraParm1 = string.Empty;
                extraParm2 = string.Empty;
                extraParm3 = string.Empty;
                others = string.Empty;

                // One TextManager serves the header strip and every datagrid match in the loop
                // below.
                textManager = new TextManager();
                /* 截掉网页头部标签 */
                entireContent = IOHelper.GetFileText(src);
                entireContent = textManager.Test(entireContent, "<html.*?>").Frist().ToString();
                /* 处理占位标签 */
                tempClear = null;
                parmBuilder = null;
                structText = null;
                // Each pass finds the next cms-datagrid div, reads its settings, renders it
                // through ExcuteModule and puts the output in its place. The loop ends only when
                // no such div remains. Output that itself contains a cms-datagrid div is matched
                // again on a later pass.
                while (true)
                {
                    /* 获取标签片段和属性片段 */
                    tempClear = textManager.Test(entireContent, "<div class=\"cms-datagrid\".*?>(.+?)</div>");
                    // A Pos of -1 means no datagrid div is left in the content.
                    if (-1 == tempClear.Pos)
                    {
                        break;
                    }
                    tempClear.FristClear();
                    scrollType = tempClear.Second("scrollType").ToString();
                    margin = tempClear.Second("scrollMargin").ToString();
                    stopIime = tempClear.Second("scrollStopTime").ToString();
                    objectWidth = tempClear.Second("objectWidth").ToString();
                    objectHeight = tempClear.Second("objectHeight").ToString();
                    isScriptDisAll = tempClear.Second("disopAll").ToString();
                    isContain = tempClear.Second("isContain").ToString();
                    extraParm1 = tempClear.Second("extraParm1").ToString();
                    extraParm2 = tempClear.Second("extraParm2").ToString();
                    extraParm3 = tempClear.Second("extraParm3").ToString();
                    others = tempClear.Second("others").ToString();
                    // The query string is rebuilt for each div from the request parameters. Each
                    // pair adds "&key=" followed by the encoded value, so {id: "a b"} adds "&id="
                    // and the encoded "a b".
                    parmBuilder = new StringBuilder();
                    foreach (KeyValuePair<string, string> pair in parmDic)
                    {
                        parmBuilder.Append(string.Format("&{0}={1}", pair.Key, UrlHelper.GetUrlEncode(pair.Value.ToString())));
                    }
                    // Only scrollType is uppercased; every other setting is passed as it was read
                    // from the div.
                    structText = ExcuteModule(isEdit, pageName, pagePath, scrollType.ToUpper(), margin, stopIime, objectWidth, objectHeight, isScriptDisAll, isContain, extraParm1, extraParm2, extraParm3, parmBuilder.ToString(), others);
                    // A null render gives "【内容】" in edit mode and nothing on a published page.
                    // Otherwise, each literal backslash-u-backslash-r sequence in the output is
                    // replaced with "<!#UR#>" before it is put into the page.
                    entireContent = tempClear.FristClear(null == structText ? (isEdit ? "【内容】" : string.Empty) : structText.Replace(@"[\u\r]", "<!#UR#>")).ToString();
                }

                // Only edit mode turns the bracket markup into HTML: [/u] becomes </u>, [page] and
                // [/page] are dropped, and [n] and [L] with their closing forms become cms-tab
                // divs. Published output is returned as assembled.
                returnBuilder.Append(isEdit ? (entireContent.Replace("[/u]", "</u>")
                                                       .Replace("[page]", string.Empty).Replace("[/page]", string.Empty)
                                                       .Replace("[/n]", "</div>").Replace("[n]", "<div class='cms-tab'>")
                                                       .Replace("[/L]", "</div>").Replace("[L]", "<div class='cms-tab'>")) 
                                              : entireContent);
                return returnBuilder.ToString();
            }
            catch (Exception ex)
            {
                errorText = string.Format("【页面引用({0})】", ex.Message);
                log = new LogManager();
                log.Append(errorText, LogLevel.Exception);
                return isEdit ? "【页面引用模式】" : string.Empty;
            }
        }

        /// <summary>
        /// <para>IsEdit 时返回底纹 Default 时返回空串.</para>
        /// <para>name 为唯一标识符. title 为显示名, 不应做唯一依据, 且可能为空串.</para>
        /// <para>attrDic 是标签的属性, key 是属性名, value 是属性值.</para>
        /// <para>parmDic 是页面请求的参数, key 是属性名, value 是属性值.</para>
        /// </summary>
        public string DrawModImage(bool isEdit, bool isSetting, string pageName, string pagePath, string width, string height, string name, string title, string skin, 
            Dictionary<string, string> attrDic, Dictionary<string, string> parmDic)
        {
            StringBuilder returnBuilder = new StringBuilder();
            string errorString; ILog log;
            string content, backTo, imgSecurity, metaSecurity, onloadName;
            GlobalContext context;
            try
            {
                // A single image also requires "contents", which here is the path of the image
                // file.
                if (attrDic.Count == 0 || !attrDic.ContainsKey("contents")/*没有contents*/)
                {
                    returnBuilder.Append(isEdit ? string.Format("【{0}】", GetNodeName("图片")) : string.Empty);
                    return returnBuilder.ToString();
                }
                context = new GlobalContext();

                onloadName = GetValueOrEmpty(attrDic, "onload");
                content = GetValueOrEmpty(attrDic, "contents");
                string objectString = GetValueOrEmpty(attrDic, "attribute");
                backTo = GetValueOrEmpty(attrDic, "target");
                imgSecurity = GetValueOrEmpty(attrDic, "objectSecurity");
                metaSecurity = GetValueOrEmpty(attrDic, "keywordSecurity");
                // target is used as backTo, which defaults to "false" when empty, and it is only
                // passed to CompressImage.
                backTo = ValueOrDefault(backTo, "false");
                // The keyword text is encoded and cleaned before it is placed inside the quoted
                // JavaScript strings of the emitted script.
                metaSecurity = UrlHelper.GetUrlSpecialReplace(UrlHelper.GetUrlEncode(metaSecurity));

                // The image must exist as a file, and this message appears in both modes.
                if (!File.Exists(IOHelper.GetAbsolutePath(content)))
                {
                    returnBuilder.Append("【图片不是文件，无法查看图片属性】");
                    return returnBuilder.ToString();
                }
                // The size defaults to 200 by 100. ParsePageArgs may replace these values, fill
                // the markup strings, and report whether a width or height was given.
                int objectWidth = 200; int objectHeight = 100; bool hasWidth = false; bool hasHeight = false;
                string widthMarkup = string.Empty; string heightMarkup = string.Empty;
                // The extension is normalized to a single leading dot, so "jpg" and ".jpg" both
                // become ".jpg". Only jpg, png, gif and bmp pass, in any case; ".jpeg" is
                // rejected.
                string ext = "." + IOHelper.GetFileExtName(content).TrimStart('.');
                if (ext.ToLower() != ".jpg" && ext.ToLower() != ".png" && ext.ToLower() != ".gif" && ext.ToLower() != ".bmp")
                {
                    returnBuilder.Append(GetNodeName("请设置图像格式。"));
                    return returnBuilder.ToString();
                }
                ParsePageArgs(objectString, ref objectWidth, ref objectHeight, ref widthMarkup, ref heightMarkup, ref hasWidth, ref hasHeight, width, height);
                string[] links = null;
                string urlValue = string.Empty, captionValue = string.Empty, attrValue = string.Empty;
                // The security string is split into URL, caption and attribute fields, and the
                // attribute field becomes the img alt text.
                SplitPipeFields(isEdit, imgSecurity, ref urlValue, ref captionValue, ref attrValue);
                // A URL that starts with the literal characters backslash-u-backslash-n is sent
                // through the site's relative URL: the marker is removed, the rest is encoded into
                // the forward parameter, and the link opens in a new window. For example, a URL of
                // that marker followed by "abc" gives "?forward=abc".
                if (urlValue.IndexOf(@"\u\n") == 0)
                {
                    urlValue = urlValue.Replace(@"\u\n", "");
                    urlValue = UrlHelper.GetUrlEncode(urlValue);
                    links = new string[2] { string.Format("<a runat=\"server\" href=\"{0}?forward={1}\" target=\"_blank\">", context.SysRelativeUrl, urlValue), "</a>" };
                }
                else
                {
                    links = BuildHrefParts(urlValue, captionValue, string.Empty, string.Empty);
                }
                // prevSuspend stays empty in this method, so the title of every image emitted here
                // is empty.
                string prevSuspend = string.Empty;
                // A random string is appended to the image URL as its query, so each render requests
                // a distinct address of the same file.
                string nonceToken = StringHelper.GetRandomDoubleString();
                // On a published page with keyword text, a script is written before the image. It
                // defines a function named from the size markup, such as cms_extend200100 for 200
                // and 100. It sets title and alt on every page image whose name does not start
                // with "cms" and whose src contains imgtemp/cms_ or img/cms_.
                if (!isEdit && !string.IsNullOrEmpty(metaSecurity))
                {
                    returnBuilder.Append("<script language=\"javascript\">");
                    returnBuilder.Append("function cms_extend" + widthMarkup + heightMarkup + "(i){");
                    returnBuilder.Append("return '" + metaSecurity + "';");
                    returnBuilder.Append("}");
                    returnBuilder.Append("var i=0;");
                    returnBuilder.Append("for(i=0;i<document.images.length;i++){if (document.images[i].name.toLowerCase().indexOf(\"cms\")!=0 && (document.images[i].src.toLowerCase().indexOf(\"imgtemp/cms_\")>-1 || document.images[i].src.toLowerCase().indexOf(\"img/cms_\")>-1)){obj=document.images[i];obj.title='"
                        + metaSecurity + "';obj.alt=cms_extend" + widthMarkup + heightMarkup + "(1);}}");
                    returnBuilder.Append("</script>");
                    returnBuilder.Append("</li>");
                }
                returnBuilder.Append(links[0]);
                // Content containing the [MyModTree] token is used directly as the src, with no
                // compression step and no random query.
                if (-1 != content.IndexOf(@"[MyModTree]") && null != links)
                {
                    returnBuilder.Append(string.Format("<img style=\"BORDER-RIGHT: 0px solid; BORDER-TOP: 0px solid; BORDER-LEFT: 0px solid; BORDER-BOTTOM: 0px solid\" border=\"0\" src=\"{0}\" width=\"{1}\" height=\"{2}\" title=\"{3}\" alt=\"{4}\" />", content, widthMarkup, heightMarkup, prevSuspend, attrValue));
                }
                else
                {
                    // CompressImage starts from the temp image path and receives backTo, the
                    // source file, the target size and isSetting. The path it leaves in
                    // imageRelativePath is turned into a URL for the src.
                    string imageRelativePath = context.SysImgTempRelPath;
                    CompressImage(backTo, content, objectWidth, objectHeight, isSetting, ref imageRelativePath);
                    // The onload call to the function named by the onload attribute is added only
                    // in edit mode and only when neither a width nor a height was given.
                    returnBuilder.Append(string.Format("<img style=\"BORDER-RIGHT: 0px solid; BORDER-TOP: 0px solid; BORDER-LEFT: 0px solid; BORDER-BOTTOM: 0px solid\" border=\"0\" src=\"{0}?{1}\" width=\"{2}\" height=\"{3}\" title=\"{4}\" alt=\"{5}\" {6} />",
                        IOHelper.GetUrlPath(imageRelativePath), nonceToken, widthMarkup, heightMarkup, prevSuspend, attrValue, (isEdit && !hasWidth && !hasHeight) ? "onload=\"" + onloadName + "(this);\"" : string.Empty));
                }
                returnBuilder.Append(links[1]);
                return returnBuilder.ToString();
            }
            catch (Exception ex)
            {
                errorString = string.Format("【图片({0})】", ex.Message);
                log = new LogManager();
                log.Append(errorString, LogLevel.Exception);
                return isEdit ? "【图片模式】" : string.Empty;
            }
        }

        /// <summary>
        /// <para>IsEdit 时返回底纹 Default 时返回空串.</para>
        /// <para>name 为唯一标识符. title 为显示名, 不应做唯一依据, 且可能为空串.</para>
        /// <para>attrDic 是标签的属性, key 是属性名, value 是属性值.</para>
        /// <para>parmDic 是页面请求的参数, key 是属性名, value 是属性值.</para>
        /// </summary>
        public string DrawModImages(bool isEdit, bool isSetting, string pageName, string pagePath, string width, string height, string name, string title, string skin, Dictionary<string, string> attrDic, Dictionary<string, string> parmDic)
        {
            StringBuilder returnBuilder = new StringBuilder();
            string errorString; ILog log;
            try
            {
                if (attrDic.Count == 0 || !attrDic.ContainsKey("contents")/*没有contents*/)
                {
                    returnBuilder.Append(isEdit ? string.Format("【{0}】", GetNodeName("图像(多)")) : string.Empty);
                    return returnBuilder.ToString();
                }
                /*初始化属性*/
                string contents = GetValueOrEmpty(attrDic, "contents");
                string target = GetValueOrEmpty(attrDic, "target");
                string[] array = null;
                string[] links = null;
                /*拆分成数组(title,src,link)*/
                string[] texts = new string[5] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
                GlobalContext context = new GlobalContext();
                foreach (string array1 in contents.Split('|'))
                {
                    array = array1.Split(';');
                    texts[0] = array.Length > 0 ? array[0] : string.Empty;
                    texts[1] = array.Length > 1 ? array[1] : string.Empty;
                    texts[2] = array.Length > 2 ? array[2] : string.Empty;
                    texts[3] = array.Length > 3 ? array[3] : string.Empty;
                    texts[4] = array.Length > 4 ? array[4] : string.Empty;
                    links = null;
                    // A link that starts with the literal backslash-u-backslash-n marker goes
                    // through the forward URL, as in the single-image method. Other links are
                    // corrected by GetUrlCorrect and then built with field 3 as the target.
                    if (texts[2].IndexOf(@"\u\n") == 0)
                    {
                        texts[2] = texts[2].Replace(@"\u\n", "");
                        texts[2] = UrlHelper.GetUrlEncode(texts[2]);
                        links = new string[2] { string.Format("<a runat=\"server\" href=\"{0}?forward={1}\" target=\"_blank\">", context.SysRelativeUrl, texts[2]), "</a>" };
                    }
                    else
                    {
                        texts[2]= UrlHelper.GetUrlCorrect(texts[2]);
                        links = BuildHrefParts(texts[2], texts[3], string.Empty, string.Empty);
                    }
                    // Edit mode drops the anchors so the images are not clickable in the editor.
                    if (isEdit) { links = new string[2] { string.Empty, string.Empty }; }
                    // The tag's target attribute becomes the li title text. When it is empty, the
                    // li gets the cms-link class instead.
                    returnBuilder.Append(string.Format("<li {0}>", string.IsNullOrEmpty(target) ? "class='cms-link'" : "title=\"" + target + "\""));
                    returnBuilder.Append(links[0]);
                    returnBuilder.Append(string.Format("<img style=\"BORDER-RIGHT: 0px solid; BORDER-TOP: 0px solid; BORDER-LEFT: 0px solid; BORDER-BOTTOM: 0px solid\" border=\"0\" src=\"{0}\"{1}{2} />",
                        /* URL 处理方式 */
                        UrlHelper.GetUrlEncode(texts[0]).Replace("%3a", ":").Replace("%2f", "/").Replace("%2e", ".").Replace("%40", "@").Replace("%26", "&"),
                        string.IsNullOrEmpty(texts[4]) ? string.Empty : " width=\"" + texts[4] + "\"",
                        string.IsNullOrEmpty(texts[1]) ? string.Empty : " height=\""
                            + UrlHelper.GetUrlEncode(texts[1]).Replace("%3a", ":").Replace("%2f", "/").Replace("%2e", ".").Replace("%40", "@").Replace("%26", "&")
                            + "\" alt=\""
                            + UrlHelper.GetUrlEncode(texts[0]).Replace("%3a", ":").Replace("%2f", "/").Replace("%2e", ".").Replace("%40", "@").Replace("%26", "&")
                            + "\""));
                    returnBuilder.Append(links[1]);
                    returnBuilder.Append("</li>");
                }
                // The li items are concatenated in input order with no separator.
                return returnBuilder.ToString();
            }
            catch (Exception ex)
            {
                // A failure in any item discards all items built so far; edit mode gets the
                // placeholder instead.
                errorString = string.Format("【多图({0})】", ex.Message);
                log = new LogManager();
                log.Append(errorString, LogLevel.Exception);
                return isEdit ? "【多图模式】" : string.Empty;
            }
        }
        #endregion
    }
}
