/*
 * Runs the article section of a plugin-based web admin stage: it renders the grid page and the
 * create, modify, move and delete dialogs, returns paged article lists as JSON, and writes
 * articles through ArticleResult. Public entry points first ask the bo proxy for a right and
 * answer with code 2 and a restrict message when it is refused. The catalog tree comes from the
 * Com_CatalogEditor plugin, is pruned to permitted nodes by the ref-WhereList GetCatalogList
 * overload, and paths become ids through GetCatalogId. After a successful write the Com_Central
 * and Com_Search plugins are told to drop menus and the tree cache is cleared. The static fields
 * count, selectedCount and list are shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using Any;
using Any.Arithmetic.Tree;
using Any.Com;
using Com_User;
using Any.Core;
using Any.Core.ORM;
using Any.Engine;
using Any.Helper;
using Any.IO;
using Any.Model;

namespace Com_Article
{
    /// <summary>
    /// 文章插件管理器
    /// </summary>
    public partial class ArticleManager : IWebStageToolbar, IWebStageTopbar, ILang, IPlugin, IRights
    {
        /// <summary>
        /// 文章业务类内部实现
        /// </summary>
        private IArticlePermit bo = AopManager.CreateDynaProxy<IArticlePermit>(new ArticlePermit(), new Any.Core.AOPProcessor.PermissionProcessor());
        #region 获得页面HTML代码
        /// <summary>
        /// 文章插件管理器
        /// </summary>
        public ArticleManager()
        {

        }
        /// <summary>
        /// 页面列表总数缓存
        /// </summary>
        private static int count = -1;
        /// <summary>
        /// 批量操作前名称修改计数
        /// </summary>
        private static int selectedCount = 0;
        /// <summary>
        /// 文章内容临时存储区
        /// </summary>
        private static Dictionary<string, string> list = new Dictionary<string, string>();
        /// <summary>
        /// 获得整个模块的HTML代码
        /// </summary>
        /// <param name="catalogPath">栏目路径</param>
        /// <returns>整个模块的HTML代码</returns>
        public string GetArticle(string catalogPath)
        {
            // Holds the final page; it stays empty only if an exception is thrown, and in that
            // case the outer catch rethrows, so a caller never receives an empty string from a
            // normal return.
            string result = string.Empty;
            try
            {
                // The Browse check comes before any tree loading, so a caller without the right
                // gets just the restrict icon and message and no catalog request is made to the
                // catalog editor plugin.
                bool isPermit = this.bo.Browse();
                if (!isPermit)
                {
                    return GetCssIconRestrict() + GetRestrictMessage();
                }
                StringBuilder html = new StringBuilder();
                StringBuilder leftArea = new StringBuilder();
                StringBuilder topMenu = new StringBuilder();
                // Two relative root paths are prepared here: the site node icon path and the
                // plugin's own icon directory, the latter formed by placing the plugin key into
                // the directory format.
                string image = IOHelper.GetRelativeRootPath(GetCssIconNodeSite());
                string imageTree = IOHelper.GetRelativeRootPath(string.Format(GetCssDirIconUrl(), GetPluginKey()));
                int pageIndex = 0;

                // The tree load has its own try so a failure is rethrown with the tree-specific
                // message; the outer catch then wraps that message again in the index message and
                // logs it, so the logged text carries both prefixes.
                TreeList<CatalogTreeNode> tree = null;
                try
                {
                    tree = GetCatalogList();
                    // A null path is normalised to an empty string so later comparisons and
                    // GetCatalogId, which calls Split on the path, do not dereference null.
                    catalogPath = string.IsNullOrEmpty(catalogPath) ? string.Empty : catalogPath;
                }
                catch (Exception ex)
                {
                    string message = string.Format(GetCssMessageExceptionTree(),
                        ex.Message);
                    throw new Exception(message);
                }
                // Finds the first catalog node, in depth-first tree order, for which the
                // ArticleSort check passes; it is null when no node passes, and then catalogPath
                // and pageIndex keep their incoming and zero values.
                TreeNode<CatalogTreeNode> node = GetIndexCatalogPath(tree);
                if (null != node)
                {
                    // For a top-level hit the caller's path is kept only when the first top-level
                    // node itself is permitted; otherwise the path is switched to the hit node's
                    // name. Example: tree [A (not permitted), B (permitted)] with path "A" becomes
                    // path "B", and pageIndex is then resolved from "B".
                    if (0 == node.Depth)
                    {
                        if (0 == tree.Count || !this.bo.ArticleSort(tree[0].ID.ToString()))
                        {
                            catalogPath = node.Value.Name;
                        }
                        // The id is resolved from the (possibly replaced) path rather than taken
                        // from node, so an empty or unmatched path yields 0; the long id is
                        // narrowed to int here.
                        pageIndex = (int)GetCatalogId(tree, catalogPath, 0);
                    }
                    else
                    {
                        // For a deeper hit only that node's own name is used as the path, not its
                        // full ancestor path, and its ID becomes the selected index directly.
                        catalogPath = node.Value.Name;
                        pageIndex = (int)node.ID;
                    }
                }
                // The grid parameter block is written as a fixed sequence of script fragments; the
                // numbers 0, 1, 1 are filled into the first, second and third fragments
                // positionally, and the append order is the order the client receives them.
                html.Append(GetJsParamsGridBegin());
                html.Append(string.Format(GetJsParamsGridFirst(), 0));
                html.Append(string.Format(GetJsParamsGridSecond(), 1));
                html.Append(string.Format(GetJsParamsGridThird(), 1));
                html.Append(GetJsParamsGridEnd());
                html.Append(GetJsParamsBegin());
                // The site icon path and the plugin icon directory (wrapped in the list icon URL
                // format) are passed to the client as the two image bases.
                html.Append(string.Format(GetJsParamsHtml(), image));
                html.Append(string.Format(GetJsParamsHtmlDesign(), string.Format(GetCssUlIconUrl(), imageTree)));

                #region 页面HTML代码参数拼装
                // The setter markup is assembled from five fragments with two end-line closers;
                // wrapping a fragment in string.Format with no arguments still parses braces, so
                // doubled braces are unescaped and any unescaped placeholder in those fragments
                // would throw a FormatException.
                StringBuilder setter = new StringBuilder();
                setter.Append(string.Format(GetCssSetterFirst()));
                setter.Append(string.Format(GetCssSetterSecond()));
                setter.Append(string.Format(GetCssSetterThird()));
                setter.Append(string.Format(GetCssHtmlEndLine()));
                setter.Append(string.Format(GetCssSetterFourth()));
                setter.Append(GetCssSetterFifth());
                setter.Append(string.Format(GetCssHtmlEndLine()));
                html.Append(string.Format(GetJsParamsSetterBegin()));
                html.Append(string.Format(GetJsParamsSetterTitle()));
                html.Append(string.Format(GetJsParamsSetter(), setter.ToString()));
                // The selected node id computed above is handed to the client together with the
                // catalog path so the tree opens on the same catalog.
                html.Append(string.Format(GetJsParamsSiteSelected(), pageIndex));
                html.Append(string.Format(GetJsParamsCatalogPath(), catalogPath));
                // Six grid columns are described by three parallel arrays of equal length: keys,
                // localised names and widths; index i in each array belongs to the same column, so
                // adding a column means extending all three together.
                string langKey = GetClientColumnKeySix();
                string[] keys = new string[] { GetClientColumnKeyOne(), "ArticleControlTitle", GetClientColumnKeyThree(),
                    "ArticleControlCreateTime", GetClientColumnKeyFive(), GetClientColumnKeySix() };
                string[] styles = new string[] { GetCssColumnWidthOne(), GetCssColumnWidthTwo(), GetCssColumnWidthThree(),
                    GetCssColumnWidthFour(), GetCssColumnWidthThree(), GetCssColumnWidthFour() };
                // Each column title is looked up by its key through GetNodeName; a key with no
                // language entry gives an empty title rather than an error.
                string[] names = new string[keys.Length];
                for (int i = 0; i < keys.Length; i++)
                {
                    names[i] = GetNodeName(keys[i]);
                }
                // The sixth column key serves both as the language key sent here and as the
                // default sort key, and the search text starts empty.
                html.Append(string.Format(GetJsParamsLang(), GetNodeName(langKey)));
                html.Append(string.Format(GetJsParamsSortKey(), GetClientColumnKeySix()));
                html.Append(string.Format(GetJsParamsSortMode(), GetCssSortModeDefault()));
                html.Append(string.Format(GetJsParamsSearch(), string.Empty));
                // Keys, names and widths are joined with the same separator so the client can
                // split them back into three aligned lists.
                html.Append(string.Format(GetJsParamsColumnKeys(), string.Join(GetCssColumnSplit(), keys)));
                html.Append(string.Format(GetJsParamsColumnNames(), string.Join(GetCssColumnSplit(), names)));
                html.Append(string.Format(GetJsParamsColumnWidths(), string.Join(GetCssColumnSplit(), styles)));
                html.Append(string.Format(GetJsParamsGridInit()));
                html.Append(GetJsParamsGridEnd());
                #endregion

                // The left area gets the icon stylesheet fragment, filled with the icon directory
                // and the lowercased plugin key.
                leftArea.Append(string.Format(GetCssArticleIconCss(), imageTree, GetPluginKey().ToLower()));
                IWebStage stage = new WebStageManager();
                // The total passed is the static count, which is -1 until GetDataPaging has run
                // once in this process and afterwards holds the last queried or adjusted total.
                result = stage.GetHtmlForWebGridInit(GetPluginKey(), GetNodeName(GetPluginKey()), false, count,
                    string.Empty, html.ToString(), leftArea.ToString(), topMenu.ToString());
            }
            catch (Exception ex)
            {
                // Any failure is logged at error level and rethrown as a new Exception carrying
                // only the formatted message, so callers see the text but not the original
                // exception object or its stack.
                string message = string.Format(GetCssMessageExceptionIndex(), ex.Message);
                ILog log = new LogManager();
                log.Append(message, LogLevel.Error);
                throw new Exception(message);
            }
            return result;
        }
        /// <summary>
        /// 获得页面列表
        /// </summary>
        /// <param name="gridMode">列表显示方式</param>
        /// <param name="catalogPath">节点路径</param>
        /// <param name="pageIndex">页索引</param>
        /// <param name="pageSize">页面大小[为零时则不读取数据]</param>
        /// <param name="sortKey">排序字段</param>
        /// <param name="isAsc"> true:升序,false:降序</param>
        /// <param name="where">查询条件</param>
        /// <param name="pathTreeKey">快捷路径记录值</param>
        /// <returns>列表Json</returns>
        public string GetDataPaging(int gridMode, string catalogPath, int pageIndex, int pageSize, string sortKey, bool isAsc, string where, string pathTreeKey)
        {
            // The full tree is fetched first and then pruned: the pruned tree lists only reachable
            // permitted catalogs, while whereJson collects a WhereDefine condition for each
            // catalog id that had no permitted node; it stays null when nothing needed a
            // condition.
            TreeList<CatalogTreeNode> treeJson = GetCatalogList();
            WhereList whereJson = null;
            TreeList<CatalogTreeNode> tree = GetCatalogList(treeJson, ref whereJson);

            string catalog = catalogPath;
            // A leading "IndexRoot" segment sent by the client is removed before lookup, and the
            // id is then resolved against the pruned tree; an unknown path gives id 0.
            catalogPath = TreeHelper.GetPathHeadRemove(catalog, new string[] { "IndexRoot" });
            int catalogId = (int)GetCatalogId(tree, catalogPath, 0);
            // The tree JSON always starts with a synthetic root node whose count is the sum of all
            // node counts, followed by the real top-level nodes.
            string catalogJson = StringHelper.GetShort(ConvertHelper.GetJsonFromObject<List<TreeNode>>(GetTreeCatalogForList(tree)));
            // A ten-character fingerprint is cut from the digest of the tree JSON, starting at
            // index 6 and uppercased; the client sends it back as pathTreeKey, and a match lets
            // the response omit the tree JSON.
            string catalogMD5 = SecurityHelper.GetMD5(catalogJson).Substring(6, 10).ToUpper();
            if (!string.IsNullOrEmpty(sortKey))
            {
                // The sort key is reduced to word characters and dots, then the "ArticleControl"
                // prefix used by the grid column keys is removed. Example:
                // "ArticleControlCreateTime" becomes "CreateTime", and "Title; x" becomes
                // "Titlex".
                sortKey = Regex.Replace(sortKey, @"[^\w\.]", string.Empty).Replace("ArticleControl", string.Empty);
            }

            IORM orm = new ORMManager();
            WhereList whereNew = null;
            if (null != whereJson)
            {
                whereNew = GetClientRootLower() == catalogPath.ToLower() || string.IsNullOrEmpty(catalogPath) ?
                string.IsNullOrEmpty(where) ? whereJson : WhereList.Begin(Expression.WhereLike("O_Title",
                ClearHtml(where))).AndChild(whereJson) :
                WhereList.Begin(Expression.WhereLike("O_Title", ClearHtml(where))).And(Expression.WhereEqual("B_CatalogId", catalogId.ToString())).AndChild(whereJson);
            }
            else
            {
                // Without conditions the same three cases apply, except that the root with no
                // search text gives null, which later selects the unconditioned count query.
                whereNew = GetClientRootLower() == catalogPath.ToLower() || string.IsNullOrEmpty(catalogPath) ?
                string.IsNullOrEmpty(where) ? null : WhereList.Begin(Expression.WhereLike("O_Title", ClearHtml(where))) :
                WhereList.Begin(Expression.WhereLike("O_Title", ClearHtml(where))).And(Expression.WhereEqual("B_CatalogId", catalogId.ToString()));
            }
            List<Article> lists = null;
            // The static count is overwritten with the total for this query, so GetArticle,
            // Create, Copy and Delete all start from the figure of the latest list request.
            count = null == whereNew ? orm.FindAllCount<Article>() : orm.FindCountBys<Article>(whereNew);
            // A page size of zero skips the row query entirely, so only the count, the tree and an
            // empty row set are returned.
            if (0 != pageSize)
            {
                lists = orm.FindPagingBys<Article>(whereNew, OrderList.Begin(isAsc ? Expression.OrderAsc(sortKey) : Expression.OrderDesc(sortKey)), pageSize, pageIndex, count);
            }
            List<string> ids = new List<string>();
            List<string> names = new List<string>();
            List<string> images = new List<string>();
            List<List<string>> rows = new List<List<string>>();
            // Each row has four columns in fixed order: creator name, create time, editor name,
            // edit time. A time older than one day uses the full format, a newer one the short
            // format. Example: 30 hours gives TotalDays 1.25, so the full format; 5 hours gives
            // about 0.21, so the short one.
            TimeSpan dateSpan = new TimeSpan();
            DateTime date = DateTime.Now;
            if (null != lists)
            {
                foreach (Article list in lists)
                {
                    ids.Add(list.Id.ToString());
                    names.Add(list.Title);
                    // The small icon shows whether an article has an image: an empty Image field
                    // selects the content icon, any other value the image icon.
                    images.Add(string.IsNullOrEmpty(list.Image) ? GetCssSmallImageContent() : GetCssSmallImageImage());
                    List<string> cols = new List<string>();
                    cols.Add(list.CreateName);
                    date = DateHelper.GetDateFromLong(list.CreateTime);
                    dateSpan = DateTime.Now - date;
                    cols.Add(date.ToString(1 < dateSpan.TotalDays ? GetCssNormalDateTimeFormat() : GetCssNormalDateTimeFormatShort()));
                    cols.Add(list.EditName);
                    date = DateHelper.GetDateFromLong(list.EditTime);
                    dateSpan = DateTime.Now - date;
                    cols.Add(date.ToString(1 < dateSpan.TotalDays ? GetCssNormalDateTimeFormat() : GetCssNormalDateTimeFormatShort()));
                    rows.Add(cols);
                }
            }
            IWebGrid wg = new WebGridManager();
            FileResult<FilePath> fr = null;
            // Without a pathTreeKey the response always carries the path, tree JSON and
            // fingerprint; with one, the tree JSON is sent only when the key differs from the
            // current fingerprint, compared after uppercasing the key.
            if (string.IsNullOrEmpty(pathTreeKey))
            {
                // A gridMode of 1 selects the first display mode passed as true; any other value,
                // including 0, selects the other one.
                fr = wg.GetWebGridPageHtml<FilePath, FileResult<FilePath>>(
                    1 == gridMode,
                    ids, names, images, rows, count, pageIndex, pageSize, new FilePath(catalogPath, catalogJson, catalogMD5.ToUpper()));
            }
            else
            {
                fr = wg.GetWebGridPageHtml<FilePath, FileResult<FilePath>>(
                    1 == gridMode,
                    ids, names, images, rows, count, pageIndex, pageSize,
                    pathTreeKey.ToUpper() == catalogMD5 ? new FilePath(catalogPath) : new FilePath(catalogPath, catalogJson, catalogMD5.ToUpper()));
            }
            GlobalContext global = new GlobalContext();
            // A second pass marks unaudited articles by index: it assumes the grid result holds
            // one row per article in the same order as lists, and writes the audit image into
            // SubTitle only where IsAudit is 0.
            if (null != lists)
            {
                int index = 0;
                string status = string.Empty;
                foreach (Article model in lists)
                {
                    status = string.Empty;
                    if (0 == model.IsAudit)
                    {
                        status = GetCssAduitImage();
                    }
                    fr.Rows[index].SubTitle = status;
                    index++;
                }
            }
            // The result object is serialised to JSON and then shortened by StringHelper.GetShort
            // before it leaves the method.
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<FileResult<FilePath>>(fr));
        }
        /// <summary>
        /// 获得创建页面
        /// </summary>
        /// <param name="path">路径</param>
        /// <returns>创建页面</returns>
        public string GetCreateWin(string path)
        {
            // Result codes used by every dialog and action in this class: 1 success, 0 failure
            // with a message, 2 no right with the restrict message.
            bool isPermit = this.bo.Create();
            WinResult winJson = null;
            if (isPermit)
            {
                try
                {
                    // GetWinArticle called with null model and detail builds the create layout,
                    // with a tree selector instead of a fixed catalog and empty inputs.
                    winJson = new WinResult(1, string.Empty, GetNodeName("IndexButtonCreate"),
                    GetWinArticle(path, null, null));
                }
                catch
                {
                    // The exception is discarded here; the client only receives the create
                    // button's name as the failure text.
                    winJson = new WinResult(0, GetNodeName("IndexButtonCreate"));
                }
            }
            else
            {
                winJson = new WinResult(2, GetRestrictMessage());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(winJson));
        }
        /// <summary>
        /// 获得修改页面
        /// </summary>
        /// <param name="path">路径</param>
        /// <param name="ids">文章IDs，只传其中第一个项</param>
        /// <returns>修改页面</returns>
        public string GetModifyWin(string path, List<string> ids)
        {
            // Opening the modify dialog needs the same Modify right as saving a change.
            bool isPermit = this.bo.Modify();
            WinResult winJson = null;
            if (isPermit)
            {
                try
                {
                    List<Article> lists = new List<Article>();
                    List<ArticleDetail> listResults = new List<ArticleDetail>();
                    ArticleResult result = new ArticleResult();
                    // ArticleResult.GetList fills both lists for the given ids; only the first
                    // article and first detail are used, and an empty result makes lists[0] throw,
                    // which ends in a code-0 answer carrying the exception message.
                    result.GetList(ids, ref lists, ref listResults);
                    StringBuilder js = new StringBuilder();

                    GlobalContext global = new GlobalContext();

                    // The fourth argument is the script text built in js, which stays an empty
                    // string.
                    winJson = new WinResult(1, string.Empty, GetNodeName("IndexButtonModify"),
                        GetWinArticle(path, lists[0], listResults[0]), js.ToString());
                }
                catch (Exception ex)
                {
                    winJson = new WinResult(0, GetNodeName("IndexButtonModify") + ex.Message);
                }
            }
            else
            {
                winJson = new WinResult(2, GetRestrictMessage());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(winJson));
        }
        /// <summary>
        /// 获得移动页面
        /// </summary>
        /// <param name="path">路径</param>
        /// <returns>移动页面</returns>
        public string GetMoveWin(string path)
        {
            // Moving is gated by the Modify right, not by a separate move right.
            bool isPermit = this.bo.Modify();
            WinResult winJson = null;
            if (isPermit)
            {
                try
                {
                    StringBuilder html = new StringBuilder();
                    StringBuilder treeHtml = new StringBuilder();
                    TreeList<CatalogTreeNode> tree = GetCatalogList();
                    // The move tree is built from the unpruned catalog tree under "IndexRoot" with
                    // strId 0, so no node is shown as current unless a node has ID 0; true keeps
                    // all checkboxes enabled, and a fresh lines list starts the connector stack
                    // empty.
                    treeHtml.Append(GetDivTreeMenuHtml(tree, "IndexRoot", 0, true, new List<bool[]>()));
                    html.Append(GetCssTableActionSplit());
                    html.Append(string.Format(GetCssTreeMenuHtml(), treeHtml.ToString()));
                    html.Append(GetCssHtmlEndLine());
                    winJson = new WinResult(1, string.Empty, GetNodeName("IndexButtonMove"), html.ToString());
                }
                catch
                {
                    winJson = new WinResult(0, GetNodeName("IndexButtonMove"));
                }
            }
            else
            {
                winJson = new WinResult(2, GetRestrictMessage());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(winJson));
        }
        /// <summary>
        /// 获得删除页面
        /// </summary>
        /// <param name="pagePath">路径</param>
        /// <param name="ids">文章IDs</param>
        /// <returns>删除页面</returns>
        public string GetDeleteWin(string pagePath, List<string> ids)
        {
            bool isPermit = this.bo.Delete();
            WinResult winJson = null;
            if (isPermit)
            {
                // The delete dialog is fixed text: a confirmation line and two radio options whose
                // labels come from the language keys; nothing here depends on which articles are
                // chosen.
                StringBuilder html = new StringBuilder(GetCssTableActionSplit());
                html.Append(string.Format(GetCssPTableHtml(), GetNodeName("IndexConfirmMessage")));
                html.Append(GetCssHtmlEndLine());
                html.Append(GetCssPHtmlBreak());
                html.Append(GetCssRadioAreaBegin());
                html.Append(string.Format(GetCssRadioAuthorHtml(), GetNodeName("IndexRadioRecoverAuthoer")));
                html.Append(string.Format(GetCssRadioReceptionHtml(), GetNodeName("IndexRadioRecoverReception")));
                html.Append(GetCssHtmlEndLine());
                html.Append(GetCssHtmlEndLine());
                // The dialog title reuses the trash icon's language entry.
                winJson = new WinResult(1, string.Empty, GetNodeName("IndexIconTrash"), html.ToString());
            }
            else
            {
                winJson = new WinResult(2, GetRestrictMessage());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(winJson));
        }
        /// <summary>
        /// 读取当前文章的临时内容
        /// </summary>
        /// <param name="randomID">对应的ID</param>
        /// <returns>文章信息</returns>
        public string GetArticleContent(string randomID)
        {
            // The temporary content store is read behind the Browse right, returning the restrict
            // markup as plain text on refusal.
            bool isPermit = this.bo.Browse();
            if (!isPermit)
            {
                return GetCssIconRestrict() + GetRestrictMessage();
            }
            // A null, empty or unknown id gives an empty string rather than an error.
            if (string.IsNullOrEmpty(randomID))
            {
                return string.Empty;
            }
            if (!ArticleManager.list.ContainsKey(randomID))
            {
                return string.Empty;
            }
            // Entries are read once: the content is removed from the static dictionary as it is
            // returned, so a second call with the same id gets an empty string.
            string content = ArticleManager.list[randomID];
            ArticleManager.list.Remove(randomID);
            return content;
        }
        #endregion
        #region Action
        /// <summary>
        /// 新建文章
        /// </summary>
        /// <param name="catalogPath">栏目路径</param>
        /// <param name="articleCatalog">栏目</param>
        /// <param name="articleTitle">值</param>
        /// <param name="articleContent">内容</param>
        /// <param name="articleCreateTime">创建时间</param>
        /// <param name="articlePriority">排序</param>
        /// <param name="articleShortTitle">短标题</param>
        /// <param name="articleTitleColor">标题颜色</param>
        /// <param name="articleTitleBold">标题粗体</param>
        /// <param name="articleTitleItalic">标题斜体</param>
        /// <param name="articleTitleUnderline">标题下划线</param>
        /// <param name="articleTitleUrl">标题链接</param>
        /// <param name="articleTitleUrlTarget">标题链接打开方式</param>
        /// <param name="articleTitleUrlAlt">标题链接提示信息</param>
        /// <param name="articleImageAuto">是否启用自动取缩略图</param>
        /// <param name="articleImageDownload">是否下载外部链接</param>
        /// <param name="articleImage">缩图</param>
        /// <param name="articleImageUrl">图片链接</param>
        /// <param name="articleImageUrlTarget">图片链接打开方式</param>
        /// <param name="articleImageUrlAlt">图片链接提示信息</param>
        /// <param name="articleDenyReview">禁止评论 0:无 1有</param>
        /// <param name="articleSubTitle">副标题</param>
        /// <param name="articleAuthor">作者</param>
        /// <param name="articleSource">来源</param>
        /// <param name="articleCopyright">版权</param>
        /// <param name="articleEditorNote">编辑记录信息</param>
        /// <param name="articleKeywords">关键字</param>
        /// <param name="articleSummary">摘要</param>
        /// <returns>操作后Json信息</returns>
        public string Create(string catalogPath, int articleCatalog, string articleTitle, string articleContent,
            string articleCreateTime, string articlePriority, string articleShortTitle,
            string articleTitleColor, string articleTitleBold, string articleTitleItalic, string articleTitleUnderline, string articleTitleUrl, string articleTitleUrlTarget, string articleTitleUrlAlt,
            string articleImageAuto, string articleImageDownload, string articleImage, string articleImageUrl, string articleImageUrlTarget, string articleImageUrlAlt,
            string articleDenyReview, string articleSubTitle, string articleAuthor, string articleSource, string articleCopyright, string articleEditorNote, string articleKeywords, string articleSummary)
        {
            // Create needs the Create right; the audit flag set later also consults the Audit
            // right.
            bool isPermit = this.bo.Create();
            AjaxResult ajaxResult = null;
            if (isPermit)
            {

                // Length limits are checked in order, editor note over 200, summary over 200,
                // keywords over 50, and the first failure is answered alone. These checks run
                // outside the try block, so a null argument here throws straight to the caller.
                if (200 < articleEditorNote.Length)
                {
                    ajaxResult = new AjaxResult(0, GetCssMessageEditNoteLength());
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ajaxResult));
                }
                else if (200 < articleSummary.Length)
                {
                    ajaxResult = new AjaxResult(0, GetCssMessageSummaryLength());
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ajaxResult));
                }
                else if (50 < articleKeywords.Length)
                {
                    ajaxResult = new AjaxResult(0, GetCssMessageKeywordsLength());
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ajaxResult));
                }
                else if (!string.IsNullOrEmpty(articleContent) && !this.bo.ArticleSize(HttpUtility.HtmlEncode(articleContent).Length))
                {
                    ajaxResult = new AjaxResult(0, GetCssMessageContentLong());
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ajaxResult));
                }
                ArticleResult articleResult = new ArticleResult();
                TreeList<CatalogTreeNode> catalogTreeList = GetCatalogList();

                // The catalog is taken from the numeric articleCatalog, not from the incoming
                // catalogPath, which is overwritten; GetCatalogId returns a non-zero numeric
                // string as the id directly, so the check that follows is what confirms it exists.
                string catalogId = articleCatalog.ToString();
                catalogPath = TreeHelper.GetPathHeadRemove(catalogId, new string[] { "IndexRoot" });
                WhereList whereList = null;
                TreeList<CatalogTreeNode> treeList = GetCatalogList(catalogTreeList, ref whereList);
                long catalogID = GetCatalogId(catalogTreeList, catalogPath, 0);
                // The id must exist in the pruned tree, that is the caller must hold the catalog
                // right for it; otherwise code 2 is returned and nothing is written.
                if (null == treeList.GetNode(catalogID))
                {
                    ajaxResult = new AjaxResult(2, GetRestrictMessage());
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ajaxResult));
                }

                Article article = new Article();
                ArticleDetail articleDetail = new ArticleDetail();
                try
                {
                    #region 赋值
                    GlobalContext global = new GlobalContext();
                    // With auditing switched off system-wide the article is audited at once; with
                    // it on, it is audited only when the creator also holds the Audit right, else
                    // IsAudit is 0 and the grid later marks it.
                    if (0 == global.SysSetting.IsOpenAudit)
                    {
                        article.IsAudit = 1;
                    }
                    else
                    {
                        article.IsAudit = this.bo.Audit() ? 1 : 0;
                    }
                    article.Id = 1;
                    article.CatalogId = articleCatalog;
                    article.Title = HttpUtility.HtmlEncode(articleTitle);
                    article.ShortTitle = HttpUtility.HtmlEncode(articleShortTitle);

                    // The three title style flags are parsed strictly; a non-numeric value throws
                    // a FormatException, which the catch below turns into a code-0 message.
                    article.IsTitleBold = int.Parse(articleTitleBold);
                    article.TitleColor = HttpUtility.HtmlEncode(articleTitleColor);
                    article.IsTitleItalic = int.Parse(articleTitleItalic);
                    article.IsTitleUnderline = int.Parse(articleTitleUnderline);

                    // When download is ticked, external images in the content are fetched first,
                    // so the auto thumbnail picked further down already points at the local copy;
                    // a manual image is fetched only when auto is off and a value was given.
                    if (GetCssChecked() == articleImageDownload)
                    {
                        articleContent = ReplaceExternalUrlImage(articleContent);
                        if (GetCssChecked() != articleImageAuto && !string.IsNullOrEmpty(articleImage))
                        {
                            articleImage = ReplaceExternalUrlOneImage(articleImage);
                        }
                    }
                    // Title link, target and alt are joined into one stored string; GetWinArticle
                    // later splits it on '|' into exactly these three parts, so this join format
                    // and that split must agree.
                    articleTitleUrl = string.Format(GetJoinUrlTarget(),
                        articleTitleUrl, string.IsNullOrEmpty(articleTitleUrlTarget) ? string.Empty : articleTitleUrlTarget, string.IsNullOrEmpty(articleTitleUrlAlt) ? string.Empty : articleTitleUrlAlt);
                    // A joined value equal to either empty-link marker, the JSON marker compared
                    // case-insensitively or the split marker compared exactly, is stored as an
                    // empty link.
                    articleTitleUrl = GetCssJson() == articleTitleUrl.ToLower() || GetJsonSplit() == articleTitleUrl ? string.Empty : articleTitleUrl;
                    article.TitleUrl = HttpUtility.HtmlEncode(articleTitleUrl);

                    // Auto mode takes the first image found in the content; the four-element
                    // result is image, link URL, target and alt, and the link parts become the
                    // image link in the same joined format as the title link.
                    if (GetCssChecked() == articleImageAuto)
                    {
                        string[] images = GetFirstImageFromHtml(articleContent);
                        article.Image = string.IsNullOrEmpty(images[0]) ? string.Empty : ProcessArticleHtml(images[0], true, false);
                        articleImageUrl = string.Format(GetJoinUrlTarget(),
                            images[1], string.IsNullOrEmpty(images[2]) ? string.Empty : images[2], string.IsNullOrEmpty(images[3]) ? string.Empty : images[3]);
                        articleImageUrl = GetCssJson() == articleImageUrl.ToLower() || GetJsonSplit() == articleImageUrl ? string.Empty : articleImageUrl;
                    }
                    else
                    {
                        article.Image = articleImage;
                        articleImageUrl = string.Format(GetJoinUrlTarget(),
                        articleImageUrl, string.IsNullOrEmpty(articleImageUrlTarget) ? string.Empty : articleImageUrlTarget, string.IsNullOrEmpty(articleImageUrlAlt) ? string.Empty : articleImageUrlAlt);
                        articleImageUrl = GetCssJson() == articleImageUrl.ToLower() || GetJsonSplit() == articleImageUrl ? string.Empty : articleImageUrl;
                    }
                    // Whichever way the image was chosen, it passes ProcessArticleHtml in single
                    // mode, which lowercases it and turns own-site absolute addresses into
                    // relative ones, before being HTML-encoded.
                    article.Image = HttpUtility.HtmlEncode(ProcessArticleHtml(article.Image, true, false));
                    article.ImageUrl = HttpUtility.HtmlEncode(articleImageUrl);

                    article.ClickCount = 0;
                    article.ReviewCount = 0;
                    int priority = 0;
                    // Priority falls back to 0 on any non-numeric input because TryParse writes 0
                    // on failure; denyReview below uses strict parsing and throws instead.
                    int.TryParse(articlePriority, out priority);
                    article.Sort = priority;
                    article.IsDenyReview = int.Parse(articleDenyReview);

                    IUser user = new UserManager();
                    // An online user is required for the creator and editor fields; without one an
                    // exception carrying the user-info message is thrown and turned into a code-0
                    // answer below.
                    User attempter = user.GetUserOnline(null);
                    if (null == attempter)
                    {
                        throw new Exception(GetCssMessageErrorUserInfo());
                    }
                    // The form supplies only a date; the current clock time, in GetCssTime format,
                    // is appended after a space before parsing, so articles given the same day
                    // still differ by the moment they were saved. DateTime.Parse uses the current
                    // culture and throws on malformed input.
                    article.CreateTime = DateHelper.GetLongFromDate(DateTime.Parse(articleCreateTime + GetCssSpace() + DateTime.Now.ToString(GetCssTime())));
                    // One timestamp serves as lock time and edit time, and the creator is also
                    // recorded as the first editor.
                    long nowTime = DateHelper.GetLongFromDate(DateTime.Now);
                    article.LockTime = nowTime;
                    article.CreateId = attempter.Id;
                    article.CreateName = attempter.Name;
                    article.EditId = attempter.Id;
                    article.EditName = attempter.Name;
                    article.EditTime = nowTime;

                    articleDetail.ArticleId = 1;
                    articleDetail.SubTitle = HttpUtility.HtmlEncode(articleSubTitle);
                    articleDetail.Author = HttpUtility.HtmlEncode(articleAuthor);
                    articleDetail.Source = HttpUtility.HtmlEncode(articleSource);
                    articleDetail.Copyright = HttpUtility.HtmlEncode(articleCopyright);
                    articleDetail.Keywords = HttpUtility.HtmlEncode(articleKeywords);
                    articleDetail.EditNote = HttpUtility.HtmlEncode(articleEditorNote);
                    // Without a summary one is derived: the content stripped of tags, cut to 200
                    // characters, then encoded; the 200-character check above applies only to a
                    // typed summary.
                    articleDetail.Summary = string.IsNullOrEmpty(articleSummary) ? HttpUtility.HtmlEncode(StringHelper.GetStringCut(TextManager.GetTextNoHtml(articleContent), 200)) : HttpUtility.HtmlEncode(articleSummary);
                    // Content is stored encoded after own-site addresses are replaced by the
                    // GetCssSrcReplace marker; GetWinArticle reverses this with the two-argument
                    // ProcessArticleHtml, which swaps the marker back for the current site
                    // address.
                    articleDetail.Content = HttpUtility.HtmlEncode(ProcessArticleHtml(articleContent, false, true));
                    #endregion
                    #region 操作
                    int refId = -1;
                    // ArticleResult.Create reports success and returns the new id through refId,
                    // which becomes the success message.
                    bool reValue = articleResult.Create(article, articleDetail, ref refId);
                    if (reValue)
                    {
                        try
                        {
                            // Both menu plugins are asked to drop their cached menus after the
                            // write; a KeyNotFoundException, raised when a plugin is absent, is
                            // ignored.
                            PluginManager loader = new PluginManager("Com_Central");
                            loader.ExcuteMethodNone("RemoveMenu", null);
                            PluginManager loaderSearch = new PluginManager("Com_Search");
                            loaderSearch.ExcuteMethodNone("RemoveMenu", null);
                        }
                        catch (KeyNotFoundException)
                        {
                            // The menu plugins are not in every build; the job goes on without them.
                        }
                        // Clearing the catalog editor's tree for this plugin makes the next tree
                        // fetch rebuild it, including the per-catalog counts shown in the tree.
                        ClearTablePageCache();
                        // The static total is bumped without re-querying; if no list was requested
                        // yet it moves from -1 to 0.
                        count++;
                        ajaxResult = new AjaxResult(1, string.Format(GetCssDefault(), refId));
                    }
                    else
                    {
                        ajaxResult = new AjaxResult(0, GetNodeName("IndexButtonCreate"));
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    try
                    {
                        // The exception message is first tried as a language key: a translation
                        // selects the second create format, no translation the first format with
                        // the raw message, and a failing lookup the fixed third message.
                        string message = GetNodeName(ex.Message);
                        if (string.IsNullOrEmpty(message))
                        {
                            ajaxResult = new AjaxResult(0, string.Format(GetCssMessageExceptionAdd(), ex.Message));
                        }
                        else
                        {
                            ajaxResult = new AjaxResult(0, string.Format(GetCssMessageExceptionAddTwo(), message));
                        }
                    }
                    catch
                    {
                        ajaxResult = new AjaxResult(0, GetCssMessageExceptionAddThree());
                    }
                }
            }
            else
            {
                ajaxResult = new AjaxResult(2, GetRestrictMessage());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ajaxResult));
        }
        /// <summary>
        /// 修改文章
        /// </summary>
        /// <param name="catalogPath">栏目路径</param>
        /// <param name="articleID">主键ID</param>
        /// <param name="articleCatalog">栏目</param>
        /// <param name="articleTitle">值</param>
        /// <param name="articleContent">内容</param>
        /// <param name="articleCreateTime">创建时间</param>
        /// <param name="isCreateTimeChange">是否更改了创建时间</param>
        /// <param name="articlePriority">排序</param>
        /// <param name="articleShortTitle">短标题</param>
        /// <param name="articleTitleColor">标题颜色</param>
        /// <param name="articleTitleBold">标题粗体</param>
        /// <param name="articleTitleItalic">标题斜体</param>
        /// <param name="articleTitleUnderline">标题下划线</param>
        /// <param name="articleTitleUrl">标题链接</param>
        /// <param name="articleTitleUrlTarget">标题链接打开方式</param>
        /// <param name="articleTitleUrlAlt">标题链接提示信息</param>
        /// <param name="articleImageAuto">是否启用自动取缩略图</param>
        /// <param name="articleImageDownload">是否下载外部链接</param>
        /// <param name="articleImage">缩图</param>
        /// <param name="articleImageUrlTarget">图片链接打开方式</param>
        /// <param name="articleImageUrl">图片链接</param>
        /// <param name="articleImageUrlAlt">图片链接提示信息</param>
        /// <param name="articleDenyReview">禁止评论 0:无 1有</param>
        /// <param name="articleSubTitle">副标题</param>
        /// <param name="articleAuthor">作者</param>
        /// <param name="articleSource">来源</param>
        /// <param name="articleCopyright">版权</param>
        /// <param name="articleEditorNote">编辑记录信息</param>
        /// <param name="articleKeywords">关键字</param>
        /// <param name="articleSummary">摘要</param>
        /// <returns>操作后Json信息</returns>
        public string Modify(string catalogPath, int articleID, int articleCatalog, string articleTitle, string articleContent,
            string articleCreateTime, string isCreateTimeChange, string articlePriority, string articleShortTitle, 
            string articleTitleColor, string articleTitleBold, string articleTitleItalic, string articleTitleUnderline, 
            string articleTitleUrl, string articleTitleUrlTarget, string articleTitleUrlAlt,string articleImageAuto, string articleImageDownload, 
            string articleImage, string articleImageUrl, string articleImageUrlTarget, string articleImageUrlAlt,
            string articleDenyReview, string articleSubTitle, string articleAuthor, string articleSource, string articleCopyright, 
            string articleEditorNote, string articleKeywords, string articleSummary)
        {
            // Modify runs its length and size checks inside the try, so a null argument here ends
            // in a code-0 message instead of escaping to the caller.
            bool isPermit = this.bo.Modify();
            AjaxResult ajaxResult = null;
            if (isPermit)
            {
                try
                {
                    if (200 < articleEditorNote.Length)
                    {
                        ajaxResult = new AjaxResult(0, GetCssMessageModifyEditNoteLength());
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ajaxResult));
                    }
                    else if (200 < articleSummary.Length)
                    {
                        ajaxResult = new AjaxResult(0, GetCssMessageModifySummaryLength());
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ajaxResult));
                    }
                    else if (50 < articleKeywords.Length)
                    {
                        ajaxResult = new AjaxResult(0, GetCssMessageModifyKeywordsLength());
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ajaxResult));
                    }
                    else if (!string.IsNullOrEmpty(articleContent) && !this.bo.ArticleSize(HttpUtility.HtmlEncode(articleContent).Length))
                    {
                        ajaxResult = new AjaxResult(0, GetCssMessageContentLong());
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ajaxResult));
                    }
                    ArticleResult articleResult = new ArticleResult();

                    TreeList<CatalogTreeNode> catalogTreeList = GetCatalogList();

                    // As in Create, the catalog comes from the numeric articleCatalog and must be
                    // present in the pruned tree, or code 2 is returned.
                    string catalogId = articleCatalog.ToString();
                    catalogPath = TreeHelper.GetPathHeadRemove(catalogId, new string[] { "IndexRoot" });
                    WhereList whereList = null;
                    TreeList<CatalogTreeNode> treeList = GetCatalogList(catalogTreeList, ref whereList);
                    long catalogID = GetCatalogId(catalogTreeList, catalogPath, 0);
                    if (null == treeList.GetNode(catalogID))
                    {
                        ajaxResult = new AjaxResult(2, GetRestrictMessage());
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ajaxResult));
                    }

                    Article article = new Article();
                    #region 赋值
                    // The article keeps its own id; IsAudit, CreateId, CreateName and LockTime are
                    // not assigned on this path.
                    article.Id = articleID;
                    article.CatalogId = articleCatalog;
                    article.Title = HttpUtility.HtmlEncode(articleTitle);
                    article.ShortTitle = HttpUtility.HtmlEncode(articleShortTitle);

                    article.IsTitleBold = int.Parse(articleTitleBold);
                    article.TitleColor = HttpUtility.HtmlEncode(articleTitleColor);
                    article.IsTitleItalic = int.Parse(articleTitleItalic);
                    article.IsTitleUnderline = int.Parse(articleTitleUnderline);

                    // The create time is rebuilt only when the change flag equals the checked
                    // value; it then uses the chosen date plus the current clock time, the same
                    // way as Create.
                    if (GetCssChecked() == isCreateTimeChange)
                    {
                        article.CreateTime = DateHelper.GetLongFromDate(DateTime.Parse(articleCreateTime + GetCssSpace() + DateTime.Now.ToString(GetCssTime())));
                    }
                    // The image download, link joining and image processing steps repeat Create
                    // exactly; see the notes there on order and on the '|' format.
                    if (GetCssChecked() == articleImageDownload)
                    {
                        articleContent = ReplaceExternalUrlImage(articleContent);
                        if (GetCssChecked() != articleImageAuto && !string.IsNullOrEmpty(articleImage))
                        {
                            articleImage = ReplaceExternalUrlOneImage(articleImage);
                        }
                    }
                    articleTitleUrl = string.Format(GetJoinUrlTarget(),
                        articleTitleUrl, string.IsNullOrEmpty(articleTitleUrlTarget) ? string.Empty : articleTitleUrlTarget, string.IsNullOrEmpty(articleTitleUrlAlt) ? string.Empty : articleTitleUrlAlt);
                    articleTitleUrl = GetCssJson() == articleTitleUrl.ToLower() || GetJsonSplit() == articleTitleUrl ? string.Empty : articleTitleUrl;
                    article.TitleUrl = HttpUtility.HtmlEncode(articleTitleUrl);

                    if (GetCssChecked() == articleImageAuto)
                    {
                        string[] images = GetFirstImageFromHtml(articleContent);
                        article.Image = string.IsNullOrEmpty(images[0]) ? string.Empty : ProcessArticleHtml(images[0], true, false);
                        articleImageUrl = string.Format(GetJoinUrlTarget(),
                            images[1], string.IsNullOrEmpty(images[2]) ? string.Empty : images[2], string.IsNullOrEmpty(images[3]) ? string.Empty : images[3]);
                        articleImageUrl = GetCssJson() == articleImageUrl.ToLower() || GetJsonSplit() == articleImageUrl ? string.Empty : articleImageUrl;
                    }
                    else
                    {
                        article.Image = articleImage;
                        articleImageUrl = string.Format(GetJoinUrlTarget(),
                        articleImageUrl, string.IsNullOrEmpty(articleImageUrlTarget) ? string.Empty : articleImageUrlTarget, string.IsNullOrEmpty(articleImageUrlAlt) ? string.Empty : articleImageUrlAlt);
                        articleImageUrl = GetCssJson() == articleImageUrl.ToLower() || GetJsonSplit() == articleImageUrl ? string.Empty : articleImageUrl;
                    }
                    article.Image = HttpUtility.HtmlEncode(ProcessArticleHtml(article.Image, true, false));
                    article.ImageUrl = HttpUtility.HtmlEncode(articleImageUrl);

                    article.ClickCount = 0;
                    article.ReviewCount = 0;
                    int priority = 0;
                    int.TryParse(articlePriority, out priority);
                    article.Sort = priority;
                    article.IsDenyReview = int.Parse(articleDenyReview);

                    // An online user is required; they become the editor with the current time as
                    // edit time.
                    IUser user = new UserManager();
                    User attempter = user.GetUserOnline(null);
                    if (null == attempter)
                    {
                        throw new Exception(GetCssMessageErrorUserInfo());
                    }
                    article.EditId = attempter.Id;
                    article.EditName = attempter.Name;
                    article.EditTime = DateHelper.GetLongFromDate(DateTime.Now);

                    ArticleDetail articleDetail = new ArticleDetail();
                    articleDetail.ArticleId = articleID;
                    articleDetail.SubTitle = HttpUtility.HtmlEncode(articleSubTitle);
                    articleDetail.Author = HttpUtility.HtmlEncode(articleAuthor);
                    articleDetail.Source = HttpUtility.HtmlEncode(articleSource);
                    articleDetail.Copyright = HttpUtility.HtmlEncode(articleCopyright);
                    articleDetail.Keywords = HttpUtility.HtmlEncode(articleKeywords);
                    articleDetail.EditNote = HttpUtility.HtmlEncode(articleEditorNote);
                    articleDetail.Summary = string.IsNullOrEmpty(articleSummary) ? HttpUtility.HtmlEncode(StringHelper.GetStringCut(TextManager.GetTextNoHtml(articleContent), 200))
                        : HttpUtility.HtmlEncode(articleSummary);
                    // Content is stored with own-site addresses replaced by the marker, the form
                    // GetWinArticle expects when reopening.
                    articleDetail.Content = HttpUtility.HtmlEncode(ProcessArticleHtml(articleContent, false, true));
                    #endregion
                    #region 操作
                    // No count adjustment follows a modify because the number of articles does not
                    // change.
                    bool reValue = articleResult.Modify(article, articleDetail);
                    if (reValue)
                    {
                        try
                        {
                            PluginManager loader = new PluginManager("Com_Central");
                            loader.ExcuteMethodNone("RemoveMenu", null);
                            PluginManager loaderSearch = new PluginManager("Com_Search");
                            loaderSearch.ExcuteMethodNone("RemoveMenu", null);
                        }
                        catch (KeyNotFoundException)
                        {
                            // The menu plugins are not in every build; the job goes on without them.
                        }
                        ClearTablePageCache();
                        ajaxResult = new AjaxResult(1, string.Format(GetCssDefault(), article.Id));
                    }
                    else
                    {
                        ajaxResult = new AjaxResult(0, GetNodeName("IndexButtonModify"));
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    try
                    {
                        // The message formats are chosen the other way round from Create: no
                        // translation gives the second modify format with the raw message, a
                        // translation the first.
                        string message = GetNodeName(ex.Message);
                        if (string.IsNullOrEmpty(message))
                        {
                            ajaxResult = new AjaxResult(0, string.Format(GetCssMessageExceptionModifyTwo(), ex.Message));
                        }
                        else
                        {
                            ajaxResult = new AjaxResult(0, string.Format(GetCssMessageExceptionModify(), message));
                        }
                    }
                    catch
                    {
                        ajaxResult = new AjaxResult(0, GetCssMessageExceptionModifyThree());
                    }
                }
            }
            else
            {
                ajaxResult = new AjaxResult(2, GetRestrictMessage());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ajaxResult));
        }
        /// <summary>
        /// 文章修改名称
        /// </summary>
        /// <param name="path">栏目路径</param>
        /// <param name="ids">文章IDs</param>
        /// <param name="title">名称</param>
        /// <returns>操作后Json信息</returns>
        public string ModifyName(string path, List<string> ids, string title)
        {
            // Renaming needs the Modify right; there is no try here, so failures in ArticleResult
            // propagate to the caller.
            bool isPermit = this.bo.Modify();
            AjaxResult ajaxResult = null;
            if (isPermit)
            {
                ArticleResult articleResult = new ArticleResult();
                // ArticleResult.GetModel picks the article from the id list; only its Title is
                // replaced, HTML-encoded, before the whole model is written back.
                Article article = articleResult.GetModel(ids);
                article.Title = HttpUtility.HtmlEncode(title);
                bool reValue = articleResult.UpdateModel(article);
                if (reValue)
                {
                    try
                    {
                        PluginManager loader = new PluginManager("Com_Central");
                        loader.ExcuteMethodNone("RemoveMenu", null);
                        PluginManager loaderSearch = new PluginManager("Com_Search");
                        loaderSearch.ExcuteMethodNone("RemoveMenu", null);
                    }
                    catch (KeyNotFoundException)
                    {
                        // The menu plugins are not in every build; the job goes on without them.
                    }
                    ClearTablePageCache();
                    // The success message echoes the raw title as typed, not the encoded stored
                    // form.
                    ajaxResult = new AjaxResult(1, string.Format(GetCssDefault(), title));
                }
                else
                {
                    ajaxResult = new AjaxResult(0, GetNodeName("IndexButtonModify"));
                }
            }
            else
            {
                ajaxResult = new AjaxResult(2, GetRestrictMessage());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ajaxResult));
        }
        /// <summary>
        /// 移动文章栏目
        /// </summary>
        /// <param name="ids">文章IDs</param>
        /// <param name="catalogPath">当前栏目路径</param>
        /// <returns>操作后Json信息</returns>
        public string Move(List<string> ids, string catalogPath)
        {
            bool isPermit = this.bo.Modify();
            AjaxResult ajaxResult = null;
            if (isPermit)
            {
                try
                {
                    ArticleResult articleResult = new ArticleResult();
                    TreeList<CatalogTreeNode> catalogTreeList = GetCatalogList();
                    string path = catalogPath;
                    // The target path is stripped of "IndexRoot" and resolved against the full
                    // tree; an empty path is the root, resolves to 0 and skips the right check, so
                    // articles can be moved to catalog 0.
                    catalogPath = TreeHelper.GetPathHeadRemove(path, new string[] { "IndexRoot" });
                    long catalogID = GetCatalogId(catalogTreeList, catalogPath, 0);
                    WhereList whereList = null;
                    TreeList<CatalogTreeNode> treeList = GetCatalogList(catalogTreeList, ref whereList);

                    // A named target must appear in the pruned tree, otherwise code 2 is returned
                    // and nothing moves.
                    if (!string.IsNullOrEmpty(catalogPath) && null == treeList.GetNode(catalogID))
                    {
                        ajaxResult = new AjaxResult(2, GetRestrictMessage());
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ajaxResult));
                    }
                    // All listed ids are moved in one UpdateModel call; the success message
                    // reports how many ids were sent.
                    bool reValue = articleResult.UpdateModel(ids, catalogID);
                    if (reValue)
                    {
                        try
                        {
                            PluginManager loader = new PluginManager("Com_Central");
                            loader.ExcuteMethodNone("RemoveMenu", null);
                            PluginManager loaderSearch = new PluginManager("Com_Search");
                            loaderSearch.ExcuteMethodNone("RemoveMenu", null);
                        }
                        catch (KeyNotFoundException)
                        {
                            // The menu plugins are not in every build; the job goes on without them.
                        }
                        ClearTablePageCache();
                        ajaxResult = new AjaxResult(1, string.Format(GetCssDefault(), ids.Count));
                    }
                    else
                    {
                        ajaxResult = new AjaxResult(0, GetNodeName("IndexButtonMove"));
                    }
                }
                catch
                {
                    ajaxResult = new AjaxResult(0, GetNodeName("IndexButtonMove"));
                }
            }
            else
            {
                ajaxResult = new AjaxResult(2, GetRestrictMessage());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ajaxResult));
        }
        /// <summary>
        /// 复制文章
        /// </summary>
        /// <param name="catalogPath">栏目路径</param>
        /// <param name="ids">文章IDs</param>
        /// <returns>操作后Json信息</returns>
        public string Copy(string catalogPath, List<string> ids)
        {
            // Copying needs the Modify right and the same target check as Move, with an empty path
            // accepted.
            bool isPermit = this.bo.Modify();
            AjaxResult ajaxResult = null;
            if (isPermit)
            {
                TreeList<CatalogTreeNode> catalogTreeList = GetCatalogList();
                string path = catalogPath;
                catalogPath = TreeHelper.GetPathHeadRemove(path, new string[] { "IndexRoot" });
                WhereList whereList = null;
                TreeList<CatalogTreeNode> treeList = GetCatalogList(catalogTreeList, ref whereList);
                long catalogID = GetCatalogId(catalogTreeList, catalogPath, 0);
                if (!string.IsNullOrEmpty(catalogPath) && null == treeList.GetNode(catalogID))
                {
                    ajaxResult = new AjaxResult(2, GetRestrictMessage());
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ajaxResult));
                }
                ArticleResult result = new ArticleResult();
                // An empty selection is answered with the no-selection message before any copy
                // starts.
                if (0 >= ids.Count)
                {
                    ajaxResult = new AjaxResult(0, GetNodeName("IndexMessageNoSelected"));
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ajaxResult));
                }
                try
                {
                    string name = string.Empty;
                    int articleID = 0;
                    foreach (string id in ids)
                    {
                        // Each copy gets a name from the static selectedCount, which only grows,
                        // so names stay distinct across calls. Example: a first call with two ids
                        // uses 1 and 2, a later call with one id uses 3.
                        selectedCount++;
                        name = string.Format(GetCssJsonJoin(), GetCssDefault(), selectedCount.ToString());
                        // A non-numeric id becomes 0, since TryParse writes 0 on failure.
                        int.TryParse(id, out articleID);
                        result.Copy(articleID, name);
                    }
                    try
                    {
                        PluginManager loader = new PluginManager("Com_Central");
                        loader.ExcuteMethodNone("RemoveMenu", null);
                        PluginManager loaderSearch = new PluginManager("Com_Search");
                        loaderSearch.ExcuteMethodNone("RemoveMenu", null);
                    }
                    catch (KeyNotFoundException)
                    {
                        // The menu plugins are not in every build; the job goes on without them.
                    }
                    ClearTablePageCache();
                    ajaxResult = new AjaxResult(1, string.Format(GetCssDefault(), ids.Count));
                    // The total is raised by the number of ids after all copies ran, whatever each
                    // individual Copy returned.
                    count += ids.Count;
                }
                catch (Exception ex)
                {
                    // An exception from any copy stops the loop; copies already made stay, and the
                    // message carries the exception text.
                    ajaxResult = new AjaxResult(0, string.Format(GetCssMessageErrorCopy(), ex.Message));
                }
            }
            else
            {
                ajaxResult = new AjaxResult(2, GetRestrictMessage());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ajaxResult));
        }
        /// <summary>
        /// 审核
        /// </summary>
        /// <param name="catalogPath">栏目路径</param>
        /// <param name="ids">文章IDs</param>
        /// <returns>操作后Json信息</returns>
        public string Audit(string catalogPath, List<string> ids)
        {
            // Auditing uses its own right and the same target-catalog check as Move and Copy.
            bool isPermit = this.bo.Audit();
            AjaxResult ajaxResult = null;
            if (isPermit)
            {
                TreeList<CatalogTreeNode> catalogTreeList = GetCatalogList();
                string path = catalogPath;
                catalogPath = TreeHelper.GetPathHeadRemove(path, new string[] { "IndexRoot" });
                WhereList whereList = null;
                TreeList<CatalogTreeNode> treeList = GetCatalogList(catalogTreeList, ref whereList);
                long catalogID = GetCatalogId(catalogTreeList, catalogPath, 0);
                if (!string.IsNullOrEmpty(catalogPath) && null == treeList.GetNode(catalogID))
                {
                    ajaxResult = new AjaxResult(2, GetRestrictMessage());
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ajaxResult));
                }
                ArticleResult articleResult = new ArticleResult();
                // All ids are audited in one call; the grid's unaudited marker disappears on the
                // next list request.
                bool reValue = articleResult.UpdateModelAudit(ids);
                if (reValue)
                {
                    try
                    {
                        PluginManager loader = new PluginManager("Com_Central");
                        loader.ExcuteMethodNone("RemoveMenu", null);
                        PluginManager loaderSearch = new PluginManager("Com_Search");
                        loaderSearch.ExcuteMethodNone("RemoveMenu", null);
                    }
                    catch (KeyNotFoundException)
                    {
                        // The menu plugins are not in every build; the job goes on without them.
                    }
                    ClearTablePageCache();
                    ajaxResult = new AjaxResult(1, string.Format(GetCssDefault(), ids.Count));
                }
                else
                {
                    ajaxResult = new AjaxResult(0, GetNodeName("IndexMessageErrorAudit"));
                }
            }
            else
            {
                ajaxResult = new AjaxResult(2, GetRestrictMessage());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ajaxResult));
        }
        /// <summary>
        /// 删除文章
        /// </summary>
        /// <param name="catalogPath">栏目路径</param>
        /// <param name="ids">文章IDs</param>
        /// <returns>操作后Json信息</returns>
        public string Delete(string catalogPath, List<string> ids)
        {
            // Deleting uses the Delete right and the same target-catalog check.
            bool isPermit = this.bo.Delete();
            AjaxResult ajaxResult = null;
            if (isPermit)
            {
                TreeList<CatalogTreeNode> catalogTreeList = GetCatalogList();
                string path = catalogPath;
                catalogPath = TreeHelper.GetPathHeadRemove(path, new string[] { "IndexRoot" });
                WhereList whereList = null;
                TreeList<CatalogTreeNode> treeList = GetCatalogList(catalogTreeList, ref whereList);
                long catalogID = GetCatalogId(catalogTreeList, catalogPath, 0);
                if (!string.IsNullOrEmpty(catalogPath) && null == treeList.GetNode(catalogID))
                {
                    ajaxResult = new AjaxResult(2, GetRestrictMessage());
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ajaxResult));
                }
                ArticleResult articleResult = new ArticleResult();
                bool reValue = articleResult.DeleteModel(ids);
                if (reValue)
                {
                    try
                    {
                        PluginManager loader = new PluginManager("Com_Central");
                        loader.ExcuteMethodNone("RemoveMenu", null);
                        PluginManager loaderSearch = new PluginManager("Com_Search");
                        loaderSearch.ExcuteMethodNone("RemoveMenu", null);
                    }
                    catch (KeyNotFoundException)
                    {
                        // The menu plugins are not in every build; the job goes on without them.
                    }
                    ClearTablePageCache();
                    ajaxResult = new AjaxResult(1, string.Format(GetCssDefault(), ids.Count));
                    // On success the static total is lowered by the number of ids sent, not by a
                    // count of rows actually removed.
                    count -= ids.Count;
                }
                else
                {
                    ajaxResult = new AjaxResult(0, GetNodeName("IndexIconTrash"));
                }
            }
            else
            {
                ajaxResult = new AjaxResult(2, GetRestrictMessage());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ajaxResult));
        }
        /// <summary>
        /// 查找指定分类下的文章计数
        /// </summary>
        /// <param name="catalogId">指定分类ID</param>
        /// <returns>文章计数</returns>
        public int FindCount(int catalogId)
        {
            // The three counting methods hand the catalog id to ArticleCountResult and perform no
            // right check of their own.
            ArticleCountResult countResult = new ArticleCountResult();
            return countResult.GetModel(catalogId);
        }
        /// <summary>
        /// 刷新计数
        /// </summary>
        /// <param name="catalogId">分类ID</param>
        public void SaveCount(int catalogId)
        {
            ArticleCountResult countResult = new ArticleCountResult();
            countResult.RefreshCount(catalogId);
        }
        /// <summary>
        /// 删除计数
        /// </summary>
        /// <param name="catalogId">分类ID</param>
        public void RemoveCount(int catalogId)
        {
            ArticleCountResult countResult = new ArticleCountResult();
            countResult.RemoveCount(catalogId);
        }
        #endregion
        #region Private
        /// <summary>
        /// 获得没有权限时的消息提示
        /// </summary>
        /// <returns>消息提示</returns>
        private string GetRestrictMessage()
        {
            // The restrict message has two forms: a visitor who is not logged in gets the login
            // text, which also receives the site root path, and a logged-in user gets the plain
            // no-right text; both start with the quoted icon.
            string root = IOHelper.GetRelativeRootPath(GetCssIconNodeSite());
            IUser user = new UserManager();
            if (!user.IsLogin(null))
            {
                return StringHelper.GetCssQuoteCode(string.Format(GetCssMessageIcon(), root))
                    + string.Format(GetCssMessageTextLogin(), root);
            }
            return StringHelper.GetCssQuoteCode(string.Format(GetCssMessageIcon(), root)) +
                GetCssMessageText();
        }
        /// <summary>
        /// 获得此模块树对象
        /// </summary>
        /// <returns>此模块树对象</returns>
        private TreeList<CatalogTreeNode> GetCatalogList()
        {
            // The tree is requested from the catalog editor plugin with this plugin's key; the
            // `as` cast yields null for any other result type, and null is also returned when the
            // plugin returns nothing.
            PluginManager loader = new PluginManager("Com_CatalogEditor");
            Object of = loader.ExcuteMethod("GetTree", GetPluginKey());
            if (null != of)
            {
                return of as TreeList<CatalogTreeNode>;
            }
            return null;
        }
        /// <summary>
        /// 清空默认分页总数缓存
        /// </summary>
        private void ClearTablePageCache()
        {
            // Asks the catalog editor to discard its tree for this plugin key so counts and
            // structure are rebuilt on the next GetTree call.
            PluginManager loader = new PluginManager("Com_CatalogEditor");
            loader.ExcuteMethodNone("ClearTree", GetPluginKey());
        }
        /// <summary>
        /// 将[TreeBase]对象集转成指定树结构的[TreeBase]对象集
        /// </summary>
        /// <param name="tree">树对象</param>
        /// <returns>指定树的[TreeBase]对象集</returns>
        private List<Any.TreeNode> GetTreeCatalogForList(TreeList<CatalogTreeNode> tree)
        {
            // The flat list starts with a synthetic root: ID 0, depth 0, head but not foot, its
            // count the sum of all node counts; the real top-level nodes follow at the same list
            // level rather than as its children.
            List<TreeNode> listPath = new List<TreeNode>();
            TreeNode nodeRoot = new TreeNode();
            nodeRoot.Name = GetNodeName("IndexRoot");
            nodeRoot.ID = 0;
            nodeRoot.IsHead = 1;
            nodeRoot.IsFoot = 0;
            nodeRoot.Depth = 0;
            nodeRoot.Count = GetDataCount(tree);
            listPath.Add(nodeRoot);
            listPath.AddRange(GetTreeCatalogForListSon(tree));
            return listPath;
        }
        /// <summary>
        /// 将[TreeBase]对象集转成指定树结构的[TreeBase]对象集
        /// </summary>
        /// <param name="tree">树对象</param>
        /// <returns>指定树的[TreeBase]对象集</returns>
        private List<TreeNode> GetTreeCatalogForListSon(TreeList<CatalogTreeNode> tree)
        {
            // Copies each node into the serialisable TreeNode, URL-decoding the name, mapping the
            // head and foot booleans to 1 or 0, and recursing into children only when Childs is
            // not null.
            List<TreeNode> listPath = new List<TreeNode>();
            TreeNode node = null;
            Any.Arithmetic.Tree.TreeList<CatalogTreeNode> nodes = tree;
            foreach (Any.Arithmetic.Tree.TreeNode<CatalogTreeNode> nodeMenu in nodes)
            {
                node = new TreeNode();
                node.Name = UrlHelper.GetUrlDecode(nodeMenu.Value.Name);
                node.ID = nodeMenu.ID;
                node.IsHead = nodeMenu.IsHead ? 1 : 0;
                node.IsFoot = nodeMenu.IsFoot ? 1 : 0;
                node.Depth = nodeMenu.Depth;
                node.Count = nodeMenu.Value.Count;
                if (null != nodeMenu.Childs)
                {
                    node.Childs = this.GetTreeCatalogForListSon(nodeMenu.Childs);
                }
                listPath.Add(node);
            }
            return listPath;
        }
        /// <summary>
        /// 获得指定树的数据总数
        /// </summary>
        /// <param name="tree">树</param>
        /// <returns>指定树的数据总数</returns>
        private int GetDataCount(TreeList<CatalogTreeNode> tree)
        {
            // Sums counts over the whole subtree recursively. Example: A with count 2 whose child
            // B has 3, plus C with 1, gives 6.
            int countNode = 0;
            foreach (Any.Arithmetic.Tree.TreeNode<CatalogTreeNode> node in tree)
            {
                countNode += node.Value.Count;
                if (null != node.Childs)
                {
                    countNode += GetDataCount(node.Childs);
                }
            }
            return countNode;
        }
        /// <summary>
        /// 获得栏目ID
        /// </summary>
        /// <param name="tree">栏目树</param>
        /// <param name="path">栏目路径</param>
        /// <param name="i">非本方法使用调入0</param>
        /// <returns>找不到指定栏目返回0</returns>
        private long GetCatalogId(TreeList<CatalogTreeNode> tree, string path, int i)
        {
            // A path that parses as a non-zero integer is returned as the id at once, without
            // checking the tree; "0", empty and non-numeric paths go on to a name search.
            int type = 0;
            int.TryParse(path, out type);
            if (0 != type)
            {
                return type;
            }
            // Each '/' segment is compared case-insensitively with URL-decoded node names at the
            // matching depth; the first match wins, and the search descends while segments remain
            // and the node has children. Example: "News/Sport" matches News, then Sport among its
            // children, and returns Sport's id.
            string[] pahts = path.Split('/');
            long id = 0L;
            foreach (Any.Arithmetic.Tree.TreeNode<CatalogTreeNode> node in tree)
            {
                if (UrlHelper.GetUrlDecode(node.Value.Name).ToUpper() == pahts[i].ToUpper())
                {
                    if (pahts.Length > i + 1 && null != node.Childs && 0 != node.Childs.Count)
                    {
                        // Once a segment matches, the loop breaks, so an unmatched deeper segment
                        // gives 0 rather than the parent's id; a match on a node without children
                        // returns that node's id even if segments remain.
                        id = GetCatalogId(node.Childs, path, i + 1);
                        break;
                    }
                    id = node.ID;
                    break;
                }
            }
            return id;
        }
        /// <summary>
        /// 取得指定ID的树全路径
        /// </summary>
        /// <param name="id">树ID</param>
        /// <returns>全路径</returns>
        private string GetTreePath(long id)
        {
            // Builds a full name path by walking ParentID upwards from the node, prefixing decoded
            // names with '/'. Example: Sport (id 9) under News (id 4) under root gives
            // "News/Sport". It stops at id 0 or at an id missing from the tree.
            TreeList<CatalogTreeNode> catalogTree = GetCatalogList();
            string catalogName = string.Empty;
            Any.Arithmetic.Tree.TreeNode<CatalogTreeNode> temp = null;
            while (0L != id)
            {
                temp = catalogTree.GetNode(id);
                if (null == temp)
                {
                    break;
                }
                catalogName = string.IsNullOrEmpty(catalogName) ? UrlHelper.GetUrlDecode(temp.Value.Name) :
                    UrlHelper.GetUrlDecode(temp.Value.Name) + "/" + catalogName;
                id = temp.ParentID;
            }
            return catalogName;
        }
        /// <summary>
        /// 获得此模块类别菜单最终HTML代码
        /// </summary>
        /// <param name="tree">树对象</param>
        /// <param name="path">路径</param>
        /// <param name="strId">类别节点ID</param>
        /// <param name="isSelected">是否分配权限</param>
        /// <param name="lines">临时存储线列表</param>
        /// <returns>此模块类别菜单最终HTML代码</returns>
        private string GetDivTreeMenuHtml(TreeList<CatalogTreeNode> tree, string path, int strId, bool isSelected, List<bool[]> lines)
        {
            // Renders the checkbox tree recursively. lines acts as a stack of [IsHead, IsFoot] for
            // the ancestors of the current node: each node pushes its pair before its children are
            // drawn and pops it afterwards, so at depth d the entries 0 to d-1 describe the
            // ancestors.
            StringBuilder html = new StringBuilder();
            string rootEncode = path;
            foreach (Any.Arithmetic.Tree.TreeNode<CatalogTreeNode> node in tree)
            {
                // The path passed to the links joins the raw, still-encoded names with the join
                // format; the first level uses the name alone when the incoming path is empty.
                path = string.IsNullOrEmpty(rootEncode) ? node.Value.Name : string.Format(GetJoinUrl(), rootEncode, node.Value.Name);
                html.Append(string.Format(GetLiCheckboxHtml(), node.ID, isSelected ? string.Empty : GetCssDisabledAttribute()));
                if (0 == node.Depth)
                {
                    // The condition reduces to IsFoot: a node that is last among its siblings gets
                    // the "last" connector, the others the "include" connector, each open or
                    // closed depending on whether it has children.
                    if (node.IsHead && node.IsFoot || node.IsFoot)
                    {
                        html.Append(string.Format(GetHeadLastHtml(),
                            0 != node.Childs.Count ? GetCssLastOpenDot() : GetCssLastCloseDot()));
                    }
                    else
                    {
                        html.Append(string.Format(GetHeadLastHtml(),
                            0 != node.Childs.Count ? GetCssIncludeOpenDot() : GetCssIncludeCloseDot()));
                    }
                }
                else
                {
                    // For each ancestor level the filler is chosen from that ancestor's foot flag,
                    // so a finished branch leaves blank space while an unfinished one continues
                    // its vertical line.
                    for (int i = 0; i < node.Depth; i++)
                    {
                        if (lines[i][1])
                        {
                            html.Append(GetFootLastHtml());
                        }
                        else
                        {
                            html.Append(GetFootIncludeHtml());
                        }
                    }
                    if (node.IsHead && node.IsFoot || node.IsFoot)
                    {
                        html.Append(string.Format(GetHeadLastHtml(),
                            0 != node.Childs.Count ? GetCssLastOpenDot() : GetCssLastCloseDot()));
                    }
                    else if (node.IsHead)
                    {
                        html.Append(string.Format(GetHeadLastHtml(),
                            0 != node.Childs.Count ? GetCssIncludeOpenDot() : GetCssIncludeCloseDot()));
                    }
                    else
                    {
                        html.Append(string.Format(GetHeadLastHtml(),
                            0 != node.Childs.Count ? GetCssIncludeOpenDot() : GetCssIncludeCloseDot()));
                    }
                }
                lines.Add(new bool[] { node.IsHead, node.IsFoot });
                // The node whose ID equals strId is drawn as plain current text; the others get a
                // link with the URL-encoded path, an optional count badge when the count is not 0,
                // a disabled attribute when isSelected is false, and the node id.
                if (strId.ToString() == node.ID.ToString())
                {
                    html.Append(string.Format(GetSpanTitleDefaultHtml(), UrlHelper.GetUrlDecode(node.Value.Name),
                        0 == node.Value.Count ? string.Empty : string.Concat(GetCssDataCountBegin(), node.Value.Count, GetCssDataCountEnd())));
                }
                else
                {
                    html.Append(string.Format(GetSpanTitleHtml(),
                        UrlHelper.GetUrlEncode(path), UrlHelper.GetUrlDecode(node.Value.Name),
                        0 == node.Value.Count ? string.Empty : string.Concat(GetCssDataCountBegin(), node.Value.Count, GetCssDataCountEnd()),
                        isSelected ? string.Empty : GetCssDisabledAttribute(),
                        node.ID));
                }
                html.Append(GetCssHtmlEndLine());
                if (null != node.Childs && 0 < node.Childs.Count)
                {
                    html.Append(GetDivTreeMenuHtml(node.Childs, path, strId, isSelected, lines));
                }
                // Popping here keeps the stack balanced so siblings see only their shared
                // ancestors.
                lines.RemoveAt((lines.Count - 1));
            }
            return html.ToString();
        }
        /// <summary>
        /// 获得导航用的菜单HTML
        /// </summary>
        /// <param name="tree">树对象</param>
        /// <param name="path">路径</param>
        /// <param name="strId">当前选中的路径</param>
        /// <returns>导航用的菜单HTML</returns>
        private string GetDivTreeMenuSiteHtml(TreeList<CatalogTreeNode> tree, string path, string strId)
        {
            // Renders the catalog selector of the create dialog: paths are built from decoded
            // names and compared case-insensitively with strId to mark the selected row, each
            // depth level adds one blank indent span, and names are cut to 25 characters.
            StringBuilder html = new StringBuilder();
            string rootEncode = path;
            foreach (Any.Arithmetic.Tree.TreeNode<CatalogTreeNode> node in tree)
            {
                path = string.IsNullOrEmpty(rootEncode) ? UrlHelper.GetUrlDecode(node.Value.Name) : string.Format(GetJoinUrl(), rootEncode, UrlHelper.GetUrlDecode(node.Value.Name));
                html.Append(string.Format(GetSpanIdHtml(), node.ID));
                if (strId.ToLower() == path.ToLower())
                {
                    html.Append(GetCssSpanAreaSelectedHtml());
                }
                else
                {
                    html.Append(GetCssSpanAreaHtml());
                }
                for (int i = 0; i < node.Depth; i++)
                {
                    html.Append(GetCssSpanBlankHtml());
                }
                if (strId.ToLower() == path.ToLower())
                {
                    html.Append(string.Format(GetSpanTitleHtmlTwo(),
                        StringHelper.GetStringCut(UrlHelper.GetUrlDecode(node.Value.Name), 25)));
                }
                else
                {
                    html.Append(string.Format(GetSpanTitleHtmlTwo(),
                        StringHelper.GetStringCut(UrlHelper.GetUrlDecode(node.Value.Name), 25)));
                }
                html.Append(GetCssDivCenterHtml());
                if (null != node.Childs && 0 < node.Childs.Count)
                {
                    html.Append(GetDivTreeMenuSiteHtml(node.Childs, path, strId));
                }
            }
            return html.ToString();
        }

        /// <summary>
        /// 消除指定文本格式代码
        /// </summary>
        /// <param name="content">文本</param>
        /// <returns>已消除指定文本格式代码文本</returns>
        private string ClearHtml(string content)
        {
            // Null or empty input is returned unchanged; otherwise the text is lowercased first,
            // so the title search always uses lowercase, and only the listed bare tags without
            // attributes are removed. Example: "<B>News</B>" becomes "news", while "<b class=x>"
            // stays as lowercased text.
            if (string.IsNullOrEmpty(content))
            {
                return content;
            }
            return content.ToLower().Replace("<b>", string.Empty).Replace("</b>", string.Empty)
                .Replace("<i>", string.Empty).Replace("</i>", string.Empty)
                .Replace("<div>", string.Empty).Replace("</div>", string.Empty)
                .Replace("<font>", string.Empty).Replace("</font>", string.Empty)
                .Replace("<table>", string.Empty).Replace("</table>", string.Empty)
                .Replace("<tr>", string.Empty).Replace("</tr>", string.Empty)
                .Replace("<td>", string.Empty).Replace("</td>", string.Empty);
        }
        /// <summary>
        /// 创建/修改页面HTML代码拼接而成
        /// </summary>
        /// <param name="path">路径</param>
        /// <param name="model">文章模型</param>
        /// <param name="modelDetail">文章详细模型</param>
        /// <returns>创建/修改页面HTML代码</returns>
        private string GetWinArticle(string path, Article model, ArticleDetail modelDetail)
        {
            // Builds the whole create or modify dialog; a null model selects the create layout,
            // empty inputs and the tree selector, while a model fills every field from the stored
            // article and its detail.
            StringBuilder html = new StringBuilder();
            string root = IOHelper.GetRelativeRootPath(GetCssIconNodeSite());
            string image = IOHelper.GetRelativeRootPath(string.Format(GetCssDirIconUrl(), GetPluginKey()));
            html.Append(GetJsonBegin());
            html.Append(GetJsonBeginLine());
            html.Append(string.Format(GetJsonTabFirst(), GetNodeName("WinFormSelectSite"), GetBlank()));
            html.Append(string.Format(GetJsonTabSecond(), GetNodeName("WinFormWidthCut"), GetBlank()));
            html.Append(string.Format(GetJsonTabThird(), GetNodeName("WinFormHeightCut"), GetBlank()));
            html.Append(GetCssHtmlEndLine());
            html.Append(GetJsonCheckBegin());
            // The three check options at the top use a create or a modify variant depending on
            // whether a detail record is present; the last option is the same in both cases and is
            // the only one that gets the true memo.
            if (null == modelDetail)
            {
                html.Append(string.Format(GetJsonCheckCreateFirst(), GetNodeName(GetClientCheckKey()), GetMemo(false)));
                html.Append(string.Format(GetJsonCheckCreateSecond(), GetNodeName(GetClientCreateKey()), GetMemo(false)));
                html.Append(string.Format(GetJsonCheckCreateThird(), GetNodeName(GetClientModifyKey()), GetMemo(false)));
            }
            else
            {
                html.Append(string.Format(GetJsonCheckModifyFirst(), GetNodeName(GetClientCheckKey()), GetMemo(false)));
                html.Append(string.Format(GetJsonCheckModifySecond(), GetNodeName(GetClientCreateKey()), GetMemo(false)));
                html.Append(string.Format(GetJsonCheckModifyThird(), GetNodeName(GetClientModifyKey()), GetMemo(false)));
            }
            html.Append(string.Format(GetJsonCheckEnd(), GetNodeName("IndexRadioRecoverReception"), GetMemo(true)));
            html.Append(GetCssHtmlEndLine());
            html.Append(GetCssHtmlEndLine());
            html.Append(GetCssWinBegin());
            html.Append(GetCssWinFormBegin());
            html.Append(HtmlHelper.GetDivBegin(GetCssArticleWin(), GetCurrentWinDivClass(), string.Empty, GetCssArticleWinMainWidth()));
            html.Append(HtmlHelper.GetDivBegin(string.Empty, GetCurrentWinFormGroupClass(), string.Empty, string.Empty));
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupStartClass(), GetNodeName("ArticleControlTitle") + GetCssRequiredMark(), string.Empty));
            // The hidden field carries the article id for Modify, the title input allows at most
            // 100 characters and is marked required.
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupIndent(), HtmlHelper.GetInputHidden(
                GetClientFormHiddenId(),
                string.Empty, null == model ? string.Empty : model.Id.ToString(),
                string.Empty) + HtmlHelper.GetInputText(GetClientObjectTitleId(), GetCurrentWinFormTextIndent(),
                null == model ? string.Empty : model.Title, 100, GetControlValueRequired()), string.Empty));
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupStartClass(), GetNodeName("ArticleControlCreateTime"), GetCssGroupTitleStyle()));
            // The raw stored create time is kept in a hidden field next to the visible date, so
            // the form can tell whether the date was changed.
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupIndent(), HtmlHelper.GetInputHidden(
                GetClientFormHiddenTimeId(),
                string.Empty, null == model ? string.Empty : model.CreateTime.ToString(), string.Empty) +
                HtmlHelper.GetInputText(GetClientObjectCreateTimeId(), GetCurrentWinFormTextIndent(), null == model ? DateTime.Now.ToString(GetCssWinDateFormat()) :
                DateHelper.GetDateFromLong(model.CreateTime).ToString(GetCssWinDateFormat()), 50,
                GetControlValueDate()), string.Empty));
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupStartClass(), GetNodeName("WinFormSelect") + GetCssRequiredMark(), GetCssGroupTitleStyle()));
            // When modifying, the catalog is fixed: a hidden id plus a text field with the full
            // path from GetTreePath. When creating, the tree selector is rendered with path
            // marking the catalog preselected.
            if (null != model)
            {
                html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupIndent(),
                    HtmlHelper.GetInputHidden(GetClientObjectCatalogId(), string.Empty, model.CatalogId.ToString(), string.Empty) +
                HtmlHelper.GetInputText(GetClientObjectCatalogPathId(), GetCurrentWinFormTextIndent(), GetTreePath((long)model.CatalogId),
                100, GetControlValueSelect()), string.Empty));
            }
            else
            {
                TreeList<CatalogTreeNode> tree = GetCatalogList();
                html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupIndent(),
                    GetCssTreeSelectBegin() + GetDivTreeMenuSiteHtml(tree, string.Empty, path) + GetCssTreeSelectEnd(), string.Empty));
            }
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupStartClass(), HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupIndent(),
                GetCssContentLabel(), string.Empty), GetCssGroupTitleStyle()));
            // The auto-thumbnail checkbox is checked by default only in the create dialog; the
            // download checkbox always starts unchecked.
            if (null == model)
            {
                html.Append(GetCssCheckboxAutoBegin() + HtmlHelper.GetInputCheckbox(GetClientCheckboxAutoId(), string.Empty, string.Empty,
                    GetCssCheckboxAutoValue(), GetCssCheckboxChecked()) + GetCssCheckboxAutoEnd());
            }
            else
            {
                html.Append(GetCssCheckboxAutoBegin() + HtmlHelper.GetInputCheckbox(GetClientCheckboxAutoId(), string.Empty, string.Empty,
                    GetCssCheckboxAutoValue(), string.Empty) + GetCssCheckboxAutoEnd());
            }
            html.Append(GetCssCheckboxDownloadBegin() + HtmlHelper.GetInputCheckbox(GetClientCheckboxDownloadId(), string.Empty, string.Empty,
                string.Empty, string.Empty) + GetCssCheckboxDownloadEnd());
            html.Append(HtmlHelper.GetDivEnd());
            html.Append(HtmlHelper.GetDivBegin(string.Empty, GetCurrentWinFormGroupClass(), string.Empty, string.Empty));
            // Stored content has the site marker swapped back for the current site address before
            // it is placed in the editor; the create dialog gets an empty editor.
            html.Append(string.Format(GetCssEditorHtml(), null == modelDetail ? string.Empty : ProcessArticleHtml(modelDetail.Content, false)));
            html.Append(HtmlHelper.GetDivEnd());
            html.Append(HtmlHelper.GetDivEnd());

            html.Append(HtmlHelper.GetDivBegin(GetCssArticleWinSide(), GetCurrentWinDivClass(), string.Empty, GetCssArticleWinSideWidth()));
            html.Append(HtmlHelper.GetDivBegin(string.Empty, GetCurrentWinFormGroupClass(), string.Empty, string.Empty));
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupStartClass(), GetNodeName(GetClientPriorityKey()), string.Empty));
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupIndent(), HtmlHelper.GetInputText(GetClientObjectPriorityId(),
                GetCurrentWinFormTextIndent(), null == model ? string.Empty : model.Sort.ToString(), 6,
                GetControlValueDate()), string.Empty));
            html.Append(HtmlHelper.GetDivEnd());
            html.Append(HtmlHelper.GetDivBegin(string.Empty, GetCurrentWinFormGroupClass(), string.Empty, string.Empty));
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupStartClass(), GetNodeName(GetClientShortTitleKey()), string.Empty));
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupIndent(), HtmlHelper.GetInputText(GetClientObjectShortTitleId(),
                GetCurrentWinFormTextIndent(), null == model ? string.Empty : model.ShortTitle, 30,
                GetControlValueText()), string.Empty));
            html.Append(HtmlHelper.GetDivEnd());
            html.Append(HtmlHelper.GetDivBegin(string.Empty, GetCurrentWinFormGroupClass(), string.Empty, string.Empty));
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupStartClass(), GetNodeName("ArticleControlTitleColor"), string.Empty));
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupIndent(), HtmlHelper.GetInputText(GetClientObjectColorId(),
                GetCurrentWinFormTextIndent(), null == model ? string.Empty : model.TitleColor, 7,
                string.Empty), string.Empty));
            html.Append(HtmlHelper.GetDivEnd());
            html.Append(HtmlHelper.GetDivBegin(string.Empty, GetCurrentWinFormGroupClass(), string.Empty, string.Empty));
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupStartClass(), GetNodeName("ArticleControlImageDownload"), string.Empty));
            // Each yes/no select carries its current value through option order: No comes first by
            // default, and when the stored flag is 1 the Yes pair is put first instead.
            List<string> keysIsTitleBold = new List<string>();
            keysIsTitleBold.Add(GetClientKeyNo());
            keysIsTitleBold.Add(GetCssChecked());
            List<string> valuesIsTitleBold = new List<string>();
            valuesIsTitleBold.Add(GetNodeName("ArticleControlNo"));
            valuesIsTitleBold.Add(GetNodeName("ArticleControlYes"));

            if (null != model && 1 == model.IsTitleBold)
            {
                keysIsTitleBold = new List<string>();
                keysIsTitleBold.Add(GetCssChecked());
                keysIsTitleBold.Add(GetClientKeyNo());
                valuesIsTitleBold = new List<string>();
                valuesIsTitleBold.Add(GetNodeName("ArticleControlYes"));
                valuesIsTitleBold.Add(GetNodeName("ArticleControlNo"));
            }
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupIndent(), HtmlHelper.GetSelect(
                GetClientObjectBoldId(), GetCurrentWinFormTextIndent(), keysIsTitleBold, valuesIsTitleBold, string.Empty), string.Empty));
            html.Append(HtmlHelper.GetDivEnd());
            html.Append(HtmlHelper.GetDivBegin(string.Empty, GetCurrentWinFormGroupClass(), string.Empty, string.Empty));
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupStartClass(), GetNodeName("ArticleControlTitleUrlTarget"), string.Empty));
            List<string> keysIsTitleItalic = new List<string>();
            keysIsTitleItalic.Add(GetClientKeyNo());
            keysIsTitleItalic.Add(GetCssChecked());
            List<string> valuesIsTitleItalic = new List<string>();
            valuesIsTitleItalic.Add(GetNodeName("ArticleControlNo"));
            valuesIsTitleItalic.Add(GetNodeName("ArticleControlYes"));
            if (null != model && 1 == model.IsTitleItalic)
            {
                keysIsTitleItalic = new List<string>();
                keysIsTitleItalic.Add(GetCssChecked());
                keysIsTitleItalic.Add(GetClientKeyNo());
                valuesIsTitleItalic = new List<string>();
                valuesIsTitleItalic.Add(GetNodeName("ArticleControlYes"));
                valuesIsTitleItalic.Add(GetNodeName("ArticleControlNo"));
            }
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupIndent(), HtmlHelper.GetSelect(
                GetClientObjectItalicId(), GetCurrentWinFormTextIndent(), keysIsTitleItalic, valuesIsTitleItalic, string.Empty), string.Empty));
            html.Append(HtmlHelper.GetDivEnd());
            html.Append(HtmlHelper.GetDivBegin(string.Empty, GetCurrentWinFormGroupClass(), string.Empty, string.Empty));
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupStartClass(), GetNodeName("ArticleControlTitleUrlTargetTwo"), string.Empty));
            List<string> keysIsTitleUnderline = new List<string>();
            keysIsTitleUnderline.Add(GetClientKeyNo());
            keysIsTitleUnderline.Add(GetCssChecked());
            List<string> valuesIsTitleUnderline = new List<string>();
            valuesIsTitleUnderline.Add(GetNodeName("ArticleControlNo"));
            valuesIsTitleUnderline.Add(GetNodeName("ArticleControlYes"));
            if (null != model && 1 == model.IsTitleUnderline)
            {
                keysIsTitleUnderline = new List<string>();
                keysIsTitleUnderline.Add(GetCssChecked());
                keysIsTitleUnderline.Add(GetClientKeyNo());
                valuesIsTitleUnderline = new List<string>();
                valuesIsTitleUnderline.Add(GetNodeName("ArticleControlYes"));
                valuesIsTitleUnderline.Add(GetNodeName("ArticleControlNo"));
            }
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupIndent(), HtmlHelper.GetSelect(
                GetClientObjectUnderlineId(), GetCurrentWinFormTextIndent(), keysIsTitleUnderline, valuesIsTitleUnderline, string.Empty), string.Empty));
            html.Append(HtmlHelper.GetDivEnd());
            if (null == model)
            {
                html.Append(HtmlHelper.GetDivBegin(string.Empty, GetCurrentWinFormGroupClass(), string.Empty, string.Empty));
                html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupStartClass(), GetNodeName("ArticleControlTitleUrl"), string.Empty));
                html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupIndent(), HtmlHelper.GetInputText(GetClientObjectUrlId(),
                    GetCurrentWinFormTextIndent(), string.Empty, 60, GetControlValueRequired()), string.Empty));
                html.Append(string.Format(GetCssUrlTargetBegin()));
                html.Append(HtmlHelper.GetInputButton(GetClientButtonTitleUrlId(), string.Empty,
                    GetNodeName("WinFormHistory"), GetClientButtonTitleUrlClick(), string.Empty));
                html.Append(GetCssHtmlEndLine());
                html.Append(HtmlHelper.GetDivEnd());
                html.Append(HtmlHelper.GetDivBegin(string.Empty, GetCurrentWinFormGroupClass(), string.Empty, string.Empty));
                html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupStartClass(), GetCssTitleUrlTargetLabel(), string.Empty));
                html.Append(string.Format(GetCssUrlTargetBegin()));
                html.Append(string.Format(GetCssTitleTargetSelectBegin()));
                html.Append(string.Format(GetCssTargetOptionOne()));
                html.Append(string.Format(GetCssTargetOptionTwo()));
                html.Append(string.Format(GetCssTargetOptionThree()));
                html.Append(string.Format(GetCssTargetOptionFour()));
                html.Append(string.Format(GetCssTargetOptionFive()));
                html.Append(GetCssTargetSelectEnd());
                html.Append(GetCssHtmlEndLine());
                html.Append(HtmlHelper.GetDivEnd());
                html.Append(HtmlHelper.GetDivBegin(string.Empty, GetCurrentWinFormGroupClass(), string.Empty, string.Empty));
                html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupStartClass(), GetCssTitleUrlAltLabel(), string.Empty));
                html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupIndent(), HtmlHelper.GetInputText(
                    GetClientObjectUrlAltId(), GetCurrentWinFormTextIndent(), string.Empty, 20, string.Empty), GetCssColorArea()));
                html.Append(HtmlHelper.GetDivEnd());
            }
            else
            {
                // The stored title link is split on '|' into link, target and alt and padded to
                // three parts: a single part gets the new-window target and an empty alt, two
                // parts get an empty alt. An empty TitleUrl splits to one empty part and is padded
                // the same way.
                string[] titleUrls = model.TitleUrl.Split('|');
                if (1 == titleUrls.Length)
                {
                    titleUrls = new string[3] { titleUrls[0], GetCssNewWinOpen(), string.Empty };
                }
                else if (2 == titleUrls.Length)
                {
                    titleUrls = new string[3] { titleUrls[0], titleUrls[1], string.Empty };
                }
                html.Append(HtmlHelper.GetDivBegin(string.Empty, GetCurrentWinFormGroupClass(), string.Empty, string.Empty));
                html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupStartClass(), GetNodeName("ArticleControlTitleUrl"), string.Empty));
                html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupIndent(), HtmlHelper.GetInputText(GetClientObjectUrlId(),
                    GetCurrentWinFormTextIndent(), titleUrls[0], 60, GetControlValueRequired()), string.Empty));
                html.Append(string.Format(GetCssUrlTargetBegin()));
                html.Append(HtmlHelper.GetInputButton(GetClientButtonTitleUrlId(), string.Empty,
                    GetNodeName("WinFormHistory"), GetClientButtonTitleUrlClick(), string.Empty));
                html.Append(GetCssHtmlEndLine());
                html.Append(HtmlHelper.GetDivEnd());
                html.Append(HtmlHelper.GetDivBegin(string.Empty, GetCurrentWinFormGroupClass(), string.Empty, string.Empty));
                html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupStartClass(), GetCssTitleUrlTargetLabel(), string.Empty));
                html.Append(string.Format(GetCssUrlTargetBegin()));
                html.Append(string.Format(GetCssTitleTargetSelectBegin()));
                // Each of the five target options gets the selected marker when the lowercased
                // stored target equals that option's constant; when none equals it, no option is
                // marked.
                html.Append(string.Format(GetCssTargetOptionOneBegin() + (GetCssNewWinOpen() == titleUrls[1].ToLower() ? GetCssSelected() : string.Empty) + GetCssTargetOptionOneEnd()));
                html.Append(string.Format(GetCssTargetOptionTwoBegin() + (GetCssTargetTwo() == titleUrls[1].ToLower() ? GetCssSelected() : string.Empty) + GetCssTargetOptionTwoEnd()));
                html.Append(string.Format(GetCssTargetOptionThreeBegin() + (GetCssTargetThree() == titleUrls[1].ToLower() ? GetCssSelected() : string.Empty) + GetCssTargetOptionThreeEnd()));
                html.Append(string.Format(GetCssTargetOptionFourBegin() + (GetCssTargetFour() == titleUrls[1].ToLower() ? GetCssSelected() : string.Empty) + GetCssTargetOptionFourEnd()));
                html.Append(string.Format(GetCssTargetOptionFiveBegin() + (GetCssTargetFive() == titleUrls[1].ToLower() ? GetCssSelected() : string.Empty) + GetCssTargetOptionFiveEnd()));
                html.Append(GetCssTargetSelectEnd());
                html.Append(GetCssHtmlEndLine());
                html.Append(HtmlHelper.GetDivEnd());
                html.Append(HtmlHelper.GetDivBegin(string.Empty, GetCurrentWinFormGroupClass(), string.Empty, string.Empty));
                html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupStartClass(), GetCssTitleUrlAltLabel(), string.Empty));
                html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupIndent(), HtmlHelper.GetInputText(
                    GetClientObjectUrlAltId(), GetCurrentWinFormTextIndent(), titleUrls[2], 20, string.Empty), GetCssColorArea()));
                html.Append(HtmlHelper.GetDivEnd());
            }
            html.Append(HtmlHelper.GetDivBegin(string.Empty, GetCurrentWinFormGroupClass(), string.Empty, string.Empty));
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupStartClass(), GetNodeName("ArticleControlImage"), string.Empty));
            // The image input allows 100 characters; only the create layout adds a style to the
            // history button.
            if (null == model)
            {
                html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupIndent(), HtmlHelper.GetInputText(
                    GetClientObjectImageId(), GetCurrentWinFormTextIndent(), string.Empty, 100, GetControlValueImage()) +
                    GetCssCheckboxDownloadBegin() + HtmlHelper.GetInputButton(
                    GetClientButtonImageId(), string.Empty,
                    GetNodeName("WinFormHistory"), GetClientButtonImageClick(), GetCssButtonImageStyle()), string.Empty));
            }
            else
            {
                html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupIndent(), HtmlHelper.GetInputText(
                    GetClientObjectImageId(), GetCurrentWinFormTextIndent(), model.Image, 100, GetControlValueImageModify()) +
                    GetCssCheckboxDownloadBegin() + HtmlHelper.GetInputButton(
                    GetClientButtonImageId(), string.Empty,
                    GetNodeName("WinFormHistory"), GetClientButtonImageClick(), string.Empty), string.Empty));
            }
            html.Append(HtmlHelper.GetDivEnd());
            if (null == model)
            {
                html.Append(HtmlHelper.GetDivBegin(string.Empty, GetCurrentWinFormGroupClass(), string.Empty, string.Empty));
                html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupStartClass(), GetNodeName("ArticleControlImageUrl"), string.Empty));
                html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupIndent(), HtmlHelper.GetInputText(
                    GetClientObjectImageUrlId(), GetCurrentWinFormTextIndent(), string.Empty, 60, GetControlValueRequired()), string.Empty));
                html.Append(string.Format(GetCssUrlTargetBegin()));
                html.Append(HtmlHelper.GetInputButton(GetClientButtonImageId(), string.Empty, GetNodeName("WinFormHistory"),
                    GetClientButtonImageUrlClick(), string.Empty));
                html.Append(GetCssHtmlEndLine());
                html.Append(HtmlHelper.GetDivEnd());
                html.Append(HtmlHelper.GetDivBegin(string.Empty, GetCurrentWinFormGroupClass(), string.Empty, string.Empty));
                html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupStartClass(), GetCssImageUrlTargetLabel(), string.Empty));
                html.Append(string.Format(GetCssUrlTargetBegin()));
                html.Append(string.Format(GetCssImageTargetSelectBegin()));
                html.Append(string.Format(GetCssTargetOptionOne()));
                html.Append(string.Format(GetCssTargetOptionTwo()));
                html.Append(string.Format(GetCssTargetOptionThree()));
                html.Append(string.Format(GetCssTargetOptionFour()));
                html.Append(string.Format(GetCssTargetOptionFive()));
                html.Append(GetCssTargetSelectEnd());
                html.Append(GetCssHtmlEndLine());
                html.Append(HtmlHelper.GetDivEnd());
                html.Append(HtmlHelper.GetDivBegin(string.Empty, GetCurrentWinFormGroupClass(), string.Empty, string.Empty));
                html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupStartClass(), GetCssImageUrlAltLabel(), string.Empty));
                html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupIndent(), HtmlHelper.GetInputText(
                    GetClientObjectImageUrlAltId(), GetCurrentWinFormTextIndent(), string.Empty, 20, string.Empty), GetCssColorArea()));
                html.Append(HtmlHelper.GetDivEnd());
            }
            else
            {
                // The image link is handled exactly like the title link: split on '|', padded to
                // link, target and alt, then shown with the matching target option selected.
                string[] imageUrls = model.ImageUrl.Split('|');
                if (1 == imageUrls.Length)
                {
                    imageUrls = new string[3] { imageUrls[0], GetCssNewWinOpen(), string.Empty };
                }
                else if (2 == imageUrls.Length)
                {
                    imageUrls = new string[3] { imageUrls[0], imageUrls[1], string.Empty };
                }
                html.Append(HtmlHelper.GetDivBegin(string.Empty, GetCurrentWinFormGroupClass(), string.Empty, string.Empty));
                html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupStartClass(), GetNodeName("ArticleControlImageUrl"), string.Empty));
                html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupIndent(), HtmlHelper.GetInputText(
                    GetClientObjectImageUrlId(), GetCurrentWinFormTextIndent(), imageUrls[0], 60, GetControlValueRequired()), string.Empty));
                html.Append(string.Format(GetCssUrlTargetBegin()));
                html.Append(HtmlHelper.GetInputButton(GetClientButtonImageId(), string.Empty, GetNodeName("WinFormHistory"),
                    GetClientButtonImageUrlClick(), string.Empty));
                html.Append(GetCssHtmlEndLine());
                html.Append(HtmlHelper.GetDivEnd());
                html.Append(HtmlHelper.GetDivBegin(string.Empty, GetCurrentWinFormGroupClass(), string.Empty, string.Empty));
                html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupStartClass(), GetCssImageUrlTargetLabel(), string.Empty));
                html.Append(string.Format(GetCssUrlTargetBegin()));
                html.Append(string.Format(GetCssImageTargetSelectBegin()));
                html.Append(string.Format(GetCssTargetOptionOneBegin() + (GetCssNewWinOpen() == imageUrls[1].ToLower() ? GetCssSelected() : string.Empty) + GetCssTargetOptionOneEnd()));
                html.Append(string.Format(GetCssTargetOptionTwoBegin() + (GetCssTargetTwo() == imageUrls[1].ToLower() ? GetCssSelected() : string.Empty) + GetCssTargetOptionTwoEnd()));
                html.Append(string.Format(GetCssTargetOptionThreeBegin() + (GetCssTargetThree() == imageUrls[1].ToLower() ? GetCssSelected() : string.Empty) + GetCssTargetOptionThreeEnd()));
                html.Append(string.Format(GetCssTargetOptionFourBegin() + (GetCssTargetFour() == imageUrls[1].ToLower() ? GetCssSelected() : string.Empty) + GetCssTargetOptionFourEnd()));
                html.Append(string.Format(GetCssTargetOptionFiveBegin() + (GetCssTargetFive() == imageUrls[1].ToLower() ? GetCssSelected() : string.Empty) + GetCssTargetOptionFiveEnd()));
                html.Append(GetCssTargetSelectEnd());
                html.Append(GetCssHtmlEndLine());
                html.Append(HtmlHelper.GetDivEnd());
                html.Append(HtmlHelper.GetDivBegin(string.Empty, GetCurrentWinFormGroupClass(), string.Empty, string.Empty));
                html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupStartClass(), GetCssImageUrlAltLabel(), string.Empty));
                html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupIndent(), HtmlHelper.GetInputText(
                    GetClientObjectImageUrlAltId(), GetCurrentWinFormTextIndent(), imageUrls[2], 20, string.Empty), GetCssColorArea()));
                html.Append(HtmlHelper.GetDivEnd());
            }
            html.Append(HtmlHelper.GetDivBegin(string.Empty, GetCurrentWinFormGroupClass(), string.Empty, string.Empty));
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupStartClass(), GetNodeName("ArticleControlTitleUrlAllow"), string.Empty));
            // The deny-review select follows the same option-order rule as the title style
            // selects.
            List<string> keysDenyReiew = new List<string>();
            keysDenyReiew.Add(GetClientKeyNo());
            keysDenyReiew.Add(GetCssChecked());
            List<string> valuesDenyReiew = new List<string>();
            valuesDenyReiew.Add(GetNodeName("ArticleControlNo"));
            valuesDenyReiew.Add(GetNodeName("ArticleControlYes"));
            if (null != model && 1 == model.IsDenyReview)
            {
                keysDenyReiew = new List<string>();
                keysDenyReiew.Add(GetCssChecked());
                keysDenyReiew.Add(GetClientKeyNo());
                valuesDenyReiew = new List<string>();
                valuesDenyReiew.Add(GetNodeName("ArticleControlYes"));
                valuesDenyReiew.Add(GetNodeName("ArticleControlNo"));
            }
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupIndent(), HtmlHelper.GetSelect(
                GetClientObjectDenyReviewId(), GetCurrentWinFormTextIndent(),
                keysDenyReiew, valuesDenyReiew, string.Empty), string.Empty));
            html.Append(HtmlHelper.GetDivEnd());
            html.Append(HtmlHelper.GetDivBegin(string.Empty, GetCurrentWinFormGroupClass(), string.Empty, string.Empty));
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupStartClass(), GetNodeName("ArticleControlSubTitle"), string.Empty));
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupIndent(), HtmlHelper.GetInputText(
                GetClientObjectSubTitleId(), GetCurrentWinFormTextIndent(), null == modelDetail ?
                string.Empty : modelDetail.SubTitle, 50,
                GetControlValueText()), string.Empty));
            html.Append(HtmlHelper.GetDivEnd());
            html.Append(HtmlHelper.GetDivBegin(string.Empty, GetCurrentWinFormGroupClass(), string.Empty, string.Empty));
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupStartClass(), GetNodeName("ArticleControlAuthor"), string.Empty));
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupIndent(), HtmlHelper.GetInputText(
                GetClientObjectWriterId(), GetCurrentWinFormTextIndent(), null == modelDetail ? string.Empty : modelDetail.Author, 20,
                string.Empty), string.Empty));
            html.Append(HtmlHelper.GetDivEnd());
            html.Append(HtmlHelper.GetDivBegin(string.Empty, GetCurrentWinFormGroupClass(), string.Empty, string.Empty));
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupStartClass(), GetNodeName("ArticleControlSource"), string.Empty));
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupIndent(), HtmlHelper.GetInputText(
                GetClientObjectSourceId(), GetCurrentWinFormTextIndent(), null == modelDetail ? string.Empty : modelDetail.Source, 20,
                string.Empty), string.Empty));
            html.Append(HtmlHelper.GetDivEnd());
            html.Append(HtmlHelper.GetDivBegin(string.Empty, GetCurrentWinFormGroupClass(), string.Empty, string.Empty));
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupStartClass(), GetNodeName("ArticleControlCopyright"), string.Empty));
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupIndent(), HtmlHelper.GetInputText(
                GetClientObjectCopyrightId(), GetCurrentWinFormTextIndent(),
                null == modelDetail ? string.Empty : modelDetail.Copyright, 60, string.Empty), string.Empty));
            html.Append(HtmlHelper.GetDivEnd());
            html.Append(HtmlHelper.GetDivBegin(string.Empty, GetCurrentWinFormGroupClass(), string.Empty, string.Empty));
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupStartClass(), GetNodeName("ArticleControlModifyNote"), string.Empty));
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupIndent(), HtmlHelper.GetTextarea(
                GetClientObjectEditNoteId(), GetCurrentWinFormTextIndent(),
                null == modelDetail ? string.Empty : modelDetail.EditNote, GetCssTextareaSize()), string.Empty));
            html.Append(HtmlHelper.GetDivEnd());
            html.Append(GetCssHtmlEndLine());
            // Keywords and summary sit in a separate column placed after the side column.
            html.Append(HtmlHelper.GetDivBegin(GetCssArticleWinLine(), GetCurrentWinDivClass(),
                string.Empty, GetCssArticleWinSeoWidth()));
            html.Append(HtmlHelper.GetDivBegin(string.Empty, GetCurrentWinFormGroupClass(), string.Empty, string.Empty));
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupStartClass(), GetNodeName("ArticleControlKeywords"), string.Empty));
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupIndent(), HtmlHelper.GetTextarea(
                GetClientObjectKeywordsId(), GetCurrentWinFormTextIndent(), null == modelDetail ? string.Empty : modelDetail.Keywords, GetCssTextareaSize()), string.Empty));
            html.Append(HtmlHelper.GetDivEnd());
            html.Append(HtmlHelper.GetDivBegin(string.Empty, GetCurrentWinFormGroupClass(), string.Empty, string.Empty));
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupStartClass(), GetNodeName("ArticleControlSummary"), string.Empty));
            html.Append(HtmlHelper.GetDiv(string.Empty, GetCurrentWinFormGroupIndent(), HtmlHelper.GetTextarea(
                GetClientObjectSummaryId(), GetCurrentWinFormTextIndent(), null == modelDetail ? string.Empty :
                modelDetail.Summary, GetCssTextareaSize()), string.Empty));
            html.Append(HtmlHelper.GetDivEnd());
            html.Append(HtmlHelper.GetDivEnd());
            html.Append(GetJsonEnd());
            html.Append(HtmlHelper.GetDivEnd());
            return html.ToString();
        }
        /// <summary>
        /// 获得备注
        /// </summary>
        /// <param name="isMemo">是否备注</param>
        /// <returns>备注</returns>
        private string GetMemo(bool isMemo)
        {
            // Maps the flag to one of the two memo fragments used by the check options at the top
            // of the dialog.
            if (isMemo)
            {
                return GetCssMemoTrue();
            }
            return GetCssMemoFalse();
        }
        /// <summary>
        /// 获得分隔代码
        /// </summary>
        /// <returns>分隔代码</returns>
        private string GetBlank()
        {
            return GetCssBlank();
        }
        /// <summary>
        /// 抽取文章内容中第一个图片视为文章的图片
        /// </summary>
        /// <param name="content">文章内容</param>
        /// <returns>图片信息数组</returns>
        private string[] GetFirstImageFromHtml(string content)
        {
            // The one-argument form lowercases the content before matching, so the image data it
            // returns is lowercase.
            return GetFirstImageFromHtml(content, true);
        }
        /// <summary>
        /// 抽取文章内容中第一个图片视为文章的图片
        /// </summary>
        /// <param name="content">文章内容</param>
        /// <param name="isLower">是否自动将内容全部转为小写便于替换</param>
        /// <returns>图片信息数组</returns>
        private string[] GetFirstImageFromHtml(string content, bool isLower)
        {
            // Four patterns are tried in order: a general link pattern, then double-quoted,
            // single-quoted and unquoted attributes; the first that yields a non-empty image wins,
            // and the unquoted result is returned even when empty. The array is always image, link
            // URL, target and alt.
            try
            {
                // ReplaceExternalUrlImage passes false so the matched address keeps its original
                // case and can be found and replaced verbatim in the content.
                if (isLower)
                {
                    content = content.ToLower();
                }
                TextManager text = new TextManager();
                TempClear helper = text.Test(content, string.Format(GetHtmlLinkRegex()));
                string imgNormal = helper.Second(GetTestValue()).ToString();
                string aNormal = helper.Second(GetUrlValue()).ToString();
                string targetNormal = helper.Second(GetTargetValue()).ToString();
                string altNormal = helper.Second(GetAltValue()).ToString();
                if (!string.IsNullOrEmpty(imgNormal))
                {
                    return new string[] { imgNormal, aNormal, targetNormal, altNormal };
                }

                TempClear helper2 = text.Test(content, string.Format(GetDoubleQuoteLinkRegex()));
                string imgDouble = helper2.Second(GetTestValue()).ToString();
                string aDouble = helper2.Second(GetUrlValue()).ToString();
                string targetDouble = helper2.Second(GetTargetValue()).ToString();
                string altDouble = helper2.Second(GetAltValue()).ToString();
                if (!string.IsNullOrEmpty(imgDouble))
                {
                    return new string[] { imgDouble, aDouble, targetDouble, altDouble };
                }
                TempClear helper3 = text.Test(content, string.Format(GetSingleQuoteLinkRegex()));
                string imgSingle = helper3.Second(GetTestValue()).ToString();
                string aSingle = helper3.Second(GetUrlValue()).ToString();
                string targetSingle = helper3.Second(GetTargetValue()).ToString();
                string altSingle = helper3.Second(GetAltValue()).ToString();
                if (!string.IsNullOrEmpty(imgSingle))
                {
                    return new string[] { imgSingle, aSingle, targetSingle, altSingle };
                }
                TempClear helper4 = text.Test(content, string.Format(GetNoQuoteLinkRegex()));
                string imgNone = helper4.Second(GetTestValue()).ToString();
                string aNone = helper4.Second(GetUrlValue()).ToString();
                string targetNone = helper4.Second(GetTargetValue()).ToString();
                string altNone = helper4.Second(GetAltValue()).ToString();
                return new string[] { imgNone, aNone, targetNone, altNone };
            }
            catch
            {
                // Any failure while matching gives four empty strings, which callers treat as no
                // image found.
                return new string[] { string.Empty, string.Empty, string.Empty, string.Empty };
            }
        }
        /// <summary>
        /// 文章内容处理
        /// </summary>
        /// <param name="content">文章内容</param>
        /// <param name="isSingleContent">是否用于保存单文件的URL替换</param>
        /// <param name="isContent">是正在处理内容</param>
        /// <returns>已处理文本</returns>
        private string ProcessArticleHtml(string content, bool isSingleContent, bool isContent)
        {
            // Single mode, used for image paths, lowercases everything and turns own-site absolute
            // and relative prefixes into the bare form. With isContent the GetCssSrcReplace marker
            // is put in their place instead, so GetWinArticle can later restore the site address.
            GlobalContext global = new GlobalContext();
            string url = UrlHelper.GetDomainAndPortAndVirtual();
            string mark = isContent ? GetCssSrcReplace() : string.Empty;
            if (isSingleContent)
            {
                content = content.ToLower();
                return content.Replace(string.Format(GetJointUrlVirtual(), url.ToLower()), string.Format(GetCssDefault(), mark)).
                    Replace(string.Format(GetJointUrlRelative(), global.SysRelativeUrl.ToLower()), string.Format(GetJointUrlRelative(), mark));
            }
            // Content mode keeps the text's case, so each prefix is replaced in its all-lowercase
            // and all-uppercase spellings only; mixed-case spellings are left as they are.
            return content.Replace(string.Format(GetJointUrlVirtual(), url.ToLower()), string.Format(GetCssDefault(), mark)).
                Replace(string.Format(GetJointUrlVirtual(), url.ToUpper()), string.Format(GetCssDefault(), mark)).
                Replace(string.Format(GetJointUrlSys(), global.SysRelativeUrl.ToLower()), string.Format(GetJointUrlRelative(), mark)).
                Replace(string.Format(GetJointUrlRoot(), global.SysRelativeUrl.ToLower()), string.Format(GetJointUrlRelative(), mark)).
                Replace(string.Format(GetJointUrlRelative(), global.SysRelativeUrl.ToUpper()), string.Format(GetJointUrlRelative(), mark));
        }
        /// <summary>
        /// 将编辑器中的相对路径换为绝对路径
        /// </summary>
        /// <param name="content">文章内容</param>
        /// <param name="isLower">是否自动将文本内容全部转为小写便于替换</param>
        /// <returns>已处理文本</returns>
        private string ProcessArticleHtml(string content, bool isLower)
        {
            // The inverse direction: with isLower the text is lowercased and the static prefix
            // replaced by the site address; without it the content marker is replaced by the site
            // address, keeping the original case.
            string url = UrlHelper.GetDomainAndPortAndVirtual();
            if (isLower)
            {
                content = content.ToLower();
                return content.Replace(GetJointUrlStatic(), string.Format(GetJointUrlVirtual(), url.ToLower()));
            }
            else
            {
                return content.Replace(GetCssSrcReplace(), string.Format(GetJointUrlVirtual(), url.ToLower()));
            }
        }
        /// <summary>
        /// 将单个外部图片地址下载到本地并返回本地地址
        /// </summary>
        /// <param name="image">图片地址</param>
        /// <returns>本地图片地址，失败时返回空</returns>
        private string ReplaceExternalUrlOneImage(string image)
        {
            try
            {
                string url = UrlHelper.GetDomainAndPortAndVirtual();
                // Only addresses that contain the http marker and do not contain this site's own
                // address are downloaded; anything else is returned unchanged.
                if (-1 != image.ToLower().IndexOf(GetCssHttp()) && -1 == image.ToLower().IndexOf(string.Format(GetJointUrlVirtual(), url.ToLower())))
                {
                    string month = DateTime.Now.ToString(GetCssMonthFormat());
                    string day = DateTime.Now.ToString(GetCssDayFormat());
                    string dir = string.Format(GetCssUploadDir(), month, day);
                    string dirAbsolute = IOHelper.GetAbsolutePath(dir);
                    string ext = null;
                    string fileName = null;
                    WebClient client = new WebClient();
                    ext = IOHelper.GetFileExtName(image);
                    // The local file name is built from eight characters of the digest of the
                    // lowercased address plus its extension, so the same address always maps to
                    // the same file and is fetched only once.
                    fileName = string.Format(GetCssFileName(), SecurityHelper.GetMD5(image.ToLower()).Substring(6, 8), ext).ToLower();
                    IOHelper.DirectoryCreate(dir);
                    if (!System.IO.File.Exists(string.Format(GetJoinUrl(), dirAbsolute, fileName)))
                    {
                        // A 100 ms pause precedes each download; a file that already exists is
                        // reused without a request.
                        Thread.Sleep(100);
                        client.DownloadFile(image, string.Format(GetJoinUrl(), dirAbsolute, fileName));
                        client.Dispose();
                    }
                    // The returned path is relative to the upload directory built from the current
                    // month and day; any failure returns an empty string, so the image field ends
                    // up empty.
                    return string.Format(GetJoinUrl(), dir, fileName);
                }
                return image;
            }
            catch
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// 替换文本中图片的外部地址
        /// </summary>
        /// <param name="content">要处理的文本</param>
        /// <returns>替换完外部链接地址后的文本</returns>
        private string ReplaceExternalUrlImage(string content)
        {
            string url = UrlHelper.GetDomainAndPortAndVirtual();
            string month = DateTime.Now.ToString(GetCssMonthFormat());
            string day = DateTime.Now.ToString(GetCssDayFormat());
            string dir = string.Format(GetCssUploadDir(), month, day);
            string dirAbsolute = IOHelper.GetAbsolutePath(dir);
            List<string> oldUrls = new List<string>();
            List<string> newUrls = new List<string>();
            try
            {
                int index = 0;
                string[] images = null;
                string ext = null;
                string fileName = null;
                // The four img tag spellings are first normalised to one form so the single
                // IndexOf below can find every tag; if a later step throws, the content is
                // returned with this normalisation only.
                content = content.Replace(GetCssImgTagOne(), GetCssImgTag()).Replace(GetCssImgTagTwo(), GetCssImgTag())
                    .Replace(GetCssImgTagThree(), GetCssImgTag()).Replace(GetCssImgTagFour(), GetCssImgTag());
                int length = 0;
                string rest = content;
                WebClient client = new WebClient();
                // The scan walks forward: rest is cut at the previous image end, the next tag is
                // located, and the first image in rest is taken. Example: with tags for x.jpg and
                // y.jpg, the first pass ends after x.jpg, so the second pass starts there and
                // finds y.jpg.
                while (-1 != index)
                {
                    length = rest.Length;
                    if (index >= length)
                    {
                        break;
                    }
                    rest = rest.Substring(index, length - index);
                    index = rest.ToLower().IndexOf(GetCssImgTag());
                    if (-1 == index)
                    {
                        break;
                    }
                    images = GetFirstImageFromHtml(rest, false);
                    if (null == images || 0 == images.Length || string.IsNullOrEmpty(images[0]))
                    {
                        break;
                    }
                    ext = IOHelper.GetFileExtName(images[0]);
                    try
                    {
                        // External images are recorded as old and new address pairs, the new
                        // address being the site address, upload directory and hashed file name;
                        // existing files are not fetched again.
                        if (-1 != images[0].ToLower().IndexOf(GetCssHttp()) && -1 == images[0].ToLower().IndexOf(string.Format(GetJointUrlVirtual(), url.ToLower())))
                        {
                            oldUrls.Add(images[0]);
                            fileName = string.Format(GetCssFileName(), SecurityHelper.GetMD5(images[0].ToLower()).Substring(6, 8), ext).ToLower();
                            newUrls.Add(string.Format(GetCssUploadUrl(), url.ToLower(), dir, fileName));
                            IOHelper.DirectoryCreate(dir);
                            if (!System.IO.File.Exists(string.Format(GetJoinUrl(), dirAbsolute, fileName)))
                            {
                                Thread.Sleep(100);
                                client.DownloadFile(images[0], string.Format(GetJoinUrl(), dirAbsolute, fileName));
                                client.Dispose();
                            }
                        }
                    }
                    catch
                    {
                        // When a download fails, the pair just recorded is dropped so that address
                        // stays as it was in the content.
                        oldUrls.RemoveAt(oldUrls.Count - 1);
                        newUrls.RemoveAt(newUrls.Count - 1);
                    }
                    // The next start is the end of the matched address inside rest, found
                    // case-insensitively; the loop stops when no tag or image remains or the start
                    // passes the end of rest.
                    index = rest.ToLower().IndexOf(images[0].ToLower()) + images[0].Length;
                }
                int i = 0;
                // Replacements run on the whole content after the scan, so every occurrence of a
                // recorded address is rewritten, not just the one found at its tag.
                foreach (string oldUrl in oldUrls)
                {
                    content = content.Replace(oldUrl, newUrls[i]);
                    i++;
                }
                return content;
            }
            catch
            {
                return content;
            }
        }
        /// <summary>
        /// 查找有权限的第一个节点
        /// </summary>
        /// <param name="tree">树</param>
        /// <returns>节点</returns>
        private TreeNode<CatalogTreeNode> GetIndexCatalogPath(TreeList<CatalogTreeNode> tree)
        {
            return GetIndexCatalogPathNoNext(tree);
        }
        /// <summary>
        /// 查找有权限的第一个节点
        /// </summary>
        /// <param name="tree">树</param>
        /// <returns>节点</returns>
        private TreeNode<CatalogTreeNode> GetIndexCatalogPathNoNext(TreeList<CatalogTreeNode> tree)
        {
            // Depth-first search in tree order: a permitted node is returned without looking at
            // its children, a refused node's children are searched, and the first hit ends the
            // loop.
            TreeNode<CatalogTreeNode> node = null;
            bool isPermit = false;
            foreach (Any.Arithmetic.Tree.TreeNode<CatalogTreeNode> menu in tree)
            {
                isPermit = this.bo.ArticleSort(menu.ID.ToString());
                if (isPermit)
                {
                    node = menu;
                }
                else if (null != menu.Childs && 0 != menu.Childs.Count)
                {
                    node = GetIndexCatalogPathNoNext(menu.Childs);
                }
                if (null != node)
                {
                    break;
                }
            }
            return node;
        }
        /// <summary>
        /// 获得有权限查看的结点树列表
        /// </summary>
        /// <param name="tree">树对象</param>
        /// <param name="where">条件区间</param>
        /// <returns>结点树列表</returns>
        private TreeList<CatalogTreeNode> GetCatalogList(TreeList<CatalogTreeNode> tree, ref WhereList where)
        {
            // Starts the pruning pass with isSec false; the 3-argument overload carries it by
            // reference through the recursion.
            bool isSec = false;
            return GetCatalogList(tree, ref where, ref isSec);
        }
        /// <summary>
        /// 获得有权限查看的结点树列表
        /// </summary>
        /// <param name="tree">树对象</param>
        /// <param name="where">条件区间</param>
        /// <param name="isSec">是否已有权限节点</param>
        /// <returns>结点树列表</returns>
        private TreeList<CatalogTreeNode> GetCatalogList(TreeList<CatalogTreeNode> tree, ref WhereList where, ref bool isSec)
        {
            // Builds the pruned tree and the condition list together. isSec is reset at each
            // top-level node and set once any node visited since then is permitted, and because it
            // is passed by ref a result from a child pass is seen by the later siblings too.
            TreeList<CatalogTreeNode> res = new TreeList<CatalogTreeNode>();
            TreeNode<CatalogTreeNode> make = null;
            bool isPermit = false;
            foreach (Any.Arithmetic.Tree.TreeNode<CatalogTreeNode> menu in tree)
            {
                if (0 == menu.Depth)
                {
                    isSec = false;
                }
                isPermit = this.bo.ArticleSort(menu.ID.ToString());
                isSec = isPermit || isSec ? true : false;
                // A permitted node is kept with its original, unpruned children, so no conditions
                // are added for anything beneath it.
                if (isPermit)
                {
                    res.Add(menu);
                }
                else if (null != menu.Childs && 0 != menu.Childs.Count)
                {
                    // A refused node with children is kept as a copy holding only the pruned
                    // children when isSec is set after their pass; otherwise its id is added as a
                    // condition. Example: News (refused) with Sport (refused) and Local
                    // (permitted) keeps News with [Local] and adds a condition for Sport.
                    TreeList<CatalogTreeNode> childs = GetCatalogList(menu.Childs, ref where, ref isSec);
                    if (isSec)
                    {
                        make = new TreeNode<CatalogTreeNode>();
                        make.ID = menu.ID;
                        make.Depth = menu.Depth;
                        make.IsFoot = menu.IsFoot;
                        make.IsHead = menu.IsHead;
                        make.Sort = menu.Sort;
                        make.Value = menu.Value;
                        make.ParentID = menu.ParentID;
                        make.Childs = childs;
                        res.Add(make);
                    }
                    else
                    {
                        where = null != where ? where.And(Expression.WhereDefine(string.Format(GetCssWhereCatalogId(), menu.ID)))
                            : WhereList.Begin(Expression.WhereDefine(string.Format(GetCssWhereCatalogId(), menu.ID)));
                    }
                }
                else
                {
                    where = null != where ? where.And(Expression.WhereDefine(string.Format(GetCssWhereCatalogId(), menu.ID)))
            : WhereList.Begin(Expression.WhereDefine(string.Format(GetCssWhereCatalogId(), menu.ID)));
                }
            }
            return res;
        }
        #endregion
        #region 操作相关
        /// <summary>
        /// 显示许可名称
        /// </summary>
        public string Name
        {
            // The display name is the language entry for the plugin key, empty when no entry
            // exists.
            get { return GetNodeName(GetPluginKey()); }
        }
        /// <summary>
        /// 安装升级节点时系统级的操作
        /// </summary>
        /// <param name="version">节点的版本 空值时安装</param>
        public void Update(string version)
        {
            // A null version does nothing; any version other than the update version also returns
            // at once, so only that single upgrade step is ever run.
            if (null != version)
            {
                if (GetCssUpdateVersion() != version)
                {
                    return;
                }
                try
                {
                    // The table update and the bulk UpdateBy on rows whose field is greater than 0
                    // run in one transaction; a failure is logged and rethrown with the plugin
                    // name, version and message.
                    IORMSession orm = new ORMSessionManager();
                    orm.BeginTransaction();
                    orm.UpdateTable<Article>(GetCssUpdateTableName(), GetCssUpdateVersion());
                    orm.UpdateBy<Article>(new SetNode(GetCssUpdateSetNode()), Expression.WhereGt(GetCssUpdateWhereField(), 0));
                    orm.CommitTransaction();
                }
                catch (Exception ex)
                {
                    string message = string.Format(GetCssMessageExceptionUpdate(), GetNodeName(GetPluginKey()), version, ex.Message);
                    ILog log = new LogManager();
                    log.Append(message, LogLevel.Error);
                    throw new Exception(message);
                }
            }
        }
        /// <summary>
        /// 安装节点时系统级的操作
        /// </summary>
        public void Install()
        {
            // Creates the three tables from each model's create statement and registers the plugin
            // in CatalogPlugins, all inside one transaction that is committed at the end.
            IORMSession orm = new ORMSessionManager();
            orm.BeginTransaction();
            orm.ExecuteSql(new Article().ToCreateString());
            orm.ExecuteSql(new ArticleDetail().ToCreateString());
            orm.ExecuteSql(new ArticleCount().ToCreateString());
            orm.Save<CatalogPlugins>(new CatalogPlugins(0, GetPluginKey(), GetNodeName(GetPluginKey()), string.Empty));
            orm.CommitTransaction();
        }
        /// <summary>
        /// 卸载节点时系统级的操作
        /// </summary>
        public void Uninstall()
        {
        }
        #endregion
        #region 语言操作
        /// <summary>
        /// 执行[<seealso cref="Any.Engine.ILang"/>]接口[SetCulture]方法，改变节点语言
        /// </summary>
        /// <param name="lang">语言，例如"zh-cn","en-us"</param>
        /// <seealso cref="Any.Engine.ILang"/>
        public void SetCulture(string lang)
        {
            // The culture change happens in the Language constructor; the created object itself is
            // not kept.
            new Language(lang);
        }
        /// <summary>
        /// 执行[<seealso cref="Any.Engine.ILang"/>]接口[GetNodeName]方法，返回指定的节点名
        /// </summary>
        /// <param name="nodeKey">节点关键字</param>
        /// <returns>名称</returns>
        /// <seealso cref="Any.Engine.ILang"/>
        public string GetNodeName(string nodeKey)
        {
            try
            {
                // Looks up the entry whose Key equals nodeKey exactly; an empty list or a missing
                // key gives an empty string, which the error handlers in Create and Modify read as
                // "no translation". Any exception is replaced by one naming the key.
                Language language = new Language();
                LangNode result = language.GetLangList().Count == 0 ? null : language.GetLangList().Find((LangNode node) => { return node.Key == nodeKey; });
                return null == result ? string.Empty : result.Name;
            }
            catch
            {
                throw new Exception(string.Format(GetCssMessageExceptionLang(), nodeKey));
            }
        }
        /// <summary>
        /// 执行[<seealso cref="Any.Engine.ILang"/>]接口[GetNodeList]方法，返回可以用的的节点名列表
        /// </summary>
        /// <returns>名称列表</returns>
        public LangList GetNodeList()
        {
            Language language = new Language();
            return language.GetLangList();
        }
        #endregion
        #region 回退菜单权限
        /// <summary>
        /// 执行[<seealso cref="Any.Engine.IRights"/>]接口[RegRights]方法，返回权限注册信息
        /// </summary>
        /// <returns>权限注册信息</returns>
        public RightsList RegRights()
        {
            // Registers seven rights for this plugin: browse, create, audit, modify and delete, a
            // number right with the value 999999, and a range right starting with an empty id
            // list. The Create, Modify, Audit and Delete checks in this class correspond to these
            // entries.
            RightsList list = new RightsList();
            list.Add(new Rights(GetPluginKey(), GetClientBrowseKey(), GetClientBrowseInfo()));
            list.Add(new Rights(GetPluginKey(), GetClientCreateKey(), "IndexButtonCreate"));
            list.Add(new Rights(GetPluginKey(), GetClientAuditKey(), "IndexMessageErrorAudit"));
            list.Add(new Rights(GetPluginKey(), GetClientModifyKey(), "IndexButtonModify"));
            list.Add(new Rights(GetPluginKey(), GetClientDeleteKey(), "IndexIconTrash"));
            list.Add(new RightsNumber(GetPluginKey(), GetClientSizeKey(), GetClientSizeInfo(), 999999, true));
            List<string> ids = new List<string>();
            list.Add(new RightsRange(GetPluginKey(), GetClientSortKey(), GetClientSortInfo(), ids));
            return list;
        }
        #endregion
        #region 回退菜单导航
        /// <summary>
        /// 执行[<seealso cref="Any.Com.IWebStageTopbar"/>]接口[RegTopbarChannel]方法，返回导航菜单频道注册信息
        /// </summary>
        /// <returns>导航菜单频道注册信息</returns>
        public ChannelList RegTopbarChannel()
        {
            // Returning null registers no topbar channels for this plugin.
            return null;
        }
        /// <summary>
        /// 执行[<seealso cref="Any.Com.IWebStageToolbar"/>]接口[RegToolbarChannel]方法，返回导航菜单频道注册信息
        /// </summary>
        /// <returns>导航菜单频道注册信息</returns>
        /// <seealso cref="Any.Com.IWebStageToolbar"/>
        public ChannelList RegToolbarChannel()
        {
            // Registers seven toolbar channels; their order here is the order in which they are
            // listed for the toolbar.
            ChannelList list = new ChannelList();
            list.Add(new ChannelNode(GetCssToolbarCreateName(), GetClientCreate(), null));
            list.Add(new ChannelNode(GetCssToolbarDeleteName(), string.Format(GetCssNavigationDelete(), GetPluginKey()), null));
            list.Add(new ChannelNode(GetCssToolbarModifyName(), GetClientModify(), null));
            list.Add(new ChannelNode(GetNodeName(GetClientModifyKey()), GetClientName(), null));
            list.Add(new ChannelNode(GetNodeName(GetClientToolbarMoveKey()), GetClientMove(), null));
            list.Add(new ChannelNode(GetNodeName(GetClientToolbarCopyKey()), GetClientCopy(), null));
            list.Add(new ChannelNode(GetNodeName(GetClientDeleteKey()), GetClientPriority(), null));
            return list;
        }
        #endregion
    }
}
