/*
 * Holds the manager's constant texts as one-line private methods, each returning a literal or a
 * text built from another such call, so the rest of the class composes pages, windows, scripts and
 * messages from them by concatenation and string.Format. Many texts are halves of one piece of
 * markup or script, such as a div's start and its closing tag or an option's start and end, and
 * only form valid output when joined in order. Several values appear twice, once as an element id
 * and once inside markup or a click script, and the copies must stay equal for the window's script
 * to find the element. The script entries end in a comma, so the entry that closes an object must
 * be the one without it.
 */
namespace Com_Article
{
    /// <summary>
    /// The manager's fixed texts: its key and rights, the grid page's script, the windows' markup
    /// and element ids (named after the arguments the window posts), the patterns and formats the
    /// article content is handled with, and the messages shown as they are. Texts passed through
    /// string.Format without arguments hold no braces.
    /// </summary>
    public partial class ArticleManager
    {
        #region 插件与权限
        /// <summary>The plugin's key: its frame, catalog tree, rights group and language key.</summary>
        private string GetPluginKey() { return "Com_Article"; }
        /// <summary>The tree's root path, lower-case: the list of every catalog.</summary>
        private string GetClientRootLower() { return "indexroot"; }
        // Rights names end in "_" and the permit method they allow; they are language keys too.
        private string GetClientBrowseKey() { return "Article_Browse"; }
        private string GetClientCreateKey() { return "Article_Create"; }
        private string GetClientAuditKey() { return "Article_Audit"; }
        private string GetClientModifyKey() { return "Article_Modify"; }
        private string GetClientDeleteKey() { return "Article_Delete"; }
        private string GetClientSizeKey() { return "Article_ArticleSize"; }
        private string GetClientSortKey() { return "Article_ArticleSort"; }
        /// <summary>
        /// The three Info keys start with IndexRights rather than the Article_ prefix the other
        /// keys here share.
        /// </summary>
        private string GetClientBrowseInfo() { return "IndexRightsBrowse"; }
        private string GetClientSizeInfo() { return "IndexRightsSize"; }
        private string GetClientSortInfo() { return "IndexRightsSort"; }
        private string GetClientCheckKey() { return "Article_Check"; }
        private string GetClientPriorityKey() { return "Article_Priority"; }
        private string GetClientShortTitleKey() { return "Article_ShortTitle"; }
        private string GetClientToolbarMoveKey() { return "Article_Move"; }
        private string GetClientToolbarCopyKey() { return "Article_Copy"; }
        #endregion

        #region 工具栏
        /// <summary>
        /// The three toolbar names come from GetNodeName, each with its own fixed key, so their
        /// values depend on that method and not on a literal here.
        /// </summary>
        private string GetCssToolbarCreateName() { return GetNodeName("IndexButtonCreate"); }
        private string GetCssToolbarDeleteName() { return GetNodeName("IndexIconTrash"); }
        private string GetCssToolbarModifyName() { return GetNodeName("IndexButtonModify"); }
        /// <summary>
        /// Most toolbar scripts call _p.submitAction with an action name as the first argument; the
        /// delete one has a {0} slot for a second argument, so an argument of 5 gives
        /// _p.submitAction('GetDeleteWin', '5');.
        /// </summary>
        private string GetClientCreate() { return "_p.submitAction('GetCreateWin');"; }
        private string GetCssNavigationDelete() { return "_p.submitAction('GetDeleteWin', '{0}');"; }
        private string GetClientModify() { return "_p.submitAction('GetModifyWin');"; }
        private string GetClientName() { return "_p.submitAction('ModifyName');"; }
        private string GetClientMove() { return "_p.submitAction('GetMoveWin');"; }
        private string GetClientCopy() { return "_p.submitAction('Copy');"; }
        /// <summary>
        /// The priority script is the one toolbar script that calls another method of _p instead of
        /// submitAction.
        /// </summary>
        private string GetClientPriority() { return "_p.priority();"; }
        #endregion

        #region 列表页脚本
        /// <summary>
        /// With values 1, 2 and 3 the begin text, the three entries and the end text give
        /// jQuery.extend(_g, {pageM:1,topbarM:2,sidebarM:3}); the values go in unquoted, so each
        /// must already be a valid script literal, and the third entry has no comma because it is
        /// last before the closing text.
        /// </summary>
        private string GetJsParamsGridBegin() { return "jQuery.extend(_g, {"; }
        private string GetJsParamsGridFirst() { return "pageM:{0},"; }
        private string GetJsParamsGridSecond() { return "topbarM:{0},"; }
        private string GetJsParamsGridThird() { return "sidebarM:{0}"; }
        private string GetJsParamsGridEnd() { return "});"; }
        /// <summary>
        /// Opens the settings merged into _p; every entry after it ends in a comma, so temp:null,
        /// which has none, has to be the last entry before GetJsParamsGridEnd closes the call.
        /// </summary>
        private string GetJsParamsBegin() { return "jQuery.extend(_p, {"; }
        private string GetJsParamsHtml() { return "iconP:'{0}',"; }
        /// <summary>
        /// The tree-icon and tree-markup values are double-quoted in the script, so markup with
        /// single-quoted attributes, like the sidebar texts below, goes in without escaping, while
        /// a double quote inside would end the string early.
        /// </summary>
        private string GetJsParamsHtmlDesign() { return "treeIconP:\"{0}\","; }
        private string GetJsParamsSetterBegin() { return "pathTree:[],"; }
        private string GetJsParamsSetterTitle() { return "pathTreeKey:'',"; }
        private string GetJsParamsSetter() { return "pathTreeHtml:\"{0}\","; }
        private string GetJsParamsSiteSelected() { return "pathID:'{0}',"; }
        private string GetJsParamsCatalogPath() { return "pathCur:'{0}',"; }
        private string GetJsParamsLang() { return "sortName:'{0}',"; }
        private string GetJsParamsSortKey() { return "sortKey:'{0}',"; }
        /// <summary>
        /// sortIsAsc takes its value unquoted, as a script boolean, and GetCssSortModeDefault
        /// supplies false for it.
        /// </summary>
        private string GetJsParamsSortMode() { return "sortIsAsc:{0},"; }
        private string GetJsParamsSearch() { return "sortWhere:'{0}',"; }
        /// <summary>
        /// The three array entries wrap {0} in one pair of quotes; joining the items with
        /// GetCssColumnSplit first closes and reopens the quotes between them, so keys Id and
        /// CreateName give sortKeyArr:['Id','CreateName'],.
        /// </summary>
        private string GetJsParamsColumnKeys() { return "sortKeyArr:['{0}'],"; }
        private string GetJsParamsColumnNames() { return "sortNameArr:['{0}'],"; }
        private string GetJsParamsColumnWidths() { return "sortPercentArr:['{0}'],"; }
        private string GetJsParamsGridInit() { return "temp:null"; }
        private string GetCssSortModeDefault() { return "false"; }
        private string GetCssColumnSplit() { return "','"; }
        // The grid's columns: number, title, creator, creation time, editor, edit time. Their keys
        // are the sort keys the grid sends back (fields of the article) and language keys.
        // Title and creation time have language keys only; GetDataPaging drops their "ArticleControl".
        private string GetClientColumnKeyOne() { return "Id"; }
        private string GetClientColumnKeyThree() { return "CreateName"; }
        private string GetClientColumnKeyFive() { return "EditName"; }
        private string GetClientColumnKeySix() { return "EditTime"; }
        private string GetCssColumnWidthOne() { return "6%"; }
        private string GetCssColumnWidthTwo() { return "34%"; }
        private string GetCssColumnWidthThree() { return "14%"; }
        private string GetCssColumnWidthFour() { return "16%"; }
        /// <summary>The catalog tree beside the grid: its bar, and the place the tree goes in.</summary>
        private string GetCssSetterFirst() { return "<div class='a-grid-left-float-menu'>"; }
        /// <summary>
        /// The sidebar's two links run _p.sidebarFolding and _p.refreshTree through javascript:
        /// addresses.
        /// </summary>
        private string GetCssSetterSecond() { return "<a id='_SIDEBAR_FOLDING' href='javascript:_p.sidebarFolding();'>&laquo;</a>"; }
        private string GetCssSetterThird() { return "&nbsp;&nbsp;<a href='javascript:_p.refreshTree();'>&#8635;</a>&nbsp;"; }
        /// <summary>
        /// The tree's container is opened inside the float menu; one GetCssHtmlEndLine is needed
        /// for each of the two divs to close them.
        /// </summary>
        private string GetCssSetterFourth() { return "<div id='GridSidebarTree' style='float:left;width:100%;'>"; }
        /// <summary>
        /// This marker can only be swapped in by text replacement: given to string.Format as the
        /// format, it would throw FormatException, since {LEFTTREE} is not a numbered format item.
        /// </summary>
        private string GetCssSetterFifth() { return "{LEFTTREE}"; }
        private string GetCssHtmlEndLine() { return "</div>"; }
        private string GetCssIconNodeSite() { return "Admin/"; }
        /// <summary>
        /// Filled with the plugin key from GetPluginKey this gives Plugin/Com_Article/UI/Images/,
        /// and GetCssUlIconUrl filled with that gives Plugin/Com_Article/UI/Images/tree.gif,
        /// because the folder text already ends in a slash.
        /// </summary>
        private string GetCssDirIconUrl() { return "Plugin/{0}/UI/Images/"; }
        private string GetCssUlIconUrl() { return "{0}tree.gif"; }
        /// <summary>Put in the page's head as a script: where the plugin's images are, and its key.</summary>
        private string GetCssArticleIconCss() { return "var articleIconPath = \"{0}\", articleKey = \"{1}\";"; }
        #endregion

        #region 列表数据
        private string GetCssNormalDateTimeFormat() { return "yyyy-MM-dd"; }
        private string GetCssNormalDateTimeFormatShort() { return "HH:mm"; }
        /// <summary>Row types for the grid: an article without and with a thumbnail. Both are pages,
        /// as the grid takes an image type's name for an image file to make a thumbnail of.</summary>
        private string GetCssSmallImageContent() { return "html"; }
        private string GetCssSmallImageImage() { return "htm"; }
        /// <summary>The mark of a row not audited yet.</summary>
        private string GetCssAduitImage() { return "[未审]"; }
        /// <summary>The catalogs the user may not use are left out of the list.</summary>
        private string GetCssWhereCatalogId() { return "catalogid<>{0}"; }
        #endregion

        #region 无权限
        /// <summary>
        /// The no-rights page starts with a bare document head declaring UTF-8, which the Chinese
        /// message text needs; GetCssMessageIcon puts {0} straight before
        /// Source/Css/jquery-any-ui.css, so a non-empty {0} must end with a slash.
        /// </summary>
        private string GetCssIconRestrict() { return "<!DOCTYPE html><html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" /></head>"; }
        private string GetCssMessageIcon() { return "{0}Source/Css/jquery-any-ui.css"; }
        private string GetCssMessageText() { return "<div class=\"a-font-alarm\">没有权限，请点击右上\"返回\"按钮</div>"; }
        /// <summary>
        /// The login link reloads window.top, the outermost window, so the whole page reloads and
        /// not only the frame the message sits in.
        /// </summary>
        private string GetCssMessageTextLogin() { return "<div class=\"a-font-alarm\">登录超时，请<a class=\"a-ui-click\" onclick=\"window.top.location.reload();\">点此重新进行登录</a></div>"; }
        #endregion

        #region 移动与删除窗口
        private string GetCssTableActionSplit() { return "<div class=\"article-action\">"; }
        private string GetCssTreeMenuHtml() { return "<div class=\"tree-table\" id=\"articleMoveTree\">{0}</div>"; }
        /// <summary>A row of the move tree: its radio picks the catalog ({0}); {1} disables it.</summary>
        private string GetLiCheckboxHtml() { return "<div class=\"tree-row\"><input type=\"radio\" name=\"articleMoveCatalog\" value=\"{0}\"{1} />"; }
        /// <summary>
        /// It starts with a space so it can sit straight after the value attribute in slot {1}:
        /// catalog 7 gives value="7" disabled="disabled", while an empty {1} leaves the radio
        /// usable.
        /// </summary>
        private string GetCssDisabledAttribute() { return " disabled=\"disabled\""; }
        // Tree images by number: 0 blank, 1 line, 2 leaf, 3 folder, 4 last folder, 5 last leaf.
        private string GetHeadLastHtml() { return "<span class=\"tree-img tree-img{0}\"></span>"; }
        /// <summary>
        /// The dot texts fill {0} of the head image span, giving the classes tree-img3, tree-img2,
        /// tree-img4 and tree-img5; the two foot texts are the same span with 0 and 1 already
        /// written in.
        /// </summary>
        private string GetCssIncludeOpenDot() { return "3"; }
        private string GetCssIncludeCloseDot() { return "2"; }
        private string GetCssLastOpenDot() { return "4"; }
        private string GetCssLastCloseDot() { return "5"; }
        private string GetFootLastHtml() { return "<span class=\"tree-img tree-img0\"></span>"; }
        private string GetFootIncludeHtml() { return "<span class=\"tree-img tree-img1\"></span>"; }
        /// <summary>
        /// The current catalog's name is shown without a link, its two slots side by side as plain
        /// text, while GetSpanTitleHtml puts other catalogs in a link that carries the path and
        /// catalog id as attributes.
        /// </summary>
        private string GetSpanTitleDefaultHtml() { return "<span class=\"tree-name tree-current\">{0}{1}</span>"; }
        /// <summary>{0} path, {1} name, {2} count, {3} disabled, {4} catalog id.</summary>
        private string GetSpanTitleHtml() { return "<span class=\"tree-name\"><a href=\"#\" path=\"{0}\" catalog=\"{4}\"{3}>{1}</a>{2}</span>"; }
        /// <summary>
        /// A count is wrapped as a space and brackets, so 12 becomes " (12)" after the name;
        /// GetJoinUrl builds a child's path from its parent's, so news and sport give news/sport.
        /// </summary>
        private string GetCssDataCountBegin() { return " ("; }
        private string GetCssDataCountEnd() { return ")"; }
        private string GetJoinUrl() { return "{0}/{1}"; }
        /// <summary>
        /// The message div is left open here, so further lines joined by GetCssPHtmlBreak can
        /// follow before a closing div ends it.
        /// </summary>
        private string GetCssPTableHtml() { return "<div class=\"action-message\">{0}"; }
        private string GetCssPHtmlBreak() { return "<br />"; }
        private string GetCssRadioAreaBegin() { return "<div class=\"action-radio\">"; }
        /// <summary>
        /// Both delete radios share the name articleDeleteMode, so only one value is posted: 0,
        /// which is ticked at first, or 1.
        /// </summary>
        private string GetCssRadioAuthorHtml() { return "<label><input type=\"radio\" name=\"articleDeleteMode\" value=\"0\" checked=\"checked\" />{0}</label>"; }
        private string GetCssRadioReceptionHtml() { return "<label><input type=\"radio\" name=\"articleDeleteMode\" value=\"1\" />{0}</label>"; }
        #endregion

        #region 新建与修改窗口
        /// <summary>
        /// Each tab's tab attribute names the column it shows: articleWin, articleWinSide and
        /// articleWinLine, the same texts as GetCssArticleWin and its two siblings, so a rename
        /// must change both places.
        /// </summary>
        private string GetJsonBegin() { return "<div class=\"win-head\">"; }
        private string GetJsonBeginLine() { return "<div class=\"win-tabs\">"; }
        private string GetJsonTabFirst() { return "<a class=\"win-tab current\" tab=\"articleWin\">{0}</a>{1}"; }
        private string GetJsonTabSecond() { return "<a class=\"win-tab\" tab=\"articleWinSide\">{0}</a>{1}"; }
        private string GetJsonTabThird() { return "<a class=\"win-tab\" tab=\"articleWinLine\">{0}</a>{1}"; }
        private string GetCssBlank() { return "<span class=\"win-tab-split\"></span>"; }
        private string GetJsonCheckBegin() { return "<div class=\"win-checks\">"; }
        /// <summary>
        /// Each check span carries a method attribute naming an action: the create window's set
        /// names Audit, Create and GetModifyWin, the modify window's names Audit, GetCreateWin and
        /// Modify, and the last span has none.
        /// </summary>
        private string GetJsonCheckCreateFirst() { return "<span class=\"win-check\" method=\"Audit\">{0}{1}</span>"; }
        private string GetJsonCheckCreateSecond() { return "<span class=\"win-check\" method=\"Create\">{0}{1}</span>"; }
        private string GetJsonCheckCreateThird() { return "<span class=\"win-check\" method=\"GetModifyWin\">{0}{1}</span>"; }
        private string GetJsonCheckModifyFirst() { return "<span class=\"win-check\" method=\"Audit\">{0}{1}</span>"; }
        private string GetJsonCheckModifySecond() { return "<span class=\"win-check\" method=\"GetCreateWin\">{0}{1}</span>"; }
        private string GetJsonCheckModifyThird() { return "<span class=\"win-check\" method=\"Modify\">{0}{1}</span>"; }
        private string GetJsonCheckEnd() { return "<span class=\"win-check win-check-last\">{0}{1}</span>"; }
        private string GetCssMemoTrue() { return "<em class=\"memo\">*</em>"; }
        /// <summary>
        /// An empty text, so putting it into a slot adds nothing, where GetCssMemoTrue adds a star
        /// mark.
        /// </summary>
        private string GetCssMemoFalse() { return string.Empty; }
        private string GetCssWinBegin() { return "<div class=\"win-body\">"; }
        /// <summary>
        /// The form's onsubmit returns false, so a browser submit, such as pressing Enter in a
        /// field, does not leave the page.
        /// </summary>
        private string GetCssWinFormBegin() { return "<form id=\"articleForm\" action=\"#\" onsubmit=\"return false;\">"; }
        private string GetJsonEnd() { return "</form>"; }
        private string GetCssArticleWin() { return "articleWin"; }
        private string GetCssArticleWinSide() { return "articleWinSide"; }
        private string GetCssArticleWinLine() { return "articleWinLine"; }
        /// <summary>
        /// The three column widths add up to 100%: 60 for the main column, 20 and 20 for the two
        /// side ones.
        /// </summary>
        private string GetCssArticleWinMainWidth() { return "width:60%"; }
        private string GetCssArticleWinSideWidth() { return "width:20%"; }
        private string GetCssArticleWinSeoWidth() { return "width:20%"; }
        private string GetCurrentWinDivClass() { return "win-column"; }
        private string GetCurrentWinFormGroupClass() { return "form-group"; }
        private string GetCurrentWinFormGroupStartClass() { return "form-label"; }
        private string GetCurrentWinFormGroupIndent() { return "form-field"; }
        private string GetCurrentWinFormTextIndent() { return "form-control"; }
        private string GetCssGroupTitleStyle() { return "margin-top:6px"; }
        private string GetCssColorArea() { return "width:140px"; }
        private string GetCssTextareaSize() { return "height:64px"; }
        private string GetCssButtonImageStyle() { return "margin-left:4px"; }
        private string GetCssRequiredMark() { return "<em class=\"required\">*</em>"; }
        private string GetControlValueRequired() { return "input-required"; }
        private string GetControlValueDate() { return "input-date"; }
        private string GetControlValueText() { return "input-text"; }
        private string GetControlValueSelect() { return "input-select"; }
        private string GetControlValueImage() { return "input-image"; }
        private string GetControlValueImageModify() { return "input-image-modify"; }
        /// <summary>
        /// The window shows dates in the same day format as the grid, with no time of day.
        /// </summary>
        private string GetCssWinDateFormat() { return "yyyy-MM-dd"; }
        private string GetCssContentLabel() { return "文章内容"; }
        /// <summary>
        /// The id and the name of the content textarea are both articleContent.
        /// </summary>
        private string GetCssEditorHtml() { return "<textarea id=\"articleContent\" name=\"articleContent\" class=\"article-editor\">{0}</textarea>"; }
        // The auto-thumbnail box, then the download box; the download box's start stands alone,
        // as it also comes before the image buttons.
        private string GetCssCheckboxAutoBegin() { return "<div class=\"win-check-box\">"; }
        private string GetCssCheckboxAutoEnd() { return "<label for=\"articleImageAuto\">自动提取第一张图片为缩略图</label>"; }
        /// <summary>
        /// A ticked auto box posts 1, and checked is the attribute word that ticks it when the
        /// window opens.
        /// </summary>
        private string GetCssCheckboxAutoValue() { return "1"; }
        private string GetCssCheckboxChecked() { return "checked"; }
        private string GetCssCheckboxDownloadBegin() { return "&nbsp;"; }
        private string GetCssCheckboxDownloadEnd() { return "<label for=\"articleImageDownload\">下载外部图片到本站</label></div>"; }
        // Element ids: the names of the arguments of Create and Modify the window posts.
        private string GetClientFormHiddenId() { return "articleID"; }
        private string GetClientObjectTitleId() { return "articleTitle"; }
        private string GetClientFormHiddenTimeId() { return "articleCreateTimeOld"; }
        private string GetClientObjectCreateTimeId() { return "articleCreateTime"; }
        /// <summary>
        /// articleCatalog is also written into the hidden input of GetCssTreeSelectBegin, so the
        /// two texts must stay equal.
        /// </summary>
        private string GetClientObjectCatalogId() { return "articleCatalog"; }
        private string GetClientObjectCatalogPathId() { return "articleCatalogPath"; }
        private string GetClientCheckboxAutoId() { return "articleImageAuto"; }
        private string GetClientCheckboxDownloadId() { return "articleImageDownload"; }
        private string GetClientObjectPriorityId() { return "articlePriority"; }
        private string GetClientObjectShortTitleId() { return "articleShortTitle"; }
        private string GetClientObjectColorId() { return "articleTitleColor"; }
        private string GetClientObjectBoldId() { return "articleTitleBold"; }
        private string GetClientObjectItalicId() { return "articleTitleItalic"; }
        private string GetClientObjectUnderlineId() { return "articleTitleUnderline"; }
        private string GetClientObjectUrlId() { return "articleTitleUrl"; }
        private string GetClientObjectUrlAltId() { return "articleTitleUrlAlt"; }
        private string GetClientObjectImageId() { return "articleImage"; }
        private string GetClientObjectImageUrlId() { return "articleImageUrl"; }
        private string GetClientObjectImageUrlAltId() { return "articleImageUrlAlt"; }
        private string GetClientObjectDenyReviewId() { return "articleDenyReview"; }
        private string GetClientObjectSubTitleId() { return "articleSubTitle"; }
        private string GetClientObjectWriterId() { return "articleAuthor"; }
        private string GetClientObjectSourceId() { return "articleSource"; }
        private string GetClientObjectCopyrightId() { return "articleCopyright"; }
        private string GetClientObjectEditNoteId() { return "articleEditorNote"; }
        private string GetClientObjectKeywordsId() { return "articleKeywords"; }
        private string GetClientObjectSummaryId() { return "articleSummary"; }
        private string GetClientButtonTitleUrlId() { return "articleTitleUrlButton"; }
        /// <summary>
        /// The button scripts pass the target field's id as a string: articleTitleUrl, articleImage
        /// and articleImageUrl, equal to the ids from GetClientObjectUrlId, GetClientObjectImageId
        /// and GetClientObjectImageUrlId, so renaming one means renaming the other.
        /// </summary>
        private string GetClientButtonTitleUrlClick() { return "_p.selectUrl('articleTitleUrl');"; }
        private string GetClientButtonImageId() { return "articleImageButton"; }
        private string GetClientButtonImageClick() { return "_p.selectImage('articleImage');"; }
        private string GetClientButtonImageUrlClick() { return "_p.selectUrl('articleImageUrl');"; }
        /// <summary>The posted value of a "no" choice; "yes" and a ticked box post GetCssChecked.</summary>
        private string GetClientKeyNo() { return "0"; }
        private string GetCssChecked() { return "1"; }
        /// <summary>
        /// It starts with a space so it fits straight after an option's value; see the begin and
        /// end halves of the options below.
        /// </summary>
        private string GetCssSelected() { return " selected=\"selected\""; }
        private string GetCssTitleUrlTargetLabel() { return "标题链接打开方式"; }
        private string GetCssTitleUrlAltLabel() { return "标题链接提示"; }
        private string GetCssImageUrlTargetLabel() { return "图片链接打开方式"; }
        private string GetCssImageUrlAltLabel() { return "图片链接提示"; }
        private string GetCssUrlTargetBegin() { return "<div class=\"form-field win-url\">"; }
        /// <summary>
        /// The two target selects have their ids written in, articleTitleUrlTarget and
        /// articleImageUrlTarget, with no id text of their own among the ids above.
        /// </summary>
        private string GetCssTitleTargetSelectBegin() { return "<select id=\"articleTitleUrlTarget\" class=\"form-control\">"; }
        private string GetCssImageTargetSelectBegin() { return "<select id=\"articleImageUrlTarget\" class=\"form-control\">"; }
        private string GetCssTargetSelectEnd() { return "</select>"; }
        /// <summary>
        /// The hidden input starts with an empty value, and each row of the catalog chooser carries
        /// its catalog id in a catalog attribute.
        /// </summary>
        private string GetCssTreeSelectBegin() { return "<input type=\"hidden\" id=\"articleCatalog\" value=\"\" /><div class=\"catalog-select\">"; }
        private string GetCssTreeSelectEnd() { return "</div>"; }
        private string GetSpanIdHtml() { return "<div class=\"select-row\" catalog=\"{0}\">"; }
        private string GetCssSpanAreaHtml() { return "<span class=\"select-area\">"; }
        /// <summary>
        /// A row's name area opens with or without the selected class; GetCssDivCenterHtml closes
        /// that span and the row's div together, so each row needs GetSpanIdHtml and exactly one
        /// area span before it.
        /// </summary>
        private string GetCssSpanAreaSelectedHtml() { return "<span class=\"select-area selected\">"; }
        private string GetCssSpanBlankHtml() { return "<span class=\"select-blank\"></span>"; }
        private string GetSpanTitleHtmlTwo() { return "<span class=\"select-name\">{0}</span>"; }
        private string GetCssDivCenterHtml() { return "</span></div>"; }
        #endregion

        #region 链接打开方式
        // A link is kept as "url|target|alt"; one with neither url nor alt is kept empty.
        private string GetJoinUrlTarget() { return "{0}|{1}|{2}"; }
        /// <summary>
        /// Filling GetJoinUrlTarget with an empty url and alt gives || when the target is empty and
        /// |_blank| when it is _blank, the two texts here; a url a.htm, target _self and alt Home
        /// give a.htm|_self|Home.
        /// </summary>
        private string GetJsonSplit() { return "||"; }
        private string GetCssJson() { return "|_blank|"; }
        private string GetCssNewWinOpen() { return "_blank"; }
        private string GetCssTargetTwo() { return "_self"; }
        private string GetCssTargetThree() { return "_parent"; }
        private string GetCssTargetFour() { return "_top"; }
        private string GetCssTargetFive() { return "_search"; }
        /// <summary>
        /// Whole options, none selected, in the order _blank, _self, _parent, _top, _search; their
        /// values equal the five target texts above.
        /// </summary>
        private string GetCssTargetOptionOne() { return "<option value=\"_blank\">新窗口</option>"; }
        private string GetCssTargetOptionTwo() { return "<option value=\"_self\">本窗口</option>"; }
        private string GetCssTargetOptionThree() { return "<option value=\"_parent\">父窗口</option>"; }
        private string GetCssTargetOptionFour() { return "<option value=\"_top\">顶层窗口</option>"; }
        private string GetCssTargetOptionFive() { return "<option value=\"_search\">搜索窗口</option>"; }
        /// <summary>
        /// These are halves of the same options: joined directly they give exactly the whole option
        /// above, and with GetCssSelected between them they give the selected one.
        /// </summary>
        private string GetCssTargetOptionOneBegin() { return "<option value=\"_blank\""; }
        private string GetCssTargetOptionTwoBegin() { return "<option value=\"_self\""; }
        private string GetCssTargetOptionThreeBegin() { return "<option value=\"_parent\""; }
        private string GetCssTargetOptionFourBegin() { return "<option value=\"_top\""; }
        private string GetCssTargetOptionFiveBegin() { return "<option value=\"_search\""; }
        private string GetCssTargetOptionOneEnd() { return ">新窗口</option>"; }
        private string GetCssTargetOptionTwoEnd() { return ">本窗口</option>"; }
        private string GetCssTargetOptionThreeEnd() { return ">父窗口</option>"; }
        private string GetCssTargetOptionFourEnd() { return ">顶层窗口</option>"; }
        private string GetCssTargetOptionFiveEnd() { return ">搜索窗口</option>"; }
        #endregion

        #region 文章内容处理
        // The first image of the content: one inside a link, then one with src before alt, with alt
        // before src, and with src only; the groups are read by name.
        private string GetHtmlLinkRegex() { return @"<a[^>]*?href=['""]?(?<Second>[^'""\s>]+)['""]?(?:[^>]*?target=['""]?(?<Target>[^'""\s>]+)['""]?)?[^>]*>\s*<img[^>]*?src=['""]?(?<First>[^'""\s>]+)['""]?(?:[^>]*?alt=['""]?(?<Alt>[^'""]*)['""]?)?[^>]*>"; }
        /// <summary>
        /// Each pattern defines all four group names; those it cannot find are empty groups at its
        /// end that always match nothing, so every match yields an empty url, target or alt. A src
        /// stops at a quote, space or '&gt;', so an img with src a.jpg and alt Logo gives First
        /// a.jpg and Alt Logo here.
        /// </summary>
        private string GetDoubleQuoteLinkRegex() { return @"<img[^>]*?src=['""]?(?<First>[^'""\s>]+)['""]?[^>]*?alt=['""]?(?<Alt>[^'""]*)['""]?[^>]*>(?<Second>)(?<Target>)"; }
        private string GetSingleQuoteLinkRegex() { return @"<img[^>]*?alt=['""]?(?<Alt>[^'""]*)['""]?[^>]*?src=['""]?(?<First>[^'""\s>]+)['""]?[^>]*>(?<Second>)(?<Target>)"; }
        private string GetNoQuoteLinkRegex() { return @"<img[^>]*?src=['""]?(?<First>[^'""\s>]+)['""]?(?<Alt>)[^>]*>(?<Second>)(?<Target>)"; }
        /// <summary>
        /// These are the group names the patterns share, so a group is read with the same text
        /// whichever pattern matched.
        /// </summary>
        private string GetTestValue() { return "First"; }
        private string GetUrlValue() { return "Second"; }
        private string GetTargetValue() { return "Target"; }
        private string GetAltValue() { return "Alt"; }
        /// <summary>Stands in the kept content for the site's own address, which may change; 020's
        /// article module puts the address in for the same mark (lower-cased: the second).</summary>
        private string GetCssSrcReplace() { return "$siteUrl$"; }
        /// <summary>
        /// It differs from GetCssSrcReplace only in the case of one letter, so a case-sensitive
        /// search finds one and not the other.
        /// </summary>
        private string GetJointUrlStatic() { return "$siteurl$"; }
        /// <summary>The site's own address, with its closing '/' ("http://host:port/").</summary>
        private string GetJointUrlVirtual() { return "{0}/"; }
        /// <summary>Attribute values that begin with the site's folder.</summary>
        private string GetJointUrlRelative() { return "=\"{0}"; }
        /// <summary>
        /// Relative and Sys give the same text, while Root has a space after the equals sign; with
        /// a folder of /site they give ="/site and = "/site.
        /// </summary>
        private string GetJointUrlSys() { return "=\"{0}"; }
        private string GetJointUrlRoot() { return "= \"{0}"; }
        private string GetCssDefault() { return "{0}"; }
        /// <summary>
        /// Joins a text with a bracketed one, so name and 3 give name(3); GetCssDefault returns its
        /// argument as text.
        /// </summary>
        private string GetCssJsonJoin() { return "{0}({1})"; }
        private string GetCssSpace() { return " "; }
        /// <summary>
        /// A time of day with seconds, longer than the grid's short time format.
        /// </summary>
        private string GetCssTime() { return "HH:mm:ss"; }
        #endregion

        #region 外部图片下载
        /// <summary>
        /// http is a prefix of https as well, so a starts-with test on it accepts both schemes.
        /// </summary>
        private string GetCssHttp() { return "http"; }
        /// <summary>
        /// These are five fixed casings of the tag's opening, each a separate literal; other mixes
        /// of upper and lower case are not among them.
        /// </summary>
        private string GetCssImgTag() { return "<img"; }
        private string GetCssImgTagOne() { return "<IMG"; }
        private string GetCssImgTagTwo() { return "<Img"; }
        private string GetCssImgTagThree() { return "<iMg"; }
        private string GetCssImgTagFour() { return "<IMg"; }
        /// <summary>
        /// The two formats fill the upload folder as upload/yyyyMM/dd; GetCssUploadUrl then puts a
        /// site address S before it and GetCssFileName's name.extension after it, so abc and jpg
        /// give S/upload/yyyyMM/dd/abc.jpg.
        /// </summary>
        private string GetCssMonthFormat() { return "yyyyMM"; }
        private string GetCssDayFormat() { return "dd"; }
        /// <summary>The folder of the downloads, under the site's root, by month and day.</summary>
        private string GetCssUploadDir() { return "upload/{0}/{1}"; }
        /// <summary>A download's address: the site's own address, the folder and the file.</summary>
        private string GetCssUploadUrl() { return "{0}/{1}/{2}"; }
        private string GetCssFileName() { return "{0}.{1}"; }
        #endregion

        #region 升级
        /// <summary>The version whose table adds the audit column; the articles there are audited.</summary>
        private string GetCssUpdateVersion() { return "1.0.1.1327"; }
        private string GetCssUpdateTableName() { return "1.0.0.0"; }
        /// <summary>
        /// Written as field=value, setting isaudit to 1, and id names the field the update's rows
        /// are matched on.
        /// </summary>
        private string GetCssUpdateSetNode() { return "isaudit=1"; }
        private string GetCssUpdateWhereField() { return "id"; }
        #endregion

        #region 消息
        /// <summary>
        /// The limits named in the texts are 200 characters for edit notes and summaries and 50 for
        /// keywords; the Modify versions below are the same texts after a failure prefix.
        /// </summary>
        private string GetCssMessageEditNoteLength() { return "编辑记录不能超过200个字符"; }
        private string GetCssMessageSummaryLength() { return "摘要不能超过200个字符"; }
        private string GetCssMessageKeywordsLength() { return "关键字不能超过50个字符"; }
        private string GetCssMessageModifyEditNoteLength() { return "修改失败：编辑记录不能超过200个字符"; }
        private string GetCssMessageModifySummaryLength() { return "修改失败：摘要不能超过200个字符"; }
        private string GetCssMessageModifyKeywordsLength() { return "修改失败：关键字不能超过50个字符"; }
        private string GetCssMessageContentLong() { return "文章内容超出了允许的大小"; }
        private string GetCssMessageErrorUserInfo() { return "读取当前用户信息失败，请重新登录"; }
        /// <summary>
        /// The texts with {0} take an error's text, the three ending in Three are shown as they
        /// are, and the update message takes three values.
        /// </summary>
        private string GetCssMessageErrorCopy() { return "复制文章出错：{0}"; }
        private string GetCssMessageExceptionAdd() { return "添加文章出错：{0}"; }
        private string GetCssMessageExceptionAddTwo() { return "添加文章失败：{0}"; }
        private string GetCssMessageExceptionAddThree() { return "添加文章失败"; }
        private string GetCssMessageExceptionModify() { return "修改文章失败：{0}"; }
        private string GetCssMessageExceptionModifyTwo() { return "修改文章出错：{0}"; }
        private string GetCssMessageExceptionModifyThree() { return "修改文章失败"; }
        private string GetCssMessageExceptionIndex() { return "读取文章页面出错：{0}"; }
        private string GetCssMessageExceptionTree() { return "读取栏目树出错：{0}"; }
        /// <summary>
        /// {0} here is the language key that could not be read.
        /// </summary>
        private string GetCssMessageExceptionLang() { return "语言节点{0}读取失败"; }
        private string GetCssMessageExceptionUpdate() { return "{0}升级到版本{1}时出错：{2}"; }
        #endregion
    }
}
