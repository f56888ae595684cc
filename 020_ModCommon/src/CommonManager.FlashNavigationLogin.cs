/*
 * Renders four page widgets as HTML strings: a Flash object, a horizontal navigation bar, a side
 * navigation tree and a login form. Each method takes its settings from attrDic, puts a default in
 * each blank setting, and joins HTML templates in a StringBuilder. The two navigation methods also
 * take the current page id from parmDic. They share one pipeline: LoadCatalogSites is called
 * before the shared catalogSites list is read, visible sites go into a new TreeManager under a
 * random key, a set of nodes is picked, and each node is marked selected by matching its URL
 * against pageName. Each method runs inside a try block, so any failure, including a non-numeric
 * setting, is logged and turns into the edit warning in edit mode or an empty string otherwise.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;

using Any;
using Any.Arithmetic;
using Any.Arithmetic.Tree;
using Any.Brand;
using Any.Engine;
using Any.Feature;
using Any.Helper;
using Any.IO;
using Any.Model;
using Any.Options;

namespace Mod_Common
{
    /// <summary>
    /// 通用的扩展管理器
    /// </summary>
    public partial class CommonManager : ILang, IMod, IPlugin, IDisposable
    {
        #region 实现扩展接口方法

        /// <summary>
        /// 显示通用扩展Flash器。
        /// </summary>
        /// <param name="isEdit">当为True的时候显示编辑状态，反之显示为平台默认显示方式。</param>
        /// <param name="isSetting">当为True的时候显示设置状态，反之显示为平台默认地址列表显示方式。</param>
        /// <param name="pageName">扩展的页面名称，在扩展列表保持一致</param>
        /// <param name="pagePath">扩展相应的页面位置，可能有所不同</param>
        /// <param name="width">前台的指定宽度</param>
        /// <param name="height">前台的指定高度</param>
        /// <param name="name">当前系统定义的标识或变量名称，即三个参数前缀中间的名称，该名称的样式为扩展储存名_变量名_扩展名，</param>
        /// <param name="title">当前调用扩展的说明，主要用于编辑与设置区域，在前台的模板中不建议显示当前说明，以防出现混乱</param>
        /// <param name="skin">当前调用扩展的CSS样式</param>
        /// <param name="attrDic">扩展编辑时，记录的各项属性字典</param>
        /// <param name="parmDic">扩展标识定义时，记录的各项属性字典</param>
        /// <returns>返回字符串类型的扩展显示代码</returns>
        public string DrawModFlash(bool isEdit, bool isSetting, string pageName, string pagePath
            , string width, string height, string name, string title, string skin
            , Dictionary<string, string> attrDic, Dictionary<string, string> parmDic)
        {
            // Assigned only on the normal path or in the catch. The early returns inside the try
            // leave the method directly with their partial builder text.
            string rt;

            try
            {
                StringBuilder sb = new StringBuilder();

                // The URL key is the one setting this widget needs. Without it, edit mode shows a
                // formatted configuration warning and the live page gets nothing.
                if (attrDic.Count == 0 || !attrDic.ContainsKey("mod_common_flash_url"))
                {
                    sb.Append(isEdit ? string.Format(HTML.RuntimeModWarningEdit, GetNodeName("模块配置错误")) : string.Empty);
                    return sb.ToString();
                }

                // In edit mode, a fixed placeholder and a prompt are shown in place of the movie,
                // so the URL is not encoded or checked while the page is being edited.
                if (isEdit)
                {
                    sb.Append(HTML.RuntimeModAddFlashEdit);
                    sb.Append(GetNodeName("请设置相应的扩展属性"));
                    return sb.ToString();
                }

                // Align is read here but is only used as the first argument to ParsePageArgs. The
                // display mode picks the wrapper markup further down.
                string flashUrl = GetValueOrEmpty(attrDic, "mod_common_flash_url");
                string displayMode = GetValueOrEmpty(attrDic, "mod_common_flash_display");
                string displayAlign = GetValueOrEmpty(attrDic, "mod_common_flash_align");
                // The URL is encoded before the extension test, so the extension is taken from the
                // encoded form. The same encoded string goes into both the param tag and the
                // object template.
                displayMode = ValueOrDefault(displayMode, StringTable.at(1942886150)); flashUrl = UrlHelper.GetUrlSpecialReplace(UrlHelper.GetUrlEncode(flashUrl));

                // These starting sizes go to ParsePageArgs by ref, so they are what it leaves
                // unchanged when it does not overwrite them from width, height or the align
                // setting.
                int displayWidth = 200, displayHeight = 100;
                bool hasWidth = false, hasHeight = false;
                string widthMarkup = string.Empty, heightMarkup = string.Empty;

                // The comparison lower-cases the extension, so "SWF" and "swf" both pass. Any
                // other extension, or none, returns a plain error text with no wrapper markup.
                string flashEx = IOHelper.GetFileExtName(flashUrl);
                if (flashEx.ToLower() != "swf")
                {
                    sb.Append(GetNodeName("当前的Flash地址错误"));
                    return sb.ToString();
                }
                // Fills the size variables and the width and height markup strings in place. Only
                // the two markup strings are used later, in both the object and embed templates.
                ParsePageArgs(displayAlign, ref displayWidth, ref displayHeight
                   , ref widthMarkup, ref heightMarkup, ref hasWidth, ref hasHeight
                   , width, height);
                string alignString = string.Empty;
                string positionString = "p";
                // Only the centre value changes the layout: it adds a centred text-align style and
                // changes the literal appended between the params from "p" to "div". Every other
                // mode keeps an empty align string and "p".
                if (LangOption.ValueOfCenter == displayMode)
                {
                    alignString = "style=\"text-align:center;\"";
                    positionString = "div";
                }

                // Order matters: the opening object template, the movie and quality params, the
                // position text, the inner object template, and then the closing object tag.
                sb.Append(string.Format(HTML.RuntimeModFlashStylezh_CN
                    , alignString, widthMarkup, heightMarkup));
                // flashUrl is placed between double quotes as is, so a quote inside the already
                // encoded URL would end the attribute.
                sb.Append("<param name=\"movie\" value=\"" + flashUrl + "\"  />");
                sb.Append("<param name=\"quality\" value=\"high\" />");
                sb.Append(positionString);
                sb.AppendFormat(HTML.RuntimeModFlashObject
                    , flashUrl, alignString, widthMarkup, heightMarkup);
                sb.Append("</object>");

                rt = sb.ToString();
            }
            catch (Exception e)
            {
                // The exception message is wrapped in the flash-specific state format and written
                // at Error level. A new LogManager is made for each failure.
                string eLog = string.Format(State.ModFlashDrawException, e.Message);
                ILog logger = new LogManager(); logger.Append(eLog, LogLevel.Error);

                // This warning is returned without string.Format, unlike the guard at the top, so
                // any placeholder in the template stays as written.
                if (isEdit)
                    rt = HTML.RuntimeModWarningEdit;
                else
                    rt = string.Empty;
            }

            return rt;
        }

        /// <summary>
        /// 显示通用扩展导航栏。
        /// </summary>
        /// <param name="isEdit">当为True的时候显示编辑状态，反之显示为平台默认显示方式。</param>
        /// <param name="isSetting">当为True的时候显示设置状态，反之显示为平台默认地址列表显示方式。</param>
        /// <param name="pageName">扩展的页面名称，在扩展列表保持一致</param>
        /// <param name="pagePath">扩展相应的页面位置，可能有所不同</param>
        /// <param name="width">前台的指定宽度</param>
        /// <param name="height">前台的指定高度</param>
        /// <param name="name">当前系统定义的标识或变量名称，即三个参数前缀中间的名称，该名称的样式为扩展储存名_变量名_扩展名，</param>
        /// <param name="title">当前调用扩展的说明，主要用于编辑与设置区域，在前台的模板中不建议显示当前说明，以防出现混乱</param>
        /// <param name="skin">当前调用扩展的CSS样式</param>
        /// <param name="attrDic">扩展编辑时，记录的各项属性字典</param>
        /// <param name="parmDic">扩展标识定义时，记录的各项属性字典</param>
        /// <returns>返回字符串类型的扩展显示代码</returns>
        public string DrawModNavbar(bool isEdit, bool isSetting, string pageName, string pagePath
            , string width, string height, string name, string title, string skin
            , Dictionary<string, string> attrDic, Dictionary<string, string> parmDic)
        {
            // Set only at the end of the try or in the catch. The guard and the null-tree case
            // return directly.
            string rt;

            try
            {
                StringBuilder treeString = new StringBuilder();
                // Submenu bodies are built in this second buffer and added only after the main
                // list is closed, so in mode 2 every dropdown follows the whole bar, not its own
                // item.
                StringBuilder subTreeString = new StringBuilder();

                // The node type key holds the node id to start from. Without it, nothing can be
                // picked, so the method stops with a warning in edit mode and an empty string
                // otherwise.
                if (attrDic.Count == 0 || !attrDic.ContainsKey("mod_common_nav_type"))
                {
                    treeString.Append(isEdit ? string.Format(HTML.RuntimeModWarningEdit, GetNodeName("模块配置错误")) : string.Empty);
                    return treeString.ToString();
                }

                string flatMode = GetValueOrEmpty(attrDic, "mod_common_nav_type");
                string naviMode = GetValueOrEmpty(attrDic, "mod_common_nav_way");
                string naviTitleShow = GetValueOrEmpty(attrDic, "mod_common_nav_title");
                string naviHeader = GetValueOrEmpty(attrDic, "mod_common_nav_header");
                string naviClass = GetValueOrEmpty(attrDic, "mod_common_nav_class");
                string naviTitleCur = GetValueOrEmpty(attrDic, "mod_common_nav_title_cur");
                string naviSelected = GetValueOrEmpty(attrDic, "mod_common_nav_selected");
                string naviSplit = GetValueOrEmpty(attrDic, "mod_common_nav_split");
                string naviTitleSub = GetValueOrEmpty(attrDic, "mod_common_nav_title_sub");
                string naviLiForSub = GetValueOrEmpty(attrDic, "mod_common_nav_title_sub_li");
                string naviAForSub = GetValueOrEmpty(attrDic, "mod_common_nav_title_sub_a");
                string naviSpan = GetValueOrEmpty(attrDic, "mod_common_nav_span");
                // Defaults are applied one at a time. The title switch defaults to the no-show
                // value here, while DrawModTree defaults it to show.
                naviTitleShow = ValueOrDefault(naviTitleShow, LangOption.ValueOfNoShow);
                naviClass = ValueOrDefault(naviClass, StringTable.at(1942894054));
                naviTitleCur = ValueOrDefault(naviTitleCur, StringTable.at(1942894029));
                naviTitleSub = ValueOrDefault(naviTitleSub, StringTable.at(1942894037));
                naviLiForSub = ValueOrDefault(naviLiForSub, StringTable.at(1942893884));
                naviAForSub = ValueOrDefault(naviAForSub, StringTable.at(1942893830));
                // Must run after naviTitleCur has its default, so an empty selected class falls
                // back to the normal item class and a selected item then looks like the others.
                naviSelected = string.IsNullOrEmpty(naviSelected) ? naviTitleCur : naviSelected;
                // Only the exact "no" value is kept. Any other value, blank included, becomes the
                // no-show value, so naviSpan is always one of the two.
                naviSpan = LangOption.ValueOfNo == naviSpan ? naviSpan : LangOption.ValueOfNoShow;
                // In edit mode a show value in the way setting is turned into "no" before it is
                // parsed. Outside edit mode it passes through unchanged.
                naviMode = isEdit ? (LangOption.ValueOfShow == naviMode ? LangOption.ValueOfNo : naviMode) : naviMode;
                naviMode = NormalizeKey(naviMode, true);
                flatMode = NormalizeKey(flatMode, true);

                // int.Parse and long.Parse throw on text that is not a number. That exception ends
                // in the catch, so a bad setting gives an empty navbar and a log entry, not an
                // error page.
                int showMode = int.Parse(naviMode);
                long nodeId = long.Parse(flatMode);
                // selfId is the current page's catalog id from the tag parameters. Zero has a
                // meaning of its own in the selection test below.
                string pageParm = GetValueOrEmpty(parmDic, "mod_page_parm");
                pageParm = NormalizeKey(pageParm, true);
                long selfId = long.Parse(pageParm);

                TreeList<CatalogTreeNode> ListOfTrees = null;
                // Three hex characters from an MD5 of a random string make a per-render prefix for
                // element ids. Two navbars on one page then get different ids, such as "a3f2" and
                // "7c02" for the same NameCode.
                string mySign = SecurityHelper.GetMD5(StringHelper.GetRandomDoubleString()).Substring(0, 3);
                string nodeSign = DataTableOption.ValueOfAnyCMStructurePrefix; LoadCatalogSites();
                ITree<List<CatalogTreeNode>, CatalogTreeNode> listOfAll = new TreeManager<List<CatalogTreeNode>, CatalogTreeNode>();

                List<CatalogTreeNode> tmpAcc = new List<CatalogTreeNode>();
                // A random key for each call registers this call's node list under its own name in
                // the tree manager, and every later lookup must use the same prefix plus key.
                string treeCacheKey = StringHelper.GetRandomDoubleString();
                foreach (CatalogSite structure in catalogSites)
                {
                    // Sites whose IsHidden is exactly 1 are left out of the tree, and so are their
                    // links. Any other value, including 0 or 2, is shown.
                    if (1 != structure.IsHidden)
                    {
                        tmpAcc.Add(new CatalogTreeNode(structure.Id, UrlHelper.GetUrlDecode(structure.Name)
                        , structure.ParentId, structure.Sort, structure.Bind, structure.Url, 0, 0));
                    }
                }
                // The flat list of nodes is handed to the tree manager. From here on, nodes are
                // looked up by id, parent and children through that key.
                listOfAll.Add(nodeSign.ToLower() + treeCacheKey, tmpAcc);

                // Node id 0 means the whole tree from its roots. A non-zero id means a part of the
                // tree, picked by the way setting.
                if (0 == nodeId)
                {
                    ListOfTrees = listOfAll.Get(nodeSign.ToLower() + treeCacheKey);
                }
                else
                {
                    // Way 0 shows the chosen node itself as the only top item, wrapped in a new
                    // one-item list. Any other way shows the node's direct children as top items.
                    if (showMode == 0)
                    {
                        TreeNode<CatalogTreeNode> tmpNode = listOfAll.GetNode(nodeSign.ToLower() + treeCacheKey, nodeId);
                        if (tmpNode != null)
                        {
                            ListOfTrees = new Any.Arithmetic.Tree.TreeList<CatalogTreeNode>();
                            ListOfTrees.Add(tmpNode);
                        }
                    }
                    else {
                        ListOfTrees = listOfAll.GetChilds(nodeSign.ToLower() + treeCacheKey, nodeId);
                    }
                }

                // A node id that finds no node in way 0 leaves the list null, and the widget
                // renders as an empty string even in edit mode. A null result from GetChilds does
                // the same.
                if (null == ListOfTrees)
                {
                    return string.Empty;
                }

                // Starts at 1 and is incremented before each use, so the first top item gets code
                // 2. The code pairs an item's mouse-over handler with its submenu body id.
                int NameCode = 1;
                string[] urlParts = null;
                string[] hrefParts = null;
                bool isSelected = false;
                string naviCutterId = string.Empty;
                string naviCutter = string.Empty;
                // Strips one leading slash and then drops the query string, so
                // "/news/list.aspx?id=5" becomes "news/list.aspx". A null or empty name becomes
                // "".
                pageName = string.IsNullOrEmpty(pageName) ? string.Empty : ('/' == pageName[0] ? pageName.Substring(1, pageName.Length - 1) : pageName);
                string[] pagge = pageName.Split('?');
                pageName = pagge[0];
                int cutPosition = 0;
                // The header text goes in front of the list only when set. The empty-string append
                // in the other branch adds nothing.
                if (!string.IsNullOrEmpty(naviHeader))
                {
                    treeString.Append(string.Format("{0}", naviHeader));
                }
                else
                {
                    treeString.Append(string.Empty);
                }
                // cutPosition counts items from 1 so the separator can be left out after the last
                // item, where it equals ListOfTrees.Count.
                foreach (TreeNode<CatalogTreeNode> nav in ListOfTrees)
                {
                    cutPosition++;
                    NameCode++;

                    naviCutterId = string.Empty;
                    naviCutter = string.Empty;
                    isSelected = false;
                    // The match is a case-insensitive substring test on the decoded URL. An empty
                    // pageName is found at index 0 in every URL, so every item then takes this
                    // branch.
                    if (-1 != UrlHelper.GetUrlDecode(nav.Value.Url).ToUpper().IndexOf(pageName.ToUpper()))
                    {
                        // On a page with no catalog id (selfId 0), a matching head node is
                        // selected without any sibling check.
                        if (0 == selfId && nav.IsHead)
                        {
                            isSelected = true;
                        }
                        else
                        {
                            // Otherwise the item is selected unless a sibling under the same
                            // parent also matches the page. Then only the sibling whose id equals
                            // selfId stays selected. Example: siblings 7 and 8 both link to
                            // list.aspx and selfId is 8, so item 7 is cleared and item 8 is kept.
                            isSelected = true;
                            TreeNode<CatalogTreeNode> daddyNode = listOfAll.GetNode(nodeSign.ToLower() + treeCacheKey, nav.ParentID);
                            if (null != daddyNode && null != daddyNode.Childs)
                            {
                                foreach (TreeNode<CatalogTreeNode> branchNode in daddyNode.Childs)
                                {
                                    // The loop stops at the first other matching sibling. The
                                    // result depends only on whether this item's own id is selfId,
                                    // not on which sibling matched.
                                    if (nav.ID != branchNode.ID && -1 != UrlHelper.GetUrlDecode(branchNode.Value.Url).ToUpper().IndexOf(pageName.ToUpper()))
                                    {
                                        isSelected = false;
                                        if (selfId != nav.Value.ID)
                                        {
                                            break;
                                        }
                                        else { isSelected = true; break; }
                                    }

                                }
                            }
                        }
                    }
                    else if (null != nav.Childs && nav.Childs.Count > 0)
                    {
                        // An item whose own URL does not match is still marked selected when any
                        // direct child's URL contains the page name, so the parent of the current
                        // page is highlighted.
                        foreach (TreeNode<CatalogTreeNode> branchNode in nav.Childs)
                        {
                            if (-1 != UrlHelper.GetUrlDecode(branchNode.Value.Url).ToUpper().IndexOf(pageName.ToUpper()))
                            {
                                isSelected = true;
                                break;
                            }
                        }
                    }

                    // Edit mode shows plain item labels with no links or selection state, but
                    // keeps the separators so the layout preview matches.
                    if (isEdit)
                    {
                        treeString.Append(string.Format(HTML.RuntimeModNaviItemEdit, naviClass));
                        treeString.Append(nav.Value.Name);
                        treeString.Append(HTML.RuntimeEndItem);
                        if (!string.IsNullOrEmpty(naviSplit) && cutPosition != ListOfTrees.Count)
                        {
                            treeString.Append(string.Format(HTML.RuntimeModNaviSplit, naviSplit));
                        }
                    }
                    else
                    {
                        // A catalog URL may hold two parts split by '|'. The second part is
                        // optional and becomes an empty string when it is missing.
                        urlParts = UrlHelper.GetUrlDecode(nav.Value.Url).Split(new char[] { '|' });
                        // The catalog id parameter is added to top-level links only when the title
                        // switch is exactly the show value.
                        hrefParts = BuildHrefParts(urlParts[0], 1 < urlParts.Length ? urlParts[1] : string.Empty, string.Empty
                            , LangOption.ValueOfShow == naviTitleShow ? string.Format(ConstModParmName.CatalogId, nav.Value.ID) : string.Empty);
                        // Way 1 uses the simple menu templates with no hover handlers. Ways 0 and
                        // 2 take the other branch, which adds hover handlers to items that have
                        // children.
                        if (1 == showMode)
                        {
                            if (isSelected)
                            {
                                treeString.Append(string.Format(HTML.RuntimeModNaviMenuByZeroSelected, naviSelected, naviClass, FormatModuleLink(hrefParts)));
                            }
                            else
                            {
                                treeString.Append(string.Format(HTML.RuntimeModNaviMenuByZero, naviClass, naviTitleCur, FormatModuleLink(hrefParts)));
                            }
                            // The item name goes between the two parts from BuildHrefParts, then
                            // the shared end marker closes the item.
                            treeString.Append(hrefParts[0]);
                            treeString.Append(nav.Value.Name);
                            treeString.Append(hrefParts[1]);
                            treeString.Append(HTML.RuntimeEndItem);
                        }
                        else
                        {
                            // Only items with children get an id and the hover handlers, so leaf
                            // items render without script.
                            if (null != nav.Childs && 0 < nav.Childs.Count)
                            {
                                naviCutterId = string.Format("id=\"{0}{1}\"", mySign, NameCode);
                                // The handlers call anyJSID.display with the same prefix and code
                                // as the submenu body id, with naviSpan as the second argument,
                                // true on mouse over and false on mouse out. Mouse out also clears
                                // the inline background.
                                naviCutter = string.Format("onmouseover=\"anyJSID.display('{0}{1}','{2}',true);\" onmouseout=\"anyJSID.display('{0}{1}','{2}',false);style.background=''\"", mySign, NameCode, naviSpan);
                            }
                            if (isSelected)
                            {
                                treeString.Append(string.Format(HTML.RuntimeModNaviMenuBySelected, naviSelected, naviClass
                                    , mySign, NameCode, naviSpan, naviCutter, naviCutterId, FormatModuleLink(hrefParts)));
                            }
                            else
                            {
                                treeString.Append(string.Format(HTML.RuntimeModNaviMenuByOne, naviClass, naviTitleCur
                                    , naviCutter, naviCutterId, FormatModuleLink(hrefParts)));
                            }
                            treeString.Append(hrefParts[0]);
                            treeString.Append(nav.Value.Name);
                            treeString.Append(hrefParts[1]);
                            treeString.Append(HTML.RuntimeEndItem);
                        }
                        // The separator is added between items only, so three items produce two
                        // separators.
                        if (!string.IsNullOrEmpty(naviSplit) && cutPosition != ListOfTrees.Count)
                        {
                            treeString.Append(string.Format(HTML.RuntimeModNaviSplit, naviSplit));
                        }
                    }

                    // Submenus are built only in way 2, and this block runs in edit mode too. The
                    // body takes the same prefix and code that the item's hover handler uses.
                    if (2 == showMode && null != nav.Childs && 0 < nav.Childs.Count)
                    {
                        subTreeString.Append(string.Format(HTML.RuntimeModNaviMenuBySubBody, mySign, NameCode, naviTitleSub));
                        foreach (TreeNode<CatalogTreeNode> subNav in nav.Childs)
                        {
                            urlParts = UrlHelper.GetUrlDecode(subNav.Value.Url).Split(new char[] { '|' });
                            // Sub-item links get the catalog id for both the show and no-show
                            // values, so only a title setting outside those two drops it.
                            hrefParts = BuildHrefParts(urlParts[0], 1 < urlParts.Length ? urlParts[1] : string.Empty, string.Empty
                                , LangOption.ValueOfShow == naviTitleShow || LangOption.ValueOfNoShow == naviTitleShow
                                ? string.Format(ConstModParmName.CatalogId, subNav.Value.ID) : string.Empty);

                            subTreeString.Append(string.Format(HTML.RuntimeModNaviMenuBySub, naviLiForSub, naviAForSub, FormatModuleLink(hrefParts)));
                            subTreeString.Append(hrefParts[0]);
                            subTreeString.Append(subNav.Value.Name);
                            subTreeString.Append(hrefParts[1]);
                            subTreeString.Append(HTML.RuntimeEndItem);
                        }
                        subTreeString.Append(HTML.RuntimeModNaviMenuBySubEnd);
                    }
                }
                // The main list is closed before the collected submenu bodies are appended.
                treeString.Append(HTML.RuntimeModEnd);
                treeString.Append(subTreeString.ToString());

                rt = treeString.ToString();
            }
            catch (Exception eee)
            {
                // The navbar and the tree share the ModTreeDrawException format for their log
                // entries.
                string eLog = string.Format(State.ModTreeDrawException, eee.Message);
                ILog logger = new LogManager(); logger.Append(eLog, LogLevel.Error);

                if (isEdit)
                    rt = HTML.RuntimeModWarningEdit;
                else
                    rt = string.Empty;
            }

            return rt;
        }

        /// <summary>
        /// 显示通用扩展结构化树。
        /// </summary>
        /// <param name="isEdit">当为True的时候显示编辑状态，反之显示为平台默认显示方式。</param>
        /// <param name="isSetting">当为True的时候显示设置状态，反之显示为平台默认地址列表显示方式。</param>
        /// <param name="pageName">扩展的页面名称，在扩展列表保持一致</param>
        /// <param name="pagePath">扩展相应的页面位置，可能有所不同</param>
        /// <param name="width">前台的指定宽度</param>
        /// <param name="height">前台的指定高度</param>
        /// <param name="name">当前系统定义的标识或变量名称，即三个参数前缀中间的名称，该名称的样式为扩展储存名_变量名_扩展名，</param>
        /// <param name="title">当前调用扩展的说明，主要用于编辑与设置区域，在前台的模板中不建议显示当前说明，以防出现混乱</param>
        /// <param name="skin">当前调用扩展的CSS样式</param>
        /// <param name="attrDic">扩展编辑时，记录的各项属性字典</param>
        /// <param name="parmDic">扩展标识定义时，记录的各项属性字典</param>
        /// <returns>返回字符串类型的扩展显示代码</returns>
        public string DrawModTree(bool isEdit, bool isSetting, string pageName, string pagePath
            , string width, string height, string name, string title, string skin
            , Dictionary<string, string> attrDic, Dictionary<string, string> parmDic)
        {
            string rt;

            try
            {
                // A single buffer is enough here, because submenu bodies are placed right after
                // their parent item and not collected at the end.
                StringBuilder treeString = new StringBuilder();

                if (attrDic.Count == 0 || !attrDic.ContainsKey("mod_common_nav_type"))
                {
                    treeString.Append(isEdit ? string.Format(HTML.RuntimeModWarningEdit, GetNodeName("模块配置错误")) : string.Empty);
                    return treeString.ToString();
                }

                // Same settings as the navbar, minus header, split and span, plus a class for the
                // current sub link and a tree style switch.
                string flatMode = GetValueOrEmpty(attrDic, "mod_common_nav_type");
                string naviMode = GetValueOrEmpty(attrDic, "mod_common_nav_way");
                string naviTitleShow = GetValueOrEmpty(attrDic, "mod_common_nav_title");
                string naviClass = GetValueOrEmpty(attrDic, "mod_common_nav_class");
                string naviTitleCur = GetValueOrEmpty(attrDic, "mod_common_nav_title_cur");
                string naviSelected = GetValueOrEmpty(attrDic, "mod_common_nav_selected");
                string naviTitleSub = GetValueOrEmpty(attrDic, "mod_common_nav_title_sub");
                string naviLiForSub = GetValueOrEmpty(attrDic, "mod_common_nav_title_sub_li");
                string naviAForSub = GetValueOrEmpty(attrDic, "mod_common_nav_title_sub_a");
                string naviAForCur = GetValueOrEmpty(attrDic, "mod_common_nav_title_cur_a");
                string naviTreeMode = GetValueOrEmpty(attrDic, "mod_common_nav_title_cur_li");
                // Here the title switch defaults to the show value, so top-level links carry the
                // catalog id unless it is set otherwise.
                naviTitleShow = ValueOrDefault(naviTitleShow, LangOption.ValueOfShow);
                naviClass = ValueOrDefault(naviClass, StringTable.at(1942892895));
                naviTitleCur = ValueOrDefault(naviTitleCur, StringTable.at(1942892708));
                naviTitleSub = ValueOrDefault(naviTitleSub, StringTable.at(1942892722));
                naviLiForSub = ValueOrDefault(naviLiForSub, StringTable.at(1942892703));
                naviAForSub = ValueOrDefault(naviAForSub, StringTable.at(1942892775));
                naviSelected = string.IsNullOrEmpty(naviSelected) ? naviTitleCur : naviSelected;
                // The current sub link class falls back to the normal sub link class after that
                // one has its default, so the order of these lines matters.
                naviAForCur = string.IsNullOrEmpty(naviAForCur) ? naviAForSub : naviAForCur;
                string pageParm = GetValueOrEmpty(parmDic, "mod_page_parm");
                pageParm = NormalizeKey(pageParm, true);
                // A page parameter that is not a number throws here, and the whole widget falls
                // back through the catch.
                long selfId = long.Parse(pageParm);

                naviMode = NormalizeKey(naviMode, true);
                flatMode = NormalizeKey(flatMode, true);
                int showMode = int.Parse(naviMode);
                long nodeId = long.Parse(flatMode);
                naviTreeMode = NormalizeKey(naviTreeMode, true);
                int showTreeMode = int.Parse(naviTreeMode);
                // Tree style 0, whether set or left blank after NormalizeKey, is treated as style
                // 1, which keeps submenus open.
                if (0 == showTreeMode) showTreeMode = 1;

                TreeList<CatalogTreeNode> ListOfTrees = null;
                string mySign = SecurityHelper.GetMD5(StringHelper.GetRandomDoubleString()).Substring(0, 3);
                string nodeSign = DataTableOption.ValueOfAnyCMStructurePrefix; LoadCatalogSites();
                ITree<List<CatalogTreeNode>, CatalogTreeNode> listOfAll = new TreeManager<List<CatalogTreeNode>, CatalogTreeNode>();

                List<CatalogTreeNode> tmpAcc = new List<CatalogTreeNode>();
                string treeCacheKey = StringHelper.GetRandomDoubleString();
                foreach (CatalogSite structure in catalogSites)
                {
                    if (1 != structure.IsHidden)
                    {
                        tmpAcc.Add(new CatalogTreeNode(structure.Id, UrlHelper.GetUrlDecode(structure.Name)
                        , structure.ParentId, structure.Sort, structure.Bind, structure.Url, 0, 0));
                    }
                }
                listOfAll.Add(nodeSign.ToLower() + treeCacheKey, tmpAcc);

                if (0 == nodeId)
                {
                    ListOfTrees = listOfAll.Get(nodeSign.ToLower() + treeCacheKey);
                }
                else
                {
                    if (showMode == 0)
                    {
                        TreeNode<CatalogTreeNode> tmpNode = listOfAll.GetNode(nodeSign.ToLower() + treeCacheKey, nodeId);
                        if (tmpNode != null)
                        {
                            ListOfTrees = new Any.Arithmetic.Tree.TreeList<CatalogTreeNode>();
                            ListOfTrees.Add(tmpNode);
                        }
                    }
                    else {
                        ListOfTrees = listOfAll.GetChilds(nodeSign.ToLower() + treeCacheKey, nodeId);
                    }
                }

                // A node id that finds nothing gives an empty string, as in the navbar.
                if (null == ListOfTrees)
                {
                    return string.Empty;
                }

                // NameCode again starts at 1 and is raised before use, tying each item's markup to
                // its submenu body through mySign plus code.
                int NameCode = 1;
                string[] urlParts = null;
                string[] hrefParts = null;
                bool isSelected = false;
                bool isSub = false;

                // The default body template opens the tree before any item is written.
                // RuntimeModEnd closes it after the loop.
                treeString.Append(HTML.RuntimeModLRNavbarDefaultBody);
                foreach (TreeNode<CatalogTreeNode> nav in ListOfTrees)
                {
                    NameCode++;

                    isSelected = false;
                    isSub = false;
                    // pageName is used here as passed, without the slash and query trimming that
                    // DrawModNavbar applies. A null pageName throws on ToUpper and ends in the
                    // catch.
                    if (-1 != UrlHelper.GetUrlDecode(nav.Value.Url).ToUpper().IndexOf(pageName.ToUpper()))
                    {
                        // The selection rules match the navbar: a page with no id selects a
                        // matching head, and a matching sibling leaves only the node whose id
                        // equals selfId selected.
                        if (0L == selfId && nav.IsHead)
                        {
                            isSelected = true;
                        }
                        else
                        {
                            isSelected = true;
                            TreeNode<CatalogTreeNode> daddyNode = listOfAll.GetNode(nodeSign.ToLower() + treeCacheKey, nav.ParentID);
                            if (null != daddyNode && null != daddyNode.Childs)
                            {
                                foreach (TreeNode<CatalogTreeNode> branchNode in daddyNode.Childs)
                                {
                                    if (nav.ID != branchNode.ID && -1 != UrlHelper.GetUrlDecode(branchNode.Value.Url).ToUpper().IndexOf(pageName.ToUpper()))
                                    {
                                        isSelected = false;
                                        if (selfId != nav.Value.ID)
                                        {
                                            break;
                                        }
                                        else { isSelected = true; break; }
                                    }
                                }
                            }
                        }
                    }
                    // Unlike the navbar, the parent is flagged by id and not by URL: isSub is set
                    // when a direct child's id equals selfId. The check runs only when the item is
                    // not already selected.
                    if (!isSelected && null != nav.Childs && nav.Childs.Count > 0)
                    {
                        foreach (TreeNode<CatalogTreeNode> branchNode in nav.Childs)
                        {
                            if (selfId == branchNode.Value.ID)
                            {
                                isSub = true;
                                break;
                            }
                        }
                    }

                    if (isEdit)
                    {
                        treeString.Append(string.Format(HTML.RuntimeModLRNaviItemEdit, naviClass));
                        treeString.Append(nav.Value.Name);
                        treeString.Append(HTML.RuntimeEndItem);
                    }
                    else
                    {
                        urlParts = UrlHelper.GetUrlDecode(nav.Value.Url).Split(new char[] { '|' });
                        hrefParts = BuildHrefParts(urlParts[0], 1 < urlParts.Length ? urlParts[1] : string.Empty, string.Empty
                            , LangOption.ValueOfShow == naviTitleShow ? string.Format(ConstModParmName.CatalogId, nav.Value.ID) : string.Empty);

                        // Ways 0 and 1 both render flat items. The selected item uses the current
                        // template with naviSelected for both of its class arguments.
                        if (0 == showMode || 1 == showMode)
                        {
                            if (isSelected)
                            {
                                treeString.Append(string.Format(HTML.RuntimeModLRNaviMenuByCur, naviSelected, naviSelected, FormatModuleLink(hrefParts)));
                            }
                            else
                            {
                                treeString.Append(string.Format(HTML.RuntimeModLRNaviMenuByZeroCur, naviClass, naviTitleCur, mySign, NameCode, FormatModuleLink(hrefParts)));
                            }
                            treeString.Append(hrefParts[0]);
                            treeString.Append(nav.Value.Name);
                            treeString.Append(hrefParts[1]);
                            treeString.Append(HTML.RuntimeEndItem);
                        }
                        else if (2 == showMode)
                        {
                            // Way 2 with tree style 3 uses the tree template for every item.
                            // Selected items and parents of the current page only swap in the
                            // selected classes.
                            if (3 == showTreeMode)
                            {
                                if (isSelected || isSub)
                                {
                                    treeString.Append(string.Format(HTML.RuntimeModLRNaviMenuByCurInTree, naviSelected, naviSelected, mySign, NameCode, FormatModuleLink(hrefParts)));
                                }
                                else
                                {
                                    treeString.Append(string.Format(HTML.RuntimeModLRNaviMenuByCurInTree, naviClass, naviTitleCur, mySign, NameCode, FormatModuleLink(hrefParts)));
                                }
                            }
                            else
                            {
                                // Other tree styles use the current template for a selected item
                                // or the parent of the current page, and the tree template
                                // otherwise.
                                if (isSelected || isSub)
                                {
                                    treeString.Append(string.Format(HTML.RuntimeModLRNaviMenuByCur, naviSelected, naviSelected, FormatModuleLink(hrefParts)));
                                }
                                else
                                {
                                    treeString.Append(string.Format(HTML.RuntimeModLRNaviMenuByCurInTree, naviClass, naviTitleCur, mySign, NameCode, FormatModuleLink(hrefParts)));
                                }
                            }
                            treeString.Append(hrefParts[0]);
                            treeString.Append(nav.Value.Name);
                            treeString.Append(hrefParts[1]);
                            treeString.Append(HTML.RuntimeEndItem);
                        }
                    }

                    // In way 2, each item with children is followed at once by its submenu body
                    // and sub items. This runs in edit mode too.
                    if (2 == showMode && null != nav.Childs && nav.Childs.Count > 0)
                    {
                        if (3 == showTreeMode)
                        {
                            // In style 3 every submenu gets the fixed string from the table as its
                            // fourth argument, whatever the selection.
                            treeString.Append(string.Format(HTML.RuntimeModLRNavbarSubBody, mySign, NameCode, naviTitleSub, StringTable.at(1942896050)));
                        }
                        else
                        {
                            // In other styles the fourth argument is empty when the item is
                            // selected, is the parent of the current page, or style 1 is in force,
                            // and is the table string otherwise.
                            treeString.Append(string.Format(HTML.RuntimeModLRNavbarSubBody, mySign, NameCode, naviTitleSub, isSub || isSelected || 1 == showTreeMode ? string.Empty : StringTable.at(1942896050)));
                        }
                        foreach (TreeNode<CatalogTreeNode> subNav in nav.Childs)
                        {
                            urlParts = UrlHelper.GetUrlDecode(subNav.Value.Url).Split(new char[] { '|' });
                            hrefParts = BuildHrefParts(urlParts[0], 1 < urlParts.Length ? urlParts[1] : string.Empty, string.Empty
                                , LangOption.ValueOfShow == naviTitleShow || LangOption.ValueOfNoShow == naviTitleShow
                                ? string.Format(ConstModParmName.CatalogId, subNav.Value.ID) : string.Empty);
                            // Only the child whose id equals selfId, under a parent flagged as
                            // isSub, gets the current template with naviAForCur. Its siblings use
                            // the plain sub template.
                            if (isSub && selfId == subNav.Value.ID)
                            {
                                treeString.Append(string.Format(HTML.RuntimeModLRNaviMenuByCur, naviAForCur, naviAForCur, FormatModuleLink(hrefParts)));
                            }
                            else
                            {
                                treeString.Append(string.Format(HTML.RuntimeModLRNaviMenuBySubInTree, naviLiForSub, naviAForSub, FormatModuleLink(hrefParts)));
                            }
                            treeString.Append(hrefParts[0]);
                            treeString.Append(subNav.Value.Name);
                            treeString.Append(hrefParts[1]);
                            treeString.Append(HTML.RuntimeEndItem);
                        }
                        // Each submenu body is closed before the loop moves to the next top item.
                        treeString.Append(HTML.RuntimeModLRNavbarSubEnd);
                    }
                }
                // Closes the tree body opened by the default body template before the loop.
                treeString.Append(HTML.RuntimeModEnd);

                rt = treeString.ToString();
            }
            catch (Exception e)
            {
                string eLog = string.Format(State.ModTreeDrawException, e.Message);
                ILog logger = new LogManager(); logger.Append(eLog, LogLevel.Error);

                if (isEdit)
                    rt = HTML.RuntimeModWarningEdit;
                else
                    rt = string.Empty;
            }

            return rt;
        }

        /// <summary>
        /// 显示通用扩展用户登录窗口。
        /// </summary>
        /// <param name="isEdit">当为True的时候显示编辑状态，反之显示为平台默认显示方式。</param>
        /// <param name="isSetting">当为True的时候显示设置状态，反之显示为平台默认地址列表显示方式。</param>
        /// <param name="pageName">扩展的页面名称，在扩展列表保持一致</param>
        /// <param name="pagePath">扩展相应的页面位置，可能有所不同</param>
        /// <param name="width">前台的指定宽度</param>
        /// <param name="height">前台的指定高度</param>
        /// <param name="name">当前系统定义的标识或变量名称，即三个参数前缀中间的名称，该名称的样式为扩展储存名_变量名_扩展名，</param>
        /// <param name="title">当前调用扩展的说明，主要用于编辑与设置区域，在前台的模板中不建议显示当前说明，以防出现混乱</param>
        /// <param name="skin">当前调用扩展的CSS样式</param>
        /// <param name="attrDic">扩展编辑时，记录的各项属性字典</param>
        /// <param name="parmDic">扩展标识定义时，记录的各项属性字典</param>
        /// <returns>返回字符串类型的扩展显示代码</returns>
        public string DrawModLogin(bool isEdit, bool isSetting, string pageName, string pagePath
            , string width, string height, string name, string title, string skin
            , Dictionary<string, string> attrDic, Dictionary<string, string> parmDic)
        {
            string rt;

            try
            {
                StringBuilder sb = new StringBuilder();

                // There is no guard on missing keys here. Every setting has a default or may be
                // empty, so an empty attribute dictionary still renders a form.
                string displayMode = GetValueOrEmpty(attrDic, "mod_common_login_display");
                string userKeyTitle = GetValueOrEmpty(attrDic, "mod_common_login_key");
                string passwordTitle = GetValueOrEmpty(attrDic, "mod_common_login_pass");
                string captchaTitle = GetValueOrEmpty(attrDic, "mod_common_login_captcha");
                string captchaImageWidth = GetValueOrEmpty(attrDic, "mod_common_login_captcha_width");
                string captchaImageHeight = GetValueOrEmpty(attrDic, "mod_common_login_captcha_height");
                string submitTitle = GetValueOrEmpty(attrDic, "mod_common_login_submit");
                string displayAlign = GetValueOrEmpty(attrDic, "mod_common_login_align");
                string submitUrl = GetValueOrEmpty(attrDic, "mod_common_login_url");
                // A random six-character string links the form, its inputs and the captcha
                // elements through shared ids. It is new on each render.
                string captchaId = StringHelper.GetRandomInt32String(6);

                // Labels for user, password, captcha and submit get table defaults. Width, height,
                // align and submit URL stay empty when they are not set.
                displayMode = ValueOrDefault(displayMode, StringTable.at(1942886150));
                userKeyTitle = ValueOrDefault(userKeyTitle, StringTable.at(1942895859));
                passwordTitle = ValueOrDefault(passwordTitle, StringTable.at(1942895834));
                captchaTitle = ValueOrDefault(captchaTitle, StringTable.at(1942895649));
                submitTitle = ValueOrDefault(submitTitle, StringTable.at(1942895668));

                // Only the table value picks the table layout. Any other display value, including
                // the default, uses the plain layout below.
                if (LangOption.ValueOfTable == displayMode)
                {
                    sb.Append(string.Format(HTML.RuntimeModLoginFormBodyInTable, captchaId));
                    // Each row opens with the align template. The three rows take
                    // captchaImageWidth, captchaImageHeight and displayAlign in turn as its
                    // argument.
                    sb.Append(string.Format(HTML.RuntimeModLoginAlignLeft, captchaImageWidth));
                    sb.Append(string.Format(HTML.RuntimeModLoginUserInput, userKeyTitle));
                    if (isEdit)
                    {
                        // In edit mode the user row uses the edit input template, which takes no
                        // value. The live form passes an empty string as the prefilled value.
                        sb.Append(string.Format(HTML.RuntimeModLoginUserEditInput, captchaId, submitTitle));
                    }
                    else
                    {
                        sb.Append(string.Format(HTML.RuntimeModLoginUserInputInput, captchaId, string.Empty, submitTitle));
                    }
                    sb.Append(HTML.RuntimeModLoginEnd);
                    sb.Append(string.Format(HTML.RuntimeModLoginAlignLeft, captchaImageHeight));
                    sb.Append(string.Format(HTML.RuntimeModLoginPasswordInput, passwordTitle));
                    sb.Append(string.Format(HTML.RuntimeModLoginPasswordInputInput, captchaId, submitTitle));
                    sb.Append(HTML.RuntimeModLoginEnd);
                    sb.Append(string.Format(HTML.RuntimeModLoginAlignLeft, displayAlign));
                    // The captcha row takes the shared id, the submit URL and the captcha label.
                    sb.Append(string.Format(HTML.RuntimeModLoginCaptchaInput, captchaId, submitUrl, captchaTitle));
                    sb.Append(HTML.RuntimeModLoginEnd);
                    // Two end markers follow the last row: one closes that row, and the other
                    // matches the body template opened at the start.
                    sb.Append(HTML.RuntimeModLoginEnd);
                }
                else
                {
                    // The plain layout has the same order of rows, but the user and password
                    // labels are written as raw text, not through label templates.
                    sb.Append(string.Format(HTML.RuntimeModLoginFormBody, captchaId));
                    sb.Append(string.Format(HTML.RuntimeModLoginAlignLeft, captchaImageWidth));
                    sb.Append(userKeyTitle);
                    if (isEdit)
                    {
                        sb.Append(string.Format(HTML.RuntimeModLoginUserEditInput, captchaId, submitTitle));
                    }
                    else
                    {
                        sb.Append(string.Format(HTML.RuntimeModLoginUserInputInput, captchaId, string.Empty, submitTitle));
                    }
                    sb.Append(HTML.RuntimeModLoginEnd);
                    sb.Append(string.Format(HTML.RuntimeModLoginAlignLeft, captchaImageHeight));
                    sb.Append(passwordTitle);
                    sb.Append(string.Format(HTML.RuntimeModLoginPasswordInputInput, captchaId, submitTitle));
                    sb.Append(HTML.RuntimeModLoginEnd);
                    sb.Append(string.Format(HTML.RuntimeModLoginAlignLeft, displayAlign));
                    sb.Append(string.Format(HTML.RuntimeModLoginCaptchaInput, captchaId, submitUrl, captchaTitle));
                    sb.Append(HTML.RuntimeModLoginEnd);
                    sb.Append(HTML.RuntimeModLoginEnd);
                }

                rt = sb.ToString();
            }
            catch (Exception e)
            {
                // Login failures are logged with the same state format used by the navigation
                // widgets.
                string eLog = string.Format(State.ModTreeDrawException, e.Message);
                ILog logger = new LogManager(); logger.Append(eLog, LogLevel.Error);

                if (isEdit)
                    rt = HTML.RuntimeModWarningEdit;
                else
                    rt = string.Empty;
            }

            return rt;
        }

        #endregion
    }
}
