using System;
using Any;
using Any.Engine;

namespace Com_OrderSetting
{
    /// <summary>
    /// 订单设置 语言节点: "en-us" gives English, any other language simplified Chinese.
    /// </summary>
    internal class Lang
    {
        /// <summary>The plugin's key (its namespace) and the key of its name.</summary>
        public const string Key = "Com_OrderSetting";

        /// <summary>节点列表 of the language set last; shared by every instance.</summary>
        private static LangList _NodeList = new LangList();

        /// <summary>
        /// The list of the language set last, or of the site's language (SysLan) while none has
        /// been set.
        /// </summary>
        public Lang()
        {
            if (0 == Lang._NodeList.Count)
            {
                SetLang(new GlobalContext().SysLan);
            }
        }

        /// <summary>构造函数（根据指定的语言类型初始相对的语言节点列表）</summary>
        public Lang(string lang)
        {
            SetLang(lang);
        }

        public LangList GetList()
        {
            return Lang._NodeList;
        }

        private static void SetLang(string lang)
        {
            LangList list = new LangList();
            if (string.Equals("EN-US", lang, StringComparison.OrdinalIgnoreCase))
            {
                list.Add(new LangNode(false, Key, "Order settings"));
                list.Add(new LangNode(false, NodeKey.Menu_Rights_Browse, "Browse"));
                list.Add(new LangNode(false, NodeKey.Menu_Rights_Save, "Save"));
            }
            else
            {
                list.Add(new LangNode(false, Key, "订单设置"));
                list.Add(new LangNode(false, NodeKey.Menu_Rights_Browse, "浏览"));
                list.Add(new LangNode(false, NodeKey.Menu_Rights_Save, "保存"));
            }
            Lang._NodeList = list;
        }
    }
}
