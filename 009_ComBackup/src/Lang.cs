using System;
using Any.Engine;

namespace Com_Backup
{
    /// <summary>
    /// The backup plugin's texts: its name and its two permits, in the language chosen last.
    /// </summary>
    internal class Lang
    {
        private static LangList _NodeList = new LangList();

        public Lang()
        {
        }

        /// <summary>
        /// Chooses the culture: English for "en" or "en-US", Chinese for any other (the site's "cn").
        /// </summary>
        public Lang(string lang)
        {
            LangList list = new LangList();
            if (null != lang && lang.StartsWith("en", StringComparison.OrdinalIgnoreCase))
            {
                list.Add(new LangNode("Com_Backup", "Backup"));
                list.Add(new LangNode("Browse", "Browse"));
                list.Add(new LangNode("Save", "Save"));
            }
            else
            {
                list.Add(new LangNode("Com_Backup", "备份"));
                list.Add(new LangNode("Browse", "浏览"));
                list.Add(new LangNode("Save", "保存"));
            }
            _NodeList = list;
        }

        public LangList GetLangList()
        {
            return _NodeList;
        }
    }
}
