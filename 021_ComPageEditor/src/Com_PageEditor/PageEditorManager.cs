/*
 * Builds the server side of a page editor: the full editor page, plus the popup windows and AJAX
 * payloads for editing a page's modules, styles, head and foot, and for creating a page. Most
 * public methods first call the AOP-proxied permission object (Browse, Modify or Create) and, when
 * it refuses, return BuildLoginNotice output instead of content. The window builders pull current
 * values out of page text with TextManager.Test and TempClear, group them as PannelProNode lists
 * in ModelWinPannelNode panels, and render them through WebStageManager.GetModelWin. The result is
 * wrapped in a WinResult or AjaxResult and serialised to JSON. Module metadata comes from
 * ModuleManager.GetModules after LoadAllMods, and the static history object is shared by every
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

using System.Web;
using System.Web.SessionState;
using System.Web.UI;

using Any;
using Any.Cache;
using Any.Cache.Histroy;
using Any.Core;
using Any.Core.AOPProcessor;
using Any.Engine;
using Any.Helper;
using Any.Com;
using Any.Model;
using Any.IO;

namespace Com_PageEditor
{
    /// <summary>
    /// 提供页面编辑器管理类
    /// </summary>
    public partial class PageEditorManager : IWebStageToolbar, IWebStageTopbar, ILang, IPlugin, IRights
    {
        /// <summary>
        /// 页面编辑权限
        /// </summary>
        private IPageEditorPermit pageEditorPermit = AopManager.CreateDynaProxy<IPageEditorPermit>(new PageEditorPermit(), new PermissionProcessor());

        /// <summary>
        /// 页面编辑器管理类构造函数
        /// </summary>
        public PageEditorManager()
        {
        }

        #region "属性"
        /// <summary>
        /// 当前文件体系
        /// </summary>
        private static List<CatalogSite> catalogSites = null;

        /// <summary>
        /// 临时存储构造器
        /// </summary>
        private static IDynaCache<string, string> dynaCache = new DynaCacheManager<string, string>();

        /// <summary>
        /// 当前页面路径
        /// </summary>
        private static string currentPagePath = string.Empty;

        /// <summary>
        /// 最后记入历史的页面文本
        /// </summary>
        private static string currentPhoto = string.Empty;

        /// <summary>
        /// 页面历史记录
        /// </summary>
        private static HistoryBase history = new HistoryBase();
        #endregion

        #region "页面编辑器方法"
        /// <summary>
        /// 生成页面编辑器代码
        /// </summary>
        /// <returns></returns>
        public string GetPageEditor()
        {
            // Browse is the weakest right and the only one this method needs. The call goes
            // through the dynamic proxy, so PermissionProcessor runs around
            // PageEditorPermit.Browse.
            bool br = pageEditorPermit.Browse();
            // When browsing is refused, nothing below runs. No modules are loaded and no page is
            // built; the caller gets only a fixed string followed by the login notice.
            if (!br) { return StringDecoder.GetString(-1346395877) + BuildLoginNotice(); }

            #region "获取当前页"
            // An empty argument gives the site's relative root. It is later formatted into the
            // script so client code can build URLs against it.
            string siteRelativePath = IOHelper.GetRelativeRootPath(string.Empty);
            string pagePath = IOHelper.GetRelativeRootPath(StringDecoder.GetString(-1346395798));
            string operPath = IOHelper.GetRelativeRootPath(StringDecoder.GetString(-1346395801));
            string webStageToolbarCss = IOHelper.GetRelativeRootPath(StringDecoder.GetString(-1346395836));
            string pageName = StringDecoder.GetString(-1346395742);
            #endregion

            // Called before ModuleManager.GetModules further down, so the module dictionary used
            // for the toolbar is read only after loading.
            LoadAllMods();
            // sb collects the script body and sbOut the markup around it; at the end sb is wrapped
            // by StringHelper.GetJavaScriptCode and appended to sbOut.
            StringBuilder sb = new StringBuilder();
            StringBuilder sbOut = new StringBuilder();

            sbOut.Append(StringDecoder.GetString(-1346395723));
            sbOut.Append(StringDecoder.GetString(-1346395662));
            sbOut.Append(StringDecoder.GetString(-1346388164));
            sbOut.Append(StringDecoder.GetString(-1346388068));

            // The style references are kept apart from the body because GetHtmlWithToolBar takes
            // them as a separate argument.
            StringBuilder cssbuilder = new StringBuilder();
            cssbuilder.Append(StringHelper.GetCssQuoteCode(string.Format(StringDecoder.GetString(-1346387990), operPath)));
            cssbuilder.Append(StringHelper.GetCssQuoteCode(string.Format(StringDecoder.GetString(-1346388022), pagePath)));

            sb.Append(StringDecoder.GetString(-1346388448));
            sb.Append(StringDecoder.GetString(-1346388479));
            sb.Append(StringDecoder.GetString(-1346388358));
            sb.Append(StringDecoder.GetString(-1346388405));
            sb.Append(StringDecoder.GetString(-1346388388));
            sb.Append(string.Format(StringDecoder.GetString(-1346388314), siteRelativePath));
            sb.Append(string.Format(StringDecoder.GetString(-1346388343), string.Format(StringDecoder.GetString(-1346388322), operPath)));
            sb.Append(string.Format(StringDecoder.GetString(-1346388230), string.Format(StringDecoder.GetString(-1346388322), webStageToolbarCss)));
            sb.Append(string.Format(StringDecoder.GetString(-1346388284), pageName));
            // history.IsHead and history.IsFoot each choose independently between the same two
            // strings. The script therefore receives two flags describing where the shared history
            // currently stands.
            sb.Append(string.Format(StringDecoder.GetString(-1346388265), history.IsHead ? StringDecoder.GetString(-1346388721) : StringDecoder.GetString(-1346388681), history.IsFoot ? StringDecoder.GetString(-1346388721) : StringDecoder.GetString(-1346388681)));
            // BuildPageTree's output is embedded into the script at this point, so the tree is
            // built on every call.
            sb.Append(string.Format(StringDecoder.GetString(-1346388729), BuildPageTree()));
            sb.Append(string.Format(StringDecoder.GetString(-1346388640), StringDecoder.GetString(-1346388618)));
            sb.Append(string.Format(StringDecoder.GetString(-1346388657), BuildFieldHtml(true, StringDecoder.GetString(-1346388564), StringDecoder.GetString(-1346388547), StringDecoder.GetString(-1346388596), 50, string.Format(StringDecoder.GetString(-1346388582)), string.Empty, string.Empty, true, string.Empty)));
            sb.Append(string.Format(StringDecoder.GetString(-1346388877), string.Format(StringDecoder.GetString(-1346388897))));
            // ExcuteModule is given true plus fixed strings, with every remaining argument empty.
            sb.Append(string.Format(StringDecoder.GetString(-1346389215), ExcuteModule(true, string.Empty, string.Empty, StringDecoder.GetString(-1346389240), StringDecoder.GetString(-1346389246), StringDecoder.GetString(-1346389220), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty)));
            Dictionary<string, ModuleNode> modules = ModuleManager.GetModules();
            string moduleContainer = string.Format(StringDecoder.GetString(-1346389226));

            #region "插件应用动作栏"
            // modulecount tracks the position in the dictionary so the last entry can be told
            // apart from the others.
            int modulecount = 0;
            string includeModuleName;
            string[] arrayValues;
            foreach (KeyValuePair<string, ModuleNode> moduleitem in modules)
            {
                // A separator follows every entry except the last. With three modules, modulecount
                // runs 0, 1, 2 against Count - 1 = 2, so separators come after entries 0 and 1
                // only. Each entry carries the module title, image and dictionary key.
                moduleContainer += string.Format(StringDecoder.GetString(-1346389138), new object[] { moduleitem.Value.Title, moduleitem.Value.Image, moduleitem.Key, (modulecount >= (modules.Count - 1)) ? string.Empty : StringDecoder.GetString(-1346389173) });
                modulecount++;
            }
            // Closes the container string that was opened before the loop; the same closing string
            // also ends includeModuleName below.
            moduleContainer += StringDecoder.GetString(-1346389181);

            sb.Append(string.Format(StringDecoder.GetString(-1346389157), moduleContainer.ToString()));
            #endregion

            #region "插件替换"
            // Builds a second, fixed list of two entries whose labels come from GetNodeName,
            // independent of the loaded modules.
            includeModuleName = string.Format(StringDecoder.GetString(-1346389075), GetNodeName(StringDecoder.GetString(-1346393563)), StringDecoder.GetString(-1346389112), string.Empty);
            includeModuleName += string.Format(StringDecoder.GetString(-1346389093), GetNodeName(StringDecoder.GetString(-1346393596)), StringDecoder.GetString(-1346389112), string.Empty);
            includeModuleName += StringDecoder.GetString(-1346389181);
            sb.Append(string.Format(StringDecoder.GetString(-1346389018), includeModuleName.ToString()));
            // BuildFormJson is called with an empty module ID, and its first three array elements
            // are embedded in order. The array must therefore hold at least three items.
            arrayValues = BuildFormJson(pageName, string.Empty);
            sb.Append(string.Format(StringDecoder.GetString(-1346389045), arrayValues[0]));
            sb.Append(string.Format(StringDecoder.GetString(-1346389039), arrayValues[1]));
            sb.Append(string.Format(StringDecoder.GetString(-1346389443), arrayValues[2]));
            sb.Append(string.Format(StringDecoder.GetString(-1346389480)));
            sb.Append(StringDecoder.GetString(-1346389481));
            sb.Append(StringDecoder.GetString(-1346389407));
            sb.Append(string.Format(StringDecoder.GetString(-1346389391), operPath));
            sb.Append(StringDecoder.GetString(-1346389344));
            #endregion

            //输出代码
            sbOut.Append(StringHelper.GetJavaScriptCode(sb.ToString()));
            // The toolbar host produces the final HTML from a fixed page key, the style block and
            // the script-bearing body built above.
            IWebStage wss = new WebStageManager();
            return wss.GetHtmlWithToolBar(StringDecoder.GetString(-1346392993), cssbuilder.ToString(), sbOut.ToString());
        }

        /// <summary>
        /// 生成页面编辑器设置窗口
        /// </summary>
        /// <param name="pagePathRel">相对路径地址</param>
        /// <param name="plgId">插件编号</param>
        /// <returns></returns>
        public string GetSettingWin(string pagePathRel, string plgId)
        {
            // Modify is required for the settings window. Without it the result is code 2 carrying
            // the login notice.
            bool br = pageEditorPermit.Modify();
            WinResult rlt = null;
            if (br)
            {
                // The module ID is plgId with two substrings removed, cut to its first three
                // characters. For example, a remainder of "ABC123" gives "ABC". The remainder must
                // be at least three characters long, and the resulting ID must be a key in the
                // module dictionary, or Substring or the indexer throws.
                string modId = plgId.Replace(StringDecoder.GetString(-1346389253), string.Empty).Replace(StringDecoder.GetString(-1346389257), string.Empty).Substring(0, 3);//绑定模块ID
                StringBuilder sb = new StringBuilder();
                LoadAllMods();
                Dictionary<string, ModuleNode> modules = ModuleManager.GetModules();
                ModuleNode mod = modules[modId];
                // The module's PluginName selects the plugin that supplies each property's form
                // markup in the loop below.
                PluginManager plg = new PluginManager(mod.PluginName);
                TextManager tm = new TextManager();
                FileTextCache pp = new FileTextCache();
                // The page text is read through FileTextCache. The head and foot windows instead
                // read straight through IOHelper.GetFileText.
                string fileContent = pp.ReadFileText(pagePathRel);
                // Locates this plugin instance's section in the page text by a marker formatted
                // with plgId; every value below is read from the returned TempClear.
                TempClear tcEnd = tm.Test(fileContent, string.Format(StringDecoder.GetString(-1346389310), plgId));
                object formValue = string.Empty;
                string postValue = string.Empty;
                IWebStage wss = new WebStageManager();

                List<PannelProNode> panelList1 = new List<PannelProNode>();
                List<PannelProNode> panelList2 = new List<PannelProNode>();
                List<PannelProNode> advictList = new List<PannelProNode>();
                foreach (ModuleProNode pro in mod.ProList)
                {
                    // The plugin renders the form value for one property, with the property name
                    // as the only argument.
                    formValue = plg.ExcuteMethod(StringDecoder.GetString(-1346389717), new object[] { pro.Name });
                    postValue = tcEnd.ThirdClear(StringDecoder.GetString(-1346389699), pro.Name).ToString();
                    // For two specific properties, an empty saved value falls back to reading an
                    // alternate attribute name. The other properties have no fallback.
                    if (StringDecoder.GetString(-1346389752) == pro.Name && string.IsNullOrEmpty(postValue)) { postValue = tcEnd.ThirdClear(StringDecoder.GetString(-1346389699), StringDecoder.GetString(-1346389736)).ToString(); };
                    if (StringDecoder.GetString(-1346389739) == pro.Name && string.IsNullOrEmpty(postValue)) { postValue = tcEnd.ThirdClear(StringDecoder.GetString(-1346389699), StringDecoder.GetString(-1346389660)).ToString(); };
                    // A null or empty value becomes empty; anything else is URL-decoded, since
                    // saved values are stored URL-encoded in the page.
                    postValue = string.IsNullOrEmpty(postValue) ? string.Empty : UrlHelper.GetUrlDecode(postValue);
                    // Sort 0 puts a property in the first panel; every other Sort value, including
                    // negatives, goes to the second.
                    if (pro.Sort == 0)
                    {
                        panelList1.Add(new PannelProNode(pro.Name.ToString(), formValue.ToString(), pro.Type, pro.Help, pro.MaxLength, pro.IsEnable, postValue, pro.DefaultValue, pro.SelectDefaultValues));
                    }
                    else
                    {
                        panelList2.Add(new PannelProNode(pro.Name.ToString(), formValue.ToString(), pro.Type, pro.Help, pro.MaxLength, pro.IsEnable, postValue, pro.DefaultValue, pro.SelectDefaultValues));
                    }
                }

                //建议属性
                postValue = tcEnd.Second(StringDecoder.GetString(-1346389648)).ToString();
                postValue = UrlHelper.GetUrlDecode(postValue);
                advictList.Add(new PannelProNode(StringDecoder.GetString(-1346389684), GetNodeName(StringDecoder.GetString(-1346393609)), ParamsType.TextBox, StringDecoder.GetString(-1346389668), 99, true, postValue));
                postValue = tcEnd.Second(StringDecoder.GetString(-1346389617)).ToString();
                postValue = UrlHelper.GetUrlDecode(postValue);
                advictList.Add(new PannelProNode(StringDecoder.GetString(-1346389605), GetNodeName(StringDecoder.GetString(-1346393634)), ParamsType.PopWinBtn, string.Empty, 99, true, postValue));
                postValue = tcEnd.Second(StringDecoder.GetString(-1346389525)).ToString();
                postValue = UrlHelper.GetUrlDecode(postValue);
                advictList.Add(new PannelProNode(StringDecoder.GetString(-1346389530), GetNodeName(StringDecoder.GetString(-1346394051)), ParamsType.TextBox, string.Empty, 30, true, postValue));
                postValue = tcEnd.Second(StringDecoder.GetString(-1346389515)).ToString();
                postValue = UrlHelper.GetUrlDecode(postValue);
                advictList.Add(new PannelProNode(StringDecoder.GetString(-1346389568), GetNodeName(StringDecoder.GetString(-1346394105)), ParamsType.PopWinBtn, string.Empty, 99, true, postValue));
                // The value read here is the one given to the delete button node. That node is
                // created with isEnable false, unlike the text and popup fields around it.
                postValue = tcEnd.Second(StringDecoder.GetString(-1346389537)).ToString();
                postValue = UrlHelper.GetUrlDecode(postValue);
                //删除按钮
                advictList.Add(new PannelProNode(StringDecoder.GetString(-1346389974), GetNodeName(StringDecoder.GetString(-1346394011)), ParamsType.DeleteBtn, StringDecoder.GetString(-1346389959), 30, false, postValue));
                postValue = tcEnd.Second(StringDecoder.GetString(-1346389856)).ToString();
                postValue = UrlHelper.GetUrlDecode(postValue);
                advictList.Add(new PannelProNode(StringDecoder.GetString(-1346389829), GetNodeName(StringDecoder.GetString(-1346394037)), ParamsType.TextBox, StringDecoder.GetString(-1346389878), 30, true, postValue));

                postValue = tcEnd.Second(StringDecoder.GetString(-1346389863)).ToString();
                postValue = UrlHelper.GetUrlDecode(postValue);
                // Three options, where the first has an empty value. An empty stored value
                // therefore maps to that option, and the third option's value is the same string
                // used as a history flag in GetPageEditor.
                List<string[]> selList = new List<string[]>() { new string[] { string.Empty, GetNodeName(StringDecoder.GetString(-1346394654)) }, new string[] { StringDecoder.GetString(-1346389783), GetNodeName(StringDecoder.GetString(-1346393914)) }, new string[] { StringDecoder.GetString(-1346388721), GetNodeName(StringDecoder.GetString(-1346393881)) } };
                advictList.Add(new PannelProNode(StringDecoder.GetString(-1346389791), GetNodeName(StringDecoder.GetString(-1346394031)), ParamsType.Select, StringDecoder.GetString(-1346389771), 30, true, postValue, selList));

                // Panel order fixes the tab order: sort-0 properties, the other properties, then
                // the advisory fields.
                List<ModelWinPannelNode> panels = new List<ModelWinPannelNode>();
                panels.Add(new ModelWinPannelNode(GetNodeName(StringDecoder.GetString(-1346393730)), panelList1));
                panels.Add(new ModelWinPannelNode(GetNodeName(StringDecoder.GetString(-1346393679)), panelList2));
                panels.Add(new ModelWinPannelNode(GetNodeName(StringDecoder.GetString(-1346393707)), advictList));
                ModelWin win = new ModelWin(StringDecoder.GetString(-1346390270), StringDecoder.GetString(-1346390255), StringDecoder.GetString(-1346390173), StringDecoder.GetString(-1346390122), panels);

                sb.Append(wss.GetModelWin(win));

                // Code 1 marks success; the message is empty, the title comes from GetNodeName and
                // the rendered window is the payload.
                rlt = new WinResult(1, string.Empty, GetNodeName(StringDecoder.GetString(-1346392207)), sb.ToString());
            }
            else
            {
                rlt = new WinResult(2, BuildLoginNotice());
            }
            // Both branches share one exit, so success and refusal always reach the client in the
            // same JSON shape, after StringHelper.GetShort.
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject(rlt));
        }
        /// <summary>
        /// 生成页面编辑器Css修改窗口
        /// </summary>
        /// <param name="pagePathRel">相对路径地址</param>
        /// <param name="plgId">插件编号</param>
        /// <returns></returns>
        public string GetStyleWin(string pagePathRel, string plgId)
        {
            bool br = pageEditorPermit.Modify();
            WinResult rlt = null;
            if (br)
            {
                LoadAllMods();
                // Uses the same three-character derivation as GetSettingWin, so plgId needs the
                // same minimum length here.
                string modId = plgId.Replace(StringDecoder.GetString(-1346389253), string.Empty).Replace(StringDecoder.GetString(-1346389257), string.Empty).Substring(0, 3);//绑定模块ID
                StringBuilder sb = new StringBuilder();
                TextManager tm = new TextManager();
                FileTextCache pp = new FileTextCache();
                string fileContent = pp.ReadFileText(pagePathRel);
                // The style section is found with its own marker, also formatted with plgId, and
                // the stored style text is read from it with Second.
                TempClear tcWin = tm.Test(fileContent, string.Format(StringDecoder.GetString(-1346390449), plgId));
                string postValue = tcWin.Second(StringDecoder.GetString(-1346390445)).ToString();
                // Three substrings are stripped from the stored style before it is shown, so the
                // code box shows the style without them.
                postValue = postValue.Replace(StringDecoder.GetString(-1346390353), string.Empty).Replace(StringDecoder.GetString(-1346390338), string.Empty).Replace(StringDecoder.GetString(-1346390387), string.Empty);
                IWebStage wss = new WebStageManager();

                List<PannelProNode> panelList1 = new List<PannelProNode>();
                // A single CodeBox field with a 99-character limit holds the whole style text.
                panelList1.Add(new PannelProNode(StringDecoder.GetString(-1346390373), GetNodeName(StringDecoder.GetString(-1346392547)), ParamsType.CodeBox, string.Empty, 99, true, postValue));
                List<ModelWinPannelNode> panels = new List<ModelWinPannelNode>();
                panels.Add(new ModelWinPannelNode(GetNodeName(StringDecoder.GetString(-1346393730)), panelList1));
                ModelWin win = new ModelWin(StringDecoder.GetString(-1346390303), StringDecoder.GetString(-1346390255), StringDecoder.GetString(-1346390287), StringDecoder.GetString(-1346390122), panels);

                sb.Append(wss.GetModelWin(win));

                rlt = new WinResult(1, string.Empty, GetNodeName(StringDecoder.GetString(-1346393822)), sb.ToString());
            }
            else
            {
                rlt = new WinResult(2, BuildLoginNotice());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject(rlt));
        }
        /// <summary>
        /// 生成页面编辑器替换模块窗口
        /// </summary>
        /// <param name="pagePathRel">相对路径地址</param>
        /// <param name="plgId">插件编号</param>
        /// <returns></returns>
        public string GetReplaceWin(string pagePathRel, string plgId)
        {
            bool br = pageEditorPermit.Modify();
            WinResult rlt = null;
            if (br)
            {
                string modIdOld = plgId.Replace(StringDecoder.GetString(-1346389253), string.Empty).Replace(StringDecoder.GetString(-1346389257), string.Empty).Substring(0, 3);//当前对象绑定ID
                StringBuilder sb = new StringBuilder();
                LoadAllMods();
                Dictionary<string, ModuleNode> modules = ModuleManager.GetModules();
                IWebStage wss = new WebStageManager();
                List<PannelProNode> panelList1 = new List<PannelProNode>();
                List<string[]> selList = new List<string[]>();
                // Every loaded module becomes one option of ID and title, in the dictionary's
                // enumeration order. The select starts with an empty value, so no module is
                // preselected.
                foreach (KeyValuePair<string, ModuleNode> item in modules)
                {
                    selList.Add(new string[] { item.Value.ID, item.Value.Title });
                }
                panelList1.Add(new PannelProNode(StringDecoder.GetString(-1346390686), GetNodeName(StringDecoder.GetString(-1346393197)), ParamsType.Select, string.Empty, 99, true, string.Empty, selList));
                List<ModelWinPannelNode> panels = new List<ModelWinPannelNode>();
                panels.Add(new ModelWinPannelNode(GetNodeName(StringDecoder.GetString(-1346393730)), panelList1));
                ModelWin win = new ModelWin(StringDecoder.GetString(-1346390303), StringDecoder.GetString(-1346390255), StringDecoder.GetString(-1346390665), StringDecoder.GetString(-1346390122), panels);
                sb.Append(wss.GetModelWin(win));

                rlt = new WinResult(1, string.Empty, GetNodeName(StringDecoder.GetString(-1346392532)), sb.ToString());
            }
            else
            {
                rlt = new WinResult(2, BuildLoginNotice());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject(rlt));
        }

        /// <summary>
        /// 生成页面编辑器页头修改窗口
        /// </summary>
        /// <returns></returns>
        public string GetHeadWin(string page)
        {
            bool br = pageEditorPermit.Modify();
            WinResult rlt = null;
            if (br)
            {
                LoadAllMods();
                StringBuilder sb = new StringBuilder();
                TextManager tm = new TextManager();
                // The head text is read directly from the file named by page, without
                // FileTextCache.
                string fileContent = IOHelper.GetFileText(page);
                // The head section is located by a fixed marker, not by a plugin ID, and its value
                // is read with the same attribute key GetSettingWin uses.
                string postValue = tm.Test(fileContent, StringDecoder.GetString(-1346390534)).ThirdClear(StringDecoder.GetString(-1346389699), StringDecoder.GetString(-1346390567)).ToString();
                IWebStage wss = new WebStageManager();

                List<PannelProNode> panelList1 = new List<PannelProNode>();
                // The field name also serves as the GetNodeName key for its label. It is created
                // with isEnable false and a 50-character limit.
                panelList1.Add(new PannelProNode(StringDecoder.GetString(-1346391000), GetNodeName(StringDecoder.GetString(-1346391000)), ParamsType.CodeText, string.Empty, 50, false, postValue));

                List<ModelWinPannelNode> panels = new List<ModelWinPannelNode>();
                panels.Add(new ModelWinPannelNode(GetNodeName(StringDecoder.GetString(-1346393730)), panelList1));
                ModelWin win = new ModelWin(StringDecoder.GetString(-1346391001), StringDecoder.GetString(-1346390255), StringDecoder.GetString(-1346390986), StringDecoder.GetString(-1346390122), panels);

                sb.Append(wss.GetModelWin(win));
                rlt = new WinResult(1, string.Empty, GetNodeName(StringDecoder.GetString(-1346392476)), sb.ToString());
            }
            else
            {
                rlt = new WinResult(2, BuildLoginNotice());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject(rlt));
        }
        /// <summary>
        /// 生成页面编辑器页脚修改窗口
        /// </summary>
        /// <returns></returns>
        public string GetFootWin(string page)
        {
            bool br = pageEditorPermit.Modify();
            WinResult rlt = null;
            if (br)
            {
                LoadAllMods();
                StringBuilder sb = new StringBuilder();
                TextManager tm = new TextManager();
                string fileContent = IOHelper.GetFileText(page);
                // Mirrors GetHeadWin, with only the section marker, field name and window strings
                // differing.
                string postValue = tm.Test(fileContent, StringDecoder.GetString(-1346390874)).ThirdClear(StringDecoder.GetString(-1346389699), StringDecoder.GetString(-1346390567)).ToString();
                IWebStage wss = new WebStageManager();

                List<PannelProNode> panelList1 = new List<PannelProNode>();
                panelList1.Add(new PannelProNode(StringDecoder.GetString(-1346394316), GetNodeName(StringDecoder.GetString(-1346394316)), ParamsType.CodeText, string.Empty, 50, false, postValue));
                List<ModelWinPannelNode> panels = new List<ModelWinPannelNode>();
                panels.Add(new ModelWinPannelNode(GetNodeName(StringDecoder.GetString(-1346393730)), panelList1));
                ModelWin win = new ModelWin(StringDecoder.GetString(-1346390908), StringDecoder.GetString(-1346390255), StringDecoder.GetString(-1346390893), StringDecoder.GetString(-1346390122), panels);

                sb.Append(wss.GetModelWin(win));

                rlt = new WinResult(1, string.Empty, GetNodeName(StringDecoder.GetString(-1346392446)), sb.ToString());
            }
            else
            {
                rlt = new WinResult(2, BuildLoginNotice());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject(rlt));
        }

        /// <summary>
        /// 生成页面编辑器页面属性修改窗口
        /// </summary>
        /// <param name="pageName">页面名</param>
        /// <returns></returns>
        public string GetPpPageModify(string pageName)
        {
            bool br = pageEditorPermit.Modify();
            AjaxResult rlt = null;
            if (br)
            {
                // Null is replaced with an empty string before splitting, so this line cannot
                // throw even though the null check comes after it.
                string[] thisPageNameTrim = (pageName ?? string.Empty).Split(' ');
                // Checks run in order and the first failure wins. Each failure is code 0 with its
                // own message, and only a name that passes all four reaches BuildEditorContent.
                if (String.IsNullOrEmpty(pageName))
                {
                    rlt = new AjaxResult(0, StringDecoder.GetString(-1346391293));
                }
                else if (-1 == pageName.ToLower().IndexOf(StringDecoder.GetString(-1346391190)))
                {
                    rlt = new AjaxResult(0, StringDecoder.GetString(-1346391194));
                }
                else if (1 < thisPageNameTrim.Length)
                {
                    rlt = new AjaxResult(0, StringDecoder.GetString(-1346391227));
                }
                else if (RegexHelper.IsCNChar(pageName))
                {
                    rlt = new AjaxResult(0, StringDecoder.GetString(-1346391136));
                }
                else
                {
                    // BuildEditorContent returns at least two strings, which become the two
                    // payload parts of a code-1 result.
                    string[] ppValue = BuildEditorContent(pageName);
                    rlt = new AjaxResult(1, ppValue[0], ppValue[1]);
                }
            }
            else
            {
                rlt = new AjaxResult(2, BuildLoginNotice());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject(rlt));
        }
        /// <summary>
        /// 生成页面编辑器模块属性修改窗口
        /// </summary>
        /// <param name="pageName">页面名</param>
        /// <param name="modId">模块ID</param>
        /// <returns></returns>
        public string GetPpModModify(string pageName, string modId)
        {
            bool br = pageEditorPermit.Modify();
            AjaxResult rlt = null;
            if (br)
            {
                // pageItem comes from BuildFormJson for this page and module; only its first two
                // elements are returned.
                string[] pageItem = BuildFormJson(pageName, modId);
                StringBuilder sb = new StringBuilder();
                StringBuilder sbMargin = new StringBuilder();
                StringBuilder sbPadding = new StringBuilder();
                // Margin and padding are built with the same name-independent arguments apart from
                // their first field string. They are then nested inside the second top-level field
                // through a format string.
                sbMargin.Append(BuildFieldHtml(true, StringDecoder.GetString(-1346391157), StringDecoder.GetString(-1346391152), StringDecoder.GetString(-1346391057), 50, string.Empty, string.Empty, string.Empty, true, string.Empty));
                sbPadding.Append(BuildFieldHtml(true, StringDecoder.GetString(-1346391045), StringDecoder.GetString(-1346391152), StringDecoder.GetString(-1346391057), 50, string.Empty, string.Empty, string.Empty, true, string.Empty));
                // The brackets make sb a bracketed list of two field fragments that the client
                // receives as one string.
                sb.Append('[');
                sb.Append(BuildFieldHtml(true, StringDecoder.GetString(-1346391103), StringDecoder.GetString(-1346391087), StringDecoder.GetString(-1346391508), 50, StringDecoder.GetString(-1346391513), string.Empty, string.Empty, true, string.Empty));
                sb.Append(BuildFieldHtml(false, StringDecoder.GetString(-1346391362), StringDecoder.GetString(-1346391421), StringDecoder.GetString(-1346391406), 50, StringDecoder.GetString(-1346391313), string.Empty, string.Format(StringDecoder.GetString(-1346391340), sbMargin.ToString(), sbPadding.ToString()), true, string.Empty));
                sb.Append(']');

                StringBuilder sbPos = new StringBuilder();
                sbPos.Append('[');
                // The position list starts with the same first field as sb; only its second field
                // differs.
                sbPos.Append(BuildFieldHtml(true, StringDecoder.GetString(-1346391103), StringDecoder.GetString(-1346391087), StringDecoder.GetString(-1346391508), 50, StringDecoder.GetString(-1346391513), string.Empty, string.Empty, true, string.Empty));
                sbPos.Append(BuildFieldHtml(false, StringDecoder.GetString(-1346391749), StringDecoder.GetString(-1346391152), StringDecoder.GetString(-1346391057), 50, string.Empty, string.Empty, string.Empty, true, string.Empty));
                sbPos.Append(']');

                // Code 1 carries five parts: two from BuildFormJson, the field list and the
                // position list.
                rlt = new AjaxResult(1, pageItem[0], pageItem[1], sb.ToString(), sbPos.ToString());
            }
            else
            {
                rlt = new AjaxResult(2, BuildLoginNotice());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject(rlt));
        }

        /// <summary>
        /// 生成页面编辑器模块CSS属性修改
        /// </summary>
        /// <param name="pageItemFullId">页面编号</param>
        /// <param name="cssType">CSS结构</param>
        /// <param name="styleName">CSS样式</param>
        /// <returns></returns>
        public string GetPpCssModify(string pageItemFullId, string cssType, string styleName)
        {
            // The default value stays empty unless a module property matches cssType, and the
            // plugin receives it in either case.
            string defaultValue = string.Empty;
            if (!string.IsNullOrEmpty(pageItemFullId))
            {
                // The ID is uppercased before a substring is removed, so module keys must be
                // uppercase to be found by the lookup below.
                pageItemFullId = pageItemFullId.ToUpper().Replace(StringDecoder.GetString(-1346389253), string.Empty);
                // The module lookup happens only when a second substring is absent from the ID.
                // Otherwise the default stays empty.
                if (-1 == pageItemFullId.IndexOf(StringDecoder.GetString(-1346391797)))
                {
                    string modId = pageItemFullId.Substring(0, 3);//绑定模块ID
                    LoadAllMods();
                    Dictionary<string, ModuleNode> modules = ModuleManager.GetModules();
                    ModuleNode mod = modules[modId];
                    if (!string.IsNullOrEmpty(cssType))
                    {
                        // The first four characters of cssType are dropped, so cssType must be at
                        // least four characters long. For example, "abcdMargin" leaves "Margin".
                        string thisCssType = cssType.Substring(4, cssType.Length - 4);
                        foreach (ModuleProNode pro in mod.ProList)
                        {
                            // The comparison ignores case, and the first matching property
                            // supplies the default.
                            if (pro.Name.ToLower() == thisCssType.ToLower())
                            {
                                defaultValue = pro.DefaultValue;
                                break;
                            }
                        }
                    }
                }
            }
            // A fixed plugin renders the CSS editor from the CSS type, the style name and the
            // default found above.
            PluginManager plg = new PluginManager(StringDecoder.GetString(-1346391805));
            object formValue = plg.ExcuteMethod(StringDecoder.GetString(-1346391703), new object[] { cssType, styleName, defaultValue });
            // A null plugin result falls back to a fixed string; any other result is returned
            // through ToString.
            if (formValue != null)
            {
                return formValue.ToString();
            }
            return StringDecoder.GetString(-1346388618);
        }
        /// <summary>
        /// 生成页面编辑器创建页面窗口
        /// </summary>
        /// <returns></returns>
        public string GetPageCreateWin()
        {
            // Creating a page needs the Create right rather than Modify.
            bool br = pageEditorPermit.Create();
            WinResult rlt = null;
            if (br)
            {
                StringBuilder sb = new StringBuilder();
                IWebStage wss = new WebStageManager();

                List<PannelProNode> panelList1 = new List<PannelProNode>();
                GlobalContext gc = new GlobalContext();
                // Each default is used only when SysSetting and that particular field are both
                // non-null; otherwise it is empty.
                string pageTitle = gc.SysSetting != null && gc.SysSetting.PageTitle != null ? gc.SysSetting.PageTitle : string.Empty;
                string pageDescription = gc.SysSetting != null && gc.SysSetting.PageDescription != null ? gc.SysSetting.PageDescription : string.Empty;
                string pageKeywords = gc.SysSetting != null && gc.SysSetting.PageKeywords != null ? gc.SysSetting.PageKeywords : string.Empty;
                // The first panel holds the page name, always starting empty with a limit of 50,
                // and the title, prefilled with a limit of 150.
                panelList1.Add(new PannelProNode(StringDecoder.GetString(-1346394387), GetNodeName(StringDecoder.GetString(-1346394387)), ParamsType.TextBox, string.Empty, 50, true, string.Empty));
                panelList1.Add(new PannelProNode(StringDecoder.GetString(-1346394835), GetNodeName(StringDecoder.GetString(-1346394835)), ParamsType.TextBox, string.Empty, 150, true, pageTitle));
                List<PannelProNode> panelList2 = new List<PannelProNode>();
                // The second panel holds the description and keywords as LongText fields limited
                // to 200 characters, prefilled from the system settings.
                panelList2.Add(new PannelProNode(StringDecoder.GetString(-1346394819), GetNodeName(StringDecoder.GetString(-1346394819)), ParamsType.LongText, string.Empty, 200, true, pageDescription));
                panelList2.Add(new PannelProNode(StringDecoder.GetString(-1346394862), GetNodeName(StringDecoder.GetString(-1346394862)), ParamsType.LongText, string.Empty, 200, true, pageKeywords));

                List<ModelWinPannelNode> panels = new List<ModelWinPannelNode>();
                panels.Add(new ModelWinPannelNode(GetNodeName(StringDecoder.GetString(-1346393730)), panelList1));
                panels.Add(new ModelWinPannelNode(GetNodeName(StringDecoder.GetString(-1346393775)), panelList2));
                ModelWin win = new ModelWin(StringDecoder.GetString(-1346391682), StringDecoder.GetString(-1346390255), StringDecoder.GetString(-1346391731), StringDecoder.GetString(-1346391627), panels);

                sb.Append(wss.GetModelWin(win));

                rlt = new WinResult(1, string.Empty, GetNodeName(StringDecoder.GetString(-1346395164)), sb.ToString());
            }
            else
            {
                rlt = new WinResult(2, BuildLoginNotice());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject(rlt));
        }
        #endregion
    }
}
