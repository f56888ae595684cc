/*
 * Turns a template string into breadcrumb-style catalog path text, loads plugin modules, and
 * routes a module render request to its drawing method. BuildPageLink first fills the shared
 * catalogSites list through LoadCatalogSites. It then isolates one regex match from the template
 * and keeps replacing the language placeholder with text from BuildCatalogPath, which climbs the
 * parent chain recursively. Finally it can keep only the last few path segments. LoadAllMods
 * registers modules from CMOD plugins only while ModuleManager holds none, and Excute reduces
 * pageName to a bare file name before switching on modID.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Any;
using Any.Model;
using Any.Container;
using Any.Brands;
using Any.Helper;
using Any.Datalayer.Services;
using Any.Datalayer;
using Any.Datalayer.Logical;
using Any.Core;
using Any.Helper.AppHelpers;
using Any.IO;
using Any.Extensions;
using Any.RevMod;
using Any.Log4;
using System.Reflection;
using Any.Engine;

/// <summary>
///CommonManager 的摘要说明
/// <para>公共组件管理器</para>
/// </summary>
namespace Mod_Common
{
    /// <summary>
    /// 公共组件管理器
    /// </summary>
    public partial class CommonManager : Any.Engine.ILang, Any.Engine.IMod, IPlugin, IDisposable
    {
        #region serialize
        /// <summary>
        /// Returns startText + processed match + endText through
        /// ResourceHelper.MOLD_SERIALLEFT_MID_SERIALRIGHT. Any failure is rethrown as a new
        /// Exception that carries only the inputs and the inner message.
        /// </summary>
        private string BuildPageLink(string pageName, string mold, string wrapName, string activeName)
        {
            string sReturn = string.Empty;

            try
            {
                // Drops the query string, so "list.aspx?catalog=3" becomes "list.aspx". Without
                // this, the query would end up inside the links built by BuildCatalogPath.
                pageName = string.IsNullOrEmpty(pageName) ? string.Empty : pageName.Split('?')[0];

                mold = string.IsNullOrEmpty(mold) ? string.Empty : mold;
                // wrapName falls back to activeName. When both are empty, the loop below takes the
                // catalog id or name from the matched template text instead.
                wrapName = string.IsNullOrEmpty(wrapName) ? activeName : wrapName;

                // Must run before the loop, because BuildCatalogPath searches catalogSites and
                // would fail on a null list.
                LoadCatalogSites();

                #region  判断mold中是否有{Lang},若有则判断{Lang}后是否有数字
                // isLangMold accepts either placeholder form. isSmall is set only by the form
                // built with Null.NullString, and it later makes BuildCatalogPath produce link
                // wrappers.
                bool isLangMold = -1 != mold.IndexOf(LangMold.Serialize()) || -1 != mold.IndexOf(LangMold.Serialize(Null.NullString));
                bool isSmall = -1 != mold.IndexOf(LangMold.Serialize(Null.NullString));

                string sLevel = string.Empty;
                string sLen = string.Empty;
                // 8 is the "do not trim" default that is checked again before the trimming step.
                int len = 8;
                if (isLangMold)
                {
                    try
                    {
                        // 1{Lang:2}  {Lang}  ;

                        int nIndex = mold.IndexOf(LangMold.Serialize());
                        if (-1 == nIndex)
                        {
                            nIndex = mold.IndexOf(LangMold.Serialize(Null.NullString));
                        }
                        // sLen is the text from five characters past the placeholder start up to
                        // the first NameHelper.CHAR_GT. If int.TryParse fails, len becomes 0,
                        // which also turns trimming off. If Substring throws, for example because
                        // CHAR_GT appears before the placeholder, the catch restores 8.
                        sLen = (-1 != mold.IndexOf(NameHelper.CHAR_GT)) ? mold.Substring((nIndex + 5), (mold.IndexOf(NameHelper.CHAR_GT) - (nIndex + 5))) : NameHelper.NullString;
                        int.TryParse(sLen, out len);
                    }
                    catch
                    {
                        len = 8;
                    }
                }
                if (string.IsNullOrEmpty(wrapName))
                {
                    // With no wrap name, one fewer level is kept: 3 becomes 2, and 0 stays 0.
                    len = (0 < len) ? len - 1 : len;
                }
                #endregion

                #region regex out from last  <smtag idx="0" />

                TextManager tm = new TextManager();
                // Only the text returned by Frist() for the RegexHelper.RegexOuts test is
                // processed. Everything around it in mold is set aside and put back unchanged at
                // the end.
                string sRegex = tm.Test(mold, RegexHelper.RegexOuts, 2).Frist().ToString();

                int startIndex = mold.IndexOf(sRegex);
                int endIndex = startIndex + sRegex.Length;
                string startText = string.Empty;
                string endText = string.Empty;

                // A match at index 0 leaves no prefix, and -1 means it was not found. For
                // "ab<X>cd" with match "<X>", startIndex 2 gives startText "ab", endIndex 5 gives
                // endText "cd".
                if (-1 != startIndex && 0 != startIndex)
                {
                    startText = mold.Substring(0, startIndex);
                }
                if (-1 != endIndex && 0 != endIndex)
                {
                    endText = mold.Substring(endIndex, (mold.Length - endIndex));
                }

                // From here on, mold holds only the matched part.
                mold = sRegex;
                #endregion

                // nNum becomes pageLevel in BuildCatalogPath. It is decremented per parent step,
                // and at value 1 the link is built without a catalog query.
                int nNum = len;

                // The loop checks only the first placeholder form. Each pass must remove it
                // through the Frist(...) replacement, otherwise the loop keeps running.
                while (-1 != mold.IndexOf(LangMold.Serialize()))
                {
                    isLangMold = -1 != mold.IndexOf(LangMold.Serialize()) || -1 != mold.IndexOf(LangMold.Serialize(Null.NullString));
                    // No usable wrap name, so the catalog id or name has to be read out of the
                    // matched text itself.
                    if (string.IsNullOrEmpty(wrapName) || NameHelper.NullWarp == wrapName)
                    {
                        sLevel = tm.Test(mold, RegexHelper.RegexOuts, 2).Frist().ToString();
                        // Removes the placeholder together with its length digits, so only the
                        // catalog reference and punctuation remain.
                        sLevel = string.IsNullOrEmpty(sLevel) ? string.Empty : ((
                            sLevel.Replace(LangMold.Serialize() + sLen, string.Empty).Replace(LangMold.Serialize(Null.NullString) + sLen, string.Empty)));
                        // Strips spaces, '>', quotes and braces, so that what remains can be
                        // parsed as an Id or matched against a Name.
                        sLevel = string.IsNullOrEmpty(sLevel) ? string.Empty : sLevel.Replace(" ", string.Empty).Replace(">", string.Empty).Replace("'", string.Empty).Replace("\"", string.Empty).Replace("{", string.Empty).Replace("}", string.Empty).Trim();

                        // When no placeholder is present, the cleaned sLevel text is inserted as
                        // is, without any catalog lookup.
                        mold = isLangMold ? ((tm.Test(mold, RegexHelper.RegexOuts, 2).Frist(BuildCatalogPath(catalogSites, sLevel, true, null, pageName, isSmall, nNum)).ToString())) : tm.Test(mold, RegexHelper.RegexOuts, 2).Frist(sLevel).ToString();
                    }
                    else
                    {
                        // With isMenu false, BuildCatalogPath returns just the display name with
                        // no parent chain. With isMenu true it returns the full chain from the
                        // root.
                        mold = (isLangMold ? (tm.Test(mold, RegexHelper.RegexOuts, 2).Frist(BuildCatalogPath(catalogSites, wrapName, true, null, pageName, isSmall, nNum)).ToString()) : (tm.Test(mold, RegexHelper.RegexOuts, 2).Frist(BuildCatalogPath(catalogSites, wrapName, false, null, pageName, isSmall, nNum)).ToString()));
                    }
                }

                // Trimming applies only when a length was really given: len not the default 8 and
                // not 0.
                if ((!string.IsNullOrEmpty(mold) && 8 != len) && 0 != len)
                {
                    // The replacements run in sequence, so both SmlFormat and LgFormat end up as
                    // GtFormat, and LfFormat becomes LfFormat2 before splitting on '>'. After the
                    // reverse replacement, both original forms come back as LgFormat.
                    mold = mold.Replace(NameHelper.SmlFormat, NameHelper.LgFormat).Replace(NameHelper.LgFormat, NameHelper.GtFormat).Replace(NameHelper.LfFormat, NameHelper.LfFormat2);

                    string[] arrLv = mold.Split('>');
                    mold = string.Empty;
                    int nSum = 0;
                    // Walks from the last segment backwards and keeps at most len pieces, rejoined
                    // with NameHelper.CHAR_GT. Segments A, B, C, D with len 2 give "C" + CHAR_GT +
                    // "D".
                    for (int i = arrLv.Length - 1; i >= 0; i--)
                    {
                        if (nSum == len)
                        {
                            break;
                        }
                        mold = (string.IsNullOrEmpty(mold)) ? (arrLv[i].Trim()) : (arrLv[i].Trim() + NameHelper.CHAR_GT + mold);
                        nSum++;
                    }

                    mold = mold.Replace(NameHelper.GtFormat, NameHelper.LgFormat).Replace(NameHelper.LfFormat2, NameHelper.LfFormat);
                }
                sReturn = string.Format(ResourceHelper.MOLD_SERIALLEFT_MID_SERIALRIGHT, startText, mold, endText);
            }
            catch (Exception ex)
            {
                // mold here is the partly processed value, not the template that was passed in.
                throw new Exception(string.Format("Serialize(string pageName, string mold, string wrapName, string activeName) has wrong ==>pageName:{0},mold:{1},wrapName:{2},ex.Message{3}", pageName, mold, wrapName, ex.Message));
            }

            return sReturn;
        }
        /// <summary>
        /// Returns empty for a null dictionary or a missing key. A null key still throws from
        /// ContainsKey.
        /// </summary>
        private string GetValueOrEmpty(Dictionary<string, string> dic, string key)
        {
            if (dic == null)
            {
                return string.Empty;
            }

            if (!dic.ContainsKey(key))
            {
                return string.Empty;
            }

            return dic[key];
        }
        /// <summary>
        /// Builds the path for one catalog by recursing through ParentId until it reaches a catalog
        /// whose ParentId is 0. The root comes first, and each level is joined with
        /// NameHelper.CHAR_GT.
        /// </summary>
        private string BuildCatalogPath(List<CatalogSite> catalogList, string catalogIDOrName, bool isMenu, string activeName, string pageName, bool isSmall, int pageLevel)
        {
            try
            {
                if (string.IsNullOrEmpty(catalogIDOrName))
                {
                    return ResourceHelper.MOLD_UNDEFINEDLANG;
                }

                int iTmp = 0;
                // Text that is not numeric, or is "0", leaves iTmp at 0 and the lookup goes by
                // Name. A purely numeric name is therefore always treated as an Id.
                int.TryParse(catalogIDOrName, out iTmp);
                CatalogSite catalogInfo = null;

                #region Find catalog by id or name
                if (iTmp == 0)
                {
                    catalogInfo = catalogList.Find(delegate(CatalogSite catalogTmp)
                    {
                        return catalogTmp.Name == catalogIDOrName;
                    });
                }
                else
                {
                    catalogInfo = catalogList.Find(
                       delegate(CatalogSite catalogTmp)
                       {
                           return catalogTmp.Id == iTmp;
                       });
                }

                #endregion

                // The display name is activeName when given, otherwise the catalog's Name,
                // otherwise the raw input. Recursive calls pass null, so each ancestor shows its
                // own Name.
                string sName = string.IsNullOrEmpty(activeName) ? ((null == catalogInfo) ? catalogIDOrName : catalogInfo.Name) : activeName;

                if (null == catalogInfo)
                {
                    // An unknown id or name produces the undefined-format text and stops the
                    // recursion at that level.
                    return string.Format(ResourceHelper.MOLD_UNDEFINEDFORMAT, sName);
                }

                GlobalContext gContext = new GlobalContext();
                #region 面包屑导航和 URL重写
                string[] arrSm = null;
                // Link wrappers are built only for the isSmall template form. arrSm[0] and
                // arrSm[1] surround the name in the output.
                if (isSmall)
                {
                    // At pageLevel 1 the link points to pageName alone. Deeper levels add
                    // "?catalog=" plus the Id, passed through RewriteUrl when
                    // SysSetting.IsUrlRewrite is 1.
                    if (1 == pageLevel)
                    {
                        if (1 == gContext.SysSetting.IsUrlRewrite)
                        {
                            arrSm = StringHelper.GetHrefArr(RewriteUrl(pageName), "selected", string.Empty, string.Empty);
                        }
                        else
                        {
                            arrSm = StringHelper.GetHrefArr(pageName, "selected", string.Empty, string.Empty);
                        }
                    }
                    else
                    {
                        if (1 == gContext.SysSetting.IsUrlRewrite)
                        {
                            arrSm = StringHelper.GetHrefArr(RewriteUrl(pageName + string.Format("?catalog={0}", catalogInfo.Id)), "selected", string.Empty, string.Empty);
                        }
                        else
                        {
                            arrSm = StringHelper.GetHrefArr(pageName, "selected", string.Empty, string.Format("?catalog={0}", catalogInfo.Id));
                        }
                    }
                }
                else
                {
                    // Empty wrappers, so the formatted level is just the name.
                    arrSm = new string[] { string.Empty, string.Empty, string.Empty };
                }
                #endregion

                // Non-menu calls return the bare name and never visit parents.
                if (!isMenu)
                {
                    return sName;
                }
                if (null != catalogInfo)
                {
                    if (0 != catalogInfo.ParentId)
                    {
                        // The decrement happens after this level's link is built. For catalog 7
                        // (parent 3, root parent 0) at pageLevel 2, catalog 7 gets "?catalog=7",
                        // and catalog 3 is built at level 1 without a query.
                        pageLevel--;
                        return BuildCatalogPath(catalogList, catalogInfo.ParentId.ToString(), isMenu, null, pageName, isSmall, pageLevel) + NameHelper.CHAR_GT + string.Format(ResourceHelper.MOLD_SERIALLEFT_MID_SERIALRIGHT, arrSm[0], sName, arrSm[1]);
                    }
                    else
                    {
                        return string.Format(ResourceHelper.MOLD_SERIALLEFT_MID_SERIALRIGHT, arrSm[0], sName, arrSm[1]);
                    }
                }
                else
                {
                    return string.Format(ResourceHelper.MOLD_SERIALLEFT_MID_SERIALRIGHT, arrSm[0], sName, arrSm[1]);
                }
            }
            catch (Exception ex)
            {
                // Every recursion level wraps the exception again, so a failure deep in the chain
                // carries nested messages.
                throw new Exception(string.Format("CommonManager.Local.cs==>Serialize Error Info:{0}", ex.Message));
            }
        }
        #endregion

        #region IMod Members
        /// <summary>
        /// Does nothing once ModuleManager already returns modules, so repeated calls register
        /// nothing new. Otherwise it asks every plugin whose Type is "CMOD" (compared
        /// case-insensitively) for its modules through "GetMods" and registers each one under its
        /// ID.
        /// </summary>
        public void LoadAllMods()
        {
            Dictionary<string, ModuleNode> modules = ModuleManager.GetModules();
            if (null == modules || 0 == modules.Count)
            {
                try
                {
                    Dictionary<string, PluginContext> cmodPlugins = PluginManager.GetPluginContext();
                    if (null == cmodPlugins)
                    {
                        // Waits 300 ms and retries exactly once when the plugin context is not yet
                        // available. If it is still null, nothing is loaded.
                        Thread.Sleep(300);
                        cmodPlugins = PluginManager.GetPluginContext();
                    }
                    if (null != cmodPlugins)
                    {
                        foreach (KeyValuePair<string, PluginContext> item in cmodPlugins)
                        {
                            if ("CMOD" == item.Value.Type.ToUpper())
                            {
                                PluginManager plugin = new PluginManager(item.Value.Key);
                                List<ModuleNode> modNodes = plugin.ExcuteMethod("GetMods", null) as List<ModuleNode>;

                                foreach (ModuleNode mn in modNodes)
                                {
                                    this.RegistModules(mn.ID, mn);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception("公共组件内CommonManager.LoadAllMods():" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Delegates straight to ModuleManager, keyed by the given key.
        /// </summary>
        public void RegistModules(string pluginKey, ModuleNode moduleNode)
        {
            ModuleManager.RegistModules(pluginKey, moduleNode);
        }

        /// <summary>
        /// Fetches the list only while the cached field is null or empty. A result that is not a
        /// List&lt;CatalogSite&gt; leaves the field null, so the next call asks the plugin again.
        /// </summary>
        private void LoadCatalogSites()
        {
            if (null == catalogSites || 0 == catalogSites.Count)
            {
                PluginManager plugin = new PluginManager("Com_CatalogEditor");
                object lcFrist = plugin.ExcuteMethod("GetCatalogList", null);

                if (null != lcFrist)
                {
                    catalogSites = lcFrist as List<CatalogSite>;
                }
            }
        }

        /// <summary>
        /// Any path containing ActionHelper.LANG_HTML, checked case-insensitively, is replaced by
        /// LocalFixed.LOCAL_EVROROHTM. A leading "/" is then removed and the path lowercased, so
        /// "/About.htm" becomes "about.htm", while paths without the slash keep their case.
        /// </summary>
        private string NormalizePath(string sHtml)
        {
            if (-1 != sHtml.ToLower().IndexOf(ActionHelper.LANG_HTML))
            {
                sHtml = LocalFixed.LOCAL_EVROROHTM;
            }

            sHtml = ((0 == sHtml.IndexOf("/")) ? sHtml.ToLower().Substring(1, (sHtml.Length - 1)) : sHtml);
            return sHtml;
        }
        #endregion       

        #region IMod Members     

        /// <summary>
        /// Dispatches on modID to the matching Draw method with the same arguments. An unmatched
        /// modID returns an empty string.
        /// </summary>
        public string Excute(bool isEdit, bool isSetting, string pageName, string pagePath, string modID, string width, string height, string name, string title, string skin, Dictionary<string, string> attrDic, Dictionary<string, string> paramDic)
        {
            string sReturn = string.Empty;

            pageName = string.IsNullOrEmpty(pageName) ? string.Empty : pageName.Split('?')[0];
            // Keeps only the last path segment, so "/a/b/list.aspx?x=1" reaches the Draw methods
            // as "list.aspx".
            if (-1 != pageName.IndexOf("/"))
            {
                string[] usedNames = pageName.Split('/');
                pageName = usedNames[(usedNames.Length - 1)];
            }

            #region switch

            switch (modID)
            {
                case ModuleIDContext.Empty:
                    sReturn = DrawModEmpty(isEdit, isSetting, pageName, pagePath, width, height, name, title, skin, attrDic, paramDic);
                    break;
                case ModuleIDContext.Text:
                    sReturn = DrawModText(isEdit, isSetting, pageName, pagePath, width, height, name, title, skin, attrDic, paramDic);
                    break;
                case ModuleIDContext.Texts:
                    sReturn = DrawModTexts(isEdit, isSetting, pageName, pagePath, width, height, name, title, skin, attrDic, paramDic);
                    break;
                case ModuleIDContext.Page:
                    sReturn = DrawModPage(isEdit, isSetting, pageName, pagePath, width, height, name, title, skin, attrDic, paramDic);
                    break;
                case ModuleIDContext.Image:
                    sReturn = DrawModImage(isEdit, isSetting, pageName, pagePath, width, height, name, title, skin, attrDic, paramDic);
                    break;
                case ModuleIDContext.Images:
                    sReturn = DrawModImages(isEdit, isSetting, pageName, pagePath, width, height, name, title, skin, attrDic, paramDic);
                    break;
                case ModuleIDContext.ImageTv:
                    sReturn = DrawModImageTv(isEdit, isSetting, pageName, pagePath, width, height, name, title, skin, attrDic, paramDic);
                    break;
                case ModuleIDContext.ImageDynaTv:
                    sReturn = DrawModImageDynaTv(isEdit, isSetting, pageName, pagePath, width, height, name, title, skin, attrDic, paramDic);
                    break;
                case ModuleIDContext.ImgBroadcast:
                    sReturn = DrawModImgBroadcast(isEdit, isSetting, pageName, pagePath, width, height, name, title, skin, attrDic, paramDic);
                    break;
                case ModuleIDContext.ImgMaxBanner:
                    sReturn = DrawModImgMaxBanner(isEdit, isSetting, pageName, pagePath, width, height, name, title, skin, attrDic, paramDic);
                    break;
                case ModuleIDContext.Flash:
                    sReturn = DrawModFlash(isEdit, isSetting, pageName, pagePath, width, height, name, title, skin, attrDic, paramDic);
                    break;
                case ModuleIDContext.NavBar:
                    sReturn = DrawModNavbar(isEdit, isSetting, pageName, pagePath, width, height, name, title, skin, attrDic, paramDic);
                    break;
                case ModuleIDContext.Tree:
                    sReturn = DrawModTree(isEdit, isSetting, pageName, pagePath, width, height, name, title, skin, attrDic, paramDic);
                    break;
                case ModuleIDContext.Login:
                    sReturn = DrawModLogin(isEdit, isSetting, pageName, pagePath, width, height, name, title, skin, attrDic, paramDic);
                    break;
                case ModuleIDContext.DataList:
                    sReturn = DrawModDataList(isEdit, isSetting, pageName, pagePath, width, height, name, title, skin, attrDic, paramDic);
                    break;
                case ModuleIDContext.DataShuffling:
                    sReturn = DrawModDataShuffling(isEdit, isSetting, pageName, pagePath, width, height, name, title, skin, attrDic, paramDic);
                    break;
                case ModuleIDContext.DataTv:
                    sReturn = DrawModDataTv(isEdit, isSetting, pageName, pagePath, width, height, name, title, skin, attrDic, paramDic);
                    break;
                case ModuleIDContext.DataImages:
                    sReturn = DrawModDataImages(isEdit, isSetting, pageName, pagePath, width, height, name, title, skin, attrDic, paramDic);
                    break;
                case ModuleIDContext.DataSearch:
                    sReturn = DrawModDataSearch(isEdit, isSetting, pageName, pagePath, width, height, name, title, skin, attrDic, paramDic);
                    break;
                case ModuleIDContext.ArticlePage:
                    sReturn = DrawModArticlePage(isEdit, isSetting, pageName, pagePath, width, height, name, title, skin, attrDic, paramDic);
                    break;
                case ModuleIDContext.ArticleShow:
                    sReturn = DrawModArticleShow(isEdit, isSetting, pageName, pagePath, width, height, name, title, skin, attrDic, paramDic);
                    break;
                case ModuleIDContext.ProductPage:
                    sReturn = DrawModProductPage(isEdit, isSetting, pageName, pagePath, width, height, name, title, skin, attrDic, paramDic);
                    break;
                case ModuleIDContext.ProductShow:
                    sReturn = DrawModProductShow(isEdit, isSetting, pageName, pagePath, width, height, name, title, skin, attrDic, paramDic);
                    break;
                case ModuleIDContext.ProductShuffling:
                    sReturn = DrawModProductShuffling(isEdit, isSetting, pageName, pagePath, width, height, name, title, skin, attrDic, paramDic);
                    break;
                case ModuleIDContext.Feedback:
                    sReturn = DrawModFeedback(isEdit, isSetting, pageName, pagePath, width, height, name, title, skin, attrDic, paramDic);
                    break;
            }

            #endregion

            return sReturn;
        }
        #endregion
    }
}
