using System;
using Any;
using Any.Engine;

namespace Com_Setting
{
    /// <summary>
    /// 系统配置 语言节点
    /// </summary>
    public class SettingLang
    {
        /// <summary>
        /// 节点列表 of the language set last; shared by every instance.
        /// </summary>
        private static LangList _NodeList = new LangList();

        /// <summary>
        /// 构造函数: the list of the language set last, or of the site's language (SysLan)
        /// while none has been set.
        /// </summary>
        public SettingLang()
        {
            if (0 == SettingLang._NodeList.Count)
            {
                this.SetLang(new GlobalContext().SysLan);
            }
        }

        /// <summary>
        /// 构造函数（根据指定的语言类型初始相对的语言节点列表）: "en-us" gives English, any
        /// other language simplified Chinese.
        /// </summary>
        /// <param name="lang">语言类型</param>
        public SettingLang(string lang)
        {
            this.SetLang(lang);
        }

        /// <summary>
        /// 取得语言节点列表
        /// </summary>
        public LangList GetLangList()
        {
            return SettingLang._NodeList;
        }

        private void SetLang(string lang)
        {
            LangList list = new LangList();
            if (string.Equals("EN-US", lang, StringComparison.OrdinalIgnoreCase))
            {
                list.Add(new LangNode(false, "Com_Setting_SettingManager", "Settings"));
                list.Add(new LangNode(false, "Com_Setting", "Settings"));
                list.Add(new LangNode(false, "Com_Setting_SettingManager_Browse", "Browse"));
                list.Add(new LangNode(false, "Com_Setting_SettingManager_Save", "Save"));
                list.Add(new LangNode(false, "Com_Setting_SettingManager_Setting", "Settings"));
            }
            else
            {
                list.Add(new LangNode(false, "Com_Setting_SettingManager", "系统设置"));
                list.Add(new LangNode(false, "Com_Setting", "系统设置"));
                list.Add(new LangNode(false, "Com_Setting_SettingManager_Browse", "浏览"));
                list.Add(new LangNode(false, "Com_Setting_SettingManager_Save", "保存"));
                list.Add(new LangNode(false, "Com_Setting_SettingManager_Setting", "系统设置"));
            }
            SettingLang._NodeList = list;
        }
    }
}
