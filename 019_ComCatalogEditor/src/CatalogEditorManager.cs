/*
 * Serves the catalog tree editor of a web admin stage. It builds the editor page and its create
 * and modify dialogs as HTML and JSON strings, and handles the AJAX actions that create, modify,
 * move and delete catalog rows and rebuild the per-catalog article and product counts. The page
 * builders and the editing actions ask the permission proxy in permit first; a refusal is answered
 * with the block from GetCssAllowPath, wrapped in a status 2 result for the JSON methods. After a
 * successful create, modify, move or delete, the same sequence runs: two PluginManager calls,
 * ClearTree, and fresh tree rows from GetCatalogTreeHtml returned inside the result. Posted dialog
 * values arrive as one string that GetModel maps onto CatalogSite properties by reflection.
 */
using System;
using System.Text;
using System.Reflection;
using System.Collections.Generic;
using Any;
using Any.Model;
using Any.Com;
using Com_User;
using Any.Core;
using Any.Core.AOPProcessor;
using Any.Helper;
using Any.IO;
using Any.Engine;
using Any.Attribute;
using Any.Arithmetic;
using Any.Arithmetic.Tree;
using ORM = Any.Core.ORM;

namespace Com_CatalogEditor
{
    public partial class CatalogEditorManager : IWebStageToolbar, IWebStageTopbar, ILang, IPlugin, IRights
    {
        /// <summary>
        /// Every permission check in this class goes through this proxy, which AopManager builds
        /// around CatalogEditorPermit with PermissionProcessor. The bool from Browse, Create,
        /// Modify or Delete decides whether an action runs.
        /// </summary>
        private ICatalogEditorPermit permit = AopManager.CreateDynaProxy<ICatalogEditorPermit>(new CatalogEditorPermit(), new PermissionProcessor());

        public CatalogEditorManager() { }

        #region 获取内容编辑视图 +string GetCatalogEditor()
        /// <summary>
        /// Builds the full editor page: a body holding the catalog tree rows, followed by one
        /// script block with the layout, prompt, confirm, menu and AJAX handlers. WebStageManager
        /// then wraps that body and the CSS links with the toolbar. Without the browse right it
        /// returns only the no-rights head and the GetCssAllowPath block, not a page.
        /// </summary>
        public string GetCatalogEditor()
        {
            bool right = this.permit.Browse();
            if (!right)
            {
                return _dpfNoRightsHead + GetCssAllowPath();
            }

            // The three relative root paths feed the stylesheet links, the load URL and the AJAX
            // URL built further down.
            string cssRelativePath = IOHelper.GetRelativeRootPath(DefaultPath.Css);
            string tempRelative = IOHelper.GetRelativeRootPath(DefaultPath.TempHtml);
            string jsRelative = IOHelper.GetRelativeRootPath(DefaultPath.Js);
            StringBuilder strPage = new StringBuilder(_dpfPageHead);
            strPage.Append(_dpfPageCss);
            strPage.Append(_dpfPageHeadEnd);

            // Stylesheet links go into their own buffer because GetHtmlWithToolBar takes the CSS
            // and the body as separate arguments.
            StringBuilder csss = new StringBuilder();
            csss.Append(StringHelper.GetCssQuoteCode(string.Format(StringHelper.DefaultCssTemplateLinkCode, cssRelativePath)));
            csss.Append(StringHelper.GetCssQuoteCode(string.Format(_dpfIconCssLinkCode, jsRelative)));

            // Fragments are appended in markup order, so start and end fragments must stay paired
            // when a section is added or removed.
            strPage.Append(_dpfBodyStart);
            strPage.Append(_dpfDivEnd);
            strPage.Append(_dpfHeadStart);
            strPage.Append(_dpfHeadTitle);
            strPage.Append(_dpfHeadToolbar);
            strPage.Append(_dpfCleaner);
            strPage.Append(_dpfContentStart);
            strPage.Append(_dpfDivEnd);
            strPage.AppendFormat(_dpfTreeStart);
            strPage.Append(_dpfTreeTable);
            // The tree rows are rendered once here from the current tree; each successful edit
            // action also returns freshly rendered rows inside _dpfCreateSaveCallBack.
            strPage.Append(GetCatalogTreeHtml());
            strPage.Append(_dpfDivEnd);
            strPage.Append(_dpfDivEnd);
            strPage.Append(_dpfDivEnd);
            strPage.Append(_dpfDivEnd);
            strPage.Append(_dpfDivEnd);
            strPage.Append(_dpfBodyEnd);

            // The script is built as one string and wrapped by GetJavaScriptCode at the end, so
            // every fragment appended to strJs lands in the same script block.
            StringBuilder strJs = new StringBuilder(
                StringHelper.JavaScriptQuoteToken
            );

            strJs.Append(StringHelper.DefaultJQueryCode);
            strJs.Append(StringHelper.DefaultJavaScriptSplit);
            strJs.Append("var cssHeight=$(window).height();\r\n");
            strJs.Append(_dpfJsReady);
            strJs.AppendFormat(_dpfJsLayout);
            // Captions formatted into these templates come from GetNodeName; a language key with
            // no entry yields an empty caption rather than an error.
            strJs.AppendFormat(StringHelper.DefaultJSResizeCode, GetNodeName(_dpfBrowseTitle));
            strJs.AppendFormat(StringHelper.DefaultJquerySumbitCode);
            strJs.AppendFormat(StringHelper.DefaultJqueryClickCode);
            strJs.Append(_dpfJsBlockEnd);
            strJs.Append(_dpfJsMenuStart);
            strJs.AppendFormat(_dpfJsPrompt, GetNodeName(_dpfPromptCaption));
            strJs.AppendFormat(_dpfJsConfirm, GetNodeName(_dpfConfirmCaption));
            // The load URL is formatted twice: the temp HTML path goes into _dpfJsLoadUrl, and
            // that result goes into _dpfJsLoad.
            strJs.AppendFormat(_dpfJsLoad, string.Format(_dpfJsLoadUrl, tempRelative));

            StringBuilder menus = new StringBuilder();
            menus.AppendFormat(_dpfMenuStart);
            menus.Append(_dpfMenuItems);
            menus.AppendFormat(_dpfDivEnd);

            // Context menu data for the tree is a single root item named RootName, serialized to
            // JSON and shortened with GetShort before being formatted into the menu definition
            // script.
            List<TreeNode> itens = new List<TreeNode>();
            itens.Add(new TreeNode(1, RootName, 1, 1, 0, 0, null));
            string itensJson = StringHelper.GetShort(ConvertHelper.GetJsonFromObject<List<TreeNode>>(itens));
            strJs.AppendFormat(StringHelper.DefaultCssWaitJsCode);
            strJs.AppendFormat(StringHelper.DefaultMenuDefinedJsCode, itensJson);
            strJs.AppendFormat(StringHelper.DefaultCatalogTreeCode, menus.ToString());
            strJs.AppendFormat(StringHelper.DefaultJqueryClickCode);
            strJs.Append(_dpfJsBlockEnd);
            strJs.Append(_dpfJsTreeClick);
            // The tree click handler's AJAX URL is the temp HTML path formatted into
            // _dpfJsAjaxUrl; the data, success, delegate, paging and error fragments follow it in
            // order.
            strJs.AppendFormat(_dpfJsAjaxUrl, tempRelative);
            strJs.Append(_dpfJsAjaxData);
            strJs.Append(_dpfJsAjaxSuccess);
            strJs.Append(_dpfJsAjaxDelegate);
            strJs.Append(_dpfJsPaging);
            strJs.Append(_dpfJsAjaxError);
            strJs.Append(_dpfJsBlockEnd);

            strPage.Append(StringHelper.GetJavaScriptCode(strJs.ToString()));

            // The title key _dpfBrowseTitle is passed as is, while the CSS buffer and page body go
            // in as separate strings.
            IWebStage iweb = new WebStageManager();
            return iweb.GetHtmlWithToolBar(_dpfBrowseTitle, csss.ToString(), strPage.ToString());
        } 
        #endregion

        #region 获取创建窗体 +string GetCreateWin()
        /// <summary>
        /// Returns JSON for the create dialog. It gives status 1 with the rendered window and a
        /// translated caption, or status 2 with the GetCssAllowPath block when the create right is
        /// missing. The submit URL is built from catalogId and method through _dpfCreateUrl.
        /// </summary>
        public string GetCreateWin(string catalogId, int method)
        {
            bool right = this.permit.Create();
            WinResult temp = null;
            if (right)
            {
                StringBuilder result = new StringBuilder();
                IWebStage iweb = new WebStageManager();
                // There are two panels. cataPropertyNodes holds the type field, the channel radio
                // and the description field, and catePropertyNodes holds every other editable
                // model property.
                List<PannelProNode> cataPropertyNodes = new List<PannelProNode>();
                List<PannelProNode> catePropertyNodes = new List<PannelProNode>();
                cataPropertyNodes.Add(new PannelProNode(_dpfType, GetNodeName(_dpfTypeCaption), ParamsType.TextString, string.Empty, 99, true, string.Empty, null));
                // The channel radio offers the options keyed by _dpfCataChannelNav and
                // _dpfCataChannelPage with translated labels. _dpfCataChannel serves both as the
                // field name and as the caption key.
                cataPropertyNodes.Add(new PannelProNode(_dpfCataChannel, GetNodeName(_dpfCataChannel), ParamsType.RadioInt, string.Empty, 1, true, string.Empty, new List<string[]>() { new string[] { _dpfCataChannelNav, GetNodeName(_dpfCataChannelNavCaption) }, new string[] { _dpfCataChannelPage, GetNodeName(_dpfCataChannelPageCaption) } }));
                CatalogSiteBLL catalogSiteBLL = new CatalogSiteBLL();
                List<CatalogSite> clist = catalogSiteBLL.GetModelList();
                // ReflectHelper needs an instance to read the model type from, so an empty catalog
                // table gets a blank CatalogSite added to this list.
                if (clist.Count == 0)
                {
                    clist.Add(new CatalogSite());
                }
                string classPath = ReflectHelper.GetClassNameSpace(clist[0]);
                System.Type modelType = ReflectHelper.GetType(classPath);
                PropertyInfo[] properties = modelType.GetProperties();
                foreach (PropertyInfo pi in properties)
                {
                    // Properties whose upper-cased name equals any of these eight constants get no
                    // input field. The comparison uses pi.Name.ToUpper(), so a constant only
                    // matches if it is written in upper case.
                    if (_dpfBindName == pi.Name.ToUpper() || _dpfDateName == pi.Name.ToUpper() || _dpfDepthName == pi.Name.ToUpper() || _dpfIdName == pi.Name.ToUpper() || _dpfParentName == pi.Name.ToUpper() || _dpfSortName == pi.Name.ToUpper() || _dpfUrlName == pi.Name.ToUpper() || _dpfUserName == pi.Name.ToUpper())
                    {
                        continue;
                    }

                    // GetNodeName throws when the language lookup fails; the catch rewraps that
                    // with the property name so the failing key shows in the message.
                    try
                    {
                        // Only the description property goes into the first panel, as a textarea;
                        // every other property becomes a single-line text field in the second
                        // panel.
                        if (_dpfDescrName == pi.Name.ToUpper())
                        {
                            cataPropertyNodes.Add(new PannelProNode(pi.Name, GetNodeName(pi.Name), ParamsType.TextAreaString, string.Empty, 99, true, string.Empty, null));
                        }
                        else
                        {
                            catePropertyNodes.Add(new PannelProNode(pi.Name, GetNodeName(pi.Name), ParamsType.TextString, string.Empty, 99, true, string.Empty, null));
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(string.Format(_dpfPropertyTranslateError, pi.Name, ex.Message));
                    }
                }
                List<ModelWinPannelNode> nodes = new List<ModelWinPannelNode>();
                nodes.Add(new ModelWinPannelNode(GetNodeName(_dpfCatalogArgs), cataPropertyNodes));
                nodes.Add(new ModelWinPannelNode(GetNodeName(_dpfCateArgs), catePropertyNodes));

                // The window combines the create command, the submit caption, the submit URL, the
                // _dpfSubmited callback and both panels, and GetModelWinRandom renders it to HTML.
                ModelWin modelWindow = new ModelWin(_dpfCreateCommand, _dpfDefaultSubmitCaption, string.Format(_dpfCreateUrl, catalogId, method), _dpfSubmited, nodes);
                result.Append(iweb.GetModelWinRandom(modelWindow, true));
                temp = new WinResult(1, string.Empty, GetNodeName(_dpfCreateCaption), result.ToString());
            }
            else
            {
                temp = new WinResult(2, GetCssAllowPath());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(temp));
        }
        #endregion

        #region 获取修改窗体 +string GetModifyWin()
        /// <summary>
        /// Builds the same dialog as GetCreateWin, but prefilled from the catalog whose Id string
        /// equals catalogId. An unknown id returns status 0 with _dpfCatalogIdError before any
        /// panel is built. Stored values are URL-decoded before they are shown.
        /// </summary>
        public string GetModifyWin(string catalogId, int method)
        {
            bool right = this.permit.Modify();
            WinResult temp = null;
            if (right)
            {
                StringBuilder result = new StringBuilder();
                CatalogSiteBLL csBLL = new CatalogSiteBLL();
                List<CatalogSite> clist = csBLL.GetModelList();
                // The match compares strings, so catalogId must be the plain decimal form; "07"
                // does not match Id 7.
                CatalogSite selected = clist.Find(delegate(CatalogSite item) { return catalogId == item.Id.ToString(); });
                if (null == selected)
                {
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(new WinResult(0, _dpfCatalogIdError)));
                }
                IWebStage iweb = new WebStageManager();
                List<PannelProNode> cataPropertyNodes = new List<PannelProNode>();
                List<PannelProNode> catePropertyNodes = new List<PannelProNode>();
                // The type field is prefilled with the decoded Name of the selected catalog.
                cataPropertyNodes.Add(new PannelProNode(_dpfType, GetNodeName(_dpfTypeCaption), ParamsType.TextString, string.Empty, 99, true, UrlHelper.GetUrlDecode(selected.Name), null));

                List<string[]> catalogChannelNodes = new List<string[]>();
                // Both channel options are offered in either case; only their order changes. With
                // IsHidden 0 the nav option comes first, and with any other value the page option
                // comes first.
                if (selected.IsHidden == 0)
                {
                    catalogChannelNodes.Add(new string[] { _dpfCataChannelNav, GetNodeName(_dpfCataChannelNavCaption) });
                    catalogChannelNodes.Add(new string[] { _dpfCataChannelPage, GetNodeName(_dpfCataChannelPageCaption) });
                }
                else
                {
                    catalogChannelNodes.Add(new string[] { _dpfCataChannelPage, GetNodeName(_dpfCataChannelPageCaption) });
                    catalogChannelNodes.Add(new string[] { _dpfCataChannelNav, GetNodeName(_dpfCataChannelNavCaption) });
                }

                cataPropertyNodes.Add(new PannelProNode(_dpfCataChannel, GetNodeName(_dpfCataChannel), ParamsType.RadioInt, string.Empty, 1, true, string.Empty, catalogChannelNodes));

                if (clist.Count == 0)
                {
                    clist.Add(new CatalogSite());
                }
                string classPath = ReflectHelper.GetClassNameSpace(clist[0]);
                System.Type modelType = ReflectHelper.GetType(classPath);
                PropertyInfo[] properties = modelType.GetProperties();
                // caption and value are reused across iterations and reassigned before each use.
                object caption = string.Empty;
                string value = string.Empty;
                foreach (PropertyInfo pi in properties)
                {
                    if (_dpfBindName == pi.Name.ToUpper() || _dpfDateName == pi.Name.ToUpper() || _dpfDepthName == pi.Name.ToUpper() || _dpfIdName == pi.Name.ToUpper() || _dpfParentName == pi.Name.ToUpper() || _dpfSortName == pi.Name.ToUpper() || _dpfUrlName == pi.Name.ToUpper() || _dpfUserName == pi.Name.ToUpper())
                    {
                        continue;
                    }

                    try
                    {
                        // Caption lookup and value reading sit in separate try blocks, so a
                        // failure reports either _dpfPropertyTranslateError or
                        // _dpfPropertyInitError together with the property name.
                        caption = GetNodeName(pi.Name);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(string.Format(_dpfPropertyTranslateError, pi.Name, ex.Message));
                    }
                    try
                    {
                        if (_dpfDescrName == pi.Name.ToUpper())
                        {
                            // A null property value makes ToString throw, and the catch turns that
                            // into _dpfPropertyInitError for that property. Numbers and other
                            // non-string values are shown in their ToString form.
                            value = pi.GetValue(selected, null).ToString();
                            value = UrlHelper.GetUrlDecode(value);
                            cataPropertyNodes.Add(new PannelProNode(pi.Name, caption.ToString(), ParamsType.TextAreaString, string.Empty, 99, true, value, null));
                        }
                        else
                        {
                            value = pi.GetValue(selected, null).ToString();
                            value = UrlHelper.GetUrlDecode(value);
                            catePropertyNodes.Add(new PannelProNode(pi.Name, caption.ToString(), ParamsType.TextString, string.Empty, 99, true, value, null));
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(string.Format(_dpfPropertyInitError, pi.Name, ex.Message));
                    }
                }
                List<ModelWinPannelNode> nodes = new List<ModelWinPannelNode>();
                nodes.Add(new ModelWinPannelNode(GetNodeName(_dpfCatalogArgs), cataPropertyNodes));
                nodes.Add(new ModelWinPannelNode(GetNodeName(_dpfCateArgs), catePropertyNodes));

                ModelWin modelWindow = new ModelWin(_dpfModifyCommand, _dpfDefaultSubmitCaption, string.Format(_dpfModifyUrl, catalogId, method), _dpfSubmited, nodes);
                result.Append(iweb.GetModelWinRandom(modelWindow, true));
                temp = new WinResult(1, string.Empty, GetNodeName(_dpfModifyCaption), result.ToString());
            }
            else
            {
                temp = new WinResult(2, GetCssAllowPath());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(temp));
        }
        #endregion

        #region 获取树形所有节点,用于系统其他部分 +TreeNode<CatalogTreeNode> GetTreeNode(long id)
        /// <summary>
        /// Pass-through to CatalogEditorBLL for other parts of the system: two empty strings go in
        /// as the first arguments and id picks the node.
        /// </summary>
        public TreeNode<CatalogTreeNode> GetTreeNode(long id)
        {
            CatalogEditorBLL ceBLL = new CatalogEditorBLL();
            return ceBLL.GetTreeNode(string.Empty, string.Empty, id);
        }
        #endregion

        #region 获取树所有子节点,用于系统其他部分 +TreeList<CatalogTreeNode> GetTreeChilds(long id)
        /// <summary>
        /// Like GetTreeNode, but returns the child list of node id.
        /// </summary>
        public TreeList<CatalogTreeNode> GetTreeChilds(long id)
        {
            CatalogEditorBLL ceBLL = new CatalogEditorBLL();
            return ceBLL.GetTreeChilds(string.Empty, string.Empty, id);
        }
        #endregion

        #region 获取目录列表 +List<CatalogSite> GetCatalogList()
        /// <summary>
        /// Returns the CatalogSiteBLL model list unchanged; the dialogs and edit actions in this
        /// class load the same list directly.
        /// </summary>
        public List<CatalogSite> GetCatalogList()
        {
            CatalogSiteBLL catalogSiteBLL = new CatalogSiteBLL();
            return catalogSiteBLL.GetModelList();
        }
        #endregion

        #region 获取树 +TreeList<CatalogTreeNode> GetTree()
        /// <summary>
        /// Returns the tree for a plugin key. Inside this class, GetCatalogTreeHtml and Move ask
        /// with an empty key.
        /// </summary>
        public TreeList<CatalogTreeNode> GetTree(string pluginKey)
        {
            CatalogEditorBLL ceBLL = new CatalogEditorBLL();
            return ceBLL.GetTree(pluginKey, string.Empty);
        }
        #endregion

        #region 清空树 +void ClearTree(string pluginKey)

        /// <summary>
        /// Clears in a fixed order: CatalogPluginsBLL.ClearTemp with no id first, then the tree
        /// held for pluginKey. Edit actions call this after saving and before rendering the tree
        /// again with GetCatalogTreeHtml.
        /// </summary>
        public void ClearTree(string pluginKey)
        {
            CatalogPluginsBLL cpBLL = new CatalogPluginsBLL();
            cpBLL.ClearTemp();
            CatalogEditorBLL ceBLL = new CatalogEditorBLL();
            ceBLL.ClearTree(pluginKey, string.Empty);
        }

        #endregion

        #region 移动 +string Move(string catalogId, int pos)
        /// <summary>
        /// Swaps a catalog with its neighbour in the same sibling list. pos 1 takes the previous
        /// sibling and pos 2 the next, as found by GetMoveNode. The two Sort values are exchanged
        /// and both rows saved. A node already first with pos 1, or last with pos 2, returns status
        /// 0 without changes.
        /// </summary>
        public string Move(string catalogId, int pos)
        {
            AjaxResult result = null;
            try
            {
                bool right = this.permit.Modify();
                if (right)
                {
                    CatalogSiteBLL csBLL = new CatalogSiteBLL();
                    TreeNode<CatalogTreeNode> anotherNode = null;
                    // int.Parse throws for a non-numeric catalogId, and that ends in the catch
                    // below as a status 0 result.
                    TreeNode<CatalogTreeNode> currentNode = GetMoveNode(GetTree(string.Empty), int.Parse(catalogId), ref anotherNode, pos);
                    if (null == currentNode || (1 == pos && currentNode.IsHead) || (2 == pos && currentNode.IsFoot))
                    {
                        result = new AjaxResult(0, GetNodeName(_dpfModifyCaption));
                    }
                    else
                    {
                        List<CatalogSite> clist = csBLL.GetModelList();
                        CatalogSite current = clist.Find(delegate(CatalogSite value) { return currentNode.ID.ToString() == value.Id.ToString(); });
                        CatalogSite another = clist.Find(delegate (CatalogSite value) { return anotherNode.ID.ToString() == value.Id.ToString(); });
                        // Example: moving a node with Sort 5 up past a neighbour with Sort 3 gives
                        // the node 3 and the neighbour 5, so the pair changes places and every
                        // other row keeps its Sort.
                        current.Sort = (int)anotherNode.Sort;
                        another.Sort = (int)currentNode.Sort;
                        // Both Modify calls always run; status 1 is returned only when both report
                        // true.
                        bool ret1 = csBLL.Modify(current);
                        bool ret2 = csBLL.Modify(another);
                        if (ret1 && ret2)
                        {
                            // The plugins named by _minDataMethodDynamicHtml and
                            // _extendsDataMethodJsonHtml run their _excuteMethodNoneBasic method,
                            // then ClearTree follows. The same sequence follows every successful
                            // create, modify and delete in this class.
                            PluginManager minD = new PluginManager(_minDataMethodDynamicHtml);
                            minD.ExcuteMethodNone(_excuteMethodNoneBasic, null);
                            PluginManager extends = new PluginManager(_extendsDataMethodJsonHtml);
                            extends.ExcuteMethodNone(_excuteMethodNoneBasic, null);
                            ClearTree(string.Empty);
                            // The success result carries the freshly rendered tree rows inside
                            // _dpfCreateSaveCallBack.
                            result = new AjaxResult(1, string.Format(_dpfCreateSaveCallBack, GetCatalogTreeHtml()));
                        }
                        else
                        {
                            result = new AjaxResult(0, GetNodeName(_dpfModifyCaption));
                        }
                    }
                }
                else
                {
                    result = new AjaxResult(2, GetCssAllowPath());
                }
            }
            catch (Exception ex)
            {
                // Error reporting prefers the inner exception's message. The message is passed to
                // GetNodeName as a language key, so a message with no matching key turns into an
                // empty string in the output. If GetNodeName itself throws, the nested catch falls
                // back to the plain caption.
                try
                {
                    if (null != ex.InnerException && !string.IsNullOrEmpty(ex.InnerException.Message))
                    {
                        result = new AjaxResult(0, string.Format(_dpfCreateErrorCallBack, GetNodeName(_dpfModifyCaption), GetNodeName(ex.InnerException.Message)));
                    }
                    else
                    {
                        result = new AjaxResult(0, string.Format(_dpfCreateErrorCallBack, GetNodeName(_dpfModifyCaption), GetNodeName(ex.Message)));
                    }
                }
                catch
                {
                    result = new AjaxResult(0, GetNodeName(_dpfModifyCaption));
                }
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
        }
        #endregion

        #region 删除 +string Delete(string catalogId)
        /// <summary>
        /// Deletes one catalog after two guards: the id must parse to a non-zero int, and every
        /// entry from CatalogPluginsBLL.CheckDelete must be zero. GetTreeHtml offers the delete
        /// link only on nodes without children.
        /// </summary>
        public string Delete(string catalogId)
        {
            AjaxResult result = null;
            try
            {
                bool right = this.permit.Delete();
                if (right)
                {
                    int _catalogId = 0;
                    // TryParse leaves 0 for text that is not a number, so "0" and non-numeric ids
                    // are both rejected with _dpfCatalogIdError.
                    int.TryParse(catalogId, out _catalogId);
                    if (0 == _catalogId)
                    {
                        result = new AjaxResult(0, _dpfCatalogIdError);
                    }
                    else
                    {
                        CatalogPluginsBLL cpBLL = new CatalogPluginsBLL();
                        // CheckDelete maps keys to counts. The first entry with a non-zero value
                        // stops the delete, and its key is formatted into _dpfDelete; for example,
                        // an entry with value 3 blocks deletion and is named in the message.
                        Dictionary<string, int> checkDelete = cpBLL.CheckDelete(_catalogId);
                        foreach (KeyValuePair<string, int> kvp in checkDelete)
                        {
                            if (kvp.Value != 0)
                            {
                                result = new AjaxResult(0, string.Format(_dpfDelete, kvp.Key));
                                return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                            }
                        }

                        CatalogSiteBLL csBLL = new CatalogSiteBLL();
                        // The catalog row is deleted first. The related plugin records are deleted
                        // only after that succeeds, and the result of that second delete is not
                        // checked.
                        bool ret1 = csBLL.DeleteRecord(_catalogId);
                        if (ret1)
                        {
                            cpBLL.DeleteRecord(_catalogId);
                            PluginManager minD = new PluginManager(_minDataMethodDynamicHtml);
                            minD.ExcuteMethodNone(_excuteMethodNoneBasic, null);
                            PluginManager extends = new PluginManager(_extendsDataMethodJsonHtml);
                            extends.ExcuteMethodNone(_excuteMethodNoneBasic, null);
                            ClearTree(string.Empty);
                            result = new AjaxResult(1, string.Format(_dpfCreateSaveCallBack, GetCatalogTreeHtml()));
                        }
                        else
                        {
                            result = new AjaxResult(0, GetNodeName(_dpfDeleteCaption));
                        }
                    }
                }
                else
                {
                    result = new AjaxResult(2, GetCssAllowPath());
                }
            }
            catch (Exception ex)
            {
                try
                {
                    if (null != ex.InnerException && !string.IsNullOrEmpty(ex.InnerException.Message))
                    {
                        result = new AjaxResult(0, string.Format(_dpfCreateErrorCallBack, GetNodeName(_dpfDeleteCaption), GetNodeName(ex.InnerException.Message)));
                    }
                    else
                    {
                        result = new AjaxResult(0, string.Format(_dpfCreateErrorCallBack, GetNodeName(_dpfDeleteCaption), GetNodeName(ex.Message)));
                    }
                }
                catch
                {
                    result = new AjaxResult(0, GetNodeName(_dpfDeleteCaption));
                }
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
        }
        #endregion

        #region 创建节点 +string Create(string catalogId, string paras, string method, string randomID)
        /// <summary>
        /// Routes a create dialog submission by method. _dpfCataChannelPage goes to CreateNext,
        /// which inserts a sibling after the catalog, and _dpfChildKey goes to CreateChild, which
        /// inserts a child under it. Any other value returns status 2 with the GetCssAllowPath
        /// block. The permission checks run inside the two targets.
        /// </summary>
        public string Create(string catalogId, string paras, string method, string randomID)
        {
            AjaxResult result = null;
            try
            {
                if (_dpfCataChannelPage == method)
                {
                    return CreateNext(catalogId, paras, randomID);
                }
                if (_dpfChildKey == method)
                {
                    return CreateChild(catalogId, paras, randomID);
                }
                result = new AjaxResult(2, GetCssAllowPath());
            }
            catch (Exception ex)
            {
                try
                {
                    if (null != ex.InnerException && !string.IsNullOrEmpty(ex.InnerException.Message))
                    {
                        result = new AjaxResult(0, string.Format(_dpfCreateErrorCallBack, GetNodeName(_dpfCreateCaption), GetNodeName(ex.InnerException.Message)));
                    }
                    else
                    {
                        result = new AjaxResult(0, string.Format(_dpfCreateErrorCallBack, GetNodeName(_dpfCreateCaption), GetNodeName(ex.Message)));
                    }
                }
                catch
                {
                    result = new AjaxResult(0, GetNodeName(_dpfCreateCaption));
                }
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
        }
        #endregion

        #region 重置往来信息的数据统计 +string ResetCount()
        /// <summary>
        /// Rebuilds the per-catalog article and product count tables from scratch. Counts are
        /// computed in memory from full table reads. Then, inside one session transaction, all old
        /// ArticleCount and ProductCount rows are removed and one row per catalog is saved.
        /// Failures in that work are logged at ERROR level and returned as status 0 with the
        /// message.
        /// </summary>
        public string ResetCount()
        {
            AjaxResult result = null;
            try
            {
                bool right = this.permit.Modify();
                if (right)
                {
                    try
                    {
                        IORM orm = new ORMManager();
                        List<CatalogSite> clist = orm.FindAll<CatalogSite>(DBSource.Main);
                        List<Article> artList = orm.FindAll<Article>(DBSource.Main);
                        // Every catalog id starts at 0, so catalogs without articles still get a
                        // row with count 0. A duplicate catalog id makes Add throw, which the
                        // inner catch reports.
                        Dictionary<int, int> dicCase = new Dictionary<int, int>();
                        foreach (CatalogSite temp in clist)
                        {
                            dicCase.Add(temp.Id, 0);
                        }
                        // Articles whose CatalogId matches no catalog are skipped. Example: with
                        // catalogs 3 and 7 and articles in 3, 3, 7 and 9, catalog 3 gets 2,
                        // catalog 7 gets 1, and the article in 9 is not counted.
                        foreach (Article cse in artList)
                        {
                            if (dicCase.ContainsKey(cse.CatalogId))
                            {
                                dicCase[cse.CatalogId] = dicCase[cse.CatalogId] + 1;
                            }
                        }
                        IORMSession session = new ORMSessionManager();
                        session.BeginTransaction();
                        // The condition 1=1 matches every row, so all existing ArticleCount rows
                        // are removed before the new ones are saved in the same transaction.
                        session.RemoveBy<Any.Model.ArticleCount>(ORM.Expression.WhereDefine("1=1"));
                        foreach (CatalogSite temp in clist)
                        {
                            session.Save<Any.Model.ArticleCount>(new Any.Model.ArticleCount(1, temp.Id, dicCase[temp.Id]));
                        }

                        // Products are read through the orm instance rather than the session, and
                        // they are counted by the same rules as articles.
                        List<Product> productList = orm.FindAll<Product>(DBSource.Main);
                        Dictionary<int, int> dicProduct = new Dictionary<int, int>();
                        foreach (CatalogSite temp in clist)
                        {
                            dicProduct.Add(temp.Id, 0);
                        }
                        foreach (Product product in productList)
                        {
                            if (dicProduct.ContainsKey(product.CatalogId))
                            {
                                dicProduct[product.CatalogId] = dicProduct[product.CatalogId] + 1;
                            }
                        }
                        session.RemoveBy<Any.Model.ProductCount>(ORM.Expression.WhereDefine("1=1"));
                        foreach (CatalogSite temp in clist)
                        {
                            session.Save<Any.Model.ProductCount>(new Any.Model.ProductCount(1, temp.Id, dicProduct[temp.Id]));
                        }

                        // Nothing is committed before this call; an exception earlier skips the
                        // commit and goes to the inner catch.
                        session.CommitTransaction(DBSource.Main);
                        result = new AjaxResult(1, _dpfResetSuccessfulTemp);
                    }
                    catch (Exception ex)
                    {
                        // The inner catch covers the data work, while the outer catch is left for
                        // failures in the permission check and in GetCssAllowPath.
                        string msg = string.Format(_dpfCatalogErrorTemp, ex.Message);
                        ILog logger = new LogManager();
                        logger.Append(msg, LogLevel.ERROR);
                        result = new AjaxResult(0, msg);
                    }
                }
                else
                {
                    result = new AjaxResult(2, GetCssAllowPath());
                }
            }
            catch (Exception ex)
            {
                try
                {
                    if (null != ex.InnerException && !string.IsNullOrEmpty(ex.InnerException.Message))
                    {
                        // Unlike the other actions, the caption here is _dpfResetError used as is,
                        // not passed through GetNodeName.
                        result = new AjaxResult(0, string.Format(_dpfCreateErrorCallBack, _dpfResetError, GetNodeName(ex.InnerException.Message)));
                    }
                    else
                    {
                        result = new AjaxResult(0, string.Format(_dpfCreateErrorCallBack, _dpfResetError, GetNodeName(ex.Message)));
                    }
                }
                catch
                {
                    result = new AjaxResult(0, _dpfResetError);
                }
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
        }
        #endregion

        #region 修改当前节点 +string Modify(string catalogId, string paras, string randomID)
        /// <summary>
        /// Saves the dialog values over an existing catalog. The row keeps its ParentId and Sort,
        /// the user is the one online, and GetModel is told this is no new row, so the id stays
        /// selected.Id. A missing online user throws _dpfErrorInitCaption, which the catch below
        /// reports as status 0.
        /// </summary>
        public string Modify(string catalogId, string paras, string randomID)
        {
            AjaxResult result = null;
            try
            {
                bool right = this.permit.Modify();
                if (right)
                {
                    CatalogSiteBLL csBLL = new CatalogSiteBLL();
                    List<CatalogSite> clist = csBLL.GetModelList();
                    CatalogSite selected = clist.Find(delegate(CatalogSite value) { return catalogId == value.Id.ToString(); });
                    IUser user = new UserManager();
                    User userOne = user.GetUserOnline(null);
                    if (null == userOne)
                    {
                        throw new Exception(_dpfErrorInitCaption);
                    }
                    // The false argument selects GetModel's modify branch of the id rule, which
                    // uses selected.Id.
                    bool ret1 = csBLL.Modify(GetModel(clist, paras, selected.ParentId, selected.Sort, userOne.Id, false, selected.Id, randomID));
                    if (ret1)
                    {
                        PluginManager minD = new PluginManager(_minDataMethodDynamicHtml);
                        minD.ExcuteMethodNone(_excuteMethodNoneBasic, null);
                        PluginManager extends = new PluginManager(_extendsDataMethodJsonHtml);
                        extends.ExcuteMethodNone(_excuteMethodNoneBasic, null);
                        ClearTree(string.Empty);
                        result = new AjaxResult(1, string.Format(_dpfCreateSaveCallBack, GetCatalogTreeHtml()));
                    }
                    else
                    {
                        result = new AjaxResult(0, GetNodeName(_dpfModifyCaption));
                    }
                }
                else
                {
                    result = new AjaxResult(2, GetCssAllowPath());
                }
            }
            catch (Exception ex)
            {
                try
                {
                    if (null != ex.InnerException && !string.IsNullOrEmpty(ex.InnerException.Message))
                    {
                        result = new AjaxResult(0, string.Format(_dpfCreateErrorCallBack, GetNodeName(_dpfModifyCaption), GetNodeName(ex.InnerException.Message)));
                    }
                    else
                    {
                        result = new AjaxResult(0, string.Format(_dpfCreateErrorCallBack, GetNodeName(_dpfModifyCaption), GetNodeName(ex.Message)));
                    }
                }
                catch
                {
                    result = new AjaxResult(0, GetNodeName(_dpfModifyCaption));
                }
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
        }
        #endregion

        #region 创建当前节点之后 +string CreateNext(string catalogId, string paras, string randomID)
        /// <summary>
        /// Inserts a new catalog right after the given one under the same parent, or as a root
        /// entry when catalogId is "0". The id string must survive a round trip through int: "5"
        /// passes, but "05", " 5" and "abc" fail, because the parsed value printed back differs
        /// from the input.
        /// </summary>
        public string CreateNext(string catalogId, string paras, string randomID)
        {
            bool right = this.permit.Create();
            AjaxResult result = null;
            if (right)
            {
                int _catalogId = 0;
                int.TryParse(catalogId, out _catalogId);
                if (_catalogId.ToString() != catalogId)
                {
                    result = new AjaxResult(0, _dpfCatalogIdError);
                }
                else
                {
                    CatalogSiteBLL csBLL = new CatalogSiteBLL();
                    List<CatalogSite> clist = csBLL.GetModelList();
                    int parentId = 0;
                    // These are the defaults for catalogId "0": parent 0, Sort 1, and no shifting
                    // of other rows.
                    int sort = 1;
                    if (_catalogId != 0)
                    {
                        CatalogSite selected = clist.Find(delegate(CatalogSite value) { return _catalogId.ToString() == value.Id.ToString(); });
                        parentId = selected.ParentId;
                        sort = selected.Sort;
                        // ShiftSortsAfter is called with the selected node's Sort before the new node
                        // takes the next value. Example: selected Sort 4 gives the new node Sort 5
                        // under the same parent.
                        csBLL.ShiftSortsAfter(sort);
                        sort = sort + 1;
                    }
                    try
                    {
                        // The creating user must be online; otherwise _dpfErrorInitCaption is
                        // thrown and caught below.
                        IUser user = new UserManager();
                        User userOne = user.GetUserOnline(null);
                        if (null == userOne)
                        {
                            throw new Exception(_dpfErrorInitCaption);
                        }
                        // The true argument selects GetModel's new-row id rule; parentId and sort
                        // come from the branch above.
                        CatalogSite temp = GetModel(clist, paras, parentId, sort, userOne.Id, true, 0, randomID);

                        int ret = csBLL.Insert(temp);
                        // Insert returns the new row's id; only a positive id counts as
                        // created.
                        if (0 < ret)
                        {
                            CatalogPluginsBLL cpBLL = new CatalogPluginsBLL();
                            // ClearTemp is given the new catalog's id here, unlike the id-less
                            // ClearTemp that ClearTree runs.
                            cpBLL.ClearTemp(ret);
                            PluginManager minD = new PluginManager(_minDataMethodDynamicHtml);
                            minD.ExcuteMethodNone(_excuteMethodNoneBasic, null);
                            PluginManager extends = new PluginManager(_extendsDataMethodJsonHtml);
                            extends.ExcuteMethodNone(_excuteMethodNoneBasic, null);
                            ClearTree(string.Empty);
                            result = new AjaxResult(1, string.Format(_dpfCreateSaveCallBack, GetCatalogTreeHtml()));
                        }
                        else
                        {
                            result = new AjaxResult(0, GetNodeName(_dpfCreateCaption));
                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception message is tried as a language key first, and the raw
                        // message is returned when no translation exists. Unlike Move and Delete,
                        // this catch does not look at the inner exception.
                        string temp = GetNodeName(ex.Message);
                        if (string.IsNullOrEmpty(temp))
                        {
                            result = new AjaxResult(0, ex.Message);
                        }
                        else
                        {
                            result = new AjaxResult(0, GetNodeName(ex.Message));
                        }                        
                    }
                }
            }
            else
            {
                result = new AjaxResult(2, GetCssAllowPath());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
        }
        #endregion

        #region 创建当前节点之后子级 +string CreateChild(string catalogId, string paras, string randomID)
        /// <summary>
        /// Inserts a new catalog as the last child of the given one, or as a root entry when
        /// catalogId is "0". The id string follows the same exact round-trip rule as CreateNext. To
        /// find the last child, it builds a tree from the current catalog rows instead of calling
        /// GetTree.
        /// </summary>
        public string CreateChild(string catalogId, string paras, string randomID)
        {
            bool right = this.permit.Create();
            AjaxResult result = null;
            if (right)
            {
                int _catalogId = 0;
                int.TryParse(catalogId, out _catalogId);
                if (_catalogId.ToString() != catalogId)
                {
                    result = new AjaxResult(0, _dpfCatalogIdError);
                }
                else
                {
                    CatalogSiteBLL csBLL = new CatalogSiteBLL();
                    List<CatalogSite> clist = csBLL.GetModelList();
                    int parentId = 0;
                    int sort = 1;
                    if (_catalogId != 0)
                    {
                        CatalogSite selected = clist.Find(delegate(CatalogSite value) { return _catalogId.ToString() == value.Id.ToString(); });

                        // Every catalog becomes a CatalogTreeNode and the list is stored in the
                        // TreeManager under the empty key. Any earlier entry under that key is
                        // removed first, so Add receives the current rows; Get then returns them
                        // as a tree.
                        TreeManager<List<CatalogTreeNode>, CatalogTreeNode> ptm = new TreeManager<List<CatalogTreeNode>, CatalogTreeNode>();
                        List<CatalogTreeNode> nodes = new List<CatalogTreeNode>();
                        foreach (CatalogSite cst in clist)
                        {
                            nodes.Add(new CatalogTreeNode(cst.Id, cst.Name, cst.ParentId, cst.Sort, cst.Bind, cst.Url, 0, 0));
                        }

                        if (ptm.IsExist(string.Empty.ToLower()))
                        {
                            ptm.Remove(string.Empty.ToLower());
                        }
                        ptm.Add(string.Empty.ToLower(), nodes);
                        TreeList<CatalogTreeNode> pageType = ptm.Get(string.Empty.ToLower());

                        // The new node goes right after the selected catalog when it has no
                        // children, and otherwise right after its last direct child. Example:
                        // selected Sort 4 with last child Sort 6 shifts sorts after 6 and gives
                        // the new node 7; with no children it shifts after 4 and uses 5.
                        TreeNode<CatalogTreeNode> temp = GetLastChild(pageType, selected.Id);
                        parentId = selected.Id;
                        if (null == temp)
                        {
                            sort = selected.Sort;
                        }
                        else
                        {
                            sort = (int)temp.Sort;
                        }
                        // ShiftSortsAfter runs with the old value, and only after that is sort
                        // recomputed as that value plus one.
                        csBLL.ShiftSortsAfter(sort);
                        if (null == temp)
                        {
                            sort = selected.Sort + 1;
                        }
                        else
                        {
                            sort = (int)temp.Sort + 1;
                        }
                    }
                    // The steps from here match CreateNext: an online user check, GetModel with
                    // the new-row id rule, the insert, and the refresh when the returned id is
                    // positive.
                    try
                    {
                        IUser user = new UserManager();
                        User userOne = user.GetUserOnline(null);
                        if (null == userOne)
                        {
                            throw new Exception(_dpfErrorInitCaption);
                        }
                        CatalogSite temp = GetModel(clist, paras, parentId, sort, userOne.Id, true, 0, randomID);

                        int ret = csBLL.Insert(temp);
                        if (0 < ret)
                        {
                            CatalogPluginsBLL cpBLL = new CatalogPluginsBLL();
                            cpBLL.ClearTemp(ret);
                            PluginManager minD = new PluginManager(_minDataMethodDynamicHtml);
                            minD.ExcuteMethodNone(_excuteMethodNoneBasic, null);
                            PluginManager extends = new PluginManager(_extendsDataMethodJsonHtml);
                            extends.ExcuteMethodNone(_excuteMethodNoneBasic, null);
                            ClearTree(string.Empty);
                            result = new AjaxResult(1, string.Format(_dpfCreateSaveCallBack, GetCatalogTreeHtml()));
                        }
                        else
                        {
                            result = new AjaxResult(0, GetNodeName(_dpfCreateCaption));
                        }
                    }
                    catch (Exception ex)
                    {
                        string temp = GetNodeName(ex.Message);
                        if (string.IsNullOrEmpty(temp))
                        {
                            result = new AjaxResult(0, ex.Message);
                        }
                        else
                        {
                            result = new AjaxResult(0, GetNodeName(ex.Message));
                        }
                    }
                }
            }
            else
            {
                result = new AjaxResult(2, GetCssAllowPath());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
        }
        #endregion

        #region 获取需授权进入目录管理的Html字符串 -string GetCssAllowPath() 
        /// <summary>
        /// Returns the template stylesheet link followed by StringHelper.AllowDefaultCatalogEditor
        /// for a visitor who is not logged in, or by StringHelper.NullString for a logged-in user.
        /// This is the content of every refusal in the class.
        /// </summary>
        private string GetCssAllowPath()
        {
            string cssTempRelative = IOHelper.GetRelativeRootPath(DefaultPath.Css);
            IUser user = new UserManager();
            if (!user.IsLogin(null))
            {
                return StringHelper.GetCssQuoteCode(string.Format(StringHelper.DefaultCssTemplateLinkCode, cssTempRelative)) + StringHelper.AllowDefaultCatalogEditor;
            }
            return StringHelper.GetCssQuoteCode(string.Format(StringHelper.DefaultCssTemplateLinkCode, cssTempRelative)) + StringHelper.NullString;
        } 
        #endregion

        #region 获取目录栏目Model -CatalogSite GetModel(List<CatalogSite> clist, string paras, int _catalogParentId, int _catalogSort, int _userId, bool _catalogNext, int _catalogId, string randomID)
        /// <summary>
        /// Maps the posted dialog fields onto a CatalogSite by reflection and returns it. The
        /// object returned is clist[0] itself, changed in place, so properties this method does not
        /// set keep the first catalog's values. Properties matching the id, parent, sort, date and
        /// user constants come from the arguments; the rest are read from the posted string by
        /// field name.
        /// </summary>
        private CatalogSite GetModel(List<CatalogSite> clist, string paras, int _catalogParentId, int _catalogSort, int _userId, bool _catalogNext, int _catalogId, string randomID)
        {
            try
            {
                // When the list is empty, a blank CatalogSite is added so there is an object to
                // fill; the id rule below then assigns 1 if its Name is null or empty.
                if (clist.Count == 0)
                {
                    clist.Add(new CatalogSite());
                }
                CatalogSite temp = clist[0];
                string classPath = ReflectHelper.GetClassNameSpace(clist[0]);
                System.Type modelType = ReflectHelper.GetType(classPath);
                PropertyInfo[] properties = modelType.GetProperties();
                object[] objAtts = null;
                DbFieldAttribute dbFieldAtt = null;
                TextManager tm = new TextManager();
                // The whole posted string is wrapped in _dpfThirdName and _dpfTempSplit and parsed
                // once with _dpfMidName, and each field is then pulled out of postedFields by
                // name.
                TempClear postedFields = tm.Test(_dpfThirdName + paras + _dpfTempSplit, _dpfMidName);
                string str = string.Empty;
                string val = string.Empty;
                string val2 = string.Empty;
                string name = string.Empty;
                foreach (PropertyInfo pi in properties)
                {
                    // Field names combine the property name and randomID through _dpfFieldName, so
                    // the randomID that named the dialog's inputs has to be passed back here.
                    name = string.Format(_dpfFieldName, pi.Name, randomID);
                    if (_dpfIdName == pi.Name.ToUpper())
                    {
                        // The id gets 1 when the list holds only the blank placeholder. For a new
                        // row it gets count + 1, for example 5 when 4 catalogs exist, though the
                        // store gives a new row its own id. On modify it gets _catalogId.
                        pi.SetValue(temp, (1 == clist.Count && string.IsNullOrEmpty(clist[0].Name)) ? 1 : (_catalogNext ? clist.Count + 1 : _catalogId), null);
                    }
                    else if (_dpfParentName == pi.Name.ToUpper())
                    {
                        pi.SetValue(temp, _catalogParentId, null);
                    }
                    else if (_dpfSortName == pi.Name.ToUpper())
                    {
                        pi.SetValue(temp, _catalogSort, null);
                    }
                    else if (_dpfDescrName == pi.Name.ToUpper())
                    {
                        // The description is read from up to three posted parts: the base field,
                        // the same name with _dpfRight appended, and the same name with
                        // _dpfUrlConvert appended. Each part is decoded, gets the three
                        // replacements, and is re-encoded. The extra parts are joined on with
                        // _dpfRightSymbol only when the base part is non-empty.
                        str = postedFields.ThirdClear(_dpfLeft, _dpfRightStart + name).ToString();
                        val = postedFields.ThirdClear(_dpfLeft, _dpfRightStart + name + _dpfRight).ToString();
                        val2 = postedFields.ThirdClear(_dpfLeft, _dpfRightStart + name + _dpfUrlConvert).ToString();
                        str = UrlHelper.GetUrlDecode(str);
                        str = str.Replace(_dpfSumMid, _dpfSumReplace).Replace(_dpfSumLeft, _dpfSumRight).Replace(_dpfSumRightOld, _dpfSumRight);
                        str = UrlHelper.GetUrlEncode(str);
                        if (!string.IsNullOrEmpty(str))
                        {
                            if (!string.IsNullOrEmpty(val))
                            {
                                val = UrlHelper.GetUrlDecode(val);
                                val = val.Replace(_dpfSumMid, _dpfSumReplace).Replace(_dpfSumLeft, _dpfSumRight).Replace(_dpfSumRightOld, _dpfSumRight);
                                val = UrlHelper.GetUrlEncode(val);
                                str = str + _dpfRightSymbol + val;
                            }

                            if (!string.IsNullOrEmpty(val2))
                            {
                                val2 = UrlHelper.GetUrlDecode(val2);
                                val2 = val2.Replace(_dpfSumMid, _dpfSumReplace).Replace(_dpfSumLeft, _dpfSumRight).Replace(_dpfSumRightOld, _dpfSumRight);
                                val2 = UrlHelper.GetUrlEncode(val2);
                                str = str + _dpfRightSymbol + val2;
                            }                            
                        }
                        pi.SetValue(temp, string.IsNullOrEmpty(str) ? string.Empty : str, null);
                    }
                    else if (_dpfDateName == pi.Name.ToUpper())
                    {
                        // The date is the current time at save, converted by
                        // DateHelper.GetLongFromDate, for both create and modify.
                        pi.SetValue(temp, DateHelper.GetLongFromDate(DateTime.Now), null);
                    }
                    else if (_dpfUserName == pi.Name.ToUpper())
                    {
                        pi.SetValue(temp, _userId, null);
                    }
                    else
                    {
                        // Other properties are filled only when they carry a DbFieldAttribute;
                        // those without it keep whatever clist[0] held.
                        objAtts = pi.GetCustomAttributes(typeof(DbFieldAttribute), false);
                        if (objAtts.Length > 0)
                        {
                            dbFieldAtt = objAtts[0] as DbFieldAttribute;
                            str = postedFields.ThirdClear(_dpfLeft, _dpfRightStart + name).ToString();
                            str = UrlHelper.GetUrlDecode(str);
                            str = str.Replace(_dpfSumMid, _dpfSumReplace).Replace(_dpfSumLeft, _dpfSumRight).Replace(_dpfSumRightOld, _dpfSumRight);

                            // The column type comes from the last entry of the attribute's History
                            // JSON list; an empty list makes the index -1, and the lookup throws.
                            List<DbField> history = ConvertHelper.GetObjectFromJson<List<DbField>>(dbFieldAtt.History);
                            if (DbDataType.SqlInt.ToUpper() == history[history.Count - 1].Type.ToUpper() || DbDataType.Int.ToUpper() == history[history.Count - 1].Type.ToUpper())
                            {
                                // An empty int or long input falls back to parsing
                                // _dpfCataChannelNav, and non-numeric input makes Parse throw.
                                pi.SetValue(temp, int.Parse(string.IsNullOrEmpty(str) ? _dpfCataChannelNav : str), null);
                            }
                            else if (DbDataType.BigInteger.ToUpper() == history[history.Count - 1].Type.ToUpper())
                            {
                                pi.SetValue(temp, long.Parse(string.IsNullOrEmpty(str) ? _dpfCataChannelNav : str), null);
                            }
                            else if (DbDataType.Nvarchar.ToUpper() == history[history.Count - 1].Type.ToUpper())
                            {
                                // Only the bind property gets the extra _dpfDescrMid replacement.
                                // Nvarchar text is stored decoded, whereas the description above
                                // is re-encoded.
                                if (_dpfBindName == pi.Name.ToUpper())
                                {
                                    str = str.Replace(_dpfDescrMid, _dpfDescrReplace);
                                }
                                pi.SetValue(temp, str, null);
                            }
                            else if (DbDataType.DateTime.ToUpper() == history[history.Count - 1].Type.ToUpper())
                            {
                                // DateTime.Parse uses the current culture and throws on empty
                                // input. Column types other than these four leave the property
                                // with clist[0]'s value.
                                pi.SetValue(temp, DateTime.Parse(str), null);
                            }
                        }
                    }
                }
                return temp;
            }
            catch (Exception ex)
            { 
                // Exceptions raised by reflection calls arrive wrapped, so the inner exception is
                // rethrown when present; with throw ex the reported stack trace starts in this
                // method.
                if (null != ex.InnerException)
                {
                    throw ex.InnerException;
                }
                throw ex;
            }
        }
        #endregion

        #region 获取目录树Html -string GetCatalogTreeHtml()
        /// <summary>
        /// Renders the tree rows, or a single placeholder row with a create link when the tree is
        /// empty or its first node has an empty Name. The placeholder link passes
        /// _dpfCataChannelNav as its argument.
        /// </summary>
        private string GetCatalogTreeHtml()
        {
            StringBuilder html = new StringBuilder();
            TreeList<CatalogTreeNode> tree = GetTree(string.Empty);
            if (tree.Count != 0 && !string.IsNullOrEmpty(tree[0].Value.Name))
            {
                html.Append(GetTreeHtml(tree, 0, new List<bool[]>()));
            }
            else
            {
                html.AppendFormat(_dpfTreeEmptyRow, _dpfTreeEmptyId);
                html.Append(_dpfTreeEmptyCell);
                html.AppendFormat(_dpfTreeEmptyLink, GetNodeName(_dpfRightsCreate) + _dpfTreeEmptySuffix, _dpfCataChannelNav);
                html.Append(_dpfDivEnd);
                html.Append(_dpfDivEnd);
            }
            return html.ToString();
        }
        #endregion

        #region 递归生成目录树Html -string GetTreeHtml(TreeList<CatalogTreeNode> tree, int index, List<bool[]> levels)
        /// <summary>
        /// Writes one row per node, depth-first, with each node's children right after it. levels
        /// is a stack of {IsHead, IsFoot} for the ancestors: a node at depth d reads entries 0 to
        /// d-1 and draws a blank where that ancestor was the last of its siblings, and a line
        /// otherwise. Each node pushes its own entry before recursing and pops it afterwards, so
        /// the stack holds one entry per ancestor.
        /// </summary>
        private string GetTreeHtml(TreeList<CatalogTreeNode> tree, int index, List<bool[]> levels)
        {
            StringBuilder html = new StringBuilder();
            string id = string.Empty;
            foreach (TreeNode<CatalogTreeNode> node in tree)
            {
                index++;
                id = node.Value.ID.ToString();
                html.AppendFormat(_dpfTreeRow, id);
                html.Append(string.Concat(_dpfTreeIdStart, node.ID, _dpfTreeTagEnd));
                if (node.Depth == 0)
                {
                    // The condition reduces to IsFoot. The last sibling gets the last-folder or
                    // last-leaf image, and any other node gets the folder image or _dpfChildKey.
                    if (node.IsHead && node.IsFoot || node.IsFoot)
                    {
                        html.AppendFormat(_dpfTreeImage, node.Childs.Count != 0 ? _dpfTreeLastFolder : _dpfTreeLastLeaf);
                    }
                    else
                    {
                        html.AppendFormat(_dpfTreeImage, node.Childs.Count != 0 ? _dpfTreeFolder : _dpfChildKey);
                    }
                }
                else
                {
                    for (int i = 0; i < node.Depth; i++)
                    {
                        if (levels[i][1])
                        {
                            html.Append(_dpfTreeBlank);
                        }
                        else
                        {
                            html.Append(_dpfTreeLine);
                        }
                    }
                    // For deeper nodes the head and middle branches pick the same images; only the
                    // last sibling differs.
                    if (node.IsHead && node.IsFoot || node.IsFoot)
                    {
                        html.AppendFormat(_dpfTreeImage, node.Childs.Count != 0 ? _dpfTreeLastFolder : _dpfTreeLastLeaf);
                    }
                    else if (node.IsHead)
                    {
                        html.AppendFormat(_dpfTreeImage, node.Childs.Count != 0 ? _dpfTreeFolder : _dpfChildKey);
                    }
                    else
                    {
                        html.AppendFormat(_dpfTreeImage, node.Childs.Count != 0 ? _dpfTreeFolder : _dpfChildKey);
                    }
                }
                levels.Add(new bool[] { node.IsHead, node.IsFoot });
                // Names are stored URL-encoded, so they are decoded and then HTML-encoded; markup
                // characters in a name show as text.
                html.Append(_dpfTreeNameStart + System.Net.WebUtility.HtmlEncode(UrlHelper.GetUrlDecode(node.Value.Name)) + _dpfTreeTagEnd);
                html.AppendFormat(_dpfTreeMenuStart + id + _dpfTreeMenuEnd);
                html.Append(_dpfTreeCell);
                // Each row's links carry node.ID. Move down is left out on the last sibling, move
                // up on the first, and delete on any node with children, which matches the head
                // and foot guards in Move.
                html.AppendFormat(_dpfCreateNextLink, GetNodeName(_dpfNodeCreateNext), node.ID);
                html.AppendFormat(_dpfCreateChildLink, GetNodeName(_dpfNodeCreateChild), node.ID);
                html.AppendFormat(_dpfModifyLink, GetNodeName(_dpfNodeModify), node.ID);
                html.Append(_dpfDivEnd);
                html.Append(_dpfTreeCell);
                if (!node.IsFoot)
                {
                    html.AppendFormat(_dpfMoveDownLink, GetNodeName(_dpfNodeMoveDown), node.ID);
                }
                html.Append(_dpfDivEnd);
                html.Append(_dpfTreeCell);
                if (!node.IsHead)
                {
                    html.AppendFormat(_dpfMoveUpLink, GetNodeName(_dpfNodeMoveUp), node.ID);
                }
                html.Append(_dpfDivEnd);
                html.Append(_dpfTreeCell);
                if (null == node.Childs || node.Childs.Count <= 0)
                {
                    html.AppendFormat(_dpfDeleteLink, GetNodeName(_dpfRightsDelete), node.ID);
                }
                html.Append(_dpfDivEnd);
                html.Append(_dpfDivEnd);
                html.Append(_dpfDivEnd);
                if (null != node.Childs && node.Childs.Count > 0)
                {
                    html.Append(GetTreeHtml(node.Childs, index, levels));
                }
                levels.RemoveAt(levels.Count - 1);
            }
            return html.ToString();
        }
        #endregion

        #region 获取移动节点及相邻节点 -TreeNode<CatalogTreeNode> GetMoveNode(TreeList<CatalogTreeNode> tree, int id, ref TreeNode<CatalogTreeNode> anotherNode, int pos)
        /// <summary>
        /// Searches the tree depth-first for id, returns its node, and sets anotherNode to the
        /// sibling to swap with. pos 1 looks at the entry before the node in the same list, and pos
        /// 2 at the entry after it. That neighbour counts only when the node is not head (or foot)
        /// and the neighbour has the same Depth; otherwise anotherNode becomes an empty TreeNode.
        /// At the list's first or last position, anotherNode is left as it was.
        /// </summary>
        private TreeNode<CatalogTreeNode> GetMoveNode(TreeList<CatalogTreeNode> tree, int id, ref TreeNode<CatalogTreeNode> anotherNode, int pos)
        {
            TreeNode<CatalogTreeNode> currentNode = null;
            for (int i = 0; i < tree.Count; i++)
            {
                if (id == tree[i].ID)
                {
                    currentNode = tree[i];
                }
                else if (null != tree[i].Childs && tree[i].Childs.Count > 0)
                {
                    // Reset before each descent, so a neighbour set while searching an earlier
                    // branch does not carry into this one.
                    anotherNode = null;
                    currentNode = GetMoveNode(tree[i].Childs, id, ref anotherNode, pos);
                }
                if (null != currentNode)
                {
                    // A neighbour found at a deeper level ends the search. When the deeper call
                    // found the node without a neighbour, the checks below run again with this
                    // level's index i.
                    if (null != anotherNode)
                    {
                        break;
                    }
                    if (1 == pos)
                    {
                        if (i == 0)
                        {
                            break;
                        }
                        if (!currentNode.IsHead && tree[i - 1].Depth == currentNode.Depth)
                        {
                            anotherNode = tree[i - 1];
                            break;
                        }
                        anotherNode = new TreeNode<CatalogTreeNode>();
                        break;
                    }
                    // Any pos other than 1 or 2, and pos 2 at the last position, end the search
                    // with anotherNode unchanged.
                    if (2 != pos || tree.Count - 1 == i)
                    {
                        break;
                    }
                    if (!currentNode.IsFoot && tree[i + 1].Depth == currentNode.Depth)
                    {
                        anotherNode = tree[i + 1];
                        break;
                    }
                    anotherNode = new TreeNode<CatalogTreeNode>();
                    break;
                }
            }
            return currentNode;
        }
        #endregion

        #region 获取子级最后节点 -TreeNode<CatalogTreeNode> GetLastChild(TreeList<CatalogTreeNode> tree, int parentId)
        /// <summary>
        /// Searches depth-first for the first list holding a node whose ParentID equals parentId
        /// and returns that list's last entry, the last direct child of parentId. Example: a child
        /// list [A, B, C] gives C. Returns null when parentId has no children.
        /// </summary>
        private TreeNode<CatalogTreeNode> GetLastChild(TreeList<CatalogTreeNode> tree, int parentId)
        {
            TreeNode<CatalogTreeNode> lastNode = null;
            for (int i = 0; i < tree.Count; i++)
            {
                if (parentId == tree[i].ParentID)
                {
                    lastNode = tree[tree.Count - 1];
                }
                else if (null != tree[i].Childs && tree[i].Childs.Count > 0)
                {
                    lastNode = GetLastChild(tree[i].Childs, parentId);
                }
                if (null != lastNode)
                {
                    break;
                }
            }
            return lastNode;
        }
        #endregion

        #region 插件 +string Name
        /// <summary>
        /// The plugin's display name is the translated browse title.
        /// </summary>
        public string Name
        {
            get
            {
                return GetNodeName(_dpfBrowseTitle);
            }
        }

        /// <summary>
        /// Does nothing for any version.
        /// </summary>
        public void Update(string version)
        {
        }

        /// <summary>
        /// Runs the create-table SQL of CatalogSite and CatalogPlugins in one session transaction,
        /// committed together to DBSource.Main at the end.
        /// </summary>
        public void Install()
        {
            IORMSession session = new ORMSessionManager();
            session.BeginTransaction();
            session.ExecuteSql(new CatalogSite().ToCreateString());
            session.ExecuteSql(new CatalogPlugins().ToCreateString());
            session.CommitTransaction(DBSource.Main);
        }

        public void Uninstall()
        {
        }
        #endregion

        #region 语言 +string GetNodeName(string nodeKey)
        /// <summary>
        /// Constructs CatalogEditorLang with the language and discards the instance, so any effect
        /// comes from that constructor.
        /// </summary>
        public void SetCulture(string lang)
        {
            new CatalogEditorLang(lang);
        }

        /// <summary>
        /// Looks up nodeKey by exact, case-sensitive key in the language list and returns its Name.
        /// It returns an empty string when the list is empty or holds no such key. Any exception
        /// becomes a new one formatted with _dpfLangError and the key. CreateNext and CreateChild
        /// rely on the empty result to fall back to raw messages.
        /// </summary>
        public string GetNodeName(string nodeKey)
        {
            try
            {
                CatalogEditorLang lang = new CatalogEditorLang();
                LangNode node = lang.GetLangList().Count != 0 ? lang.GetLangList().Find(delegate(LangNode value) { return nodeKey == value.Key; }) : null;
                return null == node ? string.Empty : node.Name;
            }
            catch
            {
                throw new Exception(string.Format(_dpfLangError, nodeKey));
            }
        }

        /// <summary>
        /// Returns the full language list from a new CatalogEditorLang.
        /// </summary>
        public LangList GetNodeList()
        {
            CatalogEditorLang lang = new CatalogEditorLang();
            return lang.GetLangList();
        }
        #endregion

        #region 权限 +RightsList RegRights()
        /// <summary>
        /// Registers four rights under the browse title group: browse, create, modify and delete,
        /// each with its caption key.
        /// </summary>
        public RightsList RegRights()
        {
            RightsList rights = new RightsList();
            rights.Add(new Rights(_dpfBrowseTitle, _dpfRightsBrowse, _dpfBrowseCaption));
            rights.Add(new Rights(_dpfBrowseTitle, _dpfRightsCreate, _dpfCreateCaption));
            rights.Add(new Rights(_dpfBrowseTitle, _dpfRightsModify, _dpfModifyCaption));
            rights.Add(new Rights(_dpfBrowseTitle, _dpfRightsDelete, _dpfDeleteCaption));
            return rights;
        }
        #endregion

        #region 栏目 +ChannelList RegToolbarChannel()
        /// <summary>
        /// Returns null, so this plugin adds no top bar entries.
        /// </summary>
        public ChannelList RegTopbarChannel()
        {
            return null;
        }

        /// <summary>
        /// Adds one toolbar entry pointing at _dpfToolbarUrl, with no sub-entries.
        /// </summary>
        public ChannelList RegToolbarChannel()
        {
            ChannelList channels = new ChannelList();
            channels.Add(new ChannelNode(_dpfToolbarName, _dpfToolbarUrl, null));
            return channels;
        }
        #endregion
    }
}
