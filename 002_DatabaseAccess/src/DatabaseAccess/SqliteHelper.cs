/*
 * Runs SQL against SQLite through System.Data.SQLite: plain commands, single values, DataSet
 * queries, paged queries and multi-command transactions. Every public call goes through Open and
 * CreateCommand, most by way of Run, which disposes the command and its connection as soon as the
 * call returns, so no connection outlives a call. The transaction overloads all reduce to one list
 * of single-pair dictionaries, run in list order on one connection, and can carry new row ids
 * forward through IdentityRelation. Parameter objects passed in can be changed by these calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace DatabaseAccess
{
    /// <summary>
    /// Runs SQL on a SQLite database file: queries, commands, single values, paging and
    /// transactions. Each call opens its own connection.
    /// </summary>
    sealed class SqliteHelper
    {
        /// <summary>
        /// The caller owns the returned open connection and must dispose it.
        /// </summary>
        private static SQLiteConnection Open(string connectionString)
        {
            SQLiteConnection conn = new SQLiteConnection(connectionString);
            conn.Open();
            return conn;
        }

        /// <summary>
        /// Builds a command on the given connection, bound to tran when one is given.
        /// </summary>
        private static SQLiteCommand CreateCommand(SQLiteConnection conn, SQLiteTransaction tran, string cmdText, int timeOut, SQLiteParameter[] commandParms)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            cmd.CommandText = cmdText;
            cmd.Transaction = tran;
            // A timeout of 0 or less keeps the provider's default.
            if (timeOut > 0)
            {
                cmd.CommandTimeout = timeOut;
            }
            if (commandParms != null)
            {
                foreach (SQLiteParameter parm in commandParms)
                {
                    // Writes DBNull.Value into the caller's own parameter object, so a parameter
                    // left null is sent as SQL NULL.
                    if (parm.Value == null)
                    {
                        parm.Value = DBNull.Value;
                    }
                    cmd.Parameters.Add(parm);
                }
            }
            return cmd;
        }

        /// <summary>
        /// Opens a connection and a command, hands the command to run, and disposes both when run
        /// returns. The delegate must finish all its work inside the call, since nothing it returns
        /// can still use the command or the connection.
        /// </summary>
        private static T Run<T>(string connectionString, string cmdText, int timeOut, SQLiteParameter[] commandParms, Func<SQLiteCommand, T> run)
        {
            using (SQLiteConnection conn = Open(connectionString))
            using (SQLiteCommand cmd = CreateCommand(conn, null, cmdText, timeOut, commandParms))
            {
                return run(cmd);
            }
        }

        /// <summary>
        /// On an empty table MAX yields NULL, which becomes 0.
        /// </summary>
        public int GetMaxID(string connectionString, string tableName, string idName)
        {
            object obj = ExecuteSingle(connectionString, string.Format("SELECT MAX({0}) FROM {1}", idName, tableName));
            return (obj == null || obj == DBNull.Value) ? 0 : Convert.ToInt32(obj);
        }

        public bool IsExists(string connectionString, string cmdText)
        {
            return IsExists(connectionString, cmdText, null);
        }

        /// <summary>
        /// True when the query's first value is non-numeric or a non-zero number, and false for no
        /// row, NULL or 0. For example, "0" gives false, "3" gives true and "abc" gives true.
        /// </summary>
        public bool IsExists(string connectionString, string cmdText, params SQLiteParameter[] commandParms)
        {
            object obj = ExecuteSingle(connectionString, cmdText, commandParms);
            if (obj == null || obj == DBNull.Value)
            {
                return false;
            }
            long count;
            return !long.TryParse(obj.ToString(), out count) || count != 0;
        }

        public int ExecuteNonQuery(string connectionString, string cmdText)
        {
            return ExecuteNonQueryByTime(connectionString, cmdText, 0);
        }

        public int ExecuteNonQueryByTime(string connectionString, string cmdText, int timeOut)
        {
            return Run(connectionString, cmdText, timeOut, null, cmd => cmd.ExecuteNonQuery());
        }

        public int ExecuteNonQuery(string connectionString, string cmdText, params SQLiteParameter[] commandParms)
        {
            return Run(connectionString, cmdText, 0, commandParms, cmd => cmd.ExecuteNonQuery());
        }

        /// <summary>
        /// Each text goes into its own one-pair dictionary, so the commands run in list order, even
        /// when a text repeats.
        /// </summary>
        public int ExecuteNonQueryTran(string connectionString, List<string> commandList)
        {
            List<Dictionary<string, SQLiteParameter[]>> list = new List<Dictionary<string, SQLiteParameter[]>>();
            foreach (string cmdText in commandList)
            {
                list.Add(new Dictionary<string, SQLiteParameter[]> { { cmdText, null } });
            }
            return ExecuteNonQueryTran(connectionString, list, null);
        }

        /// <summary>
        /// Keys are command texts, values their parameter arrays.
        /// </summary>
        public int ExecuteNonQueryTran(string connectionString, Hashtable commandList)
        {
            List<Dictionary<string, SQLiteParameter[]>> list = new List<Dictionary<string, SQLiteParameter[]>>();
            // Commands run in the Hashtable's enumeration order, which need not be the order they
            // were added in. Each text appears only once, since Hashtable keys are unique.
            foreach (DictionaryEntry entry in commandList)
            {
                // A value that is not a SQLiteParameter[] becomes null, so that command runs with
                // no parameters.
                list.Add(new Dictionary<string, SQLiteParameter[]> { { entry.Key.ToString(), entry.Value as SQLiteParameter[] } });
            }
            return ExecuteNonQueryTran(connectionString, list, null);
        }

        public int ExecuteNonQueryTran(string connectionString, List<Dictionary<string, SQLiteParameter[]>> commandList)
        {
            return ExecuteNonQueryTran(connectionString, commandList, null);
        }

        /// <summary>
        /// Runs every command in one transaction and returns the rows affected in all. Any failure
        /// rolls the whole list back and is thrown on.
        /// </summary>
        public int ExecuteNonQueryTran(string connectionString, List<Dictionary<string, SQLiteParameter[]>> commandList, List<IdentityRelation> identityRelation)
        {
            // All commands share this one connection and transaction. The returned count sums the
            // rows every command affected.
            using (SQLiteConnection conn = Open(connectionString))
            using (SQLiteTransaction tran = conn.BeginTransaction())
            {
                try
                {
                    int rows = 0;
                    for (int i = 0; i < commandList.Count; i++)
                    {
                        // Every pair in item i runs before any identity relation for index i is
                        // applied.
                        foreach (KeyValuePair<string, SQLiteParameter[]> pair in commandList[i])
                        {
                            using (SQLiteCommand cmd = CreateCommand(conn, tran, pair.Key, 0, pair.Value))
                            {
                                rows += cmd.ExecuteNonQuery();
                            }
                        }
                        // Runs after item i, so a relation can only fill parameters of commands
                        // that have not run yet. With relation (0, 1, "@OrderId"), the row id of
                        // item 0's insert is set on item 1's @OrderId before item 1 runs.
                        if (identityRelation != null)
                        {
                            SetIdentity(conn, tran, i, commandList, identityRelation);
                        }
                    }
                    tran.Commit();
                    return rows;
                }
                catch
                {
                    // A failed command or commit undoes every earlier command in the list, and the
                    // exception is then thrown on.
                    tran.Rollback();
                    throw;
                }
            }
        }

        private static void SetIdentity(SQLiteConnection conn, SQLiteTransaction tran, int index, List<Dictionary<string, SQLiteParameter[]>> commandList, List<IdentityRelation> identityRelation)
        {
            foreach (IdentityRelation relation in identityRelation)
            {
                // Relations for other items are skipped, and so are targets past the end of the
                // list.
                if (relation.SourceIndex != index || relation.TargetIndex >= commandList.Count)
                {
                    continue;
                }
                object id;
                // last_insert_rowid() is the rowid of the most recent insert on this connection,
                // which is the insert just made by item index.
                using (SQLiteCommand cmd = CreateCommand(conn, tran, "SELECT last_insert_rowid()", 0, null))
                {
                    id = cmd.ExecuteScalar();
                }
                foreach (SQLiteParameter[] parms in commandList[relation.TargetIndex].Values)
                {
                    if (parms == null) continue;
                    foreach (SQLiteParameter parm in parms)
                    {
                        if (parm.ParameterName == relation.ParameterName)
                        {
                            // Sets the id on every parameter of that name in the target item, on
                            // the caller's parameter objects.
                            parm.Value = id;
                        }
                    }
                }
            }
        }

        public object ExecuteSingle(string connectionString, string cmdText)
        {
            return ExecuteSingleByTime(connectionString, cmdText, 0);
        }

        public object ExecuteSingleByTime(string connectionString, string cmdText, int timeOut)
        {
            return Run(connectionString, cmdText, timeOut, null, cmd => cmd.ExecuteScalar());
        }

        public object ExecuteSingle(string connectionString, string cmdText, params SQLiteParameter[] commandParms)
        {
            return Run(connectionString, cmdText, 0, commandParms, cmd => cmd.ExecuteScalar());
        }

        public DataSet ExecuteQuery(string connectionString, string cmdText)
        {
            return ExecuteQuery(connectionString, cmdText, 0);
        }

        public DataSet ExecuteQuery(string connectionString, string cmdText, int timeOut)
        {
            return Fill(connectionString, cmdText, timeOut, null);
        }

        public DataSet ExecuteQuery(string connectionString, string cmdText, params SQLiteParameter[] commandParms)
        {
            return Fill(connectionString, cmdText, 0, commandParms);
        }

        /// <summary>
        /// One page of the query's rows; pageIndex counts from 0, as the grids count it. A page size
        /// of 0 or less gives every row; a page past the last one (by recordCount, when given)
        /// gives the last page.
        /// </summary>
        public DataSet ExecuteQueryPaging(string connectionString, string cmdText, int pageSize, int pageIndex, int recordCount, params SQLiteParameter[] commandParms)
        {
            // A page size of 0 or less applies no LIMIT, so every row is returned.
            if (pageSize <= 0)
            {
                return Fill(connectionString, cmdText, 0, commandParms);
            }
            if (recordCount > 0)
            {
                // This is a rounded-up division. For example, 45 records at 10 per page give 5
                // pages, so a pageIndex of 7 becomes 4.
                int pageCount = (recordCount + pageSize - 1) / pageSize;
                if (pageIndex > pageCount - 1)
                {
                    pageIndex = pageCount - 1;
                }
            }
            // Applies too when recordCount gives 0 pages, since pageCount - 1 is then -1.
            if (pageIndex < 0)
            {
                pageIndex = 0;
            }
            // Wraps the query as a subquery and pages it with LIMIT and OFFSET. The offset is
            // computed as long so pageIndex * pageSize cannot overflow int. With the example
            // above, the result is LIMIT 10 OFFSET 40.
            string sql = string.Format("SELECT * FROM ({0}) LIMIT {1} OFFSET {2}", cmdText, pageSize, (long)pageIndex * pageSize);
            return Fill(connectionString, sql, 0, commandParms);
        }

        private static DataSet Fill(string connectionString, string cmdText, int timeOut, SQLiteParameter[] commandParms)
        {
            // The adapter reads through the command's already open connection, and Run disposes
            // that connection after the fill.
            return Run(connectionString, cmdText, timeOut, commandParms, cmd =>
            {
                using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd))
                {
                    DataSet ds = new DataSet();
                    adapter.Fill(ds);
                    return ds;
                }
            });
        }

        public SQLiteParameter GetSQLiteParameter(string parameterName, DbType type, int size, object value)
        {
            SQLiteParameter parm = new SQLiteParameter(parameterName, type, size);
            // A null value is stored as DBNull.Value, which SQLite treats as NULL.
            parm.Value = value ?? DBNull.Value;
            return parm;
        }

        public SQLiteParameter GetSQLiteParameter(string parameterName, DbType type, object value)
        {
            SQLiteParameter parm = new SQLiteParameter(parameterName, type);
            parm.Value = value ?? DBNull.Value;
            return parm;
        }
    }
}
