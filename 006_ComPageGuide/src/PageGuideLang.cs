using System;
using Any;
using Any.Engine;

namespace Com_PageGuide
{
    /// <summary>
    /// 后台向导 语言节点. A culture once chosen holds for every later instance; until one is
    /// chosen the site's language (SysLan) is used.
    /// </summary>
    public class PageGuideLang
    {
        private static LangList _NodeList = new LangList();

        public PageGuideLang()
        {
            if (0 == PageGuideLang._NodeList.Count)
            {
                this.SetLang(new GlobalContext().SysLan);
            }
        }

        /// <summary>
        /// Chooses the culture: "en-US" gives English, any other simplified Chinese.
        /// </summary>
        public PageGuideLang(string lang)
        {
            this.SetLang(lang);
        }

        public LangList GetLangList()
        {
            return PageGuideLang._NodeList;
        }

        private void SetLang(string lang)
        {
            bool en = string.Equals("en-US", lang, StringComparison.OrdinalIgnoreCase);
            LangList list = new LangList();
            list.Add(new LangNode(false, "Com.PageGuide", en ? "Site guide" : "后台向导"));
            list.Add(new LangNode(false, "Com_PageGuide", en ? "Site guide" : "后台向导"));
            list.Add(new LangNode(false, "Browse", en ? "Browse" : "浏览"));
            list.Add(new LangNode(false, "Save", en ? "Save" : "保存"));
            PageGuideLang._NodeList = list;
        }
    }
}
