using Any.DB;

namespace DatabaseAccess
{
    /// <summary>
    /// The database settings every data access shares: one type and connection string for each of
    /// the user, system and help databases, set once at start.
    /// </summary>
    abstract class DataAccessBase
    {
        private static DBType _UserDBType;
        private static string _UserDBConnectionString;
        private static DBType _SysDBType;
        private static string _SysDBConnectionString;
        private static DBType _HelpDBType;
        private static string _HelpDBConnectionString;

        public DBType UserDBType { get { return _UserDBType; } set { _UserDBType = value; } }
        public string UserDBConnectionString { get { return _UserDBConnectionString; } set { _UserDBConnectionString = value; } }
        public DBType SysDBType { get { return _SysDBType; } set { _SysDBType = value; } }
        public string SysDBConnectionString { get { return _SysDBConnectionString; } set { _SysDBConnectionString = value; } }
        public DBType HelpDBType { get { return _HelpDBType; } set { _HelpDBType = value; } }
        public string HelpDBConnectionString { get { return _HelpDBConnectionString; } set { _HelpDBConnectionString = value; } }
    }

    /// <summary>
    /// Provider prefixes put before a configured connection string.
    /// </summary>
    static class ConnectionString
    {
        public static string SQLite
        {
            get { return "Version=3;"; }
        }
    }

    /// <summary>
    /// One shared instance of T.
    /// </summary>
    public static class Singleton<T> where T : new()
    {
        private static readonly T _Instance = new T();

        public static T Instance
        {
            get { return _Instance; }
        }
    }

    /// <summary>
    /// Links a generated id between the commands of one transaction: after the command at
    /// SourceIndex runs, its new row id becomes the value of ParameterName in the command at
    /// TargetIndex.
    /// </summary>
    public class IdentityRelation
    {
        public int SourceIndex { get; set; }
        public int TargetIndex { get; set; }
        public string ParameterName { get; set; }

        public IdentityRelation()
        {
        }

        public IdentityRelation(int sourceIndex, int targetIndex, string parameterName)
        {
            SourceIndex = sourceIndex;
            TargetIndex = targetIndex;
            ParameterName = parameterName;
        }
    }
}
