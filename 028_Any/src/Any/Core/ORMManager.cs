/*
 * Turns typed calls for one model into SQL and runs them straight away through the data access
 * layer. Every path starts in Map, which gets the model's EntityMap and calls Ensure on it with
 * the target source. The map then builds the statement while adding its values to a fresh
 * parameter list, and that list goes to the DAL as an array. Reads come back through the map as
 * typed lists; counts and inserted ids come back as ints, and writes return the DAL's row count.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using Any.Core.ORM;
using Any.DB;
using Any.Model;

namespace Any.Core
{
    /// <summary>
    /// Runs each find, save, update and remove on its database at once. Calls without a source
    /// go to the default (user) database.
    /// </summary>
    public class ORMManager : IORM
    {
        /// <summary>
        /// DALManager has no fields and forwards every call, so this field is only a handle to the
        /// data access.
        /// </summary>
        private readonly IDAL _Dal = new DALManager();

        /// <summary>
        /// Runs before any statement is built, so the map is readied for the same source the
        /// statement will run on.
        /// </summary>
        private static EntityMap Map<T>(DBSource dbSource)
        {
            EntityMap map = EntityMap.Get<T>();
            map.Ensure(dbSource);
            return map;
        }

        /// <summary>
        /// A top of 0 or below adds no limit; a top of 10 makes the SELECT end in " LIMIT 10".
        /// Every public finder passes "*" as columns.
        /// </summary>
        private List<T> Find<T>(DBSource dbSource, string columns, IExpression where, IExpression order, int top) where T : class, new()
        {
            EntityMap map = Map<T>(dbSource);
            List<SQLiteParameter> parms = new List<SQLiteParameter>();
            // Select adds its values to parms while it builds the text, so parms.ToArray() must
            // come after this line.
            string sql = map.Select(columns, where, order, parms) + (top > 0 ? " LIMIT " + top : "");
            return map.ToList<T>(_Dal.ExecuteQuery(dbSource, sql, parms.ToArray()));
        }

        private int Count<T>(DBSource dbSource, IExpression where) where T : class, new()
        {
            List<SQLiteParameter> parms = new List<SQLiteParameter>();
            // The same SELECT with COUNT(*) as its column list and no order. SQLite returns the
            // count as a 64-bit value, and Convert.ToInt32 throws OverflowException above
            // int.MaxValue.
            string sql = Map<T>(dbSource).Select("COUNT(*)", where, null, parms);
            return Convert.ToInt32(_Dal.ExecuteSingle(dbSource, sql, parms.ToArray()));
        }

        /// <summary>
        /// Shared by every immediate write: build gets the map and an empty list to fill, and the
        /// affected-row count from ExecuteNonQuery is returned.
        /// </summary>
        private int Execute<T>(DBSource dbSource, Func<EntityMap, List<SQLiteParameter>, string> build) where T : class, new()
        {
            List<SQLiteParameter> parms = new List<SQLiteParameter>();
            string sql = build(Map<T>(dbSource), parms);
            return _Dal.ExecuteNonQuery(dbSource, sql, parms.ToArray());
        }

        public List<T> FindAll<T>(DBSource dbSource) where T : class, new() { return Find<T>(dbSource, "*", null, null, 0); }
        public int FindAllCount<T>() where T : class, new() { return Count<T>(DBSource.Default, null); }
        public int FindAllCount<T>(DBSource dbSource) where T : class, new() { return Count<T>(dbSource, null); }
        public List<T> FindBy<T>(DBSource dbSource, IExpression where, IExpression order) where T : class, new() { return Find<T>(dbSource, "*", where, order, 0); }
        public List<T> FindBys<T>(DBSource dbSource, WhereList where, OrderList order) where T : class, new() { return Find<T>(dbSource, "*", where, order, 0); }
        public List<T> FindBys<T>(DBSource dbSource, int top, WhereList where, OrderList order) where T : class, new() { return Find<T>(dbSource, "*", where, order, top); }
        public int FindCountBy<T>(DBSource dbSource, IExpression where) where T : class, new() { return Count<T>(dbSource, where); }
        public int FindCountBys<T>(WhereList where) where T : class, new() { return Count<T>(DBSource.Default, where); }
        public int FindCountBys<T>(DBSource dbSource, WhereList where) where T : class, new() { return Count<T>(dbSource, where); }

        public List<T> FindPagingBys<T>(WhereList where, OrderList order, int pageSize, int pageIndex, int recordCount) where T : class, new()
        {
            return FindPagingBys<T>(DBSource.Default, where, order, pageSize, pageIndex, recordCount);
        }

        /// <summary>
        /// One page of the rows; pageIndex counts from 0.
        /// </summary>
        public List<T> FindPagingBys<T>(DBSource dbSource, WhereList where, OrderList order, int pageSize, int pageIndex, int recordCount) where T : class, new()
        {
            EntityMap map = Map<T>(dbSource);
            List<SQLiteParameter> parms = new List<SQLiteParameter>();
            string sql = map.Select("*", where, order, parms);
            // Paging is left to ExecuteQueryPaging with pageSize, pageIndex and recordCount as
            // given, so no LIMIT is added here.
            return map.ToList<T>(_Dal.ExecuteQueryPaging(dbSource, sql, pageSize, pageIndex, recordCount, parms.ToArray()));
        }

        /// <summary>
        /// Inserts the object and returns its new id.
        /// </summary>
        public int Save<T>(DBSource dbSource, T obj) where T : class, new()
        {
            EntityMap map = Map<T>(dbSource);
            List<SQLiteParameter> parms = new List<SQLiteParameter>();
            // The id query goes in the same ExecuteSingle call, so it runs on the connection that
            // did the insert; SQLite keeps last_insert_rowid per connection. Convert.ToInt32
            // throws on a rowid above int.MaxValue.
            string sql = map.Insert(obj, parms) + ";SELECT last_insert_rowid()";
            return Convert.ToInt32(_Dal.ExecuteSingle(dbSource, sql, parms.ToArray()));
        }

        /// <summary>
        /// Writes every mapped field of the object to its row, found by the table's key.
        /// </summary>
        public int Update<T>(DBSource dbSource, T obj) where T : class, new() { return Execute<T>(dbSource, (m, p) => m.Update(obj, p)); }
        public int UpdateBy<T>(IExpression set, IExpression where) where T : class, new() { return UpdateBy<T>(DBSource.Default, set, where); }
        public int UpdateBy<T>(DBSource dbSource, IExpression set, IExpression where) where T : class, new() { return Execute<T>(dbSource, (m, p) => m.UpdateBy(set, where, p)); }
        public int RemoveBy<T>(DBSource dbSource, IExpression where) where T : class, new() { return Execute<T>(dbSource, (m, p) => m.Remove(where, p)); }
    }
}
