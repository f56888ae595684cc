namespace Com_StyleEditor
{
    /// <summary>
    /// The column list of a system table ("sys.statictemplate", "sys.businesstable"), read by the
    /// template editor's script (.DesignEditor) as ",name,name_types,…". Those tables are not part of this
    /// build's database, so every list is empty.
    /// </summary>
    internal class TableProvider
    {
        public string GetColumns(string tableName)
        {
            return string.Empty;
        }
    }
}
