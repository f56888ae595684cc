namespace Any.DB
{
    /// <summary>
    /// The kind of database server behind a source.
    /// </summary>
    public enum DBType
    {
        SQLite,
        MSSQLSERVER
    }
}
