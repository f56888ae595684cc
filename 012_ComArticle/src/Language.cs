/*
 * Builds the article plugin's table of language keys and texts and keeps it in one static field
 * that every instance shares. The parameterless constructor fills that field only while it is
 * empty. The constructor that takes a culture always rebuilds it. GetLangList hands out whatever
 * the field holds at the moment of the call, so the last culture passed to a constructor decides
 * the texts every instance returns.
 */
using System;
using Any.Engine;

namespace Com_Article
{
    /// <summary>
    /// The article plugin's texts. A culture once chosen holds for every later instance; until one
    /// is chosen the texts are Chinese. The keys are the language keys the manager asks for; the
    /// window's labels are named after other controls than the ones they stand beside, so their
    /// texts follow the control they label.
    /// </summary>
    public class Language
    {
        /// <summary>
        /// Static, so it belongs to the type, not to one instance. It stays null until the first
        /// constructor runs, and every later constructor call reads or replaces the same list.
        /// </summary>
        private static LangList _List = null;

        public Language()
        {
            // The null check is what keeps a culture chosen earlier from being reset by a later
            // parameterless construction. Without it, each new Language() would bring back the
            // Chinese texts.
            if (null == _List)
            {
                // An empty culture does not start with "en", so the first list built this way is
                // the Chinese one.
                _List = GetList(string.Empty);
            }
        }

        /// <summary>
        /// Chooses the culture: one that starts with "en" gives English, any other Chinese.
        /// </summary>
        public Language(string lang)
        {
            // Builds a new list even when the culture is the same as before. Instances created
            // earlier also see the new texts, because GetLangList reads the shared field and not a
            // copy taken at construction.
            _List = GetList(lang);
        }

        public LangList GetLangList()
        {
            // Returns the shared list itself, not a copy. Nodes a caller adds or removes are seen
            // by every other caller.
            return _List;
        }

        private static LangList GetList(string lang)
        {
            // The test ignores case and looks only at the start of the culture. "en-US" and "EN"
            // give English, "zh-CN" and "fr" give Chinese, and a null culture is caught before
            // StartsWith and also gives Chinese.
            bool en = null != lang && lang.StartsWith("en", StringComparison.OrdinalIgnoreCase);
            // A new list on every call, so a rebuild never changes a list a caller already holds.
            LangList list = new LangList();
            list.Add(new LangNode("Com_Article", en ? "Articles" : "文章管理"));
            list.Add(new LangNode("IndexRoot", en ? "All articles" : "全部文章"));
            list.Add(new LangNode("IndexButtonCreate", en ? "New article" : "新建文章"));
            list.Add(new LangNode("IndexButtonModify", en ? "Edit article" : "修改文章"));
            list.Add(new LangNode("IndexButtonMove", en ? "Move articles" : "移动文章"));
            list.Add(new LangNode("IndexIconTrash", en ? "Delete articles" : "删除文章"));
            list.Add(new LangNode("IndexMessageErrorAudit", en ? "Audit articles" : "审核文章"));
            list.Add(new LangNode(true, "IndexMessageNoSelected", en ? "Select articles first" : "请先选择文章"));
            list.Add(new LangNode(true, "IndexConfirmMessage", en ? "Delete the selected articles?" : "确定要删除选中的文章吗？"));
            list.Add(new LangNode("IndexRadioRecoverAuthoer", en ? "The author can restore them" : "作者可恢复"));
            list.Add(new LangNode("IndexRadioRecoverReception", en ? "Shown on the site" : "前台显示"));
            list.Add(new LangNode("IndexRightsBrowse", en ? "View articles" : "浏览文章"));
            list.Add(new LangNode("IndexRightsSize", en ? "Largest article size" : "文章大小上限"));
            list.Add(new LangNode("IndexRightsSort", en ? "Catalogs allowed" : "可管理的栏目"));
            // These two keys carry the same texts as IndexRightsSize and IndexRightsSort, so each
            // pair must be edited together to keep the texts matching.
            list.Add(new LangNode("Article_ArticleSize", en ? "Largest article size" : "文章大小上限"));
            list.Add(new LangNode("Article_ArticleSort", en ? "Catalogs allowed" : "可管理的栏目"));
            list.Add(new LangNode("WinFormSelectSite", en ? "Content" : "文章内容"));
            list.Add(new LangNode("WinFormWidthCut", en ? "Options" : "文章属性"));
            list.Add(new LangNode("WinFormHeightCut", en ? "Search" : "搜索优化"));
            list.Add(new LangNode("WinFormSelect", en ? "Catalog" : "所属栏目"));
            list.Add(new LangNode("WinFormHistory", en ? "Choose" : "选择"));
            list.Add(new LangNode("ArticleControlTitle", en ? "Title" : "标题"));
            list.Add(new LangNode("ArticleControlCreateTime", en ? "Published" : "发布时间"));
            list.Add(new LangNode("ArticleControlTitleColor", en ? "Title colour" : "标题颜色"));
            // The text is taken from the label's meaning, not from the key's name, so this key
            // reads as bold title.
            list.Add(new LangNode("ArticleControlImageDownload", en ? "Bold title" : "标题加粗"));
            list.Add(new LangNode("ArticleControlTitleUrlTarget", en ? "Italic title" : "标题斜体"));
            list.Add(new LangNode("ArticleControlTitleUrlTargetTwo", en ? "Underlined title" : "标题下划线"));
            list.Add(new LangNode("ArticleControlTitleUrl", en ? "Title link" : "标题链接"));
            list.Add(new LangNode("ArticleControlImage", en ? "Thumbnail" : "缩略图"));
            list.Add(new LangNode("ArticleControlImageUrl", en ? "Image link" : "图片链接"));
            list.Add(new LangNode("ArticleControlTitleUrlAllow", en ? "No comments" : "禁止评论"));
            list.Add(new LangNode("ArticleControlSubTitle", en ? "Subtitle" : "副标题"));
            list.Add(new LangNode("ArticleControlAuthor", en ? "Author" : "作者"));
            list.Add(new LangNode("ArticleControlSource", en ? "Source" : "来源"));
            list.Add(new LangNode("ArticleControlCopyright", en ? "Copyright" : "版权"));
            list.Add(new LangNode("ArticleControlModifyNote", en ? "Editor's note" : "编辑记录"));
            list.Add(new LangNode("ArticleControlKeywords", en ? "Keywords" : "关键字"));
            list.Add(new LangNode("ArticleControlSummary", en ? "Summary" : "摘要"));
            // The No and Yes texts used for the window's two-way choices, such as the bold and
            // no-comments options.
            list.Add(new LangNode("ArticleControlNo", en ? "No" : "否"));
            list.Add(new LangNode("ArticleControlYes", en ? "Yes" : "是"));
            list.Add(new LangNode("Id", en ? "No." : "编号"));
            list.Add(new LangNode("CreateName", en ? "Author" : "创建者"));
            list.Add(new LangNode("EditName", en ? "Editor" : "修改者"));
            list.Add(new LangNode("EditTime", en ? "Edited" : "修改时间"));
            list.Add(new LangNode("Article_Browse", en ? "View" : "浏览"));
            list.Add(new LangNode("Article_Check", en ? "Audit state" : "审核状态"));
            list.Add(new LangNode("Article_Create", en ? "New" : "新建"));
            list.Add(new LangNode("Article_Audit", en ? "Audit" : "审核"));
            list.Add(new LangNode("Article_Modify", en ? "Rename" : "重命名"));
            list.Add(new LangNode("Article_Delete", en ? "Delete" : "删除"));
            list.Add(new LangNode("Article_Move", en ? "Move" : "移动"));
            list.Add(new LangNode("Article_Copy", en ? "Copy" : "复制"));
            list.Add(new LangNode("Article_Priority", en ? "Order" : "排序"));
            list.Add(new LangNode("Article_ShortTitle", en ? "Short title" : "短标题"));
            // The order of the Add calls above is the order of the nodes in the list that is
            // returned.
            return list;
        }
    }
}
