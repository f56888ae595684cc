namespace Any.Model
{
    /// <summary>
    /// Names the database a call goes to. The DAL sends SysDB and HelpDB to their own databases
    /// and every other name to the user database.
    /// </summary>
    public enum DBSource
    {
        UserDB,
        SysDB,
        HelpDB,
        None,
        Default,
        Main,
        MAIN,
        Master,
        MySql,
        Cargo,
        Setting,
        ReadWrite,
        ReadOnly,
        Site,
        Plugin,
        Article,
        Local,
        Begin,
        Attribute,
        And_ISE
    }
}
