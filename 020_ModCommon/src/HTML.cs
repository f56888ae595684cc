namespace Mod_Common
{
    /// <summary>
    /// The markup of the flash, navigation bar, catalog tree and login modules. The numbers are
    /// the arguments their callers pass, in order.
    /// </summary>
    public static class HTML
    {
        /// <summary>The edit-mode notice of a module that is not configured or failed.</summary>
        public const string RuntimeModWarningEdit = "<div class=\"cms-warning\">【模块配置错误】</div>";

        /// <summary>The edit-mode stand-in of a flash movie.</summary>
        public const string RuntimeModAddFlashEdit = "【Flash】";
        /// <summary>The object tag: {0} align style, {1} width markup, {2} height markup.</summary>
        public const string RuntimeModFlashStylezh_CN = "<object classid=\"clsid:D27CDB6E-AE6D-11cf-96B8-444553540000\" {0}{1}{2}>";
        /// <summary>The embed tag: {0} movie URL, {1} align style, {2} width markup, {3} height markup.</summary>
        public const string RuntimeModFlashObject = "<embed src=\"{0}\" {1}{2}{3} quality=\"high\" type=\"application/x-shockwave-flash\"></embed>";

        /// <summary>The end of one menu item.</summary>
        public const string RuntimeEndItem = "</li>";
        /// <summary>The end of a menu.</summary>
        public const string RuntimeModEnd = "</ul>";

        /// <summary>Navigation bar, edit mode: {0} item class.</summary>
        public const string RuntimeModNaviItemEdit = "<li class=\"{0}\">";
        /// <summary>Navigation bar: {0} the separator text.</summary>
        public const string RuntimeModNaviSplit = "<li class=\"cms-nav-split\">{0}</li>";
        /// <summary>Flat item, selected: {0} selected class, {1} item class, {2} module script.</summary>
        public const string RuntimeModNaviMenuByZeroSelected = "{2}<li class=\"{1} {0}\">";
        /// <summary>Flat item: {0} item class, {1} title class, {2} module script.</summary>
        public const string RuntimeModNaviMenuByZero = "{2}<li class=\"{0}\">";
        /// <summary>Drop-down item, selected: {0} selected class, {1} item class, {2}{3} sub-menu id,
        /// {4} drop-down mode, {5} mouse handlers, {6} id attribute, {7} module script.</summary>
        public const string RuntimeModNaviMenuBySelected = "{7}<li class=\"{1} {0}\" {6} {5}>";
        /// <summary>Drop-down item: {0} item class, {1} title class, {2} mouse handlers, {3} id
        /// attribute, {4} module script.</summary>
        public const string RuntimeModNaviMenuByOne = "{4}<li class=\"{0}\" {3} {2}>";
        /// <summary>Drop-down block: {0}{1} its id, {2} its class.</summary>
        public const string RuntimeModNaviMenuBySubBody = "<ul id=\"{0}{1}\" class=\"{2}\" style=\"display:none;\">";
        /// <summary>Drop-down item: {0} item class, {1} link class, {2} module script.</summary>
        public const string RuntimeModNaviMenuBySub = "{2}<li class=\"{0} {1}\">";
        public const string RuntimeModNaviMenuBySubEnd = "</ul>";

        /// <summary>The start of a catalog tree.</summary>
        public const string RuntimeModLRNavbarDefaultBody = "<ul class=\"cms-tree\">";
        /// <summary>Catalog tree, edit mode: {0} item class.</summary>
        public const string RuntimeModLRNaviItemEdit = "<li class=\"{0}\">";
        /// <summary>Current item: {0} item class, {1} title class, {2} module script.</summary>
        public const string RuntimeModLRNaviMenuByCur = "{2}<li class=\"{0}\">";
        /// <summary>Item: {0} item class, {1} title class, {2}{3} sub-tree id, {4} module script.</summary>
        public const string RuntimeModLRNaviMenuByZeroCur = "{4}<li class=\"{0}\">";
        /// <summary>Item that opens its sub-tree: {0} item class, {1} title class, {2}{3} sub-tree id,
        /// {4} module script.</summary>
        public const string RuntimeModLRNaviMenuByCurInTree = "{4}<li class=\"{0}\" onclick=\"anyJSID.display('{2}{3}','',true);\">";
        /// <summary>Sub-tree: {0}{1} its id, {2} its class, {3} extra attributes.</summary>
        public const string RuntimeModLRNavbarSubBody = "<ul id=\"{0}{1}\" class=\"{2}\"{3}>";
        /// <summary>Sub-tree item: {0} item class, {1} link class, {2} module script.</summary>
        public const string RuntimeModLRNaviMenuBySubInTree = "{2}<li class=\"{0} {1}\">";
        public const string RuntimeModLRNavbarSubEnd = "</ul>";

        /// <summary>Login box: {0} the box's number.</summary>
        public const string RuntimeModLoginFormBody = "<div id=\"cms_login_{0}\" class=\"cms-login\">";
        /// <summary>Login box in table layout: {0} the box's number.</summary>
        public const string RuntimeModLoginFormBodyInTable = "<div id=\"cms_login_{0}\" class=\"cms-login cms-login-table\">";
        /// <summary>One row of the login box.</summary>
        public const string RuntimeModLoginAlignLeft = "<div class=\"cms-login-row\" style=\"text-align:left;\">";
        /// <summary>The user field's title (table layout): {0} the title.</summary>
        public const string RuntimeModLoginUserInput = "<label>{0}</label>";
        /// <summary>The user field in edit mode: {0} the box's number.</summary>
        public const string RuntimeModLoginUserEditInput = "<input type=\"text\" id=\"cms_login_user{0}\" name=\"user\" disabled=\"disabled\" />";
        /// <summary>The user field with a value: {0} the box's number, {1} the value.</summary>
        public const string RuntimeModLoginUserInputInput = "<input type=\"text\" id=\"cms_login_user{0}\" name=\"user\" value=\"{1}\" />";
        /// <summary>The password field's title (table layout): {0} the title.</summary>
        public const string RuntimeModLoginPasswordInput = "<label>{0}</label>";
        /// <summary>The password field: {0} the box's number.</summary>
        public const string RuntimeModLoginPasswordInputInput = "<input type=\"password\" id=\"cms_login_pass{0}\" name=\"pass\" />";
        /// <summary>Captcha and button: {0} the box's number, {1} the URL the form goes to, {2} the
        /// button's text.</summary>
        public const string RuntimeModLoginCaptchaInput = "<input type=\"text\" id=\"cms_login_code{0}\" name=\"code\" size=\"4\" /><input type=\"button\" value=\"{2}\" onclick=\"anyJSID.login('{0}','{1}');\" />";
        public const string RuntimeModLoginEnd = "</div>";
    }
}
