/*
 * Builds the server side of a style-editor screen: the first page's script and markup, paged grid
 * data as JSON, and JSON payloads for the create, modify, copy and delete pop-up windows. Most
 * public methods first ask the permission proxy iPermit (Browse, Create, Modify or Delete).
 * Refused window requests return status 2, caught exceptions return status 0, and success returns
 * status 1. Style data is read through StyleEditorData under Const.DataBaseAlisaName, after the
 * catalog path is normalised by CatalogHelper and TreeHelper. The rows field is shared between
 * calls: GetStyleEditor seeds it from the first style count only while it is still -1, and
 * GetDataPaging passes it by ref to the paging query.
 */
namespace Com_StyleEditor
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Text;
    using Any;
    using Any.Arithmetic;
    using Any.Arithmetic.Tree;
    using Any.Com;
    using Any.Core;
    using Any.Engine;
    using Any.Helper;
    using Any.IO;

    /// <summary>
    /// StyleEditor功能管理类
    /// </summary>
    public partial class StyleEditorManager : IWebStageToolbar, IWebStageTopbar, ILang, IPlugin, IRights
    {
        #region 变量声明

        /// <summary>
        /// 权限接口
        /// </summary>
        private IStyleEditorPermit iPermit = AopManager.CreateDynaProxy<IStyleEditorPermit>(new StyleEditorPermit(), new Any.Core.AOPProcessor.PermissionProcessor());

        /// <summary>
        /// 文本行数
        /// </summary>
        private int rows = -1;

        /// <summary>
        /// 样式表字符串
        /// </summary>
        private string dbNameCss = "style.css";

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public StyleEditorManager()
        {
        }
        #endregion

        #region 方法

        /// <summary>
        /// 获取获取菜单列表树的HTML代码
        /// </summary>
        /// <param name="catalogPath">菜单目录的相对逻辑路径</param>
        /// <returns>菜单列表树的HTML代码</returns>
        public string GetStyleEditor(string catalogPath)
        {
            ///1. 安全校验 
            ///
            bool blReturn = this.iPermit.Browse();
            
            // A Browse refusal returns before any data access, so the caller gets a winFace
            // fragment with the no-rights markup instead of the page built below.
            if (!blReturn)
            {
                return "<div id=\"winFace\">" + GetNoRightHtml();
            }
            

            ///2. 定义变量 
            /// 
            ///===============================================================================================================
            string appPathStyleEditor = IOHelper.GetRelativeRootPath(Const.DataAppKey);

            /// 依赖文件根目录
            string pageRootPath = IOHelper.GetRelativeRootPath(string.Format(Const.CodePageRootfiles, dbNameCss));

            #region css涉及到的变量
         
            /// <summary>
            /// 输出到前台的字符串
            /// </summary>
            StringBuilder sb = new StringBuilder();
            // sbJb collects the header assignment built further down; sbJs stays empty and is
            // passed through as the third script block of the page init.
            StringBuilder sbJb = new StringBuilder();
            StringBuilder sbJs = new StringBuilder();
            
            /// <summary>
            /// 树型结构
            /// </summary>
            TreeList<CatalogTreeNode> treeListCatalog = GetTypeList();

            // A null path becomes empty, so GetSelectedIndex, InitStyleEditor and
            // EncodeScriptString all receive a string rather than null.
            catalogPath = (string.IsNullOrEmpty(catalogPath)) ? string.Empty : catalogPath;

            ///获得需要的变量
            int selectedIndex = GetSelectedIndex(treeListCatalog, catalogPath,0);

            ///数据库操作对象 
            StyleEditorData db = new StyleEditorData();

            ///初始化数据表 
            var styleList = db.InitStyleEditor(Const.DataBaseAlisaName, catalogPath);

            ///判断数据集内容 
            rows = (-1 == rows) ? styleList.Count : rows;
            
            /// 主逻辑 
            sb.Append("function initWebGrid(){");
            // Generated display flags: the menu is hidden (0), and the toolbar and top bar are
            // shown (1).
            sb.Append(string.Format("setDisplay(\"MMenu\",{0});", 0));
            sb.Append(string.Format("setDisplay(\"MToolbar\",{0});", 1));
            sb.Append(string.Format("setDisplay(\"MTop\",{0});", 1));
            sb.Append("}\r\n");

            ///Begin：树型结构选中处理 
            sb.Append("function bindWebGridTypes() { ");
            // The inner setHtmlContent call is formatted first and inserted as {0}, so the script
            // looks up spnMain and then fills it with pageRootPath in one statement.
            sb.Append(string.Format("var styleEditorGrid=document.getElementById(\"spnMain\");{0}", string.Format("setHtmlContent(styleEditorGrid,'{0}');", pageRootPath)));
            // The application root path is stored as a rootPath property on the MTop element,
            // where client scripts can read it.
            sb.Append(string.Format("document.getElementById(\"MTop\").rootPath=\"{0}\";", appPathStyleEditor));

            ///窗体内容 
            StringBuilder sbHtml = new StringBuilder();
            // This markup is placed inside single quotes in the setHtmlContent call below, so it
            // uses only double quotes. Its spnMain and spnTree spans are the targets that the
            // generated script fills.
            sbHtml.Append(string.Format("<div id=\"divStyleEditor\">"));
            sbHtml.Append(string.Format("<span id=\"spnMain\"></span>"));
            sbHtml.Append(string.Format("<br/>"));
            sbHtml.Append(string.Format("<span id=\"spnTree\"></span>"));
            sbHtml.Append("</div>");
            sbHtml.Append(string.Format("<br/>"));

            // Order of the generated calls: load the grid, initialise the tree, inject the
            // container markup, then request the first page through doWebGridPaderCallBack with
            // the selected tree index.
            sb.Append(string.Format("loadWebGrid();"));
            sb.Append(string.Format("initWebGridTree();"));
            sb.Append(string.Format("setHtmlContent(document.getElementById(\"MContent\"),'{0}');", sbHtml.ToString()));

            ///2.3 列表分页处理 
            sb.Append(string.Format("doWebGridPaderCallBack(0,1,{0},", selectedIndex));
            sb.Append(string.Format("\"{0}\");", EncodeScriptString(catalogPath)));

            ///2.1 左侧树型结构 
            string styleColumn = "StyleName";
            // The tree values are the style names from StyleEditorData.GetStyleName. Their display
            // names are produced one by one in the loop below.
            List<string> treeListStyle = StyleEditorData.GetStyleName();

            string[] treeTypeListValue = treeListStyle.ToArray();

            // Five single-space entries, which join to " | | | | ". Their number is fixed and does
            // not follow the number of style names.
            string[] treeTypeListInner = new string[5] { " ", " ", " ", " ", " " };

            ///2.2 右侧列表数据绑定 
            string[] treeTypeListName = new string[treeTypeListValue.Length];

            // Parallel array: treeTypeListName[i] is the GetNodeName text for
            // treeTypeListValue[i], so the two pipe-joined lists line up by position on the
            // client.
            for (int i = 0; i < treeTypeListValue.Length; i++)
            {
                treeTypeListName[i] = this.GetNodeName(treeTypeListValue[i]);
            }

            // Three tempHidden entries are set for the client: the localised column label, the
            // class name "StyleName" and the type "0". The label is also passed as the fourth
            // argument of bindWebGridPageTree.
            sb.Append("tempHidden['StyleEditorCloumn']=\"" + this.GetNodeName(styleColumn)          + "\";");
            sb.Append("tempHidden['StyleEditorClass']=\"" + "StyleName"                             + "\";");
            sb.Append("tempHidden['StyleEditorType']=\"" + "0"                                      + "\";");
            
            sb.Append("var parameterIDs=\"" + string.Empty                                          + "\";");
            // The client receives lists as pipe-separated strings; for example, style names red
            // and blue give "red|blue".
            sb.Append("var parameterValues=\"" + string.Join("|", treeTypeListValue)                + "\";");
            sb.Append("var parameterNames=\"" + string.Join("|", treeTypeListName)                  + "\";");
            sb.Append("var parameterInners=\"" + string.Join("|", treeTypeListInner)                + "\";");
            sb.Append("var parameterOnclicks=\"" + string.Empty                                     + "\";");
                      
            // Binds the left tree from the five parameter strings. IDs and onclicks are empty, so
            // no per-node ids or handlers are supplied.
            sb.Append(string.Format("bindWebGridPageTree(parameterInners,parameterNames,parameterValues,tempHidden['StyleEditorCloumn'],parameterOnclicks,parameterIDs);"));
            sb.Append("}\r\n");

            ///End 

            #endregion

            ///###共通页面的最后组装 ####
            sbJb.Append(string.Format("MTop.getPage().header=\"{0}{1}\";", pageRootPath, dbNameCss.ToLower()));

            ///3. 页面初始化并返回 
            /// 
            ///===============================================================================================================
            IWebStage webStageManager = new WebStageManager();
            // rows here is the style count from the first call on this instance, or whatever value
            // a later paging query left in the field. The page title is the node name looked up
            // for "style.css".
            return webStageManager.GetHtmlForWebGridInit(this.pluginKey, this.GetNodeName(dbNameCss), false, rows, string.Empty, sb.ToString(), sbJb.ToString(), sbJs.ToString());
        }

        /// <summary>
        /// 取得页面显示的数据
        /// </summary>
        /// <param name="gridMode">显示模式</param>
        /// <param name="catalogPath">菜单目录的相对逻辑路径</param>
        /// <param name="pageIndex">当前页码</param>
        /// <param name="pageSize">每页显示的记录行数</param>
        /// <param name="sortKey">需要按哪一列来排列数据</param>
        /// <param name="isAsc">True为升序,False为降序</param>
        /// <param name="where">是全局检索关键字</param>
        /// <param name="pathTreeKey">树型结构选中项的路径</param>
        /// <returns>面显示的数据</returns>
        public string GetDataPaging(int gridMode, string catalogPath, int pageIndex, int pageSize, string sortKey, bool isAsc, string where, string pathTreeKey)
        {
            
            /// <summary>
            /// 树型结构 
            /// </summary>
            TreeList<CatalogTreeNode> treeListCatalog = GetTypeList();

            // The incoming path is first put into splitter form, then its leading "\" head is
            // removed, so lookups use the same form as the other entry points.
            catalogPath = Any.Helper.TreeHelper.GetPathHeadRemove(CatalogHelper.GetSplitterPath(catalogPath), new string[] { @"\" });

            ///如果选中的树型结构为根节点要上涨一级 
            /// 
            GetSelectedIndex(treeListCatalog, catalogPath, 0);

            // The child list is serialized once and shortened. The same string is both sent to the
            // client and hashed below, so the fingerprint always matches what was sent.
            string childListJson = StringHelper.GetShort(ConvertHelper.GetJsonFromObject(GetChildList(treeListCatalog)));
                        
            // Fingerprint of the child list: the ten characters starting at index 6 of the MD5
            // text, upper-cased. This requires the MD5 text to have at least 16 characters.
            string md5Path = Any.Helper.SecurityHelper.GetMD5(childListJson).Substring(6,10).ToUpper();

            ///数据库操作对象 
            StyleEditorData db = new StyleEditorData();
                      

            ///从样式单中获取指定样式的值 
            DataSet dset = null;
            // When pageSize is 0, no query runs: dset stays null, all lists stay empty, and rows
            // keeps its previous value, which is still reported to the grid.
            if (pageSize != 0)
            {
                // rows is passed by ref, so any total the query writes back is what the grid
                // receives below.
                dset = db.GetStyle(Const.DataBaseAlisaName, catalogPath, pageIndex, pageSize, sortKey, isAsc, where, ref rows);
            }


            List<string> styleNames = new List<string>();
            List<string> entityPaths = new List<string>();
            List<string> types = new List<string>();
            List<List<string>> details = new List<List<string>>();

            // Guards a null DataSet, null Tables and an empty table collection. Only the first
            // table is read.
            if (dset!=null && dset.Tables!=null &&dset.Tables.Count != 0)
            {
                // Each row appends to four parallel lists, so index i refers to the same style in
                // all of them. Its details are always [PageFileNo, PageFileSize,
                // PageFileModifyTime] in that order.
                foreach (DataRow row in dset.Tables[0].Rows)
                {
                    styleNames.Add(row["StyleName"].ToString());
                    // The entity path combines the normalised catalog path and PageFileEntity
                    // through the Const.CodeTwoParam format.
                    entityPaths.Add(string.Format(Const.CodeTwoParam, catalogPath, row["PageFileEntity"].ToString()));                   
                    // Every row is given type "0".
                    types.Add("0");
 
                    List<string> sublist = new List<string>();
                    sublist.Add(row["PageFileNo"].ToString());
                    sublist.Add(row["PageFileSize"].ToString());
                    sublist.Add(row["PageFileModifyTime"].ToString());
                    details.Add(sublist);
                }
            }


            /******************* 第二步 为页面的变量赋值********************/
            /// 定义数据显示容器 并赋值列表样式 
            Com_WebGrid.WebGridManager manager = new Com_WebGrid.WebGridManager();
            FileResult<FilePath> result = null;
            // No key from the client: the full FilePath is sent, carrying the child-list JSON and
            // its fingerprint.
            if (string.IsNullOrEmpty(pathTreeKey))
            {
                result = manager.GetWebGridPageHtml<FilePath, FileResult<FilePath>>(gridMode == 1, styleNames, entityPaths, types, details, rows, pageIndex, pageSize, new FilePath(catalogPath, childListJson, md5Path.ToUpper()));
            }
            else
            {

                // If the upper-cased key equals the fingerprint, the client already holds this
                // child list, so only the path is sent. Otherwise the list and the new fingerprint
                // are sent again; for example, a key from an older child list does not match and
                // triggers a resend.
                result = manager.GetWebGridPageHtml<FilePath, FileResult<FilePath>>(gridMode == 1, styleNames, entityPaths, types, details, rows, pageIndex, pageSize, ((pathTreeKey.ToUpper() == md5Path) ? new FilePath(catalogPath) : new FilePath(catalogPath, childListJson, md5Path.ToUpper())));
            }
            
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject(result));
        }
        
        /// <summary>
        /// 清除缓存项
        /// </summary>
        public void ClearCache()
        {
            // Without Modify permission nothing happens and nothing is reported; the cache is left
            // as it is.
            if (iPermit.Modify())
            {
                StyleEditorData styleEditordata = new StyleEditorData();
                // Clears the cached data held under the data alias used by all other methods.
                styleEditordata.ClearFromCache(Const.DataBaseAlisaName);
            }
        }

        /// <summary>
        /// 将文本转换为可放入脚本字符串常量中的形式
        /// </summary>
        /// <param name="value">原始文本</param>
        /// <returns>转义后的文本</returns>
        private static string EncodeScriptString(string value)
        {
            // Null and empty input both give an empty string.
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            // The initial capacity is the input length; escaping can grow the output to six
            // characters per input character.
            StringBuilder sbValue = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                if (char.IsLetterOrDigit(c) || c == '_' || c == '-' || c == '.' || c == ' ')
                {
                    sbValue.Append(c);
                }
                else
                {
                    sbValue.Append("\\u").Append(((int)c).ToString("x4"));
                }
            }

            return sbValue.ToString();
        }
        #endregion

        #region 接口实现

        #region 排他弹出窗体控制
        /// <summary>
        /// 创建风格界面弹出窗体，获取弹出窗体的Html Js 和JSon数据
        /// </summary>
        /// <param name="catalogPath">菜单目录的相对逻辑路径</param>
        /// <param name="isCode">新建方式，代码 Code 还是表单 Form</param>
        /// <param name="defaultStyleName">默认的样式名称</param>
        /// <returns>返回创建风格界面弹出窗体,Html,Js和JSon数据</returns>
        public string GetCreateWin(string catalogPath, string isCode, string defaultStyleName)
        {
            // Every branch below assigns result, so the serialized value is never null.
            Any.WinResult result = null;
            bool blReturn = iPermit.Create();
            
            if (blReturn)
            {
                ///取得path的路径
                catalogPath = Any.Helper.TreeHelper.GetPathHeadRemove(CatalogHelper.GetSplitterPath(catalogPath), new string[] { @"\" });
                // Only the exact lowercase "code" is kept; any other value, including "Code" or
                // null, becomes "form".
                isCode = (@"code" == isCode) ? isCode : @"form";

                // The catalog comparison ignores case, so "CSS" and "swf" are also refused here
                // with status 0 and the SCF text.
                if (@"Css".ToLower() == catalogPath.ToLower() || @"Swf".ToLower() == catalogPath.ToLower())
                {
                    result = new Any.WinResult(0, GetNodeName(@"SCF"));
                }
                else if (@"Design".ToLower() == catalogPath.ToLower())
                {
                    // The Design catalog is refused with a fixed message and no window is built.
                    result = new Any.WinResult(0, @"不能在Design节点新建风格！");
                }
                else
                {

                    try
                    {
                        // Only the Xslt catalog passes true to GetModelWinMain; every other
                        // catalog builds Window_03 with false.
                        if (@"Xslt".ToLower() == catalogPath.ToLower())
                        {
                            result = new Any.WinResult(1, string.Empty, GetNodeName(@"SID"), GetModelWinMain(@"Window_03", catalogPath, defaultStyleName, true, isCode));
                        }
                        else
                        {
                            result = new Any.WinResult(1, string.Empty, GetNodeName(@"SID"), GetModelWinMain(@"Window_03", catalogPath, defaultStyleName, false, isCode));
                        }
                    }
                    catch
                    {
                        // Any exception while building the window becomes status 0 with the SID
                        // text.
                        result = new Any.WinResult(0, GetNodeName(@"SID"));
                    } 
                }


            }
            else
            {
                // Status 2 marks missing Create permission.
                result = new Any.WinResult(2, GetNodeName(@"SID"));
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject(result));
        }

        /// <summary>
        /// 修改风格界面弹出窗体，获取弹出窗体的Html Js 和JSon数据
        /// </summary>
        /// <param name="catalogPath">菜单目录的相对逻辑路径</param>
        /// <param name="styleIDs">业务主键组</param>
        /// <param name="activeName">祖先类名称</param>
        /// <param name="type">扫描的类型</param>
        /// <param name="isCode">新建方式，代码 Code 还是表单 Form</param>
        /// <returns>修改风格界面弹出窗体的Html Js 和JSon数据</returns>
        public string GetModifyWin(string catalogPath, List<string> styleIDs, string activeName, string type, string isCode)
        {
            Any.WinResult result = null;
            bool blReturn = iPermit.Modify();
            
            if (blReturn)
            {
                try
                {
                    catalogPath = Any.Helper.TreeHelper.GetPathHeadRemove(CatalogHelper.GetSplitterPath(catalogPath), new string[] { @"\" });
                    isCode = (@"code" == isCode) ? isCode : @"form";
                    StyleEditorData db = new StyleEditorData();
                    // With no activeName, the value of the first selected ID is loaded, so
                    // styleIDs must be non-null and non-empty. Otherwise the exception is caught
                    // and status 0 is returned.
                    string curValue = (string.IsNullOrEmpty(activeName)) ? db.GetStyleValue(Const.DataBaseAlisaName, catalogPath, styleIDs[0]) : activeName;
                    curValue = curValue.ToLower();
                    if (@"Xslt".ToLower() == catalogPath.ToLower())
                    {
                        // For Xslt, an empty type or "xpath" (any case) becomes "xsl-"; any other
                        // type is kept unchanged.
                        type = (string.IsNullOrEmpty(type) || @"xpath" == type.ToLower()) ? @"xsl-" : type;
                        // type is never empty at this point, so for Xslt this block always runs.
                        if (!string.IsNullOrEmpty(type))
                        {
                            // Each step prefixes "xsl-" and then replaces one marker with type; at
                            // the end every "xsl-" is removed. Trace with type "xsl-" and value
                            // "template-match": after four steps the text is
                            // "xsl-xsl-xsl-xsl-match", which becomes "match".
                            curValue = ("xsl-" + curValue).Replace("xpath", type);
                            curValue = ("xsl-" + curValue).Replace("apply-", type);
                            curValue = ("xsl-" + curValue).Replace("call-", type);
                            curValue = ("xsl-" + curValue).Replace("template-", type);
                            curValue = curValue.Replace("xsl-", string.Empty);
                        }
                        // The rewritten value is the default shown in Window_04, with the Xslt
                        // flag set to true.
                        result = new Any.WinResult(1, string.Empty, GetNodeName(@"S1"), GetModelWinMain(@"Window_04", catalogPath, curValue, true, isCode));
                    }
                    else
                    {
                        result = new Any.WinResult(1, string.Empty, GetNodeName(@"S1"), GetModelWinMain(@"Window_04", catalogPath, curValue, false, isCode));
                    }

                }
                catch
                {
                    // Lookup failures and a missing first ID end here as status 0 with the S1
                    // text.
                    result = new Any.WinResult(0, GetNodeName(@"S1"));
                }
            }
            else
            {
                // Status 2 marks missing Modify permission.
                result = new Any.WinResult(2, GetNodeName(@"S1"));
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject(result));
        }

        /// <summary>
        /// 修改风格界面弹出窗体，获取弹出窗体的Html Js 和JSon数据
        /// </summary>
        /// <param name="catalogPath">菜单目录的相对逻辑路径</param>
        /// <param name="styleName">样式名</param>
        /// <param name="activeName">祖先类名称</param>
        /// <param name="type">扫描的类型</param>
        /// <param name="isCode">新建方式，代码 Code 还是表单 Form</param>
        /// <returns>修改风格界面弹出窗体的Html Js 和JSon数据</returns>
        public string GetModifyWinByName(string catalogPath, string styleName, string activeName, string type, string isCode)
        {
            Any.WinResult result = null;
            bool blReturn = iPermit.Modify();
           
            if (blReturn)
            {
                try
                {
                    catalogPath = Any.Helper.TreeHelper.GetPathHeadRemove(CatalogHelper.GetSplitterPath(catalogPath), new string[] { @"\" });
                    isCode = (@"code" == isCode) ? isCode : @"form";
                    StyleEditorData db = new StyleEditorData();
                    // The name is lower-cased before the lookup, so "Btn" and "btn" load the same
                    // stored value.
                    styleName = styleName.ToLower();
                    // Unlike GetModifyWin, the stored value is returned in the result's second
                    // slot, while the name, not the value, is the window default.
                    string curValue = db.GetStyleValueNew(Const.DataBaseAlisaName, catalogPath, styleName);
                    if (@"Xslt".ToLower() == catalogPath.ToLower())
                    {
                        type = (string.IsNullOrEmpty(type) || @"xpath" == type.ToLower()) ? @"xsl-" : type;
                        if (!string.IsNullOrEmpty(type))
                        {
                            // Same four-step marker rewrite as in GetModifyWin, applied to the
                            // style name.
                            styleName = ("xsl-" + styleName).Replace("xpath", type);
                            styleName = ("xsl-" + styleName).Replace("apply-", type);
                            styleName = ("xsl-" + styleName).Replace("call-", type);
                            styleName = ("xsl-" + styleName).Replace("template-", type);
                            styleName = styleName.Replace("xsl-", string.Empty);
                        }
                        // Xslt window: the stored value travels in the result and the rewritten
                        // name goes into Window_04.
                        result = new Any.WinResult(1, curValue, GetNodeName(@"S1"), GetModelWinMain(@"Window_04", catalogPath, styleName, true, isCode));
                    }
                    else
                    {
                        result = new Any.WinResult(1, curValue, GetNodeName(@"S1"), GetModelWinMain(@"Window_04", catalogPath, styleName, false, isCode));
                    }
                }
                catch
                {
                    // A null styleName or a failed lookup ends here as status 0.
                    result = new Any.WinResult(0, GetNodeName(@"S1"));
                }
            }
            else
            {
                result = new Any.WinResult(2, GetNodeName(@"S1"));
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject(result));
        }

        /// <summary>
        /// 修改风格界面弹出窗体，获取弹出窗体的Html Js 和JSon数据
        /// </summary>
        /// <param name="styleName">样式名</param>
        /// <param name="styleCode">从代码框或表单中传入的对应class伪类的代码</param>
        /// <param name="styleCodeA">从代码框或表单中传入的对应a:的代码</param>
        /// <param name="styleCodeALink">从代码框或表单中传入的对应a:link的代码</param>
        /// <param name="styleCodeAVisited">从代码框或表单中传入的对应a:visited的代码</param>
        /// <param name="styleCodeAHover">从代码框或表单中传入的对应a:hover的代码</param>
        /// <param name="styleCodeAActive">从代码框或表单中传入的对应a:active的代码</param>
        /// <returns>修改风格界面弹出窗体的Html Js 和JSon数据</returns>
        public string GetModifyWinByCode(string styleName, string styleCode, string styleCodeA, string styleCodeALink, string styleCodeAVisited, string styleCodeAHover, string styleCodeAActive)
        {
            Any.AjaxResult result = null;
            bool blReturn = iPermit.Modify();
            

            if (blReturn)
            {
                try
                {
                    // parseStyle is always true here and is passed to both GetModelWinMainCode
                    // calls.
                    bool parseStyle = true;
                    TextManager manager = new TextManager();

                    #region 定义变量
                    // 样式名
                    styleName = styleName.ToLower();
                    string oldCssA = string.Empty;
                    string newCssA = string.Empty;
                    TempClear tempClearA = null;
                    // Selectors for the anchor variants. For example, styleName "Btn" gives
                    // "a.btn", "a:link.btn", "a:visited.btn", "a:hover.btn" and "a:active.btn".
                    string oldStyleA = "a." + styleName;

                    // a
                    string olda = string.Empty;
                    string newa = string.Empty;
                    TempClear tempCleara = null;

                    // a:link
                    string oldCssALink = string.Empty;
                    string newCssALink = string.Empty;
                    TempClear tempClearALink = null;
                    string oldStyleALink = "a:link." + styleName;

                    // a:visited
                    string oldCssAVisited = string.Empty;
                    string newCssAVisited = string.Empty;
                    TempClear tempClearAVisited = null;
                    string oldStyleAVisited = "a:visited." + styleName;

                    // a:hover
                    string oldCssAHover = string.Empty;
                    string newCssAHover = string.Empty;
                    TempClear tempClearAHover = null;
                    string oldStyleAHover = "a:hover." + styleName;

                    // a:active
                    string oldCssAActive = string.Empty;
                    string newCssAActive = string.Empty;
                    TempClear tempClearAActive = null;
                    string oldStyleAActive = "a:active." + styleName;

                    #endregion
                    
                    #region 对入参进行有效性校验
                    // The six code blocks are checked in a fixed order: class, a, link, visited,
                    // hover, active. The first error text, formatted with its selector as {0}, is
                    // returned as status 0, and later blocks are not checked.
                    string strResult = GetTestCodeError(styleCode);
                    if (!string.IsNullOrEmpty(strResult))
                    {
                        result = new Any.AjaxResult(0, string.Format(strResult, styleName));
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject(result));
                    }

                    string strResultA = GetTestCodeError(styleCodeA);
                    if (!string.IsNullOrEmpty(strResultA))
                    {
                        result = new Any.AjaxResult(0, string.Format(strResultA, oldStyleA));
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject(result));
                    }

                    string strResultALink = GetTestCodeError(styleCodeALink);
                    if (!string.IsNullOrEmpty(strResultALink))
                    {
                        result = new Any.AjaxResult(0, string.Format(strResultALink, oldStyleALink));
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject(result));
                    }

                    string strResultAVisited = GetTestCodeError(styleCodeAVisited);
                    if (!string.IsNullOrEmpty(strResultAVisited))
                    {
                        result = new Any.AjaxResult(0, string.Format(strResultAVisited, oldStyleAVisited));
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject(result));
                    }

                    string strResultAHover = GetTestCodeError(styleCodeAHover);
                    if (!string.IsNullOrEmpty(strResultAHover))
                    {
                        result = new Any.AjaxResult(0, string.Format(strResultAHover, oldStyleAHover));
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject(result));
                    }

                    string strResultAActive = GetTestCodeError(styleCodeAActive);
                    if (!string.IsNullOrEmpty(strResultAActive))
                    {
                        result = new Any.AjaxResult(0, string.Format(strResultAActive, oldStyleAActive));
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject(result));
                    }
                    #endregion

                    #region 对值进行赋值
                    // Pattern for the class block. For "btn", the string becomes
                    // }\s*btn\s*{(.|\n).*?"} after the three replacements and the wrapping braces.
                    // The anchor patterns below are built the same way from their selectors.
                    oldCssA = string.Format(@"\s*{0}\s*{{(.|\n)*?}}", styleName, styleCode);
                    oldCssA = @"}" + oldCssA.Replace("\\" + styleName, styleName).Replace(@"*?", @".*?").Replace('}', '"') + @"}";
                    newCssA = styleCode;

                    olda = string.Format(@"\s*{0}\s*{{(.|\n)*?}}", oldStyleA, styleCodeA);
                    newa = styleCodeA;
                    olda = @"}" + olda.Replace("\\" + oldStyleA, oldStyleA).Replace(@"*?", @".*?").Replace('}', '"') + @"}";

                    oldCssALink = string.Format(@"\s*{0}\s*{{(.|\n)*?}}", oldStyleALink, styleCodeALink);
                    newCssALink = styleCodeALink;
                    oldCssALink = @"}" + oldCssALink.Replace("\\" + oldStyleALink, oldStyleALink).Replace(@"*?", @".*?").Replace('}', '"') + @"}";

                    oldCssAVisited = string.Format(@"\s*{0}\s*{{(.|\n)*?}}", oldStyleAVisited, styleCodeAVisited);
                    newCssAVisited = styleCodeAVisited;
                    oldCssAVisited = @"}" + oldCssAVisited.Replace("\\" + oldStyleAVisited, oldStyleAVisited).Replace(@"*?", @".*?").Replace('}', '"') + @"}";

                    oldCssAHover = string.Format(@"\s*{0}\s*{{(.|\n)*?}}", oldStyleAHover, styleCodeAHover);
                    newCssAHover = styleCodeAHover;
                    oldCssAHover = @"}" + oldCssAHover.Replace("\\" + oldStyleAHover, oldStyleAHover).Replace(@"*?", @".*?").Replace('}', '"') + @"}";


                    oldCssAActive = string.Format(@"\s*{0}\s*{{(.|\n)*?}}", oldStyleAActive, styleCodeAActive);
                    newCssAActive = styleCodeAActive;
                    oldCssAActive = @"}" + oldCssAActive.Replace("\\" + oldStyleAActive, oldStyleAActive).Replace(@"*?", @".*?").Replace('}', '"') + @"}";
                    #endregion

                    #region 写入缓存
                    // One Test call per pattern, each against Const.CodeTestData formatted with
                    // "\". The six TempClear results are passed to GetModelWinMainCode in matching
                    // order.
                    tempClearA = manager.Test(oldCssA, string.Format(Const.CodeTestData, @"\"));
                    tempCleara = manager.Test(olda, string.Format(Const.CodeTestData, @"\"));
                    tempClearALink = manager.Test(oldCssALink, string.Format(Const.CodeTestData, @"\"));
                    tempClearAVisited = manager.Test(oldCssAVisited, string.Format(Const.CodeTestData, @"\"));
                    tempClearAHover = manager.Test(oldCssAHover, string.Format(Const.CodeTestData, @"\"));
                    tempClearAActive = manager.Test(oldCssAActive, string.Format(Const.CodeTestData, @"\"));
                    #endregion

                    // C# evaluates arguments left to right, so the first GetModelWinMainCode call
                    // finishes before the second reads newCssA. Any change it makes through ref is
                    // what the second call receives.
                    result = new Any.AjaxResult(1, GetModelWinMainCode(parseStyle, styleName, ref newCssA, tempClearA), GetModelWinMainCode(parseStyle, newCssA, tempCleara, newa, oldStyleA, tempClearALink, newCssALink, oldStyleALink, tempClearAVisited, newCssAVisited, oldStyleAVisited, tempClearAHover, newCssAHover, oldStyleAHover, tempClearAActive, newCssAActive, oldStyleAActive));
                }
                catch
                {
                    // Any exception, including a null styleName, gives status 0 with a fixed retry
                    // message.
                    result = new Any.AjaxResult(0, "操作异常，请重新试一试！");
                }
            }
            else
            {
                // Status 2 marks missing Modify permission.
                result = new Any.AjaxResult(2, GetNodeName(@"S1"));
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject(result));
        }

        #endregion

        #region 窗体数据

        #region 复制
        /// <summary>
        /// 获取复制弹出窗口
        /// </summary>
        /// <param name="catalogPath">菜单目录的相对逻辑路径</param>
        /// <param name="styleIDs">需要复制的内容</param>
        /// <returns>弹出窗口的html和js代码</returns>
        public string GetCopyWin(string catalogPath, List<string> styleIDs)
        {
            Any.WinResult result = null;
            bool blReturn = iPermit.Create();
            

            if (blReturn)
            {
                ///返回值声明 
                StringBuilder sbCopy = new StringBuilder();
                // If no file exists at the absolute path of the data alias, status 0 is returned
                // with empty window HTML.
                if (!System.IO.File.Exists(IOHelper.GetAbsolutePath(Const.DataBaseAlisaName)))
                {
                    result = new Any.WinResult(0, string.Empty, GetNodeName(@"SC"), sbCopy.ToString());
                }
                else
                {
                    ///取得Path的路径
                    catalogPath = Any.Helper.TreeHelper.GetPathHeadRemove(CatalogHelper.GetSplitterPath(catalogPath), new string[] { @"\" });
                    StyleEditorData db = new StyleEditorData();
                    // Only the first selected ID is read, so styleIDs must hold at least one
                    // entry. Its value, lower-cased, prefills the WDCY field.
                    string curValue = db.GetStyleValue(Const.DataBaseAlisaName, catalogPath, styleIDs[0]);
                    curValue = curValue.ToLower();

                    ///窗体数据 
                    Any.Com.IWebStage iWebStageManager = new Com_WebStage.WebStageManager();

                    List<PannelProNode> pageSetValue = new List<PannelProNode>();
                    // Two Style fields of width 50: WDCY starts with the current value and WDNR
                    // starts empty. The sixth argument differs between them (false, then true).
                    pageSetValue.Add(new PannelProNode("WDCY", GetNodeName("WDCY"), ParamsType.Style, string.Empty, 50, false, curValue, null));
                    pageSetValue.Add(new PannelProNode("WDNR", GetNodeName("WDNR"), ParamsType.Style, string.Empty, 50, true, string.Empty, null));
                    List<ModelWinPannelNode> nodeWin = new List<ModelWinPannelNode>();
                    nodeWin.Add(new ModelWinPannelNode(GetNodeName(@"WDQJ"), pageSetValue));

                    // The window's action script calls CssStyleEditor.FormDesign with "默认模板", the
                    // catalog path and "CopeStyle". The path is escaped because it sits inside a
                    // double-quoted script literal.
                    ModelWin modelWin = new ModelWin("Card_Form", "Window_05", @"CssStyleEditor.FormDesign(""默认模板"",""" + EncodeScriptString(catalogPath) + @""",""CopeStyle"");", "td_Window_05", nodeWin);
                    sbCopy.Append(iWebStageManager.GetModelWin(modelWin));

                    result = new Any.WinResult(1, string.Empty, GetNodeName(@"SC"), sbCopy.ToString());
                }
            }
            else
            {
                // Unlike the other windows, this no-permission result carries the no-rights HTML
                // rather than a node-name title.
                result = new Any.WinResult(2, GetNoRightHtml());
            }
            
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject(result));
        }
        #endregion
        #region 删除

        /// <summary>
        /// 获取删除弹出页面
        /// </summary>
        /// <param name="pagePath">当前路劲</param>
        /// <param name="ids">需要修改的内容</param>
        /// <returns>弹出窗口的html和js代码</returns>
        public string GetDeleteWin(string pagePath, List<string> ids)
        {
            Any.WinResult result = null;
            bool blReturn = iPermit.Delete();
            
            if (blReturn)
            {
                // The confirmation body is built from Const fragments in order: query cue, alert
                // with the SDQD text, a break, then the delete table.
                StringBuilder sb = new StringBuilder(Const.CodeQueryCue);
                sb.Append(string.Format(Const.CodeDeleteAlert, GetNodeName(@"SDQD")));

                sb.Append(@"<br/>");
                sb.Append(Const.CodeDeleteTable);
                sb.Append(@"<tr>");
                // One table row with two cells labelled by the SSC and SZC node names, followed by
                // two line breaks.
                sb.Append(string.Format(Const.CodeDeleteFormat, GetNodeName(@"SSC")));
                sb.Append(string.Format(Const.CodeDeleteFormatEnd, GetNodeName(@"SZC")));
                sb.Append(@"<br/>");
                sb.Append(@"<br/>");
                
                result = new Any.WinResult(1, string.Empty, GetNodeName(@"SQD"), sb.ToString());
            }
            else
            {
                // Status 2 marks missing Delete permission.
                result = new Any.WinResult(2, GetNodeName(@"SQD"));
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject(result));
        }
        #endregion

        #endregion
       
        #endregion

    }
}
