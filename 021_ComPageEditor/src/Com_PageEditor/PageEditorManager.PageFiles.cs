/*
 * Handles editor requests that change site pages on disk: page-level values, module settings, and
 * the creation, copying and deletion of .aspx pages, plus an edit-mode switch passed to a plugin.
 * Each public method first asks pageEditorPermit for the matching right (Modify, Create or
 * Delete). When that is refused it returns code 2 with BuildLoginNotice text; otherwise it
 * validates input and hands the work to PageFileService, FileTextCache or a PluginManager. Code 1
 * means success and code 0 means failure, and every result is serialised to JSON and passed
 * through StringHelper.GetShort. Paths that rewrite a page call TrackPhotoHistory before
 * FileTextCache.WriteFileText. Successful create, copy and delete calls also return the page list
 * rebuilt by BuildPageTree.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using System.Web;
using System.Data.OleDb;
using System.Collections.Generic;
using Any;
using Any.Arithmetic.Tree;
using Any.Com;
using Com_User;
using Any.Core;
using Any.Engine;
using Any.Model;
using Any.Helper;
using ORM = Any.Core.ORM;
 
namespace Com_PageEditor
{
    /// <summary>
    /// 页面编辑管理器
    /// </summary>
    public partial class PageEditorManager : IWebStageToolbar, IWebStageTopbar, ILang, IPlugin, IRights
    {
        /// <summary>
        /// 修改页面内容
        /// </summary>
        /// <param name="rootPath"></param>
        /// <param name="pagePathRel"></param>
        /// <param name="key"></param>
        /// <param name="val"></param>
        /// <param name="addValJson"></param>
        /// <returns></returns>
        public string ModifyPage(string rootPath, string pagePathRel, string key, string val, string addValJson)
        {
            // Editing a page needs the Modify right. A refusal skips all validation and file work
            // and yields code 2, so the client can tell a permission problem from a failed edit.
            bool ret = this.pageEditorPermit.Modify();
            AjaxResult result = null;

            #region 校验
            if (ret)
            {
                // The path must be non-empty and must resolve inside the application root.
                // Otherwise the request fails with code 0 before any service is created or any
                // file is read.
                if (!string.IsNullOrEmpty(pagePathRel) && IsUnderSiteRoot(pagePathRel))
                {
                    // Every PageFileService call below passes an empty string as its first
                    // argument. Each call returns a string: the new page text to write, a special
                    // marker compared below, or null or empty on failure.
                    PageFileService moduleMgr = new PageFileService();
                    string retVal = null;
                    // The key picks the single field to change. A key that matches no branch
                    // leaves retVal null, which is reported as a failure further down.
                    switch (key)
                    {
                        case "EDIT_SITE_TITLE"://应用名称 
                            // The 100-character limit is checked on the raw text, before HTML
                            // encoding. The stored text can therefore be longer, since "<" becomes
                            // "&lt;". Over-long input leaves retVal null, which is reported as
                            // failure.
                            retVal = 100 < val.Length ? null : moduleMgr.SetFirstValue(string.Empty, pagePathRel, HttpUtility.HtmlEncode(val));
                            break;
                        case "EDIT_PAGE_TITLE"://应用名称
                            // The page title follows the same 100-character rule as the site
                            // title, but it is stored through SetAttributeValue.
                            retVal = 100 < val.Length ? null : moduleMgr.SetAttributeValue(string.Empty, pagePathRel, HttpUtility.HtmlEncode(val));
                            break;
                        case "EDIT_PAGE_DESCRIPTION"://应用描述
                            // The description allows up to 200 raw characters before encoding and
                            // is stored through SetNestedValue.
                            retVal = 200 < val.Length ? null : moduleMgr.SetNestedValue(string.Empty, pagePathRel, HttpUtility.HtmlEncode(val));
                            break;
                        case "EDIT_PAGE_HEIGHT":////页面高度
                            // If TryParse fails, height stays 0, which is below 200, so
                            // non-numeric input is rejected as well. The accepted range is 200 to
                            // 2000 inclusive: "1500" passes, while "199", "2001" and "abc" fail.
                            int height = 0;
                            int.TryParse(val, out height);
                            // SavePageSettings takes height, width and link in its last three
                            // positions. Only the one being edited is given and the other two are
                            // null. The raw string val is saved, not the parsed number.
                            retVal = 2000 < height || 200 > height ? null : moduleMgr.SavePageSettings(string.Empty, pagePathRel, val, null, null);
                            break;
                        case "EDIT_PAGE_LINK":///页面链接名
                            // The link name is passed through without any length or content check.
                            retVal = moduleMgr.SavePageSettings(string.Empty, pagePathRel, null, null, val);
                            break;
                        case "EDIT_PAGE_WIDTH"://页面宽度
                            int width = 0;
                            int.TryParse(val, out width);
                            // Width is accepted from 1 to 200, or as the exact text "auto", which
                            // fails to parse and so yields 0. "0" is rejected because it is 0
                            // without being "auto", "250" fails the upper bound, and "-5" fails
                            // the lower one.
                            retVal = 200 < width || 0 > width || (0 == width && "auto" != val) ? null : moduleMgr.SavePageSettings(string.Empty, pagePathRel, null, val, null);
                            break;
                        case "INNERNAVIGATION_ADD":///内置导航(添加)
                            // Here val only chooses the variant. The actual data comes from
                            // addValJson, as a Tag for the inner form or a PageSummary for the
                            // outer one. Any other val leaves retVal null.
                            if ("mod-innernavigation-inner" == val)
                            {
                                Tag innerNavigation = ConvertHelper.GetObjectFromJson<Tag>(addValJson);
                                // The boolean selects the inner (true, Tag) or outer (false,
                                // PageSummary) form of ApplyStyleToFile. The argument for the form
                                // not in use is always null.
                                retVal = moduleMgr.ApplyStyleToFile(string.Empty, pagePathRel, true, innerNavigation, null);
                            }
                            else if ("mod-innernavigation-outer" == val)
                            {
                                PageSummary outerNavigation = ConvertHelper.GetObjectFromJson<PageSummary>(addValJson);
                                retVal = moduleMgr.ApplyStyleToFile(string.Empty, pagePathRel, false, null, outerNavigation);
                            }
                            break;
                        case "INNERNAVIGATION_ADD_HOMENAME"://主导航名
                            // Each of these three keys builds a Tag with only one of its three
                            // constructor positions filled (name, URL or title, in that order) and
                            // the rest null.
                            Tag homeInnerNav = new Tag(val, null, null);
                            retVal = moduleMgr.ApplyStyleToFile(string.Empty, pagePathRel, true, homeInnerNav,null);
                            break;
                        case "INNERNAVIGATION_ADD_HOMEURL":///主导航URL
                            Tag homeInnerNav1 = new Tag(null, val, null);
                            retVal = moduleMgr.ApplyStyleToFile(string.Empty, pagePathRel, true, homeInnerNav1, null);
                            break;
                        case "INNERNAVIGATION_ADD_HOMETITLE"://主导航标题
                            Tag homeInnerNav2 = new Tag(null, null, val);
                            retVal = moduleMgr.ApplyStyleToFile(string.Empty, pagePathRel, true, homeInnerNav2, null);
                            break;
                        case "INNERNAVIGATION_ADD_NAME"://内部导航名
                            // These three keys mirror the Tag cases but use PageSummary with the
                            // false flag. Each fills only one of the three positions.
                            PageSummary outerNav = new PageSummary(val,null,null);
                            retVal = moduleMgr.ApplyStyleToFile(string.Empty, pagePathRel, false, null, outerNav);
                            break;
                        case "INNERNAVIGATION_ADD_URL"://内部导航URL
                            PageSummary outerNav1 = new PageSummary(null,val,null);
                            retVal = moduleMgr.ApplyStyleToFile(string.Empty, pagePathRel, false, null, outerNav1);
                            break;
                        case "INNERNAVIGATION_ADD_TITLE"://内部导航标题
                            PageSummary outerNav2 = new PageSummary(null,null,val);
                            retVal = moduleMgr.ApplyStyleToFile(string.Empty, pagePathRel, false, null, outerNav2);
                            break;
                        default:
                            // The remaining keys are compared against decoded constants and follow
                            // the same pattern with ApplyInputField and ApplyInputSpec. In each
                            // group, the first key uses val to pick outer (false, null) or inner
                            // (true, object parsed from addValJson). Each later key fills exactly
                            // one of the five constructor positions.
                            if (StringDecoder.GetString(-1346403899) == key)
                            {
                                if ("mod-innernavigation-outer" == val)
                                {
                                    // The outer form passes false with a null InputField, so no
                                    // JSON is read for it.
                                    retVal = moduleMgr.ApplyInputField(string.Empty, pagePathRel, false, (InputField)null);
                                }
                                else if ("mod-innernavigation-inner" == val)
                                {
                                    InputField inputField = ConvertHelper.GetObjectFromJson<InputField>(addValJson);
                                    retVal = moduleMgr.ApplyInputField(string.Empty, pagePathRel, true, inputField);
                                }
                            }
                            else if (StringDecoder.GetString(-1346404308) == key)
                            {
                                // The keys in this chain fill InputField positions 1, 3, 2, 4 and
                                // 5 in that order, so the position depends on the matched key and
                                // not on its place in the chain.
                                retVal = moduleMgr.ApplyInputField(string.Empty, pagePathRel, true, new InputField(val, null, null, null, null));
                            }
                            else if (StringDecoder.GetString(-1346404289) == key)
                            {
                                retVal = moduleMgr.ApplyInputField(string.Empty, pagePathRel, true, new InputField(null, null, val, null, null));
                            }
                            else if (StringDecoder.GetString(-1346404346) == key)
                            {
                                retVal = moduleMgr.ApplyInputField(string.Empty, pagePathRel, true, new InputField(null, val, null, null, null));
                            }
                            else if (StringDecoder.GetString(-1346404245) == key)
                            {
                                retVal = moduleMgr.ApplyInputField(string.Empty, pagePathRel, true, new InputField(null, null, null, val, null));
                            }
                            else if (StringDecoder.GetString(-1346404237) == key)
                            {
                                retVal = moduleMgr.ApplyInputField(string.Empty, pagePathRel, true, new InputField(null, null, null, null, val));
                            }
                            else if (StringDecoder.GetString(-1346404258) == key)
                            {
                                if ("mod-innernavigation-outer" == val)
                                {
                                    // The outer form of ApplyInputSpec likewise takes false and a
                                    // null InputSpec, and addValJson is ignored.
                                    retVal = moduleMgr.ApplyInputSpec(string.Empty, pagePathRel, false, (InputSpec)null);
                                }
                                else if ("mod-innernavigation-inner" == val)
                                {
                                    InputSpec inputSpec = ConvertHelper.GetObjectFromJson<InputSpec>(addValJson);
                                    retVal = moduleMgr.ApplyInputSpec(string.Empty, pagePathRel, true, inputSpec);
                                }
                            }
                            else if (StringDecoder.GetString(-1346404187) == key)
                            {
                                // As with InputField, the InputSpec keys fill positions 1, 3, 2, 4
                                // and 5 in chain order, each with val and nulls elsewhere.
                                retVal = moduleMgr.ApplyInputSpec(string.Empty, pagePathRel, true, new InputSpec(val, null, null, null, null));
                            }
                            else if (StringDecoder.GetString(-1346404216) == key)
                            {
                                retVal = moduleMgr.ApplyInputSpec(string.Empty, pagePathRel, true, new InputSpec(null, null, val, null, null));
                            }
                            else if (StringDecoder.GetString(-1346404193) == key)
                            {
                                retVal = moduleMgr.ApplyInputSpec(string.Empty, pagePathRel, true, new InputSpec(null, val, null, null, null));
                            }
                            else if (StringDecoder.GetString(-1346404124) == key)
                            {
                                retVal = moduleMgr.ApplyInputSpec(string.Empty, pagePathRel, true, new InputSpec(null, null, null, val, null));
                            }
                            else if (StringDecoder.GetString(-1346404148) == key)
                            {
                                retVal = moduleMgr.ApplyInputSpec(string.Empty, pagePathRel, true, new InputSpec(null, null, null, null, val));
                            }
                            // A key matching none of the decoded constants falls through with
                            // retVal still null.
                            break;
                    }

                    // A null or empty retVal is failure. A result that equals the decoded marker
                    // after ToUpper also counts as success. The null check comes before ToUpper,
                    // so a null retVal never reaches ToUpper.
                    if (!string.IsNullOrEmpty(retVal) || (null != retVal && StringDecoder.GetString(-1346404137) == retVal.ToUpper()))
                    {
                        // When the service returns the marker, nothing is written. Any other
                        // result is the full new page text: it is first passed to
                        // TrackPhotoHistory and then written over the page file, so the history
                        // call runs while the old file is still on disk.
                        if (StringDecoder.GetString(-1346404137) != retVal.ToUpper())
                        {
                            FileTextCache siteCache = new FileTextCache();
                            TrackPhotoHistory(pagePathRel, retVal);
                            siteCache.WriteFileText(pagePathRel,retVal,true);
                        }
                        // After every success, including the marker case, the Com_DataCache
                        // plugin's CleanCache method is invoked by name with no arguments.
                        PluginManager pluginMgr = new PluginManager("Com_DataCache");
                        pluginMgr.ExcuteMethodNone("CleanCache", null);
                        result = new AjaxResult(1, string.Format("姝ｅ湪澶勭悊锛岃绋嶅悗...({0})", pagePathRel));
                    }
                    else
                    {
                        // All failure branches in this method report the same localised node text,
                        // so the client cannot tell a length error from an unknown key.
                        result = new AjaxResult(0, this.GetNodeName("SC_MENU_EDIT_SITE_TITLE"));//澶辫触
                    }
                }
                else
                {
                    result = new AjaxResult(0, this.GetNodeName("SC_MENU_EDIT_SITE_TITLE"));//澶辫触
                }
            }
            else
            {
                result = new AjaxResult(2, BuildLoginNotice());
            }
            // Every branch, whether refusal, failure or success, ends with the same serialisation
            // step.
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
            #endregion
        }


        /// <summary>
        /// 修改模块内容
        /// </summary>
        /// <param name="catPath"></param>
        /// <param name="pagePathRel"></param>
        /// <param name="pageItemFullId"></param>
        /// <param name="key"></param>
        /// <param name="val"></param>
        /// <param name="keyValsJson"></param>
        /// <returns></returns>
        public string ModifyMod(string catPath, string pagePathRel, string pageItemFullId, string key, string val,string keyValsJson)
        {
            // Module edits need the same Modify right as page edits.
            bool ret = this.pageEditorPermit.Modify();
            AjaxResult result = null;
            string msg = string.Empty;

            if (ret)
            {
                // The try block turns any exception into the generic failure. This covers a null
                // key or val, a key shorter than four characters, or an error inside the cache and
                // module calls.
                try
                {
                    if (!string.IsNullOrEmpty(pagePathRel) && IsUnderSiteRoot(pagePathRel))
                    {
                        FileTextCache siteCache = new FileTextCache();
                        bool isBuilt = false;
                        // Only the MOD_HOMEPAGE key has its value lower-cased, and this happens
                        // before the prefix is removed.
                        if(!string.IsNullOrEmpty(key)&&"MOD_HOMEPAGE"==key)
                        {
                            val = val.ToLower();
                        }
                        // Removes the first four characters of the key, so "MOD_HOMEPAGE" becomes
                        // "HOMEPAGE". A key shorter than four characters throws here and is
                        // reported as failure by the catch.
                        key = key.Substring(4, key.Length - 4);
                        // An item id that contains "HTML" in any case takes the settings branch
                        // below. All other items have their module structure rebuilt and the page
                        // rewritten.
                        if (-1 == pageItemFullId.ToUpper().IndexOf("HTML"))
                        {
                            // A key that contains "#" is routed to BuildModuleStructByType; all
                            // other keys use BuildModuleStruct. Both return a node whose Other
                            // field carries the rebuilt page text.
                            ModuleStuctNode modStuct = -1 != key.IndexOf("#") ? siteCache.BuildModuleStructByType(pagePathRel, pageItemFullId, key, val) : siteCache.BuildModuleStruct(pagePathRel, pageItemFullId, key, val);
                            // An empty or null Other means no page text was produced, and the
                            // request is reported as a failure without writing anything.
                            isBuilt = !string.IsNullOrEmpty(modStuct.Other)&&string.Empty!=modStuct.Other ;
                            string newPageText = modStuct.Other;

                            if (isBuilt)
                            {
                                // The module is executed with the rebuilt node's fields, passing
                                // pagePathRel for both path arguments. The string it returns
                                // becomes the success message.
                                msg = ExcuteModule(true, pagePathRel, pagePathRel, modStuct.Id, modStuct.Width, modStuct.Height, modStuct.Name, modStuct.Title,
                                modStuct.Tlink, modStuct.More, modStuct.Link, modStuct.Skin, modStuct.Attr, string.Empty, modStuct.ModHeight);
                                // As in ModifyPage, history is recorded before the page file is
                                // overwritten with the new text.
                                this.TrackPhotoHistory(pagePathRel, newPageText);
                                siteCache.WriteFileText(pagePathRel,newPageText,true);
                                result = new AjaxResult(1, msg);
                            }
                            else
                            {
                                result = new AjaxResult(0, this.GetNodeName("SC_MENU_EDIT_SITE_TITLE")); //澶辫触
                            }
                        }
                        else
                        {
                            // Both key and value are lower-cased for UpdateSetting. Its returned
                            // flag is sent back as the message with code 1, whatever that flag
                            // contains.
                            string itemFlag = siteCache.UpdateSetting(pagePathRel, pageItemFullId, key.ToLower(), val.ToLower());
                            result = new AjaxResult(1, itemFlag);
                        }
                    }
                    else
                    {
                        result = new AjaxResult(0, this.GetNodeName("SC_MENU_EDIT_SITE_TITLE")); //澶辫触
                    }
                }
                catch {
                    result = new AjaxResult(0, this.GetNodeName("SC_MENU_EDIT_SITE_TITLE")); //澶辫触
                }
            }
            else
            {
                result = new AjaxResult(2, BuildLoginNotice());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
        }
        /// <summary>
        /// 创建新页面
        /// </summary>
        /// <param name="catalogPath"></param>
        /// <param name="pageName"></param>
        /// <param name="pageTitle"></param>
        /// <param name="pageDescription"></param>
        /// <param name="pageKeywords"></param>
        /// <returns></returns>
        public string PageCreate(string catalogPath, string pageName, string pageTitle, string pageDescription, string pageKeywords)
        {
            // Creating a page needs the Create right.
            bool ret = this.pageEditorPermit.Create();
            AjaxResult result = null;

            if (ret)
            {
                // The name is split on spaces up front. More than one part means it contains at
                // least one space, which the later check rejects.
                string[] nameParts = pageName.Split(' ');
                // The checks run in order and only the first failure is reported. For example, "my
                // page" passes the empty and length checks and is rejected at the space check.
                if (string.IsNullOrEmpty(pageName))
                {
                    result = new AjaxResult(0, "栏目名不能为空！");
                }
                else if (32 < pageName.Length)
                {
                    result = new AjaxResult(0, "栏目名长度不能大于32个字符！");
                }
                else if (-1 != pageName.ToLower().IndexOf(".aspx"))
                {
                    result = new AjaxResult(0, "栏目名不能用.aspx！");
                }
                else if (-1 != pageName.ToLower().IndexOf("default"))
                {
                    result = new AjaxResult(0, "栏目名不能用default！");
                }
                else if (1 < nameParts.Length)
                {
                    result = new AjaxResult(0, "栏目名不能包含空格！");
                }
                else if (RegexHelper.IsContainSpecialChar(pageName))
                {
                    result = new AjaxResult(0, "栏目名不能包含特殊字符！");
                }
                else if (RegexHelper.IsCNChar(pageName))
                {
                    result = new AjaxResult(0, "栏目名不能包含中文字符！");
                }
                else if (IOHelper.IsFileExist((pageName + ".aspx").ToLower().Replace(".aspx.aspx", ".aspx")))
                {
                    result = new AjaxResult(0, string.Format("杩仛{0}.aspx鏂囦欢宸插瓨鍦紒锁", pageName));
                }
                else
                {
                    PageFileService pageMger = new PageFileService();
                    catalogPath = NormalizePageName(catalogPath);
                    // WritePageFile returning false is reported to the user as the page already
                    // existing.
                    bool success = pageMger.WritePageFile(string.Empty, pageName, pageTitle, pageDescription, pageKeywords);
                    if (success)
                    {
                        // When a catalog path is given, the catalog node found for that path gets
                        // its PageUrl set to the new page.
                        if (!string.IsNullOrEmpty(catalogPath))
                        {
                            TreeList<CatalogTreeNode> catalogTree = GetCatalogTree();
                            // The search starts from 0 in the catalog tree, and its result is cast
                            // to int so it can be used as the Code value in the update.
                            int codeId = (int)FindNodeIdByPath(catalogTree, catalogPath, 0);
                            IORM orm = new ORMManager();
                            // Single quotes in the name are doubled so they stay inside the SQL
                            // string literal. The stored URL keeps the name's original case plus
                            // ".aspx".
                            orm.UpdateBy<CatalogSite>(DBSource.Local, new ORM.SetNode("PageUrl='" + pageName.Replace("'", "''") + ".aspx'"), ORM.Expression.WhereEqual("Code", codeId));
                        }
                        // On success the third argument carries the rebuilt page list so the
                        // client can refresh its tree.
                        result = new AjaxResult(1, string.Format("姝ｅ湪澶勭悊锛岃绋嶅悗...({0})", pageName), BuildPageTree());
                    }
                    else
                    {
                        result = new AjaxResult(0, "栏目已经存在，不能重复创建！");
                    }
                }
            }
            else
            {
                result = new AjaxResult(2, BuildLoginNotice());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
        }

        /// <summary>
        /// Copies an existing page, named by pageName, under copyName. The copy needs the Create
        /// right, and copyName goes through the same ordered checks as a new page name.
        /// </summary>
        public string PageCopy(string catalogPath, string pageName,string copyName,string pageTitle,string pageDescription,string pageKeywords)
        {
            bool ret = this.pageEditorPermit.Create();
            AjaxResult result = null;

            if (ret)
            {
                string[] nameParts = copyName.Split(' ');
                if (string.IsNullOrEmpty(copyName))
                {
                    result = new AjaxResult(0, "栏目名不能为空！");
                }
                else if (32 < copyName.Length)
                {
                    result = new AjaxResult(0, "栏目名长度不能大于32个字符！");
                }
                else if (-1 != copyName.ToLower().IndexOf(".aspx"))
                {
                    result = new AjaxResult(0, "栏目名不能用.aspx！");
                }
                else if (-1 != copyName.ToLower().IndexOf("default"))
                {
                    result = new AjaxResult(0, "栏目名不能用default！");
                }
                else if (1 < nameParts.Length)
                {
                    result = new AjaxResult(0, "栏目名不能包含空格！");
                }
                else if (RegexHelper.IsContainSpecialChar(copyName))
                {
                    result = new AjaxResult(0, "栏目名不能包含特殊字符！");
                }
                else if (RegexHelper.IsCNChar(copyName))
                {
                    result = new AjaxResult(0, "栏目名不能包含中文字符！");
                }
                else if (IOHelper.IsFileExist((copyName + ".aspx").ToLower().Replace(".aspx.aspx", ".aspx")))
                {
                    result = new AjaxResult(0, string.Format("杩仛{0}.aspx鏂囦欢宸插瓨鍦紒锁", copyName));
                }
                else
                {
                    PageFileService pageMger = new PageFileService();
                    catalogPath = NormalizePageName(catalogPath);
                    // Builds the target file name from copyName, lower-cased, with any ".aspx"
                    // removed and then re-added. For example, "About" becomes "about.aspx".
                    string newPage = copyName.ToLower().Replace(".aspx", string.Empty) + ".aspx";
                    // This second check tests the absolute path of the target file directly before
                    // any copy is attempted.
                    if (File.Exists(IOHelper.GetAbsolutePath(newPage)))
                    {
                        result = new AjaxResult(0, string.Format("(0)锛氬垎绫诲悕宸插瓨鍦紒锁",newPage));
                    }
                    else
                    {
                        // UpdateNamedFields receives both the source and the new name together
                        // with the new title, description and keywords. Its boolean alone decides
                        // success.
                        bool success = pageMger.UpdateNamedFields(string.Empty, pageName, copyName, pageTitle, pageDescription, pageKeywords);
                        if (success)
                        {
                            // The success message names the source page rather than the copy.
                            result = new AjaxResult(1, string.Format("姝ｅ湪澶勭悊锛岃绋嶅悗...({0})", pageName), BuildPageTree());
                        }
                        else
                        {
                            result = new AjaxResult(0, this.GetNodeName(StringDecoder.GetString(-1346395196))); //澶辫触
                        }
                    }
                }
            }
            else
            {
                result = new AjaxResult(2, BuildLoginNotice());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
        }

        /// <summary>
        /// Deleting pages needs the Delete right, and ids holds the file names to remove in one
        /// batch.
        /// </summary>
        public string PageDelete(string catalogPath, List<string> ids)
        {
            bool ret = this.pageEditorPermit.Delete();
            AjaxResult result = null;

            if (ret)
            {
                // If the list contains "default.aspx", the whole request is refused and nothing is
                // deleted.
                if (ids.Contains("default.aspx"))
                {
                    result = new AjaxResult(0, "鍒犻櫎鏂囦欢锛欴efault.aspx澶辫触锛侊紒");
                }
                else
                {
                    PageFileService pageMger = new PageFileService();
                    catalogPath = NormalizePageName(catalogPath);
                    // DeletePageFiles reports one boolean for the whole batch, so a failure gives
                    // no detail about which file failed.
                    bool success = pageMger.DeletePageFiles(string.Empty, ids);
                    if (success)
                    {
                        // The success message includes how many ids were submitted.
                        result = new AjaxResult(1, string.Format("姝ｅ湪澶勭悊锛岃绋嶅悗...({0})", ids.Count), BuildPageTree());
                    }
                    else
                    {
                        //鎿嶄綔琚痻efault.aspx椤甸潰姣忔
                        result = new AjaxResult(0, this.GetNodeName(StringDecoder.GetString(-1346395614)));//澶辫触
                    }
                }
            }
            else
            {
                result = new AjaxResult(2, BuildLoginNotice());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
        }

        /// <summary>
        /// Switches the editor state through a plugin and needs the Modify right.
        /// </summary>
        public string ModeAction(int val)
        {
            bool ret = this.pageEditorPermit.Modify();
            AjaxResult result = null;

            if (ret)
            {
                // Only values 0 through 4 inclusive are accepted, so -1 and 5 are rejected without
                // calling the plugin.
                if (0 > val || 4 < val)
                {
                    result = new AjaxResult(0, "写入数据失败！");
                }
                else
                {
                    PluginManager pluginMgr = new PluginManager(StringDecoder.GetString(-1346396486));
                    // The value is passed to the plugin's SetEditState method as a single boxed
                    // argument.
                    pluginMgr.ExcuteMethodNone("SetEditState", new object[] { val});
                    // WinResult is assigned to an AjaxResult variable, so it serialises through
                    // the same AjaxResult path as the other methods.
                    result = new WinResult(1, "数据写入成功！");
                }
            }
            else
            {
                result = new WinResult(2, BuildLoginNotice());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
        }
        

        /// <summary>
        /// 用户没有权限的结果
        /// </summary>
        /// <returns></returns>
        private string BuildLoginNotice()
        {
            // The login page path is resolved relative to the site root and placed in the notice's
            // link.
            string rootPath = IOHelper.GetRelativeRootPath("SiteStudio/login.aspx");
            IUser userMgr = new UserManager();
            
            // Both branches produce the same HTML notice wrapped by GetCssQuoteCode. Only the text
            // appended after it depends on whether a user is logged in.
            if (!userMgr.IsLogin(null))
            {
                return StringHelper.GetCssQuoteCode(string.Format("您无权使用当前操作，<br>若需要创建新页面，请点击<a href=\"{0}\">这里</a>，谢谢<br>。。。!", rootPath)) + "鍙栨秷";
            }
            else
            {
                return StringHelper.GetCssQuoteCode(string.Format("您无权使用当前操作，<br>若需要创建新页面，请点击<a href=\"{0}\">这里</a>，谢谢<br>。。。!", rootPath)) + StringDecoder.GetString(-1346396794);
            }
        }

        /// <summary>
        /// 页面路径是否位于站点根目录内
        /// </summary>
        /// <param name="pagePathRel"></param>
        /// <returns></returns>
        private static bool IsUnderSiteRoot(string pagePathRel)
        {
            try
            {
                // The root is normalised and given a trailing separator, so a root of "C:\site"
                // does not wrongly match "C:\site2\a.aspx" by prefix.
                string root = Path.GetFullPath(HttpRuntime.AppDomainAppPath);
                if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    root += Path.DirectorySeparatorChar;
                }
                // GetFullPath resolves segments such as "..", so a path like "../other/a.aspx"
                // that lands outside the root fails the prefix test. The comparison ignores case.
                string full = Path.GetFullPath(IOHelper.GetAbsolutePath(pagePathRel));
                return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                // Any exception while resolving the paths, such as invalid characters or a null
                // path, is treated as outside the root.
                return false;
            }
        }

        /// <summary>
        /// 获取栏目列表
        /// </summary>
        /// <returns></returns>
        private string BuildPageTree()
        {
            // The catalog tree is read first and used below to label each page with the name of
            // the catalog node that links to it.
            TreeList<CatalogTreeNode> catalogTree = GetCatalogTree();
            TreeNode<CatalogTreeNode> catalogNode = null;
            string name = string.Empty;
            List<string> oprFiles = IOHelper.GetAspxFromTheDirectory(string.Empty);
            List<TreeNode> retTreeMenu = new List<TreeNode>();
            List<string> command = new List<string>();
            // All rows of SiteMap_CatalogTree are deleted through IOHelper.ExecuteQuery each time
            // the list is built. The list returned by this method is not written back to that
            // table here.
            command.Add("delete from SiteMap_CatalogTree");
            IOHelper.ExecuteQuery(string.Empty, command, null, null);

            // Two fixed entries with ids 0 and 1 always head the list, ahead of the scanned files.
            retTreeMenu.Add(new TreeNode(0, "巫师页面", 1, 0, 0, 0, null));
            retTreeMenu.Add(new TreeNode(1, "默认页面", 0, 0, 0, 0, null));
            // Ids for the scanned files start at 2, right after the two fixed entries.
            int k = 2;

            //鎷烽涓嶆姤閿欑殑椤甸潰鍙婃寜鏍忕洰宸插瓨鍦ㄤ綊绫诲埌宸叉湁鍙婃湭鍒嗙被
            foreach (string val in oprFiles)
            {
                // "default.aspx" in any case is left out of the scanned entries.
                if ("default.aspx" == val.ToLower())
                {
                    continue;
                }
                else
                {
                    // A file linked from a catalog node is shown as "file [catalog name]". A file
                    // with no matching node gets the generic label instead.
                    catalogNode = FindNodeByUrl(catalogTree, val.ToLower());
                    if (null != catalogNode)
                    {
                        name = string.Format("{0} [{1}]",val,catalogNode.Value.Name);
                    }
                    else
                    {
                        name = string.Format("姝ｅ湪澶勭悊锛岃绋嶅悗...({0})",val);
                    }
                    // The fourth argument is 1 only when k equals the number of scanned files.
                    // With files a, b and default.aspx, the count is 3, a gets id 2 and b gets id
                    // 3, so b is flagged. With only a and b, a gets id 2 and is the one flagged.
                    retTreeMenu.Add(new TreeNode(k, name, 0, k == oprFiles.Count ? 1 : 0, 0, 0, null));
                    k++;
                }
            }
            // The whole list, including the two fixed entries, is serialised to JSON and shortened
            // the same way as the results.
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject(retTreeMenu));
        }
    }
}
