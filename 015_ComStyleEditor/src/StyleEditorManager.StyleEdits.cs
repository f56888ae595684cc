/*
 * Adds, edits, copies and removes named style rules stored as one text that MPBase.GetCss and
 * MPBase.Set read and write under the _.g(41546) key. Create, Modify and Copy check a right
 * through iPermit, validate the name and bodies, and load the whole text. They then splice a main
 * rule and five derived rules into it through Set and save it back in one write. ModifyOne
 * rewrites one property or the whole body of a single rule in the same load, edit and save
 * pattern. Create, Modify and Copy answer with JSON AjaxResult objects: status 1 on success, 0 on
 * a validation or runtime failure and 2 when the right is refused. ModifyOne instead returns a
 * bare message that is empty on success, and Copy and Delete turn row IDs into style names through
 * MPBase.GetRowToStyleName on the same index.
 */
using Any;
using Any.Com;
using Any.Helper;
using Any.IO;
using Any.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace Com_StyleEditor
{
    /// <summary>
    /// 样式编辑管理中心
    /// </summary>
    public partial class StyleEditorManager : IWebStageToolbar, IWebStageTopbar, Any.Engine.ILang, Any.Engine.IPlugin, Any.Engine.IRights
    {
        #region 接口
        /// <summary>
        /// 新建
        /// </summary>
        /// <param name="catalogPath"></param>
        /// <param name="styleName"></param>
        /// <param name="styleCode"></param>
        /// <param name="styleCodeA"></param>
        /// <param name="styleCodeALink"></param>
        /// <param name="styleCodeAVisited"></param>
        /// <param name="styleCodeAHover"></param>
        /// <param name="styleCodeAActive"></param>
        /// <returns></returns>
        public string Create(string catalogPath, string styleName, string styleCode, string styleCodeA, string styleCodeALink, string styleCodeAVisited, string styleCodeAHover, string styleCodeAActive)
        {
            // Create is allowed only when iPermit.Create() grants it; otherwise the caller gets status
            // 2 with the GetShowMsg() message instead of status 0, so clients can tell a rights refusal
            // from a validation failure.
            if (iPermit.Create())
            {
                // An empty or null name is rejected before any other check, which also keeps the
                // styleName[0] reads below in range.
                if (string.IsNullOrEmpty(styleName))
                {
                    AjaxResult result = new AjaxResult(0, string.Format(_.g(34733), _.g(34743)));
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                }

                // The name is lower-cased once here; the derived names, the later comparisons and
                // the duplicate check all work on this lower-case form.
                styleName = styleName.ToLower();
                // The five derived names label the rules for styleCodeA, styleCodeALink,
                // styleCodeAVisited, styleCodeAHover and styleCodeAActive. They are fixed here,
                // before the catalog-specific wrapping further down, so they do not carry that
                // wrapping.
                string styleName1 = string.Format( _.g(40610),styleName);
                string styleName59 = string.Format(_.g(40598), styleName);
                string styleName23 = string.Format(_.g(40583), styleName);
                string styleName20 = string.Format(_.g(40563), styleName);
                string styleName19 = string.Format(_.g(40653), styleName);

                // A name containing the _.g(41013) text is refused outright.
                if (-1 != styleName.IndexOf(_.g(41013)))
                {
                    AjaxResult result = new AjaxResult(0, string.Format(_.g(34733), _.g(35336)));
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                }

                int n = -1;
                #region 样式验证 begin

                // Rejects a name whose first character is a decimal digit. For "3col" the first
                // character parses to 3 and 3.ToString() equals "3", so the name is refused; for
                // "col3" TryParse fails and the check is skipped.
                if (int.TryParse(styleName[0].ToString(), out n))
                {
                    if (n.ToString() == styleName[0].ToString())
                    {
                        AjaxResult result = new AjaxResult(0, string.Format(_.g(34733), _.g(35309)));
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                    }
                }

                // Null bodies become empty strings so the Replace calls cannot throw, and every
                // occurrence of the _.g(35404) text is stripped from each body.
                styleCode = string.IsNullOrEmpty(styleCode) ? string.Empty : styleCode; 
                styleCode = styleCode.Replace(_.g(35404), string.Empty);

                // When the main body is empty after stripping, all five link-state bodies are
                // cleared too, whatever the caller sent for them.
                if (string.IsNullOrEmpty(styleCode))
                {
                    styleCodeA = string.Empty;
                    styleCodeALink = string.Empty;
                    styleCodeAVisited = string.Empty;
                    styleCodeAHover = string.Empty;
                    styleCodeAActive = string.Empty;
                }
                else {
                    styleCodeA = string.IsNullOrEmpty(styleCodeA) ? string.Empty : styleCodeA; 
                    styleCodeA = styleCodeA.Replace(_.g(35404), string.Empty);

                    styleCodeALink = string.IsNullOrEmpty(styleCodeALink) ? string.Empty : styleCodeALink; 
                    styleCodeALink = styleCodeALink.Replace(_.g(35404), string.Empty);

                    styleCodeAVisited = string.IsNullOrEmpty(styleCodeAVisited) ? string.Empty : styleCodeAVisited; 
                    styleCodeAVisited = styleCodeAVisited.Replace(_.g(35404), string.Empty);

                    styleCodeAHover = string.IsNullOrEmpty(styleCodeAHover) ? string.Empty : styleCodeAHover; 
                    styleCodeAHover = styleCodeAHover.Replace(_.g(35404), string.Empty);

                    styleCodeAActive = string.IsNullOrEmpty(styleCodeAActive) ? string.Empty : styleCodeAActive; 
                    styleCodeAActive = styleCodeAActive.Replace(_.g(35404), string.Empty);
                }
               

                // Each body is checked by GetTestCodeError in a fixed order, main body first. The
                // first non-empty error wins and is formatted with the name of the rule it belongs
                // to, so the message points at the failing rule.
                string testCode = GetTestCodeError(styleCode);
                if (!string.IsNullOrEmpty(testCode))
                {
                    AjaxResult result = new AjaxResult(0, string.Format(testCode, styleName));
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                }

                string testCodeA = GetTestCodeError(styleCodeA);
                if (!string.IsNullOrEmpty(testCodeA))
                {
                    AjaxResult result = new AjaxResult(0, string.Format(testCodeA, styleName1));
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                }

                string testCodeALink = GetTestCodeError(styleCodeALink);
                if (!string.IsNullOrEmpty(testCodeALink))
                {
                    AjaxResult result = new AjaxResult(0, string.Format(testCodeALink, styleName59));
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                }

                string testCodeAVisited = GetTestCodeError(styleCodeAVisited);
                if (!string.IsNullOrEmpty(testCodeAVisited))
                {
                    AjaxResult result = new AjaxResult(0, string.Format(testCodeAVisited, styleName23));
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                }

                string testCodeAHover = GetTestCodeError(styleCodeAHover);
                if (!string.IsNullOrEmpty(testCodeAHover))
                {
                    AjaxResult result = new AjaxResult(0, string.Format(testCodeAHover, styleName20));
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                }

                string testCodeAActive = GetTestCodeError(styleCodeAActive);
                if (!string.IsNullOrEmpty(testCodeAActive))
                {
                    AjaxResult result = new AjaxResult(0, string.Format(testCodeAActive, styleName19));
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                }
                #endregion 样式验证 end

                string tmpPath = PathHelper.GetPathEnd(catalogPath);//确保最终的文件夹路径，如果是文件则把文件名称剔除
                // The _.g(38756) head is removed from the folder path; the result is the catalog
                // key used by the checks below and by the index lookup after saving.
                catalogPath = TreeHelper.GetPathHeadRemove(tmpPath, _.g(38756));
                // Names shorter than two characters are refused; a one-character name passes the
                // earlier checks and stops here.
                if (2 > styleName.Length)
                {
                    AjaxResult result = new AjaxResult(0, _.g(35458));
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                }

                // Two catalog paths, compared case-insensitively, do not accept new styles and
                // return the message built by GetNodeName.
                if (_.g(39882) == catalogPath.ToLower() || _.g(39869) == catalogPath.ToLower())
                {
                    AjaxResult result = new AjaxResult(0, GetNodeName(_.g(37921)));
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                }

                if (RegexHelper.IsContainSpecialChar(styleName))
                {
                    AjaxResult result = new AjaxResult(0, _.g(35545));
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                }

                // Because && binds tighter than ||, this reads as (starts with "s_") or (starts
                // with "_"): "s_box" and "_box" are refused, "sbox" passes. The length test always
                // holds here because shorter names were refused above.
                if (styleName.Length >= 2 && 's' == styleName[0] && '_' == styleName[1] || styleName[0] == '_')
                {
                    AjaxResult result = new AjaxResult(0, GetNodeName(_.g(39293)));
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                }

                // The hyphen rule depends on the catalog. Under the _.g(41068) catalog the name
                // must contain '-', e.g. "menu-top"; in any other catalog a name containing '-' is
                // refused.
                if (_.g(41068) == catalogPath.ToLower())
                {
                    if (-1 == styleName.IndexOf('-'))
                    {
                        AjaxResult result = new AjaxResult(0, _.g(35512));
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                    }
                }
                else if (-1 != styleName.IndexOf('-'))
                {
                    AjaxResult result = new AjaxResult(0, _.g(35095));
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                }

                // Any exception from loading, editing or saving below becomes a status 0 failure
                // that names the style.
                try
                {
                    TextManager m = new TextManager();
                    MPBase MPBase = new MPBase(); 
                    // The whole style text is loaded once; all six Set calls below edit this
                    // in-memory copy, and nothing is stored until MPBase.Set runs.
                    string sourceText = MPBase.GetCss(_.g(41546)); //索引

                    // Two catalogs wrap the base name in their own template; only styleName
                    // changes, not the five derived names.
                    if (_.g(41117) == catalogPath.ToLower())
                    {
                        styleName = string.Format(_.g(35143), styleName);
                    }
                    else if (_.g(41075) == catalogPath.ToLower())
                    {
                        styleName = string.Format(_.g(35127), styleName);
                    }

                    // For these two catalogs, a name that begins with either the _.g(35232) or the
                    // _.g(35208) text loses exactly its first character. The same trim is applied
                    // to each derived name independently.
                    if (_.g(41068) == catalogPath.ToLower() || _.g(41075) == catalogPath.ToLower())
                    {
                        if (styleName.IndexOf(_.g(35232)) == 0 || styleName.IndexOf(_.g(35208)) == 0)
                        {
                            styleName = styleName.Substring(1, styleName.Length - 1);
                        }
                        if (styleName1.IndexOf(_.g(35232)) == 0 || styleName1.IndexOf(_.g(35208)) == 0)
                        {
                            styleName1 = styleName1.Substring(1, styleName1.Length - 1);
                        }
                        if (styleName59.IndexOf(_.g(35232)) == 0 || styleName59.IndexOf(_.g(35208)) == 0)
                        {
                            styleName59 = styleName59.Substring(1, styleName59.Length - 1);
                        }
                        if (styleName23.IndexOf(_.g(35232)) == 0 || styleName23.IndexOf(_.g(35208)) == 0)
                        {
                            styleName23 = styleName23.Substring(1, styleName23.Length - 1);
                        }
                        if (styleName20.IndexOf(_.g(35232)) == 0 || styleName20.IndexOf(_.g(35208)) == 0)
                        {
                            styleName20 = styleName20.Substring(1, styleName20.Length - 1);
                        }
                        if (styleName19.IndexOf(_.g(35232)) == 0 || styleName19.IndexOf(_.g(35208)) == 0)
                        {
                            styleName19 = styleName19.Substring(1, styleName19.Length - 1);
                        }
                    }

                    #region 验证重复mCss
                    // A rule already exists if the _.g(41020) prefix plus the name is followed by
                    // either the _.g(41028) or the _.g(35216) text anywhere in the stored text.
                    // Such a name is refused, so Create never adds a second rule of that name.
                    if (-1 != sourceText.IndexOf(_.g(41020) + styleName + _.g(41028)) || -1 != sourceText.IndexOf(_.g(41020) + styleName + _.g(35216)))
                    {
                        AjaxResult result = new AjaxResult(0, string.Format(_.g(35193), styleName));
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                    }
                    #endregion

                    // Every selector is built with the _.g(35294) template. The main rule is
                    // written first with no parent, then each of the five state rules is written
                    // with the main selector as its parent. The first argument true is the mode
                    // Create and Copy pass; Modify passes false.
                    string styleNameNew = string.Format(_.g(35294), styleName);
                    string styleNameParent = styleNameNew;
                    sourceText = Set(true, sourceText, styleNameNew, styleCode, null);
                    sourceText = Set(true, sourceText, string.Format(_.g(35294), styleName1), styleCodeA, styleNameParent);
                    sourceText = Set(true, sourceText, string.Format(_.g(35294), styleName59), styleCodeALink, styleNameParent);
                    sourceText = Set(true, sourceText, string.Format(_.g(35294), styleName23), styleCodeAVisited, styleNameParent);
                    sourceText = Set(true, sourceText, string.Format(_.g(35294), styleName20), styleCodeAHover, styleNameParent);
                    sourceText = Set(true, sourceText, string.Format(_.g(35294), styleName19), styleCodeAActive, styleNameParent);

                    // The edited text is saved in one write with true as the third argument, as in
                    // Copy, while Modify and ModifyOne pass false.
                    MPBase.Set(_.g(41546), sourceText, true);//所有样式放入head目录

                    // The index row for the new name is looked up only after the save and returned
                    // as the data of the success result.
                    string jsonIndexRow = MPBase.GetRowToKey(_.g(41546), catalogPath, styleName); //传递给controller索引用

                    AjaxResult resultSuccess = new AjaxResult(1, string.Format(_.g(35297), styleName), jsonIndexRow);
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(resultSuccess));
                }
                catch
                {
                    // Failures after validation, for example while loading or saving the text,
                    // come back as status 0 naming the style.
                    AjaxResult result = new AjaxResult(0, string.Format(_.g(35270), styleName));
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                }
            }
            else
            {
                // A refused Create right gives status 2 with the GetShowMsg text and leaves the
                // stored styles untouched.
                AjaxResult result = new AjaxResult(2, GetShowMsg());
                return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
            }
        }
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="catalogPath">文件路径索引</param>
        /// <param name="styleName"></param>
        /// <param name="styleCode"></param>
        /// <param name="styleCodeA"></param>
        /// <param name="styleCodeALink"></param>
        /// <param name="styleCodeAVisited"></param>
        /// <param name="styleCodeAHover"></param>
        /// <param name="styleCodeAActive"></param>
        /// <returns></returns>
        public string Modify(string catalogPath, string styleName, string styleCode, string styleCodeA, string styleCodeALink, string styleCodeAVisited, string styleCodeAHover, string styleCodeAActive)
        {
            // The right is read before the name is normalized. A null name becomes empty so the
            // lower-casing cannot throw, and the empty check inside the try then rejects it.
            bool isPermit = iPermit.Modify();
            styleName = string.IsNullOrEmpty(styleName) ? string.Empty : styleName.ToLower();
            if (isPermit)
            {
                try
                {
                    #region 异常
                    if (string.IsNullOrEmpty(styleName))
                    {
                        // Unlike Create, the message is the bare _.g(34743) text, not wrapped with
                        // the _.g(34733) template.
                        AjaxResult result = new AjaxResult(0, _.g(34743));
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                    }
                    #endregion

                    styleName = styleName.ToLower();
                    // These are the same five derived names as in Create. Modify applies only the
                    // body checks, not Create's naming rules, duplicate check or catalog wrapping.
                    string styleName1 = string.Format(_.g(40610), styleName);
                    string styleName59 = string.Format(_.g(40598), styleName);
                    string styleName23 = string.Format(_.g(40583), styleName);
                    string styleName20 = string.Format(_.g(40563), styleName);
                    string styleName19 = string.Format(_.g(40653), styleName);
                    #region 样式验证 begin
                    // Same body normalization as Create: null becomes empty and the _.g(35404)
                    // text is removed from each body.
                    styleCode = string.IsNullOrEmpty(styleCode) ? string.Empty : styleCode; 
                    styleCode = styleCode.Replace(_.g(35404), string.Empty);


                    if (string.IsNullOrEmpty(styleCode))
                    {
                        styleCodeA = string.Empty;
                        styleCodeALink = string.Empty;
                        styleCodeAVisited = string.Empty;
                        styleCodeAHover = string.Empty;
                        styleCodeAActive = string.Empty;
                    }
                    else
                    {
                        styleCodeA = string.IsNullOrEmpty(styleCodeA) ? string.Empty : styleCodeA;
                        styleCodeA = styleCodeA.Replace(_.g(35404), string.Empty);

                        styleCodeALink = string.IsNullOrEmpty(styleCodeALink) ? string.Empty : styleCodeALink;
                        styleCodeALink = styleCodeALink.Replace(_.g(35404), string.Empty);

                        styleCodeAVisited = string.IsNullOrEmpty(styleCodeAVisited) ? string.Empty : styleCodeAVisited;
                        styleCodeAVisited = styleCodeAVisited.Replace(_.g(35404), string.Empty);

                        styleCodeAHover = string.IsNullOrEmpty(styleCodeAHover) ? string.Empty : styleCodeAHover;
                        styleCodeAHover = styleCodeAHover.Replace(_.g(35404), string.Empty);

                        styleCodeAActive = string.IsNullOrEmpty(styleCodeAActive) ? string.Empty : styleCodeAActive;
                        styleCodeAActive = styleCodeAActive.Replace(_.g(35404), string.Empty);
                    }
                    
                    // Bodies are validated in the same order as in Create, each error formatted
                    // with the name of the rule it belongs to.
                    string testCode = GetTestCodeError(styleCode);
                    if (!string.IsNullOrEmpty(testCode))
                    {
                        AjaxResult result = new AjaxResult(0, string.Format(testCode, styleName));
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                    }

                    string testCodeA = GetTestCodeError(styleCodeA);
                    if (!string.IsNullOrEmpty(testCodeA))
                    {
                        AjaxResult result = new AjaxResult(0, string.Format(testCodeA, styleName1));
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                    }

                    string testCodeALink = GetTestCodeError(styleCodeALink);
                    if (!string.IsNullOrEmpty(testCodeALink))
                    {
                        AjaxResult result = new AjaxResult(0, string.Format(testCodeALink, styleName59));
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                    }

                    string testCodeAVisited = GetTestCodeError(styleCodeAVisited);
                    if (!string.IsNullOrEmpty(testCodeAVisited))
                    {
                        AjaxResult result = new AjaxResult(0, string.Format(testCodeAVisited, styleName23));
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                    }

                    string testCodeAHover = GetTestCodeError(styleCodeAHover);
                    if (!string.IsNullOrEmpty(testCodeAHover))
                    {
                        AjaxResult result = new AjaxResult(0, string.Format(testCodeAHover, styleName20));
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                    }

                    string testCodeAActive = GetTestCodeError(styleCodeAActive);
                    if (!string.IsNullOrEmpty(testCodeAActive))
                    {
                        AjaxResult result = new AjaxResult(0, string.Format(testCodeAActive, styleName19));
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                    }
                    #endregion 样式验证 end

                    TextManager t = new TextManager();
                    MPBase MPBase = new MPBase(); 
                    // Loaded only after validation, so a rejected request never reads the stored
                    // text.
                    string sourceText = MPBase.GetCss(_.g(41546)); //索引


                    string tmpPath = PathHelper.GetPathEnd(catalogPath);//确保最终的文件夹路径，如果是文件则把文件名称剔除
                    catalogPath = TreeHelper.GetPathHeadRemove(tmpPath, _.g(38756));//css相关路径
                    // The catalog is lower-cased once here, so the comparisons below need no
                    // further case handling.
                    catalogPath = catalogPath.ToLower();
                    // Four reserved names are used as the selector exactly as given. Any other
                    // name is wrapped with the same _.g(35294) template Create used, so the
                    // selector matches what Create stored.
                    string tmpStyleName = _.g(39882) == styleName || _.g(33807) == styleName || _.g(33788) == styleName || _.g(33772) == styleName ? styleName : string.Format(_.g(35294), styleName);
                    // Under the _.g(41117) catalog, the parent passed to Set depends on whether
                    // the selector begins with _.g(40432).
                    if (_.g(41117) == catalogPath.ToLower())
                    {
                        // Selectors that begin with _.g(40432) follow the usual order: main rule
                        // first without a parent, then the five state rules with the selector as
                        // parent.
                        if (0 == tmpStyleName.IndexOf(_.g(40432)))
                        {
                            sourceText = Set(false, sourceText, tmpStyleName, styleCode, null);
                            sourceText = Set(false, sourceText, string.Format(_.g(35294), styleName1), styleCodeA, tmpStyleName);
                            sourceText = Set(false, sourceText, string.Format(_.g(35294), styleName59), styleCodeALink, tmpStyleName);
                            sourceText = Set(false, sourceText, string.Format(_.g(35294), styleName23), styleCodeAVisited, tmpStyleName);
                            sourceText = Set(false, sourceText, string.Format(_.g(35294), styleName20), styleCodeAHover, tmpStyleName);
                            sourceText = Set(false, sourceText, string.Format(_.g(35294), styleName19), styleCodeAActive, tmpStyleName);
                        }
                        else {
                            // Otherwise each _.g(33778), _.g(33889) and _.g(33879) text in the
                            // selector is replaced by _.g(41120). That form becomes the parent of
                            // all six rules, including the main rule, which here is written last.
                            string replaceCdStyleName = tmpStyleName.Replace(_.g(33778), _.g(41120)).Replace(_.g(33889), _.g(41120)).Replace(_.g(33879), _.g(41120));
                            sourceText = Set(false, sourceText, string.Format(_.g(35294), styleName1), styleCodeA, replaceCdStyleName);
                            sourceText = Set(false, sourceText, string.Format(_.g(35294), styleName59), styleCodeALink, replaceCdStyleName);
                            sourceText = Set(false, sourceText, string.Format(_.g(35294), styleName23), styleCodeAVisited, replaceCdStyleName);
                            sourceText = Set(false, sourceText, string.Format(_.g(35294), styleName20), styleCodeAHover, replaceCdStyleName);
                            sourceText = Set(false, sourceText, string.Format(_.g(35294), styleName19), styleCodeAActive, replaceCdStyleName);
                            sourceText = Set(false, sourceText, tmpStyleName, styleCode, replaceCdStyleName);
                        }
                    } else
                    {
                        // Every other catalog writes the main rule without a parent and the five
                        // state rules under it, in the same order as Create.
                        sourceText = Set(false, sourceText, tmpStyleName, styleCode, null);
                        sourceText = Set(false, sourceText, string.Format(_.g(35294), styleName1), styleCodeA, tmpStyleName);
                        sourceText = Set(false, sourceText, string.Format(_.g(35294), styleName59), styleCodeALink, tmpStyleName);
                        sourceText = Set(false, sourceText, string.Format(_.g(35294), styleName23), styleCodeAVisited, tmpStyleName);
                        sourceText = Set(false, sourceText, string.Format(_.g(35294), styleName20), styleCodeAHover, tmpStyleName);
                        sourceText = Set(false, sourceText, string.Format(_.g(35294), styleName19), styleCodeAActive, tmpStyleName);
                    }

                    // Saved with false as the third argument, unlike the true used by Create and
                    // Copy.
                    MPBase.Set(_.g(41546), sourceText, false);//所有样式放入head目录

                    AjaxResult resultSuccess = new AjaxResult(1, string.Format(_.g(33856), styleName));
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(resultSuccess));
                }
                catch
                {
                    // Any exception during the edit returns status 0 naming the style. Since the
                    // only write is the MPBase.Set above, a failure before it leaves the stored
                    // text as it was.
                    AjaxResult result = new AjaxResult(0, string.Format(_.g(33957), styleName));
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                }
            }
            else
            {
                AjaxResult result = new AjaxResult(2, GetShowMsg());
                return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
            }
        }
        /// <summary>
        /// 修改某一个样式的属性
        /// </summary>
        /// <param name="styleName"></param>
        /// <param name="key"></param>
        /// <param name="val"></param>
        /// <param name="keyValsJson"></param>
        /// <returns></returns>
        public string ModifyOne(string styleName, string key, string val, string keyValsJson)
        {
            // Returns a plain string, not JSON: empty means success, and any other value is a
            // message to show as is.
            if (iPermit.Modify())
            {
                try
                {
                    MPBase MPBase = new MPBase();
                    string sourceText = MPBase.GetCss(_.g(41546));
                    TextManager m = new TextManager();

                    // The key is decoded from camel case and lower-cased so it matches property
                    // names in the lower-cased rule body built below.
                    key = StringHelper.GetCamelCaseDecode(key);
                    key = key.ToLower();
                    // The _.g(33902) key carries a whole body, so its value goes through
                    // GetTestCodeError. Any other key is a single property value checked by
                    // GetReservedError.
                    string testVal = _.g(33902) == key ? GetTestCodeError(val) : GetReservedError(val);
                    if (!string.IsNullOrEmpty(testVal))
                    {
                        return testVal;
                    }
                    // Finds the rule that starts with the _.g(41020) prefix plus the name and ends
                    // at _.g(41028). If rList[1] equals the _.g(41004) marker there is no such
                    // rule; otherwise rList[2] and rList[3] are its start and end offsets.
                    string[] rList = m.Test(sourceText, _.g(41020) + styleName, _.g(41028)).FristClear().ToStringArr();
                    string sourceCode = string.Empty;
                    bool isEmpty = false;
                    if (_.g(41004) != rList[1])
                    {
                        // The current body is the text between the two offsets; for example, start
                        // 120 and end 168 give a 48-character substring.
                        sourceCode = _.g(41004) == rList[1] ? string.Empty : sourceText.Substring(Convert.ToInt32(rList[2]), Convert.ToInt32(rList[3]) - Convert.ToInt32(rList[2]));
                    }
                    else
                    {
                        isEmpty = true;
                    }
                    #region 样式赋值
                    string scode = string.Empty;
                    // For the whole-body key, the new rule is the GetCssSystem text for the name
                    // followed by the given value, wrapped by the _.g(40632) template. The stored
                    // body is not read on this path.
                    if (_.g(33902) == key)
                    {
                        string styleBody = GetCssSystem(styleName);
                        scode = styleBody + val;
                        scode = string.Format(_.g(40632), styleName, scode);
                    }
                    else
                    {
                        // For a single property, the current body is lower-cased and its double
                        // quotes become single quotes. It is then wrapped into one rule text that
                        // TextManager parses.
                        string source = string.Format( _.g(34014), styleName, sourceCode.ToLower().Replace('"', '\''));
                        TempClear test = m.Test(source, string.Format( _.g(40188), _.g(38699)));
                        // The value is encoded for the key before the edit. If it ends up empty,
                        // the two-argument SecondClear is called; otherwise the three-argument
                        // form is called with the value.
                        val = StyleHelper.GetProHtmlEncode(key, val);
                        source = string.IsNullOrEmpty(val) ? test.SecondClear(styleName, key).ToSimpleString() : test.SecondClear(styleName, key, val).ToString();

                        // The rebuilt body is taken from the parsed text and wrapped by the same
                        // _.g(40632) template as the whole-body case, so both paths give scode the
                        // same shape.
                        scode = string.Format(_.g(40632), styleName, test.Second(styleName).ToString());
                    }
                    #endregion
                    #region  添加属性或者修改属性  / 添加样式 // 
                    // Names containing the _.g(33977) text get their own handling when no rule
                    // exists yet.
                    if (-1 != styleName.IndexOf(_.g(33977)))
                    {
                        if (isEmpty)
                        {
                            // If the name also contains _.g(33986), the new rule is simply
                            // appended after the _.g(40916) separator.
                            if (-1 != styleName.IndexOf(_.g(33986)))
                            {
                                sourceText = sourceText + _.g(40916) + scode;
                            }
                            else
                            {
                                // Otherwise the four type texts are stripped and the name is
                                // trimmed. The new rule is then inserted through Zero at the rule
                                // found by the _.g(40432) prefix plus that stripped name, instead
                                // of at the end.
                                styleName = styleName.Replace(_.g(33778), string.Empty).Replace(_.g(33879), string.Empty).Replace(_.g(33889), string.Empty).Replace(_.g(33974), string.Empty).Trim();//考虑可能是修改
                                sourceText = m.Test(sourceText, _.g(40432) + styleName, _.g(41028)).Zero(_.g(40916) + scode).ToString();//零
                            }
                        }
                        else
                        {
                            // An existing rule is replaced in place by scode.
                            sourceText = m.Test(sourceText, _.g(41020) + styleName, _.g(41028)).FristClear(scode).ToString();
                        }
                    }
                    else
                    {
                        // For other names, a missing rule is appended at the end and an existing
                        // one is replaced in place.
                        if (isEmpty)
                        {
                            sourceText = sourceText + _.g(40916) + scode;
                        }
                        else
                        {
                            sourceText = m.Test(sourceText, _.g(41020) + styleName, _.g(41028)).FristClear(scode).ToString();
                        }
                    }
                    #endregion
                    // Saved only after the edit succeeded; an exception before this point leaves
                    // the stored text unchanged and returns the _.g(33567) message.
                    MPBase.Set(_.g(41546), sourceText, false);
                    return string.Empty;
                }
                catch
                {
                    return _.g(33567);
                }
            }
            else
            {
                // A refused right returns the _.g(33528) message as a plain string rather than a
                // status 2 result.
                return _.g(33528);
            }
        }
        /// <summary>
        /// 复制
        /// </summary>
        /// <param name="catalogPath"></param>
        /// <param name="styleIDs"></param>
        /// <param name="copyName"></param>
        /// <returns></returns>
        public string Copy(string catalogPath, List<string> styleIDs, string copyName)
        {
            // Copy needs the Create right, like Create itself.
            if (iPermit.Create())
            {
                TextManager t = new TextManager();
                MPBase MPBase = new MPBase();
                List<string> styleIDLower = new List<string>();
                string tmpPath = PathHelper.GetPathEnd(catalogPath);//确保最终的文件夹路径，如果是文件则把文件名称剔除
                catalogPath = TreeHelper.GetPathHeadRemove(tmpPath, _.g(38756));
                catalogPath = catalogPath.ToLower();
                // Only styleIDs[0] is used, turned into the source style name through the index;
                // the list must hold at least one entry.
                string styleNameOld = MPBase.GetRowToStyleName(_.g(41546), catalogPath, styleIDs[0]);
                styleNameOld = styleNameOld.ToLower();


                // A null copy name becomes empty and is then refused with the same message Create
                // gives for an empty name.
                copyName = string.IsNullOrEmpty(copyName) ? string.Empty : copyName.ToLower();
                if (string.IsNullOrEmpty(copyName))
                {
                    AjaxResult result = new AjaxResult(0, string.Format(_.g(34733), _.g(34743)));
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                }

                if (-1 != copyName.IndexOf(_.g(41013)))
                {
                    AjaxResult result = new AjaxResult(0, string.Format(_.g(34733), _.g(35336)));
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                }

                // Unlike Create, the copy name may not contain the _.g(35232) text at all; a
                // hyphenated form is rebuilt from the source name further down.
                if (-1 != copyName.IndexOf(_.g(35232)))
                {
                    AjaxResult result = new AjaxResult(0, string.Format(_.g(34733), _.g(33627)));
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                }

                int n = -1;
                #region 样式验证 begin
                // Same leading-digit check as Create: "2nd" is refused, "nd2" passes.
                if (int.TryParse(copyName[0].ToString(), out n))
                {
                    if (n.ToString() == copyName[0].ToString())
                    {
                        AjaxResult result = new AjaxResult(0, string.Format(_.g(34733), _.g(35309)));
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                    }
                }
                #endregion 样式验证 end

                #region  相关样式 begin
                // In Copy, styleName holds the _.g(40610)-derived name that Create calls
                // styleName1; the base name here is copyName.
                string styleName = string.Empty;
                string styleName59 = string.Empty;
                string styleName23 = string.Empty;
                string styleName20 = string.Empty;
                string styleName19 = string.Empty;

                string sourceText = string.Empty;
                string sourceCode = string.Empty;
                string sourceCodeA = string.Empty;
                string sourceCodeALink = string.Empty;
                string sourceCodeAVisited = string.Empty;
                string sourceCodeAHover = string.Empty;
                string sourceCodeAActive = string.Empty;

                string jsonIndexRow = string.Empty;
                #endregion
                sourceText = MPBase.GetCss(_.g(41546));
                // In the _.g(41117) catalog, the source family is copied once per type text, four
                // times in all. Each call works on the text returned by the previous one, and the
                // result is saved in one write.
                if (_.g(41117) == catalogPath)
                {
                    sourceText = AddCopyForType(sourceText, styleNameOld, copyName, _.g(41120));//类特殊修改，替换
                    sourceText = AddCopyForType(sourceText, styleNameOld, copyName, _.g(33778));//类特殊修改，替换
                    sourceText = AddCopyForType(sourceText, styleNameOld, copyName, _.g(33879));//类特殊修改，替换
                    sourceText = AddCopyForType(sourceText, styleNameOld, copyName, _.g(33889));//类特殊修改，替换
                    MPBase.Set(_.g(41546), sourceText, true);
                    // The index row is looked up by the copy's name, both here and on the other
                    // path.
                    jsonIndexRow = MPBase.GetRowToKey(_.g(41546), catalogPath, string.Format(_.g(33753), _.g(41120), copyName));
                }
                else
                {
                    #region  名称解析处理 ,样式逻辑名称
                    // If the source name contains _.g(35232), only its last '-'-separated segment
                    // is replaced by copyName. Parts [menu, top] with copyName side become [menu,
                    // side], joined with the _.g(35232) text.
                    if (-1 != styleNameOld.IndexOf(_.g(35232)))
                    {
                        string[] styleNameOldSplit = styleNameOld.Split('-');
                        styleNameOldSplit[styleNameOldSplit.Length - 1] = copyName;
                        copyName = string.Join(_.g(35232), styleNameOldSplit);
                    }
                    // The derived names are built from the final copy name, after any rebuild
                    // above.
                    styleName = string.Format(_.g(40610), copyName);
                    styleName59 = string.Format(_.g(40598), copyName);
                    styleName23 = string.Format(_.g(40583), copyName);
                    styleName20 = string.Format(_.g(40563), copyName);
                    styleName19 = string.Format(_.g(40653), copyName);

                    // Each body is read from the stored text by its source selector, either the
                    // source name or the source name plus one of five suffixes, up to the
                    // _.g(41028) end text.
                    sourceCode = t.Test(sourceText, styleNameOld, _.g(41028)).Frist().ToString();//自己
                    sourceCodeA = t.Test(sourceText, styleNameOld + _.g(33974), _.g(41028)).Frist().ToString();
                    sourceCodeALink = t.Test(sourceText, styleNameOld + _.g(33606), _.g(41028)).Frist().ToString();
                    sourceCodeAVisited = t.Test(sourceText, styleNameOld + _.g(33588), _.g(41028)).Frist().ToString();
                    sourceCodeAHover = t.Test(sourceText, styleNameOld + _.g(33701), _.g(41028)).Frist().ToString();
                    sourceCodeAActive = t.Test(sourceText, styleNameOld + _.g(33684), _.g(41028)).Frist().ToString();
                    #endregion

                    // Written the same way Create writes a new style: main rule without a parent,
                    // then the five state rules with the main selector as parent, all in the true
                    // mode.
                    string styleNameNew = string.Format(_.g(35294), copyName);
                    string styleNameParent = styleNameNew;
                    sourceText = Set(true, sourceText, styleNameNew, sourceCode, null);
                    sourceText = Set(true, sourceText, string.Format(_.g(35294), styleName), sourceCodeA, styleNameParent);
                    sourceText = Set(true, sourceText, string.Format(_.g(35294), styleName59), sourceCodeALink, styleNameParent);
                    sourceText = Set(true, sourceText, string.Format(_.g(35294), styleName23), sourceCodeAVisited, styleNameParent);
                    sourceText = Set(true, sourceText, string.Format(_.g(35294), styleName20), sourceCodeAHover, styleNameParent);
                    sourceText = Set(true, sourceText, string.Format(_.g(35294), styleName19), sourceCodeAActive, styleNameParent);
                    MPBase.Set(_.g(41546), sourceText, true);

                    // The index row is looked up after saving, by the copy name as possibly
                    // rebuilt above.
                    jsonIndexRow = MPBase.GetRowToKey(_.g(41546), catalogPath, copyName);
                }

                // The success message names the source style, not the copy.
                AjaxResult resultSuccess = new AjaxResult(1, string.Format(_.g(33668), styleNameOld), jsonIndexRow);
                return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(resultSuccess));
            }
            else
            {
                AjaxResult result = new AjaxResult(2, GetShowMsg());
                return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
            }
        }
        /// <summary>
        /// Copies one rule family into the variant named by typeToken and returns the new text
        /// without saving; Copy saves after all four calls.
        /// </summary>
        private string AddCopyForType(string sourceText, string styleNameOld, string styleNameNew, string typeToken)
        {
            TextManager t = new TextManager();
            // The new name combines typeToken and the copy name through the _.g(33753) template,
            // the same template Copy uses for the index lookup.
            styleNameNew = string.Format(_.g(33753), typeToken, styleNameNew);
            // Each of the four type texts in the source name is replaced by typeToken, so the
            // bodies are read from the source variant matching typeToken. A source name without
            // any of them is read unchanged.
            styleNameOld = styleNameOld.Replace(_.g(41120), typeToken).Replace(_.g(33778), typeToken).Replace(_.g(33879), typeToken).Replace(_.g(33889), typeToken);
            // The derived names come from the new typed name, so each of the four calls writes a
            // family under a different name.
            string styleName = string.Format( _.g(40610), styleNameNew);
            string styleName59 = string.Format(_.g(40598), styleNameNew);
            string styleName23 = string.Format(_.g(40583), styleNameNew);
            string styleName20 = string.Format(_.g(40563), styleNameNew);
            string styleName19 = string.Format(_.g(40653), styleNameNew);
            // The bodies of the source rule and its five link-state rules.
            string sourceCode = t.Test(sourceText, styleNameOld, _.g(41028)).Frist().ToString();//自己
            string sourceCodeA = t.Test(sourceText, styleNameOld + _.g(33974), _.g(41028)).Frist().ToString();
            string sourceCodeALink = t.Test(sourceText, styleNameOld + _.g(33606), _.g(41028)).Frist().ToString();
            string sourceCodeAVisited = t.Test(sourceText, styleNameOld + _.g(33588), _.g(41028)).Frist().ToString();
            string sourceCodeAHover = t.Test(sourceText, styleNameOld + _.g(33701), _.g(41028)).Frist().ToString();
            string sourceCodeAActive = t.Test(sourceText, styleNameOld + _.g(33684), _.g(41028)).Frist().ToString();

            //现将原有数据加上源新样式a,a：link，a：visited，a：hover，a:active
            string tmpStyleName = string.Format(_.g(35294), styleNameNew);
            // Main rule first with no parent, then the five state rules with the new selector as
            // parent, as Create does.
            sourceText = Set(true, sourceText, tmpStyleName, sourceCode, null);
            sourceText = Set(true, sourceText, string.Format(_.g(35294), styleName), sourceCodeA, tmpStyleName);
            sourceText = Set(true, sourceText, string.Format(_.g(35294), styleName59), sourceCodeALink, tmpStyleName);
            sourceText = Set(true, sourceText, string.Format(_.g(35294), styleName23), sourceCodeAVisited, tmpStyleName);
            sourceText = Set(true, sourceText, string.Format(_.g(35294), styleName20), sourceCodeAHover, tmpStyleName);
            sourceText = Set(true, sourceText, string.Format(_.g(35294), styleName19), sourceCodeAActive, tmpStyleName);
            return sourceText;
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="catalogPath"></param>
        /// <param name="styleIDs"></param>
        /// <returns></returns>
        public string Delete(string catalogPath, List<string> styleIDs)
        {
            // Each ID is turned into its style name through the index for the normalized catalog.
            // A missing name becomes an empty entry, so the list keeps one entry per ID in the
            // same order.
            MPBase MPBase = new MPBase();
            List<string> styleIDLower = new List<string>();
            string tmpPath = PathHelper.GetPathEnd(catalogPath);//确保最终的文件夹路径，如果是文件则把文件名称剔除
            catalogPath = TreeHelper.GetPathHeadRemove(tmpPath, _.g(38756));
            string data = string.Empty;
            foreach (string item in styleIDs)
            {
                data = MPBase.GetRowToStyleName(_.g(41546), catalogPath, item);
                data = string.IsNullOrEmpty(data) ? string.Empty : data.ToLower();
                styleIDLower.Add(data);
            }
            // The actual removal is handed to DeleteStyles with the lower-cased names and the
            // catalog path.
            return DeleteStyles(styleIDLower, catalogPath);
        }
        #endregion 接口


    }
}
