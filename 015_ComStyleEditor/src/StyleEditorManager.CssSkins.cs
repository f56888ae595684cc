/*
 * Builds formatted editor rows for CSS style settings from AppLang templates, and handles the
 * permission-checked requests that modify, create and delete CSS entries. GetStyleEditorDataOne,
 * GetCssSystem and GetPpCssSkinArr assemble their output through the ten-argument
 * GetPpCssSkinArrHelp, or through per-property templates, reading values from the global CSS
 * configuration via TempClearManager and TextManager. ModifyCssOne, CreateCssEmpty and DeleteCss
 * first check iPermit.Modify(), then delegate to ModifyOne, Create or DeleteStyles. They wrap the
 * outcome in an AjaxResult that is serialized to JSON and shortened by StringHelper.GetShort. The
 * catalog helpers flatten, total and search a TreeList<CatalogTreeNode> recursively.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Data.Sql;
using System.Data.SqlClient;
using Any;
using Any.Arithmetic.Tree;
using Any.IO;
using Any.Helper;
using Any.Com;
using Com_User;
using Any.Engine;
using Any.Model;

namespace Com_StyleEditor
{
    public partial class StyleEditorManager :IWebStageToolbar, IWebStageTopbar, ILang, IPlugin, IRights
    {
        #region GetStyleEditorData
        /// <summary>
        /// Produces five rows for one element by chaining calls. Each GetStyleEditorDataOneHelp
        /// call receives the current v and returns keys, and keys[2] becomes the v for the next
        /// call. The final v is the text of the last row and is also left in the ref parameter for
        /// the caller. Every row is built with islevel false, so the islevel argument here only
        /// reaches GetStyleEditorDataOneHelp.
        /// </summary>
        private string GetStyleEditorDataOne(bool islevel, string path, string val,TempClear tc,  ref string v)
        {
            StringBuilder a = new StringBuilder();
            string[] keys = null;
            keys = GetStyleEditorDataOneHelp(islevel, true, tc, path, AppLang.COM_CODEDEFINE, AppLang.COM_CODEDEFINE_NAME, v);
            // keys[0] is the row value, keys[1] its text and keys[3] its noTxt. val must not be
            // null because it is upper-cased into the title.
            a.Append(GetPpCssSkinArrHelp(false, string.Format(AppLang.LANG_STYLE_CN_TITLE, val.ToUpper()), AppLang.COM_CM08020115, keys[0], 50, keys[1], AppLang.COM_CM08020114,
                string.Empty, true, keys[3]));
            // Carrying keys[2] forward is what links the rows. If v were not reassigned here, the
            // next lookup would see the previous input instead.
            v = keys[2];
            keys = GetStyleEditorDataOneHelp(islevel, true, tc, path, AppLang.COM_CONFIG, AppLang.COM_CODEDEFINE_NAME, v);
            a.Append(GetPpCssSkinArrHelp(false, string.Format(AppLang.LANG_STYLE_CN_CONTAINER, val.ToUpper()), AppLang.COM_CM08020123, keys[0], 50, keys[1], AppLang.COM_CM08020122,
                string.Empty, true, keys[3]));
            v = keys[2];
            // This overload takes two parallel arrays of equal length (six and six here). Their
            // entries are used together by position, so adding an item to one array needs a
            // matching item at the same index in the other.
            keys = GetStyleEditorDataOneHelp(islevel, true, tc, path, AppLang.COM_CM08020125, v, new string[] { AppLang.LANG_CM09010367,AppLang.COM_CM08020127,AppLang.COM_CM08020129,AppLang.COM_CM08020130,AppLang.COM_CM08020131,AppLang.COM_CM08020132 },
                new string[] { AppLang.LANG_CM09010367,AppLang.COM_CM08020133,AppLang.COM_CM08020134,AppLang.COM_CM08020135,AppLang.COM_CM08020136,AppLang.COM_CM08020137 });
            a.Append(GetPpCssSkinArrHelp(false, string.Format(AppLang.LANG_STYLE_CN_IMAGE, val.ToUpper()), AppLang.COM_CM08020138, keys[0], 50, keys[1], AppLang.COM_CM08020121,
                string.Empty, true, string.Empty));
            v = keys[2];
            keys = GetStyleEditorDataOneHelp(islevel, true, tc, path, AppLang.COM_CM08020139, v, new string[] { AppLang.COM_CM08020140, AppLang.COM_CM08020141 }, new string[] { AppLang.COM_CM08020216, AppLang.COM_CM08020217});
            a.Append(GetPpCssSkinArrHelp(false, string.Format(AppLang.LANG_STYLE_CN_COLORTEXT, val.ToUpper()), AppLang.COM_CM08020143, keys[0], 50, keys[1], AppLang.COM_CM08020142,
                string.Empty, true, string.Empty));
            v = keys[2];

            // The last row uses width 999 instead of 50, and its text is the v produced by the
            // whole chain above, not a fresh lookup.
            a.Append(GetPpCssSkinArrHelp(false, string.Format(AppLang.LANG_STYLE_CN_KEY, val.ToUpper()), AppLang.COM_CM08020148, AppLang.COM_IMG_THEME_3, 999, v, AppLang.COM_CM08020146,
               string.Empty, true, string.Empty));
            return a.ToString();
        }
        public string GetCssSystem(string styleName)
        {
            // Without modify permission the method returns an empty string and does no lookup at
            // all.
            bool isPermit = iPermit.Modify();
            if (isPermit == false) return string.Empty;
            StringBuilder a = new StringBuilder();
            TextManager tm = new TextManager();
            TempClearManager tcm = new TempClearManager();
            // Null is turned into empty before ToLower, so a missing name yields an empty result
            // and never throws.
            styleName = string.IsNullOrEmpty(styleName) ? string.Empty : styleName;
            styleName = styleName.ToLower();
            string str = tcm.GetHelpContent(AppLang.COM_CONFIG_CSS_GLOBAL);
            string[] cssA = null;
            string _css = string.Empty;
            string v = string.Empty;
            string p = string.Empty;
            TempClear tp = null;
            string cssNameLocal = string.Empty;
            // blq is true and never reassigned, so the substring branch below is always taken.
            bool blq = true;
            if (string.IsNullOrEmpty(styleName) == false)
            {
                // Four reserved names are used as they stand. Every other name gets the
                // AppLang.CM03010108 prefix before it is searched for in the configuration text.
                cssNameLocal = AppLang.LANG_SYSTEMTYPE == styleName.ToLower() || AppLang.COM_CM08020214 == styleName.ToLower() || AppLang.LANG_CM09010403 == styleName.ToLower() || AppLang.COM_CM08020215 == styleName.ToLower() ? styleName : AppLang.CM03010108 + styleName;
                // cssA[2] and cssA[3] are read as start and end offsets into str. For example, 120
                // and 180 give Substring(120, 60). Non-numeric or out-of-range offsets make the
                // next line throw.
                cssA =tm.Test( str, cssNameLocal, AppLang.LANG_CM03010115).FristClear().ToStringArr();
                _css = blq ? str.Substring(Convert.ToInt32(cssA[2]), Convert.ToInt32(cssA[3]) - Convert.ToInt32(cssA[2])) : string.Empty;
                // The block is lower-cased and its double quotes become single quotes before being
                // wrapped with styleName. This is why the property lookups below match in lower
                // case.
                _css = string.Format(AppLang.COM_CM08020111, styleName, _css.ToLower().Replace('"', '\''));
                tp = tm.Test(_css, string.Format(AppLang.LANG_FILTER_STYLELOOK, AppLang.LANG_CM09010382));
                // Each pair of lines below follows one pattern. SecondClear extracts one property
                // of styleName from the parsed block. An empty result appends nothing, and a
                // non-empty one is formatted into that property's own template. The output order
                // is the order of these pairs, so a new property needs both a lookup key and a
                // template.
                p = tp.SecondClear(styleName, AppLang.CM09010301).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.COM_CM08020155,p));

                p = tp.SecondClear(styleName, AppLang.LANG_CM09010298).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.COM_CM08020154, p));
                p = tp.SecondClear(styleName, AppLang.LANG_CM09010303).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.COM_CM08020156, p));
                p = tp.SecondClear(styleName, AppLang.COM_CONFIG).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.COM_CM08020180, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020181).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.COM_CM08020182, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020183).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.COM_CM08020184, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020185).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.COM_CM08020120, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020186).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.COM_CM08020128, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020187).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.COM_CM08020188, p));
                p = tp.SecondClear(styleName, AppLang.COM_CODEDEFINE).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.COM_CM08020189, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020190).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.COM_CM08020191, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020192).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.COM_CM08020193, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020194).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.COM_CM08020195, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020196).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.COM_CM08020149, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020197).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.COM_CM08020198, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020199).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.COM_CM08020200, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020201).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.COM_CM08020202, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020203).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.COM_CM08020204, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020205).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.COM_CM08020165, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020104).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.XN1002, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020206).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.XN1003, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020159).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.COM_CM08020177, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020160).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.COM_CM08020166, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020161).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.XN1005, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020163).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.XN1011, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020162).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.XN1004, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020207).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.COM_CM08020175, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020168).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.COM_CM08020176, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020169).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.XN1006, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020171).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.XN1012, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020170).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.XN1013, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020208).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.XN1007, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020209).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.XN1014, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020157).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.XN1001, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020210).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.COM_CM08020174, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020150).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.COM_CM08020211, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020125).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.COM_CM08020173, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020139).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.COM_CM08020172, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020158).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.COM_CM08020152, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020212).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.XN1009, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020213).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.COM_CM08020153, p));
                p = tp.SecondClear(styleName, AppLang.COM_CM08020119).ToString();
                a.Append(string.IsNullOrEmpty(p) ? string.Empty : string.Format(AppLang.XN1010, p));
            }
            // An empty styleName skips every lookup and returns an empty string.
            return a.ToString();
        }
        /// <summary>
        /// 将指定css分类、类名和所有其使用的属性取出 v1.0.8
        /// </summary>
        /// <param name="styleName">指定css类名，如带了“.”时，是指定分类的所有css属性取出部分：如_css_CM09010126时，文本、标题、容器等都取出</param>
        /// <param name="isCreate">是否新建css</param>
        /// <returns></returns>
        public string GetPpCssSkinArr(string styleName, bool isCreate)
        {
            StringBuilder a = new StringBuilder();
            StringBuilder s = new StringBuilder();
            TempClearManager tcm = new TempClearManager();
            // rows are the entries matching styleName in the global CSS configuration, and GetCssExist
            // turns them into the current value.
            List<string[]> rows = tcm.GetHelpContent(AppLang.COM_CONFIG_CSS_GLOBAL, AppLang.LANG_FILTER_CLASS, styleName);
            // currentValue fills the first row. It is looked up with the raw styleName, without
            // the lower-casing used in GetCssSystem.
            string currentValue = GetCssExist(rows,styleName);

            // The name row comes first in both the create and modify cases.
            a.Append(GetPpCssSkinArrHelp(false, AppLang.COM_CM08020145, GetNodeName(AppLang.LANG_CONFIG_NAME), AppLang.COM_CM08020144, 50, currentValue, string.Empty,
                string.Empty, true, string.Empty));
            if (isCreate)//新建css时
            {
                // s collects the nested rows. They are built with islevel true, so their template
                // prefix is empty, unlike the outer rows.
                s.Append(GetPpCssSkinArrHelp(true, AppLang.COM_CM08020110, AppLang.COM_CM08020109, AppLang.COM_CM08020108, 50, AppLang.COM_CM08020107, AppLang.COM_CM08020105, string.Empty,
                true, AppLang.COM_CM08020103));
                // The nested rows are wrapped by COM_CM08020099 into the valueStr of a single
                // outer row. isEmpty is false there, so that row gets the other of the two isEmpty
                // constants.
                a.Append(GetPpCssSkinArrHelp(false, AppLang.COM_CM08020098, AppLang.COM_CM08020102, AppLang.COM_CM08020144, 50, string.Empty, string.Empty,
                    string.Format(AppLang.COM_CM08020099, s.ToString()), false, string.Empty));
            }
            else//修改css
            {
                // Modification starts with the same nested row as creation. It then adds four rows
                // whose text is built by formatting styleName into a different template each time.
                s.Append(GetPpCssSkinArrHelp(true, AppLang.COM_CM08020110, AppLang.COM_CM08020109, AppLang.COM_CM08020108, 50, AppLang.COM_CM08020107, AppLang.COM_CM08020105, string.Empty,
                true, AppLang.COM_CM08020103));
                s.Append(GetPpCssSkinArrHelp(false, AppLang.LANG_FILTER_SETSTYLE, AppLang.COM_CM08020093, AppLang.COM_CM08020108, 50, string.Format(AppLang.COM_CM08020095, styleName), AppLang.COM_CM08020083,
                    string.Empty, true,string.Empty));
                s.Append(GetPpCssSkinArrHelp(false, AppLang.LANG_FILTER_SETCSS, AppLang.COM_CM08020078, AppLang.COM_CM08020108, 50, string.Format(AppLang.LANG_FILTER_SETCSSTYLE, styleName), AppLang.COM_CM08020078,
                    string.Empty, true, string.Empty));
                s.Append(GetPpCssSkinArrHelp(false, AppLang.COM_CM08020077, AppLang.COM_CM08020113, AppLang.COM_CM08020108, 50, string.Format(AppLang.COM_CM08020089, styleName), AppLang.COM_CM08020113,
                    string.Empty, true, string.Empty));
                s.Append(GetPpCssSkinArrHelp(false, AppLang.COM_CM08020082, AppLang.COM_CM08020079, AppLang.COM_CM08020108, 50, string.Format(AppLang.COM_CM08020094, styleName), AppLang.COM_CM08020079,
                    string.Empty, true, string.Empty));
                // Same wrapper row as in the create case, now holding five nested rows instead of
                // one.
                a.Append(GetPpCssSkinArrHelp(false, AppLang.COM_CM08020098, AppLang.COM_CM08020102, AppLang.COM_CM08020144, 50, string.Empty, string.Empty,
                    string.Format(AppLang.COM_CM08020099, s.ToString()), false, string.Empty));
            }
            return a.ToString();
        }
        private string GetPpCssSkinArrHelp(string _t, string _c, string _n)
        {
            // The arguments are reordered: _c fills placeholder 0, _t fills 1 and _n fills 2.
            return string.Format(AppLang.LANG_SET_STYLELOOKCSSTYLE, _c, _t, _n);
        }
        #endregion
        /// <summary>
        /// 修改css
        /// </summary>
        /// <param name="pagePathRel">当前编辑页面相对根目录的相对路径</param>
        /// <param name="pageItemFullId">当前编辑页面的id</param>
        /// <param name="cssName">css名称</param>
        /// <param name="key">属性名称</param>
        /// <param name="val">值</param>
        /// <param name="keyValsJson">其它属性和所有值集合的json字符串</param>
        /// <returns></returns>
        public string ModifyCssOne(string pagePathRel, string pageItemFullId, string cssName, string key, string val, string keyValsJson)
        {
            // Permission is checked before any argument is used. Without it the reply is status 2
            // with a login or rights message.
            bool isPermit = iPermit.Modify();
            AjaxResult ajaxResult = null;
            if (isPermit == true)
            {
                // An empty cssName never reaches ModifyOne and is answered with an error instead.
                if (string.IsNullOrEmpty(cssName) == false)
                {
                    string msg = string.Empty;
                    // The first four characters of key are dropped, so "abcdcolor" becomes
                    // "color". key must be non-null and at least four characters long, or
                    // Substring throws.
                    key = key.Substring(4, key.Length - 4);
                    // Keys containing COM_CM08020144 skip the modification, so msg stays empty and
                    // the reply below reports success without any change.
                    if (-1 == key.ToLower().IndexOf(AppLang.COM_CM08020144))
                    {
                        if (string.IsNullOrEmpty(cssName))//新建
                        {
                            ajaxResult = new AjaxResult(AjaxResult.Success, cssName);
                        }
                        else//修改
                        {
                                // ModifyOne signals success with an empty string. Any text it
                                // returns is treated as an error message.
                                msg = ModifyOne(cssName,key,val, keyValsJson);
                        }
                    }
                    // The success reply echoes cssName back to the client, and the error reply
                    // carries ModifyOne's message.
                    if (string.IsNullOrEmpty(msg))
                    {
                        ajaxResult = new AjaxResult(AjaxResult.Success, cssName);
                    }
                    else
                    {
                        ajaxResult = new AjaxResult(AjaxResult.Error, msg);
                    }
                }
                else//操作系统自带的style.css
                {
                    ajaxResult = new AjaxResult(AjaxResult.Error, GetNodeName(AppLang.LANG_COM_INFO_CONTRIBUTECONTENT));
                }
            }
            else
            {
                // Without permission the reply carries status 2 with a message telling the
                // user how to proceed.
                ajaxResult = new AjaxResult(2, GetShowMsg());
            }
            // Every branch ends here, so the client always receives the serialized and shortened
            // AjaxResult JSON.
            return Any.Helper.StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ajaxResult));
        }
        /// <summary>
        /// 创建新的空css
        /// </summary>
        /// <param name="pagePathRel"></param>
        /// <param name="pageItemFullId"></param>
        /// <param name="cssName">权限类型，如果是文本权限，就不用输入css了</param>
        /// <param name="key">属性名称</param>
        /// <param name="val">值</param>
        /// <param name="keyValsJson"></param>
        /// <returns></returns>
        public string CreateCssEmpty(string pagePathRel, string pageItemFullId, string cssName, string key, string val, string keyValsJson)
        {
            // As in ModifyCssOne, the check comes first, and the denied reply is status 2 with
            // GetShowMsg text.
            bool isPermit = iPermit.Modify();
            AjaxResult ajaxResult = null;
            if (isPermit == true)
            {
                string msg = string.Empty;
                // A key containing LANG_GENERAL_STR_45680 creates an entry of type
                // LANG_CONFIG_NAME directly from val. In that case the reply names COM_CM08020145
                // instead of the incoming cssName.
                if (-1 != key.ToLower().IndexOf(AppLang.LANG_GENERAL_STR_45680))
                {
                    msg = Create(AppLang.LANG_CONFIG_NAME, val, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                    cssName = AppLang.COM_CM08020145;
                }
                else
                {
                    // The first four characters are stripped as in ModifyCssOne, so key must be at
                    // least four characters long here.
                    key = key.Substring(4, key.Length - 4);
                    // Keys containing COM_CM08020144 create nothing, and msg stays empty for the
                    // check below.
                    if (-1 == key.ToLower().IndexOf(AppLang.COM_CM08020144))
                    {
                        // The entry type defaults to LANG_COLLECTNAME and only changes when the
                        // key lacks COM_CM08020101.
                        string type= AppLang.LANG_COLLECTNAME;
                        if (-1 == key.ToLower().IndexOf(AppLang.COM_CM08020101))
                        {
                            // val is rewrapped with a class name derived from cssName: its first
                            // four characters are cut, it is lower-cased and CM03010109 is
                            // removed. cssName must therefore be at least four characters long.
                            val = string.Format(AppLang.COM_CM08020092, cssName.Substring(4, cssName.Length - 4).ToLower().Replace(AppLang.CM03010109, string.Empty), val);
                            type = AppLang.LANG_COM_CONTRIBUTEDATE;
                        }
                        msg = Create(type, val, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                        // The reply for this branch carries an empty name instead of cssName.
                        cssName = string.Empty;
                    }
                }
                // Success is detected by the lower-cased Create message containing COM_CM08020100.
                // The constant is compared as it stands, so it only matches if it is itself lower
                // case.
                if (-1 != msg.ToLower().IndexOf(AppLang.COM_CM08020100))
                {//保存成功
                    // The success reply carries both the name and the possibly rewrapped val, so
                    // the client sees the value actually stored.
                    ajaxResult = new AjaxResult(AjaxResult.Success, cssName, val);
                }
                else
                {
                    // On failure the raw message is returned as it stands, not wrapped in
                    // AjaxResult JSON and not passed through GetShort.
                    return msg;
                }
            }
            else
            {
                ajaxResult = new AjaxResult(2, GetShowMsg());
            }
            return Any.Helper.StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ajaxResult));
        }
        /// <summary>
        /// 删除css，目前自用class的只能完全删除，操作系统class的支持独立属性删除
        /// </summary>
        /// <param name="cssName">css名称</param>
        /// <param name="val">权限信息</param>
        /// <returns></returns>
        public string DeleteCss(string cssName,string val)
        {
            bool isPermit = iPermit.Modify();
            AjaxResult ajaxResult = null;
            if (isPermit == true)
            {
                string msg = string.Empty;
                // DeleteStyles takes a list, and here it always receives exactly one value.
                List<string> delValues = new List<string>() { val };
                // A null or empty cssName, or one containing LANG_FILTER_CLASS, deletes from
                // LANG_CONFIG_NAME; other names delete from LANG_COLLECTNAME. IsNullOrEmpty
                // short-circuits, so ToLower is never called on null.
                if (string.IsNullOrEmpty(cssName) || -1 != cssName.ToLower().IndexOf(AppLang.LANG_FILTER_CLASS))//操作系统css
                {
                    msg = DeleteStyles(delValues, AppLang.LANG_CONFIG_NAME);
                }
                else//自用class
                {
                    msg = DeleteStyles(delValues, AppLang.LANG_COLLECTNAME);
                }
                // Uses the same case-insensitive success marker as CreateCssEmpty. Any other
                // message becomes the error reply.
                if (-1 != msg.ToLower().IndexOf(AppLang.COM_CM08020100))
                {//保存成功
                    ajaxResult = new AjaxResult(AjaxResult.Success, cssName);
                }
                else
                {
                    ajaxResult = new AjaxResult(AjaxResult.Error, msg);
                }
            }
            else
            {
                ajaxResult = new AjaxResult(2, GetShowMsg());
            }
            return Any.Helper.StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(ajaxResult));
        }
        private string GetShowMsg()
        {
            // The message links to the management install path, resolved relative to the root.
            string appPath =IOHelper.GetRelativeRootPath(AppLang.COM_INSTALL_NAME_MANAGE);
            IUser user = new UserManager();
            // Both replies share the same quoted path prefix and differ only in the suffix
            // constant chosen by login state.
            if (user.IsLogin() == false)
                return Any.Helper.StringHelper.GetCssQuoteCode(string.Format(AppLang.COM_CM08020106, appPath)) + AppLang.COM_CM08020081;
            else
                return Any.Helper.StringHelper.GetCssQuoteCode(string.Format(AppLang.COM_CM08020106, appPath)) + AppLang.COM_CM08020080;
        }
        #region css相关的类型定义树
        private TreeList<CatalogTreeNode> GetColumnsHelpBase()
        {
            CatalogTreeNodeManager ctnm = new CatalogTreeNodeManager();
            // An empty argument requests the whole catalog tree from its top level.
            TreeList<CatalogTreeNode> ctn = ctnm.GetCatalogTree(string.Empty);


            return ctn;
        }

        private List<TreeNode> GetCatalogTreeNode(TreeList<CatalogTreeNode> source)
        {
            List<TreeNode> result = new List<TreeNode>();
            // Returns a new list, so callers can change it without touching what the helper built.
            result.AddRange(GetCatalogTreeNodeHelp(source));

            return result;
        }

        private List<TreeNode> GetCatalogTreeNodeHelp(TreeList<CatalogTreeNode> source)
        {
            List<TreeNode> result = new List<TreeNode>();
            TreeNode tn = null;
            // Walks the tree depth-first and builds a parallel TreeNode for each node. Names are
            // URL-decoded, and the IsHead and IsFoot flags become 1 or 0.
            foreach (TreeNode<CatalogTreeNode> item in source)
            {
                tn = new TreeNode();
                tn.Name = UrlHelper.GetUrlDecode(CatalogTreeNodeManager.GetName(item.Value.Name));
                tn.ID = item.ID;
                tn.IsHead = item.IsHead ? 1 : 0;
                tn.IsFoot = item.IsFoot ? 1 : 0;
                tn.Depth = item.Depth;
                tn.Count = item.Value.Count;
                // Recursion happens only where Childs is non-null, so leaf nodes keep TreeNode's
                // default Childs.
                if (item.Childs != null)
                {
                    tn.Childs = GetCatalogTreeNodeHelp(item.Childs);
                }
                result.Add(tn);
            }
            return result;
        }

        /// <summary>
        /// Sums Count over every node at every depth. For example, a root with count 3 and two
        /// children with counts 2 and 5 gives 10; an empty tree gives 0.
        /// </summary>
        private int GetContributeExamineCount(TreeList<CatalogTreeNode> source)
        {
            int result = 0;
            foreach (TreeNode<CatalogTreeNode> item in source)
            {
                result += item.Value.Count;
                if (item.Childs != null)
                {
                    result += GetContributeExamineCount(item.Childs);
                }
            }
            return result;
        }

        /// <summary>
        /// 根据栏目自定义ID获得对应栏目的编号
        /// </summary>
        /// <param name="source">要查找的栏目集合</param>
        /// <param name="columnPath">栏目id</param>
        /// <param name="length">所处的栏目等级</param>
        /// <returns></returns>
        private long GetColumnsId(TreeList<CatalogTreeNode> source, string columnPath, int length)
        {
            // A numeric path is returned as the ID directly, so "42" gives 42. "0" or a
            // non-numeric path falls through to the name search.
            int id = 0;
            int.TryParse(columnPath,out id);
            if (id != 0) return id;
            // Path segments are split on '/', and length indexes the segment to compare at the
            // current depth. It must be less than the segment count, or item[length] throws.
            string[] item = columnPath.Split('/');
            long returnId = 0;
            foreach (TreeNode<CatalogTreeNode> ctn in source)
            {
                // Names are compared case-insensitively, and only the first matching sibling is
                // used.
                if (CatalogTreeNodeManager.GetName(ctn.Value.Name).ToUpper() == item[length].ToUpper())//判断列名一致
                {
                    // A match descends only while more segments remain and the node has children.
                    // For example, "news/sports" matches "news" at depth 0, then recurses with
                    // length 1 to return the ID of "sports".
                    if ((item.Length > length + 1) &&
                        ctn.Childs != null &&
                        ctn.Childs.Count > 0)//列名一致时，和子目录数相比较
                    {
                        returnId = GetColumnsId(ctn.Childs, columnPath, length + 1);
                        break;
                    }
                    else
                    {
                        // If no deeper segment or no children remain, the matched node's own ID is
                        // returned, even when extra segments were given.
                        returnId = ctn.ID;
                        break;
                    }
                }
            }
            // If no sibling matches at the current depth, 0 is returned, and a recursive call
            // passes that 0 up unchanged.
            return returnId;
        }
        #endregion
        private string GetPpCssSkinArrHelp(bool islevel, string cls, string id, string val, int tl, string txt, string txtweb,
            string valueStr, bool isEmpty, string noTxt)
        {
            // Fills the ten placeholders of the LANG_CM09010368 template in argument order.
            // Placeholder 0 is empty for nested rows (islevel true) and LANG_FILTER_TRANTOSET
            // otherwise. tl is the numeric width, 50 or 999 in this class, and isEmpty chooses
            // between two fixed constants for placeholder 8.
            string _front = AppLang.LANG_CM09010368;
            return string.Format(_front, islevel ? string.Empty : AppLang.LANG_FILTER_TRANTOSET, cls, id, val, tl, txt, txtweb, valueStr, isEmpty ? AppLang.LANG_GENERAL_STR_45672 : AppLang.LANG_GENERAL_STR_45671, noTxt);
        }
    }
}
