/*
 * Keeps one static list of the feedback plugin's texts, shared by every instance. The
 * parameterless constructor fills it only while it is still null. The constructor taking a culture
 * always rebuilds it, so the last culture passed applies to all callers. GetList hands out that
 * shared list itself, and its keys match the feedback plugin's right names and language-key
 * constants.
 */
using System;
using Any.Engine;

namespace Com_Feedback
{
    /// <summary>
    /// The feedback plugin's texts by key. A culture once chosen holds for every later instance;
    /// until one is chosen the texts are Chinese.
    /// </summary>
    public class LangManager
    {
        private static LangList _NodeList = null;

        public LangManager()
        {
            // The null check stops a later plain instance from resetting a culture already chosen
            // through the other constructor back to Chinese.
            if (null == _NodeList)
            {
                _NodeList = GetList(string.Empty);
            }
        }

        /// <summary>
        /// Chooses the culture: English for "en" or "en-US", Chinese for any other (the site's "cn").
        /// </summary>
        public LangManager(string lang)
        {
            // Replaces the shared list without checking, even when one already exists.
            _NodeList = GetList(lang);
        }

        public LangList GetList()
        {
            return _NodeList;
        }

        private static LangList GetList(string lang)
        {
            LangList list = new LangList();
            // Any culture whose name starts with "en" in any case, such as "EN-GB", takes the
            // English branch; null skips it and falls to Chinese.
            if (null != lang && lang.StartsWith("en", StringComparison.OrdinalIgnoreCase))
            {
                list.Add(new LangNode("Com_Feedback", "Feedback"));
                // This key comes from the shared navigation constant, not from a literal like the
                // rest.
                list.Add(new LangNode(Any.Common.NavConfig.category, "Category"));
                list.Add(new LangNode("permit_feedback_browse", "Feedback"));
                list.Add(new LangNode("permit_feedback_view", "View feedback"));
                list.Add(new LangNode("permit_feedback_modify", "Feedback settings"));
                list.Add(new LangNode("permit_feedback_delete", "Feedback folders"));
                list.Add(new LangNode("manage", "Manage"));
                list.Add(new LangNode("name", "Name"));
                // This key is the Chinese column title itself, so both branches must keep the
                // exact same key text for a lookup to find it.
                list.Add(new LangNode("提交时间", "Submitted"));
                list.Add(new LangNode("creator", "From"));
                list.Add(new LangNode("key", "Keyword"));
                list.Add(new LangNode("read", "Read"));
                list.Add(new LangNode("view", "View feedback"));
                list.Add(new LangNode("del_feedbakc_and_file", "The feedback and its files"));
                list.Add(new LangNode("only_feedback", "The feedback only"));
                list.Add(new LangNode("prompt_is_del", "Delete feedback"));
            }
            else
            {
                // The Chinese list must hold the same keys as the English one, or a key found in
                // one culture is missed in the other.
                list.Add(new LangNode("Com_Feedback", "留言"));
                list.Add(new LangNode(Any.Common.NavConfig.category, "分类"));
                list.Add(new LangNode("permit_feedback_browse", "留言管理"));
                list.Add(new LangNode("permit_feedback_view", "查看留言"));
                list.Add(new LangNode("permit_feedback_modify", "留言参数"));
                list.Add(new LangNode("permit_feedback_delete", "留言夹管理"));
                list.Add(new LangNode("manage", "管理"));
                list.Add(new LangNode("name", "姓名"));
                list.Add(new LangNode("提交时间", "提交时间"));
                list.Add(new LangNode("creator", "留言人"));
                list.Add(new LangNode("key", "关键字"));
                list.Add(new LangNode("read", "已读"));
                list.Add(new LangNode("view", "查看留言"));
                list.Add(new LangNode("del_feedbakc_and_file", "留言及附件"));
                list.Add(new LangNode("only_feedback", "仅留言"));
                list.Add(new LangNode("prompt_is_del", "删除留言"));
            }
            return list;
        }
    }
}
