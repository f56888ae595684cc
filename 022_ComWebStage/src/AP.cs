namespace Com_WebStage
{
    /// <summary>
    /// The admin stage's fixed texts: the language keys its windows look up (NODE_*, PROPERTY_*),
    /// the plugin methods the frame calls back (METHOD_*), the page pieces (HTML_*) and the
    /// script pieces the admin pages' own script reads (JS_*: the language map in window.LANG,
    /// the bar states in window.STAGE_TOPBAR / STAGE_TOOLBAR / STAGE_GRIDBAR), and the messages.
    /// </summary>
    public static class AP
    {
        #region 插件回调方法
        /// <summary>ILang: the plugin's language list.</summary>
        public const string METHOD_GETLANGLIST = "GetNodeList";
        /// <summary>IWebStageToolbar: the channels of the tool bar (at the bottom of the stage).</summary>
        public const string METHOD_GETPANNELBOTTOMCHANNELCOMMAND = "RegToolbarChannel";
        /// <summary>IWebStageTopbar: the channels of the top bar.</summary>
        public const string METHOD_GETPANNELTOPCHANNELCOMMAND = "RegTopbarChannel";
        #endregion

        #region 权限
        /// <summary>The right that opens the update and news calls (permit method Update).</summary>
        public const string RIGHTSKEY = "permit_webstage_update";
        #endregion

        #region 页面
        public const string HTML_CODE_DOMTYPE = "<!DOCTYPE html>\r\n<html>\r\n<head>\r\n";
        public const string HTML_META = "<meta charset=\"utf-8\" />\r\n<meta http-equiv=\"X-UA-Compatible\" content=\"IE=edge\" />\r\n";
        /// <summary>Format: {0} = the title.</summary>
        public const string HTML_TITLE = "<title>{0}</title>\r\n";
        public const string HTML_CLOSE_HEAD = "</head>\r\n<body>\r\n";
        public const string HTML_CLOSE_BODY = "</body>\r\n</html>\r\n";
        #endregion

        #region 语言表与工具条脚本
        /// <summary>Opens the entries merged into window.LANG; JS_LANG_END closes them.</summary>
        public const string JS_LANG_BEGIN = "(function (items) { var lang = window.LANG = window.LANG || {}; for (var key in items) { lang[key] = items[key]; } })({";
        public const string JS_LANG_END = "});\r\n";
        /// <summary>Format: {0} = 'PLUGIN':[channels] of the top bar.</summary>
        public const string JS_SET_BAR_TEXT = "'topbar':{{{0}}}";
        /// <summary>Format: {0} = 'PLUGIN':[channels] of the tool bar.</summary>
        public const string JS_SET_TOOLBAR_TEXT = "'toolbar':{{{0}}}";
        /// <summary>The plugin has no top bar.</summary>
        public const string JS_BAR_HIDE = "window.STAGE_TOPBAR = 'hide';\r\n";
        /// <summary>The plugin's top bar has no channels.</summary>
        public const string JS_BAR_NOT_CREATE = "window.STAGE_TOPBAR = 'none';\r\n";
        /// <summary>A page with the top bar takes the tool bar away.</summary>
        public const string JS_BAR_REMOVE = "window.STAGE_TOOLBAR = 'remove';\r\n";
        /// <summary>The page draws its own bar.</summary>
        public const string JS_BAR_SELF = "window.STAGE_TOPBAR = 'self';\r\n";
        public const string JS_TOOLBAR_HIDE = "window.STAGE_TOOLBAR = 'hide';\r\n";
        public const string JS_TOOLBAR_NOT_CREATE = "window.STAGE_TOOLBAR = 'none';\r\n";
        /// <summary>A page with the tool bar takes the top bar away.</summary>
        public const string JS_TOOLBAR_REMOVE = "window.STAGE_TOPBAR = 'remove';\r\n";
        /// <summary>The grid page keeps both bars and drops the stage's grid bar.</summary>
        public const string JS_GRIDBAR_REMOVE = "window.STAGE_GRIDBAR = 'remove';\r\n";
        /// <summary>The title of the framed pages.</summary>
        public const string JS_DESKTOP_TABLE_GROUP = "桌面";
        /// <summary>Stands in a window's submit/cancel script for the window's random number.</summary>
        public const string FUNCTIONS_RANDOMNO = "{RandomNo}";
        #endregion

        #region 模板向导页
        /// <summary>Format: {0} = the soft's name, {1} = its main site (the wizard's title).</summary>
        public const string JS_DEFALUT_BROWSER_FOCUS = "{0} {1}";
        public const string JS_TEMPLATE_FROM_WEBIND = "<div class=\"webind\"><script type=\"text/javascript\">\r\nwindow.FROM = 'webind';\r\n";
        public const string JS_TEMPLATE_LANG_BEGIN = "window.LANG = {";
        public const string JS_LANG_KEY_VALUE = "'template':'模板','page':'页面','guide':'向导'";
        public const string JS_TEMPLATE_LANG_END = "};\r\n";
        public const string JS_TEMPLATE_GLOBAL_D = "var D = { initMode: 'template', pageIndex: 1, pageSize: 15 };\r\n";
        public const string JS_GLOBAL_FUNCTIONS = "function $id(id) { return document.getElementById(id); }\r\n";
        public const string JS_CLOSE = "</script>";
        public const string JS_DEFINE_NOTOPMASTER = "<div id=\"noTopMaster\">";
        public const string JS_DEFINE_DISPLAY = "<div id=\"display\">";
        public const string JS_DEFINE_WIN = "<div id=\"win\"></div>";
        public const string JS_DEFINE_TEMPLATES = "<div id=\"templates\"></div>";
        public const string JS_DEFINE_PAGES = "<div id=\"pages\"></div>";
        public const string JS_DEFINE_GUIDE = "<div id=\"guide\">";
        public const string JS_DEFINE_END = "</div>";
        public const string JS_DEFINE_OTHERS = "window.STAGE_TOPBAR = 'self';\r\n";
        /// <summary>Opens the wizard's update settings; JS_LANG_END closes them.</summary>
        public const string JS_UPDATE_BEGIN = "(function (items) { window.UPDATE = items; })({";
        public const string JS_INITMODE_NOTINSTALL = "'initMode':'notinstall',";
        public const string JS_UPDATE_OTHER = "'other':'',";
        /// <summary>Format: {0} = the core folder's URL.</summary>
        public const string JS_UPDATE_BODYHTML_MASK = "'mask':'<div class=\"mask\" style=\"background-image:url({0}img/mask.png)\"></div>',";
        /// <summary>Format: {0} = the core folder's URL.</summary>
        public const string JS_UPDATE_BODYHTML = "'body':'<div class=\"update\"><img src=\"{0}img/loading.gif\" alt=\"\" /></div>',";
        public const string JS_UPDATE_UP = "'up':'',";
        public const string JS_UPDATE_BOTTOM = "'bottom':''";
        #endregion

        #region 自建首页 (homeBody.html)
        public const string JS_FROM_WEBIND = "window.FROM = 'webind';\r\n";
        public const string JS_INITSELF_TEMPLATEDATA = "window.TEMPLATE = { id: -1 };\r\n";
        public const string JS_INITSELF_LANG_BEGIN = "window.LANG = {";
        public const string JS_INITSELF_LANG_KEY_VALUE = "'home':'首页'";
        public const string JS_INITSELF_LANG_END = "};\r\n";
        public const string JS_INITSELF_BODY = "</script>\r\n<div id=\"body\"></div>\r\n<script type=\"text/javascript\">\r\n";
        public const string JS_GLOBAL_D = "var D = document;\r\n";
        public const string JS_GLOBAL_INITSELF_INITSELFFUNCTIONS = "function initSelf() { D.getElementById('body').innerHTML = ''; }\r\n</script>\r\n";
        #endregion

        #region 语言节点
        public const string NODE_TASKBINDNAME = "ComName_WebStage";
        public const string NODE_OK = "Ok";
        public const string NODE_CANCEL = "Cancel";
        public const string NODE_WELCOME = "Welcome";
        public const string NODE_UPDATETITLE = "UpdateTitle";
        public const string NODE_UPDATESUCCESS = "UpdateSuccess";
        public const string NODE_UPDATENOTONDOWN = "UpdateNotOnDown";
        public const string NODE_UPDATERVER = "UpdaterVer";
        public const string NODE_ADDURLPARAMS = "AddUrlParams";
        public const string NODE_SUB_URLPARAMS = "SubUrlParams";
        public const string NODE_SAVEUPPATH = "SaveUpPath";
        public const string NODE_STRING = "String";
        public const string NODE_INITNOTOR = "InitNotor";
        public const string PROPERTY_AREASTART = "AreaStart";
        public const string PROPERTY_AREAEND = "AreaEnd";
        public const string PROPERTY_ENCODE_NONE = "EncodeNone";
        public const string PROPERTY_ENCODE_URICOMPONENT = "EncodeUriComponent";
        public const string PROPERTY_MATCHTEXT = "MatchText";
        public const string PROPERTY_MATCHTYPE_NONE = "MatchTypeNone";
        public const string PROPERTY_MATCHTYPE_BEFORE = "MatchTypeBefore";
        public const string PROPERTY_MATCHTYPE_AFTER = "MatchTypeAfter";
        public const string PROPERTY_MATCHTYPE_BOTH = "MatchTypeBoth";
        public const string PROPERTY_MATCHTYPE_REPLACE = "MatchTypeReplace";
        public const string PROPERTY_PARAMSINPUTPOS_FIRST = "ParamsInputPosFirst";
        public const string PROPERTY_PARAMSINPUTPOS_LAST = "ParamsInputPosLast";
        public const string PROPERTY_URLPARAM_NONE = "UrlParamNone";
        public const string PROPERTY_URLPARAM_KEY = "UrlParamKey";
        public const string PROPERTY_URLPARAM_VALUE = "UrlParamValue";
        public const string PROPERTY_URLPARAM_BOTH = "UrlParamBoth";
        public const string PROPERTY_VARIABLENODE = "VariableNode";
        public const string PROPERTY_WEBRULE = "WebRule";
        #endregion

        #region 文件选择框类型 (the spans' titles tell the page's script which picker to open)
        public const string NODE_MARKERID = "file";
        public const string NODE_IMAGESTRING = "image";
        public const string NODE_IMAGEGRID = "imagegrid";
        public const string NODE_URLGRID = "urlgrid";
        #endregion

        #region 消息
        public const string ERROR_PREFIX = "：";
        /// <summary>Format: {0} = the plugin's key.</summary>
        public const string ERROR_READLANGLISTFAILED = "读取插件[{0}]的语言列表失败";
        /// <summary>Format: {0} = the plugin's key.</summary>
        public const string ERROR_READTOOLBARICONFAILED = "读取插件[{0}]的工具条失败";
        /// <summary>Format: {0} = the plugin's key.</summary>
        public const string ERROR_READTOPBARICONFAILED = "读取插件[{0}]的顶部工具条失败";
        public const string ERROR_NOSUCHDBSERVICE = "数据库服务不可用";
        public const string SERVER_ERROR = "服务器连接失败，请稍后重试";
        public const string DESKTOP_NOTINIT = "{\"IsSuccess\":0,\"Result\":\"站点尚未初始化\"}";
        public const string WARNING_BEGINUPDATEFAILED = "升级包解压失败";
        public const string WARNING_NOTOUTSIDEINTERNET = "无法连接外部网络";
        /// <summary>Format: {0} = the error's message.</summary>
        public const string LOG_GETPUBLICIPFAILED = "获取公网IP失败：{0}";
        public const string REGIST_EMPTYFIELD = "请填写全部内容";
        public const string REGIST_EMAILERROR = "邮箱格式不正确";
        public const string REGIST_NAMELENGTH = "用户名长度须为3到20个字符";
        public const string REGIST_NAMESPACE = "用户名不能含有空格";
        public const string REGIST_NAMECHAR = "用户名含有不允许的字符";
        public const string REGIST_NAMECN = "用户名不能含有中文";
        public const string REGIST_PWDNOTSAME = "两次输入的密码不一致";
        public const string REGIST_PWDLENGTH = "密码长度须为6到30个字符";
        public const string REGIST_FAILED = "注册失败";
        public const string ROLE_ADMIN_NAME = "Admin";
        public const string ROLE_ADMIN_REMARK = "Admin";
        public const string ROLE_USER_NAME = "User";
        public const string ROLE_USER_REMARK = "User";
        public const string REMARK_SUCCESSSAVEPARAMS = "保存成功";
        public const string REMARK_NOTEMPLATESELECTED = "请选择模板";
        public const string REMARK_TEMPLATEINITED = "模板已经初始化";
        public const string REMARK_TEMPLATEACTIONING = "模板正在初始化，请稍候";
        public const string PRIVACY_POLICY = "本软件只在本机保存您填写的资料，不会把它们交给第三方。";
        #endregion
    }
}
