/*
 * Routes each data-access request to a SQLite helper after working out which configured database
 * it targets. Each public method takes a DBSource, turns it into a full connection string with
 * GetConnectionString, and forwards the SQL text, parameters, timeouts or command lists unchanged
 * to the shared SqliteHelper instance. The overloads without SQLiteParameter arguments first ask
 * GetDBType which engine the source uses and throw NotImplementedException for any engine other
 * than SQLite. The parameterised overloads skip that check. The private helpers read only the
 * inherited per-source type and connection-string settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Any;
using Any.DB;
using System.Data.SQLite;
using System.Data;
using Any.Model;
using Any.Helper;
using Any.Core.ORM;

namespace DatabaseAccess
{
    /// <summary>
    /// Holds no fields of its own. Each result is whatever SqliteHelper returns for the resolved
    /// connection string, so row counts, scalars and DataSets come back as the helper produced
    /// them.
    /// </summary>
    sealed class SqliteDataAccess : DataAccessBase, IDAL
    {
        public int GetMaxID(DBSource dbSource, string tableName, string idName)
        {
            // Only DBType.SQLite is served. If the configured type for this source is anything
            // else, the call stops with NotImplementedException before any connection string is
            // built.
            DBType dbType = GetDBType(dbSource);
            switch (dbType)
            {
                case DBType.SQLite:
                    return Singleton<SqliteHelper>.Instance.GetMaxID(GetConnectionString(dbSource), tableName, idName);//SQLite封装层方法
                default:
                    throw new NotImplementedException();
            }
        }

        public bool IsExists(DBSource dbSource, string cmdText)
        {
            DBType dbType = GetDBType(dbSource);
            switch (dbType)
            {
                case DBType.SQLite:
                    return Singleton<SqliteHelper>.Instance.IsExists(GetConnectionString(dbSource), cmdText);//SQLite封装层方法
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// No engine check is made here. The call always goes to SqliteHelper, even if the source
        /// is configured with another type, and in that case GetConnectionPrefix contributes an
        /// empty prefix.
        /// </summary>
        public bool IsExists(DBSource dbSource, string cmdText, params SQLiteParameter[] commandParms)
        {
            return Singleton<SqliteHelper>.Instance.IsExists(GetConnectionString(dbSource), cmdText, commandParms);//SQLite封装层方法
        }

        public int ExecuteNonQuery(DBSource dbSource, string cmdText)
        {
            DBType dbType = GetDBType(dbSource);
            switch (dbType)
            {
                case DBType.SQLite:
                    return Singleton<SqliteHelper>.Instance.ExecuteNonQuery(GetConnectionString(dbSource), cmdText);//SQLite封装层方法
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// timeOut is passed through as given; this layer applies no default or range check.
        /// </summary>
        public int ExecuteNonQueryByTime(DBSource dbSource, string cmdText, int timeOut)
        {
            DBType dbType = GetDBType(dbSource);
            switch (dbType)
            {
                case DBType.SQLite:
                    return Singleton<SqliteHelper>.Instance.ExecuteNonQueryByTime(GetConnectionString(dbSource), cmdText, timeOut);//SQLite封装层方法
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The whole list is handed to the helper's transactional method in one call, so the
        /// statements are not split up or reordered here.
        /// </summary>
        public int ExecuteNonQueryTran(DBSource dbSource, List<string> commandList)
        {
            DBType dbType = GetDBType(dbSource);
            switch (dbType)
            {
                case DBType.SQLite:
                    return Singleton<SqliteHelper>.Instance.ExecuteNonQueryTran(GetConnectionString(dbSource), commandList);//SQLite封装层方法
                default:
                    throw new NotImplementedException();
            }
        }

        public int ExecuteNonQuery(DBSource dbSource, string cmdText, params SQLiteParameter[] commandParms)
        {
            return Singleton<SqliteHelper>.Instance.ExecuteNonQuery(GetConnectionString(dbSource), cmdText, commandParms);//SQLite封装层方法
        }

        /// <summary>
        /// Same routing as the list overload, but the commands arrive as a Hashtable whose layout
        /// is interpreted by the helper.
        /// </summary>
        public int ExecuteNonQueryTran(DBSource dbSource, Hashtable commandList)
        {
            DBType dbType = GetDBType(dbSource);
            switch (dbType)
            {
                case DBType.SQLite:
                    return Singleton<SqliteHelper>.Instance.ExecuteNonQueryTran(GetConnectionString(dbSource), commandList);//SQLite封装层方法
                default:
                    throw new NotImplementedException();
            }
        }

        public int ExecuteNonQueryTran(DBSource dbSource, List<Dictionary<string, SQLiteParameter[]>> commandList)
        {
            return Singleton<SqliteHelper>.Instance.ExecuteNonQueryTran(GetConnectionString(dbSource), commandList);//SQLite封装层方法
        }

        /// <summary>
        /// identityRelation is forwarded with the command list, and this layer leaves its contents
        /// unexamined.
        /// </summary>
        public int ExecuteNonQueryTran(DBSource dbSource, List<Dictionary<string, SQLiteParameter[]>> commandList, List<IdentityRelation> identityRelation)
        {
            return Singleton<SqliteHelper>.Instance.ExecuteNonQueryTran(GetConnectionString(dbSource), commandList, identityRelation);//SQLite封装层方法
        }
        public object ExecuteSingle(DBSource dbSource, string cmdText)
        {
            DBType dbType = GetDBType(dbSource);
            switch (dbType)
            {
                case DBType.SQLite:
                    return Singleton<SqliteHelper>.Instance.ExecuteSingle(GetConnectionString(dbSource), cmdText);//SQLite封装层方法
                default:
                    throw new NotImplementedException();
            }
        }

        public object ExecuteSingleByTime(DBSource dbSource, string cmdText, int timeOut)
        {
            DBType dbType = GetDBType(dbSource);
            switch (dbType)
            {
                case DBType.SQLite:
                    return Singleton<SqliteHelper>.Instance.ExecuteSingleByTime(GetConnectionString(dbSource), cmdText, timeOut);//SQLite封装层方法
                default:
                    throw new NotImplementedException();
            }
        }

        public object ExecuteSingle(DBSource dbSource, string cmdText, params SQLiteParameter[] commandParms)
        {
            return Singleton<SqliteHelper>.Instance.ExecuteSingle(GetConnectionString(dbSource), cmdText, commandParms);//SQLite封装层方法
        }

        public DataSet ExecuteQuery(DBSource dbSource, string cmdText)
        {
            DBType dbType = GetDBType(dbSource);
            switch (dbType)
            {
                case DBType.SQLite:
                    return Singleton<SqliteHelper>.Instance.ExecuteQuery(GetConnectionString(dbSource), cmdText);//SQLite封装层方法
                default:
                    throw new NotImplementedException();
            }
        }

        public DataSet ExecuteQuery(DBSource dbSource, string cmdText, int timeOut)
        {
            DBType dbType = GetDBType(dbSource);
            switch (dbType)
            {
                case DBType.SQLite:
                    return Singleton<SqliteHelper>.Instance.ExecuteQuery(GetConnectionString(dbSource), cmdText, timeOut);//SQLite封装层方法
                default:
                    throw new NotImplementedException();
            }
        }

        public DataSet ExecuteQuery(DBSource dbSource, string cmdText, params SQLiteParameter[] commandParms)
        {
            return Singleton<SqliteHelper>.Instance.ExecuteQuery(GetConnectionString(dbSource), cmdText, commandParms);//SQLite封装层方法
        }

        /// <summary>
        /// pageSize, pageIndex and recordCount go to the helper unchanged. recordCount is supplied
        /// by the caller and is never computed here.
        /// </summary>
        public DataSet ExecuteQueryPaging(DBSource dbSource, string cmdText, int pageSize, int pageIndex, int recordCount, params SQLiteParameter[] commandParms)
        {
            return Singleton<SqliteHelper>.Instance.ExecuteQueryPaging(GetConnectionString(dbSource), cmdText, pageSize, pageIndex, recordCount, commandParms);//SQLite封装层方法
        }

        /// <summary>
        /// Builds a parameter object only and never touches a connection, so no DBSource is needed.
        /// </summary>
        public SQLiteParameter GetSQLiteParameter(string parameterName, DbType type, int size, object value)
        {
            return Singleton<SqliteHelper>.Instance.GetSQLiteParameter(parameterName, type, size, value);//SQLite封装层方法
        }

        public SQLiteParameter GetSQLiteParameter(string parameterName, DbType type, object value)
        {
            return Singleton<SqliteHelper>.Instance.GetSQLiteParameter(parameterName, type, value);//SQLite封装层方法
        }

        private DBType GetDBType(DBSource dbSource)
        {
            // Maps a source to its inherited configured engine type. Any enum value outside the
            // three listed cases is treated as the user database.
            switch (dbSource)
            {
                case DBSource.UserDB:
                    return UserDBType;
                case DBSource.SysDB:
                    return SysDBType;
                case DBSource.HelpDB:
                    return HelpDBType;

                default:
                    return UserDBType;
            }
        }

        private string GetConnectionString(DBSource dbSource)
        {
            // The result is the engine prefix joined directly to the stored string. For example, a
            // SysDB source configured as SQLite yields ConnectionString.SQLite +
            // SysDBConnectionString, with no separator added here.
            switch (dbSource)
            {
                case DBSource.UserDB:
                    return GetConnectionPrefix(dbSource) + UserDBConnectionString;
                case DBSource.SysDB:
                    return GetConnectionPrefix(dbSource) + SysDBConnectionString;
                case DBSource.HelpDB:
                    return GetConnectionPrefix(dbSource) + HelpDBConnectionString;
                // Unknown sources fall back to the user database connection, matching the fallback
                // in GetDBType.
                default:
                    return GetConnectionPrefix(dbSource) + UserDBConnectionString;
            }
        }

        private string GetConnectionPrefix(DBSource dbSource)
        {
            // The prefix depends on the engine type resolved for the source, not on the source
            // itself.
            DBType dbType = GetDBType(dbSource);
            switch (dbType)
            {
                case DBType.SQLite:
                    return ConnectionString.SQLite;
            }
            // For any non-SQLite type, the configured connection string is used as stored, with an
            // empty prefix.
            return "";
        }
    }
}
