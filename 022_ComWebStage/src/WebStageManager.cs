/*
 * Serves the web admin stage: JSON and HTML endpoints for update checks, first-run registration,
 * template browsing and install, and page scaffolding for plugins. Most public methods build an
 * AjaxResult or WinResult, serialize it with ConvertHelper.GetJsonFromObject and pass the text
 * through StringHelper.GetShort. Static fields keep state across every instance and request: the
 * template page cache TemplatesPack with its total count, page size and industry, the current
 * template id and master email, and the update-in-progress flag. StartTemplate and GetTemplatePage
 * fill TemplatesPack before Finish searches it for the chosen template number, and UpdateSystem
 * writes the update.zip that GetStartCheck looks for. The two GetHtml overloads turn PannelProNode
 * settings into form controls for GetModelWinRandom.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;

using Any;
using Any.Core;
using Any.Core.ORM;
using Any.Com;
using Any.Engine;
using Any.Helper;
using Any.IO;

using Any.Model;
using Any.Brand;

namespace Com_WebStage
{
    /// <summary>
    /// Implements the language, plugin, rights and web-stage contracts in one class; instance
    /// members hold only the proxied manager, so all other state lives in the static fields below.
    /// </summary>
    public class WebStageManager : ILang, IPlugin, IRights, Any.Com.IWebStage
    {
        /// <summary>
        /// Appended right after the title tag in every page built by GetHtmlSimple,
        /// GetHtmlWithTopBar and GetHtmlWithToolBar; it starts out empty.
        /// </summary>
        private static string BAR_CSS = string.Empty;
        /// <summary>
        /// Holds the array last passed to SetTemplateList; static, so one value is shared by every
        /// instance.
        /// </summary>
        private static string[] _templateList = null;
        /// <summary>
        /// Loaded lazily from system settings by SetSite and set by Regist after a successful
        /// commit; a non-empty value is one of SetSite's two conditions for registering the client.
        /// </summary>
        private static string _masterEmail = string.Empty;
        /// <summary>
        /// Zero means not loaded yet; SetSite reads it from settings, and Finish overwrites it with
        /// the template id it tried to install and returns it to the caller.
        /// </summary>
        private static int _curTemplateId = 0;
        /// <summary>
        /// Set by UpdateSystem before it downloads a package; once true, later UpdateSystem calls
        /// in the same process answer that an update is already running instead of downloading
        /// again.
        /// </summary>
        private static bool _isInit = false;
        /// <summary>
        /// Backing store for IsLogin; being static, the value is shared by every instance rather
        /// than held per object.
        /// </summary>
        private static bool _isLogin = false;

        private static string[] _templateParams = new string[] { @"锚文字前的图片","关键词外链的图片","是否移除空文本链接"};
        /// <summary>
        /// Read once when the type is initialized; Regist puts it in front of the plain password
        /// before hashing, so changing the salt changes every hash produced afterwards.
        /// </summary>
        private static string _encryptKey = Com_User.UserManager.PasswordSalt;
        /// <summary>
        /// Cache of template pages keyed by the lowercased string
        /// "_index_{industry}_{pageIndex}_{where}_business_"; page size is not part of the key.
        /// Example: industry 3, page 2, empty where gives "_index_3_2__business_". StartTemplate
        /// seeds the key for industry -1, page -1 and empty where, and Finish searches every entry
        /// for a template number.
        /// </summary>
        private static Dictionary<string, TemplateList> TemplatesPack = new Dictionary<string, TemplateList>();
        /// <summary>
        /// Total template count from the last successful fetch; GetTemplatePage divides it by the
        /// page size to get the number of pages and shows an empty result when it is 0.
        /// </summary>
        private static int TemplateListCount = 0;
        /// <summary>
        /// Page size of the last GetTemplatePage call; because the cache key ignores page size, a
        /// different size forces a new fetch.
        /// </summary>
        private static int WebPageCacheSize = 0;
        /// <summary>
        /// Industry of the last GetTemplatePage call; a different industry forces a new fetch even
        /// when the key is cached.
        /// </summary>
        private static int CurIndustry = 0;

        /// <summary>
        /// Reads and writes the static login flag, so setting it on one instance is seen by all of
        /// them.
        /// </summary>
        public bool IsLogin { get { return _isLogin; } set { _isLogin = value; } }

        /// <summary>
        /// A dynamic proxy over a WebStageBase with the permission processor attached, so calls
        /// made through it, such as the Update call that starts several methods here, pass that
        /// processor instead of hitting WebStageBase directly.
        /// </summary>
        private IWebStage manager = AopManager.CreateDynaProxy<IWebStage>(new WebStageBase(), new Any.Core.AOPProcessor.PermissionProcessor());

        public WebStageManager()
        {

        }

        /// <summary>
        /// Result status 1 means the engine was restarted, 0 a server error, 2 that
        /// manager.Update() returned false; every exception inside the attempt is turned into
        /// status 0 rather than thrown.
        /// </summary>
        public string IgnoreUpdate()
        {
            bool netCheck = manager.Update();
            AjaxResult json = null;
            if (netCheck)
            {
                try
                {
                    // Passes this class's type name as the client identity; the engine's reply
                    // must hold at least two elements, with "-1" in the second meaning success. A
                    // null reply gives status 0, and a one-element array throws and is caught as
                    // status 0.
                    string[] updateResult = EngineManager.IgnoreUpdate(this.GetType().Name);
                    if (updateResult != null && "-1" == updateResult[1])
                    {
                        // The engine is started with 18 characters taken from index 9 of the MD5
                        // digest of the default code string, that is characters 9 through 26; a
                        // digest shorter than 27 characters would make Substring throw and end in
                        // status 0.
                        EngineManager.Start(SecurityHelper.GetMD5(APlatString.DEF_CODE).Substring(9, 18));
                        json = new AjaxResult(1, string.Empty);
                    }
                    else
                    {
                        json = new AjaxResult(0, AP.SERVER_ERROR);
                    }
                }
                catch
                {
                    json = new AjaxResult(0, AP.SERVER_ERROR);
                }
            }
            else
            {
                json = new AjaxResult(2, AP.SERVER_ERROR);
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(json));
        }
        /// <summary>
        /// Returns a window result whose title comes from the update-title language node and whose
        /// body wraps the engine's new-version text in update-box markup; status 2 with only the
        /// title when manager.Update() returns false.
        /// </summary>
        public string GetUpdate()
        {
            bool netCheck = manager.Update();
            WinResult json = null;
            if (netCheck)
            {
                try
                {
                    new PageContentProvider();
                    StringBuilder html = new StringBuilder("<div>");
                    html.Append("<div class=\"update-box\">");
                    // The span gets its font settings but holds only a line break; the visible
                    // text comes from the update-text div filled next.
                    html.Append(string.Format("<span style='font-size: 14px;font-family: 微软雅黑;'>"));
                    html.Append(string.Format("<br />"));
                    html.Append(string.Format("</span>"));
                    html.Append("<div class=\"update-text\">");
                    html.Append(EngineManager.GetNewVerText());
                    html.Append(string.Format("</div>"));
                    html.Append("<div class=\"update-foot\">");
                    html.Append("<br />");
                    html.Append("</div>");
                    html.Append(string.Format("</div>"));
                    json = new WinResult(1, string.Empty, GetNodeName(AP.NODE_UPDATETITLE), html.ToString());
                }
                catch (Exception e)
                {
                    // Unlike IgnoreUpdate, a failure here is not turned into a status-0 result;
                    // the exception reaches the caller.
                    throw e;
                }
            }
            else
            {
                json = new WinResult(2, GetNodeName(AP.NODE_UPDATETITLE));
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(json));
        }
        /// <summary>
        /// Downloads the update package once per process and saves it as update.zip for
        /// GetStartCheck to unpack later. Status 1 on a saved package, 0 when the package is empty,
        /// already downloading, or an exception occurred, and 2 when manager.Update() returns
        /// false.
        /// </summary>
        public string UpdateSystem()
        {
            bool netCheck = manager.Update();
            AjaxResult json = null;
            if (netCheck)
            {
                try
                {
                    new PageContentProvider();
                    StringBuilder html = new StringBuilder();
                    // Check and set happen on one static flag shared by all requests; the early
                    // return skips the download entirely and sends the already-running message.
                    if (_isInit)
                    {
                        json = new AjaxResult(0, "升级已经在进行");
                        return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(json));
                    }
                    _isInit = true;
                    // The first element carries the package as Base64 text; a null array would
                    // throw NullReferenceException at the next check and be reported by the catch
                    // below with its message.
                    string[] strZip = EngineManager.GetUpdatePackage();

                    if (strZip[0] != null)
                    {
                        // Decodes the Base64 text into update.zip under the application's absolute
                        // path; GetStartCheck later unzips a file of that name from the system
                        // root and deletes it.
                        IOHelper.CreateFileFromStringBase64(IOHelper.GetAbsolutePath("update.zip"), strZip[0]);
                        json = new AjaxResult(1, GetNodeName(AP.NODE_UPDATESUCCESS));
                    }
                    else
                    {
                        json = new AjaxResult(0, GetNodeName(AP.NODE_UPDATENOTONDOWN));
                    }
                }
                catch (Exception e)
                {
                    // The reply text is the update title, then the error prefix, then the
                    // exception message, so the client sees which stage failed and why.
                    json = new AjaxResult(0, GetNodeName(AP.NODE_UPDATETITLE) + AP.ERROR_PREFIX + e.Message);
                }
            }
            else
            {
                json = new AjaxResult(2, GetNodeName(AP.NODE_UPDATETITLE));
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(json));
        }
        /// <summary>
        /// Fetches the latest news for the given update code once the network check passes; the
        /// provider's result must hold at least three strings, which fill the three text fields of
        /// the reply in order.
        /// </summary>
        public string GetNews(string updateCode)
        {
            bool netCheck = manager.Update();
            AjaxResult json = null;
            if (netCheck)
            {
                try
                {
                    PageContentProvider news = new PageContentProvider();
                    string[] newsArr = news.GetLatestNews(updateCode);
                    json = new AjaxResult(1, newsArr[0], newsArr[1], newsArr[2]);
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            else
            {
                // Status 2 carries the server-error text and an empty third field so the client
                // can tell a failed network check from a server fault.
                json = new AjaxResult(2, AP.SERVER_ERROR, string.Empty);
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(json));
        }
        /// <summary>
        /// Skips the network check that the methods above use; any exception while reading pages
        /// becomes status 0 with empty text instead of being thrown.
        /// </summary>
        public string GetPages()
        {
            AjaxResult json = null;
            try
            {
                PageContentProvider news = new PageContentProvider();
                json = new AjaxResult(1, news.GetAPages());
            }
            catch
            {
                json = new AjaxResult(0, string.Empty);
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(json));
        }

        /// <summary>
        /// Records the company id rid once the site has a domain and a master email. A rid of 0
        /// returns at once; when CompanyID is already set, later calls only re-register the client
        /// and leave the stored id as it is.
        /// </summary>
        public void SetSite(int rid)
        {
            if (rid == 0)
            {
                return; 
            }
            string domain = UrlHelper.GetFiterDomainAndPort();
            string publicIP = NetHelper.GetLocalPublicIP();
            // Keeps only the host part of the domain: "site.example:8080" becomes "site.example";
            // an empty or null domain becomes empty, which later blocks registration.
            domain = string.IsNullOrEmpty(domain) ? string.Empty : domain.Split(':')[0];
            // Lazy load from system settings happens only while both fields are at their defaults;
            // once either is set, they are not reloaded here.
            if (_curTemplateId == 0 && string.IsNullOrEmpty(_masterEmail))
            {
                GlobalContext c = new GlobalContext();
                _curTemplateId = c.SysSetting.TemplateId;
                _masterEmail = c.SysSetting.MasterEmail;
            }
            if (!string.IsNullOrEmpty(domain) && !string.IsNullOrEmpty(_masterEmail))
            {
                // The client is registered under this class's type name whenever both domain and
                // master email are present, on every call that gets this far.
                EngineManager.RegistClient(this.GetType().Name, false);
                GlobalContext c = new GlobalContext();
                // The id is written only while CompanyID is still 0, so the first non-zero rid
                // wins and later values are ignored.
                if (c.SysSetting.CompanyID == 0)
                {
                    IORM o = new ORMManager();
                    // Updates the settings row with key 1, the same row Regist creates with Id 1
                    // and Finish updates for the template id.
                    o.UpdateBy<CompanySetting>(DBSource.Default, new SetNode("CompanyID", rid.ToString()), Expression.WhereKeyEqual(1));
                    // Also sets the in-memory setting so the check above sees a non-zero id
                    // without re-reading the database.
                    c.SysSetting.CompanyID = rid;
                }
            }
        }

        /// <summary>
        /// Delegates to the page-content provider for the given user and returns its text
        /// unchanged.
        /// </summary>
        public string GetForbidPlugin(int userId)
        {
            PageContentProvider client = new PageContentProvider();
            return client.KmuserControl(userId);
        }
        /// <summary>
        /// Same delegation as GetForbidPlugin, returning the provider's welcome text for the user.
        /// </summary>
        public string GetWelcomeText(int userId)
        {
            PageContentProvider client = new PageContentProvider();
            return client.WelcomeText(userId);
        }

        #region - GetHtml -
        /// <summary>
        /// Renders one setting node as HTML controls chosen by node.Type; types not handled by any
        /// branch produce an empty string. Several branches split node.DefaultValue on '|' and ';'
        /// into sub-fields that preset the controls. z_Index, when given, suffixes the id so
        /// several copies of a window can coexist on one page.
        /// </summary>
        private string GetHtml(PannelProNode node, string z_Index)
        {
            StringBuilder sb = new StringBuilder();

            // The two fragments are placed at the start of each attribute text in the format
            // strings. Enabled: border "" and input "-input" give "<input -input-textbox'
            // type="text"". Disabled: border "_" and input "" give "<input _-textbox'
            // type="_text"".
            string border = node.IsEnable ? string.Empty : "_";
            string input = node.IsEnable ? "-input" : string.Empty;
            string[] subSetArr = null;
            string[] nodeOptions = null;
            string[] defaultParams = null;
            // Mutates the node itself, so the caller's node keeps the suffixed id after return.
            // Example: ID "title" with z_Index "48213" becomes "title-48213"; calling again with
            // the same node and a suffix appends a second one.
            node.ID = string.IsNullOrEmpty(z_Index) ? node.ID : string.Format("{0}-{1}", node.ID, z_Index);

            if (node.Type == ParamsType.C_S_StringEdit || node.Type == ParamsType.C_S_StringJsonEdit)
            {
                // Plain and JSON text edits share one text box; the default value is HTML-encoded
                // before going into the value attribute.
                sb.Append(string.Format(" <input {3}{4}-textbox' type=\"{3}text\" id=\"{0}\" class=\"tb\" maxlength=\"{1}\" value=\"{2}\" />"
                       , node.ID, node.MaxLength, HttpUtility.HtmlEncode(node.DefaultValue), border, input));
            }
            else if (node.Type == ParamsType.C_S_StringRichEdit)
            {
                // Rich edit uses a textarea with the encoded default as its content; the markup
                // prefix ends in "-highpanel" instead of "-textbox".
                sb.Append(string.Format("<textarea {3}{4}-highpanel' id=\"{0}\" class=\"txth\" maxlength=\"{1}\">{2}</textarea>"
                      , node.ID, node.MaxLength, HttpUtility.HtmlEncode(node.DefaultValue), border, input));
            }
            else if (node.Type == ParamsType.C_S_StringTextEdit)
            {
                // Argument order differs from the text box: border is {2} and the default value is
                // {3}, so the placeholders must stay matched if either is changed.
                sb.Append(string.Format("<textarea {2}{4}-textarea' id=\"{0}\" class=\"ta\" maxlength=\"{1}\">{3}</textarea>"
                      , node.ID, node.MaxLength, border, node.DefaultValue, input));
            }
            else if (node.Type == ParamsType.C_S_StringCodeEdit)
            {
                sb.Append(string.Format("<textarea {2}{4}-codearea' id=\"{0}\" class=\"ta\" maxlength=\"{1}\">{3}</textarea>"
                      , node.ID, node.MaxLength, border, node.DefaultValue, input));
            }
            else if (node.Type == ParamsType.C_S_StringSelect)
            {
                // Builds a select from SelectDefaultValues, each a [value, label] pair, marking
                // the option whose value matches the node's lowercased default.
                sb.Append(string.Format(" <select {1}-select' id=\"{0}\" class=\"dp\">", node.ID, border));
                foreach (string[] arr in node.SelectDefaultValues)
                {
                    // Pairs with any length other than 2 are skipped without error.
                    if (arr.Length == 2)
                    {
                        sb.Append(string.Format("<option value=\"{0}\" {2}>{1}</option>", arr[0], arr[1], node.DefaultValue.ToLower() == arr[0] ? "selected=\"selected\"" : string.Empty));
                    }
                }
                sb.Append("</select>");
            }
            else if (node.Type == ParamsType.C_S_StringEncoderURIComponentEdit || node.Type == ParamsType.C_S_StringUrlEdit
                || node.Type == ParamsType.C_S_UrlString || node.Type == ParamsType.C_S_EncoderURIComponentString)
            {

                // URL-parameter editors read up to five '|'-separated fields from the default: 0
                // text, 1 match type, 2 position, 3 encoding, 4 URL-parameter mode. Example
                // "page|true|0|true|2" gives text "page", match before, position first, encoding
                // on, mode both. Pieces past the fifth are ignored and missing ones stay empty.
                subSetArr = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };

                if (!string.IsNullOrEmpty(node.DefaultValue))
                {
                    defaultParams = node.DefaultValue.Split('|');
                    subSetArr[0] = defaultParams.Length > 0 ? defaultParams[0] : string.Empty;
                    subSetArr[1] = defaultParams.Length > 1 ? defaultParams[1] : string.Empty;
                    subSetArr[2] = defaultParams.Length > 2 ? defaultParams[2] : string.Empty;
                    subSetArr[3] = defaultParams.Length > 3 ? defaultParams[3] : string.Empty;
                    subSetArr[4] = defaultParams.Length > 4 ? defaultParams[4] : string.Empty;
                }
                // The encoding select appears only for the two EncoderURIComponent types; the
                // plain URL types render without it.
                if (node.Type != ParamsType.C_S_StringUrlEdit && node.Type != ParamsType.C_S_UrlString)
                {
                    sb.Append(string.Format("<select class=\"dp\" per=\"1\" id=\"{0}Encode\">", node.ID));
                    // An empty or "-1" encoding field selects the no-encoding option; the field is
                    // lowercased first, so "TRUE" also matches "true".
                    sb.Append(string.Format("<option value=\"-1\" " + (string.IsNullOrEmpty(subSetArr[3]) || "-1" == subSetArr[3].ToLower() ? "selected=\"selected\"" : string.Empty) + ">{0}</option>", GetNodeName(AP.PROPERTY_ENCODE_NONE)));
                    sb.Append(string.Format("<option value=\"true\" " + ("true" == subSetArr[3].ToLower() ? "selected=\"selected\"" : string.Empty) + ">{0}</option>", GetNodeName(AP.PROPERTY_ENCODE_URICOMPONENT)));
                    sb.Append("</select>");
                }

                sb.Append(string.Format(" <input {3}{4}-textbox' type=\"{3}text\" id=\"{0}\" class=\"tb\" per=\"1\" maxlength=\"{1}\" value=\"{2}\" />", node.ID, node.MaxLength, subSetArr[0], border, input));
                sb.Append(string.Format("<span class=\"span-dep1\" per=\"1\" id=\"{0}Remark\">{1}{2}</span>", node.ID, GetNodeName(AP.NODE_ADDURLPARAMS), GetBr()));
                sb.Append(string.Format("<span class=\"span-dep1\" per=\"1\" id=\"{0}Help\">{1}{2}</span>", node.ID, GetNodeName(AP.NODE_SUB_URLPARAMS), GetBr()));

                // Match-type options: -1 none (also chosen when empty), true before, 0 after, 2
                // both, 3 replace.
                sb.Append(string.Format("<select class=\"dp\" per=\"1\" id=\"{0}Type\">", node.ID));
                sb.Append(string.Format("<option value=\"-1\" " + (string.IsNullOrEmpty(subSetArr[1]) || "-1" == subSetArr[1].ToLower() ? "selected=\"selected\"" : string.Empty) + ">{0}</option>", GetNodeName(AP.PROPERTY_MATCHTYPE_NONE)));
                sb.Append(string.Format("<option value=\"true\" " + ("true" == subSetArr[1].ToLower() ? "selected=\"selected\"" : string.Empty) + ">{0}</option>", GetNodeName(AP.PROPERTY_MATCHTYPE_BEFORE)));
                sb.Append(string.Format("<option value=\"0\" " + ("0" == subSetArr[1].ToLower() ? "selected=\"selected\"" : string.Empty) + ">{0}</option>", GetNodeName(AP.PROPERTY_MATCHTYPE_AFTER)));
                sb.Append(string.Format("<option value=\"2\" " + ("2" == subSetArr[1].ToLower() ? "selected=\"selected\"" : string.Empty) + ">{0}</option>", GetNodeName(AP.PROPERTY_MATCHTYPE_BOTH)));
                sb.Append(string.Format("<option value=\"3\" " + ("3" == subSetArr[1].ToLower() ? "selected=\"selected\"" : string.Empty) + ">{0}</option>", GetNodeName(AP.PROPERTY_MATCHTYPE_REPLACE)));
                sb.Append("</select>");

                // Position options: empty, -1 or true all select "last"; only "0" selects "first".
                sb.Append(string.Format("<select class=\"dp\" per=\"1\" id=\"{0}Pos\">", node.ID));
                sb.Append(string.Format("<option value=\"true\" " + (string.IsNullOrEmpty(subSetArr[2]) || "-1" == subSetArr[2].ToLower() || "true" == subSetArr[2].ToLower() ? "selected=\"selected\"" : string.Empty) + ">{0}</option>", GetNodeName(AP.PROPERTY_PARAMSINPUTPOS_LAST)));
                sb.Append(string.Format("<option value=\"0\" " + ("0" == subSetArr[2].ToLower() ? "selected=\"selected\"" : string.Empty) + ">{0}</option>", GetNodeName(AP.PROPERTY_PARAMSINPUTPOS_FIRST)));
                sb.Append("</select>");

                // URL-parameter options: -1 none (also when empty), true key, 0 value, 2 both.
                sb.Append(string.Format("<select class=\"dp\" per=\"1\" id=\"{0}Param\">", node.ID));
                sb.Append(string.Format("<option value=\"-1\" " + (string.IsNullOrEmpty(subSetArr[4]) || "-1" == subSetArr[4].ToLower() ? "selected=\"selected\"" : string.Empty) + ">{0}</option>", GetNodeName(AP.PROPERTY_URLPARAM_NONE)));
                sb.Append(string.Format("<option value=\"true\" " + ("true" == subSetArr[4].ToLower() ? "selected=\"selected\"" : string.Empty) + ">{0}</option>", GetNodeName(AP.PROPERTY_URLPARAM_KEY)));
                sb.Append(string.Format("<option value=\"0\" " + ("0" == subSetArr[4].ToLower() ? "selected=\"selected\"" : string.Empty) + ">{0}</option>", GetNodeName(AP.PROPERTY_URLPARAM_VALUE)));
                sb.Append(string.Format("<option value=\"2\" " + ("2" == subSetArr[4].ToLower() ? "selected=\"selected\"" : string.Empty) + ">{0}</option>", GetNodeName(AP.PROPERTY_URLPARAM_BOTH)));
                sb.Append("</select>");
            }
            else if (node.Type == ParamsType.C_S_NumberLock)
            {
                // The number-lock, number-range, variable, format, keyword and regex branches
                // share this text box with dep and per attributes; they differ in the spans or
                // extra controls that follow and in the id suffix of the first span.
                sb.Append(string.Format(" <input {3}{4}-textbox' type=\"{3}text\" id=\"{0}\" class=\"tb\" dep=\"1\" per=\"1\" maxlength=\"{1}\" value=\"{2}\" />"
                        , node.ID, node.MaxLength, node.DefaultValue, border, input));
                sb.Append(string.Format("<span class=\"span-dep1\" per=\"1\" id=\"{0}Lock\">{1}{2}</span>", node.ID, GetNodeName(AP.NODE_ADDURLPARAMS), GetBr()));
                sb.Append(string.Format("<span class=\"span-dep1\" per=\"1\" id=\"{0}Help\">{1}{2}</span>", node.ID, GetNodeName(AP.NODE_SUB_URLPARAMS), GetBr()));
            }
            else if (node.Type == ParamsType.C_S_NumberRang)
            {
                sb.Append(string.Format(" <input {3}{4}-textbox' type=\"{3}text\" id=\"{0}\" class=\"tb\" dep=\"1\" per=\"1\" maxlength=\"{1}\" value=\"{2}\" />"
                        , node.ID, node.MaxLength, node.DefaultValue, border, input));
                sb.Append(string.Format("<span class=\"span-dep1\" per=\"1\" id=\"{0}Rang\">{1}{2}</span>", node.ID, GetNodeName(AP.NODE_ADDURLPARAMS), GetBr()));
                sb.Append(string.Format("<span class=\"span-dep1\" per=\"1\" id=\"{0}Help\">{1}{2}</span>", node.ID, GetNodeName(AP.NODE_SUB_URLPARAMS), GetBr()));
            }
            else if (node.Type == ParamsType.C_S_VariableGrid || node.Type == ParamsType.C_S_VariableString)
            {
                sb.Append(string.Format(" <input {3}{4}-textbox' type=\"{3}text\" id=\"{0}\" class=\"tb\" dep=\"1\" per=\"1\" maxlength=\"{1}\" value=\"{2}\" />"
                        , node.ID, node.MaxLength, node.DefaultValue, border, input));
                sb.Append(string.Format("<span class=\"span-dep1\" per=\"1\" id=\"{0}Remark\">{1}{2}</span>", node.ID, GetNodeName(AP.NODE_ADDURLPARAMS), GetBr()));
                sb.Append(string.Format("<span class=\"span-dep1\" per=\"1\" id=\"{0}Help\">{1}{2}</span>", node.ID, GetNodeName(AP.NODE_SUB_URLPARAMS), GetBr()));
            }
            else if (node.Type == ParamsType.C_S_Format)
            {
                sb.Append(string.Format(" <input {3}{4}-textbox' type=\"{3}text\" id=\"{0}\" class=\"tb\" dep=\"1\" per=\"1\" maxlength=\"{1}\" value=\"{2}\" />"
                        , node.ID, node.MaxLength, node.DefaultValue, border, input));
                sb.Append(string.Format("<span class=\"span-dep1\" per=\"1\" id=\"{0}Format\">{1}{2}</span>", node.ID, GetNodeName(AP.NODE_ADDURLPARAMS), GetBr()));
                sb.Append(string.Format("<span class=\"span-dep1\" per=\"1\" id=\"{0}Help\">{1}{2}</span>", node.ID, GetNodeName(AP.NODE_SUB_URLPARAMS), GetBr()));
            }
            else if (node.Type == ParamsType.C_S_FileGrid || node.Type == ParamsType.C_S_FileString)
            {
                // File, image, link and image-grid types all go through the seven-argument
                // overload, differing only in the type key that ends up in span titles.
                sb.Append(GetHtml(AP.NODE_MARKERID, node.ID, node.MaxLength.ToString(), node.DefaultValue, node.SpareValue, input, border));
            }
            else if (node.Type == ParamsType.C_S_ImageString)
            {
                sb.Append(GetHtml(AP.NODE_IMAGESTRING, node.ID, node.MaxLength.ToString(), node.DefaultValue, node.SpareValue, input, border));
            }
            else if (node.Type == ParamsType.C_S_LinkGrid || node.Type == ParamsType.C_S_LinkString)
            {
                sb.Append(GetHtml(AP.NODE_URLGRID, node.ID, node.MaxLength.ToString(), node.DefaultValue, node.SpareValue, input, border));
            }
            else if (node.Type == ParamsType.C_S_ImageGrid)
            {
                sb.Append(GetHtml(AP.NODE_IMAGEGRID, node.ID, node.MaxLength.ToString(), node.DefaultValue, node.SpareValue, input, border));
            }
            else if (node.Type == ParamsType.C_S_KeyWordGrid || node.Type == ParamsType.C_S_KeyWordString)
            {
                // The keyword textarea with id suffix "Js" holds the default value between two
                // "\n\r\t" sequences, so the raw value sits on its own lines inside the area.
                sb.Append(string.Format(" <input {3}{4}-textbox' type=\"{3}text\" id=\"{0}\" class=\"tb\" dep=\"1\" per=\"1\" maxlength=\"{1}\" value=\"{2}\" />"
                        , node.ID, node.MaxLength, node.DefaultValue, border, input));
                sb.Append(string.Format("<span class=\"span-dep1\" per=\"1\" id=\"{0}Node\">{1}{2}</span>", node.ID, GetNodeName(AP.NODE_ADDURLPARAMS), GetBr()));
                sb.Append(string.Format("<textarea class=\"ta\" per=\"1\" id=\"{0}Js\" title=\"{1}\">{4}{3}{5}</textarea>{2}"
                        , node.ID, GetNodeName(AP.PROPERTY_VARIABLENODE), GetBr(), node.DefaultValue, "\n\r\t", "\n\r\t"));
            }
            else if (node.Type == ParamsType.C_S_StringCutGrid || node.Type == ParamsType.C_S_StringCut)
            {
                // String-cut defaults are "text|direction|char": field 0 fills both the text box
                // and the Js textarea, field 1 picks left, right, both, all or none, and field 2
                // fills the Char box.
                subSetArr = new string[] { string.Empty, string.Empty, string.Empty };
                if (!string.IsNullOrEmpty(node.DefaultValue))
                {
                    defaultParams = node.DefaultValue.Split('|');
                    subSetArr[0] = defaultParams.Length > 0 ? defaultParams[0] : string.Empty;
                    subSetArr[1] = defaultParams.Length > 1 ? defaultParams[1] : string.Empty;
                    subSetArr[2] = defaultParams.Length > 2 ? defaultParams[2] : string.Empty;
                }
                sb.Append(string.Format(" <input {3}{4}-textbox' type=\"{3}text\" id=\"{0}\" class=\"tb\" dep=\"1\" per=\"1\" maxlength=\"{1}\" value=\"{2}\" />"
                       , node.ID, node.MaxLength, subSetArr[0], border, input));
                sb.Append(string.Format("<span class=\"span-dep1\" per=\"1\" id=\"{0}Node\">{1}{2}</span>", node.ID, GetNodeName(AP.NODE_ADDURLPARAMS), GetBr()));
                sb.Append(string.Format("<textarea class=\"ta\" per=\"1\" id=\"{0}Js\" title=\"{1}\">{4}{3}{5}</textarea>{2}"
                        , node.ID, GetNodeName(AP.PROPERTY_VARIABLENODE), GetBr(), subSetArr[0], "\n\r\t", "\n\r\t"));
                sb.Append(string.Format("<select class=\"dp\" per=\"1\" id=\"{0}Type\">", node.ID));
                // Direction is compared lowercased, so "LEFT" selects left; any other value leaves
                // every option unselected and the browser shows the first.
                sb.Append(string.Format("<option value=\"left\" " + ("left" == subSetArr[1].ToLower() ? "selected=\"selected\"" : string.Empty) + ">left</option>"));
                sb.Append(string.Format("<option value=\"right\" " + ("right" == subSetArr[1].ToLower() ? "selected=\"selected\"" : string.Empty) + ">right</option>"));
                sb.Append(string.Format("<option value=\"both\" " + ("both" == subSetArr[1].ToLower() ? "selected=\"selected\"" : string.Empty) + ">both</option>"));
                sb.Append(string.Format("<option value=\"all\" " + ("all" == subSetArr[1].ToLower() ? "selected=\"selected\"" : string.Empty) + ">all</option>"));
                sb.Append(string.Format("<option value=\"none\" " + ("none" == subSetArr[1].ToLower() ? "selected=\"selected\"" : string.Empty) + ">none</option>"));
                sb.Append("</select>");
                // Here the border argument is string.Empty, so this Char box never takes the
                // disabled "_" prefix even when the node is disabled.
                sb.Append(string.Format(" <input {3}{4}-textbox' type=\"{3}text\" id=\"{0}Char\" class=\"tb\" per=\"1\" maxlength=\"{1}\" value=\"{2}\" title=\"{5}\" />"
                       , node.ID, node.MaxLength, subSetArr[2], string.Empty, input, GetNodeName(AP.NODE_STRING)));
            }
            else if (node.Type == ParamsType.C_S_StringArea)
            {
                // Area defaults are "start|end": "10|20" fills the box with id suffix "start" with
                // 10 and the one with suffix "end" with 20.
                subSetArr = new string[] { string.Empty, string.Empty };
                if (!string.IsNullOrEmpty(node.DefaultValue))
                {
                    defaultParams = node.DefaultValue.Split('|');
                    subSetArr[0] = defaultParams.Length > 0 ? defaultParams[0] : string.Empty;
                    subSetArr[1] = defaultParams.Length > 1 ? defaultParams[1] : string.Empty;
                }
                sb.Append(string.Format(" <input {3}{4}-textbox' type=\"{3}text\" id=\"{0}start\" class=\"tb\" maxlength=\"{1}\" value=\"{2}\" title=\"{5}\" />"
                        , node.ID, node.MaxLength, subSetArr[0], border, input, GetNodeName(AP.PROPERTY_AREASTART)));
                sb.Append(string.Format("<span> - </span> <input {3}{4}-textbox' type=\"{3}text\" id=\"{0}end\" class=\"tb\" maxlength=\"{1}\" value=\"{2}\" title=\"{5}\" />"
                        , node.ID, node.MaxLength, subSetArr[1], border, input, GetNodeName(AP.PROPERTY_AREAEND)));
            }
            else if (node.Type == ParamsType.C_S_StringRegExGrid || node.Type == ParamsType.C_S_StringRegEx)
            {
                // Regex and regex-replace branches show a fixed "(.*?)" hint span after the text
                // box; the span id suffix differs (RegEx or Replace).
                sb.Append(string.Format(" <input {3}{4}-textbox' type=\"{3}text\" id=\"{0}\" class=\"tb\" dep=\"1\" per=\"1\" maxlength=\"{1}\" value=\"{2}\" />"
                       , node.ID, node.MaxLength, node.DefaultValue, border, input));
                sb.Append(string.Format("<span class=\"span-dep1\" per=\"1\" id=\"{0}RegEx\">{1}{2}</span>", node.ID, GetNodeName(AP.NODE_ADDURLPARAMS), GetBr()));
                sb.Append(string.Format("<span class=\"span-dep1\" per=\"1\" id=\"{0}Mode\">{1}{2}</span>", node.ID, "(.*?)", GetBr()));
            }
            else if (node.Type == ParamsType.C_S_StringRegReplaceGrid || node.Type == ParamsType.C_S_StringRegReplace)
            {
                sb.Append(string.Format(" <input {3}{4}-textbox' type=\"{3}text\" id=\"{0}\" class=\"tb\" dep=\"1\" per=\"1\" maxlength=\"{1}\" value=\"{2}\" />"
                       , node.ID, node.MaxLength, node.DefaultValue, border, input));
                sb.Append(string.Format("<span class=\"span-dep1\" per=\"1\" id=\"{0}Replace\">{1}{2}</span>", node.ID, GetNodeName(AP.NODE_ADDURLPARAMS), GetBr()));
                sb.Append(string.Format("<span class=\"span-dep1\" per=\"1\" id=\"{0}Mode\">{1}{2}</span>", node.ID, "(.*?)", GetBr()));
            }
            else if (node.Type == ParamsType.C_S_StringLinkGrid || node.Type == ParamsType.C_S_StringLink)
            {
                // Link defaults hold groups separated by '|', each with ';'-separated fields: 0
                // text, 1 match text, 2 direction, 3 rule. An empty default is replaced by ";;;;"
                // and written back to the node, so exactly one empty group is rendered.
                subSetArr = new string[5] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
                node.DefaultValue = string.IsNullOrEmpty(node.DefaultValue) ? ";;;;" : node.DefaultValue;
                if (!string.IsNullOrEmpty(node.DefaultValue))
                {
                    nodeOptions = node.DefaultValue.Split('|');
                    for (int i = 0; i < nodeOptions.Length; i++)
                    {
                        defaultParams = nodeOptions[i].Split(';');
                        subSetArr[0] = defaultParams.Length > 0 ? defaultParams[0] : string.Empty;
                        subSetArr[1] = defaultParams.Length > 1 ? defaultParams[1] : string.Empty;
                        subSetArr[2] = defaultParams.Length > 2 ? defaultParams[2] : string.Empty;
                        subSetArr[3] = defaultParams.Length > 3 ? defaultParams[3] : string.Empty;
                        subSetArr[4] = defaultParams.Length > 4 ? defaultParams[4] : string.Empty;
                        // "[#124]" and "[#59]" stand in for '|' and ';' inside the first field,
                        // because those characters are the group and field separators; "a[#124]b"
                        // is shown as "a|b".
                        subSetArr[0] = string.IsNullOrEmpty(subSetArr[0]) ? string.Empty : subSetArr[0].Replace("[#124]", "|").Replace("[#59]", ";");
                        sb.Append(string.Format("<div class=\"dep-group\" no=\"{0}\">", i + 1));
                        sb.Append("<div class=\"fn-clear\">");
                        // Control ids are numbered per group: group i uses i*5+1 through i*5+4.
                        // Group 0: node.ID, node.ID_2, _3, _4; group 1: node.ID_6, _7, _8, _9.
                        // Client script that reads the groups must follow the same numbering.
                        sb.Append(string.Format(" <input {3}{4}-textbox' type=\"{3}text\" id=\"{0}{5}\" class=\"tb\" per=\"1\" maxlength=\"{1}\" value=\"{2}\" />"
                               , node.ID, node.MaxLength, HttpUtility.HtmlEncode(subSetArr[0]), string.Empty, input, i != 0 ? "_" + (i * 5 + 1).ToString() : string.Empty));
                        sb.Append(string.Format(" <input {3}{4}-textbox' type=\"{3}text\" id=\"{0}_{6}\" class=\"tb\" per=\"1\" maxlength=\"{1}\" value=\"{2}\" title=\"{5}\" />"
                               , node.ID, node.MaxLength, subSetArr[1], string.Empty, input, GetNodeName(AP.PROPERTY_MATCHTEXT), i * 5 + 2));
                        sb.Append(string.Format("<span class=\"span-dep1\" per=\"1\" id=\"{0}_{3}Remark\">{1}{2}</span>", node.ID, GetNodeName(AP.NODE_ADDURLPARAMS), GetBr(), i * 5 + 2));
                        sb.Append(string.Format("<select class=\"dp{1}\" per=\"1\" id=\"{0}_{2}\">", node.ID, string.Empty, i * 5 + 3));
                        sb.Append(string.Format("<option value=\"left\" " + ("left" == subSetArr[2].ToLower() ? "selected=\"selected\"" : string.Empty) + ">left</option>"));
                        sb.Append(string.Format("<option value=\"right\" " + ("right" == subSetArr[2].ToLower() ? "selected=\"selected\"" : string.Empty) + ">right</option>"));
                        sb.Append(string.Format("<option value=\"both\" " + ("both" == subSetArr[2].ToLower() ? "selected=\"selected\"" : string.Empty) + ">both</option>"));
                        sb.Append(string.Format("<option value=\"all\" " + ("all" == subSetArr[2].ToLower() ? "selected=\"selected\"" : string.Empty) + ">all</option>"));
                        sb.Append(string.Format("<option value=\"none\" " + ("none" == subSetArr[2].ToLower() ? "selected=\"selected\"" : string.Empty) + ">none</option>"));
                        sb.Append("</select>");
                        sb.Append(string.Format(" <input {3}{4}-textbox' type=\"{3}text\" id=\"{0}_{6}\" class=\"tb\" per=\"1\" maxlength=\"{1}\" value=\"{2}\" title=\"{5}\" />"
                               , node.ID, node.MaxLength, subSetArr[3], string.Empty, input, GetNodeName(AP.PROPERTY_WEBRULE), i * 5 + 4));
                        // Only groups after the first get a delete control; it passes the 1-based
                        // group number to act_delGroup.
                        if (i != 0)
                        {
                            sb.Append(string.Format("<span class=\"fn-del\" onclick=\"act_delGroup({0},this)\"></span>", i + 1));
                        }
                        sb.Append("</div>");
                        sb.Append("</div>");
                    }
                }
            }
            else if (node.Type == ParamsType.C_S_StringJsonGrid || node.Type == ParamsType.C_S_StringJson)
            {
                // JSON groups use the same '|' and ';' split and ";;;;" default, but render five
                // controls per group: three text boxes, a direction select from field 3, and a
                // rule box from field 4, with ids i*5+1 through i*5+5 (group 1: _6 to _10).
                subSetArr = new string[5] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
                node.DefaultValue = string.IsNullOrEmpty(node.DefaultValue) ? ";;;;" : node.DefaultValue;
                if (!string.IsNullOrEmpty(node.DefaultValue))
                {
                    nodeOptions = node.DefaultValue.Split('|');
                    for (int i = 0; i < nodeOptions.Length; i++)
                    {
                        defaultParams = nodeOptions[i].Split(';');
                        subSetArr[0] = defaultParams.Length > 0 ? defaultParams[0] : string.Empty;
                        subSetArr[1] = defaultParams.Length > 1 ? defaultParams[1] : string.Empty;
                        subSetArr[2] = defaultParams.Length > 2 ? defaultParams[2] : string.Empty;
                        subSetArr[3] = defaultParams.Length > 3 ? defaultParams[3] : string.Empty;
                        subSetArr[4] = defaultParams.Length > 4 ? defaultParams[4] : string.Empty;
                        // Same "[#124]" and "[#59]" unescaping as the link branch.
                        subSetArr[0] = string.IsNullOrEmpty(subSetArr[0]) ? string.Empty : subSetArr[0].Replace("[#124]", "|").Replace("[#59]", ";");
                        sb.Append(string.Format("<div class=\"dep-group json-group\" no=\"{0}\">", i + 1));
                        sb.Append("<div class=\"fn-clear\">");
                        sb.Append(string.Format(" <input {3}{4}-textbox' type=\"{3}text\" id=\"{0}{5}\" class=\"tb\" per=\"1\" maxlength=\"{1}\" value=\"{2}\" />"
                               , node.ID, node.MaxLength, subSetArr[0], string.Empty, input, i != 0 ? "_" + (i * 5 + 1).ToString() : string.Empty));
                        // The remark span for the first box reuses that box's suffix, so group 0's
                        // span id is node.ID + "Remark" and group 1's is node.ID + "_6Remark".
                        sb.Append(string.Format("<span class=\"span-dep1\" per=\"1\" id=\"{0}{3}Remark\">{1}{2}</span>"
                               , node.ID, GetNodeName(AP.NODE_ADDURLPARAMS), GetBr(), i != 0 ? "_" + (i * 5 + 1).ToString() : string.Empty));
                        sb.Append(string.Format(" <input {3}{4}-textbox' type=\"{3}text\" id=\"{0}_{6}\" class=\"tb\" per=\"1\" maxlength=\"{1}\" value=\"{2}\" title=\"{5}\" />"
                               , node.ID, node.MaxLength, subSetArr[1], string.Empty, input, string.Empty, i * 5 + 2));
                        sb.Append(string.Format("<span class=\"span-dep1\" per=\"1\" id=\"{0}_{3}Remark\">{1}{2}</span>", node.ID, GetNodeName(AP.NODE_ADDURLPARAMS), GetBr(), i * 5 + 2));
                        sb.Append(string.Format(" <input {3}{4}-textbox' type=\"{3}text\" id=\"{0}_{6}\" class=\"tb\" per=\"1\" maxlength=\"{1}\" value=\"{2}\" title=\"{5}\" />"
                               , node.ID, node.MaxLength, subSetArr[2], string.Empty, input, GetNodeName(AP.PROPERTY_MATCHTEXT), i * 5 + 3));
                        sb.Append(string.Format("<span class=\"span-dep1\" per=\"1\" id=\"{0}_{3}Remark\">{1}{2}</span>", node.ID, GetNodeName(AP.NODE_ADDURLPARAMS), GetBr(), i * 5 + 3));
                        sb.Append(string.Format("<select class=\"dp{1}\" per=\"1\" id=\"{0}_{2}\">", node.ID, string.Empty, i * 5 + 4));
                        sb.Append(string.Format("<option value=\"left\" " + ("left" == subSetArr[3].ToLower() ? "selected=\"selected\"" : string.Empty) + ">left</option>"));
                        sb.Append(string.Format("<option value=\"right\" " + ("right" == subSetArr[3].ToLower() ? "selected=\"selected\"" : string.Empty) + ">right</option>"));
                        sb.Append(string.Format("<option value=\"both\" " + ("both" == subSetArr[3].ToLower() ? "selected=\"selected\"" : string.Empty) + ">both</option>"));
                        sb.Append(string.Format("<option value=\"all\" " + ("all" == subSetArr[3].ToLower() ? "selected=\"selected\"" : string.Empty) + ">all</option>"));
                        sb.Append(string.Format("<option value=\"none\" " + ("none" == subSetArr[3].ToLower() ? "selected=\"selected\"" : string.Empty) + ">none</option>"));
                        sb.Append("</select>");
                        sb.Append(string.Format(" <input {3}{4}-textbox' type=\"{3}text\" id=\"{0}_{6}\" class=\"tb\" per=\"1\" maxlength=\"{1}\" value=\"{2}\" title=\"{5}\" />"
                               , node.ID, node.MaxLength, subSetArr[4], string.Empty, input, GetNodeName(AP.PROPERTY_WEBRULE), i * 5 + 5));
                        if (i != 0)
                        {
                            // Delete control for JSON groups calls act_delJsonGroup, separate from
                            // the link groups' handler.
                            sb.Append(string.Format("<span class=\"fn-del\" onclick=\"act_delJsonGroup({0},this)\"></span>", i + 1));
                        }
                        sb.Append("</div>");
                        sb.Append("</div>");
                    }
                }
            }
            else if (node.Type == ParamsType.C_S_TextArea)
            {
                // The text-area type renders a select only when option pairs exist; with null
                // SelectDefaultValues it produces nothing.
                if (node.SelectDefaultValues != null)
                {
                    sb.Append(string.Format(" <select {1}-select' id=\"{0}\" class=\"dp\">", node.ID, border));
                    foreach (string[] arr in node.SelectDefaultValues)
                    {
                        if (arr.Length == 2)
                        {
                            // Both sides are lowercased here, so "Yes" and "yes" count as the same
                            // option.
                            sb.Append(string.Format("<option value=\"{0}\" " + (arr[0].ToLower() == node.DefaultValue.ToLower() ? "selected=\"selected\"" : string.Empty) + ">{1}</option>"
                                   , arr[0]
                                   , arr[1]
                                   ));
                        }
                    }
                    sb.Append("</select>");
                }
            }
            else if (node.Type == ParamsType.Hidden)
            {
                // Hidden inputs carry the HTML-encoded default as their value.
                sb.Append(string.Format(" <input type=\"hidden\" id=\"{0}\" value=\"{1}\" />", node.ID, HttpUtility.HtmlEncode(node.DefaultValue)));
            }
            else if (node.Type == ParamsType.Static || node.Type == ParamsType.Label)
            {
                // Static and label nodes render their default inside a span with the node id.
                sb.Append(string.Format("<span id=\"{0}\">{1}</span>", node.ID, node.DefaultValue));
            }
            return sb.ToString();
        }
        /// <summary>
        /// Renders a file-like setting: a text box, an add span whose title is "{id}_{type}", an
        /// optional save-path span, an optional spare span, and a help span. spareValue is read
        /// with IndexOf, so it must not be null.
        /// </summary>
        private string GetHtml(string type, string id, string maxLength, string value, string spareValue, string input, string border)
        {
            StringBuilder sb = new StringBuilder();

            // Read-only applies when there is no value and the spare starts with "_": value "" and
            // spare "_bak" give " readonly" with the input fragment dropped; the spare is stored
            // in data-spare as "spare:_bak".
            bool isShorter = string.IsNullOrEmpty(value) && 0 == spareValue.IndexOf("_");
            sb.Append(string.Format(" <input {5}{4}-textbox{3}' type=\"{5}text\" id=\"{0}\" class=\"tb\" per=\"1\" maxlength=\"{1}\" value=\"{2}\" data-spare=\"{6}\" />"
                       , id, maxLength, value, isShorter ? " readonly" : string.Empty, isShorter ? string.Empty : input, border, !string.IsNullOrEmpty(spareValue) ? "spare:" + spareValue : string.Empty));
            sb.Append(string.Format("<span class=\"span-dep1\" per=\"1\" title=\"{1}\">{0}{2}</span>", GetNodeName(AP.NODE_ADDURLPARAMS), string.Format("{0}_{1}", id, type), GetBr()));
            // IndexOf returns -1 for an empty value or one without "_", both unequal to 0, so the
            // save-path span is skipped only for values that start with "_". Its title follows
            // "{id}_{value}_{type}", for example "logo_img/a_" plus the type.
            if (value.IndexOf("_") != 0)
            {
                sb.Append(string.Format("<span class=\"span-dep1\" per=\"1\" title=\"{1}\">{0}{2}</span>", GetNodeName(AP.NODE_SAVEUPPATH), string.Format("{0}_{1}_{2}", id, value, type), GetBr()));
            }
            if (!string.IsNullOrEmpty(spareValue))
            {
                // The spare span uses a fixed literal label and a title built like the save-path
                // span but with the spare value in the middle.
                sb.Append(string.Format("<span class=\"span-dep1\" per=\"1\" title=\"{1}\">{0}{2}</span>", "备用", string.Format("{0}_{1}_{2}", id, spareValue, type), GetBr()));
            }
            sb.Append(string.Format("<span class=\"span-dep1\" per=\"1\" id=\"{0}Help\">{1}{2}</span>", id, GetNodeName(AP.NODE_SUB_URLPARAMS), GetBr()));
            return sb.ToString();
        }
        /// <summary>
        /// Shared line-break markup appended after every span label in the GetHtml overloads.
        /// </summary>
        private string GetBr()
        {
            return "<br />";
        }
        #endregion

        /// <summary>
        /// Validates registration input in a fixed order and returns the first failure as status 0
        /// with a message key. On success it writes the admin user, detail, roles, role link and
        /// default company settings through one session and answers status 1 when the commit
        /// reports a positive result.
        /// </summary>
        public string Regist(string adminID, string email, string pwd, string pwd2)
        {
            AjaxResult json = null;
            try
            {
                // The scan runs before the empty checks below; a null adminID makes IndexOf throw,
                // which the outer catch turns into status 0 carrying the exception message.
                string[] forbidChars = new string[] { "'", " ", "\"", "<", "&", "\\", "/", "?", "*", "%", "#", "$", "^", ";", "(", "　", ")", "=", "+", ">", "[", "]", "{", "}", ",", AP.ERROR_PREFIX, "|" };
                bool hasForbidChar = false;
                foreach (string forbidChar in forbidChars)
                {
                    if (-1 != adminID.IndexOf(forbidChar))
                    {
                        hasForbidChar = true;
                    }
                }

                // Empty fields are checked before the email format, so an empty email reports the
                // empty-field message, not the format message.
                if (string.IsNullOrEmpty(adminID) || string.IsNullOrEmpty(pwd) || string.IsNullOrEmpty(pwd2) || string.IsNullOrEmpty(email))
                {
                    json = new AjaxResult(0, AP.REGIST_EMPTYFIELD);
                }
                else if (!RegexHelper.IsEmail(email))
                {
                    json = new AjaxResult(0, AP.REGIST_EMAILERROR);
                }
                else if (3 > adminID.Length || 20 < adminID.Length)
                {
                    // Name length must be 3 to 20 characters inclusive: "ab" fails, "abc" and a
                    // 20-character name pass.
                    json = new AjaxResult(0, AP.REGIST_NAMELENGTH);
                }
                else if (-1 != adminID.IndexOf(" ") || -1 != adminID.IndexOf("　"))
                {
                    // Both ASCII and full-width spaces are also in the forbidden list, but this
                    // check comes first, so names with spaces get the space message rather than
                    // the character message.
                    json = new AjaxResult(0, AP.REGIST_NAMESPACE);
                }
                else if (hasForbidChar)
                {
                    json = new AjaxResult(0, AP.REGIST_NAMECHAR);
                }
                else if (RegexHelper.IsCNChar(adminID))
                {
                    // Names containing characters that RegexHelper.IsCNChar matches are refused
                    // after the other name checks pass.
                    json = new AjaxResult(0, AP.REGIST_NAMECN);
                }
                else if (pwd != pwd2)
                {
                    // Passwords must match before their length is checked; the length rule is 6 to
                    // 30 characters inclusive.
                    json = new AjaxResult(0, AP.REGIST_PWDNOTSAME);
                }
                else if (6 > pwd.Length || 30 < pwd.Length)
                {
                    json = new AjaxResult(0, AP.REGIST_PWDLENGTH);
                }
                else
                {
                    new ORMManager();
                    System.Threading.Thread.Sleep(100);
                    // Hashes salt plus password with MD5, keeps the first 28 characters of that
                    // digest and hashes them again, so login checks must repeat the same two-step
                    // scheme to match.
                    string password = SecurityHelper.GetMD5(SecurityHelper.GetMD5(_encryptKey + pwd).Substring(0, 28));
                    // Every save below goes through this session and is committed together by
                    // CommitTransaction at the end; its return value decides the reply.
                    IORMSession session = new ORMSessionManager();
                    session.BeginTransaction();
                    string publicIP = string.Empty;
                    try
                    {
                        // A failed public-IP lookup is logged as a warning and registration
                        // continues with an empty IP.
                        publicIP = NetHelper.GetLocalPublicIP();
                    }
                    catch (Exception e)
                    {
                        ILog log = new LogManager();
                        log.Append(string.Format(AP.LOG_GETPUBLICIPFAILED, e.Message), LogLevel.Warning);
                    }
                    // The admin user always gets id 1 with audit type 1 and the current time
                    // converted by DateHelper as its creation stamp.
                    User user = new User(1, adminID, password, email, publicIP, DateHelper.GetLongFromDate(DateTime.Now));
                    user.AuditType = 1;
                    session.Save<User>(user);
                    session.Save<UserDetail>(new UserDetail(1, 1, string.Empty, string.Empty));
                    // Only roles not there yet: role names are unique (016 keys its role tree by them).
                    IORM roles = new ORMManager();
                    // Role existence is counted on the Master source while the session commits to
                    // Default; admin gets role id 1 and user role id 2.
                    if (0 == roles.FindCountBy<UserRole>(DBSource.Master, Expression.WhereEqual("name", AP.ROLE_ADMIN_NAME)))
                    {
                        session.Save<UserRole>(new UserRole(1, AP.ROLE_ADMIN_NAME, AP.ROLE_ADMIN_REMARK));
                    }
                    if (0 == roles.FindCountBy<UserRole>(DBSource.Master, Expression.WhereEqual("name", AP.ROLE_USER_NAME)))
                    {
                        session.Save<UserRole>(new UserRole(2, AP.ROLE_USER_NAME, AP.ROLE_USER_REMARK));
                    }
                    // The role link is saved unconditionally, even when both roles already
                    // existed.
                    session.Save<UserRoleRelation>(new UserRoleRelation(1, 1, 1));
                    new GlobalContext();
                    // The settings row gets Id 1, the row that SetSite and Finish later update by
                    // key 1; CompanyID starts at 0 so SetSite can fill it on its first call with a
                    // non-zero rid.
                    CompanySetting setting = new CompanySetting();
                    setting.CompanyAdress = "Company address";
                    setting.CompanyEmail = email;
                    setting.CompanyFax = "000-00000000";
                    setting.CompanyHotline = "000-0000000";
                    setting.CompanyID = 0;
                    setting.CompanyLogo = string.Empty;
                    setting.CompanyMobile = "00000000000";
                    setting.CompanyTel = "000-00000001";
                    setting.CompanyTitle = "Company name";
                    setting.CompanyZipCode = "000000";
                    setting.CompanyRecord = "Record number";
                    setting.CompanySiteStartTime = DateHelper.GetLongFromDate(DateTime.Now);
                    setting.FeedbackEmail = email;
                    setting.FeedbackType = 1;
                    setting.Id = 1;
                    // Default image handling: quality 90 and width 1800.
                    setting.ImageCompressQuality = 90;
                    setting.ImageCompressWidth = 1800;
                    setting.MasterEmail = email;
                    setting.MasterName = adminID;
                    setting.MasterTel = "00000000000";
                    setting.FootCode = string.Empty;
                    setting.OnlinePos = 1;
                    setting.OnlineStyle = 1;
                    setting.OnlineMemory = 0;
                    setting.OnlineMargin = string.Empty;
                    setting.OnlineRandom = string.Empty;
                    setting.OnlineCode1 = string.Empty;
                    setting.OnlineCode2 = string.Empty;
                    setting.OnlineCode3 = string.Empty;
                    setting.OnlineCode4 = string.Empty;
                    setting.OnlineCode5 = string.Empty;
                    setting.OnlineCode6 = string.Empty;
                    setting.OnlineCode7 = string.Empty;
                    setting.OnlineCode8 = string.Empty;
                    setting.OnlineCode9 = string.Empty;
                    setting.OnlineCode10 = string.Empty;
                    setting.OnlineCode11 = string.Empty;
                    setting.OnlineCode12 = string.Empty;
                    setting.OnlineCode13 = string.Empty;
                    setting.OnlineCode14 = string.Empty;
                    setting.OnlineCode15 = string.Empty;
                    setting.PageTitle = string.Empty;
                    setting.PageDescription = string.Empty;
                    setting.PageKeywords = string.Empty;
                    setting.Province = string.Empty;
                    setting.City = string.Empty;
                    setting.Rewrite301 = string.Empty;
                    setting.SoftDomain = string.Empty;
                    // The local IP is stored as the software IP, separate from the public IP kept
                    // on the user record.
                    setting.SoftIp = NetHelper.GetLocalIP();
                    setting.SoftLan = "zh-cn";
                    setting.SoftSize = 50;
                    setting.SoftSizeNow = 0;
                    setting.SoftTimeOut = 20;
                    setting.SoftTitle = string.Empty;
                    setting.Town = string.Empty;
                    setting.IsUrlRewrite = 0;
                    setting.IsFastload = 1;
                    setting.FastCssCode = "true";
                    setting.IsOpenAudit = 0;
                    setting.IsOpenVerify = 3;
                    session.Save<CompanySetting>(setting);
                    int result = session.CommitTransaction(DBSource.Default);
                    if (0 < result)
                    {
                        // Storing the email here satisfies SetSite's master-email condition
                        // without a settings reload.
                        _masterEmail = email;
                        json = new AjaxResult(1, AP.REMARK_SUCCESSSAVEPARAMS, string.Empty);
                    }
                    else
                    {
                        json = new AjaxResult(0, AP.REGIST_FAILED, string.Empty);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception, including validation on null input and database errors, is
                // returned as status 0 with the raw exception message.
                json = new AjaxResult(0, e.Message.ToString());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(json));
        }

        #region - 模版功能 -
        /// <summary>
        /// Seeds the template cache from JSON sent by the client. The key uses industry "-1", page
        /// -1 and empty where, giving "_index_-1_-1__business_", the same key GetTemplatePage
        /// computes for those arguments. An existing entry is never replaced, and every exception,
        /// such as bad JSON, is swallowed and leaves the cache unchanged.
        /// </summary>
        public void StartTemplate(int type, string curTemplateList, string curTemplateListCount)
        {
            try
            {
                int templateListCount = 0;
                // An unparsable or zero count leaves templateListCount at 0, which skips seeding.
                int.TryParse(curTemplateListCount, out templateListCount);
                if (curTemplateList != null && templateListCount != 0 && TemplatesPack != null)
                {
                    string key = string.Format("_index_{0}_{1}_{3}_business_", "-1", -1, 15, string.Empty).ToLower();
                    if (!TemplatesPack.ContainsKey(key))
                    {
                        TemplatesPack.Add(key, ConvertHelper.GetObjectFromJson<TemplateList>(curTemplateList));
                        TemplateListCount = templateListCount;
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Replaces the static list reference; callers share the same array afterwards.
        /// </summary>
        public void SetTemplateList(string[] templateList)
        {
            _templateList = templateList;
        }
        /// <summary>
        /// Builds the full page shown before installation: reset and style CSS, global.js under the
        /// site root, then the template JavaScript blocks appended in a fixed order and an update
        /// script wrapped as one script element. It hands the result to GetHtmlSimple with no
        /// plugin and no bar.
        /// </summary>
        public string GetTemplate()
        {
            Context c = new Context();
            string rPath = IOHelper.GetRelativeRootPath("/");
            string ablutePath = IOHelper.GetRelativeRootPath("core/");
            StringBuilder cssCode = new StringBuilder();
            cssCode.Append(StringHelper.GetCssQuoteCode("core/reset.css"));
            cssCode.Append(StringHelper.GetCssQuoteCode("core/style.css"));
            // The format is applied to the already-quoted tag, so the "{0}" placeholder must
            // survive GetJavaScriptQuoteCode to be replaced with the root path.
            cssCode.Append(string.Format(StringHelper.GetJavaScriptQuoteCode("{0}core/global.js"), rPath));

            StringBuilder jsCode = new StringBuilder(AP.JS_TEMPLATE_FROM_WEBIND);
            jsCode.Append(AP.JS_TEMPLATE_LANG_BEGIN);
            jsCode.Append(AP.JS_LANG_KEY_VALUE);
            jsCode.Append(AP.JS_TEMPLATE_LANG_END);
            jsCode.Append(AP.JS_TEMPLATE_GLOBAL_D);
            jsCode.Append(AP.JS_GLOBAL_FUNCTIONS);
            jsCode.Append(AP.JS_CLOSE);
            jsCode.Append("</div>");

            jsCode.Append(AP.JS_DEFINE_NOTOPMASTER);
            jsCode.Append(AP.JS_DEFINE_DISPLAY);
            jsCode.Append(AP.JS_DEFINE_WIN);
            jsCode.Append("</div>");
            jsCode.Append(AP.JS_DEFINE_TEMPLATES);
            jsCode.Append(AP.JS_DEFINE_PAGES);
            jsCode.Append("</div>");
            jsCode.Append(AP.JS_DEFINE_GUIDE);
            jsCode.Append(AP.JS_DEFINE_END);
            StringBuilder jsUpdateCode = new StringBuilder(AP.JS_DEFINE_OTHERS);
            jsUpdateCode.Append(AP.JS_UPDATE_BEGIN);
            jsUpdateCode.Append(AP.JS_INITMODE_NOTINSTALL);
            jsUpdateCode.Append(string.Format(AP.JS_UPDATE_OTHER));
            // Both body-HTML fragments receive the path of the core folder as their format
            // argument.
            jsUpdateCode.Append(string.Format(AP.JS_UPDATE_BODYHTML_MASK, ablutePath));
            jsUpdateCode.Append(string.Format(AP.JS_UPDATE_BODYHTML, ablutePath));
            jsUpdateCode.Append(AP.JS_UPDATE_UP);
            jsUpdateCode.Append(AP.JS_UPDATE_BOTTOM);
            jsUpdateCode.Append(AP.JS_LANG_END);
            jsCode.Append(StringHelper.GetJavaScriptCode(jsUpdateCode.ToString()));

            // The title is formatted from the software name and agent main site held in the
            // context.
            return GetHtmlSimple(string.Empty, string.Format(AP.JS_DEFALUT_BROWSER_FOCUS, c.SoftName, c.SoftAgentMainSite), cssCode.ToString(), jsCode.ToString(), false);
        }
        /// <summary>
        /// Builds the welcome window text with numbered OK and cancel captions from the language
        /// nodes; the "$SOFT_NAME" tokens are left in the text as written.
        /// </summary>
        public string GetFinishWin()
        {
            bool netCheck = true;
            WinResult json = null;
            if (netCheck)
            {
                StringBuilder sb = new StringBuilder("<div class=\"setPannel\">");
                sb.Append(string.Format("<b>{0}</b>这个$SOFT_NAME文件还不是用户自己的。下载首次使用的文件后才会变成自己的。$SOFT_NAME软件技术只有在文件配置后才会为用户提供最新的软件服务。", GetNodeName(AP.NODE_INITNOTOR)));
                sb.Append("</div>");
                sb.Append("<div>");
                sb.Append("<div class=\"in-FN-Ctrl\">");
                sb.Append(string.Format(" 1、{0}", GetNodeName(AP.NODE_OK)));
                sb.Append(string.Format("<br /> 2、{0}<br />", GetNodeName(AP.NODE_CANCEL)));
                sb.Append("</div>");
                sb.Append("</div>");

                json = new WinResult(1, string.Empty, GetNodeName(AP.NODE_WELCOME), sb.ToString());
            }
            else
            {
                json = new WinResult(2, GetNodeName(AP.NODE_UPDATERVER));
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<WinResult>(json));
        }
        /// <summary>
        /// Runs three start checks in order and returns the first failure as status 0: database
        /// cleanup, unpacking a pending update.zip, then internet access. Status 1 means every
        /// check passed.
        /// </summary>
        public AjaxResult GetStartCheck()
        {
            AjaxResult ajax = new AjaxResult(1, string.Empty);
            GlobalContext gc = new GlobalContext();

            bool isCheckError = false;
            try
            {
                IORMSession session = new ORMSessionManager();
                session.BeginTransaction();
                // Deletes every row of pageindex and keyword in one transaction; a commit result
                // of 0 or less is reported as a missing database service and stops the later
                // checks.
                session.ExecuteSql("DELETE FROM pageindex;");
                session.ExecuteSql("DELETE FROM keyword;");
                int result = session.CommitTransaction(DBSource.Default);
                if (result <= 0)
                {
                    ajax = new AjaxResult(0, AP.ERROR_NOSUCHDBSERVICE);
                    isCheckError = true;
                }
                else
                {
                    IORMSession session2 = new ORMSessionManager();
                    session2.BeginTransaction();
                    // Keeps only the 9000 rows with the highest Id in pageindex, deleting all
                    // others.
                    session2.ExecuteSql("DELETE FROM pageindex WHERE Id NOT IN (SELECT Id FROM pageindex ORDER BY Id DESC LIMIT " + 9000 + ");");
                    session2.CommitTransaction(DBSource.Default);
                }
            }
            catch
            {
                // When the first cleanup throws, only the trim is attempted and its errors are
                // ignored; isCheckError stays false, so the update and internet checks still run.
                try
                {
                    IORMSession session = new ORMSessionManager();
                    session.BeginTransaction();
                    session.ExecuteSql("DELETE FROM pageindex WHERE Id NOT IN (SELECT Id FROM pageindex ORDER BY Id DESC LIMIT " + 9000 + ");");
                    session.CommitTransaction(DBSource.Default);
                }
                catch { }
            }
            if (!isCheckError)
            {
                try
                {
                    // The package is looked for under the system root; after an overwrite unzip
                    // and a 30 ms pause, update.zip, update.z01 and update.cms are all deleted
                    // whether or not they existed.
                    if (System.IO.File.Exists(gc.SysRootPath + "update.zip"))
                    {
                        IZip zipControl = new ZipManager();
                        List<string> streams = zipControl.UnZipFileOverWrite("update.zip", string.Empty, null, true);
                        System.Threading.Thread.Sleep(30);
                        IOHelper.FileDelete("update.zip");
                        IOHelper.FileDelete("update.z01");
                        IOHelper.FileDelete("update.cms");

                        // An unzip that yields no entries counts as a failed update, as does any
                        // exception thrown while unpacking or deleting.
                        if (streams.Count == 0)
                        {
                            isCheckError = true;
                        }
                    }
                }
                catch
                {
                    isCheckError = true;
                }
                if (isCheckError)
                {
                    ajax = new AjaxResult(0, AP.WARNING_BEGINUPDATEFAILED);
                }
            }
            if (!isCheckError)
            {
                // Runs only when the earlier checks passed; no internet access gives the
                // outside-internet warning.
                isCheckError = !NetHelper.IsOnlineInternet();
                if (isCheckError)
                {
                    ajax = new AjaxResult(0, AP.WARNING_NOTOUTSIDEINTERNET);
                }
            }

            return ajax;
        }

        /// <summary>
        /// Wraps the privacy-policy text in a status-1 result for the license dialog.
        /// </summary>
        public string GetSoftLicense()
        {
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(new AjaxResult(1, AP.PRIVACY_POLICY)));
        }
        #endregion

        #region - 模板配置窗口 -

        /// <summary>
        /// Returns one page of the template gallery as HTML plus pager markup. pageIndex -1 asks
        /// the engine for a random set; otherwise a filtered page is fetched. Results are cached in
        /// TemplatesPack and reused until the key, page size or industry changes or reflash is 1.
        /// </summary>
        public string GetTemplatePage(int industryType, int pageSize, int pageIndex, int reflash,string where)
        {
            AjaxResult json = null;
            try
            {
                Context c = new Context();
                GlobalContext gc = new GlobalContext();

                StringBuilder htmlStr = new StringBuilder();
                int checkPerfectCount = 0;
                int[] dimensionms = null;
                int maxPrice = 0;
                int minPrice = 0;
                // Format slots {0}, {1} and {3} are used, so pageSize is not in the key: industry
                // 2, page 1, where "Shop" gives "_index_2_1_shop_business_".
                string key = string.Format("_index_{0}_{1}_{3}_business_", industryType, pageIndex, pageSize, where).ToLower();
                // A fetch happens when the key is missing, the page size or industry differs from
                // the last call, or reflash is 1; otherwise the cached list and count are reused.
                if (!TemplatesPack.ContainsKey(key) || pageSize != WebPageCacheSize || industryType != CurIndustry || 1==reflash)
                {
                    string[] templateConfigs = null;
                    if (-1 == pageIndex)
                    {
                        templateConfigs = EngineManager.GetTemplateRandom(industryType, pageSize);
                    }
                    else
                    {
                        // Passes zero counts, a null dimension filter and zero prices, so only
                        // page, industry and the where text filter the request.
                        templateConfigs = EngineManager.GetTemplate(pageSize, pageIndex, industryType, checkPerfectCount, dimensionms, maxPrice, minPrice, where);
                    }
                    if (templateConfigs != null)
                    {
                        // A count of "-1" sets the total to 0 and leaves the cache as it is.
                        if ("-1" == templateConfigs[1])
                        {
                            TemplateListCount = 0;
                        }
                        else
                        {
                            if (!TemplatesPack.ContainsKey(key))
                            {
                                // An existing entry is replaced only on reflash; when the fetch
                                // was triggered by a size or industry change, the cached list
                                // stays and only the count is refreshed.
                                TemplatesPack.Add(key, ConvertHelper.GetObjectFromJson<TemplateList>(templateConfigs[0]));
                            }
                            else if (1 == reflash)
                            {
                                TemplatesPack[key] = ConvertHelper.GetObjectFromJson<TemplateList>(templateConfigs[0]);
                            }
                            // A non-numeric count makes int.Parse throw, which reaches the caller
                            // through the rethrow below.
                            TemplateListCount = int.Parse(templateConfigs[1]);
                        }
                    }
                }
                // Recorded after any fetch, so the next call compares against this call's size and
                // industry.
                WebPageCacheSize = pageSize;
                CurIndustry = industryType;
                // When the decrypted, URL-decoded agent address is non-empty, it replaces each
                // template's own link below.
                string agentMainSite = UrlHelper.GetUrlDecode(SecurityHelper.Get3DESDecrypt(c.SoftAgentTemplateFileUrl, "<TEMPLATE_URL_KEY>"));

                // A zero total shows the no-result block even when a cached list exists for the
                // key.
                if (TemplateListCount == 0)
                {
                    htmlStr.Append(string.Format("<div class=\"noresult\"></div>"));
                }
                else
                {
                    if (TemplatesPack.ContainsKey(key))
                    {
                        string curLink = string.Empty;
                        foreach (TemplateNode node in TemplatesPack[key])
                        {
                            // Each template shows an image link and a text link; the image path
                            // repeats the template number, so number 105 uses "105/105.jpg".
                            curLink = string.IsNullOrEmpty(agentMainSite) ? node.Link : agentMainSite;
                            htmlStr.Append(string.Format("<div>"));
                            htmlStr.Append(string.Format("<a href=\"{0}\" class=\"img\" target=\"_blank\"><b style=\"background-image: url('{1}/{1}.jpg');\"></b></a>", curLink, node.Number, node.Version, node.EngineVersion));
                            htmlStr.Append(string.Format("<a id=\"{0}\" pp=\"{2}\" ee=\"{3}\" href=\"{1}\" class=\"txt\" target=\"_blank\"><strong>{0}</strong></a>", node.Number, node.Title, curLink, node.Version, node.EngineVersion));
                            htmlStr.Append("</div>");
                        }
                    }
                    else
                    {
                        // A non-zero count without a cached list for the key gives the error
                        // block.
                        htmlStr.Append(string.Format("<div class=\"error\"></div>"));
                    }
                }
                // Pages are rounded up: 37 templates at 12 per page give 4 pages.
                int tPage = (int)Math.Ceiling((double)TemplateListCount / pageSize);
                string pageHtml = string.Empty;
                string aHref = "<a class=\"num\"";
                string pageJump = "<input type=\"button\" class=\"btn\" mode=\"sync\" value=\"跳转\" onclick=\"actGetTemplates()\" />";
                string onclick = " onclick=\"initGETTemplates({0})\"";
                if (tPage == 0)
                {
                    pageHtml = string.Empty;
                }
                else if (tPage <= 8)
                {
                    for (int i = 1; i <= tPage; i++)
                    {
                        if (i == pageIndex)
                        {
                            pageHtml += " " + aHref + " cur=\"1\">" + i + "</a>";
                        }
                        else
                        {
                            pageHtml += " " + aHref + " href=\"javascript:;\"" + string.Format(onclick, i) + ">" + i + "</a>";
                        }
                    }
                }
                else
                {
                    // Windowing for more than eight pages: up to five numbers ending at the
                    // current page and four after it. With 20 pages and page 10, pages 6 to 10 and
                    // 11 to 14 are shown, "1 ..." is prepended and "...20" appended.
                    int num1 = 5;
                    int num2 = 4;
                    // Near the end the unused forward slots move backward: 20 pages at page 18
                    // give num2 2 and num1 7, showing pages 12 to 20 with "1 ..." in front and no
                    // separate last link.
                    if (tPage - pageIndex < 4)
                    {
                        num2 = tPage - pageIndex;
                        num1 = num1 + 4 - num2;
                    }
                    for (int i = pageIndex; i > 0; i--)
                    {
                        if (num1 > 0)
                        {
                            if (i == pageIndex)
                            {
                                pageHtml = " " + aHref + " cur=\"1\">" + i + "</a>" + pageHtml;
                            }
                            else
                            {
                                pageHtml = " " + aHref + " href=\"javascript:;\"" + string.Format(onclick, i) + ">" + i + "</a>" + pageHtml;
                            }
                            num1--;
                        }
                    }
                    // Backward slots left over near the start move forward: page 2 of 20 uses two
                    // backward slots, so num2 becomes 3 + 4 = 7 and pages 3 to 9 follow.
                    num2 = num1 + num2;
                    for (int i = pageIndex + 1; i <= tPage; i++)
                    {
                        if (num2 > 0)
                        {
                            if (i == pageIndex)
                            {
                                pageHtml += " " + aHref + " cur=\"1\">" + i + "</a>";
                            }
                            else
                            {
                                pageHtml += " " + aHref + " href=\"javascript:;\"" + string.Format(onclick, i) + ">" + i + "</a>";
                            }
                            num2--;
                        }
                    }
                    if (num1 == 0 && pageIndex > 5)
                    {
                        // Page 6 gets a bare "1" because page 2 directly precedes the window; any
                        // later page gets "1 ...".
                        pageHtml = (pageIndex == 6 ? " " + aHref + " onclick=\"initGETTemplates(1)\">1</a>" : " " + aHref + " onclick=\"initGETTemplates(1)\">1</a> ...") + pageHtml;
                    }
                    if (num2 == 0 && tPage - pageIndex > 4)
                    {
                        // The last link calls initGETLastTemplates; when exactly five pages
                        // remain, as on page 15 of 20, it is shown without the ellipsis because
                        // page 19 is already listed.
                        pageHtml = pageHtml + " " + aHref + " onclick=\"initGETLastTemplates()\">" + (tPage - pageIndex == 5 ? string.Empty : "...") + tPage + "</a>";
                    }
                }
                if (tPage != 0)
                {
                    // The jump button is added only when there is at least one page; otherwise the
                    // pager text stays empty.
                    pageHtml = "<div class=\"pageing\">" + pageJump + " " + pageHtml + "</div>";
                }
                json = new AjaxResult(1, htmlStr.ToString(), pageHtml.ToString());
            }
            catch (Exception e)
            {
                // Exceptions are not turned into a result here; they reach the caller.
                throw e;
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(json));
        }

        /// <summary>
        /// Installs the chosen template once and marks the system initialized. Guards run in order:
        /// no id gives status 0, InitMode "0" gives status 2, a running install gives status 0. Id
        /// "-1" writes a self-built homeBody.html; any other id downloads and unzips the template
        /// package. Both paths merge Code.js and Code2.js into Temp.js, and on success InitMode
        /// becomes "0".
        /// </summary>
        public string Finish(int type, string templateID, int isTimeOut)
        {
            GlobalContext c = new GlobalContext();
            AjaxResult json = null;
            if (1 == isTimeOut)
            {
                // A timed-out client can clear the running flag before the guards, so a retry is
                // not refused as still running.
                c.IsActioning = false;/*异步超时强行中断*/
            }
            try
            {
                if (string.IsNullOrEmpty(templateID))
                {
                    json = new AjaxResult(0, AP.REMARK_NOTEMPLATESELECTED);
                }
                else if ("0" == c.InitMode)
                {
                    json = new AjaxResult(2, AP.REMARK_TEMPLATEINITED);
                }
                else if (c.IsActioning)
                {
                    json = new AjaxResult(0, AP.REMARK_TEMPLATEACTIONING);
                }
                else
                {
                    // Set before any file work; each failure path in the package handling clears
                    // it again, and the success path clears it at the end.
                    c.IsActioning = true;
                    IORM o = new ORMManager();
                    string newVersion = string.Empty;

                    bool isRunError = false;
                    IOHelper.DirectoryCreate("temp");

                    if ("-1" != templateID)
                    {
                        TemplateNode n = null;
                        foreach (KeyValuePair<string, TemplateList> pair in TemplatesPack)
                        {
                            TemplateList list = pair.Value;
                            // Searches every cached page; the first entry whose number matches as
                            // text wins. When none matches, newVersion stays empty and is stored
                            // as "_0".
                            n = list.Find(t => t.Number.ToString() == templateID);
                            if (n != null)
                            {
                                break;
                            }
                        }
                        if (n != null)
                        {
                            newVersion = n.EngineVersion;
                        }
                        int newId = 0;
                        int.TryParse(templateID, out newId);
                        // An id that does not parse or parses to 0 falls back to template 1: "abc"
                        // and "0" both install template 1.
                        newId = newId == 0 ? 1 : newId;/*如果模板未定义升级，则使用缺省模板*/
                        // This call sits outside the inner try, so an exception here is answered
                        // by the outer catch with its raw message.
                        string[] strZip = EngineManager.GetTemplatePackage(newId, 1);
                        try
                        {
                            if (strZip == null || strZip.Length == 0)
                            {
                                isRunError = true;
                                c.IsActioning = false;
                                ILog log = new LogManager();
                                log.Append(string.Format("模版包为空"), LogLevel.Error);

                                json = new AjaxResult(0, "模版获取失败，请稍后重试");
                            }
                            else
                            {
                                IOHelper.CreateFileFromStringBase64(IOHelper.GetAbsolutePath("temp.zip"), strZip[0]);
                                // The old template files are removed before unzipping; File.Delete
                                // does not throw when a file is missing, only when its directory
                                // is.
                                System.IO.File.Delete(IOHelper.GetAbsolutePath("homeBody.html"));
                                System.IO.File.Delete(IOHelper.GetAbsolutePath("code.js"));
                                System.IO.File.Delete(IOHelper.GetAbsolutePath("common.js"));
                                System.IO.File.Delete(IOHelper.GetAbsolutePath("Version.set"));
                                System.IO.File.Delete(IOHelper.GetAbsolutePath("updateResult.set"));
                                try
                                {
                                    IZip zip = new ZipManager();
                                    zip.UnZipFileOverWrite("temp.zip", string.Empty, null, true);
                                    System.Threading.Thread.Sleep(30);
                                    IOHelper.FileDelete("temp.zip");
                                    // The settings row records the new template id only after the
                                    // unzip succeeded.
                                    o.UpdateBy<CompanySetting>(DBSource.Default, new SetNode("TemplateId", newId.ToString()), Expression.WhereKeyEqual(1));
                                }
                                catch (Exception e)
                                {
                                    isRunError = true;
                                    c.IsActioning = false;
                                    ILog log = new LogManager();
                                    log.Append(string.Format("模版文件解压失败：{0}", e.Message), LogLevel.Error);
                                    json = new AjaxResult(0, "初始化模版文件发生异常，请重试");
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            isRunError = true;
                            c.IsActioning = false;
                            ILog log = new LogManager();
                            log.Append(string.Format("模版API服务异常：{0}", e.Message), LogLevel.Error);
                            json = new AjaxResult(0, "模版API服务系统发生异常，请稍后重试");
                        }
                        // Recorded whatever the outcome of the download and unzip, and returned in
                        // the success reply.
                        _curTemplateId = newId;

                    }
                    else
                    {
                        // The self-built path deletes the same files, then writes homeBody.html
                        // from fixed script blocks; no package is fetched and newVersion stays
                        // empty.
                        System.IO.File.Delete(IOHelper.GetAbsolutePath("homeBody.html"));
                        System.IO.File.Delete(IOHelper.GetAbsolutePath("code.js"));
                        System.IO.File.Delete(IOHelper.GetAbsolutePath("common.js"));
                        System.IO.File.Delete(IOHelper.GetAbsolutePath("Version.set"));
                        System.IO.File.Delete(IOHelper.GetAbsolutePath("updateResult.set"));
                        StringBuilder html = new StringBuilder("<script>");
                        html.Append(AP.JS_FROM_WEBIND);
                        html.Append(AP.JS_INITSELF_TEMPLATEDATA);
                        html.Append(AP.JS_INITSELF_LANG_BEGIN);
                        html.Append(AP.JS_INITSELF_LANG_KEY_VALUE);
                        html.Append(AP.JS_INITSELF_LANG_END);
                        html.Append(AP.JS_INITSELF_BODY);
                        html.Append(AP.JS_GLOBAL_D);
                        html.Append(AP.JS_GLOBAL_INITSELF_INITSELFFUNCTIONS);
                        html.Append(AP.HTML_CLOSE_BODY);
                        IOHelper.FileUpdateText("homeBody.html", html.ToString(), true);
                    }
                    try
                    {
                        int voidPos = 0;
                        string code_old = IOHelper.GetFileText("Code.js");
                        if (string.IsNullOrEmpty(code_old))
                        {
                            code_old = string.Empty;
                        }
                        else
                        {
                            voidPos = code_old.IndexOf("*/") + 2;
                            code_old = code_old.Substring(voidPos, code_old.Length - voidPos);

                            // Script tags are stripped so the text can be joined with the new code
                            // into one file.
                            code_old = code_old.Replace("<script type=\"text/javascript\">", string.Empty).Replace("</script>", string.Empty).Replace("//<![CDATA[", "//注释<![CDATA[").Replace("//<![CDATA[", "<!--//<![CDATA[").Replace("//]]>", "//]]>-->");
                        }

                        string code_new = IOHelper.GetFileText("Code2.js");
                        if (string.IsNullOrEmpty(code_new))
                        {
                            code_new = string.Empty;
                        }
                        else
                        {
                            voidPos = code_new.IndexOf("*/") + 2;
                            code_new = code_new.Substring(voidPos, code_new.Length - voidPos);
                            code_new = code_new.Replace("<script type=\"text/javascript\">", string.Empty).Replace("</script>", string.Empty).Replace("//<![CDATA[", "//注释<![CDATA[");
                        }

                        // Old code is written first and new code after it; any failure in this
                        // merge is ignored and does not stop the finish.
                        IOHelper.FileUpdateText("Temp.js", code_old + code_new, true);
                    }
                    catch { }

                    if (!isRunError)
                    {
                        System.Threading.Thread.Sleep(100);
                        // Stores InitMode "0" and NewVersion as the engine version plus "_0", so
                        // "1.2" becomes "1.2_0"; the same pair of updates is sent again after a
                        // 500 ms pause.
                        o.UpdateBy<SoftConfig>(DBSource.Default, new SetNode("InitMode", "0"), Expression.WhereKeyEqual(1));
                        o.UpdateBy<SoftConfig>(DBSource.Default, new SetNode("NewVersion", newVersion + "_0"), Expression.WhereKeyEqual(1));

                        System.Threading.Thread.Sleep(500);
                        o.UpdateBy<SoftConfig>(DBSource.Default, new SetNode("InitMode", "0"), Expression.WhereKeyEqual(1));
                        o.UpdateBy<SoftConfig>(DBSource.Default, new SetNode("NewVersion", newVersion + "_0"), Expression.WhereKeyEqual(1));

                        // The context copy is updated too, so Display and later Finish calls see
                        // the system as initialized without re-reading the database.
                        c.InitMode = "0";
                        c.IsActioning = false;/*异步结束*/
                        json = new AjaxResult(1, AP.REMARK_SUCCESSSAVEPARAMS, newVersion, _curTemplateId.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception not handled above becomes status 0 with its message.
                json = new AjaxResult(0, e.Message.ToString());
            }

            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(json));
        }
        #endregion

        #region - 初始化指南 -
        public void GetGuideHtml()
        {
        }
        #endregion

        /// <summary>
        /// Until InitMode is "0" the desktop shows the not-initialized text; afterwards the page
        /// provider builds the desktop JSON from the plugin contexts with an empty forbidden-plugin
        /// list.
        /// </summary>
        public string Display(Dictionary<string, PluginContext> pluginContext)
        {
            GlobalContext c = new GlobalContext();
            string forbidPlugins = string.Empty;
            if ("0" != c.InitMode)
            {
                return AP.DESKTOP_NOTINIT;
            }
            else
            {
                PageContentProvider client = new PageContentProvider(pluginContext, forbidPlugins);
                return client.ReadJson();
            }
        }

        /// <summary>
        /// Assembles a page in this order: doctype, meta, title, bar CSS, caller head, head close,
        /// caller body, one script block, body close. The script holds the plugin's language map
        /// when a plugin name is given and the bar script when hasBar is true.
        /// </summary>
        public string GetHtmlSimple(string pluginName, string title, string htmlHead, string htmlBody, bool hasBar)
        {
            StringBuilder html = new StringBuilder();
            StringBuilder cssAndJs = new StringBuilder();
            Context c = new Context();

            string jsCode = string.Empty;
            html.Append(AP.HTML_CODE_DOMTYPE);
            html.Append(AP.HTML_META);
            html.Append(string.Format(AP.HTML_TITLE, title));
            html.Append(BAR_CSS);
            html.Append(htmlHead);
            html.Append(AP.HTML_CLOSE_HEAD);
            html.Append(htmlBody);

            if (!string.IsNullOrEmpty(pluginName))
            {
                // Any failure while reading the language list, including one thrown by the plugin,
                // is replaced by an exception naming the plugin.
                PluginManager plugin = new PluginManager(pluginName);
                LangList langList = null;
                try
                {
                    object o = plugin.ExcuteMethod(AP.METHOD_GETLANGLIST, null);
                    langList = o as LangList;
                    if (langList != null && langList.Count != 0)
                    {
                        StringBuilder langJs = new StringBuilder();
                        foreach (LangNode node in langList)
                        {
                            if (node.IsOutputToJs)
                            {
                                // Each entry is "'key':'name'" with the key lowercased: key "Save"
                                // and name "Save" give "'save':'Save'"; only nodes flagged for
                                // JavaScript output are included.
                                langJs.Append(string.Format("'{0}':'{1}',", node.Key.ToLower(), node.Name));
                            }
                        }
                        if (0 < langJs.Length)
                        {
                            // Removes the trailing comma so the entries form a valid object
                            // literal body.
                            langJs = langJs.Remove(langJs.Length - 1, 1);
                        }
                        jsCode += AP.JS_LANG_BEGIN;
                        jsCode += langJs.ToString();
                        jsCode += AP.JS_LANG_END;
                    }
                }
                catch
                {
                    throw new Exception(string.Format(AP.ERROR_READLANGLISTFAILED, pluginName));
                }
            }

            
            if (hasBar)
            {
                jsCode += AP.JS_BAR_SELF;
            }

            cssAndJs.Append(StringHelper.GetJavaScriptCode(jsCode));

            html.Append(cssAndJs.ToString());

            html.Append(AP.HTML_CLOSE_BODY);
            return html.ToString();
        }

        /// <summary>
        /// Builds a plugin page with a top bar. After the language map it asks the plugin for
        /// top-bar channels: null hides the bar, an empty list emits the not-create script,
        /// otherwise it emits channel entries. The bar-remove script is always appended, and the
        /// whole script comes after the body close tag.
        /// </summary>
        public string GetHtmlWithTopBar(string pluginName, string htmlHead, string htmlBody)
        {
            StringBuilder html = new StringBuilder();
            StringBuilder cssAndJs = new StringBuilder();
            Context c = new Context();
            ChannelList channels = null;

            string jsCode = string.Empty;
            html.Append(AP.HTML_CODE_DOMTYPE);
            html.Append(AP.HTML_META);
            html.Append(string.Format(AP.HTML_TITLE, AP.JS_DESKTOP_TABLE_GROUP));
            html.Append(BAR_CSS);
            html.Append(htmlHead);
            html.Append(AP.HTML_CLOSE_HEAD);
            html.Append(htmlBody);

            PluginManager plugin = new PluginManager(pluginName);
            LangList langList = null;
            try
            {
                object o = plugin.ExcuteMethod(AP.METHOD_GETLANGLIST, null);
                langList = o as LangList;
                if (langList != null && langList.Count != 0)
                {
                    StringBuilder langJs = new StringBuilder();
                    foreach (LangNode node in langList)
                    {
                        if (node.IsOutputToJs)
                        {
                            langJs.Append(string.Format("'{0}':'{1}',", node.Key.ToLower(), node.Name));
                        }
                    }
                    if (0 < langJs.Length)
                    {
                        langJs = langJs.Remove(langJs.Length - 1, 1);
                    }
                    jsCode += AP.JS_LANG_BEGIN;
                    jsCode += langJs.ToString();
                    jsCode += AP.JS_LANG_END;
                }
            }
            catch
            {
                throw new Exception(string.Format(AP.ERROR_READLANGLISTFAILED, pluginName));
            }

            object channelObj;
            try
            {
                channelObj = plugin.ExcuteMethod(AP.METHOD_GETPANNELTOPCHANNELCOMMAND, null);
                if (channelObj != null)
                {
                    channels = channelObj as ChannelList;
                    // A result that is not a ChannelList leaves channels null, so Count throws and
                    // the catch reports the top-bar error for the plugin.
                    if (channels.Count != 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        StringBuilder jsItems = new StringBuilder();

                        foreach (ChannelNode node in channels)
                        {
                            jsItems = new StringBuilder();
                            if (node.Childs != null && node.Childs.Count != 0)
                            {
                                foreach (SubChannelNode node2 in node.Childs)
                                {
                                    // A sub-item becomes a name plus a function wrapping its
                                    // command: name "Add" and command "add()" give
                                    // "['Add',function(){\n\r\tadd()\n\r\t}]".
                                    jsItems.Append(string.Format("['{0}',function(){{{1}}}],", node2.Name, "\n\r\t" + node2.JsCommand + "\n\r\t"));
                                }
                                jsItems = jsItems.Remove(jsItems.Length - 1, 1);
                            }
                            // Each channel becomes [name, function, sub-items or null, IsHidden];
                            // a channel without children gets null as its third element.
                            sb.Append(string.Format("[\n\r\t'{0}',function(){{{1}}},{2}, {3}],", node.Name, "\n\r\t" + node.JsCommand + "\n\r\t", jsItems.Length == 0 ? "null" : "[" + jsItems.ToString() + "]", node.IsHidden));
                        }
                        if (0 < sb.Length)
                        {
                            sb = sb.Remove(sb.Length - 1, 1);
                        }
                        jsCode += AP.JS_LANG_BEGIN;
                        // Entries are keyed by the uppercased plugin name: plugin "news" gives
                        // 'NEWS':[...] inside the bar-text script.
                        jsCode += string.Format(AP.JS_SET_BAR_TEXT, string.Format("'{0}':{1}", pluginName.ToUpper(), sb.ToString()));
                        jsCode += AP.JS_LANG_END;


                    }
                    else
                    {
                        jsCode += AP.JS_BAR_NOT_CREATE;
                    }
                }
                else
                {
                    jsCode += AP.JS_BAR_HIDE;
                }
            }
            catch
            {
                throw new Exception(string.Format(AP.ERROR_READTOPBARICONFAILED, pluginName));
            }
            jsCode += AP.JS_BAR_REMOVE;

            html.Append(AP.HTML_CLOSE_BODY);
            html.Append(StringHelper.GetJavaScriptCode(jsCode));
            return html.ToString();
        }
        /// <summary>
        /// Same construction as GetHtmlWithTopBar but for the bottom tool bar, using the tool-bar
        /// script constants and the bottom-channel method; here the body close tag is also written
        /// before the script.
        /// </summary>
        public string GetHtmlWithToolBar(string pluginName, string htmlHead, string htmlBody)
        {
            StringBuilder html = new StringBuilder();
            StringBuilder cssAndJs = new StringBuilder();
            Context c = new Context();
            ChannelList channels = null;

            string jsCode = string.Empty;
            html.Append(AP.HTML_CODE_DOMTYPE);
            html.Append(AP.HTML_META);
            html.Append(string.Format(AP.HTML_TITLE, AP.JS_DESKTOP_TABLE_GROUP));
            html.Append(BAR_CSS);
            html.Append(htmlHead);
            html.Append(AP.HTML_CLOSE_HEAD);
            html.Append(htmlBody);
            html.Append(AP.HTML_CLOSE_BODY);


            PluginManager plugin = new PluginManager(pluginName);
            LangList langList = null;
            try
            {
                object o = plugin.ExcuteMethod(AP.METHOD_GETLANGLIST, null);
                langList = o as LangList;
                if (langList != null && langList.Count != 0)
                {
                    StringBuilder langJs = new StringBuilder();
                    foreach (LangNode node in langList)
                    {
                        if (node.IsOutputToJs)
                        {
                            langJs.Append(string.Format("'{0}':'{1}',", node.Key.ToLower(), node.Name));
                        }
                    }
                    if (0 < langJs.Length)
                    {
                        langJs = langJs.Remove(langJs.Length - 1, 1);
                    }
                    jsCode += AP.JS_LANG_BEGIN;
                    jsCode += langJs.ToString();
                    jsCode += AP.JS_LANG_END;
                }
            }
            catch
            {
                throw new Exception(string.Format(AP.ERROR_READLANGLISTFAILED, pluginName));
            }

            object channelObj;
            try
            {
                channelObj = plugin.ExcuteMethod(AP.METHOD_GETPANNELBOTTOMCHANNELCOMMAND, null);
                if (channelObj != null)
                {
                    channels = channelObj as ChannelList;
                    if (channels.Count != 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        StringBuilder jsItems = new StringBuilder();

                        foreach (ChannelNode node in channels)
                        {
                            jsItems = new StringBuilder();
                            if (node.Childs != null && node.Childs.Count != 0)
                            {
                                foreach (SubChannelNode node2 in node.Childs)
                                {
                                    jsItems.Append(string.Format("['{0}',function(){{{1}}}],", node2.Name, "\n\r\t" + node2.JsCommand + "\n\r\t"));
                                }
                                jsItems = jsItems.Remove(jsItems.Length - 1, 1);
                            }
                            sb.Append(string.Format("[\n\r\t'{0}',function(){{{1}}},{2}, {3}],", node.Name, "\n\r\t" + node.JsCommand + "\n\r\t", jsItems.Length == 0 ? "null" : "[" + jsItems.ToString() + "]", node.IsHidden));
                        }
                        if (0 < sb.Length)
                        {
                            sb = sb.Remove(sb.Length - 1, 1);
                        }
                        jsCode += AP.JS_LANG_BEGIN;
                        jsCode += string.Format(AP.JS_SET_TOOLBAR_TEXT, string.Format("'{0}':{1}", pluginName.ToUpper(), sb.ToString()));
                        jsCode += AP.JS_LANG_END;


                    }
                    else
                    {
                        jsCode += AP.JS_TOOLBAR_NOT_CREATE;
                    }
                }
                else
                {
                    jsCode += AP.JS_TOOLBAR_HIDE;
                }
            }
            catch
            {
                throw new Exception(string.Format(AP.ERROR_READTOOLBARICONFAILED, pluginName));
            }
            jsCode += AP.JS_TOOLBAR_REMOVE;

            html.Append(StringHelper.GetJavaScriptCode(jsCode));
            return html.ToString();
        }
        /// <summary>
        /// Prepares the language map, top-bar and tool-bar scripts like the two methods above,
        /// appends them to addJs, and hands everything to WebGridManager to build the grid page.
        /// Channel entries here always get null for sub-items, so child channels are not rendered.
        /// </summary>
        public string GetHtmlForWebGridInit(string pluginName, string title, bool isControlHide, int sourceTotalCount, string addHeadHtml, string addJs, string addJsSync, string addJsDelay)
        {
            PluginManager plugin = new PluginManager(pluginName);
            LangList langList = null;
            ChannelList topChannels = null;
            try
            {
                object o = plugin.ExcuteMethod(AP.METHOD_GETLANGLIST, null);
                langList = o as LangList;
                if (langList != null && langList.Count != 0)
                {
                    StringBuilder langJs = new StringBuilder();
                    foreach (LangNode node in langList)
                    {
                        if (node.IsOutputToJs)
                        {
                            langJs.Append(string.Format("'{0}':'{1}',", node.Key.ToLower(), node.Name));
                        }
                    }
                    if (0 < langJs.Length)
                    {
                        langJs = langJs.Remove(langJs.Length - 1, 1);
                    }
                    addJs += AP.JS_LANG_BEGIN;
                    addJs += langJs.ToString();
                    addJs += AP.JS_LANG_END;
                }
            }
            catch
            {
                throw new Exception(string.Format(AP.ERROR_READLANGLISTFAILED, pluginName));
            }
            object channelObj;
            try
            {
                channelObj = plugin.ExcuteMethod(AP.METHOD_GETPANNELTOPCHANNELCOMMAND, null);
                if (channelObj != null)
                {
                    topChannels = channelObj as ChannelList;
                    if (topChannels.Count != 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        foreach (ChannelNode node in topChannels)
                        {
                            sb.Append(string.Format("[\n\r\t'{0}',function(){{{1}}},{2}, {3}],", node.Name, "\n\r\t" + node.JsCommand + "\n\r\t", "null", node.IsHidden));
                        }
                        if (0 < sb.Length)
                        {
                            sb = sb.Remove(sb.Length - 1, 1);
                        }
                        addJs += AP.JS_LANG_BEGIN;
                        addJs += string.Format(AP.JS_SET_BAR_TEXT, string.Format("'{0}':{1}", pluginName.ToUpper(), sb.ToString()));
                        addJs += AP.JS_LANG_END;
                    }
                    else
                    {
                        addJs += AP.JS_BAR_NOT_CREATE;
                    }
                }
                else
                {
                    addJs += AP.JS_BAR_HIDE;
                }
            }
            catch
            {
                throw new Exception(string.Format(AP.ERROR_READTOPBARICONFAILED, pluginName));
            }

            ChannelList toolChannels = null;
            try
            {
                channelObj = plugin.ExcuteMethod(AP.METHOD_GETPANNELBOTTOMCHANNELCOMMAND, null);
                if (channelObj != null)
                {
                    toolChannels = channelObj as ChannelList;
                    if (toolChannels.Count != 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        foreach (ChannelNode node in toolChannels)
                        {
                            sb.Append(string.Format("[\n\r\t'{0}',function(){{{1}}},{2}, {3}],", node.Name, "\n\r\t" + node.JsCommand + "\n\r\t", "null", node.IsHidden));
                        }
                        if (0 < sb.Length)
                        {
                            sb = sb.Remove(sb.Length - 1, 1);
                        }
                        addJs += AP.JS_LANG_BEGIN;
                        addJs += string.Format(AP.JS_SET_TOOLBAR_TEXT, string.Format("'{0}':{1}", pluginName.ToUpper(), sb.ToString()));
                        addJs += AP.JS_LANG_END;


                    }
                    else
                    {
                        addJs += AP.JS_TOOLBAR_NOT_CREATE;
                    }
                }
                else
                {
                    addJs += AP.JS_TOOLBAR_HIDE;
                }
            }
            catch
            {
                throw new Exception(string.Format(AP.ERROR_READTOOLBARICONFAILED, pluginName));
            }
            // The grid-specific remove script is appended once after both bars, in place of the
            // separate bar and tool-bar remove scripts.
            addJs += AP.JS_GRIDBAR_REMOVE;

            IWebGrid iface = new WebGridManager();
            return iface.GetWebGridHtml(title, isControlHide, sourceTotalCount, addHeadHtml, addJs, addJsSync, addJsDelay);
        }
        /// <summary>
        /// Renders the window without a random suffix, so control ids and form name stay as
        /// defined.
        /// </summary>
        public string GetModelWin(ModelWin win)
        {
            return GetModelWinRandom(win,false);
        }
        /// <summary>
        /// Builds a tabbed settings window: one heading per panel, then one content block per panel
        /// with each property rendered by GetHtml, then OK and cancel buttons. With isRandom the
        /// form name and every control id get the same random suffix, so several copies of one
        /// window can share a page.
        /// </summary>
        public string GetModelWinRandom(ModelWin win,bool isRandom)
        {
            StringBuilder sb = new StringBuilder();
            string randomNo;
            if (isRandom)
            {
                // The suffix comes from StringHelper.GetRandomInt32String(5) and is also passed to
                // GetHtml as z_Index.
                randomNo=StringHelper.GetRandomInt32String(5);
            }
            else
            {
                // With null, GetHtml leaves ids unchanged and string.Replace with a null new value
                // removes the random-number token from the button scripts.
                randomNo = null;
            }
            // Changes FormName on the caller's window object, so reusing the same object appends
            // another suffix.
            win.FormName = isRandom ? string.Format("{0}-{1}", win.FormName, randomNo) : win.FormName;
            if (!string.IsNullOrEmpty(win.SubmitPage))
            {
                // When a submit page is set, the whole window is wrapped in a block whose perx
                // attribute holds that page; the matching close tag is added at the end.
                sb.Append(string.Format("<div per=\"none\" id=\"subFormUrl-{0}\" perx=\"{1}\" class=\"setPannel html-simple-html\">", win.FormName, win.SubmitPage));
            }
            sb.Append(string.Format("<div class=\"setPannel html-simple-html \" >"));
            int i = 0;
            foreach (ModelWinPannelNode node in win.PannelList)
            {
                i++;
                // Headings are numbered from 1 as setNav-1, setNav-2 and so on, and only the first
                // gets class cur.
                sb.Append(string.Format(" <h2 {0}id=\"setNav-{1}\">{2}</h2>"
                                               , 1 == i ? "class=\"cur\" " : string.Empty
                                               , i
                                               , node.PannelName
                                               , win.FormName
                                               ));
            }
            sb.Append("</div>");
            sb.Append("<div class=\"fn-clear\">");

            i = 0;
            foreach (ModelWinPannelNode node in win.PannelList)
            {
                i++;
                // Each content block's id stat-setNav-{i} pairs with heading setNav-{i}; its class
                // joins the form name and panel number.
                sb.Append(string.Format("<div class=\"in-{2}{0}\" id=\"stat-setNav-{0}\">"
                                               , i
                                               , 1 == i ? "btn" : string.Empty
                                               , win.FormName
                                               ));            
                foreach (PannelProNode outNode in node.PannelProList)
                {
                    sb.Append("<div class=\"clearfix\"><br>");
                    // JSON and link properties get a transfer button row and a full-width area
                    // with no label; every other property gets a labelled row, with the help text
                    // as a tooltip when present.
                    if (outNode.Type == ParamsType.C_S_StringJsonGrid || outNode.Type == ParamsType.C_S_StringJson)
                    {
                        sb.Append(HtmlHelper.GetInputSysButton(string.Empty, "act_jsonTransfer", "JSON转换", "transfer"));
                        sb.Append("</div>");
                        sb.Append("<div class=\"clearfix\"><br>");
                        sb.Append(string.Format("<div class=\"in-area\">"));
                        sb.Append(GetHtml(outNode, randomNo));
                        sb.Append("</div>");
                    }
                    else if (outNode.Type == ParamsType.C_S_StringLinkGrid || outNode.Type == ParamsType.C_S_StringLink)
                    {
                        sb.Append(HtmlHelper.GetInputSysButton(string.Empty, "act_selectTransfer", "切换文本编辑", "transfer"));
                        sb.Append("</div>");
                        sb.Append("<div class=\"clearfix\"><br>");
                        sb.Append(string.Format("<div class=\"in-area\">"));
                        sb.Append(GetHtml(outNode, randomNo));
                        sb.Append("</div>");
                    }
                    else
                    {
                        sb.Append(string.Format("<div class=\"fn-clear\"{0}><span{1}>{2}</span>"
                                               , string.IsNullOrEmpty(outNode.Help) ? string.Empty : string.Format("title=\"{0}\"", outNode.Help)
                                               , string.IsNullOrEmpty(outNode.Help) ? string.Empty : "class=\"fn-help\""
                                               , outNode.Name));
                        sb.Append(string.Format("<div class=\"in-bar\">"));
                        sb.Append(GetHtml(outNode, randomNo));
                        sb.Append("</div>");
                    }
                    sb.Append("</div>");
                }
                sb.Append("</div>");
            }
            sb.Append("</div>");
            sb.Append("<div>");
            sb.Append("<div class=\"in-FN-Ctrl\">");
            // Captions are language values in caption-key; data-mode enter and esc mark the submit
            // and cancel buttons.
            sb.Append(string.Format("<button class=\"fn-btn\" caption-key=\"{0}\" data-mode=\"enter\" onClick=\"{1}\"></button>", GetNodeName(AP.NODE_OK), win.OnSubmitJs.Replace(AP.FUNCTIONS_RANDOMNO, randomNo)));
            sb.Append(string.Format("<button class=\"fn-btn-white\" caption-key=\"{0}\" data-mode=\"esc\" onClick=\"{1}\"></button>", GetNodeName(AP.NODE_CANCEL), win.OnCancelJs.Replace(AP.FUNCTIONS_RANDOMNO, randomNo)));
            sb.Append("</div>");
            sb.Append("</div>");

            if (!string.IsNullOrEmpty(win.SubmitPage))
            {
                sb.Append("</div>");
            }
            return sb.ToString();
        }

        #region - ILang Members -

        /// <summary>
        /// Display name from the task-bind language node; empty when that node is not defined.
        /// </summary>
        public string Name
        {
            get { return GetNodeName(AP.NODE_TASKBINDNAME); }
        }

        public void Update(string version)
        {
        }

        public void Install()
        {
        }

        public void Uninstall()
        {
        }
        public void SetCulture(string lang)
        {
            new LanguageProvider(lang);
        }


        /// <summary>
        /// Every label in this class comes through here: it looks the key up by exact match in a
        /// new provider's list and returns empty when the list is empty or has no such key. Any
        /// exception during lookup is replaced by one naming the missing key.
        /// </summary>
        public string GetNodeName(string nodeKey)
        {
            try
            {
                LanguageProvider l = new LanguageProvider();
                LangNode node = l.GetLangList().Count == 0 ? null : l.GetLangList().Find(n => n.Key == nodeKey);
                return node == null ? string.Empty : node.Name;
            }
            catch
            {
                throw new Exception(string.Format("{0}节点名称没有定义，请联系开发人员", nodeKey));
            }
        }

        /// <summary>
        /// Returns null rather than a list.
        /// </summary>
        public LangList GetNodeList()
        {
            return null;
        }

        #endregion

        #region - IRights Members -

        /// <summary>
        /// Registers a single right combining the task-bind name node, the rights key and the
        /// update-title node.
        /// </summary>
        public RightsList RegRights()
        {
            RightsList rightsList = new RightsList();
            rightsList.Add(new Rights(AP.NODE_TASKBINDNAME, AP.RIGHTSKEY, AP.NODE_UPDATETITLE));
            return rightsList;
        }
        #endregion

    }
}
