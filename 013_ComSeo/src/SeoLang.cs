using Any.Engine;

namespace Com_Seo
{
    /// <summary>
    /// SEO优化工具 语言: the texts of the tools and the language nodes of the plugin. The tools
    /// speak simplified Chinese only (as their fast-load page says), whatever language is set.
    /// </summary>
    public class SeoLang
    {
        private static readonly LangList _NodeList = new LangList
        {
            new LangNode("Name", "SEO优化工具"),
            new LangNode("Com_Seo", "SEO优化工具"),
            new LangNode("Operate", "操作失败"),
            new LangNode("Com_Seo_Browse", "浏览SEO优化工具"),
            new LangNode("Com_Seo_Save", "保存SEO设置")
        };

        /// <summary>
        /// 构造函数
        /// </summary>
        public SeoLang()
        {
        }

        /// <summary>
        /// 构造函数（指定语言）: the texts stay simplified Chinese in any language.
        /// </summary>
        /// <param name="lang">语言类型</param>
        public SeoLang(string lang)
        {
        }

        /// <summary>
        /// 语言节点列表
        /// </summary>
        public LangList LangData
        {
            get { return _NodeList; }
        }

        public static string SYSTEM_SET { get { return "系统设置"; } }
        public static string TITLE_SET { get { return "标题设置"; } }
        public static string KEYWORD_SET { get { return "关键词设置"; } }
        public static string DESCRIPTION_SET { get { return "描述设置"; } }
        public static string EXTEND_FUNC { get { return "扩展功能"; } }
        public static string SITE_MAP { get { return "网站地图"; } }
        public static string ABOUT { get { return "关于"; } }

        public static string PAGE_TITLE { get { return "网页标题："; } }
        public static string PAGE_KEYWORDS { get { return "网页关键词："; } }
        public static string PAGE_DESCRIPTION { get { return "网页描述："; } }

        public static string FAST_LOAD { get { return "快速加载："; } }
        public static string FAST_LOAD_NOTE { get { return "首页与栏目页指向生成的静态文件，减少首次访问时加载的模块。"; } }
        public static string FAST_CSS { get { return "CSS合并："; } }
        public static string FAST_CSS_NOTE { get { return "把main.css与themestyle.css合并压缩为一个文件，减少页面请求次数。"; } }
        public static string CATE_INFO { get { return "栏目页第一Title优化：栏目页标题以栏目名称开头，与网站标题区分。"; } }
        public static string FAST_INFO { get { return "快速加载：动态页面改为读取生成的静态页面。"; } }
        public static string FAST_INFO2 { get { return "CSS合并：多个样式表合并为一个缓存文件。"; } }
        public static string HTML_INFO { get { return "修改设置后系统会重新生成全部页面。"; } }
        public static string R301_Rewrite { get { return "301重定向："; } }

        /// <summary>
        /// Right names: a role holding them may browse (Browse) and save (Save) the tools.
        /// </summary>
        public static string NAME_SEO_TOOLS { get { return "Com_Seo_Browse"; } }
        public static string NAME_SAVE_SETTING { get { return "Com_Seo_Save"; } }

        public static string SAVE_TITLE { get { return "保存失败：网站设置不存在。"; } }
        public static string SAVE_TITLE_WARN { get { return "保存时出错，详情已记入日志。"; } }

        /// <summary>
        /// 保存出错; {0} is the error.
        /// </summary>
        public static string ERROR_FILE { get { return "SEO设置保存出错：{0}"; } }

        public static string NO_RIGHTS_NOLOGIN { get { return "<br/>请先登录后台管理系统!"; } }
        public static string NO_RIGHTS_PLUG { get { return "<br/>您暂时没有使用SEO优化工具的权限"; } }
    }
}
