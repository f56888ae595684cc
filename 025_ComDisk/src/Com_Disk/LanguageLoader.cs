using Any.Engine;

namespace Com_Disk
{
    /// <summary>
    /// The disk's texts in the language SetCulture chose last (Chinese until then; "en" or "en-us",
    /// the settings' SoftLan, picks English). The keys the disk looks its texts up with are hidden text (CallerVerifier), so
    /// the lists hold only what is looked up by a readable key: the headers of the file list's
    /// columns (DefaultDiskPermit's listing).
    /// </summary>
    internal sealed class LanguageLoader
    {
        private static LangList _List = Cn();

        public LanguageLoader()
        {
        }

        public LanguageLoader(string lang)
        {
            _List = (lang ?? string.Empty).ToUpper().StartsWith("EN") ? En() : Cn();
        }

        public LangList GetList()
        {
            return _List;
        }

        private static LangList Cn()
        {
            return new LangList
            {
                new LangNode("Path", "路径"), new LangNode("Name", "名称"), new LangNode("Ext", "类型"),
                new LangNode("Size", "大小"), new LangNode("CreateTime", "创建时间"), new LangNode("UpdateTime", "修改时间")
            };
        }

        private static LangList En()
        {
            return new LangList
            {
                new LangNode("Path", "Path"), new LangNode("Name", "Name"), new LangNode("Ext", "Type"),
                new LangNode("Size", "Size"), new LangNode("CreateTime", "Created"), new LangNode("UpdateTime", "Modified")
            };
        }
    }
}
