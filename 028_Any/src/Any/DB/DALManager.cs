/*
 * Forwards every member shown here to one process-wide SqliteDataAccess, taken from Singleton,
 * through the IDAL interface. A DALManager instance therefore holds no state of its own, and a new
 * DALManager made per call, as FirstStart does, sees the same connection settings as every other
 * instance. Each method passes its arguments unchanged and returns the underlying result. No
 * checks, caching or conversion happen at this level, so any rule on arguments or results belongs
 * to SqliteDataAccess.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using Any.Model;
using DatabaseAccess;

namespace Any.DB
{
    /// <summary>
    /// The application's entry to the data access layer. The settings are shared by every
    /// instance; each call is handed to the SQLite data access.
    /// </summary>
    public class DALManager : IDAL
    {
        /// <summary>
        /// The property reads the singleton's instance on every access rather than keeping it in a
        /// field. Because it is typed as IDAL, calls go through the interface members of
        /// SqliteDataAccess.
        /// </summary>
        private static IDAL Dal
        {
            get { return Singleton<SqliteDataAccess>.Instance; }
        }

        /// <summary>
        /// Setting this through any instance writes the shared singleton. After new
        /// DALManager().SysDBConnectionString = x, another new DALManager() reads x. FirstStart.Run
        /// relies on this when it uses the value as its once-per-database key.
        /// </summary>
        public DBType SysDBType { get { return Dal.SysDBType; } set { Dal.SysDBType = value; } }
        public string SysDBConnectionString { get { return Dal.SysDBConnectionString; } set { Dal.SysDBConnectionString = value; } }
        /// <summary>
        /// The user-database pair is kept apart from the system pair, and each DBSource argument
        /// below tells the data access which database to use.
        /// </summary>
        public DBType UserDBType { get { return Dal.UserDBType; } set { Dal.UserDBType = value; } }
        public string UserDBConnectionString { get { return Dal.UserDBConnectionString; } set { Dal.UserDBConnectionString = value; } }

        public int GetMaxID(DBSource dbSource, string tableName, string idName) { return Dal.GetMaxID(dbSource, tableName, idName); }
        public bool IsExists(DBSource dbSource, string cmdText) { return Dal.IsExists(dbSource, cmdText); }
        /// <summary>
        /// The parameter overload passes the SQLiteParameter array through as given; an empty
        /// params array is forwarded just the same.
        /// </summary>
        public bool IsExists(DBSource dbSource, string cmdText, params SQLiteParameter[] commandParms) { return Dal.IsExists(dbSource, cmdText, commandParms); }
        public int ExecuteNonQuery(DBSource dbSource, string cmdText) { return Dal.ExecuteNonQuery(dbSource, cmdText); }
        public int ExecuteNonQueryByTime(DBSource dbSource, string cmdText, int timeOut) { return Dal.ExecuteNonQueryByTime(dbSource, cmdText, timeOut); }
        /// <summary>
        /// The Tran overloads differ only in the shape of the command list they accept: a list of
        /// strings, a Hashtable, or a list of text-to-parameters dictionaries. The last one also
        /// takes identityRelation.
        /// </summary>
        public int ExecuteNonQueryTran(DBSource dbSource, List<string> commandList) { return Dal.ExecuteNonQueryTran(dbSource, commandList); }
        public int ExecuteNonQuery(DBSource dbSource, string cmdText, params SQLiteParameter[] commandParms) { return Dal.ExecuteNonQuery(dbSource, cmdText, commandParms); }
        public int ExecuteNonQueryTran(DBSource dbSource, Hashtable commandList) { return Dal.ExecuteNonQueryTran(dbSource, commandList); }
        public int ExecuteNonQueryTran(DBSource dbSource, List<Dictionary<string, SQLiteParameter[]>> commandList) { return Dal.ExecuteNonQueryTran(dbSource, commandList); }
        public int ExecuteNonQueryTran(DBSource dbSource, List<Dictionary<string, SQLiteParameter[]>> commandList, List<IdentityRelation> identityRelation) { return Dal.ExecuteNonQueryTran(dbSource, commandList, identityRelation); }
        public object ExecuteSingle(DBSource dbSource, string cmdText) { return Dal.ExecuteSingle(dbSource, cmdText); }
        public object ExecuteSingleByTime(DBSource dbSource, string cmdText, int timeOut) { return Dal.ExecuteSingleByTime(dbSource, cmdText, timeOut); }
        public object ExecuteSingle(DBSource dbSource, string cmdText, params SQLiteParameter[] commandParms) { return Dal.ExecuteSingle(dbSource, cmdText, commandParms); }
        public DataSet ExecuteQuery(DBSource dbSource, string cmdText) { return Dal.ExecuteQuery(dbSource, cmdText); }
        public DataSet ExecuteQuery(DBSource dbSource, string cmdText, int timeOut) { return Dal.ExecuteQuery(dbSource, cmdText, timeOut); }
        public DataSet ExecuteQuery(DBSource dbSource, string cmdText, params SQLiteParameter[] commandParms) { return Dal.ExecuteQuery(dbSource, cmdText, commandParms); }
        /// <summary>
        /// pageSize, pageIndex and recordCount reach SqliteDataAccess untouched, so zero or
        /// out-of-range values are handled, if at all, there.
        /// </summary>
        public DataSet ExecuteQueryPaging(DBSource dbSource, string cmdText, int pageSize, int pageIndex, int recordCount, params SQLiteParameter[] commandParms) { return Dal.ExecuteQueryPaging(dbSource, cmdText, pageSize, pageIndex, recordCount, commandParms); }
        /// <summary>
        /// Two overloads build a parameter either with an explicit size or without one; both return
        /// what SqliteDataAccess creates.
        /// </summary>
        public SQLiteParameter GetSQLiteParameter(string parameterName, DbType type, int size, object value) { return Dal.GetSQLiteParameter(parameterName, type, size, value); }
        public SQLiteParameter GetSQLiteParameter(string parameterName, DbType type, object value) { return Dal.GetSQLiteParameter(parameterName, type, value); }
    }
}
