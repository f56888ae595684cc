/*
 * Renders one article as an HTML fragment for a page module, built from display attributes and
 * request parameters. It first picks the article: an explicit ID if one is set, otherwise the
 * highest-ID article of a given catalog or its first child catalog, otherwise of up to three
 * catalogs tied to the page. It then loads the article's detail row and builds title, info,
 * summary and content fragments, with company-setting tokens substituted and, in edit mode, some
 * markup cleared. The attStyle characters decide which fragments are emitted and in what order.
 * Optional previous and next links point to neighbouring articles in the same catalog. Failures
 * are logged; edit mode gets an error message, and a live page gets an empty string.
 */
using Any;
using Any.Arithmetic.Tree;
using Any.Core;
using Any.Core.ORM;
using Any.Engine;
using Any.Helper;
using Any.IO;
using Any.Model;
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;

namespace Mod_Common
{
    public partial class CommonManager : ILang, IMod, IPlugin, IDisposable
    {
        #region 文章详情
        /// <summary>
        /// 显示文章详细
        /// </summary>
        /// <param name="pageName">所属页面名称</param>
        /// <param name="pagePath">所属页面路径</param>
        /// <param name="width">模块宽</param>
        /// <param name="height">模块高</param>
        /// <param name="name">模块名</param>
        /// <param name="title">模块标题</param>
        /// <param name="skin">模块所用样式文件</param>
        /// <param name="attrDic">属性键值对</param>
        /// <param name="parmDic">参数键值对</param>
        public string DrawModArticleShow(bool isEdit, bool isSetting,
            string pageName, string pagePath,
            string width, string height, string name, string title, string skin,
            Dictionary<string, string> attrDic, Dictionary<string, string> parmDic)
        {
            // Collects all output; every normal return path returns this buffer's contents, and
            // only the catch block returns something else.
            StringBuilder sbRs = new StringBuilder();
            try
            {
                #region 属性键值对
                // An empty attribute dictionary means the module has not been configured. In edit
                // mode a placeholder div with the Module node name is returned so the editor can
                // see the module; otherwise nothing is rendered.
                if (attrDic.Count == 0)
                {
                    sbRs.Append(isEdit ? string.Format(Lang.FmtDiv, GetNodeName(Lang.Module)) : string.Empty);
                    return sbRs.ToString();
                }

                // Keys missing from attrDic come back as empty strings here; the fallbacks are
                // applied in the next block, after every value has been read.
                string attrCurrentID = this.GetValueOrEmpty(attrDic, Lang.CurrentID);
                string attrStyle = this.GetValueOrEmpty(attrDic, Lang.ContainerStyle);
                string attrContent = this.GetValueOrEmpty(attrDic, Lang.ContentVisible);
                string attrTitle = this.GetValueOrEmpty(attrDic, Lang.TitleVisible);
                string attrInfo = this.GetValueOrEmpty(attrDic, Lang.InfoVisible);
                string attrSummary = this.GetValueOrEmpty(attrDic, Lang.SummaryVisible);
                string attrPage = this.GetValueOrEmpty(attrDic, Lang.PageVisible);
                string attrPageTitle = this.GetValueOrEmpty(attrDic, Lang.PageTitleStyle);
                string attrPageLink = this.GetValueOrEmpty(attrDic, Lang.PageLinkStyle);

                // Each attribute is paired with a Lang fallback. The content flag falls back to
                // TrueString, so token substitution below is off unless it is set to FalseString.
                // The page flag falls back to FalseString, so previous and next links are off
                // unless it is enabled.
                attrStyle = this.ValueOrDefault(attrStyle, Lang.DefaultContainerStyle);
                attrContent = this.ValueOrDefault(attrContent, Lang.TrueString);
                attrTitle = this.ValueOrDefault(attrTitle, Lang.DefaultTitleStyle);
                attrInfo = this.ValueOrDefault(attrInfo, Lang.DefaultInfoStyle);
                attrSummary = this.ValueOrDefault(attrSummary, Lang.DefaultSummaryStyle);
                attrPage = this.ValueOrDefault(attrPage, Lang.FalseString);
                attrPageTitle = this.ValueOrDefault(attrPageTitle, Lang.DefaultPageTitleStyle);
                attrPageLink = this.ValueOrDefault(attrPageLink, Lang.DefaultPageLinkStyle);
                #endregion

                #region 获取参数
                // These navigation fields are shared by the previous and next links, so the second
                // SplitPipeFields call overwrites what the first one left.
                string[] navi = null;
                string naviName = string.Empty;
                string naviPath = string.Empty;
                string naviCenter = string.Empty;
                // The article ID parameter is normalised before use, so the checks below compare
                // the normalised value.
                string articleID = this.GetValueOrEmpty(parmDic, Lang.ArticleID);
                articleID = this.NormalizeKey(articleID, true);

                // A configured current ID wins. When it is empty or equals FalseString, the
                // request's article ID takes its place. For example, attribute "false" with
                // parameter "42" gives "42".
                attrCurrentID = string.IsNullOrEmpty(attrCurrentID) || Lang.FalseString == attrCurrentID ? articleID : attrCurrentID;
                string catalogID = this.GetValueOrEmpty(parmDic, Lang.CatalogID);
                catalogID = this.NormalizeKey(catalogID, true);
                // The integer form is used only for the catalog plugin call below; unparsable text
                // becomes 0.
                int parseCatalogID = this.ParseIntOrDefault(catalogID, 0);
                #endregion

                // A single ORM instance serves every query made during this call.
                IORM orm = new ORMManager();
                #region 获取文章信息
                List<Article> artiList = null;
                // With no article ID from either attribute or parameter, an article is chosen from
                // a catalog.
                if (string.IsNullOrEmpty(attrCurrentID) || Lang.FalseString == attrCurrentID)
                {
                    if (!string.IsNullOrEmpty(catalogID) && Lang.FalseString != catalogID)//指定了栏目
                    {
                        // A count argument of 1 with descending ID order asks for the single
                        // highest-ID article in the requested catalog.
                        artiList = orm.FindBys<Article>(DBSource.Cargo, 1,
                            WhereList.Begin(Expression.WhereEqual(Lang.F_CatalogId, catalogID)),
                             OrderList.Begin(Expression.OrderDesc(Lang.F_Id)));

                        // When the catalog holds no articles, the catalog plugin is asked for its
                        // tree node, and only the first direct child is tried. Deeper levels and
                        // other children are not searched.
                        if (artiList == null || artiList.Count == 0)
                        {
                            PluginManager plugin = new PluginManager(Lang.Mod_Catalog);
                            object oRs = plugin.ExcuteMethod(Lang.DrawModCatalog_GetCatalog, parseCatalogID);
                            TreeNode<CatalogTreeNode> catalog = oRs as TreeNode<CatalogTreeNode>;
                            if (catalog.Childs.Count != 0)
                            {
                                artiList = orm.FindBys<Article>(DBSource.Cargo, 1,
                                    WhereList.Begin(Expression.WhereEqual(Lang.F_CatalogId, catalog.Childs[0].ID.ToString())),
                                     OrderList.Begin(Expression.OrderDesc(Lang.F_Id)));
                            }
                        }
                    }
                    else //动态栏目详情 未指定栏目参数 则取所属动态栏目
                    {
                        // FindCatalogIds gives at least three IDs that are tried in index order,
                        // and 0 means skip. For example, {0, 7, 3} skips slot 0 and queries
                        // catalog 7; only if that returns nothing is catalog 3 queried.
                        int[] catalogIds = this.FindCatalogIds(pageName);
                        if (catalogIds[0] != 0)
                        {
                            artiList = orm.FindBys<Article>(DBSource.Cargo, 1,
                                WhereList.Begin(Expression.WhereEqual(Lang.F_CatalogId, catalogIds[0])),
                                 OrderList.Begin(Expression.OrderDesc(Lang.F_Id)));
                        }
                        if (artiList == null || artiList.Count == 0)
                        {
                            if (catalogIds[1] != 0)
                            {
                                artiList = orm.FindBys<Article>(DBSource.Cargo, 1,
                                    WhereList.Begin(Expression.WhereEqual(Lang.F_CatalogId, catalogIds[1])),
                                     OrderList.Begin(Expression.OrderDesc(Lang.F_Id)));
                            }
                        }
                        if (artiList == null || artiList.Count == 0)
                        {
                            if (catalogIds[2] != 0)
                            {
                                artiList = orm.FindBys<Article>(DBSource.Cargo, 1,
                                    WhereList.Begin(Expression.WhereEqual(Lang.F_CatalogId, catalogIds[2])),
                                     OrderList.Begin(Expression.OrderDesc(Lang.F_Id)));
                            }
                        }
                    }
                    // The chosen article's ID becomes the current ID, so the detail query and the
                    // previous and next links all use it. If nothing was found, the old value
                    // stays and the check below exits.
                    attrCurrentID = artiList != null && artiList.Count != 0 ? artiList[0].Id.ToString() : attrCurrentID;
                }
                else
                {
                    // An explicit ID is looked up directly, with no count argument and ascending
                    // ID order; only the first row is used afterwards.
                    artiList = orm.FindBys<Article>(DBSource.Cargo,
                           WhereList.Begin(Expression.WhereEqual(Lang.F_Id, attrCurrentID)),
                            OrderList.Begin(Expression.OrderAsc(Lang.F_Id)));
                }


                // No article means nothing to render. Editors see a placeholder naming the Article
                // node, and the live page gets an empty string.
                if (artiList == null || artiList.Count == 0)
                {
                    sbRs.Append(isEdit ? string.Format(Lang.FmtDiv, GetNodeName(Lang.Article)) : string.Empty);
                    return sbRs.ToString();
                }
                #endregion

                #region 获取文章详细信息
                // Details are matched by article ID, and only the first row is used for summary
                // and content.
                List<ArticleDetail> artiDItemList = orm.FindBys<ArticleDetail>(DBSource.Cargo,
                      WhereList.Begin(Expression.WhereEqual(Lang.F_ArticleId, attrCurrentID)),
                       OrderList.Begin(Expression.OrderAsc(Lang.F_Id)));
                // artiList is non-empty at this point, so this branch shows the empty-details node
                // text when the article has no detail rows.
                if (artiList.Count == 0 || artiDItemList.Count == 0)
                {
                    sbRs.Append(GetNodeName(Lang.NodeArticleDetailsEmpty));
                }
                else
                {
                    // The context supplies the SysSetting values that replace tokens in the
                    // content.
                    GlobalContext gc = new GlobalContext();
                    StringBuilder sbTitle = new StringBuilder();
                    StringBuilder sbInfo = new StringBuilder();
                    StringBuilder sbSummary = new StringBuilder();
                    StringBuilder sbContent = new StringBuilder();

                    // Title and summary are HTML-decoded before formatting. The style fragment,
                    // FmtStyle + value + FmtStyleEnd, is added only when the attribute is
                    // non-empty; otherwise an empty string fills that slot.
                    sbTitle.Append(string.Format(Lang.FmtTag2, HttpUtility.HtmlDecode(artiList[0].Title),
                        string.IsNullOrEmpty(attrTitle) ? string.Empty : Lang.FmtStyle + attrTitle + Lang.FmtStyleEnd));
                    // EditTime is stored as a long and converted through DateHelper, then
                    // formatted with Format7 and placed beside the editor's name.
                    sbInfo.Append(string.Format(Lang.FmtArticleInfo, DateHelper.GetDateFromLong(artiList[0].EditTime).ToString(Lang.Format7), artiList[0].EditName,
                        string.IsNullOrEmpty(attrInfo) ? string.Empty : Lang.FmtStyle + attrInfo + Lang.FmtStyleEnd));
                    sbSummary.Append(string.Format(Lang.FmtTag2, HttpUtility.HtmlDecode(artiDItemList[0].Summary),
                        string.IsNullOrEmpty(attrSummary) ? string.Empty : Lang.FmtStyle + attrSummary + Lang.FmtStyleEnd));

                    // Content is decoded once here, and every later substitution, clearing and URL
                    // step works on this decoded text.
                    string HtmlContent = HttpUtility.HtmlDecode(artiDItemList[0].Content);
                    //处理数据库磁贴
                    if (Lang.FalseString == attrContent)
                    {
                        //系统公司传真
                        if (-1 != HtmlContent.IndexOf(Lang.CompanyFax))
                        {
                            // Replacements run one after another, so each later token search sees
                            // the text produced by the earlier replacements.
                            HtmlContent = HtmlContent.Replace(Lang.CompanyFax, gc.SysSetting.CompanyFax);
                        }
                        if (-1 != HtmlContent.IndexOf(Lang.CompanyTel))
                        {
                            HtmlContent = HtmlContent.Replace(Lang.CompanyTel, gc.SysSetting.CompanyTel);
                        }
                        if (-1 != HtmlContent.IndexOf(Lang.CompanyAdress))
                        {
                            HtmlContent = HtmlContent.Replace(Lang.CompanyAdress, gc.SysSetting.CompanyAdress);
                        }
                        if (-1 != HtmlContent.IndexOf(Lang.CompanyEmail))
                        {
                            HtmlContent = HtmlContent.Replace(Lang.CompanyEmail, gc.SysSetting.CompanyEmail);
                        }
                        if (-1 != HtmlContent.IndexOf(Lang.CompanyTitle))
                        {
                            HtmlContent = HtmlContent.Replace(Lang.CompanyTitle, gc.SysSetting.CompanyTitle);
                        }
                        if (-1 != HtmlContent.IndexOf(Lang.CompanyHotline))
                        {
                            HtmlContent = HtmlContent.Replace(Lang.CompanyHotline, gc.SysSetting.CompanyHotline);
                        }
                        if (-1 != HtmlContent.IndexOf(Lang.CompanyMobile))
                        {
                            HtmlContent = HtmlContent.Replace(Lang.CompanyMobile, gc.SysSetting.CompanyMobile);
                        }
                        if (-1 != HtmlContent.IndexOf(Lang.CompanyZipCode))
                        {
                            HtmlContent = HtmlContent.Replace(Lang.CompanyZipCode, gc.SysSetting.CompanyZipCode);
                        }
                        if (-1 != HtmlContent.IndexOf(Lang.CompanyRecord))
                        {
                            HtmlContent = HtmlContent.Replace(Lang.CompanyRecord, gc.SysSetting.CompanyRecord);
                        }
                    }

                    // Empty content skips the edit-mode clearing entirely.
                    if (!string.IsNullOrEmpty(HtmlContent))
                    {
                        // Clearing happens only in edit mode; the live page keeps the content as
                        // stored.
                        if (isEdit)
                        {
                            // Both markers of a pair must appear in a lower-cased copy. The three
                            // expressions then run on the real text, and each pass replaces its
                            // first match with the cleared-content placeholder div.
                            if (-1 != HtmlContent.ToLower().IndexOf(Lang.Scrip1) && -1 != HtmlContent.ToLower().IndexOf(Lang.Scrip2))
                            {
                                TextManager tm = new TextManager();
                                HtmlContent = tm.Test(HtmlContent, Lang.Expr1).FristClear(string.Format(Lang.FmtDiv, GetNodeName(Lang.NodeArticleClearContent))).ToString();
                                HtmlContent = tm.Test(HtmlContent, Lang.Expr2).FristClear(string.Format(Lang.FmtDiv, GetNodeName(Lang.NodeArticleClearContent))).ToString();
                                HtmlContent = tm.Test(HtmlContent, Lang.Expr3).FristClear(string.Format(Lang.FmtDiv, GetNodeName(Lang.NodeArticleClearContent))).ToString();
                            }
                            // Same two-marker test and three-pass clearing as above, using the
                            // second marker pair and expressions 4 to 6.
                            if (-1 != HtmlContent.ToLower().IndexOf(Lang.Object1) && -1 != HtmlContent.ToLower().IndexOf(Lang.Object2))
                            {
                                TextManager tm = new TextManager();
                                HtmlContent = tm.Test(HtmlContent, Lang.Expr4).FristClear(string.Format(Lang.FmtDiv, GetNodeName(Lang.NodeArticleClearContent))).ToString();
                                HtmlContent = tm.Test(HtmlContent, Lang.Expr5).FristClear(string.Format(Lang.FmtDiv, GetNodeName(Lang.NodeArticleClearContent))).ToString();
                                HtmlContent = tm.Test(HtmlContent, Lang.Expr6).FristClear(string.Format(Lang.FmtDiv, GetNodeName(Lang.NodeArticleClearContent))).ToString();
                            }
                            // Same two-marker test and three-pass clearing, using the third marker
                            // pair and expressions 7 to 9.
                            if (-1 != HtmlContent.ToLower().IndexOf(Lang.Style1) && -1 != HtmlContent.ToLower().IndexOf(Lang.Style2))
                            {
                                TextManager tm = new TextManager();
                                HtmlContent = tm.Test(HtmlContent, Lang.Expr7).FristClear(string.Format(Lang.FmtDiv, GetNodeName(Lang.NodeArticleClearContent))).ToString();
                                HtmlContent = tm.Test(HtmlContent, Lang.Expr8).FristClear(string.Format(Lang.FmtDiv, GetNodeName(Lang.NodeArticleClearContent))).ToString();
                                HtmlContent = tm.Test(HtmlContent, Lang.Expr9).FristClear(string.Format(Lang.FmtDiv, GetNodeName(Lang.NodeArticleClearContent))).ToString();
                            }
                        }
                    }
                    // URLs in the content are resolved through ResolveDomainUrl with false before
                    // wrapping. This fragment takes its style from the summary attribute.
                    sbContent.Append(string.Format(Lang.FmtTag2, this.ResolveDomainUrl(HtmlContent, false),
                        string.IsNullOrEmpty(attrSummary) ? string.Empty : Lang.FmtStyle + attrSummary + Lang.FmtStyleEnd));

                    // Each character of attrStyle, lower-cased, selects one fragment, and the
                    // character order sets the output order. Characters that match no case are
                    // skipped, and a repeated character emits its fragment again.
                    for (int index = 0; index < attrStyle.Length; index++)
                    {
                        switch (attrStyle[index].ToString().ToLower())
                        {
                            case Lang.ArticleID:
                                sbRs.Append(sbTitle.ToString());
                                break;
                            case Lang.InfoBlock:
                                sbRs.Append(sbInfo.ToString());
                                break;
                            case Lang.CatalogID:
                                sbRs.Append(sbSummary.ToString());
                                break;
                            case Lang.ContentBlock:
                                sbRs.Append(sbContent.ToString());
                                break;
                            default: break;
                        }
                    }


                    // Page links appear only when the flag equals TrueString exactly. A heading
                    // built from the article-page node text comes first.
                    if (Lang.TrueString == attrPage)
                    {
                        sbRs.Append(string.Format(Lang.FmtTag2,
                            GetNodeName(Lang.NodeArticlePage),
                            string.IsNullOrEmpty(attrPageTitle) ? string.Empty : Lang.FmtStyle + attrPageTitle + Lang.FmtStyleEnd));

                        #region 分页
                        //上一篇
                        List<Article> aiBefList = orm.FindBys<Article>(DBSource.Cargo, 1,
                            WhereList.Begin(Expression.WhereEqual(Lang.F_CatalogId, artiList[0].CatalogId)).And(Expression.WhereKeyLt(artiList[0].Id)),
                            OrderList.Begin(Expression.OrderDesc(Lang.F_Id)));
                        // The previous article is the highest ID below the current one in the same
                        // catalog. A TitleUrl that is non-empty and does not start with '|'
                        // supplies the link target; otherwise the page name is split instead.
                        if (aiBefList.Count != 0)
                        {
                            if (!string.IsNullOrEmpty(aiBefList[0].TitleUrl) && '|' != aiBefList[0].TitleUrl[0])
                            {
                                this.SplitPipeFields(isEdit, aiBefList[0].TitleUrl, ref naviName, ref naviPath, ref naviCenter);
                            }
                            else
                            {
                                this.SplitPipeFields(isEdit, pageName, ref naviName, ref naviPath, ref naviCenter);
                            }
                            // The link target ends with S_ModArticleDetails plus the neighbour's
                            // ID. The first two parts returned are placed into FmtView2 together
                            // with the title and link style.
                            navi = this.BuildHrefParts(naviName, naviPath, string.Empty, Lang.S_ModArticleDetails + aiBefList[0].Id);
                            sbRs.Append(string.Format(Lang.FmtView2, aiBefList[0].Title,
                                string.IsNullOrEmpty(attrPageLink) ? string.Empty : Lang.FmtStyle + attrPageLink + Lang.FmtStyleEnd,
                                navi[0], navi[1]));
                        }
                        //下一篇
                        List<Article> aiAftList = orm.FindBys<Article>(DBSource.Cargo, 1,
                            WhereList.Begin(Expression.WhereEqual(Lang.F_CatalogId, artiList[0].CatalogId)).And(Expression.WhereKeyGt(artiList[0].Id)),
                            OrderList.Begin(Expression.OrderAsc(Lang.F_Id)));
                        // The next article is the lowest ID above the current one in the same
                        // catalog, found by ascending order with a count of 1. It uses the same
                        // TitleUrl-or-page-name rule as the previous link.
                        if (aiAftList.Count != 0)
                        {
                            if (!string.IsNullOrEmpty(aiAftList[0].TitleUrl) && '|' != aiAftList[0].TitleUrl[0])
                            {
                                this.SplitPipeFields(isEdit, aiAftList[0].TitleUrl, ref naviName, ref naviPath, ref naviCenter);
                            }
                            else
                            {
                                this.SplitPipeFields(isEdit, pageName, ref naviName, ref naviPath, ref naviCenter);
                            }
                            navi = this.BuildHrefParts(naviName, naviPath, string.Empty, Lang.S_ModArticleDetails + aiAftList[0].Id);
                            sbRs.Append(string.Format(Lang.FmtView2, aiAftList[0].Title,
                                string.IsNullOrEmpty(attrPageLink) ? string.Empty : Lang.FmtStyle + attrPageLink + Lang.FmtStyleEnd,
                                navi[0], navi[1]));
                        }
                        #endregion
                    }
                }
                #endregion

                // The assembled fragments are returned in the order they were appended: blocks
                // first, then the optional heading and links.
                return sbRs.ToString();
            }
            #region 错误处理
            catch (Exception ex)
            {
                // Any failure, such as a query error, is logged at Error level. Editors see
                // ErrMsg, while the live page gets an empty module so the rest of the page can
                // still render.
                string errMsg = string.Format(Lang.FmtMsg2, ex.Message);
                ILog log = new LogManager();
                log.Append(errMsg, LogLevel.Error);
                return isEdit ? Lang.ErrMsg : string.Empty;
            }
            #endregion
        }
        #endregion

    }
}
