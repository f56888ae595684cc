/*
 * Builds the property-editing panel for one CSS style as a bracketed list of panel field texts,
 * wraps it in an AjaxResult and returns that result as shortened JSON. A Modify permission check
 * gates all the work, and a denied caller gets a code-2 result without any CSS being read. For a
 * permitted caller the code loads one CSS text and adds opening fields whose shape depends on
 * whether cssType is empty. When a style name is given, it then locates that style's rule and five
 * related widget rules inside the same text. The property fields come from a long chain of
 * GetCssValue and GetCssSelect calls that pass the rule text forward through remainingRule, with
 * three grouped selects whose option order is set by leftFirst, and the hidden full-rule field is
 * built last but placed early by swapping it in for a marker string.
 */
using Any;
using Any.Com;
using Any.Engine;
using Any.Helper;
using Any.IO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Com_StyleEditor
{
    public partial class StyleEditorManager : IWebStageToolbar, IWebStageTopbar, ILang, IPlugin, IRights
    {
        /// <summary>
        /// cssType chooses between two opening layouts: the empty or null case, and the named-type
        /// case that adds the default-style field and the menu. styleName, once normalized, decides
        /// whether any property fields are produced. cssNameDefault only adds the default-style
        /// field, and only when cssType is non-empty.
        /// </summary>
        public string GetPpCssModify(string cssType, string styleName, string cssNameDefault)
        {
            // The permission result is read once and decides the whole response. Nothing below it
            // runs for a denied caller, including every cssManager read.
            bool isPermit = iPermit.Modify();
            AjaxResult result = null;
            if (isPermit)
            {
                // jarr collects every field in output order, opened with '[' and closed with ']'
                // after the trailing fields. The order of the Append calls below is the order in
                // which the fields appear in the response.
                StringBuilder jarr = new StringBuilder();
                // fullRuleField is kept apart from jarr because its content, remainingRule, is
                // only final after every field call, yet it must appear near the top of the list.
                // It stays empty when styleName is empty.
                StringBuilder fullRuleField = new StringBuilder();
                TextManager tm = new TextManager();
                CssManager cssManager = new CssManager();

                // A null styleName becomes empty so the ToLower call below cannot throw. From here
                // on a null name and an empty name take the same path.
                styleName = string.IsNullOrEmpty(styleName) ? string.Empty : styleName;
                // Every flag, lookup pattern and field built below uses this lowercased name, so a
                // mixed-case name produces the same fields as its lowercase form.
                styleName = styleName.ToLower();
                // All rule and widget lookups below search this one text. The default-style lookup
                // reads a different source, and the menu uses a separate GetCss overload.
                string values = cssManager.GetCss(f.ba(-1032544099));
                // isBool only changes from true to false when the style lookup reports not-found.
                // When styleName is empty it stays true, but nothing reads it.
                bool isBool = true;
                // isCss is true for both null and empty cssType, and it selects the first opening
                // layout below.
                bool isCss = string.IsNullOrEmpty(cssType);

                // These hold the located rule and its working copy. Only the non-empty styleName
                // branch assigns them, so otherwise they keep these starting values.
                string ruleReg = string.Empty;
                string[] ruleRegR = null;
                string[] fieldParts = null;
                string ruleBody = string.Empty;
                string remainingRule = string.Empty;
                string ccssChanged = string.Empty;
                TempClear widgetCcss = null;

                // Each of the five widget groups uses the same layout: a name, a flag built from
                // styleName, the matched CSS text, the text later handed by ref to
                // GetWidgetSection, and the parsed TempClear.
                string widgetDxName = string.Empty;
                // The flag comes from string.Format with styleName as its only argument, so each
                // flag varies per style. The same flag is later used both to search values and to
                // strip the prefixed selector from the match.
                string widgetDxFlag = string.Format(f.ba(-1032543163), styleName);
                string widgetDxCss = string.Empty;
                string widgetDxCssNew = string.Empty;
                TempClear widgetDx = null;

                string widgetExName = string.Empty;
                string widgetExFlag = string.Format(f.ba(-1032543151), styleName);
                string widgetExCss = string.Empty;
                string widgetExCssNew = string.Empty;
                TempClear widgetEx = null;

                string widgetFxName = string.Empty;
                string widgetFxFlag = string.Format(f.ba(-1032543136), styleName);
                string widgetFxCss = string.Empty;
                string widgetFxCssNew = string.Empty;
                TempClear widgetFx = null;

                string widgetXxName = string.Empty;
                string widgetXxFlag = string.Format(f.ba(-1032543116), styleName);
                string widgetXxCss = string.Empty;
                string widgetXxCssNew = string.Empty;
                TempClear widgetXx = null;

                string widgetCleanName = string.Empty;
                string widgetCleanFlag = string.Format(f.ba(-1032543206), styleName);
                string widgetCleanCss = string.Empty;
                string widgetCleanCssNew = string.Empty;
                TempClear widgetClean = null;

                // 菜单
                jarr.Append('[');
                // 新样式：
                if (isCss)
                {
                    // Inside this branch isCss is always true. Both fields here share the same
                    // first three string arguments that recur across the plain text fields of this
                    // method.
                    jarr.Append(GetPanelField(true, f.ba(-1032538189), f.ba(-1032538301), f.ba(-1032538280), 50, f.ba(-1032538262), string.Empty, string.Empty, true, string.Empty));
                    // Because isCss is true here, the ternary always picks the string from
                    // f.ba(-1032539080), and cssType is not used. Before formatting, styleName
                    // passes through three Replace calls, each mapping a different string to the
                    // same replacement.
                    jarr.Append(GetPanelField(false, f.ba(-1032538189), f.ba(-1032538301), f.ba(-1032538280), 50, string.Format(f.ba(-1032538881), (isCss ? f.ba(-1032539080) : cssType), styleName.Replace(f.ba(-1032536331), f.ba(-1032543673)).Replace(f.ba(-1032536432), f.ba(-1032543673)).Replace(f.ba(-1032536442), f.ba(-1032543673))) + f.ba(-1032538680), string.Empty, string.Empty, true, string.Empty));

                    // styleName goes in unchanged as the value, and this field passes false as its
                    // ninth argument, where the surrounding opening fields pass true.
                    jarr.Append(GetPanelField(false, f.ba(-1032538859), f.ba(-1032538824), f.ba(-1032549687), 50, styleName, string.Empty, string.Empty, false, string.Empty));
                }
                else
                {
                    // 样式名称
                    if (!string.IsNullOrEmpty(styleName))
                    {
                        // Only a non-empty styleName gets this pair of fields. With an empty
                        // styleName, a single field with a different value is added instead.
                        jarr.Append(GetPanelField(true, f.ba(-1032538189), f.ba(-1032538301), f.ba(-1032538280), 50, f.ba(-1032538262), string.Empty, string.Empty, true, string.Empty));
                        // isCss is false in this branch, so the ternary always picks cssType.
                        jarr.Append(GetPanelField(false, f.ba(-1032538189), f.ba(-1032538301), f.ba(-1032538280), 50, string.Format(f.ba(-1032538881), (isCss ? f.ba(-1032539080) : cssType), styleName) + f.ba(-1032549691), string.Empty, string.Empty, true, string.Empty));
                    }
                    else
                    {
                        jarr.Append(GetPanelField(true, f.ba(-1032538189), f.ba(-1032538301), f.ba(-1032538280), 50, f.ba(-1032549847), string.Empty, string.Empty, true, string.Empty));
                    }

                    // 默认样式
                    if (!string.IsNullOrEmpty(cssNameDefault))
                    {
                        // The default style is looked up in a separate CSS text, not in values.
                        string valuesDefault = cssManager.GetCss(f.ba(-1032543385));
                        // The lookup result is read as an array of at least four strings: index 1
                        // is compared to the not-found value, and indexes 2 and 3 are start and
                        // end offsets. The search text is the shared prefix string plus
                        // cssNameDefault, with the same closing string the other rule lookups use.
                        string[] valuesDefaultR = tm.Test(valuesDefault, f.ba(-1032543573) + cssNameDefault, f.ba(-1032543581)).FristClear().ToStringArr();
                        string valuesDefaultCss = string.Empty;
                        // Substring runs only when the lookup did not return the not-found
                        // constant at index 1. Otherwise valuesDefaultCss stays empty and the
                        // field still appears with an empty body.
                        if (f.ba(-1032543557) != valuesDefaultR[1])
                        {
                            // Worked example: with index 2 equal to "40" and index 3 equal to
                            // "95", this becomes Substring(40, 55), the 55 characters starting at
                            // offset 40. Convert.ToInt32 throws if either entry is not a number.
                            valuesDefaultCss = valuesDefault.Substring(Convert.ToInt32(valuesDefaultR[2]), Convert.ToInt32(valuesDefaultR[3]) - Convert.ToInt32(valuesDefaultR[2]));
                        }
                        // The text is lowercased and double quotes become single quotes, so the
                        // result holds no double quote characters. One more fixed Replace follows.
                        valuesDefaultCss = valuesDefaultCss.ToLower().Replace('"', '\'').Replace(f.ba(-1032549444), f.ba(-1032549452));
                        // cssNameDefault and the cleaned text fill the two slots of one format
                        // string that becomes the field value.
                        jarr.Append(GetPanelField(false, f.ba(-1032549566), f.ba(-1032549548), f.ba(-1032538280), 50, string.Format(f.ba(-1032549531), cssNameDefault, valuesDefaultCss), string.Empty, string.Empty, true, string.Empty));
                    }

                    // 样式菜单
                    List<string[]> valuesMenuR = cssManager.GetCss(f.ba(-1032544099), cssType, styleName);
                    // GetStyleMenu turns those rows and the style name into the value of the menu
                    // field appended next.
                    string valuesMenu = GetStyleMenu(valuesMenuR, styleName);
                    jarr.Append(GetPanelField(false, f.ba(-1032538859), f.ba(-1032538824), f.ba(-1032537041), 50, valuesMenu, string.Empty, string.Empty, true, string.Empty));
                }

                // Everything from the style lookup down to the hidden full-rule field needs a
                // non-empty styleName. An empty name yields only the opening fields, the menu and
                // the trailing field.
                if (!string.IsNullOrEmpty(styleName))
                {
                    // If the lowercased name equals any of four fixed strings, it is searched as
                    // is. Any other name gets the shared prefix string prepended before the
                    // search.
                    ruleReg = f.ba(-1032542435) == styleName.ToLower() || f.ba(-1032536360) == styleName.ToLower() || f.ba(-1032536341) == styleName.ToLower() || f.ba(-1032536325) == styleName.ToLower() ? styleName : f.ba(-1032543573) + styleName;
                    // This lookup uses the same closing string as the default-style lookup.
                    // FristClear and ToStringArr give the array that is read by index below.
                    ruleRegR = tm.Test(values, ruleReg, f.ba(-1032543581)).FristClear().ToStringArr();
                    // When index 1 of the lookup equals this constant, the style is treated as
                    // absent. isBool then stays false for every field below, and ruleBody stays empty.
                    if (f.ba(-1032543557) == ruleRegR[1])
                    {
                        isBool = false;
                    }
                    // When the style is found, the body is the slice between the offsets at
                    // indexes 2 and 3, as in the default-style lookup. remainingRule starts as
                    // this same body and then changes field by field.
                    ruleBody = isBool ? values.Substring(Convert.ToInt32(ruleRegR[2]), Convert.ToInt32(ruleRegR[3]) - Convert.ToInt32(ruleRegR[2])) : string.Empty;
                    remainingRule = ruleBody;
                    // ccssChanged formats styleName together with the lowercased body, with double
                    // quotes turned into single quotes. The widgetCcss parsed from it is the one
                    // TempClear that every GetCssValue and GetCssSelect call receives.
                    ccssChanged = string.Format(f.ba(-1032536567), styleName, ruleBody.ToLower().Replace('"', '\''));
                    widgetCcss = tm.Test(ccssChanged, string.Format(f.ba(-1032542741), f.ba(-1032541252)));

                    //widget
                    widgetDxCss = tm.Test(values, f.ba(-1032543573) + widgetDxFlag, f.ba(-1032543581)).FristClear().ToString().ToLower();
                    // The name is what is left after removing both opening forms of the selector
                    // and the trailing token. It also becomes the starting value of
                    // widgetDxCssNew, which GetWidgetSection later receives by ref.
                    widgetDxName = widgetDxCss.Replace(f.ba(-1032543573) + widgetDxFlag + f.ba(-1032543581), string.Empty).Replace(f.ba(-1032543573) + widgetDxFlag + f.ba(-1032537769), string.Empty).Replace(f.ba(-1032550222), string.Empty);
                    widgetDxCssNew = widgetDxName;
                    // The matched text is rewritten in four steps: the prefixed selector keeps
                    // only its flag, the closing string becomes another fixed string, each '}'
                    // becomes '"', and fixed strings are added at both ends. tm.Test parses the
                    // result below.
                    widgetDxCss = f.ba(-1032543171) + widgetDxCss.Replace(f.ba(-1032543573) + widgetDxFlag, widgetDxFlag).Replace(f.ba(-1032543581), f.ba(-1032542782)).Replace('}', '"') + f.ba(-1032542759);

                    // These steps match the Dx group exactly, using widgetExFlag. The remaining
                    // three groups differ only in their flag.
                    widgetExCss = tm.Test(values, f.ba(-1032543573) + widgetExFlag, f.ba(-1032543581)).FristClear().ToString().ToLower();
                    widgetExName = widgetExCss.Replace(f.ba(-1032543573) + widgetExFlag + f.ba(-1032543581), string.Empty).Replace(f.ba(-1032543573) + widgetExFlag + f.ba(-1032537769), string.Empty).Replace(f.ba(-1032550222), string.Empty);
                    widgetExCssNew = widgetExName;
                    widgetExCss = f.ba(-1032543171) + widgetExCss.Replace(f.ba(-1032543573) + widgetExFlag, widgetExFlag).Replace(f.ba(-1032543581), f.ba(-1032542782)).Replace('}', '"') + f.ba(-1032542759);

                    widgetFxCss = tm.Test(values, f.ba(-1032543573) + widgetFxFlag, f.ba(-1032543581)).FristClear().ToString().ToLower();
                    widgetFxName = widgetFxCss.Replace(f.ba(-1032543573) + widgetFxFlag + f.ba(-1032543581), string.Empty).Replace(f.ba(-1032543573) + widgetFxFlag + f.ba(-1032537769), string.Empty).Replace(f.ba(-1032550222), string.Empty);
                    widgetFxCssNew = widgetFxName;
                    widgetFxCss = f.ba(-1032543171) + widgetFxCss.Replace(f.ba(-1032543573) + widgetFxFlag, widgetFxFlag).Replace(f.ba(-1032543581), f.ba(-1032542782)).Replace('}', '"') + f.ba(-1032542759);

                    widgetXxCss = tm.Test(values, f.ba(-1032543573) + widgetXxFlag, f.ba(-1032543581)).FristClear().ToString().ToLower();
                    widgetXxName = widgetXxCss.Replace(f.ba(-1032543573) + widgetXxFlag + f.ba(-1032543581), string.Empty).Replace(f.ba(-1032543573) + widgetXxFlag + f.ba(-1032537769), string.Empty).Replace(f.ba(-1032550222), string.Empty);
                    widgetXxCssNew = widgetXxName;
                    widgetXxCss = f.ba(-1032543171) + widgetXxCss.Replace(f.ba(-1032543573) + widgetXxFlag, widgetXxFlag).Replace(f.ba(-1032543581), f.ba(-1032542782)).Replace('}', '"') + f.ba(-1032542759);

                    widgetCleanCss = tm.Test(values, f.ba(-1032543573) + widgetCleanFlag, f.ba(-1032543581)).FristClear().ToString().ToLower();
                    widgetCleanName = widgetCleanCss.Replace(f.ba(-1032543573) + widgetCleanFlag + f.ba(-1032543581), string.Empty).Replace(f.ba(-1032543573) + widgetCleanFlag + f.ba(-1032537769), string.Empty).Replace(f.ba(-1032550222), string.Empty);
                    widgetCleanCssNew = widgetCleanName;
                    widgetCleanCss = f.ba(-1032543171) + widgetCleanCss.Replace(f.ba(-1032543573) + widgetCleanFlag, widgetCleanFlag).Replace(f.ba(-1032543581), f.ba(-1032542782)).Replace('}', '"') + f.ba(-1032542759);

                    // All five widget texts are parsed with the same pattern argument as
                    // widgetCcss, so each TempClear is built the same way from its own rewritten
                    // text.
                    widgetDx = tm.Test(widgetDxCss, string.Format(f.ba(-1032542741), f.ba(-1032541252)));
                    widgetEx = tm.Test(widgetExCss, string.Format(f.ba(-1032542741), f.ba(-1032541252)));
                    widgetFx = tm.Test(widgetFxCss, string.Format(f.ba(-1032542741), f.ba(-1032541252)));
                    widgetXx = tm.Test(widgetXxCss, string.Format(f.ba(-1032542741), f.ba(-1032541252)));
                    widgetClean = tm.Test(widgetCleanCss, string.Format(f.ba(-1032542741), f.ba(-1032541252)));

                    //基础属性：边框锐化圆角、背景|边框颜色、背景图片、默认滤镜透明|不透明、1边框宽度、颜色式样、图片边框
                    jarr.Append(f.ba(-1032550326));
                    // Each result is read by index: [0] fills GetPanelField's fourth argument and
                    // [1] its sixth. The option-form calls pass two parallel arrays of equal
                    // length, which hold two entries here.
                    jarr.Append(GetPanelField(false, f.ba(-1032550313), f.ba(-1032550297), (fieldParts = GetCssValue(isBool, false, widgetCcss, styleName, f.ba(-1032550309), remainingRule, new string[] { f.ba(-1032540210), f.ba(-1032540613) }, new string[] { f.ba(-1032540219), f.ba(-1032540621) }))[0], 4, fieldParts[1], f.ba(-1032550297), string.Empty, true, string.Empty));
                    // Each GetCssValue or GetCssSelect call takes the current rule text in remainingRule and
                    // returns a new one in fieldParts[2]. That value must be stored back into remainingRule before
                    // the next call, so the calls form a chain and their order matters. Skipping
                    // one reassignment drops that field's change from the text the next field sees
                    // and from the final hidden field.
                    remainingRule = fieldParts[2];
                    // Uses the same two-entry option pair as the field before it; only the field
                    // strings and the looked-up property differ.
                    jarr.Append(GetPanelField(false, f.ba(-1032550385), f.ba(-1032550370), (fieldParts = GetCssValue(isBool, false, widgetCcss, styleName, f.ba(-1032550276), remainingRule, new string[] { f.ba(-1032540210), f.ba(-1032540613) }, new string[] { f.ba(-1032540219), f.ba(-1032540621) }))[0], 4, fieldParts[1], f.ba(-1032550370), string.Empty, true, string.Empty));
                    remainingRule = fieldParts[2];
                    // Same option pair again. This is the last of the three option-form fields
                    // that use the numeric argument 4 in this run.
                    jarr.Append(GetPanelField(false, f.ba(-1032550343), f.ba(-1032549940), (fieldParts = GetCssValue(isBool, false, widgetCcss, styleName, f.ba(-1032550357), remainingRule, new string[] { f.ba(-1032540210), f.ba(-1032540613) }, new string[] { f.ba(-1032540219), f.ba(-1032540621) }))[0], 4, fieldParts[1], f.ba(-1032549940), string.Empty, true, string.Empty));
                    remainingRule = fieldParts[2];
                    // The value-form call takes a fixed extra argument instead of option arrays.
                    // Its fieldParts[3] is passed as the last argument of GetPanelField.
                    jarr.Append(GetPanelField(false, f.ba(-1032549898), f.ba(-1032549988), (fieldParts = GetCssValue(isBool, true, widgetCcss, styleName, f.ba(-1032549927), f.ba(-1032549918), remainingRule))[0], 50, fieldParts[1], f.ba(-1032549971), string.Empty, true, fieldParts[3]));
                    remainingRule = fieldParts[2];
                    // The value for this field passes through StyleHelper.GetProHtmlDecode with a
                    // fixed first argument before it reaches GetPanelField. The other fields pass
                    // fieldParts[1] straight through.
                    jarr.Append(GetPanelField(false, f.ba(-1032550024), f.ba(-1032550138), (fieldParts = GetCssValue(isBool, true, widgetCcss, styleName, f.ba(-1032549956), f.ba(-1032550075), remainingRule))[0], 50, Any.Helper.StyleHelper.GetProHtmlDecode(f.ba(-1032550039), fieldParts[1]), f.ba(-1032550121), string.Empty, true, fieldParts[3]));
                    remainingRule = fieldParts[2];
                    // A select field whose first flag is isBool and whose second is true. Its two
                    // parallel arrays hold six entries each.
                    jarr.Append(GetPanelField(false, f.ba(-1032548775), f.ba(-1032548764), (fieldParts = GetCssSelect(isBool, true, widgetCcss, styleName, f.ba(-1032550106), remainingRule, new string[] { f.ba(-1032548660), f.ba(-1032548647), f.ba(-1032548651), f.ba(-1032548637), f.ba(-1032548610), f.ba(-1032548727) }, new string[] { f.ba(-1032548709), f.ba(-1032548720), f.ba(-1032548691), f.ba(-1032548678), f.ba(-1032548681), f.ba(-1032548788) }))[0], 50, fieldParts[1], f.ba(-1032548747), string.Empty, true, string.Empty));
                    remainingRule = fieldParts[2];
                    // Same select form, with five entries in each array.
                    jarr.Append(GetPanelField(false, f.ba(-1032548461), f.ba(-1032548424), (fieldParts = GetCssSelect(isBool, true, widgetCcss, styleName, f.ba(-1032548860), remainingRule, new string[] { f.ba(-1032548820), f.ba(-1032548804), f.ba(-1032548403), f.ba(-1032548386), f.ba(-1032548727) }, new string[] { f.ba(-1032548375), f.ba(-1032548380), f.ba(-1032548363), f.ba(-1032548474), f.ba(-1032548788) }))[0], 50, fieldParts[1], f.ba(-1032548535), string.Empty, true, string.Empty));
                    remainingRule = fieldParts[2];
                    // Both arrays hold the same 22 entries in the same order.
                    jarr.Append(GetPanelField(false, f.ba(-1032549354), f.ba(-1032549319), (fieldParts = GetCssSelect(isBool, true, widgetCcss, styleName, f.ba(-1032548516), remainingRule, new string[] { f.ba(-1032548510), f.ba(-1032548483), f.ba(-1032548594), f.ba(-1032548582), f.ba(-1032548568), f.ba(-1032548550), f.ba(-1032548553), f.ba(-1032549172), f.ba(-1032549141), f.ba(-1032549134), f.ba(-1032549233), f.ba(-1032548510), f.ba(-1032549244), f.ba(-1032549225), f.ba(-1032549215), f.ba(-1032549188), f.ba(-1032549297), f.ba(-1032549286), f.ba(-1032549291), f.ba(-1032549280), f.ba(-1032549252), f.ba(-1032549370) }, new string[] { f.ba(-1032548510), f.ba(-1032548483), f.ba(-1032548594), f.ba(-1032548582), f.ba(-1032548568), f.ba(-1032548550), f.ba(-1032548553), f.ba(-1032549172), f.ba(-1032549141), f.ba(-1032549134), f.ba(-1032549233), f.ba(-1032548510), f.ba(-1032549244), f.ba(-1032549225), f.ba(-1032549215), f.ba(-1032549188), f.ba(-1032549297), f.ba(-1032549286), f.ba(-1032549291), f.ba(-1032549280), f.ba(-1032549252), f.ba(-1032549370) }))[0], 50, fieldParts[1], f.ba(-1032549322), string.Empty, true, string.Empty));
                    remainingRule = fieldParts[2];
                    // An option-form field with a single option pair and the numeric argument 5.
                    jarr.Append(GetPanelField(false, f.ba(-1032548877), f.ba(-1032548992), (fieldParts = GetCssValue(isBool, false, widgetCcss, styleName, f.ba(-1032548923), remainingRule, new string[] { f.ba(-1032548907) }, new string[] { f.ba(-1032548884) }))[0], 5, fieldParts[1], f.ba(-1032548975), string.Empty, true, string.Empty));
                    remainingRule = fieldParts[2];
                    // A value-form field with the same fixed extra argument as the earlier
                    // value-form fields. Its fieldParts[3] goes into the last GetPanelField
                    // argument.
                    jarr.Append(GetPanelField(false, f.ba(-1032548932), f.ba(-1032549044), (fieldParts = GetCssValue(isBool, true, widgetCcss, styleName, f.ba(-1032548960), f.ba(-1032549918), remainingRule))[0], 50, fieldParts[1], f.ba(-1032549027), string.Empty, true, fieldParts[3]));
                    remainingRule = fieldParts[2];

                    //补充属性
                    StringBuilder iLeft1 = new StringBuilder();
                    StringBuilder iRight1 = new StringBuilder();
                    bool leftFirst = false;

                    // Left and right fields go into separate builders. They are placed into the
                    // group field only after leftFirst has been decided.
                    iLeft1.Append(GetPanelField(true, f.ba(-1032549005), f.ba(-1032549113), (fieldParts = GetCssValue(isBool, false, widgetCcss, styleName, f.ba(-1032549012), remainingRule, new string[] { f.ba(-1032540210), f.ba(-1032540613), f.ba(-1032540206) }, new string[] { f.ba(-1032540219), f.ba(-1032540621), f.ba(-1032540206) }))[0], 4, fieldParts[1], f.ba(-1032549092), string.Empty, true, string.Empty));
                    remainingRule = fieldParts[2];
                    // leftFirst accumulates with OR, so once any left field reports a non-empty
                    // fieldParts[3], it stays true through the remaining left fields.
                    leftFirst = leftFirst || !string.IsNullOrEmpty(fieldParts[3]);
                    iLeft1.Append(GetPanelField(false, f.ba(-1032551730), f.ba(-1032551728), (fieldParts = GetCssValue(isBool, false, widgetCcss, styleName, f.ba(-1032549063), remainingRule, new string[] { f.ba(-1032540210), f.ba(-1032540613), f.ba(-1032540206) }, new string[] { f.ba(-1032540219), f.ba(-1032540621), f.ba(-1032540206) }))[0], 4, fieldParts[1], f.ba(-1032551699), string.Empty, true, string.Empty));
                    remainingRule = fieldParts[2];
                    leftFirst = leftFirst || !string.IsNullOrEmpty(fieldParts[3]);
                    iLeft1.Append(GetPanelField(false, f.ba(-1032551778), f.ba(-1032551769), (fieldParts = GetCssValue(isBool, false, widgetCcss, styleName, f.ba(-1032551798), remainingRule, new string[] { f.ba(-1032540210), f.ba(-1032540613), f.ba(-1032540206) }, new string[] { f.ba(-1032540219), f.ba(-1032540621), f.ba(-1032540206) }))[0], 4, fieldParts[1], f.ba(-1032551748), string.Empty, true, string.Empty));
                    remainingRule = fieldParts[2];
                    leftFirst = leftFirst || !string.IsNullOrEmpty(fieldParts[3]);
                    iLeft1.Append(GetPanelField(false, f.ba(-1032551825), f.ba(-1032551822), (fieldParts = GetCssValue(isBool, false, widgetCcss, styleName, f.ba(-1032551847), remainingRule, new string[] { f.ba(-1032540210), f.ba(-1032540613), f.ba(-1032540206) }, new string[] { f.ba(-1032540219), f.ba(-1032540621), f.ba(-1032540206) }))[0], 4, fieldParts[1], f.ba(-1032551921), string.Empty, true, string.Empty));
                    remainingRule = fieldParts[2];
                    leftFirst = leftFirst || !string.IsNullOrEmpty(fieldParts[3]);
                    // The right field is built before leftFirst is finalized, because its
                    // fieldParts[3] takes part in that decision.
                    iRight1.Append(GetPanelField(true, f.ba(-1032551897), f.ba(-1032551882), (fieldParts = GetCssValue(isBool, false, widgetCcss, styleName, f.ba(-1032551916), remainingRule, new string[] { f.ba(-1032540210), f.ba(-1032540613), f.ba(-1032540206) }, new string[] { f.ba(-1032540219), f.ba(-1032540621), f.ba(-1032540206) }))[0], 4, fieldParts[1], f.ba(-1032551487), string.Empty, true, string.Empty));
                    remainingRule = fieldParts[2];
                    // leftFirst is true only if at least one left-hand field returned a non-empty
                    // fieldParts[3] and the right-hand field returned an empty one. When it is true, the
                    // option order and the panel order in the next line are both reversed.
                    leftFirst = leftFirst && string.IsNullOrEmpty(fieldParts[3]);
                    // The two option arrays and the two panel strings are ordered by the same
                    // leftFirst test, so the first option always matches the first panel. If you
                    // change one ordering, change the other to match. This select is built with
                    // its first two flags set to false, unlike the fields around it.
                    jarr.Append(GetPanelField(false, f.ba(-1032551533), f.ba(-1032551882), (fieldParts = GetCssSelect(false, false, widgetCcss, styleName, f.ba(-1032537041), remainingRule, leftFirst ? new string[] { f.ba(-1032551916), f.ba(-1032551448) } : new string[] { f.ba(-1032551448), f.ba(-1032551916) }, leftFirst ? new string[] { f.ba(-1032551540), f.ba(-1032551427) } : new string[] { f.ba(-1032551427), f.ba(-1032551540) }))[0], 50, fieldParts[1], f.ba(-1032551516), string.Format(f.ba(-1032551601), leftFirst ? iLeft1.ToString() : iRight1.ToString(), leftFirst ? iRight1.ToString() : iLeft1.ToString()), true, string.Empty));

                    StringBuilder iLeft2 = new StringBuilder();
                    StringBuilder iRight2 = new StringBuilder();
                    // leftFirst must be reset to false for each group. Otherwise the previous group's
                    // result would carry over.
                    leftFirst = false;

                    // Group two repeats group one's layout with different field strings. Its
                    // fields also advance the same remainingRule chain, so their position in the
                    // order still matters.
                    iLeft2.Append(GetPanelField(true, f.ba(-1032551578), f.ba(-1032549113), (fieldParts = GetCssValue(isBool, false, widgetCcss, styleName, f.ba(-1032551600), remainingRule, new string[] { f.ba(-1032540210), f.ba(-1032540613), f.ba(-1032540206) }, new string[] { f.ba(-1032540219), f.ba(-1032540621), f.ba(-1032540206) }))[0], 4, fieldParts[1], f.ba(-1032551671), string.Empty, true, string.Empty));
                    remainingRule = fieldParts[2];
                    leftFirst = leftFirst || !string.IsNullOrEmpty(fieldParts[3]);
                    iLeft2.Append(GetPanelField(false, f.ba(-1032551622), f.ba(-1032551728), (fieldParts = GetCssValue(isBool, false, widgetCcss, styleName, f.ba(-1032551658), remainingRule, new string[] { f.ba(-1032540210), f.ba(-1032540613), f.ba(-1032540206) }, new string[] { f.ba(-1032540219), f.ba(-1032540621), f.ba(-1032540206) }))[0], 4, fieldParts[1], f.ba(-1032552253), string.Empty, true, string.Empty));
                    remainingRule = fieldParts[2];
                    leftFirst = leftFirst || !string.IsNullOrEmpty(fieldParts[3]);
                    iLeft2.Append(GetPanelField(false, f.ba(-1032552205), f.ba(-1032551769), (fieldParts = GetCssValue(isBool, false, widgetCcss, styleName, f.ba(-1032552216), remainingRule, new string[] { f.ba(-1032540210), f.ba(-1032540613), f.ba(-1032540206) }, new string[] { f.ba(-1032540219), f.ba(-1032540621), f.ba(-1032540206) }))[0], 4, fieldParts[1], f.ba(-1032552293), string.Empty, true, string.Empty));
                    remainingRule = fieldParts[2];
                    leftFirst = leftFirst || !string.IsNullOrEmpty(fieldParts[3]);
                    iLeft2.Append(GetPanelField(false, f.ba(-1032552267), f.ba(-1032551822), (fieldParts = GetCssValue(isBool, false, widgetCcss, styleName, f.ba(-1032552288), remainingRule, new string[] { f.ba(-1032540210), f.ba(-1032540613), f.ba(-1032540206) }, new string[] { f.ba(-1032540219), f.ba(-1032540621), f.ba(-1032540206) }))[0], 4, fieldParts[1], f.ba(-1032552353), string.Empty, true, string.Empty));
                    remainingRule = fieldParts[2];
                    leftFirst = leftFirst || !string.IsNullOrEmpty(fieldParts[3]);
                    iRight2.Append(GetPanelField(true, f.ba(-1032552330), f.ba(-1032552444), (fieldParts = GetCssValue(isBool, false, widgetCcss, styleName, f.ba(-1032552348), remainingRule, new string[] { f.ba(-1032540210), f.ba(-1032540613), f.ba(-1032540206) }, new string[] { f.ba(-1032540219), f.ba(-1032540621), f.ba(-1032540206) }))[0], 4, fieldParts[1], f.ba(-1032551487), string.Empty, true, string.Empty));
                    remainingRule = fieldParts[2];
                    // Same rule as the first group: the left fields must report a non-empty
                    // fieldParts[3], and the right field must report an empty one, for this group to
                    // open on its left panel.
                    leftFirst = leftFirst && string.IsNullOrEmpty(fieldParts[3]);
                    // Built the same way as the group-one select, using the same format string
                    // from f.ba(-1032551601) to join the two builders.
                    jarr.Append(GetPanelField(false, f.ba(-1032551975), f.ba(-1032552444), (fieldParts = GetCssSelect(false, false, widgetCcss, styleName, f.ba(-1032537041), remainingRule, leftFirst ? new string[] { f.ba(-1032552348), f.ba(-1032552425) } : new string[] { f.ba(-1032552425), f.ba(-1032552348) }, leftFirst ? new string[] { f.ba(-1032551990), f.ba(-1032552389) } : new string[] { f.ba(-1032552389), f.ba(-1032551990) }))[0], 50, fieldParts[1], f.ba(-1032551967), string.Format(f.ba(-1032551601), leftFirst ? iLeft2.ToString() : iRight2.ToString(), leftFirst ? iRight2.ToString() : iLeft2.ToString()), true, string.Empty));

                    // Group three's left builder takes twelve fields: four selects, four
                    // option-form fields with numeric argument 2, and four value-form fields,
                    // interleaved in that repeating pattern.
                    StringBuilder iLeft3 = new StringBuilder();
                    StringBuilder iRight3 = new StringBuilder();
                    leftFirst = false;

                    // Both arrays hold the same 11 entries in the same order. Every select in this
                    // group reuses this exact pair of arrays.
                    iLeft3.Append(GetPanelField(true, f.ba(-1032552168), f.ba(-1032552153), (fieldParts = GetCssSelect(isBool, true, widgetCcss, styleName, f.ba(-1032551948), remainingRule, new string[] { f.ba(-1032552035), f.ba(-1032552024), f.ba(-1032552005), f.ba(-1032552009), f.ba(-1032552126), f.ba(-1032552099), f.ba(-1032552088), f.ba(-1032552092), f.ba(-1032552073), f.ba(-1032548727), f.ba(-1032552189) }, new string[] { f.ba(-1032552035), f.ba(-1032552024), f.ba(-1032552005), f.ba(-1032552009), f.ba(-1032552126), f.ba(-1032552099), f.ba(-1032552088), f.ba(-1032552092), f.ba(-1032552073), f.ba(-1032548727), f.ba(-1032552189) }))[0], 50, fieldParts[1], f.ba(-1032552142), string.Empty, true, string.Empty));
                    remainingRule = fieldParts[2];
                    leftFirst = leftFirst || !string.IsNullOrEmpty(fieldParts[3]);
                    // A single option pair with numeric argument 2. This field does not touch
                    // leftFirst.
                    iLeft3.Append(GetPanelField(false, f.ba(-1032550676), f.ba(-1032550773), (fieldParts = GetCssValue(isBool, false, widgetCcss, styleName, f.ba(-1032550693), remainingRule, new string[] { f.ba(-1032540210) }, new string[] { f.ba(-1032540219) }))[0], 2, fieldParts[1], f.ba(-1032550784), string.Empty, true, string.Empty));
                    remainingRule = fieldParts[2];
                    // A value-form field that passes fieldParts[3] into GetPanelField instead of
                    // feeding it to leftFirst.
                    iLeft3.Append(GetPanelField(false, f.ba(-1032550734), f.ba(-1032550823), (fieldParts = GetCssValue(isBool, true, widgetCcss, styleName, f.ba(-1032550743), f.ba(-1032549918), remainingRule))[0], 50, fieldParts[1], f.ba(-1032550828), string.Empty, true, fieldParts[3]));
                    remainingRule = fieldParts[2];
                    iLeft3.Append(GetPanelField(false, f.ba(-1032550908), f.ba(-1032550879), (fieldParts = GetCssSelect(isBool, true, widgetCcss, styleName, f.ba(-1032550787), remainingRule, new string[] { f.ba(-1032552035), f.ba(-1032552024), f.ba(-1032552005), f.ba(-1032552009), f.ba(-1032552126), f.ba(-1032552099), f.ba(-1032552088), f.ba(-1032552092), f.ba(-1032552073), f.ba(-1032548727), f.ba(-1032552189) }, new string[] { f.ba(-1032552035), f.ba(-1032552024), f.ba(-1032552005), f.ba(-1032552009), f.ba(-1032552126), f.ba(-1032552099), f.ba(-1032552088), f.ba(-1032552092), f.ba(-1032552073), f.ba(-1032548727), f.ba(-1032552189) }))[0], 50, fieldParts[1], f.ba(-1032550852), string.Empty, true, string.Empty));
                    remainingRule = fieldParts[2];
                    leftFirst = leftFirst || !string.IsNullOrEmpty(fieldParts[3]);
                    iLeft3.Append(GetPanelField(false, f.ba(-1032550420), f.ba(-1032550519), (fieldParts = GetCssValue(isBool, false, widgetCcss, styleName, f.ba(-1032550459), remainingRule, new string[] { f.ba(-1032540210) }, new string[] { f.ba(-1032540219) }))[0], 2, fieldParts[1], f.ba(-1032550522), string.Empty, true, string.Empty));
                    remainingRule = fieldParts[2];
                    iLeft3.Append(GetPanelField(false, f.ba(-1032550474), f.ba(-1032550573), (fieldParts = GetCssValue(isBool, true, widgetCcss, styleName, f.ba(-1032550481), f.ba(-1032549918), remainingRule))[0], 50, fieldParts[1], f.ba(-1032550546), string.Empty, true, fieldParts[3]));
                    remainingRule = fieldParts[2];
                    iLeft3.Append(GetPanelField(false, f.ba(-1032550627), f.ba(-1032550599), (fieldParts = GetCssSelect(isBool, true, widgetCcss, styleName, f.ba(-1032550537), remainingRule, new string[] { f.ba(-1032552035), f.ba(-1032552024), f.ba(-1032552005), f.ba(-1032552009), f.ba(-1032552126), f.ba(-1032552099), f.ba(-1032552088), f.ba(-1032552092), f.ba(-1032552073), f.ba(-1032548727), f.ba(-1032552189) }, new string[] { f.ba(-1032552035), f.ba(-1032552024), f.ba(-1032552005), f.ba(-1032552009), f.ba(-1032552126), f.ba(-1032552099), f.ba(-1032552088), f.ba(-1032552092), f.ba(-1032552073), f.ba(-1032548727), f.ba(-1032552189) }))[0], 50, fieldParts[1], f.ba(-1032550604), string.Empty, true, string.Empty));
                    remainingRule = fieldParts[2];
                    leftFirst = leftFirst || !string.IsNullOrEmpty(fieldParts[3]);
                    iLeft3.Append(GetPanelField(false, f.ba(-1032551173), f.ba(-1032551289), (fieldParts = GetCssValue(isBool, false, widgetCcss, styleName, f.ba(-1032551203), remainingRule, new string[] { f.ba(-1032540210) }, new string[] { f.ba(-1032540219) }))[0], 2, fieldParts[1], f.ba(-1032551268), string.Empty, true, string.Empty));
                    remainingRule = fieldParts[2];
                    iLeft3.Append(GetPanelField(false, f.ba(-1032551357), f.ba(-1032551313), (fieldParts = GetCssValue(isBool, true, widgetCcss, styleName, f.ba(-1032551259), f.ba(-1032549918), remainingRule))[0], 50, fieldParts[1], f.ba(-1032551302), string.Empty, true, fieldParts[3]));
                    remainingRule = fieldParts[2];
                    iLeft3.Append(GetPanelField(false, f.ba(-1032551381), f.ba(-1032551375), (fieldParts = GetCssSelect(isBool, true, widgetCcss, styleName, f.ba(-1032551421), remainingRule, new string[] { f.ba(-1032552035), f.ba(-1032552024), f.ba(-1032552005), f.ba(-1032552009), f.ba(-1032552126), f.ba(-1032552099), f.ba(-1032552088), f.ba(-1032552092), f.ba(-1032552073), f.ba(-1032548727), f.ba(-1032552189) }, new string[] { f.ba(-1032552035), f.ba(-1032552024), f.ba(-1032552005), f.ba(-1032552009), f.ba(-1032552126), f.ba(-1032552099), f.ba(-1032552088), f.ba(-1032552092), f.ba(-1032552073), f.ba(-1032548727), f.ba(-1032552189) }))[0], 50, fieldParts[1], f.ba(-1032550964), string.Empty, true, string.Empty));
                    remainingRule = fieldParts[2];
                    leftFirst = leftFirst || !string.IsNullOrEmpty(fieldParts[3]);
                    iLeft3.Append(GetPanelField(false, f.ba(-1032550915), f.ba(-1032551013), (fieldParts = GetCssValue(isBool, false, widgetCcss, styleName, f.ba(-1032550955), remainingRule, new string[] { f.ba(-1032540210) }, new string[] { f.ba(-1032540219) }))[0], 2, fieldParts[1], f.ba(-1032551024), string.Empty, true, string.Empty));
                    remainingRule = fieldParts[2];
                    iLeft3.Append(GetPanelField(false, f.ba(-1032551103), f.ba(-1032551057), (fieldParts = GetCssValue(isBool, true, widgetCcss, styleName, f.ba(-1032550983), f.ba(-1032549918), remainingRule))[0], 50, fieldParts[1], f.ba(-1032551046), string.Empty, true, fieldParts[3]));
                    remainingRule = fieldParts[2];
                    // The right builder begins with a select that uses the same 11 entries. Its
                    // fieldParts[3] is the value tested when leftFirst is finalized.
                    iRight3.Append(GetPanelField(true, f.ba(-1032551152), f.ba(-1032551110), (fieldParts = GetCssSelect(isBool, true, widgetCcss, styleName, f.ba(-1032551165), remainingRule, new string[] { f.ba(-1032552035), f.ba(-1032552024), f.ba(-1032552005), f.ba(-1032552009), f.ba(-1032552126), f.ba(-1032552099), f.ba(-1032552088), f.ba(-1032552092), f.ba(-1032552073), f.ba(-1032548727), f.ba(-1032552189) }, new string[] { f.ba(-1032552035), f.ba(-1032552024), f.ba(-1032552005), f.ba(-1032552009), f.ba(-1032552126), f.ba(-1032552099), f.ba(-1032552088), f.ba(-1032552092), f.ba(-1032552073), f.ba(-1032548727), f.ba(-1032552189) }))[0], 50, fieldParts[1], f.ba(-1032552142), string.Empty, true, string.Empty));
                    remainingRule = fieldParts[2];

                    // In this group leftFirst is collected only from the GetCssSelect fields. The
                    // width fields (size 2) and colour fields in between never change it.
                    leftFirst = leftFirst && string.IsNullOrEmpty(fieldParts[3]);
                    // These two fields are appended to iRight3 after leftFirst is fixed. They
                    // appear in the right panel but cannot change the group's order.
                    iRight3.Append(GetPanelField(false, f.ba(-1032545576), f.ba(-1032545566), (fieldParts = GetCssValue(isBool, false, widgetCcss, styleName, f.ba(-1032545589), remainingRule, new string[] { f.ba(-1032540210) }, new string[] { f.ba(-1032540219) }))[0], 2, fieldParts[1], f.ba(-1032545539), string.Empty, true, string.Empty));
                    remainingRule = fieldParts[2];
                    iRight3.Append(GetPanelField(false, f.ba(-1032545643), f.ba(-1032545601), (fieldParts = GetCssValue(isBool, true, widgetCcss, styleName, f.ba(-1032545664), f.ba(-1032549918), remainingRule))[0], 50, fieldParts[1], f.ba(-1032545720), string.Empty, true, fieldParts[3]));
                    remainingRule = fieldParts[2];
                    // Option order and panel order follow leftFirst together, as in the two groups
                    // above.
                    jarr.Append(GetPanelField(false, f.ba(-1032545763), f.ba(-1032545754), (fieldParts = GetCssSelect(false, false, widgetCcss, styleName, f.ba(-1032537041), remainingRule, leftFirst ? new string[] { f.ba(-1032545696), f.ba(-1032545709) } : new string[] { f.ba(-1032545709), f.ba(-1032545696) }, leftFirst ? new string[] { f.ba(-1032545780), f.ba(-1032545677) } : new string[] { f.ba(-1032545677), f.ba(-1032545780) }))[0], 50, fieldParts[1], f.ba(-1032545741), string.Format(f.ba(-1032551601), leftFirst ? iLeft3.ToString() : iRight3.ToString(), leftFirst ? iRight3.ToString() : iLeft3.ToString()), true, string.Empty));


                    //动效
                    jarr.Append(GetPanelField(false, f.ba(-1032545328), f.ba(-1032545285), (fieldParts = GetCssValue(isBool, false, widgetCcss, styleName, f.ba(-1032545342), remainingRule, new string[] { f.ba(-1032540210), f.ba(-1032540613), f.ba(-1032540206) }, new string[] { f.ba(-1032540219), f.ba(-1032540621), f.ba(-1032540206) }))[0], 3, fieldParts[1], f.ba(-1032545292), string.Empty, true, string.Empty));
                    remainingRule = fieldParts[2];
                    // The two arrays share their first entry and differ in the five after it.
                    jarr.Append(GetPanelField(false, f.ba(-1032545481), f.ba(-1032546082), (fieldParts = GetCssSelect(isBool, true, widgetCcss, styleName, f.ba(-1032545407), remainingRule, new string[] { f.ba(-1032552189), f.ba(-1032545365), f.ba(-1032545349), f.ba(-1032545356), f.ba(-1032545453), f.ba(-1032545440) }, new string[] { f.ba(-1032552189), f.ba(-1032545412), f.ba(-1032545521), f.ba(-1032545510), f.ba(-1032545493), f.ba(-1032545498) }))[0], 50, fieldParts[1], f.ba(-1032546065), string.Empty, true, string.Empty));
                    remainingRule = fieldParts[2];
                    // Two entries per array. The first entry of each array recurs as the first
                    // entry of the next select.
                    jarr.Append(GetPanelField(false, f.ba(-1032546114), f.ba(-1032546239), (fieldParts = GetCssSelect(isBool, true, widgetCcss, styleName, f.ba(-1032546050), remainingRule, new string[] { f.ba(-1032546164), f.ba(-1032546145) }, new string[] { f.ba(-1032546156), f.ba(-1032546143) }))[0], 50, fieldParts[1], f.ba(-1032546222), string.Empty, true, string.Empty));
                    remainingRule = fieldParts[2];
                    // Three entries per array, opening with the same pair of first entries as the
                    // select before it.
                    jarr.Append(GetPanelField(false, f.ba(-1032546265), f.ba(-1032545845), (fieldParts = GetCssSelect(isBool, true, widgetCcss, styleName, f.ba(-1032546207), remainingRule, new string[] { f.ba(-1032546164), f.ba(-1032546192), f.ba(-1032546301) }, new string[] { f.ba(-1032546156), f.ba(-1032546275), f.ba(-1032546262) }))[0], 50, fieldParts[1], f.ba(-1032545852), string.Empty, true, string.Empty));
                    remainingRule = fieldParts[2];
                    // Four entries per array, each differing between the two arrays.
                    jarr.Append(GetPanelField(false, f.ba(-1032545884), f.ba(-1032545976), (fieldParts = GetCssSelect(isBool, true, widgetCcss, styleName, f.ba(-1032545813), remainingRule, new string[] { f.ba(-1032548660), f.ba(-1032548647), f.ba(-1032548610), f.ba(-1032545798) }, new string[] { f.ba(-1032545804), f.ba(-1032545919), f.ba(-1032545890), f.ba(-1032545877) }))[0], 50, fieldParts[1], f.ba(-1032545959), string.Empty, true, string.Empty));
                    remainingRule = fieldParts[2];
                    // Both arrays hold the same three entries.
                    jarr.Append(GetPanelField(false, f.ba(-1032546026), f.ba(-1032546012), (fieldParts = GetCssSelect(isBool, true, widgetCcss, styleName, f.ba(-1032545944), remainingRule, new string[] { f.ba(-1032545926), f.ba(-1032545931), f.ba(-1032546047) }, new string[] { f.ba(-1032545926), f.ba(-1032545931), f.ba(-1032546047) }))[0], 50, fieldParts[1], f.ba(-1032545999), string.Empty, true, string.Empty));
                    remainingRule = fieldParts[2];
                    // Two entries per array, with different content in each array. This is the
                    // last call that advances remainingRule.
                    jarr.Append(GetPanelField(false, f.ba(-1032544523), f.ba(-1032544541), (fieldParts = GetCssSelect(isBool, true, widgetCcss, styleName, f.ba(-1032544574), remainingRule, new string[] { f.ba(-1032544559), f.ba(-1032552099) }, new string[] { f.ba(-1032544541), f.ba(-1032544520) }))[0], 50, fieldParts[1], f.ba(-1032544616), string.Empty, true, string.Empty));
                    remainingRule = fieldParts[2];

                    //详细 Widget
                    if (!string.IsNullOrEmpty(styleName))
                    {
                        jarr.Append(GetPanelField(false, f.ba(-1032538189), f.ba(-1032538301), f.ba(-1032538280), 50, f.ba(-1032544599), string.Empty, string.Empty, true, string.Empty));
                    }

                    // Each of the five widget parts gets one field followed by its section, in the
                    // fixed order Dx, Ex, Fx, Xx, Clean.
                    jarr.Append(GetPanelField(false, f.ba(-1032538189), f.ba(-1032541260), f.ba(-1032538280), 50, f.ba(-1032544718), string.Empty, string.Empty, true, string.Empty));
                    // widgetDxCssNew is passed by ref, so GetWidgetSection may update it. It starts out
                    // holding the part name taken above.
                    jarr.Append(GetWidgetSection(isBool, widgetDxFlag, f.ba(-1032541252), widgetDx, ref widgetDxCssNew));


                    jarr.Append(GetPanelField(false, f.ba(-1032538189), f.ba(-1032541260), f.ba(-1032538280), 50, f.ba(-1032544297), string.Empty, string.Empty, true, string.Empty));
                    // Each section call gets its own flag, a different fixed string, its parsed
                    // TempClear and its own CssNew by ref. It also gets isBool, so a main style
                    // reported as not-found carries into every widget section.
                    jarr.Append(GetWidgetSection(isBool, widgetExFlag, f.ba(-1032544382), widgetEx, ref widgetExCssNew));

                    jarr.Append(GetPanelField(false, f.ba(-1032538189), f.ba(-1032541260), f.ba(-1032538280), 50, f.ba(-1032544354), string.Empty, string.Empty, true, string.Empty));
                    jarr.Append(GetWidgetSection(isBool, widgetFxFlag, f.ba(-1032544445), widgetFx, ref widgetFxCssNew));

                    jarr.Append(GetPanelField(false, f.ba(-1032538189), f.ba(-1032541260), f.ba(-1032538280), 50, f.ba(-1032544420), string.Empty, string.Empty, true, string.Empty));
                    jarr.Append(GetWidgetSection(isBool, widgetXxFlag, f.ba(-1032544499), widgetXx, ref widgetXxCssNew));

                    jarr.Append(GetPanelField(false, f.ba(-1032538189), f.ba(-1032541260), f.ba(-1032538280), 50, f.ba(-1032544488), string.Empty, string.Empty, true, string.Empty));
                    jarr.Append(GetWidgetSection(isBool, widgetCleanFlag, f.ba(-1032545073), widgetClean, ref widgetCleanCssNew));
                    // remainingRule has now passed through every field call above, so this hidden field
                    // carries the rule text after all of them have had their turn. Adding a new
                    // field call after this line would leave its changes out of the saved text.
                    fullRuleField.Append(GetPanelField(false, f.ba(-1032545063), f.ba(-1032545042), f.ba(-1032549687), 999, remainingRule, f.ba(-1032545025), string.Empty, true, string.Empty));


                }

                // This check runs for every permitted caller. A named style gets one more field
                // before the trailing one, whether or not cssType was empty.
                if (!string.IsNullOrEmpty(styleName))
                {
                    jarr.Append(GetPanelField(false, f.ba(-1032538189), f.ba(-1032538301), f.ba(-1032538280), 50, f.ba(-1032544599), string.Empty, string.Empty, true, string.Empty));
                }
                // This trailing field is appended for every permitted caller, with or without a
                // style name.
                jarr.Append(GetPanelField(false, f.ba(-1032545146), f.ba(-1032545130), f.ba(-1032538280), 50, f.ba(-1032545117), string.Empty, string.Empty, true, string.Empty));
                jarr.Append(']');

                // The marker appended just before the first base field is swapped here for the
                // fullRuleField text, so the hidden full-rule field lands at that spot in the list. When
                // styleName is empty, no marker and no fullRuleField text exist, so this Replace changes
                // nothing.
                result = new AjaxResult(1, jarr.ToString().Replace(f.ba(-1032550326), fullRuleField.ToString()));
            }
            else
            {
                // Users without Modify rights get result code 2 with the text from GetShowMsg(), and no
                // style data is read.
                result = new Any.WinResult(2, GetShowMsg());
            }
            // The denied branch assigns an Any.WinResult to the AjaxResult variable, so both
            // outcomes pass through this same JSON conversion and GetShort call.
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
        }
    }
}
