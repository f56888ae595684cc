/*
 * Turns one module placement on a page into HTML. ExcuteModule finds the module definition from
 * the first three characters of its id and parses the '&'-separated attr and parms strings. It
 * then either reuses plugin output held in the shared dynaCache or runs the module's plugin and
 * stores that raw output under a key built from the module key and its arguments. Both paths work
 * out a current catalog id, sometimes by looking up the article or product named in parms. They
 * pass it to ExcuteModuleBase, which sizes the container and wraps the output in blocks with
 * optional title and 'more' bars whose links may go through RewriteUrl. Because only unwrapped
 * output is cached, the wrapping is redone on every call; CacheClear empties that cache.
 */
using System;
using System.Text;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;

using Any;
using Any.Attri;
using Any.Core;
using Any.Core.ORM;
using Any.Cache;
using Any.Model;
using Any.Brand;
using Any.Helper;
using Any.Model.Data;
using Any.Model.Site;
using System.Web;
using Any.RegHot;
using Any.IO;
using Any.Engine;
using Any.Arithmetic.Tree;
using Any.Arithmetic.Tree.Node;

namespace Mod_Common
{
    public partial class CommonManager : ILang, IMod, IPlugin, IDisposable
    {
        #region ILang 成员

        /// <summary>
        /// Both fields are null-checked, so clearing works before either exists; catalogSites is
        /// also set to null, while dynaCache keeps its instance and is only emptied.
        /// </summary>
        public void CacheClear()
        {
            if (null != dynaCache) { dynaCache.Clear(); }
            if (null != catalogSites)
            {
                catalogSites.Clear();
                catalogSites = null;
            }
        }

        #endregion

        #region CommonModule 公用模块管理

        /// <summary>
        /// 统一栏目绑定地址规范
        /// </summary>
        /// <param name="catalogBind"></param>
        /// <returns></returns>
        private string RewriteUrl(string catalogBind)
        {
            // Lowercasing comes first, so the placeholder test, the query names and the returned
            // address are all lower case.
            catalogBind = catalogBind.ToLower();
            // A bind that still holds a {0} placeholder is returned as is, apart from lowercasing;
            // every other bind is turned into a static .html address below.
            if (-1 != catalogBind.IndexOf("{0}") || -1 != catalogBind.IndexOf("#{0}") || -1 != catalogBind.IndexOf("{0}#"))
            {
                return catalogBind;
            }
            else
            {
                catalogBind = catalogBind.Replace("{0}", String.Empty);
                // With no query string, 'news' becomes 'news.html'; a link that had '&' text
                // appended but no '?' keeps it, so 'news&page=2' becomes 'news&page=2.html'.
                if (-1 == catalogBind.IndexOf("?")) { return String.Format("{0}.html", catalogBind); }
                else
                {
                    string[] arr = catalogBind.Split('?');
                    // Slot 0 holds the path and slots 1 to 5 hold page, catalogid, articleid,
                    // productid and jobid in that fixed order; unfilled slots stay empty so each
                    // value keeps its position.
                    string[] keys = { arr[0], String.Empty, String.Empty, String.Empty, String.Empty, String.Empty, String.Empty, String.Empty, String.Empty, String.Empty, String.Empty, String.Empty, String.Empty, String.Empty, String.Empty, String.Empty, String.Empty, String.Empty, String.Empty, String.Empty };
                    string[] queryParams = arr[1].Split('&');
                    string[] pair = null;
                    // lastIndex is the highest slot filled minus one, so the join stops right
                    // after the last known parameter; -1 means no name matched.
                    int lastIndex = -1;
                    for (int i = 0; i < queryParams.Length; i++)
                    {
                        // Each parameter must contain '='; a bare name such as 'page' leaves pair
                        // with one element and pair[1] throws. Unknown names are ignored and a
                        // repeated name overwrites its slot.
                        pair = queryParams[i].Split('=');
                        switch (pair[0].ToLower())
                        {
                            case "page":
                                lastIndex = 0 > lastIndex ? 0 : lastIndex;
                                keys[1] = pair[1];
                                break;
                            case "catalogid":
                                lastIndex = 1 > lastIndex ? 1 : lastIndex;
                                keys[2] = pair[1];
                                break;
                            case "articleid":
                                lastIndex = 2 > lastIndex ? 2 : lastIndex;
                                keys[3] = pair[1];
                                break;
                            case "productid":
                                lastIndex = 3 > lastIndex ? 3 : lastIndex;
                                keys[4] = pair[1];
                                break;
                            case "jobid":
                                lastIndex = 4 > lastIndex ? 4 : lastIndex;
                                keys[5] = pair[1];
                                break;
                        }
                    }
                    // Joins lastIndex+2 slots: 'list?catalogid=5&page=2' gives list,2,5 and
                    // 'list-2-5.html'; 'x?articleid=9' gives 'x---9.html' with empty page and
                    // catalogid slots; no known name gives 'list.html'.
                    catalogBind = String.Format("{0}.html",String.Join("-", keys, 0, lastIndex + 2));
                }
                return catalogBind;
            }
        }

        private string FormatModuleLink(string[] tmp)
        {
            try
            {
                // Needs at least three entries, and only tmp[2] reaches the output, as the src of
                // a script tag; any exception yields an empty string instead of propagating.
                if (null == tmp || 3 > tmp.Length) { return string.Empty; }
                if (-1 == tmp[0].IndexOf("~")) { return String.Format("<script type='text/javascript' src='{0}'></script>\r\n", tmp[2]); }
                else { return String.Format("<script type='text/javascript' src='{0}'></script>\r\n", tmp[2]); }
            }
            catch { return string.Empty; }
        }

        private void LoadSettings()
        {
            // Passes the context's current setting, so InitSetting only queries the database when
            // none is loaded yet.
            GlobalContext context = new GlobalContext();//全局数据源(请求端)
            InitSetting(context.SysSetting);
        }

        private TreeList<CatalogTreeNode> LoadCatalogTree()
        {
            // Plugin and method names come from StringTable; the method is called with one
            // empty-string argument.
            PluginManager plgMgr = new PluginManager(StringTable.at(1942893929));
            object ret = plgMgr.ExcuteMethod(StringTable.at(1942897249), string.Empty);
            // The 'as' cast also turns a non-null result of any other type into null, so callers
            // see null for both a missing and a mismatched tree.
            if (null != ret) { return ret as TreeList<CatalogTreeNode>; }
            return null;
        }

        public void InitSetting(CompanySetting setting)
        {
            // A non-null setting is ignored entirely; only a null one triggers loading, and the
            // result is stored into GlobalContext rather than returned.
            if (null == setting)
            {
                GlobalContext context = new GlobalContext();//全局数据源(请求端)
                IORM orm = new ORMManager();
                try
                {
                    IList<CompanySetting> cs = orm.FindAll<CompanySetting>(DBSource.ReadOnly);
                    // Takes the first CompanySetting row from the read-only source; an empty table
                    // sets SysSetting to null, and a database error is swallowed, leaving
                    // SysSetting as it was.
                    context.SysSetting = (null != cs && 0 != cs.Count) ? cs[0] : null;
                }
                catch { }
            }
        }

        /// <summary>
        /// 模块列表输出
        /// </summary>
        /// <param name="pageName">模块格式名称(用于表示模块返回内容输出的格式)</param>
        /// <param name="pagePath">模块格式页面路径(用于表示模块返回内容配置文件的来源)</param>
        /// <param name="id">模块类型</param>
        /// <param name="name">接收参数(用于表示配置文件中，替换原有模块输出格式中{#NAME}的标识文本)</param>
        /// <param name="title">接收参数(用于表示配置文件中，替换原有模块输出格式中{#TITLE}的标识文本)</param>
        /// <param name="tlink">接收参数(用于表示配置文件中，替换原有模块输出格式中{#TLINK}的标识文本)</param>
        /// <param name="more">接收参数(用于表示配置文件中，替换原有模块输出格式中{#MORE}的标识文本)</param>
        /// <param name="link">接收参数(用于表示配置文件中，替换原有模块输出格式中{#LINK}的标识文本)</param>
        /// <param name="skin">接收参数(用于表示配置文件中，替换原有模块输出格式中{#SKIN}的标识文本)</param>
        /// <param name="attr">模块属性配置参数“HeaderCommon|FooterCommon:HeaderHot=N,HeaderHtml,尾部常用:FooterHot=未启用[]False,True,尾部html,头部常用&HeaderHot=内置字段[定义列表]TextField,MediaField,尾部热点:FooterHtml=内置字段[定义列表]TextField,MediaField”</param>
        /// <param name="parms">模块接收参数“pageNum=页码&pageSize=条目长度&tagName=自定义标签名称&catalogId=栏目编号”</param>
        /// <param name="modHeight"></param>
        /// <returns></returns>
        public string ExcuteModule(bool isEdit, string pageName, string pagePath, string id, string width, string height, string name, string title, string tlink, string more, string link, string skin,
            string attr, string parms, string modHeight)
        {
            string header = null;
            try
            {
                LoadAllMods();
                if (!string.IsNullOrEmpty(pageName)) { pageName = NormalizePath(pageName); }
                // When pagePath starts with the table string, it is lowercased and its first
                // character dropped; otherwise it passes through with its case kept.
                if (!string.IsNullOrEmpty(pagePath)) { pagePath = 0 == pagePath.IndexOf(StringTable.at(1942886628)) ? pagePath.ToLower().Substring(1, pagePath.Length - 1) : pagePath; }

                string modKey = string.Empty;
                // The module key is the first three characters of id after every '**' is removed
                // (when id starts with '**') or every '*?' is removed; '**ABC12' gives 'ABC'.
                // Fewer than three characters left makes Substring throw, which surfaces through
                // the outer catch.
                if (id.ToUpper().IndexOf("**") == 0) { modKey = id.Replace("**", String.Empty).Substring(0, 3); } else { modKey = id.Replace("*?", string.Empty).Substring(0, 3); }
                Dictionary<string, ModuleNode> _modules = ModuleManager.GetModules();
                // The indexer throws KeyNotFoundException for an unknown key, so every id must map
                // to a registered module.
                ModuleNode modNode = _modules[modKey];

                bool isUeEditor = false;
                // The flag is matched in lowercase and needs the leading '&', so a ueditor=true
                // entry at the very start of attr is not detected.
                if (-1 != attr.ToLower().IndexOf("&ueditor=true")) { isUeEditor = true; }

                #region 为自定义路径指定类型
                string isOutPut_urlBind = String.Empty;
                string isOutPut_catalogBind = String.Empty;
                string isOutPut_pageInfo = String.Empty;
                string strKey = String.Empty;
                // The cache key joins the module key with attr and parms using the ├ and ┤
                // separators; some module kinds also add pageName or width and height. A null key
                // disables both the cache read and the cache write below.
                if (("定义主列表" == modKey) || ("定义子列表" == modKey) || ("定义主栏目" == modKey)
                    || ("定义子栏目" == modKey) || ("新闻分页" == modKey) || (StringTable.at(1942897075) == modKey))
                {
                    strKey = string.Format("{0}├{1}┤{2}┤{3}", modKey, pageName, attr, parms);
                }
                else if (("定义文章" == modKey) || ("定义产品" == modKey) || ("定义活动" == modKey)
                    || ("定义预约" == modKey))
                    strKey = string.Format("{0}├{1}┤{2}┤{3}┤{4}", modKey, width, height, attr, parms);
                else { if ("定义头部" == modKey) { strKey = null; } else { strKey = string.Format("{0}├{1}┤{2}", modKey, attr, parms); } }
                #endregion

                #region 编辑器绑定地址解析
                try
                {
                    if (!string.IsNullOrEmpty(attr))
                    {
                        // Editor modules capture clink and clinkformat here because the cached
                        // branch never runs the full attr parse; the non-cached branch repeats the
                        // capture, but its empty checks keep these first values.
                        if (isUeEditor)
                        {
                            string[] strDArr = attr.Split('&');
                            for (int i = 0; i < strDArr.Length; i++)
                            {
                                foreach (ModuleProNode pro in modNode.ProList)
                                {
                                    // A segment matches a property when it starts with the
                                    // property name plus '=' in any case; the value is the decoded
                                    // text after that '='.
                                    if (0 == strDArr[i].ToLower().IndexOf(pro.Name.ToLower() + "="))
                                    {
                                        // Only the first clinkformat and clink values are kept; a
                                        // later duplicate is skipped because the target is no
                                        // longer empty.
                                        if (string.IsNullOrEmpty(isOutPut_urlBind) && "clinkformat" == pro.Name.ToLower())
                                            isOutPut_urlBind = pro.Name.Length + 1 < strDArr[i].Length
                                            ? UrlHelper.GetUrlDecode(strDArr[i].Substring(pro.Name.Length + 1, strDArr[i].Length - pro.Name.Length - 1))
                                            : string.Empty;
                                        if (string.IsNullOrEmpty(isOutPut_catalogBind) && "clink" == pro.Name.ToLower())
                                            isOutPut_catalogBind = pro.Name.Length + 1 < strDArr[i].Length
                                            ? UrlHelper.GetUrlDecode(strDArr[i].Substring(pro.Name.Length + 1, strDArr[i].Length - pro.Name.Length - 1))
                                            : string.Empty;
                                    }
                                }
                            }
                            // When clinkformat is 'true', only the part of clink before the first
                            // '|' is kept, so 'list?catalogid=5|_blank' becomes
                            // 'list?catalogid=5'.
                            if ("true" == isOutPut_urlBind) { if (!string.IsNullOrEmpty(isOutPut_catalogBind)) { isOutPut_catalogBind = isOutPut_catalogBind.Split('|')[0]; } else { isOutPut_catalogBind = string.Empty; } }
                        }
                    }
                }
                catch { throw new Exception("参数“attr(配置文件策略)”解析异常"); }
                #endregion

                header = string.IsNullOrEmpty(strKey) ? null : dynaCache.Get(strKey);

                // The cache is used only outside edit mode. In edit mode the plugin always runs
                // afresh, and the write condition near the end stores nothing.
                if (null != header && !isEdit)
                {
                    #region 缓存类型-指定URL规范
                    string m_catalogid = string.Empty;
                    string m_article = string.Empty;
                    string m_product = string.Empty;

                    bool isCurrCat = false;
                    if (!string.IsNullOrEmpty(title) || !string.IsNullOrEmpty(more))
                    {
                        string m_title = UrlHelper.GetUrlDecode(title);
                        string m_more = UrlHelper.GetUrlDecode(more);

                        // A title or 'more' text counts as a current-catalog link when it contains
                        // a current-catalog or temp catalog id placeholder and also both 'Name}'
                        // and 'LinkHref}'; the same test is repeated in the non-cached branch and
                        // in ExcuteModuleBase.
                        if ((-1 != m_title.IndexOf("{$Page.CurrCatalog")
                            || -1 != m_title.IndexOf("{$Temp.CatalogId}")) && (-1 != m_title.IndexOf("Name}") && -1 != m_title.IndexOf("LinkHref}"))
                            || ((-1 != m_title.IndexOf("{Page.CurrCatalog") || -1 != m_title.IndexOf("{$Temp.CatalogId}"))
                                && (-1 != m_title.IndexOf("Name}") && -1 != m_title.IndexOf("LinkHref}")))
                            || ((-1 != m_more.IndexOf("{$Page.CurrCatalog")
                            || -1 != m_more.IndexOf("{$Temp.CatalogId}")) && (-1 != m_more.IndexOf("Name}") && -1 != m_more.IndexOf("LinkHref}")))
                            || ((-1 != m_more.IndexOf("{Page.CurrCatalog")
                            || -1 != m_more.IndexOf("{$Temp.CatalogId}")) && (-1 != m_more.IndexOf("Name}")
                            && -1 != m_more.IndexOf("LinkHref}"))))
                        {
                            isCurrCat = true;

                            if (!string.IsNullOrEmpty(attr))
                            {
                                TextManager orm = new TextManager();
                                // In this branch the page info comes from running attr, wrapped in
                                // table strings, through TextManager.Test and
                                // TempClear.ThirdClear, not from a 'curr' property as in the
                                // non-cached branch.
                                string tmp = StringTable.at(1942896979) + attr + StringTable.at(1942896821);
                                TempClear tmpResult = orm.Test(tmp, String.Format(StringTable.at(1942896772), StringTable.at(1942896784)));
                                isOutPut_pageInfo = tmpResult.ThirdClear(StringTable.at(1942888186), StringTable.at(1942896872)).ToString();
                            }
                        }
                    }

                    try
                    {
                        if (isCurrCat == true)
                        {
                            #region 快速确定location.Source

                            // Names are compared case-sensitively here: the 'page' value is taken
                            // as the catalog id, 'catalogid' as an article key and 'jobid' as a
                            // product key, with later duplicates overwriting earlier ones.
                            if (!string.IsNullOrEmpty(parms))
                            {
                                string[] strDArr = parms.Split('&');
                                string[] ret = null;
                                for (int i = 0; i < strDArr.Length; i++)
                                {
                                    if (!string.IsNullOrEmpty(strDArr[i]))
                                    {
                                        ret = strDArr[i].Split('=');
                                        if ("page" == ret[0])
                                        {
                                            if (1 < ret.Length) { m_catalogid = UrlHelper.GetUrlDecode(ret[1]); }
                                        }
                                        else if ("catalogid" == ret[0])
                                        {
                                            if (1 < ret.Length) { m_article = UrlHelper.GetUrlDecode(ret[1]); }
                                        }
                                        else if ("jobid" == ret[0])
                                        {
                                            if (1 < ret.Length) { m_product = UrlHelper.GetUrlDecode(ret[1]); }
                                        }
                                    }
                                }
                                // An article key wins over a product key. The first matching
                                // record's CatalogId replaces the page value, and no match leaves
                                // the page value in place.
                                if (!string.IsNullOrEmpty(m_article))
                                {
                                    IORM orm = new ORMManager();
                                    IList<Article> articles = orm.FindBy<Article>(DBSource.ReadWrite,
                                        Expression.WhereKeyEqual(m_article), Expression.OrderAsc("Temp$DisOrder"));
                                    if ((null != articles) && (0 != articles.Count)) { m_catalogid = articles[0].CatalogId.ToString(); }
                                }
                                else if (!string.IsNullOrEmpty(m_product))
                                {
                                    IORM orm = new ORMManager();
                                    IList<Product> products = orm.FindBy<Product>(DBSource.ReadWrite,
                                        Expression.WhereKeyEqual(m_product), Expression.OrderAsc("Temp$DisOrder"));
                                    if ((null != products) && (0 != products.Count)) { m_catalogid = products[0].CatalogId.ToString(); }
                                }
                            }
                            #endregion
                        }
                        else if (!string.IsNullOrEmpty(parms))
                        {
                            // Without a current-catalog link only the first 'page' parameter
                            // matters; the loop stops there even when it has no value, which
                            // leaves the catalog id empty.
                            string[] strDArr = parms.Split('&');
                            string[] ret = null;
                            for (int i = 0; i < strDArr.Length; i++)
                            {
                                if (!string.IsNullOrEmpty(strDArr[i]))
                                {
                                    ret = strDArr[i].Split('=');
                                    if ("page" == ret[0])
                                    {
                                        if (1 >= ret.Length) { break; }
                                        m_catalogid = UrlHelper.GetUrlDecode(ret[1]);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    catch { throw new Exception(String.Format(StringTable.at(1942896895), parms)); }
                    // The cached plugin output stands in for fresh output and is wrapped again
                    // with this request's catalog id and clink value.
                    header = ExcuteModuleBase(isEdit, pageName, isOutPut_pageInfo, id, width, height, name, title, tlink, more, link, skin,
                        header, modHeight, m_catalogid, isOutPut_catalogBind);
                    #endregion
                }
                else
                {
                    #region 非缓存模块处理
                    #region 定义fArr-变量声明
                    // Collects module properties for the plugin. 'modid' goes in first, so an attr
                    // property with that name makes Add throw.
                    Dictionary<string, string> parmsOther = new Dictionary<string, string>();
                    parmsOther.Add("modid", id);
                    #endregion
                    #region 定义fArr-数据定义
                    try
                    {
                        if (!string.IsNullOrEmpty(attr))
                        {
                            string[] strDArr = attr.Split('&');
                            for (int i = 0; i < strDArr.Length; i++)
                            {
                                // The first matching property handles a segment and the break
                                // moves on; a property given twice in attr makes Add throw, which
                                // the catch reports as the attr parse error.
                                foreach (ModuleProNode pro in modNode.ProList)
                                {
                                    if (0 == strDArr[i].ToLower().IndexOf(pro.Name.ToLower() + "="))
                                    {
                                        if (isUeEditor)
                                        {
                                            if (string.IsNullOrEmpty(isOutPut_urlBind) && "clinkformat" == pro.Name.ToLower())
                                                isOutPut_urlBind = pro.Name.Length + 1 < strDArr[i].Length
                                                ? UrlHelper.GetUrlDecode(strDArr[i].Substring(pro.Name.Length + 1, strDArr[i].Length - pro.Name.Length - 1))
                                                : string.Empty;
                                            if (string.IsNullOrEmpty(isOutPut_catalogBind) && "clink" == pro.Name.ToLower())
                                                isOutPut_catalogBind = pro.Name.Length + 1 < strDArr[i].Length
                                                ? UrlHelper.GetUrlDecode(strDArr[i].Substring(pro.Name.Length + 1, strDArr[i].Length - pro.Name.Length - 1))
                                                : string.Empty;
                                        }

                                        // Here the page info is the decoded 'curr' property value,
                                        // later passed to ExcuteModuleBase where it replaces
                                        // pageName.
                                        if ("curr" == pro.Name.ToLower())
                                            isOutPut_pageInfo = pro.Name.Length + 1 < strDArr[i].Length
                                                ? UrlHelper.GetUrlDecode(strDArr[i].Substring(pro.Name.Length + 1, strDArr[i].Length - pro.Name.Length - 1))
                                                : string.Empty;

                                        parmsOther.Add(pro.Name, pro.Name.Length + 1 < strDArr[i].Length
                                                ? UrlHelper.GetUrlDecode(strDArr[i].Substring(pro.Name.Length + 1, strDArr[i].Length - pro.Name.Length - 1))
                                                : string.Empty);
                                        break;
                                    }
                                }
                            }
                        }
                        if ("true" == isOutPut_urlBind) { if (!string.IsNullOrEmpty(isOutPut_catalogBind)) { isOutPut_catalogBind = isOutPut_catalogBind.Split('|')[0]; } else { isOutPut_catalogBind = string.Empty; } }
                    }
                    catch { throw new Exception("参数“attr(配置文件策略)”解析异常"); }
                    #endregion
                    #region 定义parms-数据定义
                    Dictionary<string, string> parms_other = new Dictionary<string, string>();
                    try
                    {
                        if (!string.IsNullOrEmpty(parms))
                        {
                            string[] strDArr = parms.Split('&');
                            string[] ret = null;
                            for (int i = 0; i < strDArr.Length; i++)
                            {
                                if (!string.IsNullOrEmpty(strDArr[i]))
                                {
                                    ret = strDArr[i].Split('=');
                                    // Each non-empty segment must contain '='. A missing value or
                                    // a repeated name throws and is reported as a parms parse
                                    // error, and text after a second '=' is dropped, so 'a=b=c'
                                    // stores 'b'.
                                    parms_other.Add(ret[0], UrlHelper.GetUrlDecode(ret[1]));
                                }
                            }
                        }
                    }
                    catch { throw new Exception("参数“parms(接收参数)”解析异常"); }
                    #endregion
                    #region 解析指定URL规范的搜索来源栏目编号
                    // Defaults to the 'page' value. The lookups below may replace it, and their
                    // errors are swallowed so this default survives.
                    string curCatalogId = GetValueOrEmpty(parms_other, "page");
                    try
                    {
                        if (!string.IsNullOrEmpty(title) || !string.IsNullOrEmpty(more))
                        {
                            string m_title = UrlHelper.GetUrlDecode(title);
                            string m_more = UrlHelper.GetUrlDecode(more);

                            if ((-1 != m_title.IndexOf("{$Page.CurrCatalog")
                                || -1 != m_title.IndexOf("{$Temp.CatalogId}")) && (-1 != m_title.IndexOf("Name}") && -1 != m_title.IndexOf("LinkHref}"))
                                || ((-1 != m_title.IndexOf("{Page.CurrCatalog") || -1 != m_title.IndexOf("{$Temp.CatalogId}"))
                                    && (-1 != m_title.IndexOf("Name}") && -1 != m_title.IndexOf("LinkHref}")))
                                || ((-1 != m_more.IndexOf("{$Page.CurrCatalog")
                                || -1 != m_more.IndexOf("{$Temp.CatalogId}")) && (-1 != m_more.IndexOf("Name}") && -1 != m_more.IndexOf("LinkHref}")))
                                || ((-1 != m_more.IndexOf("{Page.CurrCatalog")
                                || -1 != m_more.IndexOf("{$Temp.CatalogId}")) && (-1 != m_more.IndexOf("Name}")
                                && -1 != m_more.IndexOf("LinkHref}"))))
                            {
                                // The 'catalogid' value is looked up as an article key; only when
                                // it is empty is 'jobid' looked up as a product key, the same
                                // mapping as the cached branch.
                                string m_catalogid = GetValueOrEmpty(parms_other, "catalogid");
                                if (!string.IsNullOrEmpty(m_catalogid))
                                {
                                    IORM orm = new ORMManager();
                                    IList<Article> articles = orm.FindBy<Article>(DBSource.ReadWrite,
                                        Expression.WhereKeyEqual(m_catalogid), Expression.OrderAsc("Temp$DisOrder"));
                                    if ((null != articles) && (0 != articles.Count)) { curCatalogId = articles[0].CatalogId.ToString(); }
                                }
                                else
                                {
                                    m_catalogid = GetValueOrEmpty(parms_other, "jobid");
                                    if (!string.IsNullOrEmpty(m_catalogid))
                                    {
                                        IORM orm = new ORMManager();
                                        IList<Product> products = orm.FindBy<Product>(DBSource.ReadWrite,
                                            Expression.WhereKeyEqual(m_catalogid), Expression.OrderAsc("Temp$DisOrder"));
                                        if ((null != products) && (0 != products.Count)) { curCatalogId = products[0].CatalogId.ToString(); }
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                    #endregion
                    #region 对不缓存模块进行的特定类型处理
                    string _ret = String.Empty;
                    // Modules whose plugin is named taginfo, in any case, run this class's own
                    // Excute; all others go through PluginManager by plugin name with the same
                    // argument list.
                    if ("taginfo" == modNode.PluginName.ToLower())
                    {
                        _ret = Excute(isEdit, false, pageName, pagePath, modNode.ID, width, height, name, title, skin, parmsOther, parms_other);
                    }
                    else
                    {
                        PluginManager plgMgr = (new PluginManager(modNode.PluginName));
                        // ToString is called on the plugin result, so the plugin has to return a
                        // non-null value.
                        _ret = plgMgr.ExcuteMethod("Excute", isEdit, false, pageName, pagePath, modNode.ID, width, height, name, title, skin, parmsOther, parms_other).ToString();
                    }
                    // Only the raw plugin output is stored, under the group name 'HeaderCommon'
                    // and never in edit mode, which matches the read condition above.
                    if (!string.IsNullOrEmpty(strKey) && !isEdit) { dynaCache.Add(strKey, _ret, "HeaderCommon"); }
                    // The catalog id goes in the catalogBind slot and the clink value in
                    // catalogPramsTran; ExcuteModuleBase falls back from the first to the second
                    // when the id is empty.
                    header = ExcuteModuleBase(isEdit, pageName, isOutPut_pageInfo, id, width, height, name, title, tlink, more, link, skin, _ret, modHeight, curCatalogId, isOutPut_catalogBind);
                    #endregion
                    #endregion
                }
            }
            catch (Exception ex) { throw new Exception(String.Format(StringTable.at(1942896746), ex.Message)); }
            return header;
        }

        /// <summary>
        /// With neither title nor skin it emits a single block around ret. Otherwise it emits an
        /// outer block holding an optional 'more' bar, an optional title bar and a body block. The
        /// catalog id and the clink value feed BuildPageLink and the bar links.
        /// </summary>
        public string ExcuteModuleBase(bool isEdit, string pageName, string pageListName, string id, string width, string height, string name, string title, string tlink, string more, string link, string skin, string ret, string modheight, string catalogBind, string catalogPramsTran)
        {
            #region 底层模块渲染
            StringBuilder sb = null;
            string[] fArr = null;
            #region 底层模块渲染-业务数据定义
            // Every rendering error, such as an http link without '|', is rethrown here with only
            // its message, so the original exception type and stack are lost.
            try
            {
                sb = new StringBuilder();

                // Sizes arrive as text such as '200px' or '100%'; 'px' is stripped here and added
                // back below only to plain values.
                width = width.ToLower().Replace("px", string.Empty).Trim();
                height = height.ToLower().Replace("px", string.Empty).Trim();
                // An empty catalog id falls back to the clink value passed as catalogPramsTran.
                catalogBind = string.IsNullOrEmpty(catalogBind) ? catalogPramsTran : catalogBind;

                // A non-empty page info replaces pageName for the BuildPageLink calls.
                pageName = string.IsNullOrEmpty(pageListName) ? pageName : pageListName;

                if (isEdit)
                {
                    // Edit mode ignores modheight and only turns 'auto' into 'auto!important'.
                    height = ("auto" == height.ToLower()) ? "auto!important" : height;
                }
                else
                {
                    modheight = string.IsNullOrEmpty(modheight) ? string.Empty : modheight;
                    // Outside edit mode a modheight of 'auto' forces height to '%', which then
                    // gets no px. For example, height '300px' with modheight 'auto' gives '%', and
                    // with modheight '' gives '300px'.
                    height = ("auto" == modheight.ToLower()) ? "%" : height;
                    height = ("auto" == height.ToLower()) ? "auto!important" : height;
                }
                // Suffixed after the "auto" check above, whose "auto!important" keeps no px.
                width = ((-1 != width.IndexOf("%")) || (-1 != width.IndexOf("!"))) ? width : width + "px";
                height = ((-1 != height.IndexOf("%")) || (-1 != height.IndexOf("!"))) ? height : height + "px";
                // With neither a title nor a skin the content gets one container and no bars.
                if (string.IsNullOrEmpty(title) && string.IsNullOrEmpty(skin))
                {
                    // A modheight of 'true' uses display:table. Other values set overflow hidden
                    // in edit mode and auto otherwise, and edit mode also adds the en-s class and
                    // contenteditable='false'.
                    if ("true" == modheight)
                    {
                        sb.Append(isEdit
                            ? String.Format("<div id='{0}' style='width:{1};height:{2};display:table;' class='en-s' contenteditable='false'>", id, width, height)
                            : String.Format("<div id='{0}' style='width:{1};height:{2};display:table;'>", id, width, height));
                    }
                    else
                    {
                        sb.Append(isEdit
                            ? String.Format("<div id='{0}' style='width:{1};height:{2};_height:100%;overflow:hidden;' class='en-s' contenteditable='false'>", id, width, height)
                            : String.Format("<div id='{0}' style='width:{1};height:{2};_height:100%;overflow:auto;'>", id, width, height));
                    }
                    sb.Append(ret);
                    sb.Append(StringTable.at(1942886932));
                }
                else
                {
                    // Full-width commas are replaced before decoding, so an encoded full-width
                    // comma is still full-width after decoding.
                    title = title.Replace('，', ',');
                    // fArr starts as two empty strings, so bar text is written without a link when
                    // no link is given.
                    fArr = new string[] { string.Empty, string.Empty };
                    name = UrlHelper.GetUrlDecode(name);
                    title = UrlHelper.GetUrlDecode(title);
                    tlink = UrlHelper.GetUrlDecode(tlink);
                    more = UrlHelper.GetUrlDecode(more);
                    link = UrlHelper.GetUrlDecode(link);
                    skin = UrlHelper.GetUrlDecode(skin);

                    if ("true" == modheight)
                    {
                        sb.Append(isEdit
                            ? String.Format("<div id='{0}' style='width:{1};height:{2};{3}padding:0;margin:0;float:left;display:table;' class='en-s' contenteditable='false'>", id, width, height, (string.IsNullOrEmpty(skin) ? string.Empty : "border:" + skin + ";"))
                            : String.Format("<div id='{0}' style='width:{1};height:{2};{3}padding:0;margin:0;float:left;display:table;'>", id, width, height, (string.IsNullOrEmpty(skin) ? string.Empty : "border:" + skin + ";")));
                    }
                    else
                    {
                        sb.Append(isEdit
                            ? String.Format("<div id='{0}' style='width:{1};height:{2};{3}padding:0;margin:0;float:left;_height:100%;overflow:hidden;' class='en-s' contenteditable='false'>", id, width, height, (string.IsNullOrEmpty(skin) ? string.Empty : "border:" + skin + ";"))
                            : String.Format("<div id='{0}' style='width:{1};height:{2};{3}padding:0;margin:0;float:left;_height:100%;overflow:auto;'>", id, width, height, (string.IsNullOrEmpty(skin) ? string.Empty : "border:" + skin + ";")));
                    }
                    // The 'more' bar is written before the title bar.
                    if (!string.IsNullOrEmpty(more))
                    {
                        sb.Append(String.Format("<div style='height:25px;line-height:25px;text-align:right;{0}'>", string.IsNullOrEmpty(skin) ? string.Empty : string.Format("border-bottom:{0};", skin)));
                        if (!(string.IsNullOrEmpty(link)))
                        {
                            GlobalContext context = new GlobalContext();//全局数据源(请求端)
                            if (-1 != link.IndexOf("http://"))
                            {
                                string[] linkArr = link.Split('|');
                                // With rewriting on (IsUrlRewrite == 1), the clink value is
                                // appended as '&' text and the whole link goes through RewriteUrl.
                                // Otherwise it is passed separately as the fourth GetHrefArr
                                // argument.
                                if (1 == context.SysSetting.IsUrlRewrite) { fArr = StringHelper.GetHrefArr(RewriteUrl(linkArr[0] + (string.IsNullOrEmpty(catalogPramsTran) ? string.Empty : "&" + catalogPramsTran)), linkArr[1], string.Empty, string.Empty); }
                                else { fArr = StringHelper.GetHrefArr(linkArr[0], linkArr[1], string.Empty, string.IsNullOrEmpty(catalogPramsTran) ? string.Empty : "&" + catalogPramsTran); }
                            }
                            else
                            {
                                // For example, link 'list?catalogid=5' with clink 'page=2'
                                // rewrites to 'list-2-5.html', while a link without '?' keeps the
                                // appended text, as 'list&page=2.html'.
                                if (1 == context.SysSetting.IsUrlRewrite) { fArr = StringHelper.GetHrefArr(RewriteUrl(link + (string.IsNullOrEmpty(catalogPramsTran) ? string.Empty : "&" + catalogPramsTran)), "_self", string.Empty, string.Empty); }
                                else { fArr = StringHelper.GetHrefArr(link, "_self", string.Empty, string.IsNullOrEmpty(catalogPramsTran) ? string.Empty : "&" + catalogPramsTran); }
                            }
                        }
                        // fArr[0] and fArr[1] are written before and after the bar text; that is
                        // how the link wraps it.
                        sb.Append(fArr[0]);
                        if (((-1 != more.IndexOf("{$Page.CurrCatalog")) || (-1 != more.IndexOf("{$Temp.CatalogId}"))) && ((-1 != more.IndexOf("Name}")) && (-1 != more.IndexOf("LinkHref}")))
                            || ((-1 != more.IndexOf("{Page.CurrCatalog")) || (-1 != more.IndexOf("{$Temp.CatalogId}"))) && ((-1 != more.IndexOf("Name}")) && (-1 != more.IndexOf("LinkHref}"))))
                        {
                            // Only text that passes the current-catalog test goes through
                            // BuildPageLink, with pageName, the catalog id and clink; other text
                            // is written as given.
                            more = BuildPageLink(pageName, more, catalogBind, catalogPramsTran);
                        }
                        sb.Append(more);
                        sb.Append(fArr[1]);
                        sb.Append(StringTable.at(1942886932));
                    }
                    if (!string.IsNullOrEmpty(title))
                    {
                        sb.Append(String.Format("<div style='height:25px;line-height:25px;font-weight:bold;{0}{1}'>",
                            string.IsNullOrEmpty(skin) ? string.Empty : string.Format("background:{0};", skin),
                            string.Empty
                            ));
                        // Reset so that, when tlink is empty, the title bar does not reuse the
                        // link built for the 'more' bar.
                        fArr = new string[] { string.Empty, string.Empty };
                        if (!(string.IsNullOrEmpty(tlink)))
                        {
                            GlobalContext context = new GlobalContext();//全局数据源(请求端)
                            if (-1 != tlink.IndexOf("http://"))
                            {
                                string[] linkArr = tlink.Split('|');
                                if (1 == context.SysSetting.IsUrlRewrite) { fArr = StringHelper.GetHrefArr(RewriteUrl(linkArr[0] + (string.IsNullOrEmpty(catalogPramsTran) ? string.Empty : "&" + catalogPramsTran)), linkArr[1], string.Empty, string.Empty); }
                                else { fArr = StringHelper.GetHrefArr(linkArr[0], linkArr[1], string.Empty, string.IsNullOrEmpty(catalogPramsTran) ? string.Empty : "&" + catalogPramsTran); }
                            }
                            else
                            {
                                if (1 == context.SysSetting.IsUrlRewrite) { fArr = StringHelper.GetHrefArr(RewriteUrl(tlink + (string.IsNullOrEmpty(catalogPramsTran) ? string.Empty : "&" + catalogPramsTran)), "_self", string.Empty, string.Empty); }
                                else { fArr = StringHelper.GetHrefArr(tlink, "_self", string.Empty, string.IsNullOrEmpty(catalogPramsTran) ? string.Empty : "&" + catalogPramsTran); }
                            }
                        }
                        sb.Append(fArr[0]);
                        if (((-1 != title.IndexOf("{$Page.CurrCatalog")) || (-1 != title.IndexOf("{$Temp.CatalogId}"))) && ((-1 != title.IndexOf("Name}")) && (-1 != title.IndexOf("LinkHref}")))
                            || ((-1 != title.IndexOf("{Page.CurrCatalog")) || (-1 != title.IndexOf("{$Temp.CatalogId}"))) && ((-1 != title.IndexOf("Name}")) && (-1 != title.IndexOf("LinkHref}"))))
                        {
                            title = BuildPageLink(pageName, title, catalogBind, catalogPramsTran);
                        }
                        sb.Append(title);
                        sb.Append(fArr[1]);
                        sb.Append(StringTable.at(1942886932));
                    }
                    sb.Append(String.Format("<div style='{0}height:100%;dispaly:table;_overflow:auto;'>",
                        string.IsNullOrEmpty(skin) ? string.Empty : string.Format("border:{0};", skin)
                    ));
                    // ret is inserted without escaping, so it must already be HTML.
                    sb.Append(ret);
                    sb.Append(StringTable.at(1942886932));
                    sb.Append(StringTable.at(1942886932));
                }
            }
            catch (Exception ex) { throw new Exception(String.Format("底层模块渲染-业务数据定义中出现异常：{0}", ex.Message)); }
            #endregion
            return sb.ToString();
            #endregion
        }
        #endregion
    }
}
