/*
 * Builds the personal-settings texts as one static key-to-text list that every LangManager
 * instance shares and GetNodeList returns. The culture constructor rebuilds that list on each
 * call, while the parameterless one builds the Chinese list only when no list exists yet. The
 * order of construction therefore decides what later readers see: new LangManager("en-US")
 * followed by new LangManager() keeps English, and the reverse order ends in English too.
 */
using System;
using Any.Engine;

namespace Any.Local
{
    /// <summary>
    /// The personal settings' texts. A culture once chosen holds for every later instance;
    /// until one is chosen the texts are Chinese.
    /// </summary>
    public class LangManager
    {
        /// <summary>
        /// Null until the first constructor runs; from then on it holds the list handed out by
        /// every instance.
        /// </summary>
        private static LangList _NodeList = null;

        public LangManager()
        {
            // The null check keeps a culture that was already chosen: a parameterless instance
            // made after LangManager("en-US") still sees the English texts.
            if (null == _NodeList)
            {
                // string.Empty matches no culture, so this builds the Chinese list.
                _NodeList = GetList(string.Empty);
            }
        }

        /// <summary>
        /// Chooses the culture ("zh-CN" or "en-US"; any other gives Chinese).
        /// </summary>
        public LangManager(string lang)
        {
            // Replaces the field unconditionally with a newly built list. A caller that fetched
            // the earlier list keeps that old object and its texts.
            _NodeList = GetList(lang);
        }

        public LangList GetNodeList()
        {
            return _NodeList;
        }

        private static LangList GetList(string lang)
        {
            LangList list = new LangList();
            // The ordinal ignore-case match lets "EN-US" or "en-us" select English. "en", "en-GB",
            // null and "zh-CN" all fall to the Chinese branch.
            if (string.Equals("en-US", lang, StringComparison.OrdinalIgnoreCase))
            {
                // Both branches add the same 17 keys in the same order. A key added to only one
                // branch has no text in the other language.
                list.Add(new LangNode("PersonalSettings", "Personal settings"));
                list.Add(new LangNode("Com_PersonalSettings", "Personal settings"));
                list.Add(new LangNode("RightsOfPersonalSettings", "Use"));
                // The English text ends in a space and the Chinese one does not, so "Change " runs
                // straight into a word that follows it.
                list.Add(new LangNode("Manager", "Change "));
                list.Add(new LangNode("oldPwd", "Old password"));
                list.Add(new LangNode("newPwd", "New password"));
                list.Add(new LangNode("confirmPwd", "Confirm password"));
                list.Add(new LangNode("password", "password"));
                list.Add(new LangNode("passwordLength", "The password must have 6 to 30 characters."));
                list.Add(new LangNode("passwordIsNotEqual", "The two new passwords differ."));
                list.Add(new LangNode("oldPasswordIsNotCorrect", "The old password is not correct."));
                // {0} is a format placeholder. For example, string.Format with "password" gives
                // "The password is saved.".
                list.Add(new LangNode("saveSuccess", "The {0} is saved."));
                list.Add(new LangNode("saveFail", "Saving failed."));
                list.Add(new LangNode("emailIsEmpty", "Please enter an e-mail address."));
                list.Add(new LangNode("emailIsInvalid", "The e-mail address is not valid."));
                list.Add(new LangNode("anonymousUser", "Please sign in first."));
                list.Add(new LangNode("userNoRights", "You have no right to use this feature."));
            }
            else
            {
                list.Add(new LangNode("PersonalSettings", "个人设置"));
                list.Add(new LangNode("Com_PersonalSettings", "个人设置"));
                list.Add(new LangNode("RightsOfPersonalSettings", "使用"));
                list.Add(new LangNode("Manager", "修改"));
                list.Add(new LangNode("oldPwd", "原密码"));
                list.Add(new LangNode("newPwd", "新密码"));
                list.Add(new LangNode("confirmPwd", "确认密码"));
                list.Add(new LangNode("password", "密码"));
                list.Add(new LangNode("passwordLength", "密码长度须为6到30个字符"));
                list.Add(new LangNode("passwordIsNotEqual", "两次输入的新密码不一致"));
                list.Add(new LangNode("oldPasswordIsNotCorrect", "原密码不正确"));
                // With 密码 as the argument, this gives 密码保存成功, without the space the English needs.
                list.Add(new LangNode("saveSuccess", "{0}保存成功"));
                list.Add(new LangNode("saveFail", "保存失败"));
                list.Add(new LangNode("emailIsEmpty", "请输入邮箱"));
                list.Add(new LangNode("emailIsInvalid", "邮箱格式不正确"));
                list.Add(new LangNode("anonymousUser", "请先登录"));
                list.Add(new LangNode("userNoRights", "您没有使用此功能的权限"));
            }
            return list;
        }
    }
}
