using System;
using Any.Engine;

namespace Com_PageEditor
{
    /// <summary>
    /// The page editor's texts. A culture once chosen holds for every later instance; until one is
    /// chosen the texts are Chinese. A key without a text is answered with the key itself.
    /// </summary>
    public class LangResources
    {
        private static LangList _NodeList = null;

        public LangResources()
        {
            if (null == _NodeList)
            {
                _NodeList = GetList(string.Empty);
            }
        }

        /// <summary>
        /// Chooses the culture ("zh-CN" or "en-US"; any other gives Chinese).
        /// </summary>
        public LangResources(string lang)
        {
            _NodeList = GetList(lang);
        }

        public LangList GetNodeList()
        {
            return _NodeList;
        }

        public static string GetNodeName(string nodeKey)
        {
            LangNode node = new LangResources().GetNodeList().Find(delegate(LangNode value) { return nodeKey == value.Key; });
            return null == node ? nodeKey : node.Name;
        }

        private static LangList GetList(string lang)
        {
            bool en = string.Equals("en-US", lang, StringComparison.OrdinalIgnoreCase);
            LangList list = new LangList();
            list.Add(new LangNode("App.Directive.Error", en ? "The operation failed." : "操作失败"));
            list.Add(new LangNode("WebStage.Params.PannelCate", en ? "Catalog" : "栏目"));
            list.Add(new LangNode("WebStage.Params.PannelContent", en ? "Content" : "内容"));
            list.Add(new LangNode("WebStage.Tip.Cfm", en ? "Please confirm" : "请确认"));
            list.Add(new LangNode("PELang.PageIsNull", en ? "The page does not exist." : "页面不存在"));
            list.Add(new LangNode("PELang.SaveToTableFail", en ? "The module could not be saved into the layout." : "模块保存到布局失败"));
            list.Add(new LangNode("PELang.HeadSetFail", en ? "The header could not be set." : "页头设置失败"));
            list.Add(new LangNode("PELang.FootSetFail", en ? "The footer could not be set." : "页脚设置失败"));
            list.Add(new LangNode("PELang.TableSetFail", en ? "The layout could not be set." : "布局设置失败"));
            list.Add(new LangNode("SC_MENU_EDIT_SITE_TITLE", en ? "The change failed." : "修改失败"));
            return list;
        }
    }
}
