/*
 * Builds the catalog editor's text list into a static field shared by all instances. The
 * parameterless constructor fills it only while it is null, and the culture constructor always
 * replaces it. GetLangList returns that shared list. Each entry pairs a key with the English or
 * Chinese text picked by a single flag, so both cultures always hold the same keys.
 */
using System;
using Any.Engine;

namespace Com_CatalogEditor
{
    /// <summary>
    /// The catalog editor's texts. A culture once chosen holds for every later instance; until
    /// one is chosen the texts are Chinese. Keys are the editor's language keys and the names of
    /// the catalog's properties that its windows show.
    /// </summary>
    public class CatalogEditorLang
    {
        private static LangList _List = null;

        public CatalogEditorLang()
        {
            // The null guard keeps a later plain instance from undoing a culture chosen earlier.
            if (null == _List)
            {
                _List = GetList(string.Empty);
            }
        }

        /// <summary>
        /// Chooses the culture ("zh-CN" or "en-US"; any other gives Chinese).
        /// </summary>
        public CatalogEditorLang(string lang)
        {
            _List = GetList(lang);
        }

        public LangList GetLangList()
        {
            return _List;
        }

        private static LangList GetList(string lang)
        {
            // Only a case-insensitive match of the whole name counts: "EN-US" gives English, while
            // "en", "en-GB" or null give Chinese.
            bool en = string.Equals("en-US", lang, StringComparison.OrdinalIgnoreCase);
            LangList list = new LangList();
            list.Add(new LangNode("Com_CatalogEditor", en ? "Catalogs" : "栏目管理"));
            list.Add(new LangNode("catalog_root", en ? "Catalogs" : "栏目"));
            // Entries built with true are the prompt, confirm and tree menu texts; the other
            // entries use the two-argument form.
            list.Add(new LangNode(true, "prompt", en ? "Please enter" : "请输入"));
            list.Add(new LangNode(true, "confirm", en ? "Are you sure?" : "确定要执行此操作吗？"));
            list.Add(new LangNode("browse", en ? "View catalogs" : "浏览栏目"));
            list.Add(new LangNode("create", en ? "New catalog" : "新建栏目"));
            list.Add(new LangNode("modify", en ? "Edit catalog" : "修改栏目"));
            list.Add(new LangNode("delete", en ? "Delete catalog" : "删除栏目"));
            // These four keys also serve as the editor's rights names.
            list.Add(new LangNode("catalog_browse", en ? "View" : "浏览"));
            list.Add(new LangNode("catalog_create", en ? "New catalog" : "新建栏目"));
            list.Add(new LangNode("catalog_modify", en ? "Edit" : "修改"));
            list.Add(new LangNode("catalog_delete", en ? "Delete" : "删除"));
            list.Add(new LangNode(true, "node_create_next", en ? "Add after" : "添加同级"));
            list.Add(new LangNode(true, "node_create_child", en ? "Add inside" : "添加下级"));
            list.Add(new LangNode(true, "node_modify", en ? "Edit" : "修改"));
            list.Add(new LangNode(true, "node_move_up", en ? "Up" : "上移"));
            list.Add(new LangNode(true, "node_move_down", en ? "Down" : "下移"));
            list.Add(new LangNode("catalog_args", en ? "Catalog" : "栏目参数"));
            list.Add(new LangNode("cate_args", en ? "More" : "其他参数"));
            list.Add(new LangNode("catalog_name", en ? "Name" : "栏目名称"));
            list.Add(new LangNode("channel_nav", en ? "In the navigation" : "显示在导航中"));
            list.Add(new LangNode("channel_page", en ? "Page only" : "仅作为页面"));
            list.Add(new LangNode("error_offline", en ? "Please sign in first." : "请先登录"));
            // The last four keys are catalog property names rather than language keys, matching
            // the fields the editor's windows show, such as Name and IsHidden.
            list.Add(new LangNode("Name", en ? "Name" : "名称"));
            list.Add(new LangNode("Url", en ? "Address" : "链接地址"));
            list.Add(new LangNode("IsHidden", en ? "Shown as" : "栏目类型"));
            list.Add(new LangNode("CatalogId", en ? "Number" : "编号"));
            return list;
        }
    }
}
