namespace Com_Seo
{
    /// <summary>
    /// 后台主题路径: the admin theme's folders, relative to the site root, each ending with '/'.
    /// </summary>
    public class AdminInfo
    {
        /// <summary>
        /// 样式表目录
        /// </summary>
        public static string THEME_PATH_CSS
        {
            get { return "Admin/Theme/Default/CSS/"; }
        }

        /// <summary>
        /// 图片目录
        /// </summary>
        public static string THEME_PATH_IMAGE
        {
            get { return "Admin/Theme/Default/Image/"; }
        }

        /// <summary>
        /// 脚本目录
        /// </summary>
        public static string THEME_PATH_JAVASCRIPT
        {
            get { return "Admin/Theme/Default/JavaScript/"; }
        }
    }
}
