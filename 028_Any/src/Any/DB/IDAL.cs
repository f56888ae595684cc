/*
 * Defines the data access surface that DALManager implements and forwards to another IDAL. It
 * covers connection settings, plain and parameterized commands, scalar reads, DataSet queries,
 * batched transactions and paging. Each call targets a database picked by DBSource.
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
    /// Data access layer: runs SQL against the user, system or help database.
    /// </summary>
    public interface IDAL
    {
        /// <summary>
        /// The system and user databases each have their own type and connection string.
        /// </summary>
        DBType SysDBType { get; set; }
        string SysDBConnectionString { get; set; }
        DBType UserDBType { get; set; }
        string UserDBConnectionString { get; set; }

        int GetMaxID(DBSource dbSource, string tableName, string idName);
        bool IsExists(DBSource dbSource, string cmdText);
        bool IsExists(DBSource dbSource, string cmdText, params SQLiteParameter[] commandParms);
        int ExecuteNonQuery(DBSource dbSource, string cmdText);
        int ExecuteNonQueryByTime(DBSource dbSource, string cmdText, int timeOut);
        int ExecuteNonQueryTran(DBSource dbSource, List<string> commandList);
        int ExecuteNonQuery(DBSource dbSource, string cmdText, params SQLiteParameter[] commandParms);
        int ExecuteNonQueryTran(DBSource dbSource, Hashtable commandList);
        /// <summary>
        /// ORMSessionManager builds this list with one single-entry dictionary per queued command,
        /// mapping SQL text to its parameter array. The array is null for raw SQL and upgrade
        /// steps.
        /// </summary>
        int ExecuteNonQueryTran(DBSource dbSource, List<Dictionary<string, SQLiteParameter[]>> commandList);
        int ExecuteNonQueryTran(DBSource dbSource, List<Dictionary<string, SQLiteParameter[]>> commandList, List<IdentityRelation> identityRelation);
        object ExecuteSingle(DBSource dbSource, string cmdText);
        object ExecuteSingleByTime(DBSource dbSource, string cmdText, int timeOut);
        object ExecuteSingle(DBSource dbSource, string cmdText, params SQLiteParameter[] commandParms);
        DataSet ExecuteQuery(DBSource dbSource, string cmdText);
        DataSet ExecuteQuery(DBSource dbSource, string cmdText, int timeOut);
        DataSet ExecuteQuery(DBSource dbSource, string cmdText, params SQLiteParameter[] commandParms);
        /// <summary>
        /// cmdText is a complete query without paging; the page is chosen from pageSize, pageIndex
        /// and recordCount.
        /// </summary>
        DataSet ExecuteQueryPaging(DBSource dbSource, string cmdText, int pageSize, int pageIndex, int recordCount, params SQLiteParameter[] commandParms);
        SQLiteParameter GetSQLiteParameter(string parameterName, DbType type, int size, object value);
        SQLiteParameter GetSQLiteParameter(string parameterName, DbType type, object value);
    }
}
