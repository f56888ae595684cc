/*
 * Handles the page editor's layout requests: replacing a placed module, adding or removing the
 * page header and footer includes, applying a batch of layout steps, stepping through undo and
 * redo history, and rendering a module's default markup. The editing actions first check
 * pageEditorPermit.Modify() and reply with code 2 and a login notice when it is refused. Otherwise
 * they confirm the page file exists and read its text through FileTextCache. They find elements
 * with TextManager.Test and rewrite them through the returned TempClear, then pass the text to
 * TrackPhotoHistory before WriteFileText stores it. UndoAction and RedoAction walk the shared
 * history and currentPagePath fields. Every public method returns an AjaxResult as JSON passed
 * through StringHelper.GetShort, where 1 means success and 0 failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Any;
using Any.Helper;
using Any.IO;
using Any.Com;
using Any.Engine;

namespace Com_PageEditor
{
    public partial class PageEditorManager : IWebStageToolbar, IWebStageTopbar, ILang, IPlugin, IRights
    {
        /// <summary>
        /// Replaces the module whose element id is plgId with module modID, reusing the old
        /// element's placement attributes. The module definition is looked up by the first three
        /// characters left after every "Mod" and "$" is removed from modID. For example,
        /// "123456789" gives key "123". An unknown key throws KeyNotFoundException, and a remainder
        /// shorter than three characters makes Substring throw. Both end in the catch and report
        /// SaveToTableFail.
        /// </summary>
        public string ReplaceAction(string pagePathRel, string plgId, string modID)
        {
            // Modify() gates all page access here; when it is false, no file is touched and the
            // client receives code 2 with the login notice.
            bool permitBool = pageEditorPermit.Modify();

            AjaxResult ajaxResult = null;

            if (permitBool)
            {
                // The relative path is made absolute only for this existence check; the read,
                // history and write calls below all take the relative path.
                if (!File.Exists(IOHelper.GetAbsolutePath(pagePathRel)))
                {
                    ajaxResult = new AjaxResult(0, GetNodeName("PELang.PageIsNull"));
                }
                else
                {
                    try
                    {
                        // LoadAllMods is called before the module dictionary is read, the same
                        // order used in GetModDefaultHtml and BuildModuleMarkup.
                        LoadAllMods();
                        Dictionary<string, ModuleNode> dictModules = ModuleManager.GetModules();

                        TextManager textManager = new TextManager();

                        FileTextCache tableReader = new FileTextCache();
                        string pageHtml = tableReader.ReadFileText(pagePathRel);

                        string modMapID = modID.Replace("Mod", String.Empty).Replace("$", String.Empty).Substring(0, 3);
                        ModuleNode moduleNode = dictModules[modMapID];

                        // Matches the element carrying id="plgId". Its parent, parentIndex,
                        // rowspan, colspan, width, height, styles, classes and start values are
                        // read back through Second so the replacement is rendered with the same
                        // placement.
                        TempClear tempClear = textManager.Test(pageHtml, "id=\"{0}\"".FormatWith(plgId));

                        string parent = tempClear.Second("parent").ToString();
                        string parentIndex = tempClear.Second("parentIndex").ToString();
                        string rowspan = tempClear.Second("rowspan").ToString();
                        string colspan = tempClear.Second("colspan").ToString();
                        string width = tempClear.Second("width").ToString();
                        string height = tempClear.Second("height").ToString();
                        string styles = tempClear.Second("styles").ToString();
                        string classes = tempClear.Second("classes").ToString();
                        string start = tempClear.Second("start").ToString();

                        // The replacement is rendered under id "Mod" + modID with the old
                        // placement values and the module's DefaultParams. An empty string back
                        // from ExcuteModule counts as failure, and nothing is written.
                        string result = ExcuteModule(true, pagePathRel, pagePathRel, "Mod" + modID, parent, parentIndex, rowspan, colspan, width, height, styles, classes, moduleNode.DefaultParams, string.Empty, start);

                        if (string.IsNullOrEmpty(result))
                        {
                            ajaxResult = new AjaxResult(0, GetNodeName("PELang.SaveToTableFail"));
                        }
                        else
                        {
                            // The text handed to history and written back is pageHtml as it was
                            // read; the rendered module markup is what the client receives as the
                            // message.
                            TrackPhotoHistory(pagePathRel, pageHtml);

                            tableReader.WriteFileText(pagePathRel, pageHtml, true);

                            ajaxResult = new AjaxResult(1, result);
                        }
                    }
                    catch
                    {
                        // Any exception, such as an unknown module key, becomes a SaveToTableFail
                        // reply. The page file is unchanged if the failure happens before
                        // WriteFileText.
                        ajaxResult = new AjaxResult(0, GetNodeName("PELang.SaveToTableFail"));
                    }
                }
            }
            else
            {
                ajaxResult = new WinResult(2, BuildLoginNotice());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject(ajaxResult));
        }

        /// <summary>
        /// Adds, updates or removes the page header include. headCall is the relative path of the
        /// header source: an empty value means remove, and a non-empty value must name an existing
        /// file. maxWidth becomes the include's max attribute and styleBind its style attribute.
        /// </summary>
        public string HeadAction(string pagePathRel, string headCall, string maxWidth, string styleBind)
        {
            bool permitBool = pageEditorPermit.Modify();

            AjaxResult ajaxResult = null;

            if (permitBool)
            {
                if (!File.Exists(IOHelper.GetAbsolutePath(pagePathRel)))
                {
                    ajaxResult = new AjaxResult(0, GetNodeName("PELang.PageIsNull"));
                }
                else if (!string.IsNullOrEmpty(headCall) && !File.Exists(IOHelper.GetAbsolutePath(headCall)))
                {
                    ajaxResult = new AjaxResult(0, GetNodeName("PELang.PageIsNull"));
                }
                else
                {
                    try
                    {
                        TextManager textManager = new TextManager();

                        FileTextCache tableReader = new FileTextCache();
                        string pageHtml = tableReader.ReadFileText(pagePathRel);

                        // An empty styleBind defaults to "full", so the style attribute is never
                        // written empty.
                        styleBind = string.IsNullOrEmpty(styleBind) ? "full" : styleBind;

                        // Shared attribute text for both the insert and update paths. For example,
                        // maxWidth "1200" and headCall "h.html" give max="1200" src="h.html".
                        string include = "max=\"{0}\" src=\"{1}\"".FormatWith(maxWidth, headCall);

                        // The first part of the page-head match decides the branch: empty means
                        // the page has no header include yet.
                        string tempInclude = textManager.Test(pageHtml, "page-head").Frist().ToString();
                        if (string.IsNullOrEmpty(tempInclude))
                        {
                            // With no header present and an empty headCall, this block is skipped
                            // and the page text is written back as read.
                            if (!string.IsNullOrEmpty(headCall))
                            {
                                // A new include element is built with its attributes on their own
                                // lines and handed to ZeroClear on the body match; the footer path
                                // below uses Zero instead.
                                include = string.Format("<include {0} style=\"{1}\"></include>", "\r\n" + include + "\r\n", styleBind);
                                pageHtml = textManager.Test(pageHtml, "body").ZeroClear(include).ToString();
                            }
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(headCall))
                            {
                                // An existing header with an empty headCall is cleared with an
                                // empty replacement and true as the second argument.
                                pageHtml = textManager.Test(pageHtml, "page-head").FristClear(String.Empty, true).ToString();
                            }
                            else
                            {
                                // An existing header keeps its element: Frist replaces its
                                // attribute text, then Second sets its style to styleBind. Test
                                // runs again on the latest pageHtml because each edit returns a
                                // new string.
                                pageHtml = textManager.Test(pageHtml, "page-head").Frist("\r\n" + include + "\r\n").ToString();
                                pageHtml = textManager.Test(pageHtml, "page-head").Second("style", styleBind).ToString();
                            }
                        }

                        // An empty string from the TextManager chain is taken as failure, and the
                        // file is not written.
                        if (string.IsNullOrEmpty(pageHtml))
                        {
                            ajaxResult = new AjaxResult(0, GetNodeName("PELang.HeadSetFail"));
                        }
                        else
                        {
                            TrackPhotoHistory(pagePathRel, pageHtml);

                            tableReader.WriteFileText(pagePathRel, pageHtml, true);

                            if (string.IsNullOrEmpty(headCall))
                            {
                                ajaxResult = new AjaxResult(1, String.Empty);
                            }
                            else
                            {
                                // For a non-empty headCall, the header is rendered through
                                // ExcuteModule with maxWidth as width, "auto" as the next argument
                                // and a "route job=" parameter built from headCall. Its
                                // layui-elem-quote class gains layui-bg-blue; the footer gets
                                // layui-bg-black.
                                string moduleHTML = ExcuteModule(true, pagePathRel, pagePathRel, "Header", maxWidth, "auto", String.Empty, String.Empty, String.Empty, String.Empty, String.Empty, String.Empty, "route job=\"" + headCall, String.Empty, "0")
                                    .Replace("layui-elem-quote", "layui-elem-quote layui-bg-blue");

                                // The rendered header markup is placed into a fixed StringDecoder
                                // template, and that text is returned as the success message.
                                string result = string.Format(StringDecoder.GetString(-1346402308), moduleHTML);

                                ajaxResult = new AjaxResult(1, result);
                            }
                        }
                    }
                    catch
                    {
                        // Any exception while reading, rewriting or rendering becomes a
                        // HeadSetFail reply.
                        ajaxResult = new AjaxResult(0, GetNodeName("PELang.HeadSetFail"));
                    }
                }
            }
            else
            {
                ajaxResult = new WinResult(2, BuildLoginNotice());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject(ajaxResult));
        }

        /// <summary>
        /// Follows HeadAction step by step for the footer, with these differences: it matches
        /// page-foot, inserts a new include with Zero on the body match, marks the rendered block
        /// with layui-bg-black, uses its own wrapper template and reports FootSetFail.
        /// </summary>
        public string FootAction(string pagePathRel, string footCall, string maxWidth, string styleBind)
        {
            bool permitBool = pageEditorPermit.Modify();

            AjaxResult ajaxResult = null;

            if (permitBool)
            {
                if (!File.Exists(IOHelper.GetAbsolutePath(pagePathRel)))
                {
                    ajaxResult = new AjaxResult(0, GetNodeName("PELang.PageIsNull"));
                }
                else if (!string.IsNullOrEmpty(footCall) && !File.Exists(IOHelper.GetAbsolutePath(footCall)))
                {
                    ajaxResult = new AjaxResult(0, GetNodeName("PELang.PageIsNull"));
                }
                else
                {
                    try
                    {
                        TextManager textManager = new TextManager();

                        FileTextCache tableReader = new FileTextCache();
                        string pageHtml = tableReader.ReadFileText(pagePathRel);

                        styleBind = string.IsNullOrEmpty(styleBind) ? "full" : styleBind;

                        string include = "max=\"{0}\" src=\"{1}\"".FormatWith(maxWidth, footCall);

                        // An empty first part of the page-foot match means no footer include
                        // exists yet.
                        string tempInclude = textManager.Test(pageHtml, "page-foot").Frist().ToString();
                        if (string.IsNullOrEmpty(tempInclude))
                        {
                            if (!string.IsNullOrEmpty(footCall))
                            {
                                // Unlike the header insert, an extra line break is placed in front
                                // of the new include element before it is handed to Zero.
                                include = "\r\n" + string.Format("<include {0} style=\"{1}\"></include>", "\r\n" + include + "\r\n", styleBind);
                                pageHtml = textManager.Test(pageHtml, "body").Zero(include).ToString();
                            }
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(footCall))
                            {
                                // An existing footer with an empty footCall is removed by clearing
                                // it with an empty replacement.
                                pageHtml = textManager.Test(pageHtml, "page-foot").FristClear(String.Empty, true).ToString();
                            }
                            else
                            {
                                // Frist rewrites the footer's attribute text, then Test runs again
                                // on the updated string so Second can set its style to styleBind.
                                pageHtml = textManager.Test(pageHtml, "page-foot").Frist("\r\n" + include + "\r\n").ToString();
                                pageHtml = textManager.Test(pageHtml, "page-foot").Second("style", styleBind).ToString();
                            }
                        }

                        // An empty result is refused, so a rewrite that lost the page text never
                        // reaches the file.
                        if (string.IsNullOrEmpty(pageHtml))
                        {
                            ajaxResult = new AjaxResult(0, GetNodeName("PELang.FootSetFail"));
                        }
                        else
                        {
                            TrackPhotoHistory(pagePathRel, pageHtml);

                            tableReader.WriteFileText(pagePathRel, pageHtml, true);

                            if (string.IsNullOrEmpty(footCall))
                            {
                                ajaxResult = new AjaxResult(1, String.Empty);
                            }
                            else
                            {
                                // The footer is rendered with the same argument layout as the
                                // header, including a "route job=" parameter built from footCall.
                                string moduleHTML = ExcuteModule(true, pagePathRel, pagePathRel, "Header", maxWidth, "auto", String.Empty, String.Empty, String.Empty, String.Empty, String.Empty, String.Empty, "route job=\"" + footCall, String.Empty, "0")
                                    .Replace("layui-elem-quote", "layui-elem-quote layui-bg-black");

                                string result = string.Format(StringDecoder.GetString(-1346402854), moduleHTML);

                                ajaxResult = new AjaxResult(1, result);
                            }
                        }
                    }
                    catch
                    {
                        ajaxResult = new AjaxResult(0, GetNodeName("PELang.FootSetFail"));
                    }
                }
            }
            else
            {
                ajaxResult = new WinResult(2, BuildLoginNotice());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject(ajaxResult));
        }

        /// <summary>
        /// Applies the layout steps that EntryList parses from action, in order, and writes the
        /// page once after the loop. Each RecordEntry carries old and new view ids, a panel id, a
        /// page id and a step kind. An id of exactly nine characters is a module, matched as
        /// id="Mod…"; any other length is a layout plan matched with the "plan" prefix. Kinds -1 to
        /// -4 and 1 to 6 are handled. Any other kind throws, and because the write follows the
        /// loop, one bad step discards the whole batch.
        /// </summary>
        public string PageAction(string pagePathRel, string action)
        {
            bool permitBool = pageEditorPermit.Modify();

            AjaxResult ajaxResult = null;

            if (permitBool)
            {
                if (!File.Exists(IOHelper.GetAbsolutePath(pagePathRel)))
                {
                    ajaxResult = new AjaxResult(0, GetNodeName("PELang.PageIsNull"));
                }
                else
                {
                    try
                    {
                        TextManager textManager = new TextManager();

                        EntryList entryList = new EntryList(action);

                        FileTextCache tableReader = new FileTextCache();
                        string pageHtml = tableReader.ReadFileText(pagePathRel);

                        String resultPlgHTML = String.Empty;
                        String resultPlgId = String.Empty;

                        // Holds the current step's page id, with "0" mapped to "NULL". It is
                        // reassigned for every step and read only by the kind -1 branch.
                        string newPageId = "NULL";
                        // Scratch values shared across iterations. Every branch assigns the ones
                        // it reads before reading them, so nothing from one step leaks into the
                        // next.
                        TempClear tempClear;
                        TempClear tempClear2;
                        string parent;
                        string parentIndex;
                        string rowspan;
                        string colspan;
                        string classes;
                        string height;
                        string styles;
                        string start;
                        TempClear movedItem;
                        bool isNewItem;
                        TempClear targetPlan;

                        foreach (RecordEntry unit in entryList)
                        {
                            // For example, page id 0 gives "NULL" and page id 2 gives "2".
                            newPageId = "0" == unit.GetPageId().ToString() ? "NULL" : unit.GetPageId().ToString();

                            // A step whose new view id equals a fixed StringDecoder marker is
                            // checked before the step kind. It writes a fragment built from the
                            // old view id and panel id into a fixed element via Frist, so such a
                            // step never reaches the throw below.
                            if (StringDecoder.GetString(-1346403147) == unit.GetNewViewId())
                            {
                                resultPlgHTML = string.Format(StringDecoder.GetString(-1346403186), "\r\n", unit.GetOldViewId(), unit.GetPanelId());
                                pageHtml = textManager.Test(pageHtml, StringDecoder.GetString(-1346392023)).Frist(resultPlgHTML).ToString();
                            }
                            else if (-1 == unit.GetStepKind())//One
                            {
                                if (9 == unit.GetOldViewId().Length)
                                {
                                    if (StringDecoder.GetString(-1346403147) == newPageId)
                                    {
                                        pageHtml = textManager.Test(pageHtml, string.Format("id=\"{0}\"", "Mod" + unit.GetOldViewId())).Second("parent", unit.GetPanelId().ToString() + "Grid")
                                            .ToString();
                                    }
                                    else
                                    {
                                        pageHtml = textManager.Test(pageHtml, string.Format("id=\"{0}\"", "Mod" + unit.GetOldViewId())).Second("parent", unit.GetPanelId().ToString() + "Grid")
                                            .Second("parentIndex", newPageId + "Grid")
                                            .ToString();
                                    }
                                }
                                else
                                {
                                    pageHtml = textManager.Test(pageHtml, string.Format(StringDecoder.GetString(-1346390449), "plan" + unit.GetOldViewId())).SecondClear("stagePage", "parent", unit.GetPanelId().ToString() + "Grid")
                                        .ToString();
                                }
                            }
                            else if (-2 == unit.GetStepKind())//Copy
                            {
                                resultPlgId = textManager.Test(pageHtml, string.Format("id=\"{0}\"", "Mod" + unit.GetNewViewId())).FristClear()
                                    .ToString();

                                string copyViewId = unit.GetOldViewId();
                                // The copy keeps the old view id only if it differs from the new
                                // view id and "Mod" + it does not occur anywhere in the page.
                                // Otherwise its first three characters, the module key, are kept
                                // and GetRandomInt32String(6) is appended. This check and
                                // regeneration run three times in a row.
                                if (copyViewId == unit.GetNewViewId() || -1 != pageHtml.IndexOf("Mod" + copyViewId))
                                {
                                    copyViewId = unit.GetOldViewId().Substring(0, 3) + StringHelper.GetRandomInt32String(6);
                                }
                                if (copyViewId == unit.GetNewViewId() || -1 != pageHtml.IndexOf("Mod" + copyViewId))
                                {
                                    copyViewId = unit.GetOldViewId().Substring(0, 3) + StringHelper.GetRandomInt32String(6);
                                }
                                if (copyViewId == unit.GetNewViewId() || -1 != pageHtml.IndexOf("Mod" + copyViewId))
                                {
                                    copyViewId = unit.GetOldViewId().Substring(0, 3) + StringHelper.GetRandomInt32String(6);
                                }

                                // Every occurrence of the source id inside the copied text is
                                // rewritten to the copy id before the copy is inserted.
                                pageHtml = textManager.Test(pageHtml, string.Format("id=\"{0}\"", "Mod" + unit.GetNewViewId())).Zero("\r\n" + resultPlgId.Replace("Mod" + unit.GetNewViewId(), "Mod" + copyViewId))
                                        .ToString();
                            }
                            else if (-3 == unit.GetStepKind())//Module
                            {
                                resultPlgHTML = BuildModuleMarkup(unit, String.Empty, false);

                                tempClear = textManager.Test(pageHtml, string.Format("id=\"{0}\"", "Mod" + unit.GetNewViewId()));
                                resultPlgId = tempClear.FristClear().ToString();

                                // The placement attributes are read from the existing element's
                                // own text, so they are the values the page currently holds for
                                // it.
                                tempClear2 = textManager.Test(resultPlgId, string.Format("id=\"{0}\"", "Mod" + unit.GetNewViewId()));
                                parent = tempClear2.Second("parent").ToString();
                                parentIndex = tempClear2.Second("parentIndex").ToString();
                                rowspan = tempClear2.Second("rowspan").ToString();
                                colspan = tempClear2.Second("colspan").ToString();
                                classes = tempClear2.Second("classes").ToString();
                                height = tempClear2.Second("height").ToString();
                                styles = tempClear2.Second("styles").ToString();
                                start = tempClear2.Second("start").ToString();

                                // The attributes are copied onto the new markup's element, found
                                // by the old view id, so the new module takes the old cell, span,
                                // size, styles and start value.
                                resultPlgHTML = textManager.Test(resultPlgHTML, string.Format("id=\"{0}\"", "Mod" + unit.GetOldViewId()))
                                    .Second("parent", parent)
                                    .Second("parentIndex", parentIndex)
                                    .Second("rowspan", rowspan)
                                    .Second("colspan", colspan)
                                    .Second("classes", classes)
                                    .Second("height", height)
                                    .Second("styles", styles)
                                    .Second("start", start)
                                    .ToString();

                                // The existing element is replaced through the same TempClear that
                                // found it. Any remaining "Mod" + new id in the new markup is
                                // first turned into "Mod" + old id.
                                pageHtml = tempClear.FristClear(resultPlgHTML.Replace("Mod" + unit.GetNewViewId(),
                                    "Mod" + unit.GetOldViewId())).ToString();
                            }
                            else if (-4 == unit.GetStepKind())//Empty
                            {
                                if (9 == unit.GetNewViewId().Length)
                                {
                                    pageHtml = textManager.Test(pageHtml, string.Format("id=\"{0}\"", "Mod" + unit.GetNewViewId())).FristClear(String.Empty, true)
                                        .ToString();
                                }
                                else
                                {
                                    pageHtml = textManager.Test(pageHtml, string.Format(StringDecoder.GetString(-1346390449), "plan" + unit.GetNewViewId())).FristClear(String.Empty, true)
                                        .ToString();
                                }
                            }
                            else if (6 >= unit.GetStepKind() && 0 < unit.GetStepKind())//Basic
                            {
                                movedItem = null;
                                isNewItem = false;

                                // Presence is tested as a plain substring search, with "Mod" + id
                                // for nine-character ids and "plan" + id for all others.
                                if (9 == unit.GetOldViewId().Length ? -1 != pageHtml.IndexOf("Mod" + unit.GetOldViewId()) : -1 != pageHtml.IndexOf("plan" + unit.GetOldViewId()))
                                {
                                    if (9 == unit.GetOldViewId().Length)
                                    {
                                        movedItem = textManager.Test(pageHtml, string.Format("id=\"{0}\"", "Mod" + unit.GetOldViewId()));
                                    }
                                    else
                                    {
                                        movedItem = textManager.Test(pageHtml, string.Format(StringDecoder.GetString(-1346390449), "plan" + unit.GetOldViewId()));
                                    }
                                }
                                else
                                {
                                    resultPlgHTML = BuildModuleMarkup(unit, String.Empty, false);
                                    isNewItem = true;
                                }

                                // Kind 6 acts only when the target is a plan. The text from the
                                // plan's FristClear() is passed to BuildModuleMarkup as its result
                                // argument, and the plan is replaced by the output. A module
                                // target leaves the page unchanged for this step.
                                if (6 == unit.GetStepKind())//PageStage
                                {
                                    if (9 != unit.GetNewViewId().Length)
                                    {
                                        targetPlan = textManager.Test(pageHtml, string.Format(StringDecoder.GetString(-1346390449), "plan" + unit.GetNewViewId()));
                                        resultPlgHTML = BuildModuleMarkup(unit, targetPlan.FristClear().ToString(), false);

                                        pageHtml = targetPlan.FristClear(resultPlgHTML).ToString();
                                    }
                                }
                                else if (5 == unit.GetStepKind())//PageStagePut
                                {
                                    resultPlgHTML = isNewItem ? "\r\n" + resultPlgHTML + "\r\n" : "\r\n" + movedItem.FristClear().ToString() + "\r\n";
                                    // The target is searched for afterwards in this updated text,
                                    // so its match reflects the page without the moved item.
                                    pageHtml = isNewItem ? pageHtml : movedItem.FristClear(String.Empty, true).ToString();

                                    if (9 == unit.GetNewViewId().Length)
                                    {
                                        pageHtml = textManager.Test(pageHtml, string.Format("id=\"{0}\"", "Mod" + unit.GetNewViewId())).Frist(resultPlgHTML).ToString();
                                    }
                                    else
                                    {
                                        pageHtml = textManager.Test(pageHtml, string.Format(StringDecoder.GetString(-1346390449), "plan" + unit.GetNewViewId())).Frist(resultPlgHTML).ToString();
                                    }
                                }
                                else if (1 == unit.GetStepKind() || 4 == unit.GetStepKind())//Up || Right
                                {
                                    resultPlgHTML = isNewItem ? resultPlgHTML + "\r\n" : movedItem.FristClear().ToString() + "\r\n";
                                    pageHtml = isNewItem ? pageHtml : movedItem.FristClear(String.Empty, true).ToString();

                                    if (9 == unit.GetNewViewId().Length)
                                    {
                                        pageHtml = textManager.Test(pageHtml, string.Format("id=\"{0}\"", "Mod" + unit.GetNewViewId())).ZeroClear(resultPlgHTML).ToString();
                                    }
                                    else
                                    {
                                        pageHtml = textManager.Test(pageHtml, string.Format(StringDecoder.GetString(-1346390449), "plan" + unit.GetNewViewId())).ZeroClear(resultPlgHTML).ToString();
                                    }
                                }
                                else if (2 == unit.GetStepKind() || 3 == unit.GetStepKind())//Down || Left
                                {
                                    resultPlgHTML = isNewItem ? "\r\n" + resultPlgHTML : "\r\n" + movedItem.FristClear().ToString();
                                    pageHtml = isNewItem ? pageHtml : movedItem.FristClear(String.Empty, false).ToString();

                                    if (9 == unit.GetNewViewId().Length)
                                    {
                                        pageHtml = textManager.Test(pageHtml, string.Format("id=\"{0}\"", "Mod" + unit.GetNewViewId())).Zero(resultPlgHTML).ToString();
                                    }
                                    else
                                    {
                                        pageHtml = textManager.Test(pageHtml, string.Format(StringDecoder.GetString(-1346390449), "plan" + unit.GetNewViewId())).Zero(resultPlgHTML).ToString();
                                    }
                                }
                            }
                            else
                            {
                                // Reached by kind 0, kinds above 6 and kinds below -4. The catch
                                // turns it into a TableSetFail reply with the exception message,
                                // and no step of the batch is written.
                                throw new Exception(StringDecoder.GetString(-1346403552));
                            }
                        }

                        // The result is checked once for the whole batch; an empty page is refused
                        // and the file keeps its previous text.
                        if (string.IsNullOrEmpty(pageHtml))
                        {
                            ajaxResult = new AjaxResult(0, GetNodeName("PELang.TableSetFail"));
                        }
                        else
                        {
                            // TrackPhotoHistory is called once per batch with the final text,
                            // after all steps have been applied.
                            TrackPhotoHistory(pagePathRel, pageHtml);

                            tableReader.WriteFileText(pagePathRel, pageHtml, true);

                            ajaxResult = new AjaxResult(1, GetNodeName("PELang.TableSetFail"));
                        }
                    }
                    catch (Exception ex)
                    {
                        // The message combines the TableSetFail text and the exception message on
                        // a second line.
                        ajaxResult = new AjaxResult(0, string.Format("{0}\r\n{1}", GetNodeName("PELang.TableSetFail"), ex.Message));
                    }
                }
            }
            else
            {
                ajaxResult = new WinResult(2, BuildLoginNotice());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject(ajaxResult));
        }

        /// <summary>
        /// Steps back one entry in the shared history and writes that text to the page. The history
        /// belongs to one page at a time: a pagePathRel different from the remembered
        /// currentPagePath clears it first. The message and extra field report, as "1" or "0",
        /// whether the history is at its head and at its foot after the step.
        /// </summary>
        public string UndoAction(string pagePathRel)
        {
            bool permitBool = pageEditorPermit.Modify();

            AjaxResult ajaxResult = null;

            if (permitBool)
            {
                try
                {
                    if (string.IsNullOrEmpty(currentPagePath))
                    {
                        currentPagePath = pagePathRel;
                    }
                    else if (currentPagePath != pagePathRel)
                    {
                        history.Clear();
                        currentPagePath = pagePathRel;
                    }

                    // Already at the head, nothing is written and the reply reports "1" for head
                    // along with the current foot flag.
                    if (history.IsHead)
                    {
                        ajaxResult = new AjaxResult(1, "1", history.IsFoot ? "1" : "0");
                    }
                    else
                    {
                        string undoPage = history.BackHistory();

                        // An empty entry from BackHistory leaves the file unchanged, but the
                        // position flags are still reported.
                        if (!string.IsNullOrEmpty(undoPage))
                        {
                            FileTextCache tableReader = new FileTextCache();
                            tableReader.WriteFileText(pagePathRel, undoPage, true);
                        }

                        ajaxResult = new AjaxResult(1, history.IsHead ? "1" : "0", history.IsFoot ? "1" : "0");
                    }
                }
                catch (Exception ex)
                {
                    ajaxResult = new AjaxResult(0, string.Format("{0}\r\n{1}", "PELang.TableUndoFail", ex.Message));
                }
            }
            else
            {
                ajaxResult = new WinResult(2, BuildLoginNotice());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject(ajaxResult));
        }

        /// <summary>
        /// Moves forward with ForwardHistory, using the same per-page reset as UndoAction. The
        /// reply reports the foot flag first and the head flag second, the reverse of UndoAction's
        /// order.
        /// </summary>
        public string RedoAction(string pagePathRel)
        {
            bool permitBool = pageEditorPermit.Modify();

            AjaxResult ajaxResult = null;

            if (permitBool)
            {
                try
                {
                    if (string.IsNullOrEmpty(currentPagePath))
                    {
                        currentPagePath = pagePathRel;
                    }
                    else if (currentPagePath != pagePathRel)
                    {
                        history.Clear();
                        currentPagePath = pagePathRel;
                    }

                    // Already at the foot, nothing is written and the reply reports "1" with the
                    // current head flag.
                    if (history.IsFoot)
                    {
                        ajaxResult = new AjaxResult(1, "1", history.IsHead ? "1" : "0");
                    }
                    else
                    {
                        string redoPage = history.ForwardHistory();

                        // An empty entry from ForwardHistory writes nothing, but the flags still
                        // reflect the history's new position.
                        if (!string.IsNullOrEmpty(redoPage))
                        {
                            FileTextCache tableReader = new FileTextCache();
                            tableReader.WriteFileText(pagePathRel, redoPage, true);
                        }

                        ajaxResult = new AjaxResult(1, history.IsFoot ? "1" : "0", history.IsHead ? "1" : "0");
                    }
                }
                catch (Exception ex)
                {
                    ajaxResult = new AjaxResult(0, string.Format("{0}\r\n{1}", "PELang.TableRedoFail", ex.Message));
                }
            }
            else
            {
                ajaxResult = new WinResult(2, BuildLoginNotice());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject(ajaxResult));
        }

        /// <summary>
        /// When the template file exists, its URL from UrlHelper.GetUrlCorrect and the absolute
        /// path of default.config in the same folder are passed to DownloadToFile. With permission,
        /// the reply is code 1 "DefaultPageIsOk" whether or not the template existed. This method
        /// has no catch, so exceptions reach the caller.
        /// </summary>
        public string SetDefaultToHtml()
        {
            bool permitBool = pageEditorPermit.Modify();

            AjaxResult ajaxResult = null;

            if (permitBool)
            {
                if (IOHelper.IsFileExist("gateway/locals/template.html"))
                {
                    DownloadToFile(UrlHelper.GetUrlCorrect("gateway/locals/template.html"), IOHelper.GetAbsolutePath("gateway/locals/default.config"));
                }

                ajaxResult = new AjaxResult(1, "DefaultPageIsOk");
            }
            else
            {
                ajaxResult = new AjaxResult(2, BuildLoginNotice());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject(ajaxResult));
        }


        /// <summary>
        /// Renders module modID with its default width, height and parameters and empty page paths.
        /// modID is used directly as the dictionary key, and with no catch here an unknown key
        /// throws KeyNotFoundException. The extra field carries the default width and height
        /// through a fixed StringDecoder template.
        /// </summary>
        public string GetModDefaultHtml(string modID)
        {
            LoadAllMods();
            Dictionary<string, ModuleNode> dictModules = ModuleManager.GetModules();
            ModuleNode moduleNode = dictModules[modID];

            string itemData = ExcuteModule(true, String.Empty, String.Empty, modID, moduleNode.DefaultWidth.ToString(), moduleNode.DefaultHeight.ToString(), String.Empty, String.Empty, String.Empty, String.Empty, String.Empty, String.Empty, moduleNode.DefaultParams, String.Empty, String.Empty);

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject(new AjaxResult(1, itemData, string.Format(StringDecoder.GetString(-1346403485), moduleNode.DefaultWidth.ToString(), moduleNode.DefaultHeight.ToString()))));
        }

        /// <summary>
        /// Builds markup for an item that is not yet on the page. A nine-character old view id is a
        /// module, and its first three characters select the ModuleNode. Any other id is a plan,
        /// built from an empty-plan template when result is empty or wrapped around result
        /// otherwise. endCell only adds a leading line break, and the three calls in PageAction all
        /// pass false.
        /// </summary>
        private string BuildModuleMarkup(RecordEntry unit, string result, bool endCell)
        {
            LoadAllMods();
            Dictionary<string, ModuleNode> dictModules = ModuleManager.GetModules();

            string resultPlgHTML = string.Empty;
            string modMapID = string.Empty;
            ModuleNode moduleNode = null;

            // A line break when the new view id is "0", otherwise empty; only the empty-plan
            // template uses it.
            string endCell_1 = "0" == unit.GetNewViewId() ? "\r\n" : String.Empty;

            if (9 == unit.GetOldViewId().Length)
            {
                modMapID = unit.GetOldViewId().Substring(0, 3);
                moduleNode = dictModules[modMapID];

                // A panel id of "0" falls back to the default width and a page id of "0" to the
                // default height. For example, panel "0" with default width 300 gives "300", and
                // page "250" gives "250" whatever the default is.
                string width = "0" == unit.GetPanelId() ? moduleNode.DefaultWidth.ToString() : unit.GetPanelId();
                string height = "0" == unit.GetPageId()
                    ? ("0" == moduleNode.DefaultHeight.ToString() ? "NULL" : moduleNode.DefaultHeight.ToString())
                    : unit.GetPageId();

                // A page id of "0" combined with a default height of 0 gives height "NULL" and
                // selects a different template from the one used for an explicit height.
                if ("0" == unit.GetPageId() && "0" == moduleNode.DefaultHeight.ToString())
                {
                    resultPlgHTML = string.Format(StringDecoder.GetString(-1346403471), endCell ? "\r\n" : string.Empty, unit.GetOldViewId(), width, height, moduleNode.DefaultParams);
                }
                else
                {
                    resultPlgHTML = string.Format(StringDecoder.GetString(-1346403377), endCell ? "\r\n" : string.Empty, unit.GetOldViewId(), width, height, moduleNode.DefaultParams);
                }
            }
            else if (string.IsNullOrEmpty(result))
            {
                resultPlgHTML = string.Format(StringDecoder.GetString(-1346403761), endCell ? "\r\n" : string.Empty, endCell_1, unit.GetOldViewId(), unit.GetPanelId());
            }
            else
            {
                // The filled-plan template always takes two line breaks here, regardless of
                // endCell.
                resultPlgHTML = string.Format(StringDecoder.GetString(-1346403685), "\r\n", "\r\n", unit.GetOldViewId(), unit.GetPanelId(), result);
            }

            return resultPlgHTML;
        }
    }
}
