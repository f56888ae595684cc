using System;
using Any.Engine;

namespace Com_StyleEditor
{
    /// <summary>
    /// The style editor's texts. A culture once chosen holds for every later instance; until one is
    /// chosen the texts are Chinese. A key without a text (a sheet's name, say) stands for itself.
    /// </summary>
    internal class Lang
    {
        private static LangList _List = GetList(string.Empty);

        public Lang()
        {
        }

        /// <summary>
        /// Chooses the culture ("en-US"; any other gives Chinese).
        /// </summary>
        public Lang(string lang)
        {
            _List = GetList(lang);
        }

        public LangList GetList()
        {
            return _List;
        }

        public static string Get(string nodeKey)
        {
            LangNode node = _List.Find(n => n.Key == nodeKey);
            return null == node ? nodeKey : node.Name;
        }

        private static LangList GetList(string lang)
        {
            bool en = string.Equals("en-US", lang, StringComparison.OrdinalIgnoreCase);
            LangList list = new LangList();
            list.Add(new LangNode("Com_StyleEditor", en ? "Styles" : "样式编辑"));
            list.Add(new LangNode("style.css", en ? "Style sheet" : "样式表"));
            list.Add(new LangNode("StyleName", en ? "Style" : "样式名"));
            list.Add(new LangNode("SID", en ? "New style" : "新建样式"));
            list.Add(new LangNode("S1", en ? "Edit style" : "修改样式"));
            list.Add(new LangNode("SCF", en ? "No style can be made in this catalog." : "此目录不能新建样式！"));
            list.Add(new LangNode("SC", en ? "Copy style" : "复制样式"));
            list.Add(new LangNode("WDQJ", en ? "Copy" : "复制"));
            list.Add(new LangNode("WDCY", en ? "Style" : "原样式"));
            list.Add(new LangNode("WDNR", en ? "New name" : "新样式名"));
            list.Add(new LangNode("SQD", en ? "Delete styles" : "删除样式"));
            list.Add(new LangNode("SDQD", en ? "Delete the chosen styles?" : "确定要删除选中的样式吗？"));
            list.Add(new LangNode("SSC", en ? "Delete" : "删除"));
            list.Add(new LangNode("SZC", en ? "Cancel" : "取消"));
            return list;
        }
    }
}
