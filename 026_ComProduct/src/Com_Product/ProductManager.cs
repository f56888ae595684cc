/*
 * Serves a product catalogue's back-office screen. It renders the grid shell and its JSON pages,
 * builds the create, modify, move and delete windows, and carries out create, modify, rename,
 * move, copy, audit and delete through ProductBLL. Each public action asks the permission proxy
 * first. Catalog work goes through GetTree, which fetches the tree from the Com_CatalogEditor
 * plugin, and then GetRightTreeNode, which prunes that tree to ProductSort-permitted catalogs and
 * collects CatalogId exclusions. Saved fields are HTML-encoded, image URLs are made site-relative,
 * and remote images can be downloaded under /upload. Three static fields are shared by all
 * instances: the grid record count, the copy-title counter and a one-shot content handoff between
 * GetModifyWin and GetProductContent.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Web;
using System.IO;
using System.Net;

using Any;
using Any.IO;
using Any.Drawing;
using Any.Helper;
using Any.Arithmetic.Tree;
using Core = Any.Core;
using ORM = Any.Core.ORM;
using AnyCom = Any.Com;
using Model = Any.Model;
using Engine = Any.Engine;

namespace Com_Product
{
    /// <summary>
    /// 管理
    /// </summary>
    public class ProductManager : AnyCom.IWebStageToolbar, AnyCom.IWebStageTopbar, Engine.ILang, Engine.IPlugin, Engine.IRights
    {
        #region 私有字段
        /// <summary>
        /// 组件标识
        /// </summary>
        private const string ComName = "Com_Product";
        /// <summary>
        /// 系统目录
        /// </summary>
        private const string ChiefClassName = "Com_Manager";
        /// <summary>
        /// 根栏目
        /// </summary>
        private const string CatalogRoot = "Root";
        /// <summary>
        /// 权限服务
        /// </summary>
        IProductPermit _permit=Core.AopManager.CreateDynaProxy<IProductPermit>(new ProductPermit(),new Core.AOPProcessor.PermissionProcessor());

        #region 列表记录数临时映射
        /// <summary>
        /// 该栏目的记录数
        /// </summary>
        static int _count = -1;
        /// <summary>
        /// 批量复制记录数
        /// </summary>
        static int _copyCount= 0;
        /// <summary>
        /// 产品图片临时替换值
        /// </summary>
        static Dictionary<string, string> _productImage = new Dictionary<string, string>();
        #endregion
        #endregion

        #region 公共方法

        #region 后台界面
        /// <summary>
        /// 获取产品管理HTML
        /// </summary>
        /// <param name="catalogPath">栏目展开路径(逗号分隔)</param>
        /// <returns>HTML代码</returns>
        public string GetProduct(string catalogPath)
        {
            // Without the browse right nothing else is built. The reply is the component's
            // localized name followed by the no-rights alert from GetPageUnRights, which also
            // reloads the page when no user is logged in.
            if (!this._permit.Browse())
            {
                return Name + GetPageUnRights();
            }
            #region 变量声明
            //界面临时保存位置
            string sysPath = IOHelper.GetRelativeRootPath(ChiefClassName);
            //界面保存位置
            string relaPath = IOHelper.GetRelativeRootPath(string.Format("{0}/", ComName));
            StringBuilder sbHtml = new StringBuilder();
            // sbJS holds only the component's script tag and sbHidden stays empty; both reach the
            // stage separately from the HTML body.
            StringBuilder sbJS = new StringBuilder();
            //用于记录滚动会话
            StringBuilder sbHidden = new StringBuilder();
            // This catalog ID is written to the hidden activeCatalog input. It stays 0 when
            // GetRightTreeNode finds no permitted catalog, and 0 is also what GetTreeNodeID
            // returns for a path it cannot match.
            int activeCatalog = 0;
            #endregion

            #region 初始化
            TreeList<CatalogTreeNode> dataTree = null;
            // Only loading the tree and normalising the path are guarded here. Any failure is
            // rethrown as a new exception whose text carries the inner message.
            try
            {
                dataTree = GetTree();
                // A null path becomes an empty string, so the later comparisons and the hidden
                // catalogPath input always get a string.
                catalogPath = string.IsNullOrEmpty(catalogPath) ? string.Empty : catalogPath;
            }
            catch (Exception ex)
            {
                string msg = string.Format("系统分类配置文件损坏或丢失. 错误信息:{0}", ex.Message);
                throw new Exception(msg);
            }
            #endregion

            #region 取显示的栏目
            // Takes the first catalog, in depth-first order, that the ProductSort right allows
            // (see GetScopeAreaNode). With no permitted catalog the node is null, and the path and
            // activeCatalog keep their initial values.
            TreeNode<CatalogTreeNode> treeNode = GetRightTreeNode(dataTree);
            if (null != treeNode)
            {
                // A permitted top-level node. When the first top-level catalog is itself
                // permitted, the path the caller asked for is kept; otherwise the view is pinned
                // to the found node's name. The ID is then resolved on the full tree: path Shoes
                // matches top-level Shoes and yields its ID, while an empty path usually yields 0.
                if (0 == treeNode.Depth)
                {
                    if (0 != dataTree.Count && this._permit.ProductSort(dataTree[0].ID.ToString())) { }
                    else
                    {
                        catalogPath = treeNode.Value.Name;
                    }
                    activeCatalog = (int)GetTreeNodeID(dataTree, catalogPath, 0);
                }
                else 
                {
                    // A permitted catalog lower in the tree means none of its ancestors is
                    // permitted, so the view opens directly on it by name and ID rather than on
                    // the requested path.
                    catalogPath = treeNode.Value.Name;
                    activeCatalog = (int)treeNode.ID;
                }
            }
            #endregion

            #region Html
            // The filter block starts in a fixed state on every load: filter 0, filterCase 1 and
            // filterMode 1. Nothing here reads back earlier values.
            sbHtml.Append("<div id=\"listfilter\">");
            sbHtml.Append(string.Format("<input type=\"hidden\" id=\"filter\" value=\"{0}\" />", 0));
            sbHtml.Append(string.Format("<input type=\"hidden\" id=\"filterCase\" value=\"{0}\" />", 1));
            sbHtml.Append(string.Format("<input type=\"hidden\" id=\"filterMode\" value=\"{0}\" />", 1));
            sbHtml.Append("</div>");
            sbHtml.Append("<div id=\"gridcontent\">");
            // sysPath points at the shared Com_Manager root, the same root GetPageUnRights uses
            // for its alert image. relaPath is this component's own root, and the script path
            // below is also built from it.
            sbHtml.Append(string.Format("<input type=\"hidden\" id=\"sysPath\" value=\"{0}\" />", sysPath));
            sbHtml.Append(string.Format("<div id=\"myGridToolbar\">{0}</div>", string.Format("<input type=\"hidden\" id=\"relaPath\" value=\"{0}\" />", relaPath)));
            // The catalog box controls are bare images with ids: create node, modify node and hide
            // tree. Their relative image paths resolve against the current page.
            StringBuilder sbBtnControl = new StringBuilder();
            sbBtnControl.Append("<div class=\"control\">");
            sbBtnControl.Append("<img id=\"imgCreateNode\" src=\"image/CreateNode.png\" alt=\"\" />");
            sbBtnControl.Append("<img id=\"imgModifyNode\" src=\"image/ModifyNode.png\" alt=\"\" />");
            sbBtnControl.Append("</div>");
            sbBtnControl.Append("<div class=\"control\">");
            sbBtnControl.Append("<img id=\"imgHideTree\" src=\"image/HideTree.png\" alt=\"\" />");
            sbBtnControl.Append("</div>");
            sbHtml.Append("<div id=\"mainBox\">");
            sbHtml.Append("<div id=\"gridcontentcenter\"></div>");
            sbHtml.Append(string.Format("<div id=\"CatalogBox\">{0}</div>", sbBtnControl.ToString()));
            // activeCatalog and catalogPath carry the catalog chosen above from the permission
            // scope, not necessarily the one the caller passed in.
            sbHtml.Append(string.Format("<input type=\"hidden\" id=\"activeCatalog\" value=\"{0}\" />", activeCatalog));
            sbHtml.Append(string.Format("<input type=\"hidden\" id=\"catalogPath\" value=\"{0}\" />", catalogPath));
            // The default order is newest edit first: sortKey EditTime with sortAsc false.
            // sortName holds the localized label, while sortKey keeps the raw key.
            string sortKey = "EditTime";
            // Column keys double as language keys for the headers and as sort keys. GetDataPaging
            // maps ProductTitle to Title and CommonDateTime to CreateTime and uses the others as
            // field names. The three arrays must keep the same length and order, and the widths
            // add up to 100%.
            string[] columnKeys = new string[6] { "Id", "ProductTitle", "CreateName", "CommonDateTime", "EditName", "EditTime" };
            string[] columnWidths = new string[6] { "5%", "35%", "15%", "15%", "15%", "15%" };
            string[] columnNames = new string[columnKeys.Length];
            // Headers are localized one by one. A key missing from the language data gives an
            // empty header, because GetNodeName returns an empty string for unknown keys.
            for (int ii = 0; ii < columnKeys.Length; ii++)
            {
                columnNames[ii] = GetNodeName(columnKeys[ii]);
            }
            sbHtml.Append(string.Format("<input type=\"hidden\" id=\"sortName\" value=\"{0}\" />", GetNodeName(sortKey)));
            sbHtml.Append(string.Format("<input type=\"hidden\" id=\"sortKey\" value=\"{0}\" />", "EditTime"));
            sbHtml.Append(string.Format("<input type=\"hidden\" id=\"sortAsc\" value=\"{0}\" />", "false"));
            sbHtml.Append(string.Format("<input type=\"hidden\" id=\"where\" value=\"{0}\" />", string.Empty));
            // Keys, names and widths are joined with commas, so a localized column name that
            // contains a comma adds an extra entry to its list.
            sbHtml.Append(string.Format("<input type=\"hidden\" id=\"gridColumns\" value=\"{0}\" />", string.Join(",", columnKeys)));
            sbHtml.Append(string.Format("<input type=\"hidden\" id=\"gridColumnNames\" value=\"{0}\" />", string.Join(",", columnNames)));
            sbHtml.Append(string.Format("<input type=\"hidden\" id=\"gridColumnWidths\" value=\"{0}\" />", string.Join(",", columnWidths)));
            sbHtml.Append("<div id=\"gridpager\"></div>");
            sbHtml.Append("</div>");
            #endregion

            #region 临时记录项
            // Loads the script relaPath + js/com_product.js; the file name is ComName lower-cased.
            sbJS.Append(string.Format("<script type=\"text/javascript\" src=\"{0}js/{1}.js\"></script>", relaPath, ComName.ToLower()));
            #endregion

            // The stage page wraps everything. The _count passed here is the static total left by
            // the most recent GetDataPaging, possibly adjusted by Create, Copy or Delete. It is -1
            // before any paging call in this process.
            AnyCom.IWebStage comWebStage = new Com_WebStage.WebStageManager();
            return comWebStage.GetHtmlForWebGridInit(ComName, GetNodeName(ComName), false, _count, string.Empty, sbHtml.ToString(),
                sbJS.ToString(), sbHidden.ToString());
        }
        /// <summary>
        /// 获取文档标题管理DataGrid分页HTML
        /// </summary>
        /// <param name="gridMode">显示列表模式,0:提示框模式，1:DataGrid模式</param>
        /// <param name="catalogPath">栏目路径</param>
        /// <param name="pageIndex">页码</param>
        /// <param name="pageSize">每页记录</param>
        /// <param name="sortKey">排序键</param>
        /// <param name="isAsc">是否升序</param>
        /// <param name="where">查询文字</param>
        /// <param name="pathTreeKey">最近搜索栏目序列值</param>
        /// <returns>返回HTML代码</returns>
        public string GetDataPaging(int gridMode, string catalogPath, int pageIndex, int pageSize, string sortKey, bool isAsc, string where, string pathTreeKey)
        {
            // Every page request reloads and prunes the tree. whereNode comes back holding a
            // CatalogId<>'id' condition for each catalog left out of the user's scope, or null
            // when nothing is excluded.
            TreeList<CatalogTreeNode> dataTree = GetTree();
            ORM::WhereList whereNode = null;
            TreeList<CatalogTreeNode> dataChildTree = GetRightTreeNode(dataTree, ref whereNode);

            string oldCatalogPath = catalogPath;
            catalogPath = TreeHelper.GetPathHeadRemove(oldCatalogPath, new string[1] { CatalogRoot });
            // Resolved against the pruned tree, so a named catalog outside the user's scope gives
            // 0. A path that is a non-zero number, such as 12, is returned as 12 without any
            // lookup.
            int rootID = (int)GetTreeNodeID(dataChildTree, catalogPath, 0);

            #region 当前栏目路径的序列值
            // The pruned tree, headed by a synthetic root node, is serialized to shortened JSON.
            // Its key is 10 uppercase hex characters taken from the MD5 of that JSON starting at
            // index 6, so any change in the visible tree or in its counts changes the key.
            string catalogPathStr = StringHelper.GetShort(ConvertHelper.GetJsonFromObject<List<TreeNode>>(GetTreeChildNodeList(dataChildTree)));
            string catalogPathKey = SecurityHelper.GetMD5(catalogPathStr).Substring(6, 10).ToUpper();
            #endregion

            Core.IORM orm = new Core.ORMManager();
            ORM::WhereList where1 = null;
            // At the root (path root in any letter case, or empty) the search text is optional,
            // and with no text only the scope exclusions apply. Inside a catalog the filter always
            // pairs a title LIKE with CatalogId equal to the resolved ID. In both cases the
            // exclusions are added as a child group.
            if (null != whereNode)
            {
                where1 =
                    "root" == catalogPath.ToLower() || string.IsNullOrEmpty(catalogPath) //根栏目搜索
                    ? (string.IsNullOrEmpty(where)
                        ? whereNode : ORM::WhereList.Begin(ORM::Expression.WhereLike("Title", ProductHtmlClean(where))).AndChild(whereNode))
                    : (ORM::WhereList.Begin(ORM::Expression.WhereLike("Title", ProductHtmlClean(where)))
                        .And(ORM::Expression.WhereEqual("CatalogId", rootID.ToString()))).AndChild(whereNode);
            }
            else
            {
                // With no exclusions, a root request without search text gives a null filter, and
                // the count below then uses FindAllCount over every product.
                where1 =
                    "root" == catalogPath.ToLower() || string.IsNullOrEmpty(catalogPath) //根栏目搜索
                    ? (string.IsNullOrEmpty(where)
                        ? null : (ORM::WhereList.Begin(ORM::Expression.WhereLike("Title", ProductHtmlClean(where)))))
                    : (ORM::WhereList.Begin(ORM::Expression.WhereLike("Title", ProductHtmlClean(where))).And(ORM::Expression.WhereEqual("CatalogId", rootID.ToString())));
            }

            List<Model::Product> dataModelList = null;
            // The grid's title and creation-date columns (GetProduct) send their language keys.
            sortKey = "ProductTitle" == sortKey ? "Title" : "CommonDateTime" == sortKey ? "CreateTime" : sortKey;
            // The static _count is overwritten with the matching total on every page request and
            // is shared by all users of the process. Create, Copy and Delete then adjust it in
            // place, and GetProduct hands it to the grid shell.
            _count = null == where1 ? orm.FindAllCount<Model::Product>(Model::DBSource.Default) : orm.FindCountBys<Model::Product>(Model::DBSource.Default, where1);
            // A page size of 0 only counts. No rows are fetched, the grid gets empty lists with
            // the total, and the audit marking below is skipped.
            if (0 != pageSize)
            {
                // Page size and index go to the ORM together with the total just computed. sortKey
                // has already been mapped to a model field name, and isAsc picks the direction.
                dataModelList = orm.FindPagingBys<Model::Product>(Model::DBSource.Default, where1, ORM::OrderList.Begin(isAsc ? ORM::Expression.OrderAsc(sortKey) : ORM::Expression.OrderDesc(sortKey)), pageSize, pageIndex, _count);
            }
            #region 构造数据,用于WebGrid的数据
            // Four parallel lists are filled per row: key, title, icon and subtitle cells.
            // WebGridManager receives them together, so they must stay the same length and order.
            List<string> dataKeyList = new List<string>();
            List<string> dataTitleList = new List<string>();
            List<string> dataImageList = new List<string>();
            List<List<string>> dataSubtitleList = new List<List<string>>();
            TimeSpan nowTimeSpan = new TimeSpan();
            DateTime nowDateTime = DateTime.Now;
            if (null != dataModelList)
            {
                foreach (Model::Product dataModel in dataModelList)
                {
                    dataKeyList.Add(dataModel.Id.ToString());
                    dataTitleList.Add(dataModel.Title);
                    // A product without a title image gets articleOver.gif; one with an image gets
                    // document.gif.
                    dataImageList.Add(string.IsNullOrEmpty(dataModel.Image) ? "image/icons/articleOver.gif" : "image/icons/document.gif");
                    // The subtitle cells follow the last four grid columns: creator, creation
                    // time, editor and edit time.
                    List<string> list = new List<string>();

                    #region 创建时间
                    list.Add(dataModel.CreateName);
                    // Times are stored as long values and converted with DateHelper. Anything more
                    // than one day old shows as yyyy-MM-dd and anything newer as HH:mm. An edit 3
                    // hours old shows only its clock time, one 30 hours old shows its date, and a
                    // span of exactly one day or a future time also shows HH:mm.
                    nowDateTime = DateHelper.GetDateFromLong(dataModel.CreateTime);
                    nowTimeSpan = DateTime.Now - nowDateTime;
                    list.Add(nowDateTime.ToString(1 < nowTimeSpan.TotalDays ? "yyyy-MM-dd" : "HH:mm"));
                    #endregion

                    #region 最后更新时间
                    list.Add(dataModel.EditName);
                    // The same rule applies to the last edit. The span is measured against the
                    // current clock again, not reused from the creation time.
                    nowDateTime = DateHelper.GetDateFromLong(dataModel.EditTime);
                    nowTimeSpan = DateTime.Now - nowDateTime;
                    list.Add(nowDateTime.ToString(1 < nowTimeSpan.TotalDays ? "yyyy-MM-dd" : "HH:mm"));
                    #endregion

                    dataSubtitleList.Add(list);
                }
            }
            #endregion

            AnyCom.IWebGrid comWebGrid = new Com_WebGrid.WebGridManager();
            // gridMode 1 selects the DataGrid layout; anything else selects the tip-box layout.
            // With no pathTreeKey, or one that differs from the current key, the FilePath carries
            // the tree JSON and the new key. When the keys match, only the path is sent.
            FileResult<FilePath> webGridData = comWebGrid.GetWebGridPageHtml<FilePath, FileResult<FilePath>>(1 == gridMode, dataKeyList, dataTitleList, dataImageList, dataSubtitleList, _count, pageIndex, pageSize, string.IsNullOrEmpty(pathTreeKey) ? new FilePath(catalogPath, catalogPathStr, catalogPathKey.ToUpper()) : (pathTreeKey.ToUpper() == catalogPathKey ? new FilePath(catalogPath) : new FilePath(catalogPath, catalogPathStr, catalogPathKey.ToUpper())));
            
            #region 审核状态标记
            GlobalContext _global = new GlobalContext();
            
            // Audit marking matches grid rows to products by position, so it relies on Rows
            // keeping the order and count of dataModelList.
            if (null != dataModelList)
            {
                int ii = 0;
                string html = string.Empty;
                foreach (Model::Product dataModel in dataModelList)
                {
                    html = string.Empty;
                    // IsAudit 0 means pending, and the row's SubTitle becomes the verify icon. For
                    // any other value SubTitle is set to an empty string, replacing whatever the
                    // grid builder put there.
                    if (0 == dataModel.IsAudit)
                    {
                        html = "<img src=\"image/icons/verfiy.gif\" width=\"23\" height=\"19\" style=\"padding: 3px;\" border=\"0\"/>";
                    }
                    webGridData.Rows[ii].SubTitle = html;
                    ii++;
                }
            }
            #endregion

            // The page result is serialized to JSON and shortened with StringHelper.GetShort, the
            // same finish every JSON reply in this class uses.
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<FileResult<FilePath>>(webGridData));
        }
        #region 窗口
        /// <summary>
        /// 获取添加界面HTML
        /// </summary>
        /// <param name="path">位置</param>
        /// <returns>添加界面HTML</returns>
        public string GetCreateWin(string path)
        {
            // The WinResult codes used by every window method are: 2 for no rights, carrying the
            // alert HTML; 1 for success, with a title and body; 0 for failure, with only a
            // description.
            if (!this._permit.Create())
            {
                return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(new WinResult(2, GetPageUnRights())));
            }

            WinResult winResult = null;
            try
            {
                // Null product models and an empty editor id make GetModifyHtml build the blank
                // create form. Its catalog list highlights the entry whose path equals path.
                winResult = new WinResult(1, string.Empty, GetNodeName("CreateDescription"), GetModifyHtml(path, null,null, string.Empty));
            }
            catch
            {
                // Any failure while building the form is swallowed and reported only as a code-0
                // result with the localized description.
                winResult = new WinResult(0, GetNodeName("CreateDescription"));
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(winResult));
        }

        /// <summary>
        /// 获取修改界面HTML
        /// </summary>
        /// <param name="path">位置</param>
        /// <param name="ids">要修改的记录的主键ID</param>
        /// <returns>HTML代码</returns>
        public string GetModifyWin(string path, List<string> ids)
        {
            if (!this._permit.Modify())
            {
                return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(new WinResult(2, GetPageUnRights())));
            }
            WinResult winResult = null;
            try
            {
                List<Model::Product> dataModel = new List<Model::Product>();
                List<Model::ProductDetail> dataDetail = new List<Model::ProductDetail>();
                ProductBLL bllManager = new ProductBLL();
                // GetModel fills both lists through ref. Only the first product and its detail are
                // used, so a multi-selection edits just the first record.
                bllManager.GetModel(ids, ref dataModel, ref dataDetail);

                StringBuilder sbHtml = new StringBuilder();
                // The random ID links the form to its content. It becomes the form's editorId
                // input and the key under which the content waits in the static _productImage map.
                string randomID = StringHelper.GetRandomInt32String(8);
                GlobalContext global = new GlobalContext();
                // The content is stored with absolute image URLs for GetProductContent to hand out
                // once. If no detail came back, indexing [0] throws; if the ID is already in the
                // map, Add throws; both end in the code-0 result below. Entries that are never
                // fetched stay in the map for the life of the process.
                _productImage.Add(randomID, ProductHtmlToAbsolute(dataDetail[0].Content, false));
                winResult = new WinResult(1, string.Empty, GetNodeName("ModifyDescription"), GetModifyHtml(path, dataModel[0], dataDetail[0], randomID), sbHtml.ToString());
            }
            catch
            {
                winResult = new WinResult(0, GetNodeName("ModifyDescription"));
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(winResult));
        }

        /// <summary>
        /// 获取批量移动界面HTML
        /// </summary>
        /// <param name="path">位置</param>
        /// <returns>批量移动界面HTML</returns>
        public string GetMoveWin(string path)
        {
            // Moving is governed by the modify right; RegRights registers no separate move right.
            if (!this._permit.Modify())
            {
                return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(new WinResult(2, GetPageUnRights())));
            }
            WinResult winResult = null;
            try
            {
                StringBuilder sbHtml = new StringBuilder();
                StringBuilder sbOption = new StringBuilder();
                TreeList<CatalogTreeNode> dataTree = GetTree();
                // The move list uses the full, unpruned tree under the Root prefix, with no active
                // catalog (0) and all nodes visible. Move itself later refuses targets outside the
                // user's scope.
                sbOption.Append(GetTreeNodeHtml(dataTree, CatalogRoot, 0, true, new List<bool[]>()));

                sbHtml.Append("<div class=\"divMove\">");
                sbHtml.Append(string.Format("<div><ul id=\"immediateCatalog\" class=\"middle\">{0}</ul></div>", sbOption.ToString()));
                sbHtml.Append("</div>");
                winResult = new WinResult(1, string.Empty, GetNodeName("BtnMoveNode"), sbHtml.ToString());
            }
            catch
            {
                winResult = new WinResult(0, GetNodeName("BtnMoveNode"));
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(winResult));
        }
        /// <summary>
        /// 获取批量删除确认界面HTML
        /// </summary>
        /// <param name="pagePath">位置</param>
        /// <param name="ids">要删除的记录的主键ID</param>
        /// <returns>HTML代码</returns>
        public string GetDeleteWin(string pagePath, List<string> ids)
        {
            // The confirmation body is static text plus two checkboxes. Unlike the other windows
            // it reads no records, so it has no try block.
            if (!this._permit.Delete())
            {
                return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(new WinResult(2, GetPageUnRights())));
            }
            WinResult winResult = null;
            StringBuilder sbHtml = new StringBuilder("<div class=\"divDelete\">");
            sbHtml.Append(string.Format("<p class=\"row\">{0}</p>", GetNodeName("WinAlertDeleteConfirmCancelDirectory")));
            sbHtml.Append("</div>");
            sbHtml.Append("<div class=\"row\">");
            sbHtml.Append("<div class=\"center\">");
            // checkBack and checkTrash are only rendered here; Delete in this class takes just the
            // path and the IDs.
            sbHtml.Append(string.Format("<input type=\"checkbox\" id=\"checkBack\" value=\"\" /><label for=\"checkBack\">{0}</label>", GetNodeName("BtnDeleteTotalCheck")));
            sbHtml.Append(string.Format("&nbsp;&nbsp;<input type=\"checkbox\" id=\"checkTrash\" value=\"\" /><label for=\"checkTrash\">{0}</label>", GetNodeName("BtnDeleteRemoveCheck")));
            sbHtml.Append("</div>");
            sbHtml.Append("</div>");
            winResult = new WinResult(1, string.Empty, GetNodeName("DeleteDescription"), sbHtml.ToString());
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(winResult));
        }
        #endregion

        /// <summary>
        /// 获取产品内容
        /// </summary>
        /// <param name="randomID">随机ID</param>
        /// <returns>html代码</returns>
        public string GetProductContent(string randomID)
        {
            // Fetching the content also needs the browse right, and the no-rights reply has the
            // same shape as GetProduct's.
            if (!this._permit.Browse())
            {
                return Name + GetPageUnRights();
            }
            // The handoff is one-shot. An empty or unknown ID gives an empty string, and a found
            // entry is removed before returning, so a second call with the same ID also gets an
            // empty string.
            if (string.IsNullOrEmpty(randomID))
            {
                return string.Empty;            
            }
            if (!_productImage.ContainsKey(randomID))
            {
                return string.Empty;            
            }
            string val = _productImage[randomID];
            _productImage.Remove(randomID);
            return val;
        }
        #endregion

        #region 后台处理
        /// <summary>
        /// 添加记录
        /// </summary>
        /// <param name="catalogPath">栏目</param>
        /// <param name="productCatalog">标题所属栏目</param>
        /// <param name="productTitle">标题</param>
        /// <param name="productContent">内容</param>
        /// <param name="productCreateTime">添加时间</param>
        /// <param name="productPriority">优先级</param>
        /// <param name="productShortTitle">短标题</param>
        /// <param name="productTitleUrl">标题URL</param>
        /// <param name="productTitleUrlTarget">标题URL窗口打开方式</param>
        /// <param name="productTitleUrlAlt">标题URL的备用文字</param>
        /// <param name="productBrand">品牌</param>
        /// <param name="productNumber">货号</param>
        /// <param name="productSizes">尺寸</param>
        /// <param name="productColor">颜色</param>
        /// <param name="productPrices">市场价</param>
        /// <param name="productWebPrices">网站价</param>
        /// <param name="productMemberPrices">会员价</param>
        /// <param name="productStock">库存</param>
        /// <param name="productImageAuto">自动获取图片</param>
        /// <param name="productImageDownload">本地远程图片</param>
        /// <param name="productImage">题图</param>
        /// <param name="productImageUrl">题图Url</param>
        /// <param name="productImageUrlTarget">题图Url窗口打开方式</param>
        /// <param name="productImageUrlAlt">题图Url的备用文字</param>
        /// <param name="productImages">组图</param>
        /// <param name="productDenyReview">评论设置</param>
        /// <param name="productAuthor">作者(品牌名，生产者)</param>
        /// <param name="productSource">来源(版权人)</param>
        /// <param name="productCopyright">转载信息</param>
        /// <param name="productEditorNote">编辑器备注</param>
        /// <param name="productKeywords">关键字</param>
        /// <param name="productSummary">摘要</param>
        /// <returns>添加表单JS关闭界面处理方法及提示信息</returns>
        public string Create(string catalogPath, int productCatalog, string productTitle, string productContent,string productCreateTime
            , string productPriority, string productShortTitle, string productTitleUrl, string productTitleUrlTarget, string productTitleUrlAlt
            , string productBrand, string productNumber, string productSizes, string productColor, string productPrices, string productWebPrices, string productMemberPrices, string productStock
            , string productImageAuto, string productImageDownload, string productImage, string productImageUrl, string productImageUrlTarget, string productImageUrlAlt, string productImages
            , string productDenyReview, string productAuthor, string productSource, string productCopyright, string productEditorNote, string productKeywords, string productSummary)
        {
            // AjaxResult codes follow the WinResult scheme: 2 for no rights, 1 for success, 0 for
            // failure with a message.
            if (!this._permit.Create())
            {
                return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(new AjaxResult(2, GetPageUnRights())));
            }
            AjaxResult result = null;
            try
            {
                // Length limits run before any other work: editor note over 200 characters,
                // summary over 200, keywords over 50. A null in any of these three throws here,
                // and the outer catch turns it into an add-failed message.
                if (200 < productEditorNote.Length)
                {
                    result = new AjaxResult(0, "编辑器备注长度在200以内.");
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                }
                if (200 < productSummary.Length)
                {
                    result = new AjaxResult(0, "摘要长度在200以内.");
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                }
                if (50 < productKeywords.Length)
                {
                    result = new AjaxResult(0, "关键字长度在50以内.");
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                }
                // Size is measured on the HTML-encoded content and judged by the permit's
                // ProductSize, the numeric right registered in RegRights. Empty content skips this
                // check.
                if (!string.IsNullOrEmpty(productContent) && !this._permit.ProductSize(HttpUtility.HtmlEncode(productContent).Length))
                {
                    result = new AjaxResult(0, "文档大小超过限制. 只允许小于 205 KB的文档.");
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                }
                ProductBLL bllManager = new ProductBLL();
                TreeList<CatalogTreeNode> dataTree = GetTree();
                // The catalog arrives as a number, so GetTreeNodeID returns it directly. Only
                // catalog ID 0 falls through to the name walk, which normally yields 0.
                string pagePath = TreeHelper.GetPathHeadRemove(productCatalog.ToString(), new string[1] { CatalogRoot });
                ORM::WhereList where = null;
                // Only the pruned tree is used below, to check that the chosen catalog lies within
                // the user's ProductSort scope.
                TreeList<CatalogTreeNode> dataChildTree = GetRightTreeNode(dataTree, ref where);
                long catalogID = GetTreeNodeID(dataTree, pagePath, 0);
                TreeNode<CatalogTreeNode> treeNode = dataChildTree.GetNode(catalogID);
                // A catalog missing from the pruned tree is outside the user's scope, so the reply
                // is the code-2 no-rights result and nothing is saved.
                if (null == treeNode)
                {
                    result = new AjaxResult(2, GetPageUnRights());
                }
                else
                {
                    Model::Product dataModel = new Model::Product();
                    Model::ProductDetail dataDetailModel = new Model::ProductDetail();
                    GlobalContext global = new GlobalContext();
                    #region 对象处理
                    // With auditing switched off, every new product is saved as audited (1). With
                    // it on, only users holding the Audit right publish directly; others create
                    // pending (0) records, which the grid marks with the verify icon.
                    if (0 == global.SysSetting.IsOpenAudit)
                    {
                        dataModel.IsAudit = 1;
                    }
                    else
                    {
                        dataModel.IsAudit = this._permit.Audit() ? 1 : 0;
                    }
                    dataModel.Id = 1;
                    dataModel.CatalogId = productCatalog;
                    dataModel.Title = HttpUtility.HtmlEncode(productTitle);
                    dataModel.ShortTitle = HttpUtility.HtmlEncode(productShortTitle);
                    // Remote downloads run before the image fields are read: HttpCatch rewrites
                    // remote image URLs in the content to local copies. The title image is
                    // downloaded separately only when it was typed in, because the auto option
                    // takes it from the already rewritten content.
                    if ("true" == productImageDownload)
                    {
                        productContent = HttpCatch(productContent);
                        if ("true" != productImageAuto && !string.IsNullOrEmpty(productImage))
                        {
                             productImage = HttpCatchImage(productImage);
                        }
                    }
                    productTitleUrl = string.Format("{0}|{1}|{2}", productTitleUrl, string.IsNullOrEmpty(productTitleUrlTarget) ? string.Empty : productTitleUrlTarget, string.IsNullOrEmpty(productTitleUrlAlt) ? string.Empty : productTitleUrlAlt);
                    productTitleUrl = "http://" == productTitleUrl.Split('|')[0].ToLower() ? string.Empty : productTitleUrl;
                    dataModel.TitleUrl = HttpUtility.HtmlEncode(productTitleUrl);
                    dataModel.Brand = productBrand;
                    int tempInt = 0;
                    // Numeric fields parse leniently. A blank or malformed number such as 12a is
                    // saved as 0 instead of failing, and prices parse with the server's current
                    // culture.
                    int.TryParse(productNumber, out tempInt);
                    dataModel.Number = tempInt;
                    dataModel.Sizes = HttpUtility.HtmlEncode(productSizes);
                    dataModel.Color = HttpUtility.HtmlEncode(productColor);
                    double tempDouble = 0;
                    double.TryParse(productPrices, out tempDouble);
                    dataModel.Prices = tempDouble;
                    double tempDouble2 = 0;
                    double.TryParse(productWebPrices, out tempDouble2);
                    dataModel.WebPrices = tempDouble2;
                    double tempDouble3 = 0;
                    double.TryParse(productMemberPrices, out tempDouble3);
                    dataModel.MemberPrices = tempDouble3;
                    int tempInt2 = 0;
                    int.TryParse(productStock, out tempInt2);
                    dataModel.Stock = tempInt2;
                    // Auto mode takes the first image in the content, lower-cased by
                    // GetProductHtmlImage, and the link around it. The result array [src, href,
                    // target, alt] is packed into the same url|target|alt form.
                    if ("true" == productImageAuto)
                    {
                        string[] arrays = GetProductHtmlImage(productContent);
                        dataModel.Image = string.IsNullOrEmpty(arrays[0]) ? string.Empty : ProductHtmlToRelative(arrays[0], true, false);
                        productImageUrl = string.Format("{0}|{1}|{2}", arrays[1], string.IsNullOrEmpty(arrays[2]) ? string.Empty : arrays[2], string.IsNullOrEmpty(arrays[3]) ? string.Empty : arrays[3]);
                        productImageUrl = "http://" == productImageUrl.Split('|')[0].ToLower() ? string.Empty : productImageUrl;
                    }
                    else
                    {
                        dataModel.Image = productImage;
                        productImageUrl = string.Format("{0}|{1}|{2}", productImageUrl, string.IsNullOrEmpty(productImageUrlTarget) ? string.Empty : productImageUrlTarget, string.IsNullOrEmpty(productImageUrlAlt) ? string.Empty : productImageUrlAlt);
                        productImageUrl = "http://" == productImageUrl.Split('|')[0].ToLower() ? string.Empty : productImageUrl;
                    }
                    // Both branches end here: the image path is lower-cased, made site-relative,
                    // then HTML-encoded.
                    dataModel.Image = HttpUtility.HtmlEncode(ProductHtmlToRelative(dataModel.Image, true, false));
                    dataModel.ImageUrl = HttpUtility.HtmlEncode(productImageUrl);
                    // An empty image rejects the save before the database is touched, though any
                    // remote downloads above have already happened. A failed HttpCatchImage
                    // returns an empty string and lands here.
                    if (string.IsNullOrEmpty(dataModel.Image))
                    {
                        result = new AjaxResult(0, "缩略图不能为空.");
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                    }
                    // The gallery list is stored the same way; GetModifyHtml later splits it on
                    // commas to build thumbnails.
                    dataModel.Images = HttpUtility.HtmlEncode(ProductHtmlToRelative(productImages, true, false));
                    // Click and review counts start at 0 for a new product.
                    dataModel.ClickCount = 0;
                    dataModel.ReviewCount = 0;
                    int tempInt3 = 0;
                    int.TryParse(productPriority, out tempInt3);
                    dataModel.Sort = tempInt3;
                    // The review setting comes from a select with values 0 and 1. Any other text
                    // makes int.Parse throw, which ends in the add-failed message.
                    dataModel.IsDenyReview = int.Parse(productDenyReview);

                    AnyCom.IUser comUser = new Com_User.UserManager();
                    // The logged-in user supplies both creator and editor. With no online user an
                    // exception is thrown, and its message becomes part of the failure reply.
                    Model::User comUserModel = comUser.GetUserOnline(null);
                    if (null == comUserModel)
                    {
                        throw new Exception("获取当前用户失败，请重新登录系统.");
                    }
                    // CreateTime joins the form's date with the current time of day. An unparsable
                    // date throws and is reported through the catch. LockTime and EditTime share
                    // one captured moment.
                    dataModel.CreateTime = DateHelper.GetLongFromDate(DateTime.Parse(productCreateTime + " " + DateTime.Now.ToString("HH:mm:ss")));
                    long longTime = DateHelper.GetLongFromDate(DateTime.Now);
                    dataModel.LockTime = longTime;
                    dataModel.CreateId = comUserModel.Id;
                    dataModel.CreateName = comUserModel.Name;
                    dataModel.EditId = comUserModel.Id;
                    dataModel.EditName = comUserModel.Name;
                    dataModel.EditTime = longTime;

                    dataDetailModel.ProductId = 1;
                    dataDetailModel.Author = HttpUtility.HtmlEncode(productAuthor);
                    dataDetailModel.Source = HttpUtility.HtmlEncode(productSource);
                    dataDetailModel.Copyright = HttpUtility.HtmlEncode(productCopyright);
                    dataDetailModel.Keywords = HttpUtility.HtmlEncode(productKeywords);
                    dataDetailModel.EditNote = HttpUtility.HtmlEncode(productEditorNote);
                    // A blank summary is derived from the content: tags stripped, cut to 500
                    // characters, then encoded. A typed summary is capped at 200 by the check
                    // above, so a derived one can be longer.
                    dataDetailModel.Summary = string.IsNullOrEmpty(productSummary) ? 
                        HttpUtility.HtmlEncode(StringHelper.GetStringCut(TextManager.GetTextNoHtml(productContent), 500))
                        : HttpUtility.HtmlEncode(productSummary);
                    // Content is saved encoded, with links to this site reduced: an img src of
                    // SITE/upload/a.jpg becomes upload/a.jpg, where SITE is the
                    // GetDomainAndPortAndVirtual value. ProductHtmlToAbsolute adds the root back
                    // when the form is shown.
                    dataDetailModel.Content = HttpUtility.HtmlEncode(ProductHtmlToRelative(productContent, false, true));
                    int createID = -1;
                    // Insert reports success and hands back the new record's ID through createID,
                    // which is echoed in the reply.
                    bool sign = bllManager.Insert(dataModel, dataDetailModel, ref createID);
                    #endregion
                    if (sign)
                    {
                        // The relation and search-index plugins are not in this build: their unknown keys are passed over.
                        try
                        {
                            Engine.PluginManager plugin = new Engine.PluginManager("Plugin_ProductRelation");
                            plugin.ExcuteMethodNone("Async", null);
                            Engine.PluginManager plugin2 = new Engine.PluginManager("Plugin_SearchIndex");
                            plugin2.ExcuteMethodNone("Async", null);
                        }
                        catch (KeyNotFoundException)
                        {
                        }
                        // ClearTree is sent to the catalog editor plugin for this component; every
                        // successful write in this class does the same.
                        UpdateCatalogCache();
                        // Keeps the static grid total in step with the one new row until the next
                        // GetDataPaging recounts.
                        _count++;
                        result = new AjaxResult(1, string.Format("序列值:{0}", createID));
                    }
                    else
                    {
                        result = new AjaxResult(0, GetNodeName("CreateDescription"));
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception message is first tried as a language key, so thrown keys show as
                // localized text and other messages appear as they are. If the language lookup
                // itself fails, a generic message is used.
                try
                {
                    string message = GetNodeName(ex.Message);

                    if (string.IsNullOrEmpty(message))
                    {
                        result = new AjaxResult(0, string.Format("添加失败.错误信息:{0}.", ex.Message));
                    }
                    else
                    {
                        result = new AjaxResult(0, string.Format("添加失败.错误信息:{0}.", message));
                    }
                }
                catch
                {
                    result = new AjaxResult(0, "添加失败.请检查数据是否填写完整或者是否有重复.");
                }
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
        }
        /// <summary>
        /// 修改记录
        /// </summary>
        /// <param name="catalogPath">栏目</param>
        /// <param name="productID">主键</param>
        /// <param name="productCatalog">标题所属栏目</param>
        /// <param name="productTitle">标题</param>
        /// <param name="productContent">内容</param>
        /// <param name="productCreateTime">添加时间</param>
        /// <param name="isCreateTimeChange">是否更新添加时间</param>
        /// <param name="productPriority">优先级</param>
        /// <param name="productShortTitle">短标题</param>
        /// <param name="productTitleUrl">标题URL</param>
        /// <param name="productTitleUrlTarget">标题URL窗口打开方式</param>
        /// <param name="productTitleUrlAlt">标题URL的备用文字</param>
        /// <param name="productBrand">品牌</param>
        /// <param name="productNumber">货号</param>
        /// <param name="productSizes">尺寸</param>
        /// <param name="productColor">颜色</param>
        /// <param name="productPrices">市场价</param>
        /// <param name="productWebPrices">网站价</param>
        /// <param name="productMemberPrices">会员价</param>
        /// <param name="productStock">库存</param>
        /// <param name="productImageAuto">自动获取图片</param>
        /// <param name="productImageDownload">本地远程图片</param>
        /// <param name="productImage">题图</param>
        /// <param name="productImageUrl">题图Url</param>
        /// <param name="productImageUrlTarget">题图Url窗口打开方式</param>
        /// <param name="productImageUrlAlt">题图Url的备用文字</param>
        /// <param name="productImages">组图</param>
        /// <param name="productDenyReview">评论设置</param>
        /// <param name="productAuthor">作者(品牌名，生产者)</param>
        /// <param name="productSource">来源(版权人)</param>
        /// <param name="productCopyright">转载信息</param>
        /// <param name="productEditorNote">编辑器备注</param>
        /// <param name="productKeywords">关键字</param>
        /// <param name="productSummary">摘要</param>
        /// <returns>添加表单JS关闭界面处理方法及提示信息</returns>
        public string Modify(string catalogPath, int productID, int productCatalog, string productTitle, string productContent,string productCreateTime, string isCreateTimeChange
            , string productPriority, string productShortTitle, string productTitleUrl, string productTitleUrlTarget, string productTitleUrlAlt
            , string productBrand, string productNumber, string productSizes, string productColor, string productPrices, string productWebPrices, string productMemberPrices, string productStock
            , string productImageAuto, string productImageDownload, string productImage, string productImageUrl, string productImageUrlTarget, string productImageUrlAlt, string productImages
            , string productDenyReview, string productAuthor, string productSource, string productCopyright, string productEditorNote, string productKeywords, string productSummary)
        {
            // Modify repeats Create's checks and field handling. The differences are that the ID
            // is kept, the creation time changes only on request, and neither the audit flag nor
            // the creator is set.
            if (!this._permit.Modify())
            {
                return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(new AjaxResult(2, GetPageUnRights())));
            }
            AjaxResult result = null;
            try
            {
                if (200 < productEditorNote.Length)
                {
                    result = new AjaxResult(0, "编辑器备注长度在200以内.");
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                }
                if (200 < productSummary.Length)
                {
                    result = new AjaxResult(0, "摘要长度在200以内.");
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                }
                if (50 < productKeywords.Length)
                {
                    result = new AjaxResult(0, "关键字长度在50以内.");
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                }
                if (!string.IsNullOrEmpty(productContent) && !this._permit.ProductSize(HttpUtility.HtmlEncode(productContent).Length))
                {
                    result = new AjaxResult(0, "文档大小超过限制. 只允许小于 205 KB的文档.");
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                }
                ProductBLL bllManager = new ProductBLL();
                TreeList<CatalogTreeNode> dataTree = GetTree();
                // This is the same scope check as in Create: the numeric catalog goes straight to
                // an ID and must appear in the pruned tree, otherwise the code-2 reply is returned
                // and nothing is saved.
                string pagePath = TreeHelper.GetPathHeadRemove(productCatalog.ToString(), new string[1] { CatalogRoot });
                ORM::WhereList where = null;
                TreeList<CatalogTreeNode> dataChildTree = GetRightTreeNode(dataTree, ref where);
                long catalogID = GetTreeNodeID(dataTree, pagePath, 0);
                TreeNode<CatalogTreeNode> treeNode = dataChildTree.GetNode(catalogID);
                if (null == treeNode)
                {
                    result = new AjaxResult(2, GetPageUnRights());
                }
                else
                {
                    Model::Product dataModel = new Model::Product();
                    Model::ProductDetail dataDetailModel = new Model::ProductDetail();
                
                    #region 对象处理
                    dataModel.Id = productID;
                    dataModel.CatalogId = productCatalog;
                    dataModel.Title = HttpUtility.HtmlEncode(productTitle);
                    dataModel.ShortTitle = HttpUtility.HtmlEncode(productShortTitle);

                    // The creation time is rebuilt from the form only when the isCreateTimeChange
                    // box is ticked. Otherwise CreateTime is left unset on the model sent to
                    // Update.
                    if ("true" == isCreateTimeChange)
                    {
                        dataModel.CreateTime = DateHelper.GetLongFromDate(DateTime.Parse(productCreateTime + " " + DateTime.Now.ToString("HH:mm:ss")));
                    }

                    // Download and image rules match Create, including the order of content and
                    // title-image handling.
                    if ("true" == productImageDownload)
                    {
                        productContent = HttpCatch(productContent);
                        if ("true" != productImageAuto && !string.IsNullOrEmpty(productImage))
                        {
                            productImage = HttpCatchImage(productImage);
                        }
                    }
                    productTitleUrl = string.Format("{0}|{1}|{2}", productTitleUrl, string.IsNullOrEmpty(productTitleUrlTarget) ? string.Empty : productTitleUrlTarget, string.IsNullOrEmpty(productTitleUrlAlt) ? string.Empty : productTitleUrlAlt);
                    productTitleUrl = "http://" == productTitleUrl.Split('|')[0].ToLower() ? string.Empty : productTitleUrl;
                    dataModel.TitleUrl = HttpUtility.HtmlEncode(productTitleUrl);
                    dataModel.Brand = productBrand;
                    int tempInt = 0;
                    int.TryParse(productNumber, out tempInt);
                    dataModel.Number = tempInt;
                    dataModel.Sizes = HttpUtility.HtmlEncode(productSizes);
                    dataModel.Color = HttpUtility.HtmlEncode(productColor);
                    double tempDouble = 0;
                    double.TryParse(productPrices, out tempDouble);
                    dataModel.Prices = tempDouble;
                    double tempDouble2 = 0;
                    double.TryParse(productWebPrices, out tempDouble2);
                    dataModel.WebPrices = tempDouble2;
                    double tempDouble3 = 0;
                    double.TryParse(productMemberPrices, out tempDouble3);
                    dataModel.MemberPrices = tempDouble3;
                    int tempInt2 = 0;
                    int.TryParse(productStock, out tempInt2);
                    dataModel.Stock = tempInt2;
                    if ("true" == productImageAuto)
                    {
                        string[] arrays = GetProductHtmlImage(productContent);
                        dataModel.Image = string.IsNullOrEmpty(arrays[0]) ? string.Empty : ProductHtmlToRelative(arrays[0], true, false);
                        productImageUrl = string.Format("{0}|{1}|{2}", arrays[1], string.IsNullOrEmpty(arrays[2]) ? string.Empty : arrays[2], string.IsNullOrEmpty(arrays[3]) ? string.Empty : arrays[3]);
                        productImageUrl = "http://" == productImageUrl.Split('|')[0].ToLower() ? string.Empty : productImageUrl;
                    }
                    else
                    {
                        dataModel.Image = productImage;
                        productImageUrl = string.Format("{0}|{1}|{2}", productImageUrl, string.IsNullOrEmpty(productImageUrlTarget) ? string.Empty : productImageUrlTarget, string.IsNullOrEmpty(productImageUrlAlt) ? string.Empty : productImageUrlAlt);
                        productImageUrl = "http://" == productImageUrl.Split('|')[0].ToLower() ? string.Empty : productImageUrl;
                    }
                    dataModel.Image = HttpUtility.HtmlEncode(ProductHtmlToRelative(dataModel.Image, true, false));
                    dataModel.ImageUrl = HttpUtility.HtmlEncode(productImageUrl);
                    // As in Create, an empty image after conversion rejects the change.
                    if (string.IsNullOrEmpty(dataModel.Image))
                    {
                        result = new AjaxResult(0, "缩略图不能为空.");
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                    }
                    dataModel.Images = HttpUtility.HtmlEncode(ProductHtmlToRelative(productImages, true, false));
                    dataModel.ClickCount = 0;
                    dataModel.ReviewCount = 0;
                    int tempInt3 = 0;
                    int.TryParse(productPriority, out tempInt3);
                    dataModel.Sort = tempInt3;
                    dataModel.IsDenyReview = int.Parse(productDenyReview);

                    // Only the editor fields are stamped from the current user; the creator fields
                    // are not set on this model.
                    AnyCom.IUser comUser = new Com_User.UserManager();
                    Model::User comUserModel = comUser.GetUserOnline(null);
                    if (null == comUserModel)
                    {
                        throw new Exception("获取当前用户失败，请重新登录系统.");
                    }
                    dataModel.EditId = comUserModel.Id;
                    dataModel.EditName = comUserModel.Name;
                    // EditTime is the moment of saving, which is also the grid's default sort key.
                    dataModel.EditTime = DateHelper.GetLongFromDate(DateTime.Now);

                    dataDetailModel.ProductId = productID;
                    dataDetailModel.Author = HttpUtility.HtmlEncode(productAuthor);
                    dataDetailModel.Source = HttpUtility.HtmlEncode(productSource);
                    dataDetailModel.Copyright = HttpUtility.HtmlEncode(productCopyright);
                    dataDetailModel.Keywords = HttpUtility.HtmlEncode(productKeywords);
                    dataDetailModel.EditNote = HttpUtility.HtmlEncode(productEditorNote);
                    dataDetailModel.Summary = string.IsNullOrEmpty(productSummary) ?
                        HttpUtility.HtmlEncode(StringHelper.GetStringCut(TextManager.GetTextNoHtml(productContent), 500))
                        : HttpUtility.HtmlEncode(productSummary);
                    dataDetailModel.Content = HttpUtility.HtmlEncode(ProductHtmlToRelative(productContent, false, true));
                    // Update receives the full product and detail models built above. Success
                    // triggers the same plugin and cache steps as Create, but _count is unchanged
                    // because no row is added.
                    bool sign = bllManager.Update(dataModel, dataDetailModel);
                    #endregion

                    if (sign)
                    {
                        // The relation and search-index plugins are not in this build: their unknown keys are passed over.
                        try
                        {
                            Engine.PluginManager plugin = new Engine.PluginManager("Plugin_ProductRelation");
                            plugin.ExcuteMethodNone("Async", null);
                            Engine.PluginManager plugin2 = new Engine.PluginManager("Plugin_SearchIndex");
                            plugin2.ExcuteMethodNone("Async", null);
                        }
                        catch (KeyNotFoundException)
                        {
                        }
                        UpdateCatalogCache();
                        result = new AjaxResult(1, string.Format("序列值:{0}.", dataModel.Id));
                    }
                    else
                    {
                        result = new AjaxResult(0, GetNodeName("ModifyDescription"));
                    }
                }
            }
            catch (Exception ex)
            {
                try
                {
                    // Message resolution is the same as in Create's catch, with the modify-failed
                    // prefix.
                    string message = GetNodeName(ex.Message);

                    if (string.IsNullOrEmpty(message))
                    {
                        result = new AjaxResult(0, string.Format("修改失败.错误信息:{0}.", ex.Message));
                    }
                    else
                    {
                        result = new AjaxResult(0, string.Format("修改失败.错误信息:{0}.", message));
                    }
                }
                catch
                {
                    result = new AjaxResult(0, "修改失败.请检查数据是否填写完整或者是否有重复.");
                }
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
        }
        /// <summary>
        /// 修改记录
        /// </summary>
        /// <param name="path">栏目</param>
        /// <param name="ids">主键ID集合</param>
        /// <param name="title">标题</param>
        /// <returns>修改表单JS关闭界面处理方法及提示信息</returns>
        public string ModifyName(string path, List<string> ids, string title)
        {
            // Renaming uses the modify right. Unlike the other writes it checks no catalog scope
            // and has no try block, so failures from the BLL reach the caller.
            if (!this._permit.Modify())
            {
                return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(new AjaxResult(2, GetPageUnRights())));
            }

            AjaxResult result = null;
            ProductBLL bllManager = new ProductBLL();
            // GetModel with the ID list returns a single product. Only its Title is replaced
            // (encoded), and the rest is saved back as loaded. The reply echoes the unencoded
            // title.
            Model::Product dataModel = bllManager.GetModel(ids);
            dataModel.Title = HttpUtility.HtmlEncode(title);

            bool sign = bllManager.Update(dataModel);
            if (sign)
            {
                // The relation and search-index plugins are not in this build: their unknown keys are passed over.
                try
                {
                    Engine.PluginManager plugin = new Engine.PluginManager("Plugin_ProductRelation");
                    plugin.ExcuteMethodNone("Async", null);
                    Engine.PluginManager plugin2 = new Engine.PluginManager("Plugin_SearchIndex");
                    plugin2.ExcuteMethodNone("Async", null);
                }
                catch (KeyNotFoundException)
                {
                }
                UpdateCatalogCache();
                result = new AjaxResult(1, string.Format("标题名称:{0}.", title));
            }
            else
            {
                result = new AjaxResult(0, GetNodeName("ModifyDescription"));
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
        }
        /// <summary>
        /// 批量移动记录
        /// </summary>
        /// <param name="ids">主键集合</param>
        /// <param name="catalogPath">栏目</param>
        /// <returns>批量移动记录返回处理方法及提示信息</returns>
        public string Move(List<string> ids, string catalogPath)
        {
            // Moving needs the modify right and, for a named target, a target inside the user's
            // scope.
            if (!this._permit.Modify())
            {
                return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(new AjaxResult(2, GetPageUnRights())));
            }

            AjaxResult result = null;
            try
            {
                ProductBLL bllManager = new ProductBLL();
                TreeList<CatalogTreeNode> dataTree = GetTree();
                // The target ID is resolved on the full tree, so a catalog outside the scope still
                // gets its real ID; it then fails the pruned-tree check below and yields the
                // code-2 reply.
                string pagePath = TreeHelper.GetPathHeadRemove(catalogPath, new string[1] { CatalogRoot });
                long catalogID = GetTreeNodeID(dataTree, pagePath, 0);
                ORM::WhereList where = null;
                TreeList<CatalogTreeNode> dataChildTree = GetRightTreeNode(dataTree, ref where);

                // An empty target path skips the scope check. The ID then stays 0 unless some
                // catalog name decodes to an empty string, so the items go to catalog ID 0.
                if (!string.IsNullOrEmpty(pagePath) && null == dataChildTree.GetNode(catalogID))
                {
                    result = new AjaxResult(2, GetPageUnRights());
                }
                else
                {
                    // Update with the ID list and a catalog ID moves every listed record in one
                    // call. The reply counts the requested IDs.
                    bool sign = bllManager.Update(ids, catalogID);
                    if (sign)
                    {
                        // The relation and search-index plugins are not in this build: their unknown keys are passed over.
                        try
                        {
                            Engine.PluginManager plugin = new Engine.PluginManager("Plugin_ProductRelation");
                            plugin.ExcuteMethodNone("Async", null);
                            Engine.PluginManager plugin2 = new Engine.PluginManager("Plugin_SearchIndex");
                            plugin2.ExcuteMethodNone("Async", null);
                        }
                        catch (KeyNotFoundException)
                        {
                        }
                        UpdateCatalogCache();
                        result = new AjaxResult(1, string.Format("批量移动 {0} 项内容.", ids.Count));
                    }
                    else
                    {
                        result = new AjaxResult(0, GetNodeName("BtnMoveNode"));
                    }
                }
            }
            catch
            {
                result = new AjaxResult(0, GetNodeName("BtnMoveNode"));
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
        }
        /// <summary>
        /// 复制
        /// </summary>
        /// <param name="catalogPath">主键</param>
        /// <param name="ids">主键ID集合</param>
        /// <returns>复制处理</returns>
        public string Copy(string catalogPath, List<string> ids)
        {
            // Copying uses the modify right and, for a named path, the same scope rule as Move.
            if (!this._permit.Modify())
            {
                return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(new AjaxResult(2, GetPageUnRights())));
            }

            AjaxResult result = null;
            TreeList<CatalogTreeNode> dataTree = GetTree();
            string pagePath = TreeHelper.GetPathHeadRemove(catalogPath, new string[1] { CatalogRoot });
            ORM::WhereList where = null;
            TreeList<CatalogTreeNode> dataChildTree = GetRightTreeNode(dataTree, ref where);
            long catalogID = GetTreeNodeID(dataTree, pagePath, 0);

            if (!string.IsNullOrEmpty(pagePath) && null == dataChildTree.GetNode(catalogID))
            {
                result = new AjaxResult(2, GetPageUnRights());
            }
            else
            {
                ProductBLL bllManager = new ProductBLL();
                // An empty selection is refused with the ExceptionNoSelect message before anything
                // is copied.
                if (0 >= ids.Count)
                {
                    result = new AjaxResult(0, GetNodeName("ExceptionNoSelect"));
                }
                else
                {
                    try
                    {
                        string articleTitle = string.Empty;
                        int productID = 0;

                        foreach (string id in ids)
                        {
                            // The static counter grows with every copied item across all calls and
                            // users, and restarts from 0 with the process. The third copy since
                            // start gets the fixed prefix followed by .3.
                            _copyCount++;
                            articleTitle = string.Format("{0}.{1}", "副本", _copyCount.ToString());
                            // A non-numeric ID leaves productID at 0, since TryParse writes 0 on
                            // failure, and that value is passed to Copy.
                            int.TryParse(id, out productID);
                            // Copies are made one at a time with no transaction here. If one
                            // fails, the earlier copies remain, the reply reports the error and
                            // _count is not raised.
                            bllManager.Copy(productID, articleTitle);
                        }
                        // The relation and search-index plugins are not in this build: their unknown keys are passed over.
                        try
                        {
                            Engine.PluginManager plugin = new Engine.PluginManager("Plugin_ProductRelation");
                            plugin.ExcuteMethodNone("Async", null);
                            Engine.PluginManager plugin2 = new Engine.PluginManager("Plugin_SearchIndex");
                            plugin2.ExcuteMethodNone("Async", null);
                        }
                        catch (KeyNotFoundException)
                        {
                        }
                        UpdateCatalogCache();
                        result = new AjaxResult(1, string.Format("批量复制 {0} 项内容.", ids.Count));
                        // The static total grows by the number of requested IDs.
                        _count += ids.Count;
                    }
                    catch (Exception ex)
                    {
                        result = new AjaxResult(0, string.Format("批量复制失败.错误信息:{0}", ex.Message));
                    }
                }
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
        }

        /// <summary>
        /// 审核
        /// </summary>
        /// <param name="catalogPath">主键</param>
        /// <param name="ids">主键ID集合</param>
        /// <returns>审核处理</returns>
        public string Audit(string catalogPath, List<string> ids)
        {
            // Auditing needs its own right, registered as Audit in RegRights.
            if (!this._permit.Audit())
            {
                return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(new AjaxResult(2, GetPageUnRights())));
            }

            AjaxResult result = null;
            TreeList<CatalogTreeNode> dataTree = GetTree();
            string pagePath = TreeHelper.GetPathHeadRemove(catalogPath, new string[1] { CatalogRoot });
            ORM::WhereList where = null;
            TreeList<CatalogTreeNode> dataChildTree = GetRightTreeNode(dataTree, ref where);
            long catalogID = GetTreeNodeID(dataTree, pagePath, 0);

            if (!string.IsNullOrEmpty(pagePath) && null == dataChildTree.GetNode(catalogID))
            {
                result = new AjaxResult(2, GetPageUnRights());
            }
            else
            {
                ProductBLL bllManager = new ProductBLL();

                // Audit receives the whole ID list. The failure message uses CopyDescription, the
                // description key RegRights gives the Audit right.
                bool sign = bllManager.Audit(ids);
                if (sign)
                {
                    // The relation and search-index plugins are not in this build: their unknown keys are passed over.
                    try
                    {
                        Engine.PluginManager plugin = new Engine.PluginManager("Plugin_ProductRelation");
                        plugin.ExcuteMethodNone("Async", null);
                        Engine.PluginManager plugin2 = new Engine.PluginManager("Plugin_SearchIndex");
                        plugin2.ExcuteMethodNone("Async", null);
                    }
                    catch (KeyNotFoundException)
                    {
                    }
                    UpdateCatalogCache();
                    result = new AjaxResult(1, string.Format("批量审核 {0} 项内容.", ids.Count));
                }
                else
                {
                    result = new AjaxResult(0, GetNodeName("CopyDescription"));
                }
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
        }
        
        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="catalogPath">栏目</param>
        /// <param name="ids">主键ID集合</param>
        /// <returns>删除记录返回处理方法及提示信息</returns>
        public string Delete(string catalogPath, List<string> ids)
        {
            // Deleting needs the delete right and, for a named path, that path's catalog inside
            // the user's scope.
            if (!this._permit.Delete())
            {
                return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(new AjaxResult(2, GetPageUnRights())));
            }

            AjaxResult result = null;
            TreeList<CatalogTreeNode> dataTree = GetTree();
            string pagePath = TreeHelper.GetPathHeadRemove(catalogPath, new string[1] { CatalogRoot });
            ORM::WhereList where = null;
            TreeList<CatalogTreeNode> dataChildTree = GetRightTreeNode(dataTree, ref where);
            long catalogID = GetTreeNodeID(dataTree, pagePath, 0);

            if (!string.IsNullOrEmpty(pagePath) && null == dataChildTree.GetNode(catalogID))
            {
                result = new AjaxResult(2, GetPageUnRights());
            }
            else
            {
                ProductBLL bllManager = new ProductBLL();

                // Delete removes all listed IDs in one call; the checkboxes of GetDeleteWin are
                // not part of this call.
                bool sign = bllManager.Delete(ids);
                if (sign)
                {
                    // The relation and search-index plugins are not in this build: their unknown keys are passed over.
                    try
                    {
                        Engine.PluginManager plugin = new Engine.PluginManager("Plugin_ProductRelation");
                        plugin.ExcuteMethodNone("Async", null);
                        Engine.PluginManager plugin2 = new Engine.PluginManager("Plugin_SearchIndex");
                        plugin2.ExcuteMethodNone("Async", null);
                    }
                    catch (KeyNotFoundException)
                    {
                    }
                    UpdateCatalogCache();
                    result = new AjaxResult(1, string.Format("批量删除 {0} 项内容.", ids.Count));
                    // The static total drops by the number of requested IDs, not by a count
                    // returned from the BLL.
                    _count -= ids.Count;
                }
                else
                {
                    result = new AjaxResult(0, GetNodeName("DeleteDescription"));
                }
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
        }
        #endregion

        #region 前台访问
        /// <summary>
        /// 查找点击量
        /// </summary>
        /// <param name="catalogId">栏目专辑ID</param>
        /// <returns>点击量</returns>
        public int FindCount(int catalogId)
        {
            // These front-end counter helpers have no permission check. Each builds a
            // ProductCountBLL and works on the counter of the given catalog ID; this one returns
            // SelectCount's value.
            ProductCountBLL bll = new ProductCountBLL();
            return bll.SelectCount(catalogId);
        }
        /// <summary>
        /// 保存记录数
        /// </summary>
        /// <param name="catalogId">栏目专辑ID</param>
        public void SaveCount(int catalogId)
        {
            // Updates the catalog's stored counter through UpdateCount; the change made to the
            // value is decided inside ProductCountBLL.
            ProductCountBLL bll = new ProductCountBLL();
            bll.UpdateCount(catalogId);
        }
        /// <summary>
        /// 清空记录数
        /// </summary>
        /// <param name="catalogId">栏目专辑ID</param>
        public void RemoveCount(int catalogId)
        {
            // Removes the catalog's counter through DeleteCount.
            ProductCountBLL bll = new ProductCountBLL();
            bll.DeleteCount(catalogId);
        }
        #endregion
        #endregion

        #region 私有方法

        #region HTML构造
        /// <summary>
        ///  获取操作没有授权的HTML代码
        /// </summary>
        /// <returns>操作没有授权的HTML代码</returns>
        private string GetPageUnRights()
        {
            // The alert markup is the same in both cases. Only a visitor who is not logged in also
            // gets a jQuery ready handler that reloads the page.
            string sysPath = IOHelper.GetRelativeRootPath(ChiefClassName);
            AnyCom.IUser comUser = new Com_User.UserManager();
            if (!comUser.IsLogin(null))
            {
                return StringHelper.GetCssQuoteCode(string.Format("<div class=\"alert\"><div class=\"content\"></div><br /><div class=\"control\"><img class=\"middle\" src=\"{0}image/AlertRight.png\" alt=\"\" title=\"\" /></div></div>", sysPath))
                    + "<script type=\"text/javascript\">$().ready(function(){location.reload(true);});</script>";
            }
            else
            {
                return StringHelper.GetCssQuoteCode(string.Format("<div class=\"alert\"><div class=\"content\"></div><br /><div class=\"control\"><img class=\"middle\" src=\"{0}image/AlertRight.png\" alt=\"\" title=\"\" /></div></div>", sysPath))
                    + "";
            }
        }
        /// <summary>
        /// 获取树
        /// </summary>
        /// <returns></returns>
        private TreeList<CatalogTreeNode> GetTree()
        {
            // The tree is fetched through the plugin engine by name, passing this component's key.
            // A null result, or one of another type, comes back as null.
            Engine.PluginManager pluginCatalog = new Engine.PluginManager("Com_CatalogEditor");
            object pluginResul = pluginCatalog.ExcuteMethod("GetTree", new object[1] { ComName });
            return null == pluginResul ? null : pluginResul as TreeList<CatalogTreeNode>;
        }
        private void UpdateCatalogCache()
        {
            // ClearTree is called with the same component key that GetTree passes to GetTree.
            Engine.PluginManager pluginCatalog = new Engine.PluginManager("Com_CatalogEditor");
            pluginCatalog.ExcuteMethodNone("ClearTree", new object[1] { ComName });
        }
        /// <summary>
        /// 取栏目节点集(含根节点)
        /// </summary>
        /// <param name="dataTree"></param>
        /// <returns></returns>
        private List<TreeNode> GetTreeChildNodeList(TreeList<CatalogTreeNode> dataTree)
        {
            List<TreeNode> nodes = new List<TreeNode>();

            #region 创建栏目头
            // The synthetic head stands for Root: ID 0, depth 0, head but not foot. Its count sums
            // every node below; top catalogs holding 3 and 2 plus a child holding 4 give 9.
            TreeNode headNode = new TreeNode();
            headNode.Name = GetNodeName(CatalogRoot);
            headNode.ID = 0;
            headNode.IsHead = 1;
            headNode.IsFoot = 0;
            headNode.Depth = 0;
            headNode.Count = GetTreeNodeCountChild(dataTree);
            nodes.Add(headNode);
            #endregion
            nodes.AddRange(GetTreeNodeList(dataTree));
            return nodes;
        }
        /// <summary>
        /// 取栏目节点集
        /// </summary>
        /// <param name="dataTree"></param>
        /// <returns></returns>
        private List<TreeNode> GetTreeNodeList(TreeList<CatalogTreeNode> dataTree)
        {
            List<TreeNode> nodes = new List<TreeNode>();
            TreeNode headNode = null;
            foreach (TreeNode<CatalogTreeNode> node in dataTree)
            {
                headNode = new TreeNode();
                // Each node is copied into a plain TreeNode for JSON: the name is URL-decoded, the
                // head and foot flags become 1 or 0, and children are copied recursively.
                headNode.Name = UrlHelper.GetUrlDecode(node.Value.Name);
                headNode.ID = node.ID;
                headNode.IsHead = node.IsHead ? 1 : 0;
                headNode.IsFoot = node.IsFoot ? 1 : 0;
                headNode.Depth = node.Depth;
                headNode.Count = node.Value.Count;
                if (null != node.Childs)
                {
                    headNode.Childs = GetTreeNodeList(node.Childs);
                }
                nodes.Add(headNode);
            }
            return nodes;
        }

        /// <summary>
        /// 栏目计数
        /// </summary>
        /// <param name="dataTree">栏目</param>
        /// <returns>计数</returns>
        private int GetTreeNodeCountChild(TreeList<CatalogTreeNode> dataTree)
        {
            // Sums Value.Count over the whole subtree, depth first.
            int result = 0;
            foreach (TreeNode<CatalogTreeNode> node in dataTree)
            {
                result += node.Value.Count;
                if (null != node.Childs)
                {
                    result += GetTreeNodeCountChild(node.Childs);
                }
            }
            return result;
        }
        /// <summary>
        /// 从路径取栏目ID
        /// </summary>
        /// <param name="listData">原始数据</param>
        /// <param name="path">路径</param>
        /// <param name="depth">栏目深度</param>
        /// <returns>栏目ID</returns>
        private long GetTreeNodeID(TreeList<CatalogTreeNode> listData, string path, int depth)
        {
            // A path that parses as a non-zero integer is taken as the ID itself, with no check
            // that such a catalog exists. A catalog whose name is all digits therefore cannot be
            // reached by name.
            int find = 0;
            int.TryParse(path, out find);
            if (find != 0)//直接取值
            {
                return find;
            }
            // Otherwise the path is split on '/' and matched level by level against URL-decoded
            // names, ignoring case. If the path has more segments than the branch has levels, the
            // deepest match wins: Shoes/Boots/Extra gives Boots' ID when Boots has no children. A
            // segment with no match at its level gives 0.
            string[] pathIDs = path.Split('/');
            long result = 0;
            foreach (TreeNode<CatalogTreeNode> node in listData)
            {
                if (UrlHelper.GetUrlDecode(node.Value.Name).ToUpper() == pathIDs[depth].ToUpper())
                {
                    if (pathIDs.Length > depth + 1 && null != node.Childs && 0 != node.Childs.Count)
                    {
                        result = GetTreeNodeID(node.Childs, path, depth + 1);
                    }
                    else
                    {
                        result = node.ID;
                    }
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// 取记录路径
        /// </summary>
        /// <param name="catalogPath">栏目ID</param>
        /// <returns>记录路径</returns>
        private string GetTreePath(long catalogPath)
        {
            // Walks upward from the catalog ID through ParentID, prefixing each decoded name,
            // until it reaches 0 or an ID the full tree does not return. Boots (7) under Shoes (3)
            // under the root gives Shoes/Boots.
            TreeList<CatalogTreeNode> dataTree = GetTree();
            string result = string.Empty;
            TreeNode<CatalogTreeNode> node = null;
            while (0 != catalogPath)
            {
                node = dataTree.GetNode(catalogPath);
                if (null == node)
                {
                    break;
                }
                result = string.IsNullOrEmpty(result) ? UrlHelper.GetUrlDecode(node.Value.Name) : UrlHelper.GetUrlDecode(node.Value.Name) + "/" + result;
                catalogPath = node.ParentID;
            }
            return result;
        }
        /// <summary>
        /// 获取树节点控制权限
        /// </summary>
        /// <param name="dataTree">可用栏目</param>
        /// <param name="rootPath">根路径</param>
        /// <param name="activeCatalog">当前栏目ID</param>
        /// <param name="isHideImmediateCatalog">是否显示当前栏目</param>
        /// <param name="barList">格式化栏目栏度件</param>
        /// <returns>节点html</returns>
        private string GetTreeNodeHtml(TreeList<CatalogTreeNode> dataTree, string rootPath, int activeCatalog, bool isHideImmediateCatalog, List<bool[]> barList)
        {
            // rootPath is rebuilt for each sibling from the parent path kept in temp, giving paths
            // such as Root/Shoes/Boots. Non-active nodes carry that path URL-encoded in title and
            // their ID in rel.
            StringBuilder sbHtml = new StringBuilder();
            string temp = rootPath;
            foreach (TreeNode<CatalogTreeNode> node in dataTree)
            {
                rootPath = string.IsNullOrEmpty(temp) ? UrlHelper.GetUrlDecode(node.Value.Name) : string.Format("{0}/{1}", temp, UrlHelper.GetUrlDecode(node.Value.Name));
                // isHideImmediateCatalog true renders the nodes visible; false adds the hide class
                // to both the li and the span.
                sbHtml.Append(string.Format("<li id=\"{0}\" class=\"node{1}\">", node.ID, isHideImmediateCatalog ? string.Empty : " hide"));
                if (0 == node.Depth)
                {
                    // The top-level condition reduces to IsFoot: the End pair is used for the last
                    // sibling and the Middle pair otherwise. First is chosen when the node has
                    // children, Last when it has none.
                    if (node.IsHead && node.IsFoot || node.IsFoot)
                    {
                        sbHtml.Append(string.Format("<img class=\"ico {0}\" />", 0 != node.Childs.Count ? "icoEndFirst" : "icoEndLast"));
                    }
                    else
                    {
                        sbHtml.Append(string.Format("<img class=\"ico {0}\" />", 0 != node.Childs.Count ? "icoMiddleFirst" : "icoMiddleLast"));
                    }
                }
                else
                {
                    // Deeper nodes draw one connector per ancestor level from barList, which holds
                    // the [IsHead, IsFoot] flags of the current ancestors: Bar.png where that
                    // ancestor was a last sibling, Line.png otherwise.
                    for (int ii = 0; ii < node.Depth; ii++)
                    {
                        if (barList[ii][1])
                        {
                            sbHtml.Append("<img src=\"image/tree/Bar.png\" />");
                        }
                        else
                        {
                            sbHtml.Append("<img src=\"image/tree/Line.png\" />");
                        }
                    }
                    // The icon rule is the same as at the top level; the IsHead branch and the
                    // plain branch append the same Middle icon.
                    if (node.IsHead && node.IsFoot || node.IsFoot)
                    {
                        sbHtml.Append(string.Format("<img class=\"ico {0}\" />", 0 != node.Childs.Count ? "icoEndFirst" : "icoEndLast"));
                    }
                    else if (node.IsHead)
                    {
                        sbHtml.Append(string.Format("<img class=\"ico {0}\" />", 0 != node.Childs.Count ? "icoMiddleFirst" : "icoMiddleLast"));
                    }
                    else
                    {
                        sbHtml.Append(string.Format("<img class=\"ico {0}\" />", 0 != node.Childs.Count ? "icoMiddleFirst" : "icoMiddleLast"));
                    }
                }
                // A node's flags are pushed before its children are rendered and popped
                // afterwards, so barList[d] always describes the ancestor at depth d. Callers must
                // start with an empty list at depth 0.
                barList.Add(new bool[2] { node.IsHead, node.IsFoot });

                // The active catalog is compared by ID text. It gets the roots class and its plain
                // name, without a path title or rel. Any node with a non-zero Count shows it in
                // brackets after the name.
                if (activeCatalog.ToString() == node.ID.ToString())
                {
                    sbHtml.Append(string.Format("<span class=\"text roots\" title=\"{0}\">{0}{1}</span>", UrlHelper.GetUrlDecode(node.Value.Name), 0 == node.Value.Count ? string.Empty : string.Concat("<span class=\"toolbar\">[", node.Value.Count, "]</span>")));
                }
                else
                {
                    sbHtml.Append(string.Format("<span class=\"text{3}\" title=\"{0}\" rel=\"{4}\">{1}{2}</span>", UrlHelper.GetUrlEncode(rootPath), UrlHelper.GetUrlDecode(node.Value.Name), 0 == node.Value.Count ? string.Empty : string.Concat("<span class=\"toolbar\">[", node.Value.Count, "]</span>"), isHideImmediateCatalog ? string.Empty : " hide", node.ID));
                }
                sbHtml.Append("</li>");
                if (null != node.Childs && node.Childs.Count > 0)
                {
                    sbHtml.Append(GetTreeNodeHtml(node.Childs, rootPath, activeCatalog, isHideImmediateCatalog, barList));
                }
                barList.RemoveAt(barList.Count - 1);
            }
            return sbHtml.ToString();
        }
        /// <summary>
        /// 获取树节点
        /// </summary>
        /// <param name="dataTree">可用栏目</param>
        /// <param name="rootPath">根路径</param>
        /// <param name="cliPath">当前路径</param>
        /// <returns>节点html</returns>
        private string GetTreeNodeHtml(TreeList<CatalogTreeNode> dataTree, string rootPath, string cliPath)
        {
            // A simpler list for the create form: no connectors, four non-breaking spaces per
            // depth level, and names cut to 25 characters. The node whose path equals cliPath,
            // ignoring case, is wrapped in a red bold span. Paths start without a Root prefix when
            // rootPath starts empty, as in Shoes/Boots.
            StringBuilder sbHtml = new StringBuilder();
            string temp = rootPath;
            foreach (TreeNode<CatalogTreeNode> node in dataTree)
            {
                rootPath = string.IsNullOrEmpty(temp) ? UrlHelper.GetUrlDecode(node.Value.Name) : string.Format("{0}/{1}", temp, UrlHelper.GetUrlDecode(node.Value.Name));
                sbHtml.Append(string.Format("<li id=\"{0}\">", node.ID));
                
                if (cliPath.ToLower() == rootPath.ToLower())
                {
                    sbHtml.Append("<span style=\"color:#FF0000;font-weight:bold;\" >");
                }
                else
                {
                    sbHtml.Append("<span>");
                }

                for (int ii = 0; ii < node.Depth; ii++)
                {
                        sbHtml.Append("&nbsp;&nbsp;&nbsp;&nbsp;");
                }
                // Both branches write the same cut name; only the opening span above differs.
                if (cliPath.ToLower() == rootPath.ToLower())
                {
                    sbHtml.Append(string.Format("{0}</span>", StringHelper.GetStringCut(UrlHelper.GetUrlDecode(node.Value.Name),25)));
                }
                else
                {
                    sbHtml.Append(string.Format("{0}</span>", StringHelper.GetStringCut(UrlHelper.GetUrlDecode(node.Value.Name), 25)));
                }
                sbHtml.Append("</li>");
                if (null != node.Childs && node.Childs.Count > 0)
                {
                    sbHtml.Append(GetTreeNodeHtml(node.Childs, rootPath, cliPath));
                }
            }
            return sbHtml.ToString();
        }
        /// <summary>
        /// 去除不安全HTML标签.使脚本不能执行
        /// </summary>
        /// <param name="html">HTML</param>
        /// <returns>返回非执行代码HTML,</returns>
        private string ProductHtmlClean(string html)
        {
            // Null or empty search text is returned unchanged. Everything else is lower-cased
            // first, so the title LIKE search always runs on lower-case text, and then the
            // script-tag fragments are removed in the order listed.
            if (string.IsNullOrEmpty(html))
            {
                return html;
            }
            return html.ToLower()
                .Replace(" SCRIPTTEXT ", string.Empty)
                .Replace("<SCRIPT ", string.Empty)
                .Replace(" SCRIPTTEXT ", string.Empty)
                .Replace("<* SCRIPT", string.Empty)
                .Replace("SCRIPT", string.Empty)
                .Replace("SCRIPT\"", string.Empty)
                .Replace("</script ", string.Empty)
                .Replace(" script ", string.Empty)
                .Replace("<script>", string.Empty)
                .Replace("<script", string.Empty)
                .Replace(" <script ", string.Empty)
                .Replace("< script", string.Empty)
                .Replace("< script>", string.Empty)
                .Replace("</script>", string.Empty);
        }
        
        #endregion 
        #region 文档
        /// <summary>
        /// 取文档内容HTML
        /// </summary>
        /// <param name="path">路径</param>
        /// <param name="productModel">产品对象</param>
        /// <param name="productDetailModel">产品详细对象</param>
        /// <param name="editorId">编辑器ID</param>
        /// <returns>文档内容HTML</returns>
        private string GetModifyHtml(string path, Model::Product productModel, Model::ProductDetail productDetailModel, string editorId)
        {
            // One method builds both forms: a null productModel means create; otherwise the fields
            // are filled from the product and its detail. editorId links the form to the content
            // waiting in _productImage.
            StringBuilder sbHtml = new StringBuilder();
            string sysPath = IOHelper.GetRelativeRootPath(ChiefClassName);
            string relaPath = IOHelper.GetRelativeRootPath(string.Format("{0}/", ComName));

            sbHtml.Append("<div class=\"form\">");
            sbHtml.Append("<div class=\"ctabs\">");
            sbHtml.Append(string.Format("<ul><li class=\"ctabs_on\"><div class=\"ctabs_l\"></div><div class=\"ctabs_c\"><img src=\"{1}tabBasic.png\" class=\"icon\" /><a>{0}</a></div><div class=\"ctabs_r\"></div></li>", GetNodeName("DivNameBasic"), GetTabImagePath()));
            sbHtml.Append(string.Format("<li class=\"ctabs_off\"><div class=\"ctabs_l\"></div><div class=\"ctabs_c\"><img src=\"{1}tabImages.png\" class=\"icon\" /><a>{0}</a></div><div class=\"ctabs_r\"></div></li>", GetNodeName("DivNameImage"), GetTabImagePath()));
            sbHtml.Append(string.Format("<li class=\"ctabs_off\"><div class=\"ctabs_l\"></div><div class=\"ctabs_c\"><img src=\"{1}tabCommerce.png\" class=\"icon\" /><a>{0}</a></div><div class=\"ctabs_r\"></div></li></ul>", GetNodeName("DivNameCommerce"), GetTabImagePath()));
            sbHtml.Append(HtmlHelper.GetDivEnd());
            sbHtml.Append("<div class=\"options\"><div class=\"optionList\">");
            // In edit mode the three option boxes get the edit class. In both modes they start
            // unchecked, while isShowDetail starts checked.
            if (null == productDetailModel)
            {
                sbHtml.Append(string.Format("<input type=\"checkbox\" id=\"productImageAuto\" value=\"true\" {1} /><label for=\"productImageAuto\">{0}</label>", GetNodeName("DivImageAuto"), GetChecked(false)));
                sbHtml.Append(string.Format("<input type=\"checkbox\" id=\"productImageDownload\" value=\"true\" {1} /><label for=\"productImageDownload\">{0}</label>", GetNodeName("Create"), GetChecked(false)));
                sbHtml.Append(string.Format("<input type=\"checkbox\" id=\"isCreateTimeChange\" value=\"true\" {1} /><label for=\"isCreateTimeChange\">{0}</label>", GetNodeName("Modify"), GetChecked(false)));
            }
            else
            {
                sbHtml.Append(string.Format("<input type=\"checkbox\" id=\"productImageAuto\" class=\"edit\" value=\"true\" {1} /><label for=\"productImageAuto\">{0}</label>", GetNodeName("DivImageAuto"), GetChecked(false)));
                sbHtml.Append(string.Format("<input type=\"checkbox\" id=\"productImageDownload\" class=\"edit\" value=\"true\" {1} /><label for=\"productImageDownload\">{0}</label>", GetNodeName("Create"), GetChecked(false)));
                sbHtml.Append(string.Format("<input type=\"checkbox\" id=\"isCreateTimeChange\" class=\"edit\" value=\"true\" {1} /><label for=\"isCreateTimeChange\">{0}</label>", GetNodeName("Modify"), GetChecked(false)));
            }
            sbHtml.Append(string.Format("<input type=\"checkbox\" id=\"isShowDetail\" value=\"true\" {1} /><label for=\"isShowDetail\">{0}</label>", GetNodeName("BtnDeleteRemoveCheck"), GetChecked(true)));
            sbHtml.Append("</div>");
            sbHtml.Append(HtmlHelper.GetDivEnd());
            sbHtml.Append("<div id=\"tabsForm\">");
            sbHtml.Append("<div class=\"tabBox\">");
            #region 基本
            sbHtml.Append(HtmlHelper.GetDivBegin("tabBasic", "tabPanel", string.Empty, "divTabSelected"));
            sbHtml.Append(HtmlHelper.GetDivBegin(string.Empty, "row", string.Empty, string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "title", GetNodeName("ProductTitle") + "<span class=\"required\">*</span>", string.Empty));
            // The hidden productID and editorId inputs travel with the title input; productID is
            // empty on the create form.
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "content", HtmlHelper.GetInputHidden("productID", string.Empty, null == productModel ? string.Empty : productModel.Id.ToString(), string.Empty) + HtmlHelper.GetInputHidden("editorId", string.Empty, editorId, string.Empty) + HtmlHelper.GetInputText("productTitle", string.Empty, null == productModel ? string.Empty : productModel.Title, 100, "inputLong"), string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "title", GetNodeName("CommonDateTime"), "titleRequired"));
            // The date field shows only the day; Create and Modify add the time of day when
            // saving.
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "content", HtmlHelper.GetInputText("productCreateTime", string.Empty, null == productModel ? DateTime.Now.ToString("yyyy-MM-dd") : DateHelper.GetDateFromLong(productModel.CreateTime).ToString("yyyy-MM-dd"), 50, "inputMiddle"), string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "title", GetNodeName("ProductClass") + "<span class=\"required\">*</span>", "titleRequired"));
            // Editing shows the catalog as a hidden ID plus its readable path, from GetTreePath
            // over the full tree. Creating shows the catalog list from the full tree, with path
            // highlighted.
            if (null != productModel)
            {
                sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "content", HtmlHelper.GetInputHidden("productCatalog", string.Empty, productModel.CatalogId.ToString(), string.Empty) + HtmlHelper.GetInputText("productCatalogPath", string.Empty, GetTreePath(productModel.CatalogId), 100, "inputLong"), string.Empty));
            }
            else
            {
                TreeList<CatalogTreeNode> dataTree = GetTree();
                sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "content", "<ul id=\"productCatalog\">" + GetTreeNodeHtml(dataTree, string.Empty, path) + "</ul>", string.Empty));
            }
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "title", "产品属性", "titleRequired"));
            if (null == productModel)
            {
                // Both branches write the same image and recommend checkboxes, unchecked.
                sbHtml.Append("<table><tr><td>" + HtmlHelper.GetInputCheckbox("isOptionImage", string.Empty, string.Empty, "isOptionImage", string.Empty) + " <label for=\"isOptionImage\">含图</label>");
            }
            else
            {
                sbHtml.Append("<table><tr><td>" + HtmlHelper.GetInputCheckbox("isOptionImage", string.Empty, string.Empty, "isOptionImage", string.Empty) + " <label for=\"isOptionImage\">含图</label>");
            }
            sbHtml.Append(" " + HtmlHelper.GetInputCheckbox("isOptionRecommend", string.Empty, string.Empty, string.Empty, string.Empty) + " <label for=\"isOptionRecommend\">头条</label></td></tr></table>");
            sbHtml.Append(HtmlHelper.GetDivEnd());
            sbHtml.Append(HtmlHelper.GetDivBegin(string.Empty, "row", string.Empty, string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "title", GetNodeName("ProductNumber"), string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "content", HtmlHelper.GetInputText("productNumber", string.Empty, null == productModel ? string.Empty : productModel.Number.ToString(), 15, "inputShortest"), string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "title", GetNodeName("ProductImage") + "<span class=\"required\">*</span>", string.Empty));
            if (null == productModel)
            {
                sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "content", HtmlHelper.GetInputText("productImage", string.Empty, string.Empty, 100, "inputSuperSuperLong") + " " + HtmlHelper.GetInputButton("btnUpload", string.Empty, GetNodeName("DivBtnUpload"), "btnUpload1", string.Empty), string.Empty));
            }
            else
            {
                // The stored image path is shown as saved: lower-cased, site-relative and
                // HTML-encoded.
                sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "content", HtmlHelper.GetInputText("productImage", string.Empty, null == productModel ? string.Empty : productModel.Image, 100, "inputSuperSuperLong") + " " + HtmlHelper.GetInputButton("btnUpload", string.Empty, GetNodeName("DivBtnUpload"), "btnUpload1", string.Empty), string.Empty));
            }

            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "title", GetNodeName("ProductImages"), string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "content", HtmlHelper.GetInputText("productImages", string.Empty, null == productModel ? string.Empty : productModel.Images, 100, "inputSuperSuperLong") + " " + HtmlHelper.GetInputButton(string.Empty, string.Empty, GetNodeName("DivBtnUpload"), "btnUpload2", string.Empty) + " " + HtmlHelper.GetInputButton(string.Empty, string.Empty, "编辑顺序", "btnImagesSort1", string.Empty), string.Empty));

            sbHtml.Append(HtmlHelper.GetDivEnd());

            sbHtml.Append(HtmlHelper.GetDivBegin(string.Empty, "row", string.Empty, string.Empty));
            sbHtml.Append(HtmlHelper.GetDivBegin(string.Empty, string.Empty, string.Empty, "rowDetail"));
            sbHtml.Append(HtmlHelper.GetDivBegin(string.Empty, "row", string.Empty, string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "title", "品牌", string.Empty));
            // In edit mode these string fields are read with ToString. A null Brand, Sizes or
            // Color on a loaded product throws, and GetModifyWin reports the code-0 failure.
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "content", HtmlHelper.GetInputText("productBrand", string.Empty, null == productModel ? string.Empty : productModel.Brand.ToString(), 15, "inputMiddle"), string.Empty));
            sbHtml.Append(HtmlHelper.GetDivEnd());
            sbHtml.Append(HtmlHelper.GetDivBegin(string.Empty, "row", string.Empty, string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "title", GetNodeName("ProductSizes") + "<br />" + GetNodeName("Example"), string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "content", HtmlHelper.GetInputText("productSizes", string.Empty, null == productModel ? string.Empty : productModel.Sizes.ToString(), 100, "inputMiddle") + "<br />", string.Empty));
            // The stock input sits in the sizes row without a title of its own.
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "content", HtmlHelper.GetInputText("productStock", string.Empty, null == productModel ? string.Empty : productModel.Stock.ToString(), 100, "inputLong"), string.Empty));
            sbHtml.Append(HtmlHelper.GetDivEnd());
            sbHtml.Append(HtmlHelper.GetDivBegin(string.Empty, "row", string.Empty, string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "title", GetNodeName("ProductColor"), string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "content", HtmlHelper.GetInputText("productColor", string.Empty, null == productModel ? string.Empty : productModel.Color.ToString(), 100, "inputMiddle"), string.Empty));
            sbHtml.Append(HtmlHelper.GetDivEnd());
            sbHtml.Append(HtmlHelper.GetDivBegin(string.Empty, "row", string.Empty, string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "title", GetNodeName("ProductPrices"), string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "content", HtmlHelper.GetInputText("productPrices", string.Empty, null == productModel ? string.Empty : productModel.Prices.ToString(), 15, "inputMiddle"), string.Empty));
            sbHtml.Append(HtmlHelper.GetDivEnd());
            sbHtml.Append(HtmlHelper.GetDivBegin(string.Empty, "row", string.Empty, string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "title", GetNodeName("ProductWebPrices"), string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "content", HtmlHelper.GetInputText("productWebPrices", string.Empty, null == productModel ? string.Empty : productModel.WebPrices.ToString(), 15, "inputMiddle"), string.Empty));
            sbHtml.Append(HtmlHelper.GetDivEnd());
            sbHtml.Append(HtmlHelper.GetDivBegin(string.Empty, "row", string.Empty, string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "title", "会员价", string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "content", HtmlHelper.GetInputText("productMemberPrices", string.Empty, null == productModel ? string.Empty : productModel.MemberPrices.ToString(), 15, "inputMiddle"), string.Empty));
            sbHtml.Append(HtmlHelper.GetDivEnd());
            sbHtml.Append(HtmlHelper.GetDivEnd());
            #region 题图

            sbHtml.Append(HtmlHelper.GetDivBegin(string.Empty, string.Empty, string.Empty, "rowImage"));
            sbHtml.Append(HtmlHelper.GetDivBegin(string.Empty, string.Empty, string.Empty, "rowImageBox"));
            string htmlImage = string.Empty;
            string relativeImage = string.Empty;
            string extName = string.Empty;
            List<string> relativeImages = new List<string>();
            // Thumbnails are drawn only in edit mode and only when there is a title image. A cache
            // name joins the first 6 hex characters of the MD5 of the URL-encoded, corrected,
            // lower-cased path with the first 4 hex characters of the MD5 of a fixed string, plus
            // the extension, under /thumimage/. The same image therefore always maps to the same
            // file.
            if (null != productModel && !string.IsNullOrEmpty(productModel.Image))
            {
                try
                {
                    extName = IOHelper.GetFileExtName(productModel.Image);
                    htmlImage = string.Format("{0}{1}.{2}", SecurityHelper.GetMD5(UrlHelper.GetUrlEncode(IOHelper.GetCorrectPath(productModel.Image.ToLower(), false))).Substring(0, 6).ToUpper(), SecurityHelper.GetMD5(string.Format("{0}.{1}.{2}.{3}", "0", "0", "TitleProduct", "0")).Substring(0, 4).ToUpper(), extName);
                    relativeImage = string.Format("/thumimage/{0}", htmlImage);
                    // The 80 by 80 compression writes into the thumbnail path. If it throws, the
                    // path set just before is still used; if an earlier step throws, the img gets
                    // an empty src.
                    ProductHtmlImageCopy("TitleProduct", productModel.Image, 80, 80, true, ref relativeImage);
                }
                catch { }
                sbHtml.Append(string.Format("<img src=\"{0}\" width=\"80\" height=\"80\" />", relativeImage));
                // Gallery thumbnails use the same naming. One try covers the whole loop, so a
                // failing image stops the rest, while those already added are still shown.
                try
                {
                    if (null != productModel && !string.IsNullOrEmpty(productModel.Images))
                    {
                        string[] productImages = productModel.Images.Split(',');
                        foreach (string productImage in productImages)
                        {
                             extName = IOHelper.GetFileExtName(productImage);
                             htmlImage = string.Format("{0}{1}.{2}", SecurityHelper.GetMD5(UrlHelper.GetUrlEncode(IOHelper.GetCorrectPath(productImage.ToLower(), false))).Substring(0, 6).ToUpper(), SecurityHelper.GetMD5(string.Format("{0}.{1}.{2}.{3}", "0", "0", "TitleProduct", "0")).Substring(0, 4).ToUpper(), extName);
                             relativeImage = string.Format("/thumimage/{0}", htmlImage);
                             ProductHtmlImageCopy("TitleProduct", productImage, 80, 80, true, ref relativeImage);
                             relativeImages.Add(relativeImage); 
                        }
                    }
                }
                catch { }
                foreach (string image in relativeImages)
                {
                    sbHtml.Append(string.Format("<img src=\"{0}\" width=\"80\" height=\"80\" />", image));
                }
            }

            sbHtml.Append(HtmlHelper.GetDivEnd());
            sbHtml.Append(HtmlHelper.GetDivEnd());
            sbHtml.Append(HtmlHelper.GetDivEnd());

            #endregion

            sbHtml.Append(HtmlHelper.GetDivBegin(string.Empty, "row", string.Empty, "rowContent"));
            // Content is stored HTML-encoded, so inside a textarea it reads back as the HTML
            // source, with image URLs made absolute for the editor.
            sbHtml.Append(string.Format("<textarea id=\"FCKeditor\" style=\"display:none\">{0}</textarea>", null == productDetailModel ? string.Empty : ProductHtmlToAbsolute(productDetailModel.Content, false)));
            sbHtml.Append(HtmlHelper.GetDivEnd());
            sbHtml.Append(HtmlHelper.GetDivEnd());
            #endregion
            #region 其他
            sbHtml.Append(HtmlHelper.GetDivBegin("tabOther", "tabPanel", string.Empty, "divSeleted"));
            sbHtml.Append(HtmlHelper.GetDivBegin(string.Empty, "row", string.Empty, string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "title", GetNodeName("ProductPriority"), string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "content", HtmlHelper.GetInputText("productPriority", string.Empty, null == productModel ? string.Empty : productModel.Sort.ToString(), 6, "inputMiddle"), string.Empty));
            sbHtml.Append(HtmlHelper.GetDivEnd());
            sbHtml.Append(HtmlHelper.GetDivBegin(string.Empty, "row", string.Empty, string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "title", GetNodeName("ProductShortTitle"), string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "content", HtmlHelper.GetInputText("productShortTitle", string.Empty, null == productModel ? string.Empty : productModel.ShortTitle, 30, "inputShort"), string.Empty));
            sbHtml.Append(HtmlHelper.GetDivEnd());
            // On the create form the title-image link fields are blank and the empty-target radio
            // is checked.
            if (null == productModel)
            {
                sbHtml.Append(HtmlHelper.GetDivBegin(string.Empty, "row", string.Empty, string.Empty));
                sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "title", GetNodeName("ToolbarImage"), string.Empty));
                sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "content", HtmlHelper.GetInputText("productImageUrl", string.Empty, string.Empty, 60, "inputLong"), string.Empty));
                sbHtml.Append(string.Format("<br /><span class=\"liShowSpan\"></span>"));
                sbHtml.Append(HtmlHelper.GetInputButton("btnUpload", string.Empty, GetNodeName("DivBtnUpload"), "btnFindImageUrl", string.Empty));
                sbHtml.Append("</div>");
                sbHtml.Append(HtmlHelper.GetDivEnd());
                sbHtml.Append(HtmlHelper.GetDivBegin(string.Empty, "row", string.Empty, string.Empty));
                sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "title", "题图链接打开方式", string.Empty));
                sbHtml.Append(string.Format("<br /><span class=\"liShowSpan\"></span>"));
                sbHtml.Append(string.Format("<table id=\"productImageUrlTarget\"><tbody><tr>"));
                sbHtml.Append(string.Format("<td><input type=\"radio\" value=\"_blank\" /></td><td><label>新窗口</label></td><td>&nbsp;</td>"));
                sbHtml.Append(string.Format("<td><input type=\"radio\" checked=\"checked\" value=\"\" /></td><td><label>无</label></td><td>&nbsp;</td>"));
                sbHtml.Append(string.Format("<td><input type=\"radio\" value=\"_parent\" /></td><td><label>父窗口</label></td><td>&nbsp;</td>"));
                sbHtml.Append(string.Format("<td><input type=\"radio\" value=\"_self\" /></td><td><label>本窗口</label></td><td>&nbsp;</td>"));
                sbHtml.Append(string.Format("<td><input type=\"radio\" value=\"_top\" /></td><td><label>顶层窗口</label></td>"));
                sbHtml.Append("</tr></tbody></table>");
                sbHtml.Append("</div>");
                sbHtml.Append(HtmlHelper.GetDivEnd());
                sbHtml.Append(HtmlHelper.GetDivBegin(string.Empty, "row", string.Empty, string.Empty));
                sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "title", "题图备用文字", string.Empty));
                sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "content", HtmlHelper.GetInputText("productImageUrlAlt", string.Empty, string.Empty, 20, string.Empty), "<br />"));
                sbHtml.Append(HtmlHelper.GetDivEnd());
            }
            else 
            {
                // The stored url|target|alt value is padded to three parts: one part gets target
                // _blank and an empty alt, two parts get an empty alt. An empty value splits into
                // one empty part, so the edit form then shows _blank selected.
                string[] imageUrlParts = productModel.ImageUrl.Split('|');
                if (1 == imageUrlParts.Length)
                {
                    imageUrlParts = new string[3] { imageUrlParts[0], "_blank", string.Empty };
                }
                else if (2 == imageUrlParts.Length)
                {
                    imageUrlParts = new string[3] { imageUrlParts[0], imageUrlParts[1], string.Empty };
                }
                sbHtml.Append(HtmlHelper.GetDivBegin(string.Empty, "row", string.Empty, string.Empty));
                sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "title", GetNodeName("ToolbarImage"), string.Empty));
                sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "content", HtmlHelper.GetInputText("productImageUrl", string.Empty, imageUrlParts[0], 60, "inputLong"), string.Empty));
                sbHtml.Append(string.Format("<br /><span class=\"liShowSpan\"></span>"));
                sbHtml.Append(HtmlHelper.GetInputButton("btnUpload", string.Empty, GetNodeName("DivBtnUpload"), "btnFindImageUrl", string.Empty));
                sbHtml.Append("</div>");
                sbHtml.Append(HtmlHelper.GetDivEnd());
                sbHtml.Append(HtmlHelper.GetDivBegin(string.Empty, "row", string.Empty, string.Empty));
                sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "title", "题图链接打开方式", string.Empty));
                sbHtml.Append(string.Format("<br /><span class=\"liShowSpan\"></span>"));
                sbHtml.Append(string.Format("<table id=\"productImageUrlTarget\"><tbody><tr>"));
                // Each radio is checked by comparing its value with the stored target in lower
                // case; the empty-value radio matches an empty target.
                sbHtml.Append("<td><input type=\"radio\" value=\"_blank\" " + ("_blank" == imageUrlParts[1].ToLower() ? "checked=\"checked\"" : string.Empty) + " /></td><td><label>新窗口</label></td><td>&nbsp;</td>");
                sbHtml.Append("<td><input type=\"radio\" value=\"\" " + (string.Empty == imageUrlParts[1].ToLower() ? "checked=\"checked\"" : string.Empty) + " /></td><td><label>无</label></td><td>&nbsp;</td>");
                sbHtml.Append("<td><input type=\"radio\" value=\"_parent\" " + ("_parent" == imageUrlParts[1].ToLower() ? "checked=\"checked\"" : string.Empty) + " /></td><td><label>父窗口</label></td><td>&nbsp;</td>");
                sbHtml.Append("<td><input type=\"radio\" value=\"_self\" " + ("_self" == imageUrlParts[1].ToLower() ? "checked=\"checked\"" : string.Empty) + " /></td><td><label>本窗口</label></td><td>&nbsp;</td>");
                sbHtml.Append("<td><input type=\"radio\" value=\"_top\" " + ("_top" == imageUrlParts[1].ToLower() ? "checked=\"checked\"" : string.Empty) + " /></td><td><label>顶层窗口</label></td>");
                sbHtml.Append("</tr></tbody></table>");
                sbHtml.Append("</div>");
                sbHtml.Append(HtmlHelper.GetDivEnd());
                sbHtml.Append(HtmlHelper.GetDivBegin(string.Empty, "row", string.Empty, string.Empty));
                sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "title", "题图备用文字", string.Empty));
                sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "content", HtmlHelper.GetInputText("productImageUrlAlt", string.Empty, imageUrlParts[2], 20, string.Empty), "<br />"));
                sbHtml.Append(HtmlHelper.GetDivEnd());
            }
            if (null == productModel)
            {
                sbHtml.Append(HtmlHelper.GetDivBegin(string.Empty, "row", string.Empty, string.Empty));
                sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "title", GetNodeName("ProductTitleUrl"), string.Empty));
                sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "content", HtmlHelper.GetInputText("productTitleUrl", string.Empty, string.Empty, 60, "inputLong"), string.Empty));
                sbHtml.Append(string.Format("<br /><span class=\"liShowSpan\"></span>"));
                sbHtml.Append(HtmlHelper.GetInputButton("btnFindUrl", string.Empty, GetNodeName("DivBtnUpload"), "btnFindUrl", string.Empty));
                sbHtml.Append("</div>");
                sbHtml.Append(HtmlHelper.GetDivEnd());
                sbHtml.Append(HtmlHelper.GetDivBegin(string.Empty, "row", string.Empty, string.Empty));
                sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "title", "标题链接打开方式", string.Empty));
                sbHtml.Append(string.Format("<br /><span class=\"liShowSpan\"></span>"));
                sbHtml.Append(string.Format("<table id=\"productTitleUrlTarget\"><tbody><tr>"));
                sbHtml.Append(string.Format("<td><input type=\"radio\" value=\"_blank\" /></td><td><label>新窗口</label></td><td>&nbsp;</td>"));
                sbHtml.Append(string.Format("<td><input type=\"radio\" checked=\"checked\" value=\"\" /></td><td><label>无</label></td><td>&nbsp;</td>"));
                sbHtml.Append(string.Format("<td><input type=\"radio\" value=\"_parent\" /></td><td><label>父窗口</label></td><td>&nbsp;</td>"));
                sbHtml.Append(string.Format("<td><input type=\"radio\" value=\"_self\" /></td><td><label>本窗口</label></td><td>&nbsp;</td>"));
                sbHtml.Append(string.Format("<td><input type=\"radio\" value=\"_top\" /></td><td><label>顶层窗口</label></td>"));
                sbHtml.Append("</tr></tbody></table>");
                sbHtml.Append("</div>");
                sbHtml.Append(HtmlHelper.GetDivEnd());
                sbHtml.Append(HtmlHelper.GetDivBegin(string.Empty, "row", string.Empty, string.Empty));
                sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "title", "标题备用文字", string.Empty));
                sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "content", HtmlHelper.GetInputText("productTitleUrlAlt", string.Empty, string.Empty, 20, string.Empty), "<br />"));
                sbHtml.Append(HtmlHelper.GetDivEnd());
            }
            else
            {
                // Title-link parts are padded the same way as the image-link parts.
                string[] titleUrlParts = productModel.TitleUrl.Split('|');
                if (1 == titleUrlParts.Length)
                {
                    titleUrlParts = new string[3] {titleUrlParts[0],"_blank", string.Empty };
                }
                else if (2 == titleUrlParts.Length)
                {
                    titleUrlParts = new string[3] { titleUrlParts[0], titleUrlParts[1], string.Empty };
                }
                sbHtml.Append(HtmlHelper.GetDivBegin(string.Empty, "row", string.Empty, string.Empty));
                sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "title", GetNodeName("ProductTitleUrl"), string.Empty));
                sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "content", HtmlHelper.GetInputText("productTitleUrl", string.Empty, titleUrlParts[0], 60, "inputLong"), string.Empty));
                sbHtml.Append(string.Format("<br /><span class=\"liShowSpan\"></span>"));
                sbHtml.Append(HtmlHelper.GetInputButton("btnFindUrl", string.Empty, GetNodeName("DivBtnUpload"), "btnFindUrl", string.Empty));
                sbHtml.Append("</div>");
                sbHtml.Append(HtmlHelper.GetDivEnd());
                sbHtml.Append(HtmlHelper.GetDivBegin(string.Empty, "row", string.Empty, string.Empty));
                sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "title", "标题链接打开方式", string.Empty));
                sbHtml.Append(string.Format("<br /><span class=\"liShowSpan\"></span>"));
                sbHtml.Append(string.Format("<table id=\"productTitleUrlTarget\"><tbody><tr>"));
                sbHtml.Append("<td><input type=\"radio\" value=\"_blank\" " + ("_blank" == titleUrlParts[1].ToLower() ? "checked=\"checked\"" : string.Empty) + " /></td><td><label>新窗口</label></td><td>&nbsp;</td>");
                sbHtml.Append("<td><input type=\"radio\" value=\"\" " + (string.Empty == titleUrlParts[1].ToLower() ? "checked=\"checked\"" : string.Empty) + " /></td><td><label>无</label></td><td>&nbsp;</td>");
                sbHtml.Append("<td><input type=\"radio\" value=\"_parent\" " + ("_parent" == titleUrlParts[1].ToLower() ? "checked=\"checked\"" : string.Empty) + " /></td><td><label>父窗口</label></td><td>&nbsp;</td>");
                sbHtml.Append("<td><input type=\"radio\" value=\"_self\" " + ("_self" == titleUrlParts[1].ToLower() ? "checked=\"checked\"" : string.Empty) + " /></td><td><label>本窗口</label></td><td>&nbsp;</td>");
                sbHtml.Append("<td><input type=\"radio\" value=\"_top\" " + ("_top" == titleUrlParts[1].ToLower() ? "checked=\"checked\"" : string.Empty) + " /></td><td><label>顶层窗口</label></td>");
                sbHtml.Append("</tr></tbody></table>");
                sbHtml.Append("</div>");
                sbHtml.Append(HtmlHelper.GetDivEnd());
                sbHtml.Append(HtmlHelper.GetDivBegin(string.Empty, "row", string.Empty, string.Empty));
                sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "title", "标题备用文字", string.Empty));
                sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "content", HtmlHelper.GetInputText("productTitleUrlAlt", string.Empty, titleUrlParts[2], 20, string.Empty), "<br />"));
                sbHtml.Append(HtmlHelper.GetDivEnd());
            }

            sbHtml.Append(HtmlHelper.GetDivBegin(string.Empty, "row", string.Empty, string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "title", GetNodeName("ProductDenyReview"), string.Empty));
            // The options are 0 (reviews allowed) and 1. When the product denies reviews the order
            // is swapped, so the saved setting is listed first.
            List<string> reviewValues = new List<string>() { "0", "1" };
            List<string> reviewNames = new List<string>() { GetNodeName("ProductReview"), GetNodeName("ProductNoReview") };
            if (null != productModel && 1 == productModel.IsDenyReview)
            {
                reviewValues = new List<string>() { "1", "0" };
                reviewNames = new List<string>() { GetNodeName("ProductNoReview"), GetNodeName("ProductReview") };
            }
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "content", HtmlHelper.GetSelect("productDenyReview", string.Empty, reviewValues, reviewNames, string.Empty), string.Empty));
            sbHtml.Append(HtmlHelper.GetDivEnd());
            sbHtml.Append(HtmlHelper.GetDivBegin(string.Empty, "row", string.Empty, string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "title", GetNodeName("ProductAuthor"), string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "content", HtmlHelper.GetInputText("productAuthor", string.Empty, null==productDetailModel ? string.Empty : productDetailModel.Author, 20, string.Empty), string.Empty));
            sbHtml.Append(HtmlHelper.GetDivEnd());
            sbHtml.Append(HtmlHelper.GetDivBegin(string.Empty, "row", string.Empty, string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "title", GetNodeName("ProductSource"), string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "content", HtmlHelper.GetInputText("productSource", string.Empty, null == productDetailModel ? string.Empty : productDetailModel.Source, 20, string.Empty), string.Empty));
            sbHtml.Append(HtmlHelper.GetDivEnd());
            sbHtml.Append(HtmlHelper.GetDivBegin(string.Empty, "row", string.Empty, string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "title", GetNodeName("ProductCopyright"), string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "content", HtmlHelper.GetInputText("productCopyright", string.Empty, null == productDetailModel ? string.Empty : productDetailModel.Copyright, 60, string.Empty), string.Empty));
            sbHtml.Append(HtmlHelper.GetDivEnd());
            sbHtml.Append(HtmlHelper.GetDivBegin(string.Empty, "row", string.Empty, string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "title", GetNodeName("ProductEditorNote"), string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "content", HtmlHelper.GetTextarea("productEditorNote", string.Empty, null == productDetailModel ? string.Empty : productDetailModel.EditNote, "inputLongTextarea"), string.Empty));
            sbHtml.Append(HtmlHelper.GetDivEnd());
            sbHtml.Append(HtmlHelper.GetDivEnd());
            // The last tab holds keywords and summary. Their limits of 50 and 200 characters are
            // enforced by Create and Modify, not by the textareas.
            sbHtml.Append(HtmlHelper.GetDivBegin("tabSeo", "tabPanel", string.Empty, "divSeleted"));

            sbHtml.Append(HtmlHelper.GetDivBegin(string.Empty, "row", string.Empty, string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "title", GetNodeName("ProductKeywords"), string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "content", HtmlHelper.GetTextarea("productKeywords", string.Empty, null == productDetailModel ? string.Empty : productDetailModel.Keywords, "inputLongTextarea"), string.Empty));
            sbHtml.Append(HtmlHelper.GetDivEnd());
            sbHtml.Append(HtmlHelper.GetDivBegin(string.Empty, "row", string.Empty, string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "title", GetNodeName("ProductSummary"), string.Empty));
            sbHtml.Append(HtmlHelper.GetDiv(string.Empty, "content", HtmlHelper.GetTextarea("productSummary", string.Empty, null == productDetailModel ? string.Empty : productDetailModel.Summary, "inputLongTextarea"), string.Empty));
            sbHtml.Append(HtmlHelper.GetDivEnd());

            sbHtml.Append(HtmlHelper.GetDivEnd());
            sbHtml.Append(HtmlHelper.GetDivEnd());
            sbHtml.Append("</div></div></div>");
            sbHtml.Append(HtmlHelper.GetDivEnd());
            #endregion
            return sbHtml.ToString();
        }
        /// <summary>
        /// 判断状态标志状态选中
        /// </summary>
        /// <param name="flag">标志位</param>
        /// <returns>选中状态</returns>
        private string GetChecked(bool flag)
        {
            // Returns the checked attribute text for a true flag and an empty string otherwise,
            // ready to drop into an input tag.
            if (flag)
            {
                return "checked=\"checked\"";
            }
            else
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// 选项卡图标路径
        /// </summary>
        /// <returns>图标路径</returns>
        private string GetTabImagePath()
        {
            // Tab icons are looked up relative to the current page.
            return "image/tab/";
        }

        /// <summary>
        /// 编辑界面通过HTML获取对应的图片组
        /// </summary>
        /// <param name="html">HTML</param>
        /// <returns>第1个小图,第1个图片连接,第1个图片target,第1个图片alt</returns>
        private string[] GetProductHtmlImage(string html)
        {
            // The edit-form variant lower-cases the HTML first, so the returned URL and link are
            // lower case.
            return GetHtmlImage(html, true);
        }
        /// <summary>
        /// 获取HTML中的第1个图片
        /// </summary>
        /// <param name="html">HTML</param>
        /// <param name="formatUrl">是否转小写</param>
        /// <returns>图片,连接,target,alt</returns>
        private string[] GetHtmlImage(string html, bool formatUrl)
        {
            // Four patterns are tried in order until one yields a src: an img wrapped in an
            // anchor, an img with src before alt, an img with alt before src, and an img with src
            // only. The result is always [src, href, target, alt], with href and target taken from
            // the anchor attempt. An anchor with href /p/1 and target _blank around an img with
            // src /u/a.jpg and alt Red gives [/u/a.jpg, /p/1, _blank, Red].
            try
            {
                if (formatUrl)
                {
                    html = html.ToLower();
                }
                TextManager textManager = new TextManager();

                //连接型图片
                TempClear linkClear = textManager.Test(html, @"<a[^>]*?href=['""]?(?<Second>[^'""\s>]+)['""]?(?:[^>]*?target=['""]?(?<Target>[^'""\s>]+)['""]?)?[^>]*>\s*<img[^>]*?src=['""]?(?<First>[^'""\s>]+)['""]?(?:[^>]*?alt=['""]?(?<Alt>[^'""]*)['""]?)?[^>]*>");
                string img = linkClear.Second("First").ToString();
                string alt = linkClear.Second("Alt").ToString();
                string target = linkClear.Second("Target").ToString();
                string href = linkClear.Second("Second").ToString();
                if (!string.IsNullOrEmpty(img))
                {
                    return new string[4] { img, href, target, alt };
                }

                TempClear tmpClear = textManager.Test(html, @"<img[^>]*?src=['""]?(?<First>[^'""\s>]+)['""]?[^>]*?alt=['""]?(?<Alt>[^'""]*)['""]?[^>]*>");
                img = tmpClear.Second("First").ToString();
                alt = tmpClear.Second("Alt").ToString();
                target = linkClear.Second("Target").ToString();
                href = linkClear.Second("Second").ToString();
                if (!string.IsNullOrEmpty(img))
                {
                    return new string[4] { img, href, target, alt };
                }

                tmpClear = textManager.Test(html, @"<img[^>]*?alt=['""]?(?<Alt>[^'""]*)['""]?[^>]*?src=['""]?(?<First>[^'""\s>]+)['""]?[^>]*>");
                img = tmpClear.Second("First").ToString();
                alt = tmpClear.Second("Alt").ToString();
                target = linkClear.Second("Target").ToString();
                href = linkClear.Second("Second").ToString();
                if (!string.IsNullOrEmpty(img))
                {
                    return new string[4] { img, href, target, alt };
                }

                tmpClear = textManager.Test(html, @"<img[^>]*?src=['""]?(?<First>[^'""\s>]+)['""]?(?<Alt>)[^>]*>");
                img = tmpClear.Second("First").ToString();
                alt = tmpClear.Second("Alt").ToString();
                target = linkClear.Second("Target").ToString();
                href = linkClear.Second("Second").ToString();
                return new string[4] { img, href, target, alt };
            }
            catch
            {
                // Any exception, including one from a null html, gives four empty strings.
                return new string[4] { string.Empty, string.Empty, string.Empty, string.Empty };
            }
        }

        /// <summary>
        /// HTML相对路径转绝对路径
        /// </summary>
        /// <param name="html">HTML</param>
        /// <param name="lower">是否转小写</param>
        /// <returns>HTML</returns>
        private string ProductHtmlToAbsolute(string html, bool lower)
        {
            // Prefixes every img src with the site root, so src upload/a.jpg becomes
            // SITE/upload/a.jpg, the reverse of ProductHtmlToRelative with isAbsolute true. With
            // lower true the whole text is lower-cased first, and only sources starting with / are
            // prefixed.
            string sitePath = UrlHelper.GetDomainAndPortAndVirtual();
            if (lower)
            {
                html = html.ToLower();
                return html.Replace("<img src=\"/", string.Format("<img src=\"{0}/", sitePath.ToLower()));
            }
            return html.Replace("<img src=\"", string.Format("<img src=\"{0}/", sitePath.ToLower()));
        }
        /// <summary>
        /// HTML绝对路径转相对路径
        /// </summary>
        /// <param name="html">HTML</param>
        /// <param name="lower">是否转小写</param>
        /// <param name="isAbsolute">是否保留图片标签</param>
        /// <returns>HTML</returns>
        private string ProductHtmlToRelative(string html, bool lower, bool isAbsolute)
        {
            // Null or empty input is returned unchanged. The first replacement strips the site
            // root from img src values: with isAbsolute true the img src start is kept, so
            // SITE/upload/a.jpg becomes upload/a.jpg; with false the whole tag start goes, leaving
            // the bare path. The later replacements rewrite src values that begin with
            // GlobalContext's SysRelativeUrl.
            if (string.IsNullOrEmpty(html))
            {
                return html;
            }
            GlobalContext global = new GlobalContext();
            string sitePath = UrlHelper.GetDomainAndPortAndVirtual();
            string htmlAbsolute = isAbsolute ? "<img src=\"" : string.Empty;
            if (lower)
            {
                html = html.ToLower();
                return html.Replace(string.Format("<img src=\"{0}/", sitePath.ToLower()), string.Format("{0}", htmlAbsolute)).Replace(string.Format("src=\"{0}/", global.SysRelativeUrl.ToLower()), string.Format("src=\"{0}/", htmlAbsolute));
            }
            return html.Replace(string.Format("<img src=\"{0}/", sitePath.ToLower()), string.Format("{0}", htmlAbsolute)).Replace(string.Format("<img src=\"{0}/", sitePath.ToUpper()), string.Format("{0}", htmlAbsolute)).Replace(string.Format("src='{0}/", global.SysRelativeUrl.ToLower()), string.Format("src=\"{0}/", htmlAbsolute)).Replace(string.Format("src={0}/", global.SysRelativeUrl.ToLower()), string.Format("src=\"{0}/", htmlAbsolute)).Replace(string.Format("src=\"{0}/", global.SysRelativeUrl.ToUpper()), string.Format("src=\"{0}/", htmlAbsolute));
        }
        /// <summary>
        /// 下载远程图片到本地
        /// </summary>
        /// <param name="image">图片地址</param>
        /// <returns>本地图片地址</returns>
        private string HttpCatchImage(string image)
        {
            try
            {
                string sitePath = UrlHelper.GetDomainAndPortAndVirtual();
                if (-1 != image.ToLower().IndexOf("http://") && -1 == image.ToLower().IndexOf(string.Format("<img src=\"{0}/", sitePath.ToLower())))
                {
                    string year = DateTime.Now.ToString("yyyy");
                    string month = DateTime.Now.ToString("MM");
                    string directoryPath = string.Format("/upload/{0}/{1}", year, month);
                    string absolutePath = IOHelper.GetAbsolutePath(directoryPath);
                    WebClient webClient = new WebClient();
                    string extName = IOHelper.GetFileExtName(image);
                    if (!IsDownloadableImage(image, extName))
                    {
                        return image;
                    }
                    // Lower case: the title image's path is stored lower-cased, and file names are case-sensitive.
                    string fileName = string.Format("{0}.{1}", SecurityHelper.GetMD5(image.ToLower()).Substring(6, 8), extName).ToLower();
                    // The file name is 8 hex characters of the MD5 of the lower-cased URL,
                    // starting at index 6, plus the extension. The same URL always maps to the
                    // same file, and an existing file skips the download.
                    IOHelper.DirectoryCreate(directoryPath);
                    if (!System.IO.File.Exists(string.Format("{0}/{1}", absolutePath, fileName)))
                    {
                        // Each download is preceded by a 100 ms pause and written straight to the
                        // absolute path.
                        System.Threading.Thread.Sleep(100);
                        webClient.DownloadFile(image, string.Format("{0}/{1}", absolutePath, fileName));
                        webClient.Dispose();
                    }
                    // Returns the site-relative path, in the form /upload/year/month/name.ext.
                    return string.Format("{0}/{1}", directoryPath, fileName);
                }
                return image;
            }
            catch
            {
                // Any failure yields an empty string, which Create and Modify then reject as a
                // missing title image when it was typed in.
                return string.Empty;
            }
        }
        /// <summary>
        /// 下载HTML中的远程图片到本地并替换地址
        /// </summary>
        /// <param name="html">HTML</param>
        /// <returns>HTML</returns>
        private string HttpCatch(string html)
        {
            // Downloads go to the same dated folder as in HttpCatchImage. Each local URL is
            // written with the lower-cased site root, so ProductHtmlToRelative can strip it when
            // the content is saved.
            string sitePath = UrlHelper.GetDomainAndPortAndVirtual();
            string year = DateTime.Now.ToString("yyyy");
            string month = DateTime.Now.ToString("MM");
            string directoryPath = string.Format("/upload/{0}/{1}", year, month);
            string absolutePath = IOHelper.GetAbsolutePath(directoryPath);
            List<string> remoteImages = new List<string>();
            List<string> localImages = new List<string>();
            try
            {
                int index = 0;
                string[] images = null;
                string extName = null;
                string fileName = null;
                // Upper-case and mixed-case img tags, with or without a space after the bracket,
                // are normalised to one lower-case form for the searches and patterns below.
                html = html.Replace("<IMG", "<img").Replace("<Img", "<img").Replace("< img", "<img").Replace("< IMG", "<img");
                int length = 0;
                string rest = html;
                WebClient webClient = new WebClient();
                // The scan cuts rest to start at the next img tag, then parses the first image in
                // the remainder with case kept (formatUrl false), so the URL matches the text for
                // the later Replace. It stops when no tag is left, the cut would pass the end, or
                // no src is found.
                while (-1 != index)
                {
                    length = rest.Length;
                    if (index >= length)
                    {
                        break;
                    }
                    rest = rest.Substring(index, length - index);
                    index = rest.ToLower().IndexOf("<img");
                    if (-1 == index)
                    {
                        break;
                    }
                    images = GetHtmlImage(rest, false);
                    if (null == images || 0 == images.Length || string.IsNullOrEmpty(images[0]))
                    {
                        break;
                    }
                    extName = IOHelper.GetFileExtName(images[0]);
                    try
                    {
                        if (-1 != images[0].ToLower().IndexOf("http://") && -1 == images[0].ToLower().IndexOf(string.Format("<img src=\"{0}/", sitePath.ToLower())) && IsDownloadableImage(images[0], extName))
                        {
                            remoteImages.Add(images[0]);
                            fileName = string.Format("{0}.{1}", SecurityHelper.GetMD5(images[0].ToLower()).Substring(6, 8), extName).ToLower();
                            localImages.Add(string.Format("{0}{1}/{2}", sitePath.ToLower(), directoryPath, fileName));
                            IOHelper.DirectoryCreate(directoryPath);
                            if (!System.IO.File.Exists(string.Format("{0}/{1}", absolutePath, fileName)))
                            {
                                System.Threading.Thread.Sleep(100);
                                webClient.DownloadFile(images[0], string.Format("{0}/{1}", absolutePath, fileName));
                                webClient.Dispose();
                            }
                        }
                    }
                    catch
                    {
                        // A failed download drops the pair just recorded, so that image keeps its
                        // remote URL in the content.
                        remoteImages.RemoveAt(remoteImages.Count - 1);
                        localImages.RemoveAt(localImages.Count - 1);
                    }
                    // The next start is just after the URL inside rest, found case-insensitively.
                    // If the URL starts at position 10 of rest and is 20 characters long, the next
                    // cut begins at 30.
                    index = rest.ToLower().IndexOf(images[0].ToLower()) + images[0].Length;
                }
                int ii = 0;
                // Replacements run once the scan is done, over the whole HTML, so every occurrence
                // of a downloaded URL is rewritten, repeats included.
                foreach (string remoteImage in remoteImages)
                {
                    html = html.Replace(remoteImage, localImages[ii]);
                    ii++;
                }
                return html;
            }
            catch
            {
                // On an unexpected error the HTML is returned with whatever normalisation and
                // replacements were done before the error.
                return html;
            }
        }
        /// <summary>
        /// 判断远程地址是否为可下载的图片(http/https地址且扩展名为图片类型)
        /// </summary>
        /// <param name="url">远程地址</param>
        /// <param name="extName">扩展名</param>
        /// <returns>是否可下载</returns>
        private static bool IsDownloadableImage(string url, string extName)
        {
            // Accepts only absolute http or https URIs whose extension maps to an image MIME type.
            // jpg gives image/jpeg and passes; php does not. The extension is looked up with a
            // leading dot added, so an empty extension finds no image type.
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (Uri.UriSchemeHttp != uri.Scheme && Uri.UriSchemeHttps != uri.Scheme))
            {
                return false;
            }
            try
            {
                return MimeMapping.GetMimeMapping("." + extName).StartsWith("image/", StringComparison.OrdinalIgnoreCase);
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
        /// <summary>
        /// siteKey picks the compression mode, and TitleProduct shares the BalanceScaling case. Key
        /// 0 and any unknown key skip compression and set rltImage to the source. Compress writes
        /// to the path already in rltImage, so callers set it first.
        /// </summary>
        private void ProductHtmlImageCopy(string siteKey, string srcImage, int imageWidth, int imageHeight, bool autoResize, ref string rltImage)
        {
            IImage curImage = new ImageManager();
            switch (siteKey)
            {
                case "0":
                    rltImage = srcImage;
                    break;
                case "TitleProduct":
                case "BalanceScaling":
                    curImage.Compress(srcImage, rltImage, ref imageWidth, ref imageHeight, 100, autoResize, Model::ImageCompressMode.Size);
                    break;
                case "ForceScaling":
                case "SizeForce":
                    curImage.Compress(srcImage, rltImage, ref imageWidth, ref imageHeight, 100, autoResize, Model::ImageCompressMode.SizeForce);
                    break;
                case "InteractiveTailoring":
                case "Auto":
                    curImage.Compress(srcImage, rltImage, ref imageWidth, ref imageHeight, 100, autoResize, Model::ImageCompressMode.Auto);
                    break;
                case "ExpandCanvas":
                case "Fill":
                    curImage.Compress(srcImage, rltImage, ref imageWidth, ref imageHeight, 100, autoResize, Model::ImageCompressMode.Fill);
                    break;
                default:
                    rltImage = srcImage;
                    break;
            }
        }
        #endregion
        /// <summary>
        /// The single-node form used by GetProduct returns the first permitted catalog (see
        /// GetScopeAreaNode).
        /// </summary>
        private TreeNode<CatalogTreeNode> GetRightTreeNode(TreeList<CatalogTreeNode> listData)
        {
            return GetScopeAreaNode(listData);
        }

        /// <summary>
        /// Depth-first, pre-order search for the first catalog the ProductSort right allows; a
        /// permitted node is returned without looking at its children. With A (children A1, A2)
        /// followed by B, and A2 and B permitted, the result is A2.
        /// </summary>
        private TreeNode<CatalogTreeNode> GetScopeAreaNode(TreeList<CatalogTreeNode> listData)
        {
            TreeNode<CatalogTreeNode> result = null;

            foreach (TreeNode<CatalogTreeNode> node in listData)
            {
                bool isAreascope = this._permit.ProductSort(node.ID.ToString());
                if (isAreascope)
                {
                    result = node;
                }
                else if (null != node.Childs && 0 != node.Childs.Count)
                {
                    result = GetScopeAreaNode(node.Childs);
                }
                if (null != result)
                {
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// The tree-filter form used by callers that need the pruned tree and the exclusion filter;
        /// the subCatalog flag stays local here.
        /// </summary>
        private TreeList<CatalogTreeNode> GetRightTreeNode(TreeList<CatalogTreeNode> listData, ref ORM::WhereList where)
        {
            bool subCatalog = false;
            return GetRightTreeNode(listData, ref where, ref subCatalog);
        }
        private TreeList<CatalogTreeNode> GetRightTreeNode(TreeList<CatalogTreeNode> listData, ref ORM::WhereList where, ref bool subCatalog)
        {
            // Builds the pruned tree. A permitted catalog is kept as is, with all its children. A
            // non-permitted one with any permitted descendant is copied with only its pruned
            // children. Any other catalog is left out, and its ID is added to where as
            // CatalogId<>'id'. Shoes (3, not permitted) with Boots (7, permitted) and Sandals (8,
            // not) gives a copy of Shoes holding Boots, plus CatalogId<>'8'.
            TreeList<CatalogTreeNode> result = new TreeList<CatalogTreeNode>();
            TreeNode<CatalogTreeNode> temp = null;
            bool allowed = false;
            foreach (TreeNode<CatalogTreeNode> item in listData)
            {
                // subCatalog is cleared at each top-level catalog and OR-ed with every permission
                // seen in this list, so it tells the caller whether anything at or below this
                // level was allowed.
                if (item.Depth == 0)
                {
                    subCatalog = false;
                }
                allowed = this._permit.ProductSort(item.ID.ToString());

                subCatalog |= allowed;
                if (allowed)
                {
                    result.Add(item);
                }
                else if (null != item.Childs && 0 != item.Childs.Count)
                {
                    bool childCatalog = false;
                    TreeList<CatalogTreeNode> childs = GetRightTreeNode(item.Childs, ref where, ref childCatalog);
                    subCatalog |= childCatalog;
                    if (childCatalog)
                    {
                        // A copy is made instead of changing item.Childs, so the node that came
                        // from GetTree keeps its full child list.
                        temp = new TreeNode<CatalogTreeNode>();
                        temp.ID = item.ID;
                        temp.Depth = item.Depth;
                        temp.IsFoot = item.IsFoot;
                        temp.IsHead = item.IsHead;
                        temp.Sort = item.Sort;
                        temp.Value = item.Value;
                        temp.ParentID = item.ParentID;
                        temp.Childs = childs;
                        result.Add(temp);
                    }
                    else
                    {
                        where = null == where ? ORM::WhereList.Begin(ORM::Expression.WhereDefine(string.Format("CatalogId<>'{0}'", item.ID))) : where.And(ORM::Expression.WhereDefine(string.Format("CatalogId<>'{0}'", item.ID)));
                    }
                }
                else
                {
                    where = null == where ? ORM::WhereList.Begin(ORM::Expression.WhereDefine(string.Format("CatalogId<>'{0}'", item.ID))) : where.And(ORM::Expression.WhereDefine(string.Format("CatalogId<>'{0}'", item.ID)));
                }
            }
            return result;
        }
        #endregion

        #region Engine实现

        #region ILang
        /// <summary>
        /// 语言标识符
        /// </summary>
        public string Name
        {
            get
            {
                // The component's display name is its localized ComName entry; it also prefixes
                // the no-rights page.
                return GetNodeName(ComName);
            }
        }
        /// <summary>
        /// 设置语言
        /// </summary>
        /// <param name="lang"></param>
        public void SetCulture(string lang)
        {
            // The selection happens in the LanguageSelector constructor; the instance itself is
            // not kept.
            new LanguageSelector(lang);
        }
        /// <summary>
        /// 获取指定语言
        /// </summary>
        /// <param name="nodeKey">节点键</param>
        /// <returns>指定节点值</returns>
        public string GetNodeName(string nodeKey)
        {
            Engine.LangNode result = null;
            try
            {
                // An unknown key, or an empty node list, gives an empty string; the failure
                // handlers in Create and Modify rely on that to fall back to the raw text. Any
                // exception while reading the language data is replaced by one that names the key.
                LanguageSelector language = new LanguageSelector();
                result = 0 == language.GetNodeList().Count ? null : language.GetNodeList().Find(x => x.Key == nodeKey);
                return null == result ? string.Empty : result.Name;

            }
            catch
            {
                throw new Exception(string.Format("系统语言配置文件损坏或丢失.键值:{0}.", nodeKey));
            }
        }
        /// <summary>
        /// 取语言节点集
        /// </summary>
        /// <returns>语言节点集</returns>
        public Engine.LangList GetNodeList()
        {
            LanguageSelector language = new LanguageSelector();
            return language.GetNodeList();
        }
        #endregion
        #region IPlugin
        /// <summary>
        /// 系统升级
        /// </summary>
        /// <param name="version">版本号</param>
        public void Update(string version)
        {
            // Each version string runs one upgrade step in its own transaction. 1.0_GA upgrades
            // the Product table from 1.0.0_RC1 and sets IsAudit on rows with ID above 0. 1.0.0_RC1
            // upgrades from 1.0.0_GC and sets IsDenyReview the same way. Other versions do
            // nothing.
            switch (version)
            {
                case "1.0_GA":
                    try
                    {
                        Core.IORMSession orm = new Core.ORMSessionManager();
                        orm.BeginTransaction();
                        orm.UpdateTable<Model::Product>("1.0.0_RC1", "1.0_GA");
                        orm.UpdateBy<Model::Product>(new ORM::SetNode("IsAudit"), ORM::Expression.WhereGt("ID", 0));
                        orm.CommitTransaction(Model::DBSource.Default);
                    }
                    catch (Exception ex)
                    {
                        // A failed step is logged at Critical level with the localized component
                        // name, the version and the error, then rethrown with the same text.
                        string msg = string.Format("{0}插件升级失败.当前版本:{1}.错误信息:{2}.", GetNodeName(ComName), version, ex.Message);
                        Any.IO.ILog log = new Any.IO.LogManager();
                        log.Append(msg,Model.LogLevel.Critical);
                        throw new Exception(msg);
                    }
                    break;
                case "1.0.0_RC1":
                    try
                    {
                        Core.IORMSession orm = new Core.ORMSessionManager();
                        orm.BeginTransaction();
                        orm.UpdateTable<Model::Product>("1.0.0_GC", "1.0.0_RC1");
                        orm.UpdateBy<Model::Product>(new ORM::SetNode("IsDenyReview"), ORM::Expression.WhereGt("ID", 0));
                        orm.CommitTransaction(Model::DBSource.Default);
                    }
                    catch (Exception ex)
                    {
                        // Same logging and rethrow as in the 1.0_GA step.
                        string msg = string.Format("{0}插件升级失败.当前版本:{1}.错误信息:{2}.", GetNodeName(ComName), version, ex.Message);
                        Any.IO.ILog log = new Any.IO.LogManager();
                        log.Append(msg, Model.LogLevel.Critical);
                        throw new Exception(msg);
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 安装
        /// </summary>
        public void Install()
        {
            // One transaction creates the Product, ProductDetail and ProductCount tables from
            // their models and registers the component in CatalogPlugins under its key and
            // localized name.
            Core.IORMSession orm = new Core.ORMSessionManager();
            orm.BeginTransaction();
            orm.ExecuteSql(new Model::Product().ToCreateString());
            orm.ExecuteSql(new Model::ProductDetail().ToCreateString());
            orm.ExecuteSql(new Model::ProductCount().ToCreateString());
            orm.Save<Model::CatalogPlugins>(new Model::CatalogPlugins(0, ComName, GetNodeName(ComName), string.Empty));
            orm.CommitTransaction(Model::DBSource.Default);
        }
        /// <summary>
        /// 卸载
        /// </summary>
        public void Uninstall()
        {
        }
        #endregion
        #region IRights
        /// <summary>
        /// 注册权限
        /// </summary>
        /// <returns>权限节点</returns>
        public Engine.RightsList RegRights()
        {
            Engine.RightsList result = new Engine.RightsList();
            // Named as the permit's methods (IProductPermit), which the permission check asks by name.
            result.Add(new Engine.Rights(ComName, "Browse", "BrowseDescription"));
            result.Add(new Engine.Rights(ComName, "Create", "CreateDescription"));
            // The Audit right's description key is CopyDescription, the same key Audit uses for
            // its failure message.
            result.Add(new Engine.Rights(ComName, "Audit", "CopyDescription"));
            result.Add(new Engine.Rights(ComName, "Modify", "ModifyDescription"));
            result.Add(new Engine.Rights(ComName, "Delete", "DeleteDescription"));
            // ProductSize is a numeric right, registered with the value 999999, that Create and
            // Modify check against the encoded content length.
            result.Add(new Engine.RightsNumber(ComName, "ProductSize", "PageSizeDescription", 999999, true));
            List<string> allow = new List<string>();
            // ProductSort is a range right starting with an empty allow list. GetScopeAreaNode and
            // GetRightTreeNode check each catalog ID against it to build each user's visible tree.
            result.Add(new Engine.RightsRange(ComName, "ProductSort", "SortRangeDescription", allow));
            return result;
        }
        #endregion
        #region IWebStageTopbar
        /// <summary>
        /// 顶置导航条
        /// </summary>
        /// <returns>ChannelList</returns>
        public Model.ChannelList RegTopbarChannel()
        {
            // No top-bar entries are registered; the stage gets null.
            return null;
        }

        #endregion
        #region IWebStageToolbar
        /// <summary>
        /// 注册扩展导航条
        /// </summary>
        /// <returns>ChannelList</returns>
        public Model.ChannelList RegToolbarChannel()
        {
            // The first three entries pass their names as given, and the rest pass names already
            // localized through GetNodeName. The advanced-settings entry points at this
            // component's Default.aspx with action Owner.Set.
            Model.ChannelList result = new Model.ChannelList();
            result.Add(new Model.ChannelNode("Plugin_Product", "ToolbarHelp.aspx", null));
            result.Add(new Model.ChannelNode("DivNameAdvanceSet", string.Format("{0}/Default.aspx?action=Owner.Set", ComName), null));
            result.Add(new Model.ChannelNode("DivNameExportProduct", "Export.aspx", null));
            result.Add(new Model.ChannelNode(GetNodeName("DivNameImportProduct"), "Import.aspx", null));
            result.Add(new Model.ChannelNode(GetNodeName("DivNameAddToSet"), "AddToSetList.aspx", null));
            result.Add(new Model.ChannelNode(GetNodeName("Cooperation"), "Cooperation.aspx", null));
            result.Add(new Model.ChannelNode(GetNodeName("ToolbarRecycle"), "Recycle.aspx", null));
            return result;
        }
        #endregion
        #endregion
    }
}
