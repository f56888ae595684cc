using System;
using Any;
using Any.Engine;

namespace Com_MemberCenter
{
    /// <summary>
    /// 会员中心 语言节点: "en-us" gives English, any other language simplified Chinese. The
    /// plugin's own lookups use keys it reads through TextResolver (hidden text).
    /// </summary>
    internal class LangStore
    {
        /// <summary>节点列表 of the language set last; shared by every instance.</summary>
        private static LangList _NodeList = new LangList();

        /// <summary>The list of the language set last, or of the site's language while none has been set.</summary>
        public LangStore()
        {
            if (0 == LangStore._NodeList.Count)
            {
                SetLang(new GlobalContext().SysLan);
            }
        }

        public LangStore(string lang)
        {
            SetLang(lang);
        }

        /// <summary>节点列表</summary>
        public LangList GetList()
        {
            return LangStore._NodeList;
        }

        private static void SetLang(string lang)
        {
            LangList list = new LangList();
            if (string.Equals("EN-US", lang, StringComparison.OrdinalIgnoreCase))
            {
                list.Add(new LangNode(false, "Com_MemberCenter", "Member centre"));
                list.Add(new LangNode(false, "Browse", "Browse"));
                list.Add(new LangNode(false, "Create", "Create"));
            }
            else
            {
                list.Add(new LangNode(false, "Com_MemberCenter", "会员中心"));
                list.Add(new LangNode(false, "Browse", "浏览"));
                list.Add(new LangNode(false, "Create", "创建"));
            }
            LangStore._NodeList = list;
        }
    }
}
