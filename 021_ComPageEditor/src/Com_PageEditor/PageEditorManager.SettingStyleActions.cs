/*
 * Handles two visual-editor requests that rewrite one module's markup inside a site page file:
 * saving the module's property settings, and saving its style class. Both methods check modify
 * permission, require the resolved page path to lie inside the application root and exist, read
 * the page through FileTextCache, locate the module block with TextManager and TempClear, record
 * history with TrackPhotoHistory and write the file back. SettingAction passes style requests on
 * to StyleAction and returns that JSON unchanged. Every outcome is an AjaxResult (or a WinResult
 * when permission is missing) serialized to JSON and passed through StringHelper.GetShort.
 */
using System.Collections.Generic;
using System;
using System.Data;
using System.Web.UI.WebControls;
using System.Web;
using System.IO;
using System.Text;
using Any;
using Any.Helper;
using Any.Com;
using Any.Config;
using Any.IO;
using Any.Engine;

namespace Com_PageEditor
{
    /// <summary>
    /// 网站可视化编辑管理类
    /// </summary>
    public partial class PageEditorManager : IWebStageToolbar, IWebStageTopbar, ILang, IPlugin, IRights
    {
        #region ■■模块操作
        /// <summary>
        /// 模块设置
        /// </summary>
        /// <param name="pagePathRel">页面路径</param>
        /// <param name="plgId">模块编程ID</param>
        /// <param name="paras">设置参数</param>
        public string SettingAction(string pagePathRel, string plgId, string paras)
        {
            // Permission gate for the whole method. When Modify() is false nothing is read or
            // written, and the caller receives a WinResult with code 2 and the login notice rather
            // than a code 0 error. All other outcomes also end in result, except the validation
            // returns inside the property loop, which serialize and return at once.
            bool isFull = pageEditorPermit.Modify();
            AjaxResult result = null;
            if (isFull)
            {
                // The relative path is resolved first so IsInsideSite can compare full paths.
                // Because of short-circuiting, File.Exists runs only for paths inside the root.
                // Either failure gives code 0 with a node-name message, and the page is not
                // touched.
                string pagePathAbs = IOHelper.GetAbsolutePath(pagePathRel);
                if (!IsInsideSite(pagePathAbs) || !File.Exists(pagePathAbs))
                {
                    result = new AjaxResult(0, GetNodeName(StringDecoder.GetString(-1346393455)));
                }
                else
                {
                    // Parsing, dictionary lookups, plugin execution and file I/O all run inside
                    // this try. Any exception becomes a code 0 result whose text combines a node
                    // name and ex.Message, so the failure reaches the client instead of escaping
                    // the method.
                    try
                    {
                        TextManager textManager = new TextManager();
                        System.Text.StringBuilder proBuilder = new System.Text.StringBuilder();
                        // Upper-casing here fixes the form of plgId for the rest of the method.
                        // The marker search, the module-code extraction, the block template,
                        // proValues, StyleAction and ExcuteModuleBase all receive the upper-case
                        // id.
                        plgId = plgId.ToUpper();
                        // A marker in plgId turns the call into a style change. paras is wrapped
                        // and parsed the same way as for properties, a single value becomes the
                        // style name, and StyleAction repeats the permission and path checks
                        // before writing.
                        if (-1 != plgId.IndexOf(StringDecoder.GetString(-1346389257)))
                        {
                            TempClear styleTemp = textManager.Test(StringDecoder.GetString(-1346400659) + paras + StringDecoder.GetString(-1346400649), StringDecoder.GetString(-1346400698));
                            string styleName = styleTemp.ThirdClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346400604)).ToString();

                            return StyleAction(pagePathRel, plgId, styleName);
                        }
                        // LoadAllMods must run before GetModules so the dictionary it returns is
                        // populated with the module definitions used below.
                        LoadAllMods();
                        Dictionary<string, ModuleNode> modules = ModuleManager.GetModules();
                        Dictionary<string, string> proValues = new Dictionary<string, string>();
                        FileTextCache fileCache = new FileTextCache();
                        string pageText = fileCache.ReadFileText(pagePathRel);
                        // The module code is what remains of plgId after two markers are removed,
                        // cut to three characters. If fewer than three remain, Substring throws.
                        // An unknown code makes the dictionary indexer below throw
                        // KeyNotFoundException. The catch turns either case into a code 0 result.
                        string moduleCode = plgId.Replace(StringDecoder.GetString(-1346389253), string.Empty).Replace(StringDecoder.GetString(-1346389257), string.Empty).Substring(0, 3);
                        ModuleNode module = modules[moduleCode];
                        // moduleTemp is the located block for this plgId. Every later read and
                        // replacement of the module's stored values goes through it, not through
                        // pageText.
                        TempClear moduleTemp = textManager.Test(pageText, string.Format(StringDecoder.GetString(-1346389310), plgId));
                        // proValues starts with plgId under a fixed key, then gets exactly one
                        // entry per property. Dictionary.Add throws on a duplicate key, so a
                        // repeated property name, or one equal to this fixed key, ends in the
                        // catch.
                        proValues.Add(StringDecoder.GetString(-1346400588), plgId);
                        string value = string.Empty;
                        string value2 = string.Empty;
                        string value3 = string.Empty;
                        string value4 = string.Empty;
                        string value5 = string.Empty;
                        string group = string.Empty;
                        string groups = string.Empty;
                        // paraTemp parses the submitted paras once. Every field is then pulled out
                        // with ThirdClear, using a fixed first argument and a key made of a fixed
                        // prefix, the property name and an optional suffix.
                        TempClear paraTemp = textManager.Test(StringDecoder.GetString(-1346400659) + paras + StringDecoder.GetString(-1346400649), StringDecoder.GetString(-1346400698));
                        // Properties are processed in ProList order. proBuilder collects a name, a
                        // separator, the encoded value and a terminator for each property that
                        // yields output. proValues receives the decoded value of every property,
                        // empty ones included. The value and group variables carry over between
                        // iterations and are reassigned before use.
                        foreach (ModuleProNode pro in module.ProList)
                        {
                            // groups must be cleared per property, or grid rows from one property
                            // would be appended to the next.
                            groups = string.Empty;
                            // All five variants are read up front for every property. Only the
                            // plain branch further down uses them as read here. The two grid
                            // branches re-read the fields they need under their own keys.
                            value = paraTemp.ThirdClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346400640) + pro.Name).ToString();
                            value2 = paraTemp.ThirdClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346400640) + pro.Name + StringDecoder.GetString(-1346400613)).ToString();
                            value3 = paraTemp.ThirdClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346400640) + pro.Name + StringDecoder.GetString(-1346400620)).ToString();
                            value4 = paraTemp.ThirdClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346400640) + pro.Name + StringDecoder.GetString(-1346400531)).ToString();
                            value5 = paraTemp.ThirdClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346400640) + pro.Name + StringDecoder.GetString(-1346400538)).ToString();
                            // These two property names are stored as grids of rows and cells
                            // rather than a single value. The name comparison is done on the
                            // lower-cased name.
                            if (StringDecoder.GetString(-1346400513) == pro.Name.ToLower() || StringDecoder.GetString(-1346400561) == pro.Name.ToLower())
                            {
                                // Which grid layout is used depends on the submission. If paras
                                // lacks this property's first suffixed key, the value is one
                                // packed string. Otherwise it is a series of numbered fields, read
                                // in groups of five.
                                if (-1 == paras.IndexOf(StringDecoder.GetString(-1346400640) + pro.Name + StringDecoder.GetString(-1346400613)))
                                {
                                    group = string.Empty;
                                    value = paraTemp.ThirdClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346400640) + pro.Name).ToString();
                                    if (!string.IsNullOrEmpty(value))
                                    {
                                        value = UrlHelper.GetUrlDecode(value);
                                        // The decoded packed value is split into rows on '|' and
                                        // each row into cells on ';'. For example, "a;b|c" gives
                                        // the rows "a;b" and "c", and the first row gives the
                                        // cells "a" and "b".
                                        string[] rows = value.Split('|');
                                        string[] cells = null;
                                        string cell = string.Empty;
                                        foreach (string row in rows)
                                        {
                                            cells = row.Split(';');
                                            group = string.Empty;
                                            foreach (string item in cells)
                                            {
                                                // Cells get the same replacement chain used for
                                                // every value in this method, plus two more steps.
                                                // The extra two replace the strings that are used
                                                // just below to join cells and to join rows, before
                                                // the cell is encoded.
                                                cell = item.Replace(StringDecoder.GetString(-1346400546), StringDecoder.GetString(-1346400554)).Replace(StringDecoder.GetString(-1346400989), StringDecoder.GetString(-1346400964)).Replace(StringDecoder.GetString(-1346400969), StringDecoder.GetString(-1346400964)).Replace(StringDecoder.GetString(-1346401009), StringDecoder.GetString(-1346401017)).Replace(StringDecoder.GetString(-1346401007), StringDecoder.GetString(-1346400919));
                                                // Cells are stored URL-encoded. proValues gets the
                                                // decoded form below.
                                                cell = UrlHelper.GetUrlEncode(cell);
                                                // Cells are joined with no leading joiner. The cells
                                                // x, y and z become x, joiner, y, joiner, z.
                                                group += (string.IsNullOrEmpty(group) ? string.Empty : StringDecoder.GetString(-1346401009)) + cell;
                                            }
                                            // Row groups are joined with a second joiner string.
                                            // An empty row still adds a joiner once groups is
                                            // non-empty, so row positions are kept.
                                            groups += (string.IsNullOrEmpty(groups) ? string.Empty : StringDecoder.GetString(-1346401007)) + group;
                                        }
                                    }
                                    // The property goes into proBuilder only when at least one
                                    // group was built. proValues still gets an entry either way,
                                    // empty when there are no groups.
                                    if (!string.IsNullOrEmpty(groups))
                                    {
                                        proBuilder.Append(pro.Name + StringDecoder.GetString(-1346400925) + groups + StringDecoder.GetString(-1346400901));
                                    }
                                    proValues.Add(pro.Name, string.IsNullOrEmpty(groups) ? string.Empty : UrlHelper.GetUrlDecode(groups));
                                }
                                else
                                {
                                    // Numbered layout. index takes the values 0, 5, …, 995, which
                                    // is 200 slots. A row starts with the bare property name at
                                    // index 0, and otherwise with the name plus a separator and
                                    // index+1. Its other four fields use index+2 to index+5. So
                                    // index 5 reads the numbers 6 to 10. The loop does not stop at
                                    // an empty slot, so all 200 are probed.
                                    for (int index = 0; index < 999; index += 5)
                                    {
                                        group = string.Empty;
                                        value = paraTemp.ThirdClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346400640) + pro.Name + (index == 0 ? string.Empty : StringDecoder.GetString(-1346400909) + (index + 1))).ToString();
                                        // A row is kept only when its first field is non-empty.
                                        // The remaining four fields are then always appended,
                                        // empty or not, so every kept row has exactly five cells
                                        // joined by four joiners.
                                        if (!string.IsNullOrEmpty(value))
                                        {
                                            value = UrlHelper.GetUrlDecode(value);
                                            // The first field of a row gets the full five-step
                                            // chain. Fields two to five get only the first three
                                            // steps, so the joiner strings inside them are not
                                            // replaced.
                                            value = value.Replace(StringDecoder.GetString(-1346400546), StringDecoder.GetString(-1346400554)).Replace(StringDecoder.GetString(-1346400989), StringDecoder.GetString(-1346400964)).Replace(StringDecoder.GetString(-1346400969), StringDecoder.GetString(-1346400964)).Replace(StringDecoder.GetString(-1346401009), StringDecoder.GetString(-1346401017)).Replace(StringDecoder.GetString(-1346401007), StringDecoder.GetString(-1346400919));
                                            value = UrlHelper.GetUrlEncode(value);
                                            group += (string.IsNullOrEmpty(group) ? string.Empty : StringDecoder.GetString(-1346401009)) + value;
                                            value2 = paraTemp.ThirdClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346400640) + pro.Name + StringDecoder.GetString(-1346400909) + (index + 2)).ToString();
                                            value2 = UrlHelper.GetUrlDecode(value2);
                                            value2 = value2.Replace(StringDecoder.GetString(-1346400546), StringDecoder.GetString(-1346400554)).Replace(StringDecoder.GetString(-1346400989), StringDecoder.GetString(-1346400964)).Replace(StringDecoder.GetString(-1346400969), StringDecoder.GetString(-1346400964));
                                            value2 = UrlHelper.GetUrlEncode(value2);
                                            group += (string.IsNullOrEmpty(group) ? string.Empty : StringDecoder.GetString(-1346401009)) + value2;
                                            value3 = paraTemp.ThirdClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346400640) + pro.Name + StringDecoder.GetString(-1346400909) + (index + 3)).ToString();
                                            value3 = UrlHelper.GetUrlDecode(value3);
                                            value3 = value3.Replace(StringDecoder.GetString(-1346400546), StringDecoder.GetString(-1346400554)).Replace(StringDecoder.GetString(-1346400989), StringDecoder.GetString(-1346400964)).Replace(StringDecoder.GetString(-1346400969), StringDecoder.GetString(-1346400964));
                                            value3 = UrlHelper.GetUrlEncode(value3);
                                            group += (string.IsNullOrEmpty(group) ? string.Empty : StringDecoder.GetString(-1346401009)) + value3;
                                            value4 = paraTemp.ThirdClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346400640) + pro.Name + StringDecoder.GetString(-1346400909) + (index + 4)).ToString();
                                            value4 = UrlHelper.GetUrlDecode(value4);
                                            value4 = value4.Replace(StringDecoder.GetString(-1346400546), StringDecoder.GetString(-1346400554)).Replace(StringDecoder.GetString(-1346400989), StringDecoder.GetString(-1346400964)).Replace(StringDecoder.GetString(-1346400969), StringDecoder.GetString(-1346400964));
                                            value4 = UrlHelper.GetUrlEncode(value4);
                                            group += (string.IsNullOrEmpty(group) ? string.Empty : StringDecoder.GetString(-1346401009)) + value4;
                                            value5 = paraTemp.ThirdClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346400640) + pro.Name + StringDecoder.GetString(-1346400909) + (index + 5)).ToString();
                                            value5 = UrlHelper.GetUrlDecode(value5);
                                            value5 = value5.Replace(StringDecoder.GetString(-1346400546), StringDecoder.GetString(-1346400554)).Replace(StringDecoder.GetString(-1346400989), StringDecoder.GetString(-1346400964)).Replace(StringDecoder.GetString(-1346400969), StringDecoder.GetString(-1346400964));
                                            value5 = UrlHelper.GetUrlEncode(value5);
                                            group += (string.IsNullOrEmpty(group) ? string.Empty : StringDecoder.GetString(-1346401009)) + value5;
                                            // Each finished five-cell row is appended to groups
                                            // with the row joiner, as in the packed layout.
                                            groups += (string.IsNullOrEmpty(groups) ? string.Empty : StringDecoder.GetString(-1346401007)) + group;
                                        }
                                    }
                                    if (!string.IsNullOrEmpty(groups))
                                    {
                                        proBuilder.Append(pro.Name + StringDecoder.GetString(-1346400925) + groups + StringDecoder.GetString(-1346400901));
                                    }
                                    // As in the packed layout, proValues receives the URL-decoded
                                    // joined string, or empty when no row had a first field.
                                    proValues.Add(pro.Name, string.IsNullOrEmpty(groups) ? string.Empty : UrlHelper.GetUrlDecode(groups));
                                }
                            }
                            else
                            {
                                // One property name gets content checks before the general
                                // handling. Its decoded, lower-cased value is counted for 24
                                // substrings, and the counts are compared in pairs.
                                if (StringDecoder.GetString(-1346400949) == pro.Name.ToLower())
                                {
                                    string script = UrlHelper.GetUrlDecode(value);
                                    if (!string.IsNullOrEmpty(script))
                                    {
                                        script = script.ToLower();
                                        int count1 = StringHelper.GetCount(script, StringDecoder.GetString(-1346400954));
                                        int count2 = StringHelper.GetCount(script, StringDecoder.GetString(-1346400930));
                                        int count3 = StringHelper.GetCount(script, StringDecoder.GetString(-1346400938));
                                        int count4 = StringHelper.GetCount(script, StringDecoder.GetString(-1346400849));
                                        int count5 = StringHelper.GetCount(script, StringDecoder.GetString(-1346400838));
                                        int count6 = StringHelper.GetCount(script, StringDecoder.GetString(-1346400843));
                                        int count7 = StringHelper.GetCount(script, StringDecoder.GetString(-1346400894));
                                        int count8 = StringHelper.GetCount(script, StringDecoder.GetString(-1346400866));
                                        int count9 = StringHelper.GetCount(script, StringDecoder.GetString(-1346400788));
                                        int count10 = StringHelper.GetCount(script, StringDecoder.GetString(-1346400775));
                                        int count11 = StringHelper.GetCount(script, StringDecoder.GetString(-1346400824));
                                        int count12 = StringHelper.GetCount(script, StringDecoder.GetString(-1346400830));
                                        int count13 = StringHelper.GetCount(script, StringDecoder.GetString(-1346400802));
                                        int count14 = StringHelper.GetCount(script, StringDecoder.GetString(-1346401240));
                                        int count15 = StringHelper.GetCount(script, StringDecoder.GetString(-1346401244));
                                        int count16 = StringHelper.GetCount(script, StringDecoder.GetString(-1346401218));
                                        int count17 = StringHelper.GetCount(script, StringDecoder.GetString(-1346401271));
                                        int count18 = StringHelper.GetCount(script, StringDecoder.GetString(-1346401273));
                                        int count19 = StringHelper.GetCount(script, StringDecoder.GetString(-1346401257));
                                        int count20 = StringHelper.GetCount(script, StringDecoder.GetString(-1346401183));
                                        int count21 = StringHelper.GetCount(script, StringDecoder.GetString(-1346401155));
                                        int count22 = StringHelper.GetCount(script, StringDecoder.GetString(-1346401161));
                                        int count23 = StringHelper.GetCount(script, StringDecoder.GetString(-1346401213));
                                        int count24 = StringHelper.GetCount(script, StringDecoder.GetString(-1346401185));
                                        // The pairs are checked from the last pair back to the
                                        // first. The first unequal pair returns that pair's
                                        // message immediately, so no file is written. For example,
                                        // if count23 is 2 and count24 is 1, that message is
                                        // returned even when other pairs also differ.
                                        if (count23 != count24)
                                        {
                                            result = new AjaxResult(0, StringDecoder.GetString(-1346401107));
                                            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                                        }
                                        if (count21 != count22)
                                        {
                                            result = new AjaxResult(0, StringDecoder.GetString(-1346401124));
                                            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                                        }
                                        if (count19 != count20)
                                        {
                                            result = new AjaxResult(0, StringDecoder.GetString(-1346401033));
                                            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                                        }
                                        if (count17 != count18)
                                        {
                                            result = new AjaxResult(0, StringDecoder.GetString(-1346401502));
                                            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                                        }
                                        if (count15 != count16)
                                        {
                                            result = new AjaxResult(0, StringDecoder.GetString(-1346401515));
                                            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                                        }
                                        if (count13 != count14)
                                        {
                                            result = new AjaxResult(0, StringDecoder.GetString(-1346401458));
                                            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                                        }
                                        if (count11 != count12)
                                        {
                                            result = new AjaxResult(0, StringDecoder.GetString(-1346401351));
                                            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                                        }
                                        if (count9 != count10)
                                        {
                                            result = new AjaxResult(0, StringDecoder.GetString(-1346401388));
                                            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                                        }
                                        if (count7 != count8)
                                        {
                                            result = new AjaxResult(0, StringDecoder.GetString(-1346401339));
                                            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                                        }
                                        if (count5 != count6)
                                        {
                                            result = new AjaxResult(0, StringDecoder.GetString(-1346401740));
                                            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                                        }
                                        if (count3 != count4)
                                        {
                                            result = new AjaxResult(0, StringDecoder.GetString(-1346401695));
                                            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                                        }
                                        if (count1 != count2)
                                        {
                                            result = new AjaxResult(0, StringDecoder.GetString(-1346401702));
                                            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                                        }
                                    }
                                    // This check runs even when the value is empty. Any of three
                                    // substrings in the lower-cased decoded value rejects the
                                    // request. The general branch below repeats the same
                                    // three-substring check with a different message, so this
                                    // property gets the first message.
                                    string decoded = UrlHelper.GetUrlDecode(value);
                                    if (-1 != decoded.ToLower().IndexOf(StringDecoder.GetString(-1346401651)) || -1 != decoded.ToLower().IndexOf(StringDecoder.GetString(-1346401636)) || -1 != decoded.ToLower().IndexOf(StringDecoder.GetString(-1346401557)))
                                    {
                                        result = new AjaxResult(0, StringDecoder.GetString(-1346401541));
                                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                                    }
                                }
                                // The plain path runs for a non-empty value, or always for one
                                // specially named property. Any other property with an empty value
                                // skips it and only receives an empty proValues entry.
                                if (!string.IsNullOrEmpty(value) || StringDecoder.GetString(-1346402034) == pro.Name.ToLower())
                                {
                                    // The main value is decoded, checked for the same three
                                    // substrings, passed through the three-step replacement chain
                                    // and encoded again. Each suffixed variant below goes through
                                    // the same steps.
                                    value = UrlHelper.GetUrlDecode(value);
                                    if (-1 != value.ToLower().IndexOf(StringDecoder.GetString(-1346401651)) || -1 != value.ToLower().IndexOf(StringDecoder.GetString(-1346401636)) || -1 != value.ToLower().IndexOf(StringDecoder.GetString(-1346401557)))
                                    {
                                        result = new AjaxResult(0, StringDecoder.GetString(-1346402017));
                                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                                    }
                                    value = value.Replace(StringDecoder.GetString(-1346400546), StringDecoder.GetString(-1346400554)).Replace(StringDecoder.GetString(-1346400989), StringDecoder.GetString(-1346400964)).Replace(StringDecoder.GetString(-1346400969), StringDecoder.GetString(-1346400964));
                                    value = UrlHelper.GetUrlEncode(value);
                                    // Suffixed variants are appended with the group joiner only
                                    // when non-empty, so their positions shift when one is
                                    // missing. For example, if the second is empty and the third
                                    // is "c", the result is the value, the joiner and "c".
                                    if (!string.IsNullOrEmpty(value2))
                                    {
                                        value2 = UrlHelper.GetUrlDecode(value2);
                                        value2 = value2.Replace(StringDecoder.GetString(-1346400546), StringDecoder.GetString(-1346400554)).Replace(StringDecoder.GetString(-1346400989), StringDecoder.GetString(-1346400964)).Replace(StringDecoder.GetString(-1346400969), StringDecoder.GetString(-1346400964));
                                        value2 = UrlHelper.GetUrlEncode(value2);
                                        value = value + StringDecoder.GetString(-1346401007) + value2;
                                    }
                                    if (!string.IsNullOrEmpty(value3))
                                    {
                                        value3 = UrlHelper.GetUrlDecode(value3);
                                        value3 = value3.Replace(StringDecoder.GetString(-1346400546), StringDecoder.GetString(-1346400554)).Replace(StringDecoder.GetString(-1346400989), StringDecoder.GetString(-1346400964)).Replace(StringDecoder.GetString(-1346400969), StringDecoder.GetString(-1346400964));
                                        value3 = UrlHelper.GetUrlEncode(value3);
                                        value = value + StringDecoder.GetString(-1346401007) + value3;
                                    }
                                    // For the specially named property the fourth variant is
                                    // appended even when empty, so that slot is always present for
                                    // it.
                                    if (!string.IsNullOrEmpty(value4) || StringDecoder.GetString(-1346402034) == pro.Name.ToLower())
                                    {
                                        value4 = UrlHelper.GetUrlDecode(value4);
                                        value4 = value4.Replace(StringDecoder.GetString(-1346400546), StringDecoder.GetString(-1346400554)).Replace(StringDecoder.GetString(-1346400989), StringDecoder.GetString(-1346400964)).Replace(StringDecoder.GetString(-1346400969), StringDecoder.GetString(-1346400964));
                                        value4 = UrlHelper.GetUrlEncode(value4);
                                        value = value + StringDecoder.GetString(-1346401007) + value4;
                                    }
                                    if (!string.IsNullOrEmpty(value5))
                                    {
                                        value5 = UrlHelper.GetUrlDecode(value5);
                                        value5 = value5.Replace(StringDecoder.GetString(-1346400546), StringDecoder.GetString(-1346400554)).Replace(StringDecoder.GetString(-1346400989), StringDecoder.GetString(-1346400964)).Replace(StringDecoder.GetString(-1346400969), StringDecoder.GetString(-1346400964));
                                        value5 = UrlHelper.GetUrlEncode(value5);
                                        value = value + StringDecoder.GetString(-1346401007) + value5;
                                    }
                                    // A module may not link to its own page. The comparison
                                    // ignores case, and the break leaves the loop with result set,
                                    // so the save block after the loop is skipped.
                                    if (StringDecoder.GetString(-1346401960) == pro.Name.ToUpper() && value.ToUpper() == pagePathRel.ToUpper())
                                    {
                                        result = new AjaxResult(0, GetNodeName(StringDecoder.GetString(-1346393355)));
                                        break;
                                    }
                                    // Properties whose name contains this marker have their value
                                    // lower-cased before it goes into proBuilder.
                                    if (!string.IsNullOrEmpty(pro.Name) && -1 != pro.Name.IndexOf(StringDecoder.GetString(-1346392547)))
                                    {
                                        value = value.ToLower();
                                    }
                                    proBuilder.Append(pro.Name + StringDecoder.GetString(-1346400925) + value + StringDecoder.GetString(-1346400901));
                                }
                                // The same lower-casing is applied to the value that goes into
                                // proValues. This runs whether or not the plain-path block above
                                // was entered.
                                if (!string.IsNullOrEmpty(pro.Name) && -1 != pro.Name.IndexOf(StringDecoder.GetString(-1346392547)))
                                {
                                    value = value.ToLower();
                                }
                                // proValues stores the decoded form. When the plain-path block was
                                // skipped, value is empty here, so the entry is empty.
                                proValues.Add(pro.Name, string.IsNullOrEmpty(value) ? string.Empty : UrlHelper.GetUrlDecode(value));
                            }
                        }
                        // The save stage runs only if the loop ended without the self-link result.
                        // The validation failures inside the loop have already returned.
                        if (null == result)
                        {
                            if (proBuilder.Length != 0)
                            {
                                // The last character of proBuilder is removed. That character
                                // belongs to the terminator appended after the last property. The
                                // length check avoids Remove(-1, 1), which would throw on an empty
                                // builder.
                                proBuilder = proBuilder.Remove(proBuilder.Length - 1, 1);
                            }
                            // pageText takes the result of each replacement below. Each starts from
                            // moduleTemp again, so only the value assigned last is written.
                            pageText = moduleTemp.Second(StringDecoder.GetString(-1346389699), proBuilder.ToString()).ToString();
                            // These two values are read from the block as it stands in the file,
                            // before the new settings replace them. They are passed to the plugin
                            // method and to ExcuteModuleBase.
                            string savedValue1 = moduleTemp.Second(StringDecoder.GetString(-1346401961)).ToString();
                            string savedValue2 = moduleTemp.Second(StringDecoder.GetString(-1346401885)).ToString();
                            // Each block field below follows the same pattern: read from paras,
                            // URL-decode, apply the three-step replacement chain, keep the decoded
                            // text as paraValueN for the plugin and the renderer, then encode it
                            // for the page.
                            value = paraTemp.ThirdClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346401872)).ToString();
                            value = UrlHelper.GetUrlDecode(value);
                            value = value.Replace(StringDecoder.GetString(-1346400546), StringDecoder.GetString(-1346400554)).Replace(StringDecoder.GetString(-1346400989), StringDecoder.GetString(-1346400964)).Replace(StringDecoder.GetString(-1346400969), StringDecoder.GetString(-1346400964));
                            string paraValue1 = value;
                            value = UrlHelper.GetUrlEncode(value);
                            pageText = moduleTemp.Second(StringDecoder.GetString(-1346389856), value).ToString();
                            value = paraTemp.ThirdClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346401917)).ToString();
                            value = UrlHelper.GetUrlDecode(value);
                            value = value.Replace(StringDecoder.GetString(-1346400546), StringDecoder.GetString(-1346400554)).Replace(StringDecoder.GetString(-1346400989), StringDecoder.GetString(-1346400964)).Replace(StringDecoder.GetString(-1346400969), StringDecoder.GetString(-1346400964));
                            string paraValue2 = value;
                            value = UrlHelper.GetUrlEncode(value);
                            pageText = moduleTemp.Second(StringDecoder.GetString(-1346389648), value).ToString();
                            // Three fields are joined with the group joiner only when the first is
                            // non-empty. If the first is empty, the stored value is empty and the
                            // second and third fields are ignored.
                            string firstPart1 = paraTemp.ThirdClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346401897)).ToString();
                            string joined1;
                            if (!string.IsNullOrEmpty(firstPart1))
                            {
                                joined1 = firstPart1
                                    + StringDecoder.GetString(-1346401007)
                                    + paraTemp.ThirdClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346401797)).ToString()
                                    + StringDecoder.GetString(-1346401007)
                                    + paraTemp.ThirdClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346401855)).ToString();
                            }
                            else
                            {
                                joined1 = string.Empty;
                            }
                            value = joined1;
                            value = UrlHelper.GetUrlDecode(value);
                            value = value.Replace(StringDecoder.GetString(-1346400546), StringDecoder.GetString(-1346400554)).Replace(StringDecoder.GetString(-1346400989), StringDecoder.GetString(-1346400964)).Replace(StringDecoder.GetString(-1346400969), StringDecoder.GetString(-1346400964));
                            string paraValue3 = value;
                            value = UrlHelper.GetUrlEncode(value);
                            pageText = moduleTemp.Second(StringDecoder.GetString(-1346389617), value).ToString();
                            value = paraTemp.ThirdClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346401833)).ToString();
                            value = UrlHelper.GetUrlDecode(value);
                            value = value.Replace(StringDecoder.GetString(-1346400546), StringDecoder.GetString(-1346400554)).Replace(StringDecoder.GetString(-1346400989), StringDecoder.GetString(-1346400964)).Replace(StringDecoder.GetString(-1346400969), StringDecoder.GetString(-1346400964));
                            string paraValue4 = value;
                            value = UrlHelper.GetUrlEncode(value);
                            pageText = moduleTemp.Second(StringDecoder.GetString(-1346389525), value).ToString();
                            // Same three-part rule as above, with a different set of keys.
                            string firstPart2 = paraTemp.ThirdClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346402246)).ToString();
                            string joined2;
                            if (!string.IsNullOrEmpty(firstPart2))
                            {
                                joined2 = firstPart2
                                    + StringDecoder.GetString(-1346401007)
                                    + paraTemp.ThirdClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346402291)).ToString()
                                    + StringDecoder.GetString(-1346401007)
                                    + paraTemp.ThirdClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346402286)).ToString();
                            }
                            else
                            {
                                joined2 = string.Empty;
                            }
                            value = joined2;
                            value = UrlHelper.GetUrlDecode(value);
                            value = value.Replace(StringDecoder.GetString(-1346400546), StringDecoder.GetString(-1346400554)).Replace(StringDecoder.GetString(-1346400989), StringDecoder.GetString(-1346400964)).Replace(StringDecoder.GetString(-1346400969), StringDecoder.GetString(-1346400964));
                            string paraValue5 = value;
                            value = UrlHelper.GetUrlEncode(value);
                            pageText = moduleTemp.Second(StringDecoder.GetString(-1346389515), value).ToString();
                            value = paraTemp.ThirdClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346402201)).ToString();
                            // Here the value is lower-cased before decoding, so both paraValue6
                            // and the stored text are lower case.
                            value = UrlHelper.GetUrlDecode(value.ToLower());
                            value = value.Replace(StringDecoder.GetString(-1346400546), StringDecoder.GetString(-1346400554)).Replace(StringDecoder.GetString(-1346400989), StringDecoder.GetString(-1346400964)).Replace(StringDecoder.GetString(-1346400969), StringDecoder.GetString(-1346400964));
                            string paraValue6 = value;
                            value = UrlHelper.GetUrlEncode(value);
                            pageText = moduleTemp.Second(StringDecoder.GetString(-1346389537), value).ToString();
                            value = paraTemp.ThirdClear(StringDecoder.GetString(-1346400600), StringDecoder.GetString(-1346402230)).ToString();
                            value = UrlHelper.GetUrlDecode(value);
                            value = value.Replace(StringDecoder.GetString(-1346400546), StringDecoder.GetString(-1346400554)).Replace(StringDecoder.GetString(-1346400989), StringDecoder.GetString(-1346400964)).Replace(StringDecoder.GetString(-1346400969), StringDecoder.GetString(-1346400964));
                            string paraValue7 = value;
                            value = UrlHelper.GetUrlEncode(value);
                            pageText = moduleTemp.Second(StringDecoder.GetString(-1346389863), value).ToString();
                            // The plugin is chosen by the module's PluginName. It receives the
                            // module ID, the two earlier block values, paraValue1, paraValue2,
                            // paraValue6, proValues and an empty dictionary. It runs before the
                            // empty-text check, so it runs even when nothing is saved. A null
                            // return makes the later ToString throw, which ends in the catch.
                            PluginManager pluginManager = new PluginManager(module.PluginName);
                            object pluginResult = pluginManager.ExcuteMethod(StringDecoder.GetString(-1346402222), true, true, string.Empty, string.Empty, module.ID, savedValue1, savedValue2, paraValue1, paraValue2, paraValue6, proValues, new Dictionary<string, string>());
                            // An empty page text after the replacements is treated as a failure,
                            // and the file is left unchanged.
                            if (string.IsNullOrEmpty(pageText))
                            {
                                result = new AjaxResult(0, GetNodeName(StringDecoder.GetString(-1346392606)));
                            }
                            else
                            {
                                // History is recorded before the overwrite. The success result
                                // carries the rendered output of ExcuteModuleBase, built from the
                                // new values and the plugin's result.
                                TrackPhotoHistory(pagePathRel, pageText);
                                fileCache.WriteFileText(pagePathRel, pageText, true);
                                result = new AjaxResult(1, ExcuteModuleBase(true, plgId, savedValue1, savedValue2, paraValue1, paraValue2, paraValue3, paraValue4, paraValue5, paraValue6, pluginResult.ToString(), paraValue7, string.Empty, string.Empty));
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // The format string combines a node name and the exception message, so the
                        // client sees why the save failed.
                        result = new AjaxResult(0, string.Format(StringDecoder.GetString(-1346402129), GetNodeName(StringDecoder.GetString(-1346392207)), ex.Message));
                    }
                }
            }
            else
            {
                // Code 2 tells the client to show the login notice rather than an ordinary error.
                result = new WinResult(2, BuildLoginNotice());
            }
            // Single exit for the non-early paths. Whichever result was set is serialized and
            // shortened here.
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
        }
        #endregion

        #region ■■样式操作
        /// <summary>
        /// 样式设置
        /// </summary>
        /// <param name="pagePathRel">页面路径</param>
        /// <param name="plgId">模块编程ID</param>
        /// <param name="className">样式名称</param>
        public string StyleAction(string pagePathRel, string plgId, string className)
        {
            // Same permission and path checks as SettingAction. When called from SettingAction
            // they run a second time.
            bool isFull = pageEditorPermit.Modify();
            AjaxResult result = null;
            if (isFull)
            {
                string pagePathAbs = IOHelper.GetAbsolutePath(pagePathRel);
                if (!IsInsideSite(pagePathAbs) || !File.Exists(pagePathAbs))
                {
                    result = new AjaxResult(0, GetNodeName(StringDecoder.GetString(-1346393455)));
                }
                else
                {
                    try
                    {
                        LoadAllMods();
                        TextManager textManager = new TextManager();
                        FileTextCache fileCache = new FileTextCache();
                        string pageText = fileCache.ReadFileText(pagePathRel);
                        string moduleCode = plgId.Replace(StringDecoder.GetString(-1346389253), string.Empty).Replace(StringDecoder.GetString(-1346389257), string.Empty).Substring(0, 3);
                        // The block is located with a template formatted with plgId. This template
                        // differs from the one SettingAction uses for properties.
                        TempClear moduleTemp = textManager.Test(pageText, string.Format(StringDecoder.GetString(-1346390449), plgId));
                        // An empty className writes a fixed value. Otherwise className is written
                        // after a fixed prefix.
                        pageText = moduleTemp.Second(StringDecoder.GetString(-1346390445), string.IsNullOrEmpty(className) ? StringDecoder.GetString(-1346390387) : StringDecoder.GetString(-1346390353) + className).ToString();
                        // An empty result from the replacement counts as a failure, and nothing is
                        // written.
                        if (string.IsNullOrEmpty(pageText))
                        {
                            result = new AjaxResult(0, GetNodeName(StringDecoder.GetString(-1346392547)));
                        }
                        else
                        {
                            // History is recorded before writing. The success result carries
                            // className as its extra value, so the client learns which style was
                            // applied.
                            TrackPhotoHistory(pagePathRel, pageText);
                            fileCache.WriteFileText(pagePathRel, pageText, true);
                            result = new AjaxResult(1, string.Empty, className);
                        }
                    }
                    catch
                    {
                        // Every exception gives the same message as an empty result, with no
                        // exception details.
                        result = new AjaxResult(0, GetNodeName(StringDecoder.GetString(-1346392547)));
                    }
                }
            }
            else
            {
                // Same code 2 login notice as in SettingAction.
                result = new WinResult(2, BuildLoginNotice());
            }
            // Both the success and failure results are serialized and shortened the same way.
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
        }

        /// <summary>
        /// Returns true only when the fully resolved path lies under the application root. The
        /// comparison ignores case. Any exception during resolution yields false, which callers
        /// report as a path error.
        /// </summary>
        private static bool IsInsideSite(string absolutePath)
        {
            try
            {
                // The root is normalized with GetFullPath so that both sides of the comparison use
                // the same form.
                string root = Path.GetFullPath(HttpRuntime.AppDomainAppPath);
                // Ending the root with a separator makes the prefix test match whole directory
                // names. For example, with root "D:\web\", the path "D:\website\a.htm" fails.
                // Without the separator, "D:\web" would be a prefix of it.
                if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    root += Path.DirectorySeparatorChar;
                }
                // GetFullPath resolves "." and ".." segments before the test. For example,
                // "D:\web\..\other\a.htm" becomes "D:\other\a.htm", which fails.
                string full = Path.GetFullPath(absolutePath);
                return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                // Exceptions, such as those GetFullPath raises for invalid path characters, lead
                // to rejection rather than to the page being edited.
                return false;
            }
        }
        #endregion
    }
}
