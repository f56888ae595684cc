using System.Collections.Generic;
using Any;
using Any.Arithmetic.Tree;
using Any.IO;

namespace Com_StyleEditor
{
    /// <summary>
    /// The members the other pieces of this class call but none of them defines. Most are one
    /// piece's name for a method another piece holds (same parameters, same work): they hand the
    /// call on to it. The rest (the plugin's key, the no-rights markup, the style window, the
    /// chosen tree node) are written here.
    /// </summary>
    public partial class StyleEditorManager
    {
        /// <summary>
        /// The plugin's key (its namespace); also the key of its name and the group of its rights.
        /// </summary>
        private readonly string pluginKey = typeof(StyleEditorManager).Namespace;

        #region Names for methods of the other pieces

        // A panel field (.PropertyPanel) is a skin row (.CssSkins).
        private string GetPanelField(bool islevel, string cls, string id, string val, int tl, string txt, string txtweb, string valueStr, bool isEmpty, string noTxt)
        {
            return GetPpCssSkinArrHelp(islevel, cls, id, val, tl, txt, txtweb, valueStr, isEmpty, noTxt);
        }

        // A widget part's section (.PropertyPanel) is a property section (.FieldsAndRules) of the part's rule.
        private string GetWidgetSection(bool isBool, string flag, string tag, TempClear widget, ref string widgetCss)
        {
            return GetPropertySection(isBool, tag, widget, widgetCss, flag);
        }

        // A value with unit choices, a choice, a fixed value: [marker, field, rule left, text] (.FieldsAndRules).
        private string[] GetCssValue(bool isBool, bool isFile, TempClear css, string styleName, string key, string rule, string[] values, string[] names)
        {
            return GetUnitValue(isBool, isFile, css, styleName, key, rule, values, names);
        }

        private string[] GetCssSelect(bool isBool, bool isFile, TempClear css, string styleName, string key, string rule, string[] values, string[] names)
        {
            return GetChoiceValue(isBool, isFile, css, styleName, key, rule, values, names);
        }

        private string[] GetCssValue(bool isBool, bool isFile, TempClear css, string styleName, string key, string value, string rule)
        {
            return GetFixedValue(isBool, isFile, css, styleName, key, value, rule);
        }

        private string[] GetStyleEditorDataOneHelp(bool islevel, bool isFile, TempClear tc, string path, string key, string value, string rule)
        {
            return GetFixedValue(islevel, isFile, tc, path, key, value, rule);
        }

        private string[] GetStyleEditorDataOneHelp(bool islevel, bool isFile, TempClear tc, string path, string key, string rule, string[] values, string[] names)
        {
            return GetUnitValue(islevel, isFile, tc, path, key, rule, values, names);
        }

        // The list of a style's rules, the chosen one first (.FieldsAndRules).
        private string GetStyleMenu(List<string[]> rules, string styleName)
        {
            return GetRuleList(rules, styleName);
        }

        private string GetCssExist(List<string[]> rules, string styleName)
        {
            return GetRuleList(rules, styleName);
        }

        // The edit panel of five sections (.FieldsAndRules), and of one rule (.RulePanel).
        private string GetModelWinMainCode(bool isPostBack, string link, TempClear right, string strRight, string param, TempClear style, string strStyle, string result, TempClear form, string strForm, string check, TempClear text, string strText, string option, TempClear upload, string strUpload, string attach)
        {
            return GetSectionsPanel(isPostBack, link, right, strRight, param, style, strStyle, result, form, strForm, check, text, strText, option, upload, strUpload, attach);
        }

        private string GetModelWinMainCode(bool parseStyle, string style, ref string remainingStyle, TempClear styleReader)
        {
            return GetRulePanel(parseStyle, style, ref remainingStyle, styleReader);
        }

        // A rule put into, or replaced in, a sheet's text (.FieldsAndRules).
        private string Set(bool isCreate, string sourceText, string styleName, string styleCode, string styleNameParent)
        {
            return SetRule(isCreate, sourceText, styleName, styleCode, styleNameParent);
        }

        private string ReplaceStyle(bool isCreate, string json, string styleName, string style, string styleNameParent)
        {
            return SetRule(isCreate, json, styleName, style, styleNameParent);
        }

        // The checks of a rule's code and of one value (.FieldsAndRules): an error text, or empty.
        private string GetTestCodeError(string styleCode)
        {
            return CheckRuleCode(styleCode);
        }

        private string GetReservedError(string val)
        {
            return CheckStyle(val);
        }

        // The catalog tree (.CssSkins).
        private TreeList<CatalogTreeNode> GetTypeList()
        {
            return GetColumnsHelpBase();
        }

        private List<TreeNode> GetChildList(TreeList<CatalogTreeNode> treeListCatalog)
        {
            return GetCatalogTreeNode(treeListCatalog);
        }

        #endregion

        /// <summary>
        /// The markup shown instead of a page or window the user has no right to.
        /// </summary>
        private string GetNoRightHtml()
        {
            return string.Format("<div class=\"a-win-row\">{0}</div>", GetShowMsg());
        }

        /// <summary>
        /// The place (from start) of the catalog's node in the tree, its nodes counted in order;
        /// start when no node has that name.
        /// </summary>
        private int GetSelectedIndex(TreeList<CatalogTreeNode> treeListCatalog, string catalogPath, int start)
        {
            List<CatalogTreeNode> nodes = (List<CatalogTreeNode>)treeListCatalog;
            int index = nodes.FindIndex(n => CatalogTreeNodeManager.GetName(n.Name).ToUpper() == CatalogTreeNodeManager.GetName(catalogPath).ToUpper());
            return start + (-1 == index ? 0 : index);
        }

        /// <summary>
        /// The window that creates (Window_03) or edits (Window_04) a style: its name (fixed when
        /// editing) and, in code mode, the code of the rule and of its link states (not for an Xslt
        /// catalog, whose templates have none), filled from the sheet when editing. In form mode the
        /// page fills the window with the property panel.
        /// </summary>
        private string GetModelWinMain(string winName, string catalogPath, string styleName, bool isXslt, string isCode)
        {
            bool isCreate = "Window_03" == winName;
            List<PannelProNode> fields = new List<PannelProNode>();
            fields.Add(new PannelProNode("StyleName", GetNodeName("StyleName"), ParamsType.C_S_StringEdit, string.Empty, 50, isCreate, styleName));
            if ("code" == isCode)
            {
                StyleEditorData db = new StyleEditorData();
                string[] ids = new string[] { "StyleCode", "StyleCodeA", "StyleCodeALink", "StyleCodeAVisited", "StyleCodeAHover", "StyleCodeAActive" };
                string[] selectors = new string[] { styleName, "a." + styleName, "a:link." + styleName, "a:visited." + styleName, "a:hover." + styleName, "a:active." + styleName };
                for (int i = 0; i < (isXslt ? 1 : ids.Length); i++)
                {
                    string code = isCreate ? string.Empty : db.GetStyleValueNew(Const.DataBaseAlisaName, catalogPath, selectors[i]);
                    fields.Add(new PannelProNode(ids[i], selectors[i], ParamsType.C_S_StringCodeEdit, string.Empty, 999, true, code));
                }
            }
            List<ModelWinPannelNode> panels = new List<ModelWinPannelNode>();
            panels.Add(new ModelWinPannelNode(GetNodeName(isCreate ? "SID" : "S1"), fields));
            string submit = string.Format(@"CssStyleEditor.FormDesign(""{0}"",""{1}"",""{2}"");", isCode, EncodeScriptString(catalogPath), isCreate ? "CreateStyle" : "ModifyStyle");
            return new Com_WebStage.WebStageManager().GetModelWin(new ModelWin("Card_Form", winName, submit, "td_" + winName, panels));
        }
    }
}
