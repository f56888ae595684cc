/*
 * Serves the back-office screen that manages the site's HTML pages. It builds the grid page
 * script, returns one page of rows as JSON, renders the HTML of each modal dialog, and carries out
 * the posted create, modify, copy, delete and style actions. Most public actions first ask the
 * permission proxy _SitePermit, then return a WinResult or AjaxResult as shortened JSON: status 1
 * on success, 0 when validation or the write fails or the target page file is missing, and 2 when
 * permission is denied. The catalog tree comes from the Com_CatalogEditor plugin through GetTree.
 * Paths are normalized by GetFormatPath or GetTrimPath and resolved to catalog ids by
 * GetIDByCatPath. The dialogs read values out of the page file and out of Style/Default.css
 * through TextManager, GetPosPath and GetPosProPath.
 */
using System;
using System.Text;
using System.Data;
using System.Collections.Generic;
using Any;
using Any.Arithmetic.Tree;
using Any.Com;
using Com_User;
using Any.Engine;
using Any.Helper;
using Any.IO;
using Any.Model;
using Any.Core;

namespace Com_Site
{
    #region 站点管理
    /// <summary>
    /// The interface members are in the Plugin, Lang, Rights and Nav regions at the end of the
    /// class. Everything before them is the page-management surface that the grid and its dialogs
    /// call. All user-facing text goes through GetNodeName, which returns an empty string for an
    /// unknown key, so a missing language entry shows up as a blank label instead of an error.
    /// </summary>
    public class SiteManager : IWebStageToolbar, IWebStageTopbar, ILang, IPlugin, IRights
    {
        #region Share

        #region Field
        /// <summary>
        /// -1 means no total has been recorded yet. GetPageHtml fills it from the file count only
        /// while it is still -1, and GetDataPaging passes it by ref to GetPaging, which can
        /// overwrite it. The field is static, so every instance and every request in the process
        /// shares one value, and the total a caller sees can be the one another request left
        /// behind.
        /// </summary>
        private static int _PageTotalCount = -1;
        /// <summary>
        /// Used in three ways: as the default catalog path, as the language key for the synthetic
        /// root node in GetTreeToJson, and as the prefix that GetFormatPath and GetTrimPath strip.
        /// With "/" the stripped prefix is "//" and its length plus one is 2, so only paths longer
        /// than two characters that start with "//" are shortened.
        /// </summary>
        private static string _RootPath = "/";

        /// <summary>
        /// Serves three roles: it is the folder segment under Plugins/Component for this module's
        /// css and js, the language key for the module title in Name and the dialogs, and the group
        /// name under which RegRights registers the five permissions.
        /// </summary>
        private static string _ResRrefix = "p_";
        /// <summary>
        /// Built per instance by the field initializer as a dynamic proxy around SitePermit, with
        /// the permission processor from Any.Core.AOPProcessor attached. Its Browse, Create, Modify
        /// and Delete results are the gates the public methods test before any file or database
        /// work.
        /// </summary>
        private ISitePermit _SitePermit = AopManager.CreateDynaProxy<ISitePermit>(new SitePermit(), new Any.Core.AOPProcessor.PermissionProcessor());
        #endregion

        #region Construct SiteManager
        /// <summary>
        /// Has no body. The only per-instance state is the _SitePermit proxy created by its field
        /// initializer, so a new SiteManager is ready for any call straight away.
        /// </summary>
        public SiteManager()
        {

        }
        #endregion

        #region Site Manager
        /// <summary>
        /// 获取站点管理界面HTML
        /// </summary>
        /// <param name="catalogPath">目录路径</param>
        /// <returns></returns>
        public string GetPageHtml(string catalogPath)
        {

            // Browse permission gates the whole page. On denial the method returns a jQuery
            // statement instead of page HTML, so the caller must be ready to evaluate either form.
            bool isSite = _SitePermit.Browse();
            if (!isSite)
            {
                // The no-permission script is put inside a single-quoted JavaScript literal, so
                // each ' is escaped to \' first. For example, $('#x') becomes $(\'#x\'), which
                // keeps the .html('...') call well formed.
                return "$('#pannelRight').html('" + GetNoPermitErr().Replace("'", "\\'") + "');";
            }

            string imageRelativeUrl = IOHelper.GetRelativeRootPath("Web/Images/");
            // With _ResRrefix "p_" this resolves Plugins/Component/p_/ against the site root.
            // site.css, site.js and the Site_Control script below are all addressed from it.
            string resRootPath = IOHelper.GetRelativeRootPath(string.Format("Plugins/Component/{0}/", _ResRrefix));

            //1.初始化数据
            StringBuilder strStyle = new StringBuilder();
            // strScriptExt receives the extra script tag built further down. strScriptBad is never
            // appended to and is passed on empty to GetHtmlForWebGridInit.
            StringBuilder strScriptExt = new StringBuilder();
            StringBuilder strScriptBad = new StringBuilder();

            //--参数合法性检验
            catalogPath = string.IsNullOrEmpty(catalogPath) ? _RootPath : catalogPath;
            // A null or empty path first becomes "/". GetFormatPath leaves "/" unchanged because
            // it is not longer than two characters, so GetIDByCatPath gets "/". That path splits
            // into two empty segments and resolves to 0 unless some node name decodes to an empty
            // string.
            catalogPath = GetFormatPath(catalogPath);

            //--取得所有节点
            TreeList<CatalogTreeNode> catTree = GetTree();
            // The resolved id is written into any_site_pid below. 0 stands for the root node that
            // GetTreeToJson adds with ID 0.
            int pid = (int)GetIDByCatPath(catTree, catalogPath, 0);

            //--取得文件数据
            DataSet theCat = this.GetFiles(catalogPath);
            // Only the first call in the process records the file count as the grid total. Later
            // calls keep whatever value is stored, including one written by GetDataPaging's paging
            // query.
            _PageTotalCount = (-1 == _PageTotalCount) ? theCat.Tables[0].Rows.Count : _PageTotalCount;

            //--网格设置
            strStyle.Append(@"<script type=""text/javascript"">");
            // Grid options are emitted as global JavaScript variables that the client-side grid
            // reads when it starts. These three flags are all written as 1.
            strStyle.Append(string.Format("var any_grid_check = {0};", 1));
            strStyle.Append(string.Format("var any_grid_sort = {0};", 1));
            strStyle.Append(string.Format("var any_grid_page = {0};", 1));
            strStyle.Append("</script>");
            strStyle.Append(@"<style type=""text/css"">.any-grid-html{white-space:nowrap;}</style>");
            // The stylesheet and script are loaded from the module's resource root, for example
            // Plugins/Component/p_/style/site.css.
            strStyle.Append(string.Format(@"<link href=""{0}"" rel=""stylesheet"" type=""text/css"" />", string.Format("{0}style/site.css", resRootPath)));
            strStyle.Append(string.Format(@"<script type=""text/javascript"" src=""{0}""></script>", string.Format("{0}style/site.js", resRootPath)));

            //--组装标题栏
            StringBuilder strTitle = new StringBuilder();
            strTitle.Append(string.Format(@"<div class=""any-filetitle"">"));
            strTitle.Append(string.Format(@"<div class=""any-filetitle-head""><div class=""ico""></div></div>"));
            strTitle.Append(string.Format("</div>"));
            strTitle.Append(string.Format(@"<div class=""any-filetitle-foot"">"));
            strTitle.Append(@"<div class=""any-filelink""><div class=""ico""></div></div>");
            strTitle.Append(string.Format("</div>"));

            // A second script block carries the site state: the title markup, the resolved catalog
            // id and the normalized catalog path.
            strStyle.Append(string.Format(@"<script type=""text/javascript"">"));
            strStyle.Append(string.Format("var any_site_title = '';"));
            strStyle.Append(string.Format("any_site_title = '{0}';", strTitle.ToString()));
            strStyle.Append(string.Format("var any_site_pid = {0};", pid));
            strStyle.Append(string.Format("var any_site_path = '{0}';", catalogPath));

            //--组装表格列
            string htmlColumn = "htmlText";
            // Collects the column names of the file data set, which are then filtered down to the
            // columns the grid shows.
            List<string> columnAll = ScopedSitePermit.GetColumnNames(theCat);
            // Sized for every column except id and catalog_id. The sizing holds only when the data
            // set contains each of those two columns exactly once; otherwise the loop below does
            // not fill the array as sized.
            string[] columns = new string[columnAll.Count - 2];
            int columnIndex = 0;
            foreach (string column in columnAll)
            {
                // The comparison ignores case, so "ID" or "Catalog_Id" is dropped too. The
                // remaining columns keep their data-set order.
                if ("id" != column.ToLower() && "catalog_id" != column.ToLower())
                {
                    columns[columnIndex] = column;
                    columnIndex++;
                }
            }

            // The width list is fixed at four entries and is joined as is into any_grid_widths,
            // whatever number of columns survives the filter.
            string[] widths = new string[4] { "200", "100", "100", "100" };
            string[] columnNames = new string[columns.Length];
            for (int i = 0; i < columns.Length; i++)
            {
                // Column headers are language lookups keyed by the raw column name. A column
                // without a language entry gets an empty header, not its own name.
                columnNames[i] = GetNodeName(columns[i]);
            }
            // The htmlText column is declared separately as the grid key with type "html", apart
            // from the column list. Its title is the language entry for "htmlText".
            strStyle.Append(string.Format("var any_grid_title = '{0}';", GetNodeName(htmlColumn)));
            strStyle.Append(string.Format("var any_grid_key = '{0}';", htmlColumn));
            strStyle.Append(string.Format("var any_grid_type = '{0}';", "html"));
            strStyle.Append(string.Format("var any_grid_where = '{0}';", string.Empty));
            // Columns and names are comma-joined strings in matching order, so position i in
            // any_grid_names labels position i in any_grid_columns.
            strStyle.Append(string.Format("var any_grid_columns = '{0}';", string.Join(",", columns)));
            strStyle.Append(string.Format("var any_grid_names = '{0}';", string.Join(",", columnNames)));
            strStyle.Append(string.Format("var any_grid_widths = '{0}';", string.Join(",", widths)));
            strStyle.Append(string.Format("var any_grid_ready = true;"));
            strStyle.Append("</script>");

            // The script path is the resource root plus Site_Control/style/scriptBad.min.js. It
            // goes into the extension-script slot of the page.
            strScriptExt.Append(string.Format(@"<script src=""{0}Site_Control/style/scriptBad.min.js""></script>", resRootPath, _ResRrefix.ToLower()));

            // WebStageManager assembles the final page from the module id, the localized module
            // title, the stored total and the three script or style blocks.
            Any.Com.IWebStage webStage = new Com_WebStage.WebStageManager();

            return webStage.GetHtmlForWebGridInit(
                "Com_Site",
                GetNodeName(_ResRrefix),
                false,
                _PageTotalCount,
                string.Empty,
                strStyle.ToString(),
                strScriptExt.ToString(),
                strScriptBad.ToString()
                );

        }

        /// <summary>
        /// 分页取得数据
        /// </summary>
        /// <param name="gridMode">网格类型</param>
        /// <param name="catalogPath"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="sortKey"></param>
        /// <param name="isAsc"></param>
        /// <param name="where"></param>
        /// <param name="pathTreeKey">前端转发密钥</param>
        /// <returns></returns>
        public string GetDataPaging(int gridMode, string catalogPath, int pageIndex, int pageSize, string sortKey, bool isAsc, string where, string pathTreeKey)
        {
            //获取目录树
            TreeList<CatalogTreeNode> treeList = GetTree();
            // GetFormatPath calls Replace on the argument, so catalogPath must not be null here.
            // GetPageHtml defaults it to "/", but this method does not.
            catalogPath = GetFormatPath(catalogPath);
            int pid = (int)GetIDByCatPath(treeList, catalogPath, 0);

            //获取Json树&树密钥
            string treeJson = StringHelper.GetShort(ConvertHelper.GetJsonFromObject<List<TreeNode>>(GetTreeToJson(treeList)));
            // The tree key is the ten characters from index 6 of the MD5 string, in upper case.
            // For example, if the hash string were "0123456789abcdef…", the key would be
            // "6789ABCDEF". The hash string must have at least 16 characters for Substring(6, 10).
            string treeKey = SecurityHelper.GetMD5(treeJson).Substring(6, 10).ToUpper();

            // The node's Url selects which rows are shown. When the id is not in the tree, as with
            // root id 0, the URL is empty and only the empty-path rule below can let rows through.
            TreeNode<CatalogTreeNode> theNode = treeList.GetNode(pid);
            string theCatUrl = (null == theNode) ? string.Empty : theNode.Value.Url;

            ScopedSitePermit theSite = new ScopedSitePermit();
            DataSet Cat = null;
            // A page size of 0 skips the query entirely. Cat then stays null, no rows are emitted,
            // and the shared total is left unchanged.
            if (0 != pageSize)
            {
                // The paging query gets an empty path rather than catalogPath, together with the
                // page, sort and filter settings. It updates the shared static total through ref,
                // and that total is what the grid receives.
                Cat = theSite.GetPaging(string.Empty, pageIndex, pageSize, sortKey, isAsc, where, ref _PageTotalCount);
            }

            //重新写json数据
            List<string> _ValueAll = new List<string>();
            List<string> _Value = new List<string>();
            List<string> _ValueExt = new List<string>();
            List<List<string>> _ValueList = new List<List<string>>();
            TimeSpan dvalue = new TimeSpan();
            DateTime dt = System.DateTime.Now;

            // Keeps only the file part of the catalog URL. For example, "about.html?x=1|blue"
            // splits on '|' to "about.html?x=1" and then on '?' to "about.html". An empty URL
            // yields one empty element, so index 0 always exists.
            string[] onFloderKeys = theCatUrl.Split('|')[0].Split('?');

            if (null != Cat)
            {
                foreach (DataRow row in Cat.Tables[0].Rows)
                {
                    // A row is kept when the path is empty, when the path is "_BOTTOMER" in any
                    // casing, or when the catalog has a URL and the row name equals its file part
                    // ignoring case. GetFormatPath already removes an exact "_BOTTOMER", so the
                    // second test only catches other casings such as "_bottomer". For example, a
                    // catalog with URL "about.html|blue" keeps only the row named "About.html".
                    if (string.IsNullOrEmpty(catalogPath) || ("_BOTTOMER" == catalogPath.ToUpper()) || (!string.IsNullOrEmpty(theCatUrl) && ((row["name"].ToString().ToLower()) == (onFloderKeys[0].ToLower()))))
                    {
                        _ValueAll.Add(row["name"].ToString());
                        _Value.Add(row["name"].ToString());
                        _ValueExt.Add(IOHelper.GetFileExtName(row["name"].ToString()));
                        List<string> row_add = new List<string>();
                        row_add.Add(row["ftype"].ToString());
                        row_add.Add(row["htmlText"].ToString());
                        // DateTime.Parse reads the updatetime text with the current culture. A row
                        // whose value cannot be parsed throws and ends the whole request.
                        dt = DateTime.Parse(row["updatetime"].ToString());
                        dvalue = System.DateTime.Now - dt;
                        // Recent rows show the time and older ones the date. A row updated 30
                        // hours ago has TotalDays 1.25, which is greater than 1, so it shows as
                        // "M-d", for example "3-7". A row updated 5 hours ago shows as "H:mm", for
                        // example "9:05".
                        row_add.Add(dt.ToString(1 < dvalue.TotalDays ? "M-d" : "H:mm"));

                        _ValueList.Add(row_add);
                    }
                }
            }

            IWebGrid gridMange = new WebGridManager();
            FileResult<FilePath> fileResult = null;
            // With no client key, the full tree JSON and its key are always sent, which is how a
            // client first receives the tree.
            if (string.IsNullOrEmpty(pathTreeKey))
            {
                fileResult = gridMange.GetWebGridPageHtml<FilePath, FileResult<FilePath>>(1 == gridMode, _Value, _ValueAll, _ValueExt,
                    _ValueList, _PageTotalCount, pageIndex, pageSize, new FilePath(catalogPath, treeJson, treeKey.ToUpper()));
            }
            else
            {
                // The client's key is compared in upper case with the current key. When they
                // match, the client's tree is still current and only the path is sent. Any change
                // in the tree changes the MD5, so the full tree and the new key are sent again.
                fileResult = gridMange.GetWebGridPageHtml<FilePath, FileResult<FilePath>>(1 == gridMode, _Value, _ValueAll, _ValueExt,
                    _ValueList, _PageTotalCount, pageIndex, pageSize,
                    (pathTreeKey.ToUpper() == treeKey) ? new FilePath(catalogPath) : new FilePath(catalogPath, treeJson, treeKey.ToUpper()));
            }

            // The grid result, holding the page HTML data and the path or tree payload, goes back
            // as shortened JSON.
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<FileResult<FilePath>>(fileResult));
        }

        /// <summary>
        /// 取得目录下所有文件
        /// </summary>
        /// <param name="path">初始路径</param>
        /// <returns></returns>
        public DataSet GetFiles(string path)
        {
            // A fresh ScopedSitePermit is created per call. This GetPaging overload takes the path
            // plus three further arguments and returns the whole listing without page limits.
            // GetPageHtml uses its first table for the initial count.
            ScopedSitePermit theSite = new ScopedSitePermit();
            return theSite.GetPaging(path, null, true, null);
        }

        /// <summary>
        /// 选择控件JS
        /// </summary>
        /// <param name="param">参数，可形成变化</param>
        /// <returns></returns>
        public string GetPageChooseDialog(string param)
        {
            // Needs only Browse permission, the same gate as the grid page. Denial returns status
            // 2 with the no-permission script as the dialog body.
            bool isSite = _SitePermit.Browse();
            WinResult res = null;
            if (isSite)
            {
                // An empty path lists files from the root. Only the first table of the result is
                // read.
                DataSet Cat = this.GetFiles(string.Empty);
                StringBuilder html = new StringBuilder();
                foreach (DataRow row in Cat.Tables[0].Rows)
                {
                    // The test is a substring match on the lower-cased name, so "index.html"
                    // passes, and so does any name containing ".html" elsewhere. Null and empty
                    // names are skipped before the lookup.
                    if (null != row["name"] && !string.IsNullOrEmpty(row["name"].ToString()) && -1 != row["name"].ToString().ToLower().IndexOf(".html"))
                    {
                        // Each page becomes an option whose value and text are the raw file name,
                        // ready for a select element on the client.
                        html.Append(string.Format(@"<option value=""{0}"">", row["name"].ToString()));
                        html.Append(row["name"].ToString());
                        html.Append("</option>");
                    }
                }
                res = new WinResult(1, string.Empty, GetNodeName(_ResRrefix), html.ToString());
            }
            else
            {
                res = new WinResult(2, string.Empty, GetNodeName(_ResRrefix), GetNoPermitErr());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(res));
        }

        /// <summary>
        /// 取得新建窗体
        /// </summary>
        /// <returns></returns>
        public string GetCreateWin()
        {
            // Create permission gates the new-page form. The dialog is only rendered here; Create
            // performs the actual creation.
            bool isCreate = _SitePermit.Create();
            WinResult res = null;
            if (isCreate)
            {
                string collectTemp = IOHelper.GetFileText("Style/Default.css");
                StringBuilder html = new StringBuilder();
                IWebStage webStage = new WebStageManager();
                List<PannelProNode> pannelRow0 = new List<PannelProNode>();
                GlobalContext gc = new GlobalContext();
                // The title, description and keywords defaults come from the global site settings.
                // Each one is null-checked on its own, so a missing setting or a missing value
                // becomes an empty field instead of an exception.
                string siteTitle = ((null != gc.SysSetting) && (null != gc.SysSetting.PageTitle)) ? gc.SysSetting.PageTitle : string.Empty;
                string siteDescription = ((null != gc.SysSetting) && (null != gc.SysSetting.PageDescription)) ? gc.SysSetting.PageDescription : string.Empty;
                string siteKeywords = ((null != gc.SysSetting) && (null != gc.SysSetting.PageKeywords)) ? gc.SysSetting.PageKeywords : string.Empty;
                // Row one holds the page name, starting blank, and the title, prefilled from
                // settings. Field keys such as pagename and pagetitle are also the form field
                // names, and their labels are language lookups.
                pannelRow0.Add(new PannelProNode("pagename", this.GetNodeName("pagename"), ParamsType.Text, string.Empty, 50, true, string.Empty));
                pannelRow0.Add(new PannelProNode("pagetitle", this.GetNodeName("pagetitle"), ParamsType.Text, string.Empty, 150, true, siteTitle));

                List<PannelProNode> pannelRow1 = new List<PannelProNode>();
                pannelRow1.Add(new PannelProNode("pagedescription", this.GetNodeName("pagedescription"), ParamsType.Textarea, string.Empty, 200, true, siteDescription));
                pannelRow1.Add(new PannelProNode("pagekeywords", this.GetNodeName("pagekeywords"), ParamsType.Textarea, string.Empty, 200, true, siteKeywords));

                List<ModelWinPannelNode> formPanels = new List<ModelWinPannelNode>();
                formPanels.Add(new ModelWinPannelNode(this.GetNodeName("rowone"), pannelRow0));
                formPanels.Add(new ModelWinPannelNode(this.GetNodeName("rowtwo"), pannelRow1));
                // The dialog model carries the four client script hooks together with the panels.
                // GetModelWin turns it into HTML, which is placed as the body of a status-1
                // WinResult.
                Any.ModelWin modelWin = new Any.ModelWin("quit();", "submit(true);", "submit(false);", @"$('.abs_ras').css('z-index', '4');", formPanels);

                html.Append(webStage.GetModelWin(modelWin));
                res = new WinResult(1, string.Empty, this.GetNodeName("createpage"), html.ToString());
            }
            else
            {
                // This shorter WinResult overload takes only the status and the message, unlike
                // the four-argument success form.
                res = new WinResult(2, GetNoPermitErr());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(res));
        }

        /// <summary>
        /// 取得修改窗体
        /// </summary>
        /// <param name="pagePath">文件路径</param>
        /// <param name="ids"></param>
        /// <returns></returns>
        public string GetModifyWin(string pagePath, List<string> ids)
        {
            // Modify permission gates the edit dialog. Every dialog below that takes pagePath and
            // ids uses the same shape: permission check, path check, then form.
            bool isModify = _SitePermit.Modify();
            WinResult res = null;
            if (isModify)
            {
                StringBuilder html = new StringBuilder();
                // Each page lives in its own folder named after it. For example, pagePath "site"
                // and ids[0] "about" give "/site/about/about.html" before correction. ids must
                // hold at least one entry, and only the first is used.
                string path = IOHelper.GetCorrectPath(string.Format(@"/{0}/{1}/{1}.html", pagePath, ids[0]), false);

                if (!IsInnerPath(path) || !System.IO.File.Exists(IOHelper.GetAbsolutePath(path)))
                {
                    res = new WinResult(0, string.Empty, this.GetNodeName("modify"), html.ToString());
                }
                else
                {
                    string collectTemp = IOHelper.GetFileText("Style/Default.css");
                    TextManager textMgr = new TextManager();
                    string fileContent = IOHelper.GetFileText(path);

                    // The page title and the width, style, description and keyword markers are
                    // read straight from the page's own HTML with TextManager pattern lookups
                    // keyed on those markers.
                    string match = textMgr.Test(fileContent, @"<title>([^<]*)").Frist().ToString();
                    string pageWidth = textMgr.Test(fileContent, @"""div width""").Second(@"""").ToString();
                    string styleBind = textMgr.Test(fileContent, @"""style:div bind""").Second(@"""").ToString();
                    string pageDescription = textMgr.Test(fileContent, @"""meta description""").Second(@"""").ToString();
                    string pageKeywords = textMgr.Test(fileContent, @"""meta keywords""").Second(@"""").ToString();

                    IWebStage webStage = new WebStageManager();
                    List<PannelProNode> pannelRow0 = new List<PannelProNode>();
                    // Every ".html" in the id is removed for display, so "about.html" is shown as
                    // "about".
                    pannelRow0.Add(new PannelProNode("pagename", this.GetNodeName("pagename"), ParamsType.Text, string.Empty, 50, false, ids[0].Replace(".html", string.Empty)));
                    pannelRow0.Add(new PannelProNode("pagetitle", this.GetNodeName("pagetitle"), ParamsType.Text, string.Empty, 150, true, match));

                    List<PannelProNode> pannelRow1 = new List<PannelProNode>();
                    pannelRow1.Add(new PannelProNode("pagekeywords", this.GetNodeName("pagekeywords"), ParamsType.Textarea, string.Empty, 200, true, pageKeywords));
                    pannelRow1.Add(new PannelProNode("pagedescription", this.GetNodeName("pagedescription"), ParamsType.Textarea, string.Empty, 200, true, pageDescription));

                    List<PannelProNode> pannelRow2 = new List<PannelProNode>();
                    // The page's width marker and style binding are kept in hidden fields, so the
                    // form holds them without showing them.
                    pannelRow2.Add(new PannelProNode("divwidth", this.GetNodeName("divwidth"), ParamsType.Hidden, string.Empty, 200, true, pageWidth));
                    pannelRow2.Add(new PannelProNode("stylebind", this.GetNodeName("stylebind"), ParamsType.Hidden, string.Empty, 200, true, styleBind));

                    List<PannelProNode> pannelRow3 = new List<PannelProNode>();

                    //内容区宽度
                    string pageWidthDetail = GetPosProPath(collectTemp, "pageWidth", "full");
                    pageWidthDetail = pageWidthDetail.Replace("@full", string.Empty).Replace("@skin_", string.Empty);
                    pannelRow3.Add(new PannelProNode("pagewidth", this.GetNodeName("pagewidth"), ParamsType.Number, string.Empty, 200, true, pageWidthDetail));

                    //容器背景
                    string pageBgDetail = GetPosPath(collectTemp, "divContent-tag", "pageBg");
                    pageBgDetail = StyleHelper.GetProHtmlDecode("pageBg", pageBgDetail);
                    pannelRow3.Add(new PannelProNode("pagemodel", this.GetNodeName("pagemodel"), ParamsType.Color, string.Empty, 150, true, pageBgDetail));

                    //外层背景
                    string outerDetail = GetPosPath(collectTemp, "divContent-tag", "outer");
                    // Select options are [value, label] pairs. The empty value stands for the
                    // system inner setting and "sysouter" for the outer one.
                    List<string[]> inputLabel1 = new List<string[]>();
                    inputLabel1.Add(new string[2] { string.Empty, GetNodeName("sysinner") });
                    inputLabel1.Add(new string[2] { "sysouter", GetNodeName("sysouter") });
                    pannelRow3.Add(new PannelProNode("isuebg", GetNodeName("isuebg"), ParamsType.Select, string.Empty, 200, true, outerDetail, inputLabel1));

                    //内层背景
                    string innerDetail = GetPosPath(collectTemp, "divContent-tag", "style:head");
                    List<string[]> inputLabel2 = new List<string[]>();
                    inputLabel2.Add(new string[2] { string.Empty, GetNodeName("sysinner") });
                    // Each non-empty value joins a name and a CSS background position and repeat
                    // with a colon, for example "content-lefttop:left top no-repeat" for the
                    // top-left placement.
                    inputLabel2.Add(new string[2] { "content-center:top center no-repeat", GetNodeName("content-center") });
                    inputLabel2.Add(new string[2] { "content-lefttop:left top no-repeat", GetNodeName("content-lefttop") });
                    inputLabel2.Add(new string[2] { "content-righttop:right top no-repeat", GetNodeName("content-righttop") });
                    inputLabel2.Add(new string[2] { "content-leftcenter:left center no-repeat", GetNodeName("content-leftcenter") });
                    pannelRow3.Add(new PannelProNode("skinpagebg", GetNodeName("skinpagebg"), ParamsType.Select, string.Empty, 200, true, innerDetail, inputLabel2));

                    List<ModelWinPannelNode> formPanels = new List<ModelWinPannelNode>();
                    formPanels.Add(new ModelWinPannelNode(this.GetNodeName("rowone"), pannelRow0));
                    formPanels.Add(new ModelWinPannelNode(this.GetNodeName("rowtwo"), pannelRow1));
                    formPanels.Add(new ModelWinPannelNode(this.GetNodeName("rowthree"), pannelRow3));
                    // The panel title uses a Chinese language key. Panel order is rows one, two
                    // and three, then the hidden style-package panel last.
                    formPanels.Add(new ModelWinPannelNode(this.GetNodeName("样式包"), pannelRow2));
                    Any.ModelWin modelWin = new Any.ModelWin("quit();", "submit(true);", "submit(false);", @"$('.abs_ras').css('z-index', '4');", formPanels);
                    html.Append(webStage.GetModelWin(modelWin));
                }
                // ?? keeps a status-0 result from the missing-file branch. Only the found-file
                // branch reaches here with res still null and becomes status 1.
                res = res ?? new WinResult(1, string.Empty, this.GetNodeName("modify"), html.ToString());
            }
            else
            {
                res = new WinResult(2, GetNoPermitErr());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(res));
        }

        /// <summary>
        /// 取得复制窗体
        /// </summary>
        /// <param name="pagePath">文件路径</param>
        /// <param name="ids"></param>
        /// <returns></returns>
        public string GetCopyWin(string pagePath, List<string> ids)
        {
            // Copying is gated by Create permission, not by Modify, because it produces a new
            // page.
            bool isCreate = _SitePermit.Create();
            WinResult res = null;
            if (isCreate)
            {
                StringBuilder html = new StringBuilder();
                // The source page path is built the same way as in GetModifyWin, from pagePath and
                // the first id, and is checked with IsInnerPath and File.Exists before it is read.
                string path = IOHelper.GetCorrectPath(string.Format(@"/{0}/{1}/{1}.html", pagePath, ids[0]), false);

                if (!IsInnerPath(path) || !System.IO.File.Exists(IOHelper.GetAbsolutePath(path)))
                {
                    res = new WinResult(0, string.Empty, this.GetNodeName("pagecopy"), html.ToString());
                }
                else
                {
                    string collectTemp = IOHelper.GetFileText("Style/Default.css");
                    TextManager textMgr = new TextManager();
                    string fileContent = IOHelper.GetFileText(path);

                    string match = textMgr.Test(fileContent, @"<title>([^<]*)").Frist().ToString();
                    string pageWidth = textMgr.Test(fileContent, @"""div width""").Second(@"""").ToString();
                    string pageDescription = textMgr.Test(fileContent, @"""meta description""").Second(@"""").ToString();
                    string pageKeywords = textMgr.Test(fileContent, @"""meta keywords""").Second(@"""").ToString();

                    IWebStage webStage = new WebStageManager();
                    List<PannelProNode> pannelRow0 = new List<PannelProNode>();
                    pannelRow0.Add(new PannelProNode("pagename", this.GetNodeName("pagename"), ParamsType.Text, string.Empty, 50, false, ids[0].Replace(".html", string.Empty)));
                    // The pagecopy field starts blank and holds the name of the new page. The
                    // pagename field shows the source page.
                    pannelRow0.Add(new PannelProNode("pagecopy", this.GetNodeName("pagecopy"), ParamsType.Text, string.Empty, 50, true, string.Empty));
                    pannelRow0.Add(new PannelProNode("pagetitle", this.GetNodeName("pagetitle"), ParamsType.Text, string.Empty, 150, true, match));

                    List<PannelProNode> pannelRow1 = new List<PannelProNode>();
                    pannelRow1.Add(new PannelProNode("pagedescription", this.GetNodeName("pagedescription"), ParamsType.Textarea, string.Empty, 200, true, pageDescription));
                    pannelRow1.Add(new PannelProNode("pagekeywords", this.GetNodeName("pagekeywords"), ParamsType.Textarea, string.Empty, 200, true, pageKeywords));

                    List<ModelWinPannelNode> formPanels = new List<ModelWinPannelNode>();
                    formPanels.Add(new ModelWinPannelNode(this.GetNodeName("rowone"), pannelRow0));
                    formPanels.Add(new ModelWinPannelNode(this.GetNodeName("rowtwo"), pannelRow1));
                    Any.ModelWin modelWin = new Any.ModelWin("quit();", "submit(true);", "submit(false);", @"$('.abs_ras').css('z-index', '4');", formPanels);
                    html.Append(webStage.GetModelWin(modelWin));
                }
                res = res ?? new WinResult(1, string.Empty, this.GetNodeName("pagecopy"), html.ToString());
            }
            else
            {
                res = new WinResult(2, GetNoPermitErr());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(res));
        }

        /// <summary>
        /// 取得删除确认框
        /// </summary>
        /// <param name="pagePath">文件路径</param>
        /// <param name="ids"></param>
        /// <returns></returns>
        public string GetDeleteWin(string pagePath, List<string> ids)
        {
            // Delete permission gates the confirmation. The markup is built by hand and offers
            // confirm and cancel buttons that call submit(true) and submit(false).
            bool isDel = _SitePermit.Delete();
            WinResult res = null;
            if (isDel)
            {
                StringBuilder html = new StringBuilder(@"<div class=""any-window any-plugins"">");
                html.Append(string.Format(@"<div class=""any-win-content any-win-ico-question""><span><b>{0}</b></span>", this.GetNodeName("deletepage")));
                html.Append("</div>");
                html.Append(@"<div class=""any-win-button"">");
                html.Append("&nbsp;");
                html.Append(string.Format(@"<button onclick=""submit(true);"" style=""cursor:pointer;""><span>{0}</span></button>", this.GetNodeName("confirm")));
                html.Append(string.Format(@"<button onclick=""submit(false);"" style=""cursor:pointer;""><span>{0}</span></button>", this.GetNodeName("cancel")));
                html.Append("</div>");
                html.Append(@"</div>");
                res = new WinResult(1, string.Empty, this.GetNodeName("deletepage"), html.ToString());
            }
            else
            {
                res = new WinResult(2, GetNoPermitErr());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(res));
        }

        /// <summary>
        /// 取得页头背景样式修改框
        /// </summary>
        /// <param name="pagePath"></param>
        /// <param name="ids"></param>
        /// <returns></returns>
        public string GetMaxHeadBgModifyWin(string pagePath, List<string> ids)
        {
            // Modify permission gates the header-background dialog. Its title and colour label use
            // the literal "setMaxHeadBg" instead of a language entry.
            bool isModify = _SitePermit.Modify();
            WinResult res = null;
            if (isModify)
            {
                StringBuilder html = new StringBuilder();
                string path = IOHelper.GetCorrectPath(string.Format(@"/{0}/{1}/{1}.html", pagePath, ids[0]), false);

                if (!IsInnerPath(path) || !System.IO.File.Exists(IOHelper.GetAbsolutePath(path)))
                {
                    res = new WinResult(0, string.Empty, "setMaxHeadBg", html.ToString());
                }
                else
                {
                    IWebStage webStage = new WebStageManager();
                    TextManager textMgr = new TextManager();
                    string collectTemp = IOHelper.GetFileText("Style/Default.css");
                    string fileContent = IOHelper.GetFileText(path);

                    // The page names its header skin through the "style:head bind" marker. Without
                    // one the default skin "@divhead-skin-default" is used, so the Default.css
                    // lookups below always get a node name.
                    string skinName = textMgr.Test(fileContent, @"""style:head bind""").Second(@"""").ToString();
                    skinName = string.IsNullOrEmpty(skinName) ? "@divhead-skin-default" : skinName;

                    // The colour, outer and inner values all come from Default.css under the
                    // chosen skin node, not from the page file.
                    string collectShowDetail = GetPosPath(collectTemp, skinName, "pageBg");
                    collectShowDetail = StyleHelper.GetProHtmlDecode("pageBg", collectShowDetail);

                    string outerDetail = GetPosPath(collectTemp, skinName, "outer");
                    List<string[]> inputLabel1 = new List<string[]>();
                    inputLabel1.Add(new string[2] { string.Empty, GetNodeName("sysinner") });
                    inputLabel1.Add(new string[2] { "sysouter", GetNodeName("sysouter") });

                    string innerDetail = GetPosPath(collectTemp, skinName, "style:head");
                    List<string[]> inputLabel2 = new List<string[]>();
                    inputLabel2.Add(new string[2] { string.Empty, GetNodeName("sysinner") });
                    inputLabel2.Add(new string[2] { "content-center:top center no-repeat", GetNodeName("content-center") });
                    inputLabel2.Add(new string[2] { "content-lefttop:left top no-repeat", GetNodeName("content-lefttop") });
                    inputLabel2.Add(new string[2] { "content-righttop:right top no-repeat", GetNodeName("content-righttop") });
                    inputLabel2.Add(new string[2] { "content-leftcenter:left center no-repeat", GetNodeName("content-leftcenter") });

                    List<PannelProNode> pannelRow0 = new List<PannelProNode>();
                    pannelRow0.Add(new PannelProNode("pagename", this.GetNodeName("pagename"), ParamsType.Text, string.Empty, 50, false, ids[0].Replace(".html", string.Empty)));
                    // The skin field shows the current skin both as its value and inside the
                    // bracketed default hint, for example 默认[@divhead-skin-default].
                    pannelRow0.Add(new PannelProNode("pagesetstyle", "文件选择", ParamsType.Text, string.Format(@"默认[{0}]", skinName), 50, true, skinName));
                    pannelRow0.Add(new PannelProNode("pagemodel", "setMaxHeadBg", ParamsType.Color, string.Empty, 150, true, collectShowDetail));
                    pannelRow0.Add(new PannelProNode("isuebg", this.GetNodeName("isuebg"), ParamsType.Select, string.Empty, 200, true, outerDetail, inputLabel1));
                    pannelRow0.Add(new PannelProNode("skinpagebg", this.GetNodeName("skinpagebg"), ParamsType.Select, string.Empty, 200, true, innerDetail, inputLabel2));

                    List<ModelWinPannelNode> formPanels = new List<ModelWinPannelNode>();
                    formPanels.Add(new ModelWinPannelNode(this.GetNodeName("rowone"), pannelRow0));
                    Any.ModelWin modelWin = new Any.ModelWin("quit();", "submit(true);", "submit(false);", "$('.abs_ras').css('z-index', '4');", formPanels);
                    html.Append(webStage.GetModelWin(modelWin));
                }
                // A missing page keeps status 0; a found page gets status 1 with the rendered
                // form.
                res = res ?? new WinResult(1, string.Empty, "setMaxHeadBg", html.ToString());
            }
            else
            {
                res = new WinResult(2, GetNoPermitErr());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(res));
        }

        /// <summary>
        /// 取得页脚背景样式修改框
        /// </summary>
        /// <param name="pagePath"></param>
        /// <param name="ids"></param>
        /// <returns></returns>
        public string GetMaxFootBgModifyWin(string pagePath, List<string> ids)
        {
            // Modify permission gates the footer-background dialog, which follows the same steps
            // as the header dialog but reads the "style:foot bind" marker.
            bool isModify = _SitePermit.Modify();
            WinResult res = null;
            if (isModify)
            {
                StringBuilder html = new StringBuilder();
                string path = IOHelper.GetCorrectPath(string.Format(@"/{0}/{1}/{1}.html", pagePath, ids[0]), false);

                if (!IsInnerPath(path) || !System.IO.File.Exists(IOHelper.GetAbsolutePath(path)))
                {
                    res = new WinResult(0, string.Empty, "setMaxFootBg", html.ToString());
                }
                else
                {
                    string collectTemp = IOHelper.GetFileText("Style/Default.css");
                    TextManager textMgr = new TextManager();
                    string fileContent = IOHelper.GetFileText(path);

                    string match = textMgr.Test(fileContent, @"<title>([^<]*)").Frist().ToString();
                    string pageWidth = textMgr.Test(fileContent, @"""div width""").Second(@"""").ToString();
                    string pageDescription = textMgr.Test(fileContent, @"""meta description""").Second(@"""").ToString();
                    string pageKeywords = textMgr.Test(fileContent, @"""meta keywords""").Second(@"""").ToString();
                    string styleBind = textMgr.Test(fileContent, @"""style:foot bind""").Second(@"""").ToString();
                    // Without a footer binding in the page, the default skin
                    // "@divfoot-skin-default" is used for every Default.css lookup below.
                    styleBind = string.IsNullOrEmpty(styleBind) ? "@divfoot-skin-default" : styleBind;

                    IWebStage webStage = new WebStageManager();
                    List<PannelProNode> pannelRow0 = new List<PannelProNode>();
                    pannelRow0.Add(new PannelProNode("pagename", this.GetNodeName("pagename"), ParamsType.Text, string.Empty, 50, false, ids[0].Replace(".html", string.Empty)));
                    pannelRow0.Add(new PannelProNode("pagesetstyle", "文件选择", ParamsType.Text, string.Format(@"默认[{0}]", styleBind), 50, true, styleBind));

                    string collectShowDetail = GetPosPath(collectTemp, styleBind, "pageBg");
                    collectShowDetail = StyleHelper.GetProHtmlDecode("pageBg", collectShowDetail);
                    pannelRow0.Add(new PannelProNode("pagemodel", "setMaxFootBg", ParamsType.Color, string.Empty, 150, true, collectShowDetail));

                    //外层背景
                    string outerDetail = GetPosPath(collectTemp, styleBind, "outer");
                    List<string[]> inputLabel1 = new List<string[]>();
                    inputLabel1.Add(new string[2] { string.Empty, GetNodeName("sysinner") });
                    inputLabel1.Add(new string[2] { "sysouter", GetNodeName("sysouter") });
                    pannelRow0.Add(new PannelProNode("isuebg", this.GetNodeName("isuebg"), ParamsType.Select, string.Empty, 200, true, outerDetail, inputLabel1));

                    //内层背景
                    string innerDetail = GetPosPath(collectTemp, styleBind, "style:head");
                    List<string[]> inputLabel2 = new List<string[]>();
                    inputLabel2.Add(new string[2] { string.Empty, GetNodeName("sysinner") });
                    inputLabel2.Add(new string[2] { "content-center:top center no-repeat", GetNodeName("content-center") });
                    inputLabel2.Add(new string[2] { "content-lefttop:left top no-repeat", GetNodeName("content-lefttop") });
                    inputLabel2.Add(new string[2] { "content-righttop:right top no-repeat", GetNodeName("content-righttop") });
                    inputLabel2.Add(new string[2] { "content-leftcenter:left center no-repeat", GetNodeName("content-leftcenter") });
                    pannelRow0.Add(new PannelProNode("skinpagebg", this.GetNodeName("skinpagebg"), ParamsType.Select, string.Empty, 200, true, innerDetail, inputLabel2));

                    List<ModelWinPannelNode> formPanels = new List<ModelWinPannelNode>();
                    formPanels.Add(new ModelWinPannelNode(this.GetNodeName("rowone"), pannelRow0));
                    Any.ModelWin modelWin = new Any.ModelWin("quit();", "submit(true);", "submit(false);", @"$('.abs_ras').css('z-index', '4');", formPanels);
                    html.Append(webStage.GetModelWin(modelWin));
                }
                res = res ?? new WinResult(1, string.Empty, "setMaxFootBg", html.ToString());
            }
            else
            {
                res = new WinResult(2, GetNoPermitErr());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(res));
        }

        /// <summary>
        /// 取得关联模型窗体
        /// </summary>
        /// <param name="pagePath">文件路径</param>
        /// <param name="ids"></param>
        /// <returns></returns>
        public string GetBindModifyWin(string pagePath, List<string> ids)
        {
            // Modify permission gates the dialog that binds a page to a model and lists which
            // catalog entries point at the page.
            bool isModify = _SitePermit.Modify();
            WinResult res = null;
            if (isModify)
            {
                StringBuilder html = new StringBuilder();
                string path = IOHelper.GetCorrectPath(string.Format(@"/{0}/{1}/{1}.html", pagePath, ids[0]), false);

                if (!IsInnerPath(path) || !System.IO.File.Exists(IOHelper.GetAbsolutePath(path)))
                {
                    res = new WinResult(0, string.Empty, "setBindModify", html.ToString());
                }
                else
                {
                    TextManager textMgr = new TextManager();
                    string fileContent = IOHelper.GetFileText(path);
                    string pageBind = string.Empty;
                    string catalogName = string.Empty;

                    // The catalog editor plugin returns the catalog list. The as cast gives null
                    // for any other type, so the loop below expects a List<CatalogSite>.
                    Any.Engine.PluginManager pluginManager = new Any.Engine.PluginManager("Com_CatalogEditor");
                    Object catalogResult = pluginManager.ExcuteMethod("GetCatalogList", null);
                    List<CatalogSite> catalogSites = catalogResult as List<CatalogSite>;
                    foreach (CatalogSite catalogSite in catalogSites)
                    {
                        // The match is a case-insensitive substring test on the URL. For ids[0]
                        // "about", the URLs "about.html|blue" and "x/myabout.html" both match.
                        if (-1 != catalogSite.Url.ToLower().IndexOf(ids[0].ToLower() + ".html"))
                        {
                            // Matching catalog names are URL-decoded and joined with a full-width
                            // comma "，". Two matches named A and B read "A，B".
                            catalogName += string.IsNullOrEmpty(catalogName) ? UrlHelper.GetUrlDecode(catalogSite.Name) : string.Format("，{0}", UrlHelper.GetUrlDecode(catalogSite.Name));
                        }
                    }

                    IWebStage webStage = new WebStageManager();
                    List<PannelProNode> pannelRow0 = new List<PannelProNode>();
                    pannelRow0.Add(new PannelProNode("pagename", this.GetNodeName("pagename"), ParamsType.Text, string.Empty, 50, false, ids[0]));
                    pannelRow0.Add(new PannelProNode("catalogList", this.GetNodeName("catalogList"), ParamsType.Text, string.Empty, 200, false, catalogName));
                    // The bind list field starts from an empty value, so the dialog does not
                    // prefill a current binding.
                    pannelRow0.Add(new PannelProNode("bindmodel", this.GetNodeName("bindmodel"), ParamsType.List, string.Empty, 150, true, pageBind));

                    List<ModelWinPannelNode> formPanels = new List<ModelWinPannelNode>();
                    formPanels.Add(new ModelWinPannelNode(this.GetNodeName("rowone"), pannelRow0));
                    Any.ModelWin modelWin = new Any.ModelWin("quit();", "submit(true);", "submit(false);", @"$('.abs_ras').css('z-index', '4');", formPanels);
                    html.Append(webStage.GetModelWin(modelWin));
                }
                res = res ?? new WinResult(1, string.Empty, "setBindModify", html.ToString());
            }
            else
            {
                res = new WinResult(2, GetNoPermitErr());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(res));
        }

        /// <summary>
        /// 取得容器背景样式修改框
        /// </summary>
        /// <param name="pagePath"></param>
        /// <param name="ids"></param>
        /// <returns></returns>
        public string GetBodyBgModifyWin(string pagePath, List<string> ids)
        {
            // Modify permission gates the container-background dialog. Unlike the other background
            // dialogs, it can take its values from the page itself.
            bool isModify = _SitePermit.Modify();
            WinResult res = null;
            if (isModify)
            {
                StringBuilder html = new StringBuilder();
                string path = IOHelper.GetCorrectPath(string.Format(@"/{0}/{1}/{1}.html", pagePath, ids[0]), false);

                if (!IsInnerPath(path) || !System.IO.File.Exists(IOHelper.GetAbsolutePath(path)))
                {
                    res = new WinResult(0, string.Empty, "setBodyBg", html.ToString());
                }
                else
                {
                    string collectTemp = IOHelper.GetFileText("Style/Default.css");
                    TextManager textMgr = new TextManager();
                    string fileContent = IOHelper.GetFileText(path);

                    string match = textMgr.Test(fileContent, @"<title>([^<]*)").Frist().ToString();
                    string pageWidth = textMgr.Test(fileContent, @"""div width""").Second(@"""").ToString();
                    string pageDescription = textMgr.Test(fileContent, @"""meta description""").Second(@"""").ToString();
                    string pageKeywords = textMgr.Test(fileContent, @"""meta keywords""").Second(@"""").ToString();

                    // An empty styleBind means the page has no "skin_" entry in its divContent-tag
                    // block and uses the shared defaults. Any non-empty value means the page
                    // carries its own skin values.
                    string styleBind = textMgr.Test(fileContent, "divContent-tag").Second("skin_").ToString();
                    string collectShowDetail = string.Empty;
                    string outerDetail = string.Empty;
                    string skinSingle = string.Empty;

                    IWebStage webStage = new WebStageManager();
                    List<PannelProNode> panels = new List<PannelProNode>();
                    panels.Add(new PannelProNode("pagename", this.GetNodeName("pagename"), ParamsType.Text, string.Empty, 50, false, ids[0].Replace(".html", string.Empty)));

                    List<string[]> labels = new List<string[]>();
                    // The option that matches the page's current state is listed first: "full" for
                    // pages using the defaults, "custom" for pages with their own skin.
                    if (string.IsNullOrEmpty(styleBind))
                    {
                        labels.Add(new string[2] { "full", "modeldefault" });
                        labels.Add(new string[2] { "custom", string.Format("modelbad", ids[0]) });
                    }
                    else
                    {
                        labels.Add(new string[2] { "custom", string.Format("modelbad", ids[0]) });
                        labels.Add(new string[2] { "full", "modeldefault" });
                    }
                    panels.Add(new PannelProNode("pagesetstyle", "文件选择", ParamsType.Select, string.Empty, 50, true, string.Empty, labels));

                    // With no own skin the three values come from Default.css. Otherwise they are
                    // read from the page's divContent-tag block under its skin_ entry.
                    if (string.IsNullOrEmpty(styleBind))
                    {
                        collectShowDetail = GetPosPath(collectTemp, "divContent-tag", "pageBg");
                        outerDetail = GetPosPath(collectTemp, "divContent-tag", "outer");
                        skinSingle = GetPosPath(collectTemp, "divContent-tag", "style:head");
                    }
                    else
                    {
                        collectShowDetail = textMgr.Test(fileContent, "divContent-tag").SecondClear("skin_", "pageBg").ToString();
                        outerDetail = textMgr.Test(fileContent, "divContent-tag").SecondClear("skin_", "outer").ToString();
                        skinSingle = textMgr.Test(fileContent, "divContent-tag").SecondClear("skin_", "style:head").ToString();
                    }
                    // The colour value is decoded the same way in both branches before it reaches
                    // the colour field.
                    collectShowDetail = StyleHelper.GetProHtmlDecode("pageBg", collectShowDetail);
                    panels.Add(new PannelProNode("pagemodel", this.GetNodeName("pagemodel"), ParamsType.Color, string.Empty, 150, true, collectShowDetail));

                    List<string[]> inputLabel1 = new List<string[]>();
                    inputLabel1.Add(new string[2] { string.Empty, GetNodeName("sysinner") });
                    inputLabel1.Add(new string[2] { "sysouter", GetNodeName("sysouter") });
                    panels.Add(new PannelProNode("isuebg", this.GetNodeName("isuebg"), ParamsType.Select, string.Empty, 200, true, outerDetail, inputLabel1));

                    List<string[]> inputLabel2 = new List<string[]>();
                    inputLabel2.Add(new string[2] { string.Empty, GetNodeName("sysinner") });
                    inputLabel2.Add(new string[2] { "content-center:top center no-repeat", GetNodeName("content-center") });
                    inputLabel2.Add(new string[2] { "content-lefttop:left top no-repeat", GetNodeName("content-lefttop") });
                    inputLabel2.Add(new string[2] { "content-righttop:right top no-repeat", GetNodeName("content-righttop") });
                    inputLabel2.Add(new string[2] { "content-leftcenter:left center no-repeat", GetNodeName("content-leftcenter") });
                    panels.Add(new PannelProNode("skinpagebg", this.GetNodeName("skinpagebg"), ParamsType.Select, string.Empty, 200, true, skinSingle, inputLabel2));

                    List<ModelWinPannelNode> formPanels = new List<ModelWinPannelNode>();
                    formPanels.Add(new ModelWinPannelNode(this.GetNodeName("rowone"), panels));
                    Any.ModelWin modelWin = new Any.ModelWin("quit();", "submit(true);", "submit(false);", @"$('.abs_ras').css('z-index', '4');", formPanels);
                    html.Append(webStage.GetModelWin(modelWin));
                }
                res = res ?? new WinResult(1, string.Empty, "setBodyBg", html.ToString());
            }
            else
            {
                res = new WinResult(2, GetNoPermitErr());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(res));
        }

        /// <summary>
        /// 取得内容区背景样式修改框
        /// </summary>
        /// <param name="pagePath"></param>
        /// <param name="ids"></param>
        /// <returns></returns>
        public string GetDivBgModifyWin(string pagePath, List<string> ids)
        {
            // Modify permission gates the content-area background dialog. All of its defaults come
            // from the div-tag node in Default.css, whatever the page contains.
            bool isModify = _SitePermit.Modify();
            WinResult res = null;
            if (isModify)
            {
                StringBuilder html = new StringBuilder();
                string path = IOHelper.GetCorrectPath(string.Format(@"/{0}/{1}/{1}.html", pagePath, ids[0]), false);

                if (!IsInnerPath(path) || !System.IO.File.Exists(IOHelper.GetAbsolutePath(path)))
                {
                    res = new WinResult(0, string.Empty, "setDivBg", html.ToString());
                }
                else
                {
                    string collectTemp = IOHelper.GetFileText("Style/Default.css");
                    TextManager textMgr = new TextManager();
                    string fileContent = IOHelper.GetFileText(path);

                    string match = textMgr.Test(fileContent, @"<title>([^<]*)").Frist().ToString();
                    string pageWidth = textMgr.Test(fileContent, @"""div width""").Second(@"""").ToString();
                    string pageDescription = textMgr.Test(fileContent, @"""meta description""").Second(@"""").ToString();
                    string pageKeywords = textMgr.Test(fileContent, @"""meta keywords""").Second(@"""").ToString();

                    IWebStage webStage = new WebStageManager();
                    List<PannelProNode> pannelRow0 = new List<PannelProNode>();
                    pannelRow0.Add(new PannelProNode("pagename", this.GetNodeName("pagename"), ParamsType.Text, string.Empty, 50, false, ids[0].Replace(".html", string.Empty)));

                    //容器背景
                    string pageBgDetail = GetPosPath(collectTemp, "div-tag", "pageBg");
                    pageBgDetail = StyleHelper.GetProHtmlDecode("pageBg", pageBgDetail);
                    pannelRow0.Add(new PannelProNode("pagemodel", this.GetNodeName("pagemodel"), ParamsType.Color, string.Empty, 150, true, pageBgDetail));

                    //外层背景
                    string outerDetail = GetPosPath(collectTemp, "div-tag", "outer");
                    List<string[]> inputLabel1 = new List<string[]>();
                    inputLabel1.Add(new string[2] { string.Empty, GetNodeName("sysinner") });
                    inputLabel1.Add(new string[2] { "sysouter", GetNodeName("sysouter") });
                    pannelRow0.Add(new PannelProNode("isuebg", this.GetNodeName("isuebg"), ParamsType.Select, string.Empty, 200, true, outerDetail, inputLabel1));

                    //内层背景
                    string innerDetail = GetPosPath(collectTemp, "div-tag", "style:head");
                    List<string[]> inputLabel2 = new List<string[]>();
                    inputLabel2.Add(new string[2] { string.Empty, GetNodeName("sysinner") });
                    inputLabel2.Add(new string[2] { "content-center:top center no-repeat", GetNodeName("content-center") });
                    inputLabel2.Add(new string[2] { "content-lefttop:left top no-repeat", GetNodeName("content-lefttop") });
                    inputLabel2.Add(new string[2] { "content-righttop:right top no-repeat", GetNodeName("content-righttop") });
                    inputLabel2.Add(new string[2] { "content-leftcenter:left center no-repeat", GetNodeName("content-leftcenter") });
                    pannelRow0.Add(new PannelProNode("skinpagebg", this.GetNodeName("skinpagebg"), ParamsType.Select, string.Empty, 200, true, innerDetail, inputLabel2));

                    List<ModelWinPannelNode> formPanels = new List<ModelWinPannelNode>();
                    formPanels.Add(new ModelWinPannelNode(this.GetNodeName("rowone"), pannelRow0));
                    Any.ModelWin modelWin = new Any.ModelWin("quit();", "submit(true);", "submit(false);", @"$('.abs_ras').css('z-index', '4');", formPanels);
                    html.Append(webStage.GetModelWin(modelWin));
                }
                res = res ?? new WinResult(1, string.Empty, "setDivBg", html.ToString());
            }
            else
            {
                res = new WinResult(2, GetNoPermitErr());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(res));
        }

        /// <summary>
        /// Modify permission gates the content-width dialog. It combines a width default from
        /// Default.css with a full/custom choice taken from the page's "div width" marker.
        /// </summary>
        public string GetDivWidthModifyWin(string pagePath, List<string> ids)
        {
            bool isModify = _SitePermit.Modify();
            WinResult res = null;
            if (isModify)
            {
                StringBuilder html = new StringBuilder();
                string path = IOHelper.GetCorrectPath(string.Format(@"/{0}/{1}/{1}.html", pagePath, ids[0]), false);

                if (!IsInnerPath(path) || !System.IO.File.Exists(IOHelper.GetAbsolutePath(path)))
                {
                    res = new WinResult(0, string.Empty, "setDivWidth", html.ToString());
                }
                else
                {
                    string collectTemp = IOHelper.GetFileText("Style/Default.css");
                    TextManager textMgr = new TextManager();
                    string fileContent = IOHelper.GetFileText(path);

                    IWebStage webStage = new WebStageManager();
                    List<PannelProNode> pannelRow0 = new List<PannelProNode>();
                    pannelRow0.Add(new PannelProNode("pagename", this.GetNodeName("pagename"), ParamsType.Text, string.Empty, 50, false, ids[0].Replace(".html", string.Empty)));

                    //内容区宽度
                    string pageWidthDetail = GetPosProPath(collectTemp, "pageWidth", "full");
                    pageWidthDetail = pageWidthDetail.Replace("@full", string.Empty).Replace("@skin_", string.Empty);
                    pannelRow0.Add(new PannelProNode("pagewidth", this.GetNodeName("pagewidth"), ParamsType.Number, string.Empty, 200, true, pageWidthDetail));

                    List<PannelProNode> formPanelSelect = new List<PannelProNode>();
                    // The page's "div width" marker picks the order of the options. "div-tag",
                    // compared ignoring case, lists full first; any other value, including empty,
                    // lists custom first.
                    string skinModel = textMgr.Test(fileContent, @"""div width""").Second(@"""").ToString();
                    List<string[]> inputLabelModel = new List<string[]>();
                    if (@"div-tag" == skinModel.ToLower())
                    {
                        inputLabelModel.Add(new string[2] { "full", GetNodeName("moduleFull") });
                        inputLabelModel.Add(new string[2] { "custom", GetNodeName("moduleCustom") });
                    }
                    else
                    {
                        inputLabelModel.Add(new string[2] { "custom", GetNodeName("moduleCustom") });
                        inputLabelModel.Add(new string[2] { "full", GetNodeName("moduleFull") });
                    }
                    formPanelSelect.Add(new PannelProNode("pagewidthModel", this.GetNodeName("pagewidthModel"), ParamsType.Select, string.Empty, 150, true, string.Empty, inputLabelModel));

                    // The offset default is the div-tag "offset" option in Default.css, with the
                    // "@full" and "@skin_" tokens stripped as for the width.
                    string offsetDetail = GetPosProPath(collectTemp, "div-tag", "offset");
                    offsetDetail = offsetDetail.Replace("@full", string.Empty).Replace("@skin_", string.Empty);
                    formPanelSelect.Add(new PannelProNode("offset", GetNodeName("offset"), ParamsType.Number, string.Empty, 200, true, offsetDetail));

                    List<ModelWinPannelNode> formPanels = new List<ModelWinPannelNode>();
                    formPanels.Add(new ModelWinPannelNode(this.GetNodeName("rowone"), pannelRow0));
                    // The second panel's title is the raw string "pagewidth", not a language
                    // lookup.
                    formPanels.Add(new ModelWinPannelNode("pagewidth", formPanelSelect));
                    Any.ModelWin modelWin = new Any.ModelWin("quit();", "submit(true);", "submit(false);", @"$('.abs_ras').css('z-index', '4');", formPanels);
                    html.Append(webStage.GetModelWin(modelWin));
                }
                res = res ?? new WinResult(1, string.Empty, "setDivWidth", html.ToString());
            }
            else
            {
                res = new WinResult(2, GetNoPermitErr());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(res));
        }

        /// <summary>
        /// Modify permission gates the position dialog. It shows only the page name and the
        /// full/custom select, ordered by the same "div width" test as GetDivWidthModifyWin.
        /// </summary>
        public string GetDivPosModifyWin(string pagePath, List<string> ids)
        {
            bool isModify = _SitePermit.Modify();
            WinResult res = null;
            if (isModify)
            {
                StringBuilder html = new StringBuilder();
                string path = IOHelper.GetCorrectPath(string.Format(@"/{0}/{1}/{1}.html", pagePath, ids[0]), false);

                if (!IsInnerPath(path) || !System.IO.File.Exists(IOHelper.GetAbsolutePath(path)))
                {
                    res = new WinResult(0, string.Empty, "setDivPos", html.ToString());
                }
                else
                {
                    TextManager textMgr = new TextManager();
                    string fileContent = IOHelper.GetFileText(path);

                    IWebStage webStage = new WebStageManager();
                    List<PannelProNode> pannelRow0 = new List<PannelProNode>();
                    // This dialog shows ids[0] unchanged, unlike the width and background dialogs,
                    // which strip ".html".
                    pannelRow0.Add(new PannelProNode("pagename", this.GetNodeName("pagename"), ParamsType.Text, string.Empty, 50, false, ids[0]));

                    string skinset = textMgr.Test(fileContent, @"""div width""").Second(@"""").ToString();
                    List<string[]> inputLabel2 = new List<string[]>();
                    if (@"div-tag" == skinset.ToLower())
                    {
                        inputLabel2.Add(new string[2] { "full", GetNodeName("moduleFull") });
                        inputLabel2.Add(new string[2] { "custom", GetNodeName("moduleCustom") });
                    }
                    else
                    {
                        inputLabel2.Add(new string[2] { "custom", GetNodeName("moduleCustom") });
                        inputLabel2.Add(new string[2] { "full", GetNodeName("moduleFull") });
                    }
                    pannelRow0.Add(new PannelProNode("pagewidthModel", GetNodeName("pagewidthModel"), ParamsType.Select, string.Empty, 150, true, string.Empty, inputLabel2));

                    List<ModelWinPannelNode> formPanels = new List<ModelWinPannelNode>();
                    formPanels.Add(new ModelWinPannelNode(this.GetNodeName("rowone"), pannelRow0));
                    Any.ModelWin modelWin = new Any.ModelWin("quit();", "submit(true);", "submit(false);", @"$('.abs_ras').css('z-index', '4');", formPanels);
                    html.Append(webStage.GetModelWin(modelWin));
                }
                res = res ?? new WinResult(1, string.Empty, "setDivPos", html.ToString());
            }
            else
            {
                res = new WinResult(2, GetNoPermitErr());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(res));
        }

        /// <summary>
        /// 取得删除确认框
        /// </summary>
        /// <param name="pagePath">文件路径</param>
        /// <param name="ids"></param>
        /// <returns></returns>
        public string GetDeletePageWin(string pagePath, List<string> ids)
        {
            // Delete permission gates this file-backed confirmation. Unlike GetDeleteWin, it
            // checks that the page exists and shows its name and title.
            bool isDel = _SitePermit.Delete();
            WinResult res = null;
            if (isDel)
            {
                StringBuilder html = new StringBuilder();
                string path = IOHelper.GetCorrectPath(string.Format(@"/{0}/{1}/{1}.html", pagePath, ids[0]), false);
                if (!IsInnerPath(path) || !System.IO.File.Exists(IOHelper.GetAbsolutePath(path)))
                {
                    res = new WinResult(0, string.Empty, this.GetNodeName("deletepage"), html.ToString());
                }
                else
                {
                    TextManager textMgr = new TextManager();
                    string fileContent = IOHelper.GetFileText(path);

                    // The title is read from the page's <title> element so the user can see which
                    // page is about to be removed.
                    string match = textMgr.Test(fileContent, @"<title>([^<]*)").Frist().ToString();

                    IWebStage webStage = new WebStageManager();
                    List<PannelProNode> pannelRow0 = new List<PannelProNode>();
                    pannelRow0.Add(new PannelProNode("pagename", this.GetNodeName("pagename"), ParamsType.Text, string.Empty, 50, false, ids[0]));
                    pannelRow0.Add(new PannelProNode("pagetitle", this.GetNodeName("pagetitle"), ParamsType.Text, string.Empty, 150, false, match));

                    List<ModelWinPannelNode> formPanels = new List<ModelWinPannelNode>();
                    formPanels.Add(new ModelWinPannelNode(this.GetNodeName("rowone"), pannelRow0));
                    Any.ModelWin modelWin = new Any.ModelWin("quit();", "submit(true);", "submit(false);", @"$('.abs_ras').css('z-index', '4');", formPanels);
                    html.Append(webStage.GetModelWin(modelWin));
                }
                res = res ?? new WinResult(1, string.Empty, this.GetNodeName("deletepage"), html.ToString());
            }
            else
            {
                res = new WinResult(2, GetNoPermitErr());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(res));
        }
        #endregion

        #region Fun Func Post
        /// <summary>
        /// 新建
        /// </summary>
        /// <param name="catalogPath"></param>
        /// <param name="pageName"></param>
        /// <param name="pageTitle"></param>
        /// <param name="pageDescription"></param>
        /// <param name="pageKeywords"></param>
        /// <returns></returns>
        public string Create(string catalogPath, string pageName, string pageTitle, string pageDescription, string pageKeywords)
        {
            // Create permission gates page creation. Failed checks return status 0 with a message
            // key and denial returns status 2.
            bool isCreate = _SitePermit.Create();
            AjaxResult res = null;
            if (isCreate)
            {
                // Splitting on single spaces is done up front, and the space check further down
                // relies on it. Any space gives more than one element.
                string[] arr = pageName.Split(' ');

                // The name checks run in order and the first failure wins: empty, longer than 32
                // characters, containing ".html", containing "/", containing a space, then
                // containing Chinese characters. For example, "news/a" fails with pageerrnamepath,
                // and "my page" fails with pageerrnamespace.
                if (string.IsNullOrEmpty(pageName))
                {
                    res = new AjaxResult(0, "pageerrnoname");
                }
                else if (32 < pageName.Length)
                {
                    res = new AjaxResult(0, "pageerrnamelength");
                }
                else if (-1 != pageName.ToLower().IndexOf(".html"))
                {
                    res = new AjaxResult(0, "pageerrnamefix");
                }
                else if (-1 != pageName.ToLower().IndexOf(@"/"))
                {
                    res = new AjaxResult(0, "pageerrnamepath");
                }
                else if (1 < arr.Length)
                {
                    res = new AjaxResult(0, "pageerrnamespace");
                }
                else if (RegexHelper.IsCNChar(pageName))
                {
                    res = new AjaxResult(0, "pageerrnameRegless");
                }
                else
                {
                    ScopedSitePermit theSite = new ScopedSitePermit();
                    // For example, "//news" becomes "news" and "/" becomes empty. An empty result
                    // skips the catalog URL update below.
                    catalogPath = GetTrimPath(catalogPath);
                    // The page is created from the name, title, description and keywords. Nothing
                    // else happens unless this returns true.
                    bool isPitch = theSite.GetPitchOn(string.Empty, pageName, pageTitle, pageDescription, pageKeywords);

                    if (isPitch)
                    {
                        if (!string.IsNullOrEmpty(catalogPath))
                        {
                            TreeList<CatalogTreeNode> catTree = GetTree();
                            // The trimmed path is resolved against a fresh tree. An unmatched path
                            // yields id 0, so the update below then targets id 0.
                            int pid = (int)GetIDByCatPath(catTree, catalogPath, 0);

                            IORM orm = new ORMManager();
                            // The catalog entry's url becomes the page file plus "|blue". For
                            // example, "about" gives 'about.html|blue'. Single quotes in the name
                            // are doubled because the value is written into a SQL literal.
                            orm.UpdateBy<CatalogSite>(DBSource.And_ISE, new Any.Core.ORM.SetNode(@"url = '" + pageName.Replace("'", "''") + @".html|blue'"), Any.Core.ORM.Expression.WhereEqual("id", pid));
                            // After the database update, the catalog editor's ClearTree and the
                            // common module's CacheClear are called, in that order, before the
                            // success result is built.
                            new Any.Engine.PluginManager("Com_CatalogEditor").ExcuteMethod("ClearTree", string.Empty);
                            new Any.Engine.PluginManager("Mod_Common").ExcuteMethodNone("CacheClear", null);
                        }

                        // The message is the raw key "succsavetext"; the format string has no
                        // placeholder, so pageName does not appear in it.
                        res = new AjaxResult(1, string.Format("succsavetext", pageName));
                    }
                    else
                    {
                        res = new AjaxResult(0, GetNodeName("createpage"));
                    }
                }
            }
            else
            {
                res = new AjaxResult(2, GetNoPermitErr());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(res));
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="catalogPath"></param>
        /// <param name="pageName"></param>
        /// <param name="pageTitle"></param>
        /// <param name="pageWidth"></param>
        /// <param name="pageDescription"></param>
        /// <param name="pageKeywords"></param>
        /// <returns></returns>
        public string Modify(string catalogPath, string pageName, string pageTitle, string pageWidth, string styleOuter, string styleInner, string pageBg, string pageBgPos, string pageBgRepeat, string pageDescription, string pageKeywords)
        {
            // Modify permission gates the page update. Only an empty name is rejected here; every
            // other value goes to GetData as given.
            bool isModify = _SitePermit.Modify();
            AjaxResult res = null;
            if (isModify)
            {
                if (string.IsNullOrEmpty(pageName))
                {
                    res = new AjaxResult(0, "pageerrnoname");
                }
                else
                {
                    ScopedSitePermit theSite = new ScopedSitePermit();
                    catalogPath = GetTrimPath(catalogPath);
                    // The title, width, outer and inner style, background image, position and
                    // repeat, description and keywords are all handed over in one call. A false
                    // return becomes status 0 with the modify label.
                    bool isSetData = theSite.GetData(string.Empty, pageName, pageTitle, pageWidth, styleOuter, styleInner,
                        pageBg, pageBgPos, pageBgRepeat, pageDescription, pageKeywords);

                    if (isSetData)
                    {
                        res = new AjaxResult(1, string.Format("succsavetext", pageName));
                    }
                    else
                    {
                        res = new AjaxResult(0, GetNodeName("modify"));
                    }
                }
            }
            else
            {
                res = new AjaxResult(2, GetNoPermitErr());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(res));
        }

        public string Copy(string catalogPath, string pageName, string copyName, string pageTitle, string pageDescription, string pageKeywords)
        {
            // Copying is gated by Create permission. An empty source name returns status 0 with
            // the pagecopy label.
            bool isCreate = _SitePermit.Create();
            AjaxResult res = null;
            if (isCreate)
            {
                if (string.IsNullOrEmpty(pageName))
                {
                    res = new AjaxResult(0, GetNodeName("pagecopy"));
                }
                else
                {
                    ScopedSitePermit theSite = new ScopedSitePermit();
                    catalogPath = GetTrimPath(catalogPath);
                    // The new file name is lower-cased and ends in exactly one ".html". For
                    // example, "About.HTML" becomes "about.html". copyName must not be null.
                    string htmlFile = copyName.ToLower().Replace(".html", string.Empty) + ".html";
                    // An existing file with that name stops the copy before anything is written.
                    // The check uses the bare file name resolved by IOHelper.GetAbsolutePath.
                    if (System.IO.File.Exists(IOHelper.GetAbsolutePath(htmlFile)))
                    {
                        res = new AjaxResult(0, string.Format("errfileexists", htmlFile));
                    }
                    else
                    {
                        // This GetPitchOn overload adds copyName after pageName. It is the same
                        // method Create uses, with the source and target names both passed.
                        bool isPitch = theSite.GetPitchOn(string.Empty, pageName, copyName, pageTitle, pageDescription, pageKeywords);
                        if (isPitch)
                        {
                            res = new AjaxResult(1, string.Format("succsavetext", pageName));
                        }
                        else
                        {
                            res = new AjaxResult(0, GetNodeName("pagecopy"));
                        }
                    }
                }
            }
            else
            {
                res = new AjaxResult(2, GetNoPermitErr());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(res));
        }

        /// <summary>
        /// 移动
        /// </summary>
        /// <param name="ids">文件名集</param>
        /// <param name="catalogPath">原文件路径</param>
        /// <param name="moveCataloger">要移到的路径</param>
        /// <returns></returns>
        public string Move(List<string> ids, string catalogPath, string moveCataloger)
        {
            bool isModify = _SitePermit.Modify();
            AjaxResult res = null;

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(res));
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="catalogPath"></param>
        /// <param name="ids"></param>
        /// <returns></returns>
        public string Delete(string catalogPath, List<string> ids)
        {
            // Delete permission gates page removal. All ids go to DeleteData in one call, which
            // returns a single boolean for the whole batch.
            bool isDel = _SitePermit.Delete();
            AjaxResult res = null;
            if (isDel)
            {
                ScopedSitePermit theSite = new ScopedSitePermit();
                catalogPath = GetTrimPath(catalogPath);
                bool issDel = theSite.DeleteData(string.Empty, ids);

                if (issDel)
                {
                    // Success is status 1 with the raw key "succsavetext"; ids.Count is not put
                    // into the text because the key has no placeholder.
                    res = new AjaxResult(1, string.Format("succsavetext", ids.Count));
                }
                else
                {
                    res = new AjaxResult(0, GetNodeName("deletepage"));
                }
            }
            else
            {
                res = new AjaxResult(2, GetNoPermitErr());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(res));
        }

        /// <summary>
        /// Modify permission gates the header-background save. An empty page name returns status 0
        /// before any write.
        /// </summary>
        public string MaxHeadBgModify(string catalogPath, string pageName, string styleBind, string pageBg, string pageBgPos, string pageBgRepeat)
        {
            bool isModify = _SitePermit.Modify();
            AjaxResult res = null;
            if (isModify)
            {
                if (string.IsNullOrEmpty(pageName))
                {
                    res = new AjaxResult(0, GetNodeName("modify"));
                }
                else
                {
                    ScopedSitePermit theSite = new ScopedSitePermit();
                    catalogPath = GetTrimPath(catalogPath);
                    // The header skin name, background image, position and repeat go to
                    // SetMaxHeadBg. Its boolean result picks status 1 or 0.
                    bool isSetData = theSite.SetMaxHeadBg(string.Empty, pageName, styleBind, pageBg, pageBgPos, pageBgRepeat);

                    if (isSetData)
                    {
                        res = new AjaxResult(1, string.Format("succsavetext", pageName));
                    }
                    else
                    {
                        res = new AjaxResult(0, GetNodeName("modify"));
                    }
                }
            }
            else
            {
                res = new AjaxResult(2, GetNoPermitErr());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(res));
        }

        /// <summary>
        /// Modify permission gates the footer-background save. It has the same shape as
        /// MaxHeadBgModify, with its own empty-name check.
        /// </summary>
        public string MaxFootBgModify(string catalogPath, string pageName, string styleBind, string pageBg, string pageBgPos, string pageBgRepeat)
        {
            bool isModify = _SitePermit.Modify();
            AjaxResult res = null;
            if (isModify)
            {
                if (string.IsNullOrEmpty(pageName))
                {
                    res = new AjaxResult(0, GetNodeName("modify"));
                }
                else
                {
                    ScopedSitePermit theSite = new ScopedSitePermit();
                    catalogPath = GetTrimPath(catalogPath);
                    // The footer values go to SetMaxFootBg with the same argument order as the
                    // header save.
                    bool isSetData = theSite.SetMaxFootBg(string.Empty, pageName, styleBind, pageBg, pageBgPos, pageBgRepeat);

                    if (isSetData)
                    {
                        res = new AjaxResult(1, string.Format("succsavetext", pageName));
                    }
                    else
                    {
                        res = new AjaxResult(0, GetNodeName("modify"));
                    }
                }
            }
            else
            {
                res = new AjaxResult(2, GetNoPermitErr());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(res));
        }

        /// <summary>
        /// 关联模型
        /// </summary>
        /// <param name="catalogPath"></param>
        /// <param name="pageName"></param>
        /// <param name="pageBind"></param>
        /// <returns></returns>
        public string BindModify(string catalogPath, string pageName, string pageBind)
        {
            // Modify permission gates the model binding. An empty page name is rejected, but an
            // empty pageBind is passed through as given.
            bool isModify = _SitePermit.Modify();
            AjaxResult res = null;
            if (isModify)
            {
                if (string.IsNullOrEmpty(pageName))
                {
                    res = new AjaxResult(0, GetNodeName("modify"));
                }
                else
                {
                    ScopedSitePermit theSite = new ScopedSitePermit();
                    catalogPath = GetTrimPath(catalogPath);
                    // The page name and the chosen binding go to SetBind; its boolean result picks
                    // the status.
                    bool isSetData = theSite.SetBind(string.Empty, pageName, pageBind);

                    if (isSetData)
                    {
                        res = new AjaxResult(1, string.Format("succsavetext", pageName));
                    }
                    else
                    {
                        res = new AjaxResult(0, GetNodeName("modify"));
                    }
                }
            }
            else
            {
                res = new AjaxResult(2, GetNoPermitErr());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(res));
        }

        /// <summary>
        /// Modify permission gates the description and keyword update, which sends only those two
        /// fields, not the whole form.
        /// </summary>
        public string KeywordsModify(string catalogPath, string pageName, string pageDescription, string pageKeywords)
        {
            bool isModify = _SitePermit.Modify();
            AjaxResult res = null;
            if (isModify)
            {
                if (string.IsNullOrEmpty(pageName))
                {
                    res = new AjaxResult(0, GetNodeName("modify"));
                }
                else
                {
                    ScopedSitePermit theSite = new ScopedSitePermit();
                    catalogPath = GetTrimPath(catalogPath);
                    // Only description and keywords go to SetKeywords, so the title and the style
                    // values of the page are not part of this call.
                    bool isSetData = theSite.SetKeywords(string.Empty, pageName, pageDescription, pageKeywords);

                    if (isSetData)
                    {
                        res = new AjaxResult(1, string.Format("succsavetext", pageName));
                    }
                    else
                    {
                        res = new AjaxResult(0, GetNodeName("modify"));
                    }
                }
            }
            else
            {
                res = new AjaxResult(2, GetNoPermitErr());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(res));
        }

        /// <summary>
        /// Modify permission gates the container-background save, which receives the chosen style
        /// mode as styleBind.
        /// </summary>
        public string BodyBgModify(string catalogPath, string pageName, string styleBind, string pageBg, string pageBgPos, string pageBgRepeat)
        {
            bool isModify = _SitePermit.Modify();
            AjaxResult res = null;
            if (isModify)
            {
                if (string.IsNullOrEmpty(pageName))
                {
                    res = new AjaxResult(0, GetNodeName("modify"));
                }
                else
                {
                    ScopedSitePermit theSite = new ScopedSitePermit();
                    catalogPath = GetTrimPath(catalogPath);
                    // The mode, image, position and repeat go to SetBodyBg in the same order as
                    // the header and footer saves.
                    bool isSetData = theSite.SetBodyBg(string.Empty, pageName, styleBind, pageBg, pageBgPos, pageBgRepeat);

                    if (isSetData)
                    {
                        res = new AjaxResult(1, string.Format("succsavetext", pageName));
                    }
                    else
                    {
                        res = new AjaxResult(0, GetNodeName("modify"));
                    }
                }
            }
            else
            {
                res = new AjaxResult(2, GetNoPermitErr());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(res));
        }

        /// <summary>
        /// Modify permission gates the content-area background save. It takes no styleBind,
        /// matching the dialog that reads only the shared div-tag defaults.
        /// </summary>
        public string DivBgModify(string catalogPath, string pageName, string pageBg, string pageBgPos, string pageBgRepeat)
        {
            bool isModify = _SitePermit.Modify();
            AjaxResult res = null;
            if (isModify)
            {
                if (string.IsNullOrEmpty(pageName))
                {
                    res = new AjaxResult(0, GetNodeName("modify"));
                }
                else
                {
                    ScopedSitePermit theSite = new ScopedSitePermit();
                    catalogPath = GetTrimPath(catalogPath);
                    bool isSetData = theSite.SetDivBg(string.Empty, pageName, pageBg, pageBgPos, pageBgRepeat);

                    if (isSetData)
                    {
                        res = new AjaxResult(1, string.Format("succsavetext", pageName));
                    }
                    else
                    {
                        res = new AjaxResult(0, GetNodeName("modify"));
                    }
                }
            }
            else
            {
                res = new AjaxResult(2, GetNoPermitErr());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(res));
        }

        /// <summary>
        /// Modify permission gates the width and position save. The same method accepts the width,
        /// margin and position values.
        /// </summary>
        public string DivWidthModify(string catalogPath, string pageName, string divWidth, string divMargin, string pagePos)
        {
            bool isModify = _SitePermit.Modify();
            AjaxResult res = null;
            if (isModify)
            {
                if (string.IsNullOrEmpty(pageName))
                {
                    res = new AjaxResult(0, GetNodeName("modify"));
                }
                else
                {
                    ScopedSitePermit theSite = new ScopedSitePermit();
                    catalogPath = GetTrimPath(catalogPath);
                    // Width, margin and position go to SetDivWidth together, so one call stores
                    // everything posted by the width dialog.
                    bool isSetData = theSite.SetDivWidth(string.Empty, pageName, divWidth, divMargin, pagePos);
                    if (isSetData)
                    {
                        res = new AjaxResult(1, string.Format("succsavetext", pageName));
                    }
                    else
                    {
                        res = new AjaxResult(0, GetNodeName("modify"));
                    }
                }
            }
            else
            {
                res = new AjaxResult(2, GetNoPermitErr());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(res));
        }
        #endregion

        #region Inner
        /// <summary>
        /// 路径是否位于站点目录内
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private static bool IsInnerPath(string path)
        {
            // Null and empty paths fail, as does any colon, which rules out drive letters such as
            // "C:" and scheme prefixes such as "http:".
            if (string.IsNullOrEmpty(path) || -1 != path.IndexOf(':'))
            {
                return false;
            }
            // Both separators are checked, so "a\..\b" is caught as well as "a/../b". Empty
            // segments from leading or doubled slashes have length 0 and pass.
            foreach (string segment in path.Split('/', '\\'))
            {
                string part = segment.Trim();
                // A trimmed segment made only of dots and longer than one character fails, so ".."
                // and " ... " are rejected. A single "." passes. For example, "/site/../x.html"
                // returns false and "/site/./a/a.html" returns true.
                if (1 < part.Length && 0 == part.Trim('.').Length)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds the script sent on any permission denial. It replaces #container with a return
        /// link to index.aspx under the relative Web/Images/ path, then shows an alert.
        /// </summary>
        private string GetNoPermitErr()
        {
            string imageRelativeUrl = IOHelper.GetRelativeRootPath("Web/Images/");
            IUser user = new UserManager();
            // The alert text depends on login state: "您尚未登录" (not logged in) when IsLogin(null) is
            // false, otherwise "你没有权限，请联系管理员" (no permission, contact the administrator). Only the
            // container script is passed through GetCssQuoteCode.
            return (!user.IsLogin(null)) ? StringHelper.GetCssQuoteCode(string.Format(@"$('#container').html('<div class=""return""><a href=""{0}index.aspx""></a></div>');", imageRelativeUrl)) + "alert('您尚未登录');"
                : StringHelper.GetCssQuoteCode(string.Format(@"$('#container').html('<div class=""return""><a href=""{0}index.aspx""></a></div>');", imageRelativeUrl)) + @"alert('你没有权限，请联系管理员');";
        }

        /// <summary>
        /// 取得全部节点
        /// </summary>
        /// <returns></returns>
        private TreeList<CatalogTreeNode> GetTree()
        {
            // The catalog tree is fetched through the Com_CatalogEditor plugin by method name on
            // each call, so every caller sees the plugin's current tree.
            Any.Engine.PluginManager _PluginManager = new Any.Engine.PluginManager("Com_CatalogEditor");
            Object result = _PluginManager.ExcuteMethod("GetTree", string.Empty);
            if (null != result)
            {
                // The as cast returns null when the plugin hands back some other type, so both a
                // null result and a wrong type come out as null.
                return result as TreeList<CatalogTreeNode>;
            }
            return null;
        }

        /// <summary>
        /// 获取站点目录树
        /// </summary>
        /// <param name="treeList">目录树节点集</param>
        /// <returns></returns>
        private List<TreeNode> GetTreeToJson(TreeList<CatalogTreeNode> treeList)
        {
            // A synthetic root node is put first, with ID 0 and IsHead 1. ID 0 matches the id
            // GetIDByCatPath returns when no node matches, so an unresolved or root path selects
            // this entry.
            List<TreeNode> tn = new List<TreeNode>();
            TreeNode temptn = new TreeNode();
            temptn.Name = this.GetNodeName(_RootPath);
            temptn.ID = 0;
            temptn.IsHead = 1;
            temptn.IsFoot = 0;
            temptn.Depth = 0;
            temptn.Count = 0;
            tn.Add(temptn);

            // The real top-level nodes follow the root as its siblings in the same list, not as
            // its children. Their own children are nested by GetTreeJson.
            tn.AddRange(GetTreeJson(treeList));
            return tn;
        }

        /// <summary>
        /// 组装目录树
        /// </summary>
        /// <param name="treeList">目录树节点集</param>
        /// <returns></returns>
        private List<TreeNode> GetTreeJson(TreeList<CatalogTreeNode> treeList)
        {
            // Converts the tree recursively, one level per call, so nesting in the output mirrors
            // the catalog tree and recursion depth equals tree depth.
            List<TreeNode> tn = new List<TreeNode>();
            TreeNode tntemp = null;

            foreach (TreeNode<CatalogTreeNode> node in treeList)
            {
                tntemp = new TreeNode();
                // Names are stored URL-encoded and decoded here for display. GetIDByCatPath
                // decodes the same way when it matches path segments.
                tntemp.Name = UrlHelper.GetUrlDecode(node.Value.Name);
                tntemp.ID = node.ID;
                tntemp.IsHead = node.IsHead ? 1 : 0;
                tntemp.IsFoot = node.IsFoot ? 1 : 0;
                tntemp.Depth = node.Depth;
                // Count is always 0 in the client tree. Childs is set only when the node has
                // children, so leaf nodes serialize without a child list.
                tntemp.Count = 0;

                if (null != node.Childs)
                {
                    tntemp.Childs = GetTreeJson(node.Childs);
                }
                tn.Add(tntemp);
            }
            return tn;
        }

        /// <summary>
        /// 去掉参数
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private string GetFormatPath(string path)
        {
            // Every "/page" and every "_BOTTOMER" is removed, matching case exactly. For example,
            // "news/page" becomes "news", and "/pages" becomes "s". path must not be null.
            path = path.Replace(@"/page", string.Empty).Replace(@"_BOTTOMER", string.Empty);
            // A leading "//" is then stripped when the path is longer than two characters. For
            // example, "//news" becomes "news".
            if (!string.IsNullOrEmpty(path) && _RootPath.Length + 1 < path.Length && 0 == path.ToLower().IndexOf(_RootPath.ToLower() + @"/"))
            {
                path = path.Substring(_RootPath.Length + 1);
            }

            // "home" in any casing means the root and becomes empty, which the row filter in
            // GetDataPaging treats as show-all.
            if (@"home" == path.ToLower())
            {
                path = string.Empty;
            }
            return path;
        }

        /// <summary>
        /// 去掉根路径
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private string GetTrimPath(string path)
        {
            // The same "//" prefix stripping as GetFormatPath, without removing "/page" or
            // "_BOTTOMER".
            if (!string.IsNullOrEmpty(path) && _RootPath.Length + 1 < path.Length && 0 == path.ToLower().IndexOf(_RootPath.ToLower() + @"/"))
            {
                path = path.Substring(_RootPath.Length + 1);
            }

            // A bare "/" maps to empty, which Create uses to skip the catalog update. For example,
            // "/news" stays "/news" because it lacks the "//" prefix.
            if (_RootPath == path)
            {
                path = string.Empty;
            }
            return path;
        }

        /// <summary>
        /// 反向追寻实际ID
        /// </summary>
        /// <param name="treeList"></param>
        /// <param name="catalogPath"></param>
        /// <param name="pos"></param>
        /// <returns></returns>
        private long GetIDByCatPath(TreeList<CatalogTreeNode> treeList, string catalogPath, int pos)
        {
            // A nonzero integer path is taken directly as the id, so "12" returns 12. "0" and
            // non-numeric text fall through to matching by name.
            int preSet = 0;
            int.TryParse(catalogPath, out preSet);
            if (0 != preSet)
            {
                return preSet;
            }

            // Segments are compared one level at a time, with pos marking the current depth. The
            // first node whose decoded name equals the segment, ignoring case, wins.
            string[] arr = catalogPath.Split('/');
            long nRetPid = 0;
            foreach (TreeNode<CatalogTreeNode> tn in treeList)
            {
                if (UrlHelper.GetUrlDecode(tn.Value.Name).ToUpper() == arr[pos].ToUpper())
                {
                    // The search descends while more segments remain and the node has children.
                    // Otherwise the matched node's own id is returned, even if segments are left.
                    // For example, with news (id 3) containing sports (id 7), "news/sports"
                    // returns 7; if news had no children it would return 3.
                    if (arr.Length > pos + 1 && null != tn.Childs && 0 != tn.Childs.Count)
                    {
                        nRetPid = GetIDByCatPath(tn.Childs, catalogPath, pos + 1);
                        break;
                    }
                    else
                    {
                        nRetPid = tn.ID;
                        break;
                    }
                }
            }

            // 0 means nothing matched, and also results when a deeper segment fails, as with
            // "news/xyz". Callers cast the long to int.
            return nRetPid;
        }
        #endregion

        #region GetPosPath
        /// <summary>
        /// 获取样式属性内容
        /// </summary>
        /// <param name="content"></param>
        /// <param name="proName"></param>
        /// <param name="selectName"></param>
        /// <returns></returns>
        private string GetPosProPath(string content, string proName, string selectName)
        {

            // Finds a named property block in the stylesheet text and returns one option's value
            // from it. GetDivWidthModifyWin and GetModifyWin use it for width and offset defaults.
            TextManager textMgr = new TextManager();

            //-----获取所在Pro结点-------
            string proNode = textMgr.Test(content, @"""node:property_document""" + proName, @"""node:property_document""").FristClear().ToString().ToLower();

            //-----整理Propertys内容-------
            proNode = @"{""" + proNode.Replace(@"""node:property_document""" + proName, proName).Replace(@"""node:property_document""", @"""").Replace('}', '"') + "}|";

            // The pattern is built with string.Format, so {{3,}} becomes {3,}. It matches the
            // quoted "option value" marker followed by a colon and at least three characters.
            TempClear jsonItem = textMgr.Test(proNode, string.Format(@"(""{0}"":.{{3,}}[${0}])", @"""option value"""));
            // SecondClear then picks the entry for selectName under proName. An option that is not
            // present gives back whatever SecondClear returns for no match, which callers place
            // straight into the form.
            return jsonItem.SecondClear(proName, selectName).ToString();
        }

        /// <summary>
        /// 获取样式属性内容
        /// </summary>
        /// <param name="content"></param>
        /// <param name="proName"></param>
        /// <param name="selectName"></param>
        /// <returns></returns>
        private string GetPosPath(string content, string proName, string selectName)
        {

            // Like GetPosProPath, but the block starts at proName itself instead of at the
            // property marker plus proName. This suits node names such as "divContent-tag",
            // "div-tag" or a skin name.
            TextManager textMgr = new TextManager();

            //-----获取所在Pro结点-------
            string proNode = textMgr.Test(content, proName, @"""node:property_document""").FristClear().ToString().ToLower();

            //-----整理Propertys内容-------
            proNode = @"{""" + proNode.Replace(@"""node:property_document""", @"""").Replace('}', '"') + "}|";

            TempClear jsonItem = textMgr.Test(proNode, string.Format(@"(""{0}"":.{{3,}}[${0}])", @"""option value"""));
            return jsonItem.SecondClear(proName, selectName).ToString();
        }
        #endregion
        #endregion

        #region Plugin

        public string Name
        {
            // The plugin name is the language entry for "p_", so it follows the active language
            // table.
            get { return GetNodeName(_ResRrefix); }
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
        #endregion

        #region Lang
        public void SetCulture(string lang)
        {
            // The LanguageTable instance is not kept. Whatever its constructor does with lang is
            // the whole effect of this call.
            new LanguageTable(lang);
        }

        public string GetNodeName(string nodeKey)
        {
            LanguageTable manager = null;
            LangNode node = null;

            try
            {
                // A fresh table is read on every lookup, and the first node whose key equals
                // nodeKey exactly wins. A missing key gives an empty string, not an exception.
                manager = new LanguageTable(); node = (manager.V().Count != 0) ? manager.V().Find(delegate (LangNode thetry) { return (thetry.Key == nodeKey); }) : null;
                return (null == node) ? string.Empty : node.Name;
            }
            catch
            {
                // Any failure inside the lookup is replaced by one exception naming the key
                // ("参数{0}没有被找到", parameter not found), and the original exception is dropped.
                throw (new System.Exception(string.Format("参数{0}没有被找到", nodeKey)));
            }
        }

        public LangList GetNodeList()
        {
            // Returns the full node list of a fresh table, the same list GetNodeName searches.
            LanguageTable manager = new LanguageTable();
            return manager.V();
        }
        #endregion

        #region Rights
        public RightsList RegRights()
        {
            RightsList list = new RightsList();

            // Five rights are registered under the "p_" group, each using the same string as key
            // and name.
            list.Add(new Rights(_ResRrefix, "permit_big_modify", "permit_big_modify"));
            list.Add(new Rights(_ResRrefix, "permit_big_create", "permit_big_create"));
            list.Add(new Rights(_ResRrefix, "permit_site_modify", "permit_site_modify"));
            list.Add(new Rights(_ResRrefix, "permit_site_create", "permit_site_create"));
            list.Add(new Rights(_ResRrefix, "permit_site_browse", "permit_site_browse"));
            return list;
        }
        #endregion

        #region Nav
        public Any.Model.ChannelList RegTopbarChannel()
        {
            // No topbar channel is registered; the method returns null, not an empty list.
            return null;
        }

        public Any.Model.ChannelList RegToolbarChannel()
        {
            // The toolbar registration is an empty channel list, not null, so callers can iterate
            // it without a null check.
            Any.Model.ChannelList channelList = new Any.Model.ChannelList();

            return channelList;
        }

        #endregion
    }
    #endregion
}
