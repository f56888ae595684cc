/*
 * Serves a personal settings page where the signed-in user changes their password or email,
 * producing HTML, script and JSON-like text for a web front end. Each public entry point first
 * asks the permission proxy ipp (Browse for reading, Save for writing); when it refuses, the
 * method returns BuildMessage text instead, which the AJAX methods wrap in an AjaxResult with code
 * 2. GetPersonalSettings renders the shell page and a two-item tree menu, and GetPaging then
 * supplies the form fields for a chosen page, built by the BuildControl overloads. Save and
 * SaveEmail validate input, load the online user and write the changed fields through
 * PersonalSettingsDAL. User-facing text comes from GetNodeName, so the language chosen through
 * SetCulture shapes the results.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Any;
using Any.IO;
using Any.Engine;
using Any.Model;
using Any.Helper;
using Any.Local;
using Any.Com;
using Com_User;
using Any.DAL;
using Any.Core;
using Any.Core.AOPProcessor;

namespace Com_PersonalSettings
{
    /// <summary>
    /// 个人设置管理组件
    /// </summary>
    public class PersonalSettingsManager : IWebStageToolbar, IWebStageTopbar, ILang, IPlugin, IRights
    {
        /// <summary>
        /// Every permission check goes through this proxy: AopManager wraps a
        /// PersonalSettingsPermit with a PermissionProcessor, and the methods below only look at
        /// the bool that Browse or Save returns. One proxy is made per manager instance.
        /// </summary>
        private IPersonalSettingsPermit ipp = AopManager.CreateDynaProxy<IPersonalSettingsPermit>(new PersonalSettingsPermit(), new PermissionProcessor());
        public PersonalSettingsManager()
        {
        }
        /// <summary>
        /// Static, so it is read from UserManager.PasswordSalt once, when the type is first used.
        /// Save prepends it to both the old and the new password before hashing, so stored hashes
        /// only match if they were made with this same value.
        /// </summary>
        private static string passwordComplement = Com_User.UserManager.PasswordSalt;

        #region 浏览

        /// <summary>
        /// 获取浏览页面
        /// </summary>
        /// <returns></returns>
        public string GetPersonalSettings()
        {
            // Without browse permission the whole page is replaced by the localized anonymous or
            // no-rights message, and no paths or scripts are built.
            bool r = ipp.Browse();
            if (!r)
            {
                return BuildMessage();
            }

            // Plugin and resource folder paths, later prefixed with ../ in the generated CSS and
            // script URLs.
            string relativePath = IOHelper.GetRelativeRootPath(Consts.Path_Plugin);
            string relativeResPath = IOHelper.GetRelativeRootPath(Consts.Path_Resources);
            string relativeWebPath = IOHelper.GetRelativeRootPath(Consts.Path_Web);


            StringBuilder htmlStringBuilder = new StringBuilder();

            StringBuilder SSLineBuilder = new StringBuilder();
            htmlStringBuilder.Append(SSLineBuilder.ToString());

            StringBuilder csLineBuilder = new StringBuilder();
            htmlStringBuilder.Append(csLineBuilder.ToString());

            // The stylesheet is referenced twice: once as an @import block passed separately to
            // GetHtmlWithToolBar, and once as a link tag inside the HTML.
            StringBuilder cssStringBuilder = new StringBuilder();
            #region css
            cssStringBuilder.Append(StringHelper.GetCssQuoteCode(String.Format("@import url('../{0}/RightsCategoryManager/css/rightscategorymanager.css');", relativePath)));
            htmlStringBuilder.Append("<link href=\"");
            htmlStringBuilder.Append("../");
            htmlStringBuilder.Append(relativePath);
            htmlStringBuilder.Append("/RightsCategoryManager/css/rightscategorymanager.css");
            htmlStringBuilder.Append("\"");
            htmlStringBuilder.Append("rel=\"stylesheet\" type=\"text/css\">");
            #endregion

            #region js
            StringBuilder jsStringBuilder = new StringBuilder();
            jsStringBuilder.Append("<script type=\"text/javascript\">");
            jsStringBuilder.Append(string.Format("<!--{0}", Environment.NewLine));

            // string.Format turns doubled braces into single ones, so even format calls without
            // arguments need {{ and }} to emit JavaScript braces.
            jsStringBuilder.Append(string.Format("$(function () {{"));
            // Puts the localized menu title into the page script under the key personalSettings.
            jsStringBuilder.Append(string.Format("var nodeName = {{'personalSettings':'{0}'}};", GetNodeName("PersonalSettings")));
            jsStringBuilder.Append(string.Format("tree.getItemList = function (oid) {{ return normalFeatureTreeNodeList; }};"));
            jsStringBuilder.Append(string.Format("}});"));
            jsStringBuilder.Append(Environment.NewLine);

            StringBuilder treeitemsStringBuilder = new StringBuilder();
            treeitemsStringBuilder.Append(string.Format("menus = {{"));
            treeitemsStringBuilder.Append(string.Format("features:features,"));
            treeitemsStringBuilder.Append(string.Format("}};"));

            // The first constructor arguments, 1 and 2, equal the pageId cases that GetPaging
            // fills for changePassword and changeEmail.
            List<TreeNode> treeNodeList = new List<TreeNode>();
            treeNodeList.Add(new TreeNode(1, "changePassword", 1, 0, 0, 0));
            treeNodeList.Add(new TreeNode(2, "changeEmail", 0, 1, 0, 0));
            // The node list is serialized to JSON and then embedded inside a single-quoted
            // JavaScript string that $.parseJSON reads in the browser.
            string jsonString = StringHelper.GetShort(ConvertHelper.GetJsonFromObject<List<TreeNode>>(treeNodeList));

            jsStringBuilder.Append(string.Format("$(function () {{ tree.setOptions({{target:'#ulTreeMenu',theme:'Silvery',addClass:'maxTreeMenu'}});"));
            jsStringBuilder.Append(string.Format("var features = $.parseJSON('{0}');", jsonString));
            // treeitemsStringBuilder holds the text menus = {features:features,}; and reaches
            // tree.create as a quoted string, not as an object.
            jsStringBuilder.Append(string.Format("tree.create('{0}');", treeitemsStringBuilder.ToString()));
            jsStringBuilder.Append(string.Format("}});"));
            jsStringBuilder.Append(Environment.NewLine);
            // Exposes the resource folder to page scripts as a path relative to the parent
            // directory.
            jsStringBuilder.Append(string.Format("var resources = '../{0}/';", relativeResPath));
            jsStringBuilder.Append(string.Format("// -->"));
            jsStringBuilder.Append("</script>");

            htmlStringBuilder.Append(StringHelper.GetJavaScriptCode(jsStringBuilder.ToString()));
            #endregion

            // GetHtmlWithToolBar receives the component key, the CSS text and the HTML plus script
            // assembled above.
            IWebStage wsm = new WebStageManager();
            return wsm.GetHtmlWithToolBar("Com_PersonalSettings", cssStringBuilder.ToString(), htmlStringBuilder.ToString());
        }

        #endregion
        #region 显示内容
        /// <summary>
        /// Returns JSON of an AjaxResult: code 1 with the field markup for pageId, or code 2 with
        /// BuildMessage text when browsing is not allowed. A pageId of 3, or any other value, gives
        /// code 1 with empty content.
        /// </summary>
        public string GetPaging(int pageId)
        {
            bool r = ipp.Browse();
            AjaxResult ajaxResult = null;
            if (r)
            {
                StringBuilder contentBuilder = new StringBuilder();
                // Shared sizes passed to BuildControl: the password fields use a 30-wide label and
                // the email field a 100-wide one.
                int width = 350;
                int passwordLabelWidth = 30;
                int labelWidth = 100;

                switch (pageId)
                {
                    case 1:
                        #region 修改密码
                        {
                            contentBuilder.Append("[]<!-- -->");
                            contentBuilder.Append("[");
                            // readOnly is false, so each password field gets ,required:true. The
                            // values start empty, so no password is sent back to the page.
                            contentBuilder.Append(BuildControl(ParamsType.PasswordBox, "oldPwd", GetNodeName("oldPwd"), string.Empty, width, passwordLabelWidth, false));
                            contentBuilder.Append(BuildControl(ParamsType.PasswordBox, "newPwd", GetNodeName("newPwd"), string.Empty, width, passwordLabelWidth, false));
                            contentBuilder.Append(BuildControl(ParamsType.PasswordBox, "confirmPwd", GetNodeName("confirmPwd"), string.Empty, width, passwordLabelWidth, false));

                            break;
                        }
                    #endregion
                    case 2:
                        #region 邮箱绑定
                        {
                            contentBuilder.Append("[]<!-- -->");
                            contentBuilder.Append("[");
                            // Prefills the email field with the current user's Email1. The label
                            // here is a fixed string, not a localized node.
                            IUser um = new UserManager();
                            var user = um.GetUser();
                            contentBuilder.Append(BuildControl(ParamsType.TextBox, "email", "*  email", user.Email1, width, labelWidth, false));

                            break;
                        }
                    #endregion

                    case 3:
                        break;
                }


                ajaxResult = new AjaxResult(1, contentBuilder.ToString());
            }
            else
            {
                ajaxResult = new AjaxResult(2, BuildMessage());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject(ajaxResult));
        }
        #endregion

        #region 保存
        /// <summary>
        /// Changes the current user's password. The JSON result has code 0 for a validation or
        /// write failure, 1 on success and 2 when Save permission is denied. A missing online user
        /// throws instead of returning a result.
        /// </summary>
        public string Save(string oldPwd, string newPwd, string confirmPwd)
        {

            bool r = ipp.Save();
            AjaxResult ajaxResult = null;
            if (r)
            {
                // The length rule counts characters: 'abc12' (5) and any 31-character value are
                // rejected, while 6 to 30 pass. The null check comes first, so Length is never
                // read on null.
                if (newPwd == null || newPwd.Length > 30 || newPwd.Length < 6)
                {
                    ajaxResult = new AjaxResult(0, GetNodeName("passwordLength"));
                }
                else if (newPwd != confirmPwd)
                {
                    ajaxResult = new AjaxResult(0, GetNodeName("passwordIsNotEqual"));
                }
                else
                {

                    //取原密码
                    IUser um = new UserManager();
                    // The user is taken from the online session rather than looked up by id, so
                    // only the caller's own record is changed.
                    User user = um.GetUserOnline();
                    if (user == null)
                    {
                        // A missing online user is signalled by an exception with the message
                        // lostUserCookies, not by an AjaxResult, so callers must handle it.
                        throw new Exception("lostUserCookies");
                    }
                    //加密旧密码
                    string passwordOld = SecurityHelper.GetMD5(SecurityHelper.GetMD5(passwordComplement + oldPwd).Substring(0, 28)).ToUpper();
                    //比较密码
                    if (passwordOld.ToUpper() != user.Password.ToUpper())
                    {
                        // A wrong current password stops here with code 0, and nothing is written.
                        ajaxResult = new AjaxResult(0, GetNodeName("oldPasswordIsNotCorrect"));
                    }
                    else
                    {
                        //加密新密码
                        string passwordNew = SecurityHelper.GetMD5(SecurityHelper.GetMD5(passwordComplement + newPwd).Substring(0, 28)).ToUpper();
                        // The old and new passwords are hashed the same way: MD5 of the salt plus
                        // the password, the first 28 characters of that hashed with MD5 again,
                        // then upper-cased. The old-password check compares case-insensitively
                        // against the stored value.
                        user.Password = passwordNew;
                        // DynamicKey is cleared together with the password change, so both
                        // properties go into the same UpdateUser call.
                        user.DynamicKey = string.Empty;//重置动态密码
                        PersonalSettingsDAL dal = new PersonalSettingsDAL();
                        // UpdateUser is given the names of the changed properties, and its bool
                        // chooses between the saveSuccess and saveFail messages.
                        var r2 = dal.UpdateUser(user, "Password", "DynamicKey");
                        if (r2)
                        {
                            // saveSuccess is a format text whose {0} slot is filled with the
                            // localized word for password.
                            ajaxResult = new AjaxResult(1, string.Format(GetNodeName("saveSuccess"), GetNodeName("password")));
                        }
                        else
                        {
                            ajaxResult = new AjaxResult(0, GetNodeName("saveFail"));
                        }

                    }
                }
            }
            else
            {
                ajaxResult = new AjaxResult(2, BuildMessage());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject(ajaxResult));
        }

        /// <summary>
        /// Follows the same flow and result codes as Save, but for Email1. The empty check runs
        /// before RegexHelper.IsEmail, so null never reaches the format test.
        /// </summary>
        public string SaveEmail(string email)
        {

            bool r = ipp.Save();
            AjaxResult ajaxResult = null;
            if (r)
            {
                if (String.IsNullOrEmpty(email))
                {
                    ajaxResult = new AjaxResult(0, GetNodeName("emailIsEmpty"));
                }
                else if (!RegexHelper.IsEmail(email))
                {
                    ajaxResult = new AjaxResult(0, GetNodeName("emailIsInvalid"));
                }
                else
                {
                    IUser um = new UserManager();
                    User user = um.GetUserOnline();
                    if (user == null)
                    {
                        throw new Exception("lostUserCookies");
                    }
                    // Only Email1 is changed on the session user, and only Email1 is named in the
                    // UpdateUser call.
                    user.Email1 = email;
                    PersonalSettingsDAL dal = new PersonalSettingsDAL();
                    var r2 = dal.UpdateUser(user, "Email1");
                    if (r2)
                    {
                        // Here the {0} slot of saveSuccess gets the literal word email, not a
                        // localized node.
                        ajaxResult = new AjaxResult(1, string.Format(GetNodeName("saveSuccess"), "email"));
                    }
                    else
                    {
                        ajaxResult = new AjaxResult(0, GetNodeName("saveFail"));
                    }

                }
            }
            else
            {
                ajaxResult = new AjaxResult(2, BuildMessage());
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject(ajaxResult));
        }



        #endregion
        #region 权限不足的提示信息
        private string BuildMessage()
        {

            string relativePath = IOHelper.GetRelativeRootPath(Consts.Path_Plugin);

            IUser im = new UserManager();
            if (!im.IsLogin())
            {
                return StringHelper.GetCssQuoteCode(String.Format("@import url('../{0}/RightsCategoryManager/css/rightscategorymanager.css');", relativePath)) + GetNodeName("anonymousUser");
            }
            else
            {
                return StringHelper.GetCssQuoteCode(String.Format("@import url('../{0}/RightsCategoryManager/css/rightscategorymanager.css');", relativePath)) + GetNodeName("userNoRights");
            }

        }

        #endregion
        #region 构建控件
        /// <summary>
        /// These three overloads only fill in defaults for the full version: an empty url and a
        /// null dataSource.
        /// </summary>
        private string BuildControl(ParamsType controlType, string controlId, string labelName, string controlValue, int width, int labelWidth, bool readOnly)
        {
            return BuildControl(controlType, controlId, labelName, controlValue, string.Empty, width, labelWidth, readOnly, null);
        }

        private string BuildControl(ParamsType controlType, string controlId, string labelName, string controlValue, string url, int width, int labelWidth, bool readOnly)
        {
            return BuildControl(controlType, controlId, labelName, controlValue, url, width, labelWidth, readOnly, null);
        }

        private string BuildControl(ParamsType controlType, string controlId, string labelName, string controlValue, int width, int labelWidth, bool readOnly, List<string[]> dataSource)
        {
            return BuildControl(controlType, controlId, labelName, controlValue, string.Empty, width, labelWidth, readOnly, dataSource);
        }

        /// <summary>
        /// Builds one field description as text for the client form. The controlType picks the
        /// shape, and a controlType not listed here yields an empty string.
        /// </summary>
        private string BuildControl(ParamsType controlType, string controlId, string labelName, string controlValue, string url, int width, int labelWidth, bool readOnly, List<string[]> dataSource)
        {
            StringBuilder innerHtml = new StringBuilder();
            // Example: readOnly false gives ',required:true', which is appended inside the field
            // object; readOnly true adds nothing. readOnly has no other effect on the output.
            string r = readOnly ? string.Empty : ",required:true";
            if (controlType == ParamsType.TextBox || controlType == ParamsType.TextArea)//单行文本框  多行文本框
            {
                innerHtml.Append("{");
                innerHtml.Append(String.Format("\"labelName\":\"{0}\",\"columns\":[", labelName));
                innerHtml.Append(string.Format("{{\"id\":\"{0}\",\"name\":\"{0}\",\"value\":\"{1}\",width:{2},labelWidth:{3},\"col\":0,\"row\":0{4}}}", controlId, controlValue, width.ToString(), labelWidth.ToString(), r));
                innerHtml.Append("]}");
            }
            else if (controlType == ParamsType.FileBox)//文件上传框
            {
                innerHtml.Append("{");
                innerHtml.Append(String.Format("\"labelName\":\"{0}\",\"columns\":[", labelName));
                innerHtml.Append(string.Format("{{\"rows\":["));
                // The format indexes are not in argument order: {2} is the required flag, {3} the
                // value and {4} the width.
                innerHtml.Append(string.Format("{{\"id\":\"{0}\",\"name\":\"{0}\",labelWidth:{1},\"value\":\"{3}\",width:{4},\"col\":0,\"row\":0{2}}}", controlId, labelWidth.ToString(), r, controlValue, width.ToString()));
                innerHtml.Append("]}");
                innerHtml.Append("]}");
            }
            else if (controlType == ParamsType.PasswordBox)//密码框
            {
                innerHtml.Append("{");
                innerHtml.Append(String.Format("\"labelName\":\"{0}\",\"columns\":[", labelName));
                innerHtml.Append(string.Format("{{\"id\":\"{0}\",\"name\":\"{0}\",\"type\":\"password\",\"value\":\"{1}\",width:{2},labelWidth:{3},\"col\":0,\"row\":0{4}}}", controlId, controlValue, width.ToString(), labelWidth.ToString(), r));
                innerHtml.Append("]}");
            }
            else if (controlType == ParamsType.Label)//标签
            {
                innerHtml.Append("{");
                innerHtml.Append(string.Format("\"columns\":["));
                innerHtml.Append(string.Format("{{\"labelName\":\"{0}\",\"value\":\"{1}\"}}", labelName, controlValue));
                innerHtml.Append("]}");
            }
            else if (controlType == ParamsType.RadioBox)//单选框
            {
                innerHtml.Append("{");
                innerHtml.Append(String.Format("\"labelName\":\"{0}\",\"columns\":[", labelName));
                // checked is true only when controlValue is exactly the string true; values such
                // as True or TRUE give false.
                innerHtml.Append(string.Format("{{\"id\":\"{0}\",\"name\":\"{0}\",\"checked\":{1},\"url\":\"{3}\",\"col\":0,\"row\":0{2}}}", controlId, "true" == controlValue ? "true" : "false", r, url));
                innerHtml.Append("]}");
            }
            else if (controlType == ParamsType.Label_EditBox)//标签+编辑框
            {
                innerHtml.Append("{");
                innerHtml.Append(string.Format("\"columns\":["));
                innerHtml.Append(string.Format("{{\"rows\":["));
                innerHtml.Append(string.Format("{{\"labelName\":\"{0}\",\"value\":\"{1}\"}}", labelName, controlValue));
                innerHtml.Append("]}");
                innerHtml.Append("]}");
            }
            else if (controlType == ParamsType.ComboBox)//下拉框
            {
                innerHtml.Append("{");
                innerHtml.Append(String.Format("\"labelName\":\"{0}\",\"columns\":[", labelName));
                innerHtml.Append(string.Format("{{\"rows\":["));
                innerHtml.Append(string.Format("{{\"id\":\"{0}\",\"name\":\"{0}\"{1},dataSource:[", controlId, r));
                // ComboBox needs a non-null dataSource and a non-null controlValue, because
                // foreach over null and ToLower on null both throw NullReferenceException.
                foreach (string[] st in dataSource)
                {
                    if (st.Length == 2)
                    {
                        // Only two-element pairs become options, and other arrays are skipped.
                        // controlValue is lower-cased but st[0] is not, so the value 'Yes' selects
                        // a pair whose first item is 'yes' but not one whose first item is 'Yes'.
                        // Every option ends with a comma, the last one included.
                        innerHtml.Append(string.Format("{{\"value\":\"{0}\",\"text\":\"{1}\"{2}}},", st[0], st[1], controlValue.ToLower() == st[0] ? ",\"selected\":true" : string.Empty));
                    }
                }
                innerHtml.Append("]}");
                innerHtml.Append("]}");
                innerHtml.Append("]}");
            }
            return innerHtml.ToString();
        }
        #endregion
        #region IPlugin 成员

        /// <summary>
        /// 菜单节点的名称。
        /// </summary>
        /// <remarks>
        /// 只读
        /// </remarks>
        public string Name
        {
            // Localized each time it is read, so it follows the current culture.
            get { return GetNodeName("PersonalSettings"); }
        }

        /// <summary>
        /// 更新时使用的方法。
        /// </summary>
        public void Update(string version)
        {
        }

        /// <summary>
        /// 首次安装使用的方法。
        /// </summary>
        public void Install()
        {
        }

        /// <summary>
        /// 用于定义卸载后，还需要删除的权限分类的名称
        /// </summary>
        public void Uninstall()
        {
        }
        #endregion
        #region ILang 成员
        /// <summary>
        /// 选择语言
        /// </summary>
        /// <param name="lang"></param>
        public void SetCulture(string lang)
        {
            // The LangManager instance is not kept; the method relies only on what its constructor
            // does with lang.
            new LangManager(lang);
        }
        /// <summary>
        /// 取节点名称
        /// </summary>
        public string GetNodeName(string nodeKey)
        {
            // A key that is not in the list gives an empty string, not an exception. Only an
            // exception thrown by LangManager or its list is caught, and it is rethrown with a
            // message naming nodeKey, without the original as inner exception.
            try
            {
                LangManager lm = new LangManager();
                LangNode ln = (lm.GetNodeList().Count == 0) ? null : lm.GetNodeList().Find(node => node.Key.Equals(nodeKey));
                return (ln == null) ? string.Empty : ln.Name;
            }
            catch
            {
                throw new Exception(string.Format("In the json file, the {0} not exists!", nodeKey));
            }
        }

        /// <summary>
        /// 取节点列表
        /// </summary>
        public LangList GetNodeList()
        {
            LangManager lm = new LangManager();
            return lm.GetNodeList();
        }
        #endregion

        #region IRights 成员
        /// <summary>
        /// Registers two rights under the PersonalSettings method name; the inline comment gives
        /// the meaning of the three arguments.
        /// </summary>
        public RightsList RegRights()
        {
            RightsList rl = new RightsList();
            rl.Add(new Rights("PersonalSettings", "RightsOfPersonalSettings", "We can operate on this feature through which the user has the operating privileges."));//约定的方法名，默认显示的节点名称，描述
            rl.Add(new Rights("PersonalSettings", "Manager", "Manager"));
            return rl;
        }
        #endregion

        #region IWebStageTopbar 成员
        public ChannelList RegTopbarChannel()
        {
            // Returns null rather than an empty ChannelList.
            return null;
        }
        #endregion

        #region IWebStageToolbar 成员
        /// <summary>
        /// 注册工具条
        /// </summary>
        /// <returns></returns>
        public ChannelList RegToolbarChannel()
        {
            // Adds two toolbar channels, with 0 and 1 as their third argument. Each key is the
            // localized Manager text followed by password or email, so the keys change with the
            // culture.
            ChannelList tbcl = new ChannelList();
            tbcl.Add(new ChannelNode(GetNodeName("Manager") + "password", "password", 0, null));
            tbcl.Add(new ChannelNode(GetNodeName("Manager") + "email", "email", 1, null));
            return tbcl;
        }
        #endregion
    }

}
