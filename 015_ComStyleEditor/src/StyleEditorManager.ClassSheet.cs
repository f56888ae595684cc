using System;
using System.Collections.Generic;
using System.Text;

using Any;
using Any.Com;
using Any.Engine;
using Any.Helper;
using Any.IO;

//自定义样式 样式管理接口实现
namespace Com_StyleEditor
{
    public partial class StyleEditorManager : IWebStageToolbar, IWebStageTopbar, ILang, IPlugin, IRights
    {
        #region IStyleEditorManager 成员

        /// <summary>
        /// Removes every stored rule for each given style ID from the "class" stylesheet document,
        /// then writes the whole document back in one call. Needs delete rights. The "DEFAULT" check
        /// calls catalog.ToUpper(), so a null catalog throws before the try block is reached.
        /// </summary>
        private string DeleteStyles(List<string> styleIDs, string catalog)
        {
            // Rights are checked before the catalog is read, so a caller without delete rights
            // gets code 2 even when catalog is null.
            bool isPermit = this.iPermit.Delete();
            // result is assigned on every branch below, so it is never null when it is serialized
            // at the end.
            AjaxResult result = null;
            if (isPermit)
            {
                // The catalogs DEFAULT and MASTER are matched without regard to case. For DEFAULT
                // the method returns code 0 and never touches the store. MASTER goes on to the
                // MASTER-specific branch further down.
                if ("DEFAULT" == catalog.ToUpper())
                {
                    result = new AjaxResult(0, GetNodeName("目录节点不允许重命名！"));
                }
                else
                {
                    // Everything that reads, edits or writes the document sits in this try. A null
                    // styleIDs list (at the foreach), a null entry (at item.ToLower) or a failure
                    // in Finder, Test or Coding therefore ends as code 0 rather than an exception.
                    try
                    {
                        // One TextManager serves every Test call. Each call receives the current
                        // json text, and the result of FristClear(...).ToString() replaces it, so
                        // removals accumulate across all patterns and all IDs.
                        TextManager manager = new TextManager();

                        // positionList and styleID are reused on each pass of the loop.
                        // positionList only receives a value on the MASTER path.
                        string[] positionList = null;
                        string styleID = string.Empty;
                        // The same JsonDocument instance and the same "class" key are used for the
                        // single Finder read here and the single Coding write after the loop.
                        JsonDocument jsonDocument = new JsonDocument();
                        // All IDs are removed from this one in-memory copy. Nothing is stored
                        // until Coding runs after the loop.
                        string json = jsonDocument.Finder("class");
                        // A null or empty document becomes an empty string, so every search below
                        // fails and an empty document is written back.
                        json = string.IsNullOrEmpty(json) ? string.Empty : json;
                        // With an empty list the loop does nothing, yet the document is still
                        // written back and code 1 is returned.
                        foreach (string item in styleIDs)
                        {
                            // IDs are compared in lower case, matching the lower-cased IDs that
                            // SaveCss stores. The rest of the document keeps its original case.
                            styleID = item.ToLower();
                            // An ID is acted on only if it appears in double quotes, either alone
                            // or with one trailing space, anywhere in the current text. For ID
                            // "box" the text must contain "box" or "box " in quotes. Otherwise the
                            // ID is skipped silently. The test runs against text already trimmed
                            // for earlier IDs.
                            if (-1 != json.IndexOf("\"" + styleID + "\"") || -1 != json.IndexOf("\"" + styleID + " \""))
                            {
                                // catalog.ToUpper() is evaluated again for each ID, but the MASTER
                                // choice is the same for every ID in one call.
                                if ("MASTER" == catalog.ToUpper())
                                {
                                    // On the MASTER path the ID is cut at '-' and only the third
                                    // part builds the patterns. Example: "a-b-c" gives "c", and
                                    // "a-b-c-d" also gives "c", with "d" ignored.
                                    positionList = styleID.Split('-');
                                    // An ID with fewer than three parts, such as "a-b", removes
                                    // nothing on this path even though the existence check above
                                    // passed.
                                    if (3 <= positionList.Length)
                                    {
                                        // Twenty-four passes follow. Each of four selector
                                        // prefixes ([class=", [class~=", a dot, and
                                        // CSEConstant.StyleSelectorPrefix) is combined with six
                                        // endings (none, :hover, :focus, :before, :after,
                                        // :not-allowed), and each pass is searched up to the next
                                        // double quote. Within every group the plain form runs
                                        // before its pseudo-class forms, and each later search
                                        // sees the text left by the earlier ones.
                                        json = manager.Test(json, "[class=\"" + positionList[2], "\"").FristClear(string.Empty, false).ToString();
                                        json = manager.Test(json, "[class=\"" + positionList[2] + ":hover", "\"").FristClear(string.Empty, false).ToString();
                                        json = manager.Test(json, "[class=\"" + positionList[2] + ":focus", "\"").FristClear(string.Empty, false).ToString();
                                        json = manager.Test(json, "[class=\"" + positionList[2] + ":before", "\"").FristClear(string.Empty, false).ToString();
                                        json = manager.Test(json, "[class=\"" + positionList[2] + ":after", "\"").FristClear(string.Empty, false).ToString();
                                        json = manager.Test(json, "[class=\"" + positionList[2] + ":not-allowed", "\"").FristClear(string.Empty, false).ToString();
                                        // The [class~=" group repeats the same six endings for the
                                        // word-match attribute form of the segment.
                                        json = manager.Test(json, "[class~=\"" + positionList[2], "\"").FristClear(string.Empty, false).ToString();
                                        json = manager.Test(json, "[class~=\"" + positionList[2] + ":hover", "\"").FristClear(string.Empty, false).ToString();
                                        json = manager.Test(json, "[class~=\"" + positionList[2] + ":focus", "\"").FristClear(string.Empty, false).ToString();
                                        json = manager.Test(json, "[class~=\"" + positionList[2] + ":before", "\"").FristClear(string.Empty, false).ToString();
                                        json = manager.Test(json, "[class~=\"" + positionList[2] + ":after", "\"").FristClear(string.Empty, false).ToString();
                                        json = manager.Test(json, "[class~=\"" + positionList[2] + ":not-allowed", "\"").FristClear(string.Empty, false).ToString();
                                        // The dot-prefixed group covers plain class-selector forms
                                        // of the same segment.
                                        json = manager.Test(json, "." + positionList[2], "\"").FristClear(string.Empty, false).ToString();
                                        json = manager.Test(json, "." + positionList[2] + ":hover", "\"").FristClear(string.Empty, false).ToString();
                                        json = manager.Test(json, "." + positionList[2] + ":focus", "\"").FristClear(string.Empty, false).ToString();
                                        json = manager.Test(json, "." + positionList[2] + ":before", "\"").FristClear(string.Empty, false).ToString();
                                        json = manager.Test(json, "." + positionList[2] + ":after", "\"").FristClear(string.Empty, false).ToString();
                                        json = manager.Test(json, "." + positionList[2] + ":not-allowed", "\"").FristClear(string.Empty, false).ToString();
                                        // The last group takes its prefix from
                                        // CSEConstant.StyleSelectorPrefix, so these six searches
                                        // follow whatever that constant holds.
                                        json = manager.Test(json, CSEConstant.StyleSelectorPrefix + positionList[2], "\"").FristClear(string.Empty, false).ToString();
                                        json = manager.Test(json, CSEConstant.StyleSelectorPrefix + positionList[2] + ":hover", "\"").FristClear(string.Empty, false).ToString();
                                        json = manager.Test(json, CSEConstant.StyleSelectorPrefix + positionList[2] + ":focus", "\"").FristClear(string.Empty, false).ToString();
                                        json = manager.Test(json, CSEConstant.StyleSelectorPrefix + positionList[2] + ":before", "\"").FristClear(string.Empty, false).ToString();
                                        json = manager.Test(json, CSEConstant.StyleSelectorPrefix + positionList[2] + ":after", "\"").FristClear(string.Empty, false).ToString();
                                        json = manager.Test(json, CSEConstant.StyleSelectorPrefix + positionList[2] + ":not-allowed", "\"").FristClear(string.Empty, false).ToString();
                                    }
                                }
                                else
                                {
                                    // Outside MASTER the full lower-cased ID is used, opened by a
                                    // double quote instead of a selector prefix, with the same six
                                    // endings. Example: ID "box" yields searches that start with a
                                    // quote followed by "box", "box:hover" and so on up to
                                    // "box:not-allowed", each ending at a double quote.
                                    json = manager.Test(json, "\"" + styleID, "\"").FristClear(string.Empty, false).ToString();
                                    json = manager.Test(json, "\"" + styleID + ":hover", "\"").FristClear(string.Empty, false).ToString();
                                    json = manager.Test(json, "\"" + styleID + ":focus", "\"").FristClear(string.Empty, false).ToString();
                                    json = manager.Test(json, "\"" + styleID + ":before", "\"").FristClear(string.Empty, false).ToString();
                                    json = manager.Test(json, "\"" + styleID + ":after", "\"").FristClear(string.Empty, false).ToString();
                                    json = manager.Test(json, "\"" + styleID + ":not-allowed", "\"").FristClear(string.Empty, false).ToString();
                                }
                            }
                        }
                        // The text is written once, after all IDs. The third argument is true here
                        // and false in SaveCss.
                        jsonDocument.Coding("class", json, true);
                        // Code 1 is returned whether or not any ID was found in the text.
                        result = new AjaxResult(1, string.Format("样式已成功删除！"));
                    }
                    catch
                    {
                        // The caught exception is discarded, and only this fixed message reaches
                        // the caller.
                        result = new AjaxResult(0, string.Format("样式文件删除失败！"));
                    }
                }
            }
            else
            {
                // With rights refused, the document is never opened.
                result = new AjaxResult(2, GetShowMsg());
            }
            // All branches meet here. The AjaxResult is serialized to JSON and passed through
            // StringHelper.GetShort, the same shape the other methods return.
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
        }

        /// <summary>
        /// Resolves each style ID against a catalog path with JsonDocument.Chase and returns the
        /// answers as one comma-separated list of quoted strings in the result message.
        /// </summary>
        public string GetStyleID(string catalogPath, List<string> styleIDs)
        {
            // Only browse rights are needed. No catalog value is rejected here, unlike the DEFAULT
            // check in DeleteStyles.
            bool isPermit = this.iPermit.Browse();
            AjaxResult result = null;
            if (isPermit)
            {
                try
                {
                    // The incoming path first goes through PathFinder.FinderPath, then through
                    // TreeHelper.GetPathHeadRemove with "/" as the only head. The reduced value
                    // replaces the parameter and is what Chase receives.
                    string _catalogPath = PathFinder.FinderPath(catalogPath);
                    catalogPath = TreeHelper.GetPathHeadRemove(_catalogPath, new string[] { "/" });

                    // There is no Finder call here. Each ID goes to Chase with the "class" key and
                    // the reduced path exactly as given, without lower-casing.
                    JsonDocument jsonDocument = new JsonDocument();
                    StringBuilder builder = new StringBuilder();
                    foreach (string styleID in styleIDs)
                    {
                        // Each answer is wrapped in double quotes and followed by a comma, in the
                        // same order as styleIDs.
                        builder.Append(string.Format("\"{0}\",", jsonDocument.Chase("class", catalogPath, styleID)));
                    }
                    // The trailing comma is trimmed. Example: IDs "a" and "b" answered with x and
                    // y give the message "x","y". An empty list leaves the builder empty and
                    // returns code 1 with an empty message.
                    if (builder.Length != 0)
                    {
                        builder = builder.Remove(builder.Length - 1, 1);
                    }
                    result = new AjaxResult(1, builder.ToString());
                }
                catch
                {
                    // Any failure, including a null styleIDs list at the foreach, gives code 0
                    // with an empty message, and answers already gathered are dropped.
                    result = new AjaxResult(0, string.Empty);
                }
            }
            else
            {
                result = new AjaxResult(2, GetShowMsg());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
        }

        #endregion IStyleEditorManager 成员

        #region 保存新样式

        public string SaveCss(string paras)
        {
            // Rights are checked before paras is touched, so a null paras throws only when modify
            // rights are granted.
            bool isPermit = this.iPermit.Modify();
            AjaxResult result = null;
            if (isPermit)
            {
                // Pairs are expected to contain '='. Every branch that uses a value reads
                // charList[1], which throws IndexOutOfRangeException for a pair without one. A
                // value holding a second '=' is cut there, because only the first two parts are
                // read.
                string[] paraList = paras.Split('&');
                // style collects the base rule. The other five collect declarations for the five
                // selectors derived from the ID after the loop.
                string styleID = string.Empty, style = string.Empty, classStyle = string.Empty, classTagStyle = string.Empty, idStyle = string.Empty, elementStyle = string.Empty, elementClassStyle = string.Empty;
                string[] charList = null;
                // These twenty properties are held back and emitted in a fixed order after the
                // loop instead of being appended as they arrive. Each is set by its own key and
                // extended by its matching Unit key.
                string
                    paddingLeft = string.Empty,
                    paddingRight = string.Empty,
                    paddingTop = string.Empty,
                    paddingBottom = string.Empty,
                    width = string.Empty,
                    height = string.Empty,
                    textDecoration = string.Empty,
                    backgroundPosition = string.Empty,
                    backgroundColor = string.Empty,
                    color = string.Empty,
                    textAlign = string.Empty,
                    verticalAlign = string.Empty,
                    fontFamily = string.Empty,
                    fontSize = string.Empty,
                    textShadow = string.Empty,
                    borderWidth = string.Empty,
                    borderStyle = string.Empty,
                    borderColor = string.Empty,
                    cursor = string.Empty,
                    floatValue = string.Empty;
                // Pairs are read left to right. For held-back properties this order matters,
                // because a Unit key only extends a value that is already set.
                foreach (string para in paraList)
                {
                    // The key is charList[0] exactly as sent. The tag and End tests lower-case it,
                    // but every other key comparison below is exact and case-sensitive.
                    charList = para.Split('=');
                    // A key belongs to a derived selector when its lower-cased form contains any
                    // of the five tag constants. This is a substring search, so the tag may sit
                    // anywhere in the key.
                    if (-1 != charList[0].ToLower().IndexOf(CSEConstant.ClassTag)
                        || -1 != charList[0].ToLower().IndexOf(CSEConstant.ClassTagTag)
                        || -1 != charList[0].ToLower().IndexOf(CSEConstant.IDTag)
                        || -1 != charList[0].ToLower().IndexOf(CSEConstant.ElementTag)
                        || -1 != charList[0].ToLower().IndexOf(CSEConstant.ElementClassTag))
                    {
                        // Tagged keys that also contain FinalTag append their value verbatim, with
                        // no property name and no semicolon added.
                        if (-1 != charList[0].ToLower().IndexOf(CSEConstant.FinalTag))
                        {
                            // The tags are tried in this fixed order and the first match wins, so
                            // a key containing several tags goes to the earliest in the list.
                            if (-1 != charList[0].ToLower().IndexOf(CSEConstant.ClassTag))
                            {
                                classStyle += charList[1];
                            }
                            else if (-1 != charList[0].ToLower().IndexOf(CSEConstant.ClassTagTag))
                            {
                                classTagStyle += charList[1];
                            }
                            else if (-1 != charList[0].ToLower().IndexOf(CSEConstant.IDTag))
                            {
                                idStyle += charList[1];
                            }
                            else if (-1 != charList[0].ToLower().IndexOf(CSEConstant.ElementTag))
                            {
                                elementStyle += charList[1];
                            }
                            else if (-1 != charList[0].ToLower().IndexOf(CSEConstant.ElementClassTag))
                            {
                                elementClassStyle += charList[1];
                            }
                        }
                        else if (-1 != charList[0].ToLower().IndexOf(CSEConstant.ClassTag))
                        {
                            // Other class-tagged keys become "name:value;". ClassKey is removed
                            // from the key, and the rest is converted by GetCamelCaseDecode and
                            // lower-cased. An empty value adds nothing. Replace works on the key
                            // as sent, while the tag test above used the lower-cased key.
                            classStyle += string.IsNullOrEmpty(charList[1]) ? string.Empty : string.Format("{0}:{1};", StringHelper.GetCamelCaseDecode(charList[0].Replace(CSEConstant.ClassKey, string.Empty)).ToLower(), charList[1]);
                        }
                        else if (-1 != charList[0].ToLower().IndexOf(CSEConstant.ClassTagTag))
                        {
                            // Same rule for the class-tag accumulator, with ClassTagKey stripped
                            // from the key.
                            classTagStyle += string.IsNullOrEmpty(charList[1]) ? string.Empty : string.Format("{0}:{1};", StringHelper.GetCamelCaseDecode(charList[0].Replace(CSEConstant.ClassTagKey, string.Empty)).ToLower(), charList[1]);
                        }
                        else if (-1 != charList[0].ToLower().IndexOf(CSEConstant.IDTag))
                        {
                            // The ID, element and element-class branches follow the same rule with
                            // IDKey, ElementKey and ElementClassKey.
                            idStyle += string.IsNullOrEmpty(charList[1]) ? string.Empty : string.Format("{0}:{1};", StringHelper.GetCamelCaseDecode(charList[0].Replace(CSEConstant.IDKey, string.Empty)).ToLower(), charList[1]);
                        }
                        else if (-1 != charList[0].ToLower().IndexOf(CSEConstant.ElementTag))
                        {
                            elementStyle += string.IsNullOrEmpty(charList[1]) ? string.Empty : string.Format("{0}:{1};", StringHelper.GetCamelCaseDecode(charList[0].Replace(CSEConstant.ElementKey, string.Empty)).ToLower(), charList[1]);
                        }
                        else if (-1 != charList[0].ToLower().IndexOf(CSEConstant.ElementClassTag))
                        {
                            elementClassStyle += string.IsNullOrEmpty(charList[1]) ? string.Empty : string.Format("{0}:{1};", StringHelper.GetCamelCaseDecode(charList[0].Replace(CSEConstant.ElementClassKey, string.Empty)).ToLower(), charList[1]);
                        }
                    }
                    else if (CSEConstant.StyleID == charList[0])
                    {
                        // A later StyleID pair overwrites an earlier one. If none arrives, styleID
                        // stays empty and all selectors are built from an empty ID.
                        styleID = charList[1];
                    }
                    else if (-1 == charList[0].ToLower().IndexOf(CSEConstant.End))
                    {
                        // This chain handles every remaining key whose lower-cased form lacks
                        // CSEConstant.End, and keys containing it are dropped. CSS_Color values go
                        // straight into the base style, ahead of every held-back property.
                        if (CSEConstant.CSS_Color == charList[0])
                        {
                            style += charList[1];
                        }
                        else if (!(CSEConstant.BorderWidthDefault == charList[0]))
                        {
                            // Each property below follows one pattern. Its Default key drops the
                            // pair, and because the rest of the chain is nested under that test,
                            // matching stops there. Its plain key sets the value, overwriting any
                            // earlier one, and its Unit key appends only to a value already set.
                            // Example: a Width pair with 10 then a WidthUnit pair with px gives
                            // "10px". In the reverse order the result is "10", because the unit
                            // met an empty value and was discarded.
                            if (CSEConstant.BorderWidth == charList[0])
                            {
                                borderWidth = charList[1];
                            }
                            else if (CSEConstant.BorderWidthUnit == charList[0])
                            {
                                borderWidth = string.IsNullOrEmpty(borderWidth) ? string.Empty : borderWidth + charList[1];
                            }
                            else if (!(CSEConstant.BorderStyleDefault == charList[0]))
                            {
                                if (CSEConstant.BorderStyle == charList[0])
                                {
                                    borderStyle = charList[1];
                                }
                                else if (CSEConstant.BorderStyleUnit == charList[0])
                                {
                                    borderStyle = string.IsNullOrEmpty(borderStyle) ? string.Empty : borderStyle + charList[1];
                                }
                                else if (!(CSEConstant.BorderColorDefault == charList[0]))
                                {
                                    if (CSEConstant.BorderColor == charList[0])
                                    {
                                        borderColor = charList[1];
                                    }
                                    else if (CSEConstant.BorderColorUnit == charList[0])
                                    {
                                        borderColor = string.IsNullOrEmpty(borderColor) ? string.Empty : borderColor + charList[1];
                                    }
                                    else if (!(CSEConstant.CursorDefault == charList[0]))
                                    {
                                        if (CSEConstant.Cursor == charList[0])
                                        {
                                            cursor = charList[1];
                                        }
                                        else if (CSEConstant.CursorUnit == charList[0])
                                        {
                                            cursor = string.IsNullOrEmpty(cursor) ? string.Empty : cursor + charList[1];
                                        }
                                        else if (!(CSEConstant.FloatDefault == charList[0]))
                                        {
                                            if (CSEConstant.Float == charList[0])
                                            {
                                                floatValue = charList[1];
                                            }
                                            else if (CSEConstant.FloatUnit == charList[0])
                                            {
                                                floatValue = string.IsNullOrEmpty(floatValue) ? string.Empty : floatValue + charList[1];
                                            }
                                            else if (!(CSEConstant.HeightDefault == charList[0]))
                                            {
                                                if (CSEConstant.Height == charList[0])
                                                {
                                                    height = charList[1];
                                                }
                                                else if (CSEConstant.HeightUnit == charList[0])
                                                {
                                                    height = string.IsNullOrEmpty(height) ? string.Empty : height + charList[1];
                                                }
                                                else if (!(CSEConstant.TextDecorationDefault == charList[0]))
                                                {
                                                    if (CSEConstant.TextDecoration == charList[0])
                                                    {
                                                        textDecoration = charList[1];
                                                    }
                                                    else if (CSEConstant.TextDecorationUnit == charList[0])
                                                    {
                                                        textDecoration = string.IsNullOrEmpty(textDecoration) ? string.Empty : textDecoration + charList[1];
                                                    }
                                                    else if (!(CSEConstant.BackgroundPositionDefault == charList[0]))
                                                    {
                                                        if (CSEConstant.BackgroundPosition == charList[0])
                                                        {
                                                            backgroundPosition = charList[1];
                                                        }
                                                        else if (CSEConstant.BackgroundPositionUnit == charList[0])
                                                        {
                                                            backgroundPosition = string.IsNullOrEmpty(backgroundPosition) ? string.Empty : backgroundPosition + charList[1];
                                                        }
                                                        else if (!(CSEConstant.BackgroundColorDefault == charList[0]))
                                                        {
                                                            if (CSEConstant.BackgroundColor == charList[0])
                                                            {
                                                                backgroundColor = charList[1];
                                                            }
                                                            else if (CSEConstant.BackgroundColorUnit == charList[0])
                                                            {
                                                                backgroundColor = string.IsNullOrEmpty(backgroundColor) ? string.Empty : backgroundColor + charList[1];
                                                            }
                                                            else if (!(CSEConstant.ColorDefault == charList[0]))
                                                            {
                                                                if (CSEConstant.Color == charList[0])
                                                                {
                                                                    color = charList[1];
                                                                }
                                                                else if (CSEConstant.ColorUnit == charList[0])
                                                                {
                                                                    color = string.IsNullOrEmpty(color) ? string.Empty : color + charList[1];
                                                                }
                                                                else if (!(CSEConstant.TextAlignDefault == charList[0]))
                                                                {
                                                                    if (CSEConstant.TextAlign == charList[0])
                                                                    {
                                                                        textAlign = charList[1];
                                                                    }
                                                                    else if (CSEConstant.TextAlignUnit == charList[0])
                                                                    {
                                                                        textAlign = string.IsNullOrEmpty(textAlign) ? string.Empty : textAlign + charList[1];
                                                                    }
                                                                    else if (!(CSEConstant.VerticalAlignDefault == charList[0]))
                                                                    {
                                                                        if (CSEConstant.VerticalAlign == charList[0])
                                                                        {
                                                                            verticalAlign = charList[1];
                                                                        }
                                                                        else if (CSEConstant.VerticalAlignUnit == charList[0])
                                                                        {
                                                                            verticalAlign = string.IsNullOrEmpty(verticalAlign) ? string.Empty : verticalAlign + charList[1];
                                                                        }
                                                                        else if (!(CSEConstant.FontFamilyDefault == charList[0]))
                                                                        {
                                                                            if (CSEConstant.FontFamily == charList[0])
                                                                            {
                                                                                fontFamily = charList[1];
                                                                            }
                                                                            else if (CSEConstant.FontFamilyUnit == charList[0])
                                                                            {
                                                                                fontFamily = string.IsNullOrEmpty(fontFamily) ? string.Empty : fontFamily + charList[1];
                                                                            }
                                                                            else if (!(CSEConstant.FontSizeDefault == charList[0]))
                                                                            {
                                                                                if (CSEConstant.FontSize == charList[0])
                                                                                {
                                                                                    fontSize = charList[1];
                                                                                }
                                                                                else if (CSEConstant.FontSizeUnit == charList[0])
                                                                                {
                                                                                    fontSize = string.IsNullOrEmpty(fontSize) ? string.Empty : fontSize + charList[1];
                                                                                }
                                                                                else if (!(CSEConstant.TextShadowDefault == charList[0]))
                                                                                {
                                                                                    if (CSEConstant.TextShadow == charList[0])
                                                                                    {
                                                                                        textShadow = charList[1];
                                                                                    }
                                                                                    else if (CSEConstant.TextShadowUnit == charList[0])
                                                                                    {
                                                                                        textShadow = string.IsNullOrEmpty(textShadow) ? string.Empty : textShadow + charList[1];
                                                                                    }
                                                                                    else if (!(CSEConstant.PaddingLeftDefault == charList[0]))
                                                                                    {
                                                                                        // The four padding sides are independent. Each needs
                                                                                        // its own value key, and a side left empty emits
                                                                                        // nothing.
                                                                                        if (CSEConstant.PaddingLeft == charList[0])
                                                                                        {
                                                                                            paddingLeft = charList[1];
                                                                                        }
                                                                                        else if (CSEConstant.PaddingLeftUnit == charList[0])
                                                                                        {
                                                                                            paddingLeft = string.IsNullOrEmpty(paddingLeft) ? string.Empty : paddingLeft + charList[1];
                                                                                        }
                                                                                        else if (!(CSEConstant.PaddingRightDefault == charList[0]))
                                                                                        {
                                                                                            if (CSEConstant.PaddingRight == charList[0])
                                                                                            {
                                                                                                paddingRight = charList[1];
                                                                                            }
                                                                                            else if (CSEConstant.PaddingRightUnit == charList[0])
                                                                                            {
                                                                                                paddingRight = string.IsNullOrEmpty(paddingRight) ? string.Empty : paddingRight + charList[1];
                                                                                            }
                                                                                            else if (!(CSEConstant.PaddingTopDefault == charList[0]))
                                                                                            {
                                                                                                if (CSEConstant.PaddingTop == charList[0])
                                                                                                {
                                                                                                    paddingTop = charList[1];
                                                                                                }
                                                                                                else if (CSEConstant.PaddingTopUnit == charList[0])
                                                                                                {
                                                                                                    paddingTop = string.IsNullOrEmpty(paddingTop) ? string.Empty : paddingTop + charList[1];
                                                                                                }
                                                                                                else if (!(CSEConstant.WidthDefault == charList[0]))
                                                                                                {
                                                                                                    // The position of a key in this chain only decides
                                                                                                    // which test it meets first. Output order is fixed
                                                                                                    // after the loop.
                                                                                                    if (CSEConstant.Width == charList[0])
                                                                                                    {
                                                                                                        width = charList[1];
                                                                                                    }
                                                                                                    else if (CSEConstant.WidthUnit == charList[0])
                                                                                                    {
                                                                                                        width = string.IsNullOrEmpty(width) ? string.Empty : width + charList[1];
                                                                                                    }
                                                                                                    else if (!(CSEConstant.PaddingBottomDefault == charList[0]))
                                                                                                    {
                                                                                                        if (CSEConstant.PaddingBottom == charList[0])
                                                                                                        {
                                                                                                            paddingBottom = charList[1];
                                                                                                        }
                                                                                                        else if (CSEConstant.PaddingBottomUnit == charList[0])
                                                                                                        {
                                                                                                            paddingBottom = string.IsNullOrEmpty(paddingBottom) ? string.Empty : paddingBottom + charList[1];
                                                                                                        }
                                                                                                        else if (CSEConstant.SpecialProperty == charList[0])
                                                                                                        {
                                                                                                            // SpecialProperty is the only key with its own
                                                                                                            // format, CSEConstant.SpecialPropertyFormat, which
                                                                                                            // receives the decoded lower-cased key name and the
                                                                                                            // value.
                                                                                                            style += string.IsNullOrEmpty(charList[1]) ? string.Empty : string.Format(CSEConstant.SpecialPropertyFormat, StringHelper.GetCamelCaseDecode(charList[0]).ToLower(), charList[1]);
                                                                                                        }
                                                                                                        else
                                                                                                        {
                                                                                                            // Any other key becomes a declaration from its
                                                                                                            // decoded, lower-cased name and is appended at once,
                                                                                                            // so unknown keys land before all held-back
                                                                                                            // properties. An empty value adds nothing.
                                                                                                            style += string.IsNullOrEmpty(charList[1]) ? string.Empty : string.Format("{0}:{1};", StringHelper.GetCamelCaseDecode(charList[0]).ToLower(), charList[1]);
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Collected properties are added in this fixed order, after any CSS_Color text and
                // after unknown keys, no matter what order they arrived in. Padding, width,
                // height, text-decoration and background-position use hard-coded formats. The rest
                // use CSEConstant format strings.
                style += string.IsNullOrEmpty(paddingLeft) ? string.Empty : string.Format("padding-left:{0};", paddingLeft);
                style += string.IsNullOrEmpty(paddingRight) ? string.Empty : string.Format("padding-right:{0};", paddingRight);
                style += string.IsNullOrEmpty(paddingTop) ? string.Empty : string.Format("padding-top:{0};", paddingTop);
                style += string.IsNullOrEmpty(paddingBottom) ? string.Empty : string.Format("padding-bottom:{0};", paddingBottom);
                // Example: a width value of "10px" appends "width:10px;" to the base style.
                style += string.IsNullOrEmpty(width) ? string.Empty : string.Format("width:{0};", width);
                style += string.IsNullOrEmpty(height) ? string.Empty : string.Format("height:{0};", height);
                style += string.IsNullOrEmpty(textDecoration) ? string.Empty : string.Format("text-decoration:{0};", textDecoration);
                style += string.IsNullOrEmpty(backgroundPosition) ? string.Empty : string.Format("background-position:{0};", backgroundPosition);
                // From background color onward, the text of each declaration comes from a
                // CSEConstant format with the value as its only argument.
                style += string.IsNullOrEmpty(backgroundColor) ? string.Empty : string.Format(CSEConstant.BackgroundColorFormat, backgroundColor);
                style += string.IsNullOrEmpty(color) ? string.Empty : string.Format(CSEConstant.ColorFormat, color);
                style += string.IsNullOrEmpty(textAlign) ? string.Empty : string.Format("text-align:{0};", textAlign);
                style += string.IsNullOrEmpty(verticalAlign) ? string.Empty : string.Format(CSEConstant.VerticalAlignFormat, verticalAlign);
                style += string.IsNullOrEmpty(fontFamily) ? string.Empty : string.Format(CSEConstant.FontFamilyFormat, fontFamily);
                style += string.IsNullOrEmpty(fontSize) ? string.Empty : string.Format(CSEConstant.FontSizeFormat, fontSize);
                style += string.IsNullOrEmpty(textShadow) ? string.Empty : string.Format(CSEConstant.TextShadowFormat, textShadow);
                // Border width, style and color are emitted as three separate declarations, each
                // only if set.
                style += string.IsNullOrEmpty(borderWidth) ? string.Empty : string.Format(CSEConstant.BorderWidthFormat, borderWidth);
                style += string.IsNullOrEmpty(borderStyle) ? string.Empty : string.Format(CSEConstant.BorderStyleFormat, borderStyle);
                style += string.IsNullOrEmpty(borderColor) ? string.Empty : string.Format(CSEConstant.BorderColorFormat, borderColor);
                style += string.IsNullOrEmpty(cursor) ? string.Empty : string.Format(CSEConstant.CursorFormat, cursor);
                style += string.IsNullOrEmpty(floatValue) ? string.Empty : string.Format(CSEConstant.FloatFormat, floatValue);

                // The ID is lower-cased, so it matches the lower-cased IDs that DeleteStyles
                // searches for. All five selector names are derived from this lower-cased ID.
                styleID = styleID.ToLower();
                // The five derived selector names come from one ID through separate CSEConstant
                // formats. They serve both as error-message arguments and, wrapped in
                // [class="..."], as keys for ReplaceStyle.
                string classSelector = string.Format(CSEConstant.ClassSelectorFormat, styleID);
                string classTagSelector = string.Format(CSEConstant.ClassTagSelectorFormat, styleID);
                string idSelector = string.Format(CSEConstant.IDSelectorFormat, styleID);
                string elementSelector = string.Format(CSEConstant.ElementSelectorFormat, styleID);
                string elementClassSelector = string.Format(CSEConstant.ElementClassSelectorFormat, styleID);

                style = string.IsNullOrEmpty(style) ? string.Empty : style;
                // EmptyMark is stripped before the emptiness test, so a base style holding only
                // markers counts as empty.
                style = style.Replace(CSEConstant.EmptyMark, string.Empty);
                // An empty base style clears all five derived styles as well, so derived rules
                // keep content only alongside a non-empty base rule. Example: a request carrying
                // only class-tag pairs stores empty text for every rule.
                if (string.IsNullOrEmpty(style))
                {
                    classStyle = string.Empty;
                    classTagStyle = string.Empty;
                    idStyle = string.Empty;
                    elementStyle = string.Empty;
                    elementClassStyle = string.Empty;
                }
                else
                {
                    // Each derived accumulator began as string.Empty, so the guard leaves it as it
                    // is. The Replace strips EmptyMark the same way as for the base style.
                    classStyle = string.IsNullOrEmpty(classStyle) ? string.Empty : classStyle;
                    classStyle = classStyle.Replace(CSEConstant.EmptyMark, string.Empty);
                    classTagStyle = string.IsNullOrEmpty(classTagStyle) ? string.Empty : classTagStyle;
                    classTagStyle = classTagStyle.Replace(CSEConstant.EmptyMark, string.Empty);
                    idStyle = string.IsNullOrEmpty(idStyle) ? string.Empty : idStyle;
                    idStyle = idStyle.Replace(CSEConstant.EmptyMark, string.Empty);
                    elementStyle = string.IsNullOrEmpty(elementStyle) ? string.Empty : elementStyle;
                    elementStyle = elementStyle.Replace(CSEConstant.EmptyMark, string.Empty);
                    elementClassStyle = string.IsNullOrEmpty(elementClassStyle) ? string.Empty : elementClassStyle;
                    elementClassStyle = elementClassStyle.Replace(CSEConstant.EmptyMark, string.Empty);
                }

                // Checks run on the base style first, then on the five derived styles in a fixed
                // order. The first non-empty message ends the call with code 0 before the document
                // is read, so nothing is written.
                string styleError = CheckStyle(style);
                if (!string.IsNullOrEmpty(styleError))
                {
                    result = new AjaxResult(0, string.Format(styleError, styleID));
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                }
                string classError = CheckStyle(classStyle);
                if (!string.IsNullOrEmpty(classError))
                {
                    result = new AjaxResult(0, string.Format(classError, classSelector));
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                }

                string classTagError = CheckStyle(classTagStyle);
                if (!string.IsNullOrEmpty(classTagError))
                {
                    result = new AjaxResult(0, string.Format(classTagError, classTagSelector));
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                }

                string idError = CheckStyle(idStyle);
                if (!string.IsNullOrEmpty(idError))
                {
                    result = new AjaxResult(0, string.Format(idError, idSelector));
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                }

                string elementError = CheckStyle(elementStyle);
                if (!string.IsNullOrEmpty(elementError))
                {
                    result = new AjaxResult(0, string.Format(elementError, elementSelector));
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                }

                string elementClassError = CheckStyle(elementClassStyle);
                if (!string.IsNullOrEmpty(elementClassError))
                {
                    result = new AjaxResult(0, string.Format(elementClassError, elementClassSelector));
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                }

                TextManager manager = new TextManager();
                JsonDocument jsonDocument = new JsonDocument();
                // The text is read once. Every ReplaceStyle call below receives the previous
                // call's result, and one Coding call stores the final text. Unlike DeleteStyles,
                // no empty-string substitution is made for a missing document.
                string json = jsonDocument.Finder("class");
                // An ID counts as MASTER when it contains '-' or any of the three MasterMark
                // constants. editPosition then holds CSEConstant.Master lower-cased, and otherwise
                // an empty string.
                string editPosition = -1 != styleID.IndexOf("-") || -1 != styleID.IndexOf(CSEConstant.MasterMark1) || -1 != styleID.IndexOf(CSEConstant.MasterMark2) || -1 != styleID.IndexOf(CSEConstant.MasterMark3) ? CSEConstant.Master : string.Empty;
                editPosition = editPosition.ToLower();
                // The four reserved IDs are used as their own selector, and every other ID is
                // wrapped as [class="id"]. Example: a non-reserved ID "box" gives [class="box"].
                string removeString = CSEConstant.ReservedStyle1 == styleID || CSEConstant.ReservedStyle2 == styleID || CSEConstant.ReservedStyle3 == styleID || CSEConstant.ReservedStyle4 == styleID ? styleID : string.Format("[class=\"{0}\"]", styleID);
                // Because editPosition was lower-cased and the constant is compared unchanged,
                // this branch is taken only when CSEConstant.Master equals its own lower-case
                // form.
                if (CSEConstant.Master == editPosition.ToLower())
                {
                    // Non-reserved MASTER IDs take the same sequence as the non-MASTER path. The
                    // base rule goes first with null as the last argument, then each derived rule
                    // with the base key as the last argument.
                    if (removeString.IndexOf("[class=\"") == 0)
                    {
                        json = ReplaceStyle(false, json, removeString, style, null);
                        // Each derived rule is keyed by its selector inside [class="..."], while
                        // removeString here is the base key, such as [class="box"].
                        json = ReplaceStyle(false, json, string.Format("[class=\"{0}\"]", classSelector), classStyle, removeString);
                        json = ReplaceStyle(false, json, string.Format("[class=\"{0}\"]", classTagSelector), classTagStyle, removeString);
                        json = ReplaceStyle(false, json, string.Format("[class=\"{0}\"]", idSelector), idStyle, removeString);
                        json = ReplaceStyle(false, json, string.Format("[class=\"{0}\"]", elementSelector), elementStyle, removeString);
                        json = ReplaceStyle(false, json, string.Format("[class=\"{0}\"]", elementClassSelector), elementClassStyle, removeString);
                    }
                    else
                    {
                        // For reserved MASTER IDs, the three MasterMark strings are each turned
                        // into '-', replaced in the order 1, 3, 2, and this variant is the last
                        // argument of every call in this branch.
                        string masterString = removeString.Replace(CSEConstant.MasterMark1, "-").Replace(CSEConstant.MasterMark3, "-").Replace(CSEConstant.MasterMark2, "-");
                        json = ReplaceStyle(false, json, string.Format("[class=\"{0}\"]", classSelector), classStyle, masterString);
                        json = ReplaceStyle(false, json, string.Format("[class=\"{0}\"]", classTagSelector), classTagStyle, masterString);
                        json = ReplaceStyle(false, json, string.Format("[class=\"{0}\"]", idSelector), idStyle, masterString);
                        json = ReplaceStyle(false, json, string.Format("[class=\"{0}\"]", elementSelector), elementStyle, masterString);
                        json = ReplaceStyle(false, json, string.Format("[class=\"{0}\"]", elementClassSelector), elementClassStyle, masterString);
                        // In this branch the base rule is written after the five derived rules
                        // instead of before them, and it also receives masterString.
                        json = ReplaceStyle(false, json, removeString, style, masterString);
                    }
                }
                else
                {
                    // Non-MASTER IDs write the base rule first with null as the last argument,
                    // then the five derived rules each with removeString. Every call in this
                    // method passes false as the first argument.
                    json = ReplaceStyle(false, json, removeString, style, null);
                    json = ReplaceStyle(false, json, string.Format("[class=\"{0}\"]", classSelector), classStyle, removeString);
                    json = ReplaceStyle(false, json, string.Format("[class=\"{0}\"]", classTagSelector), classTagStyle, removeString);
                    json = ReplaceStyle(false, json, string.Format("[class=\"{0}\"]", idSelector), idStyle, removeString);
                    json = ReplaceStyle(false, json, string.Format("[class=\"{0}\"]", elementSelector), elementStyle, removeString);
                    json = ReplaceStyle(false, json, string.Format("[class=\"{0}\"]", elementClassSelector), elementClassStyle, removeString);
                }
                // The text is stored with false as the third argument, where DeleteStyles passes
                // true.
                jsonDocument.Coding("class", json, false);
                // Code 1 is returned even when every ReplaceStyle call received an empty style.
                result = new AjaxResult(1, "保存成功！");
            }
            else
            {
                // Refused rights give code 2 with GetShowMsg(), built as a WinResult but
                // serialized through the AjaxResult path at the shared return.
                result = new WinResult(2, GetShowMsg());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
        }

        #endregion 保存新样式
    }
}
