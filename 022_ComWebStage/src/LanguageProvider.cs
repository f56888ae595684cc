/*
 * Turns a table of keys with Chinese and English texts into a LangList of the chosen language,
 * held in one static field for the whole process. The constructor that takes a language rebuilds
 * that list every time it runs. The parameterless constructor builds the Chinese list only when no
 * list exists yet. GetLangList on any instance returns whatever list was built last.
 */
using System;
using Any.Engine;

namespace Com_WebStage
{
    /// <summary>
    /// The admin stage's texts. new LanguageProvider(lang) chooses the language for the whole
    /// process ("EN" or "en-us" English, anything else Chinese); new LanguageProvider() reads the language
    /// chosen last, Chinese while none was chosen.
    /// </summary>
    internal sealed class LanguageProvider
    {
        // key, Chinese, English
        private static readonly string[,] _Texts = new string[,]
        {
            { AP.NODE_TASKBINDNAME, "工作台", "Web stage" },
            { AP.NODE_OK, "确定", "OK" },
            { AP.NODE_CANCEL, "取消", "Cancel" },
            { AP.NODE_WELCOME, "欢迎", "Welcome" },
            { AP.NODE_UPDATETITLE, "在线升级", "Online update" },
            { AP.NODE_UPDATESUCCESS, "升级包已下载，重启后生效", "The update is downloaded; it takes effect at the next start" },
            { AP.NODE_UPDATENOTONDOWN, "升级包未能下载", "The update could not be downloaded" },
            { AP.NODE_UPDATERVER, "版本检查", "Version check" },
            { AP.NODE_ADDURLPARAMS, "参数", "Parameter" },
            { AP.NODE_SUB_URLPARAMS, "说明", "Help" },
            { AP.NODE_SAVEUPPATH, "保存路径", "Save path" },
            { AP.NODE_STRING, "字符", "Characters" },
            { AP.NODE_INITNOTOR, "提示：", "Note: " },
            { AP.PROPERTY_AREASTART, "起始", "From" },
            { AP.PROPERTY_AREAEND, "结束", "To" },
            { AP.PROPERTY_ENCODE_NONE, "不编码", "No encoding" },
            { AP.PROPERTY_ENCODE_URICOMPONENT, "URI编码", "URI component encoding" },
            { AP.PROPERTY_MATCHTEXT, "匹配文字", "Text to match" },
            { AP.PROPERTY_MATCHTYPE_NONE, "不匹配", "No match" },
            { AP.PROPERTY_MATCHTYPE_BEFORE, "匹配前部", "Match the start" },
            { AP.PROPERTY_MATCHTYPE_AFTER, "匹配后部", "Match the end" },
            { AP.PROPERTY_MATCHTYPE_BOTH, "匹配两端", "Match both ends" },
            { AP.PROPERTY_MATCHTYPE_REPLACE, "替换", "Replace" },
            { AP.PROPERTY_PARAMSINPUTPOS_FIRST, "参数在前", "Parameters first" },
            { AP.PROPERTY_PARAMSINPUTPOS_LAST, "参数在后", "Parameters last" },
            { AP.PROPERTY_URLPARAM_NONE, "无参数", "No parameter" },
            { AP.PROPERTY_URLPARAM_KEY, "参数名", "Parameter name" },
            { AP.PROPERTY_URLPARAM_VALUE, "参数值", "Parameter value" },
            { AP.PROPERTY_URLPARAM_BOTH, "参数名和值", "Parameter name and value" },
            { AP.PROPERTY_VARIABLENODE, "变量节点", "Variable node" },
            { AP.PROPERTY_WEBRULE, "网址规则", "URL rule" }
        };

        /// <summary>
        /// Shared by every instance, so a later new LanguageProvider(lang) also changes what
        /// earlier instances return.
        /// </summary>
        private static LangList _LangList;

        /// <summary>
        /// Uses the language chosen last.
        /// </summary>
        public LanguageProvider()
        {
            // Builds only when nothing was built yet, so a language chosen earlier is kept; column
            // 1 is the Chinese text.
            if (null == _LangList)
            {
                _LangList = Build(1);
            }
        }

        /// <summary>
        /// Chooses the language: "EN" or "en-us" (any case; the settings' SoftLan) English, anything else Chinese.
        /// </summary>
        public LanguageProvider(string lang)
        {
            // Any value starting with "EN" in any case picks column 2: "en-us" gives 2, while
            // "zh-cn" or null gives 1.
            _LangList = Build(null != lang && lang.StartsWith("EN", StringComparison.OrdinalIgnoreCase) ? 2 : 1);
        }

        public LangList GetLangList()
        {
            // Returns the shared list itself, not a copy made for this instance.
            return _LangList;
        }

        private static LangList Build(int column)
        {
            LangList list = new LangList();
            // GetLength(0) counts the table's rows. Each row becomes one node, keyed by column 0
            // with the chosen column's text, in the table's order.
            for (int i = 0; i < _Texts.GetLength(0); i++)
            {
                list.Add(new LangNode(_Texts[i, 0], _Texts[i, column]));
            }
            return list;
        }
    }
}
