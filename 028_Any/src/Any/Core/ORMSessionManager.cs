using System;
using System.Collections.Generic;
using System.Data.SQLite;
using Any.Core.ORM;
using Any.Data.Entity;
using Any.DB;
using Any.Model;
using SchemaComparison;

namespace Any.Core
{
    /// <summary>
    /// Queues the writes of one unit of work and runs them in one transaction on commit: a
    /// failure rolls all of them back.
    /// </summary>
    public class ORMSessionManager : IORMSession
    {
        private readonly List<Dictionary<string, SQLiteParameter[]>> _Commands = new List<Dictionary<string, SQLiteParameter[]>>();
        private readonly List<EntityMap> _Maps = new List<EntityMap>();

        public void BeginTransaction()
        {
            _Commands.Clear();
            _Maps.Clear();
        }

        public int CommitTransaction()
        {
            return CommitTransaction(DBSource.Default);
        }

        public int CommitTransaction(DBSource dbSource)
        {
            try
            {
                foreach (EntityMap map in _Maps)
                {
                    map.Ensure(dbSource);
                }
                IDAL dal = new DALManager();
                return dal.ExecuteNonQueryTran(dbSource, _Commands.FindAll(c => !IsColumnThere(dal, dbSource, c)));
            }
            finally
            {
                BeginTransaction();
            }
        }

        /// <summary>
        /// Whether the command adds a column the table has already: a table the ORM created is
        /// made at its model's newest version, so an upgrade step finds some columns there.
        /// </summary>
        private static bool IsColumnThere(IDAL dal, DBSource dbSource, Dictionary<string, SQLiteParameter[]> command)
        {
            foreach (string sql in command.Keys)
            {
                string[] words = sql.Split(' ');
                if (6 <= words.Length && sql.StartsWith("ALTER TABLE ", StringComparison.Ordinal) && "ADD COLUMN" == words[3] + " " + words[4])
                {
                    foreach (System.Data.DataRow row in dal.ExecuteQuery(dbSource, "PRAGMA table_info(" + words[2] + ")").Tables[0].Rows)
                    {
                        if (string.Equals(Convert.ToString(row["name"]), words[5], StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        private void Add(string sql, List<SQLiteParameter> parms)
        {
            _Commands.Add(new Dictionary<string, SQLiteParameter[]> { { sql, parms == null ? null : parms.ToArray() } });
        }

        /// <summary>
        /// The model's map, kept so that commit makes its table when it is missing.
        /// </summary>
        private EntityMap Track<T>()
        {
            EntityMap map = EntityMap.Get<T>();
            if (!_Maps.Contains(map))
            {
                _Maps.Add(map);
            }
            return map;
        }

        private void Add<T>(Func<EntityMap, List<SQLiteParameter>, string> build)
        {
            List<SQLiteParameter> parms = new List<SQLiteParameter>();
            Add(build(Track<T>(), parms), parms);
        }

        public void ExecuteSql(string sql) { Add(sql, null); }
        public void Save<T>(T obj) where T : class, new() { Add<T>((m, p) => m.Insert(obj, p)); }
        public void UpdateBy<T>(IExpression set, IExpression where) where T : class, new() { Add<T>((m, p) => m.UpdateBy(set, where, p)); }
        public void UpdateBys<T>(SetList set, WhereList where) where T : class, new() { Add<T>((m, p) => m.UpdateBy(set, where, p)); }
        public void RemoveBy<T>(IExpression where) where T : class, new() { Add<T>((m, p) => m.Remove(where, p)); }
        public void RemoveBys<T>(WhereList where) where T : class, new() { Add<T>((m, p) => m.Remove(where, p)); }

        /// <summary>
        /// Moves the model's table from one of its versions to another: a table that loses
        /// columns is rebuilt through a backup table of the new layout, new columns are added, and
        /// a renamed table is recorded in VmU_DbTable.
        /// </summary>
        public void UpdateTable<T>(string mainVersion, string tableVersion) where T : class, new()
        {
            // The table is made at commit when it is missing.
            Track<T>();
            List<string> sqls = new SchemaSyncBuilder<T>().CompareTables(mainVersion, tableVersion);
            DbTable target = DbTableReader.Read(typeof(T)).Find(t => t.Version == tableVersion);
            foreach (string sql in sqls)
            {
                int select = sql.IndexOf("_backup SELECT ", StringComparison.Ordinal);
                if (sql.StartsWith("INSERT INTO ", StringComparison.Ordinal) && select > 0)
                {
                    // The backup holds the columns the copy keeps, typed as the new version has them.
                    int start = select + 15;
                    string[] kept = sql.Substring(start, sql.IndexOf(" FROM ", start, StringComparison.Ordinal) - start).Split(',');
                    Add(EntityMap.CreateSql(sql.Substring(12, select + 7 - 12), Array.ConvertAll(kept, c => target.FieldAttributes[c])), null);
                }
                else if (sql.StartsWith("INSERT INTO VmU_DbTable ", StringComparison.Ordinal))
                {
                    Add("CREATE TABLE IF NOT EXISTS VmU_DbTable (oldname varchar(100), newname varchar(100))", null);
                }
                Add(sql, null);
            }
        }
    }
}
