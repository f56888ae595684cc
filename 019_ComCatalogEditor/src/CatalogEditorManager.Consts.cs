namespace Com_CatalogEditor
{
    /// <summary>
    /// The editor's fixed texts: model property names (upper case, as the reflection loops compare
    /// them), form and posted-text markers, the page's markup and script, language keys and the
    /// messages shown as they are.
    /// </summary>
    public partial class CatalogEditorManager
    {
        #region 插件与刷新
        /// <summary>The plugin's key; also its language key and rights group.</summary>
        private const string _dpfBrowseTitle = "Com_CatalogEditor";
        /// <summary>The two plugins whose pages show the catalogs; both are told to drop their caches after a change.</summary>
        private const string _minDataMethodDynamicHtml = "Mod_Common";
        private const string _extendsDataMethodJsonHtml = "Com_PageEditor";
        private const string _excuteMethodNoneBasic = "CacheClear";
        #endregion

        #region 属性名(大写)
        private const string _dpfIdName = "ID";
        private const string _dpfParentName = "PARENTID";
        private const string _dpfSortName = "SORT";
        private const string _dpfUserName = "EDITID";
        private const string _dpfDateName = "EDITTIME";
        private const string _dpfBindName = "BIND";
        private const string _dpfDepthName = "DEPTH";
        /// <summary>The page path, an alias of Url that the form leaves out.</summary>
        private const string _dpfUrlName = "PATH";
        /// <summary>The name: stored URL-encoded, as every reader of the tree decodes it.</summary>
        private const string _dpfDescrName = "NAME";
        #endregion

        #region 窗体
        /// <summary>The first field of the first panel: the catalog's name.</summary>
        private const string _dpfType = "Name";
        private const string _dpfTypeCaption = "catalog_name";
        /// <summary>The nav/page choice is the IsHidden property: 0 shown in the nav, 1 a page only.</summary>
        private const string _dpfCataChannel = "IsHidden";
        private const string _dpfCataChannelNav = "0";
        private const string _dpfCataChannelNavCaption = "channel_nav";
        private const string _dpfCataChannelPage = "1";
        private const string _dpfCataChannelPageCaption = "channel_page";
        /// <summary>The Create method's value for a child (the page value adds a sibling); also the plain leaf image.</summary>
        private const string _dpfChildKey = "2";
        private const string _dpfCatalogArgs = "catalog_args";
        private const string _dpfCateArgs = "cate_args";
        private const string _dpfCreateCommand = "catalogCreate";
        private const string _dpfModifyCommand = "catalogModify";
        /// <summary>The window posts through its submit script, so it names no submit page.</summary>
        private const string _dpfDefaultSubmitCaption = "";
        private const string _dpfCreateUrl = "catalogSubmit(this, 'Create', '{0}', '{1}');";
        private const string _dpfModifyUrl = "catalogSubmit(this, 'Modify', '{0}');";
        private const string _dpfSubmited = "catalogClose(this);";
        #endregion

        #region 提交内容解析
        // The posted text holds the window's fields as "field-randomID":"URL-encoded value" pairs
        // (in braces or not), each field's own value before its parts.
        private const string _dpfThirdName = "paras{";
        private const string _dpfTempSplit = "}";
        private const string _dpfMidName = "paras";
        private const string _dpfLeft = "paras";
        private const string _dpfRightStart = "\"";
        /// <summary>A field's name in the window: property, '-', the window's random number.</summary>
        private const string _dpfFieldName = "{0}-{1}";
        /// <summary>Suffixes of a field's second and third parts, and their joint.</summary>
        private const string _dpfRight = "Type";
        private const string _dpfUrlConvert = "Encode";
        private const string _dpfRightSymbol = "|";
        /// <summary>Tabs and line breaks become spaces; a bound name loses its spaces.</summary>
        private const string _dpfSumMid = "\t";
        private const string _dpfSumReplace = " ";
        private const string _dpfSumLeft = "\r\n";
        private const string _dpfSumRightOld = "\n";
        private const string _dpfSumRight = " ";
        private const string _dpfDescrMid = " ";
        private const string _dpfDescrReplace = "";
        #endregion

        #region 页面
        /// <summary>The head of the page a visitor without the right gets; the style and the prompt follow it.</summary>
        private const string _dpfNoRightsHead = "<!DOCTYPE html><html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" /></head>";
        private const string _dpfPageHead = "<div id=\"container\" class=\"catalog-editor\">";
        private const string _dpfPageCss = "<style type=\"text/css\">.tree-row{clear:both;height:24px;line-height:24px;}.tree-cell,.tree-img,.tree-id,.tree-name{float:left;padding-right:6px;}.tree-id,.tree-menu{display:none;}</style>";
        private const string _dpfPageHeadEnd = "<div class=\"page\">";
        private const string _dpfBodyStart = "<div class=\"page-loading\">";
        private const string _dpfHeadStart = "<div class=\"page-head\">";
        private const string _dpfHeadTitle = "<h2 class=\"head-title\"></h2>";
        private const string _dpfHeadToolbar = "<div class=\"head-toolbar\" id=\"toolbar\"></div>";
        private const string _dpfCleaner = "<div class=\"clear\"></div>";
        /// <summary>Closes the head and opens the content with its bar.</summary>
        private const string _dpfContentStart = "</div><div class=\"page-content\"><div class=\"content-bar\">";
        private const string _dpfTreeStart = "<div class=\"catalog-tree\" id=\"catalogTree\">";
        private const string _dpfTreeTable = "<div class=\"tree-table\">";
        private const string _dpfDivEnd = "</div>";
        private const string _dpfBodyEnd = "<div id=\"catalogWin\"></div>";
        private const string _dpfIconCssLinkCode = "{0}jquery.contextmenu.css";
        private const string _dpfMenuStart = "<div id=\"catalogMenu\" class=\"contextMenu\">";
        private const string _dpfMenuItems = "<ul><li id=\"CreateNext\"></li><li id=\"CreateChild\"></li><li id=\"Modify\"></li><li id=\"MoveUp\"></li><li id=\"MoveDown\"></li><li id=\"Delete\"></li></ul>";
        #endregion

        #region 脚本
        private const string _dpfJsReady = "$(function () {\r\n";
        private const string _dpfJsLayout = "$('#container').height(cssHeight);\r\n";
        private const string _dpfJsBlockEnd = "});\r\n";
        private const string _dpfJsMenuStart = "$(function () {\r\n";
        private const string _dpfJsPrompt = "var catalogPrompt = '{0}';\r\n";
        private const string _dpfJsConfirm = "var catalogConfirm = '{0}';\r\n";
        private const string _dpfJsLoad = "var catalogLoadUrl = '{0}';\r\n";
        private const string _dpfJsLoadUrl = "{0}?key=Com_CatalogEditor&method=GetCatalogEditor";
        private const string _dpfJsTreeClick = "$('#catalogTree').on('click', 'a[method]', function () {\r\nvar link = $(this);\r\n$.ajax({ type: 'POST', traditional: true,\r\n";
        private const string _dpfJsAjaxUrl = "url: '{0}',\r\n";
        private const string _dpfJsAjaxData = "data: { key: 'Com_CatalogEditor', method: link.attr('method'), arg: link.attr('args').split(',') },\r\n";
        private const string _dpfJsAjaxSuccess = "success: function (data) {\r\n";
        private const string _dpfJsAjaxDelegate = "catalogResult(link.attr('method'), data);\r\n";
        private const string _dpfJsPaging = "},\r\n";
        private const string _dpfJsAjaxError = "error: function (x) { alert(x.responseText); }\r\n});\r\n";
        #endregion

        #region 目录树
        private const string _dpfTreeRow = "<div class=\"tree-row\" id=\"row-{0}\"><div class=\"tree-line\">";
        private const string _dpfTreeIdStart = "<span class=\"tree-id\">";
        private const string _dpfTreeNameStart = "<span class=\"tree-name\">";
        private const string _dpfTreeTagEnd = "</span>";
        private const string _dpfTreeMenuStart = "<span class=\"tree-menu\" catalog=\"";
        private const string _dpfTreeMenuEnd = "\"></span>";
        private const string _dpfTreeCell = "<div class=\"tree-cell\">";
        /// <summary>Tree images by number: 0 blank, 1 line, 2 leaf (_dpfChildKey), 3 folder, 4 last folder, 5 last leaf.</summary>
        private const string _dpfTreeImage = "<span class=\"tree-img tree-img{0}\"></span>";
        private const string _dpfTreeBlank = "<span class=\"tree-img tree-img0\"></span>";
        private const string _dpfTreeLine = "<span class=\"tree-img tree-img1\"></span>";
        private const string _dpfTreeFolder = "3";
        private const string _dpfTreeLastFolder = "4";
        private const string _dpfTreeLastLeaf = "5";
        private const string _dpfCreateNextLink = "<a href=\"#\" method=\"GetCreateWin\" args=\"{1},1\">{0}</a>";
        private const string _dpfCreateChildLink = "<a href=\"#\" method=\"GetCreateWin\" args=\"{1},2\">{0}</a>";
        private const string _dpfModifyLink = "<a href=\"#\" method=\"GetModifyWin\" args=\"{1},0\">{0}</a>";
        private const string _dpfMoveDownLink = "<a href=\"#\" method=\"Move\" args=\"{1},2\">{0}</a>";
        private const string _dpfMoveUpLink = "<a href=\"#\" method=\"Move\" args=\"{1},1\">{0}</a>";
        private const string _dpfDeleteLink = "<a href=\"#\" method=\"Delete\" args=\"{1}\">{0}</a>";
        /// <summary>The single row of an empty tree: a link that adds the first top-level catalog.</summary>
        private const string _dpfTreeEmptyId = "0";
        private const string _dpfTreeEmptyRow = "<div class=\"tree-row\" id=\"row-{0}\">";
        private const string _dpfTreeEmptyCell = "<div class=\"tree-cell\">";
        private const string _dpfTreeEmptyLink = "<a href=\"#\" method=\"GetCreateWin\" args=\"{1},1\">{0}</a>";
        private const string _dpfTreeEmptySuffix = "...";
        #endregion

        #region 语言键
        private const string _dpfPromptCaption = "prompt";
        private const string _dpfConfirmCaption = "confirm";
        private const string _dpfBrowseCaption = "browse";
        private const string _dpfCreateCaption = "create";
        private const string _dpfModifyCaption = "modify";
        private const string _dpfDeleteCaption = "delete";
        private const string _dpfNodeCreateNext = "node_create_next";
        private const string _dpfNodeCreateChild = "node_create_child";
        private const string _dpfNodeModify = "node_modify";
        private const string _dpfNodeMoveUp = "node_move_up";
        private const string _dpfNodeMoveDown = "node_move_down";
        private const string _dpfErrorInitCaption = "error_offline";
        /// <summary>Rights names; they are language keys too.</summary>
        private const string _dpfRightsBrowse = "catalog_browse";
        private const string _dpfRightsCreate = "catalog_create";
        private const string _dpfRightsModify = "catalog_modify";
        private const string _dpfRightsDelete = "catalog_delete";
        #endregion

        #region 工具栏
        private const string _dpfToolbarName = "重建统计";
        private const string _dpfToolbarUrl = "_p.submitAction('ResetCount');";
        #endregion

        #region 消息
        private const string _dpfCreateSaveCallBack = "{0}";
        private const string _dpfCreateErrorCallBack = "{0}失败：{1}";
        private const string _dpfCatalogIdError = "栏目编号无效";
        private const string _dpfDelete = "{0}中还有属于此栏目的内容，不能删除";
        private const string _dpfResetSuccessfulTemp = "栏目统计已重建";
        private const string _dpfResetError = "重建栏目统计";
        private const string _dpfCatalogErrorTemp = "重建栏目统计出错：{0}";
        private const string _dpfPropertyTranslateError = "属性{0}的名称读取失败：{1}";
        private const string _dpfPropertyInitError = "属性{0}的值读取失败：{1}";
        private const string _dpfLangError = "语言节点{0}读取失败";
        #endregion

        /// <summary>
        /// The context menu's root item: the catalogs as a whole.
        /// </summary>
        private string RootName
        {
            get { return GetNodeName("catalog_root"); }
        }
    }
}
