namespace Com_Seo
{
    /// <summary>
    /// 系统提示文字 of the SEO tools.
    /// </summary>
    public class SystemLang
    {
        /// <summary>
        /// 语言包中没有此节点; {0} is the node's key.
        /// </summary>
        public static string LANG_NO_KEY
        {
            get { return "语言包中没有节点：{0}"; }
        }

        /// <summary>
        /// 没有权限
        /// </summary>
        public static string NO_RIGHTS
        {
            get { return "没有权限"; }
        }

        /// <summary>
        /// 操作成功
        /// </summary>
        public static string SUCCESS
        {
            get { return "操作成功"; }
        }
    }
}
