/*
 * Maps a model type to its table and writes the SQL for it. A map is built once per type from the
 * DbTable attributes and kept in a static dictionary. Ensure creates the table the first time it
 * is used on each database. The Select, Insert, Update, UpdateBy and Remove builders return SQL
 * and add each value to the caller's parameter list, and ToList turns rows back into objects
 * through the same column list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Any.Data.Entity;
using Any.DB;
using Any.Model;

namespace Any.Core.ORM
{
    /// <summary>
    /// A model's table as its newest DbTable version describes it, and the SQL the ORM writes
    /// for it. The table is created from the attributes the first time a database is used for
    /// the model.
    /// </summary>
    internal sealed class EntityMap
    {
        /// <summary>
        /// One map per model type, shared by every caller and read or filled only under its own
        /// lock.
        /// </summary>
        private static readonly Dictionary<Type, EntityMap> _Maps = new Dictionary<Type, EntityMap>();
        /// <summary>
        /// Table and database pairs already created in this process, so each pair runs CREATE TABLE
        /// once.
        /// </summary>
        private static readonly HashSet<string> _Created = new HashSet<string>();

        public DbTable Table { get; private set; }
        private readonly List<KeyValuePair<DbField, PropertyInfo>> _Columns = new List<KeyValuePair<DbField, PropertyInfo>>();

        private EntityMap(Type type)
        {
            DbTableList tables = DbTableReader.Read(type);
            if (tables.Count == 0)
            {
                throw new InvalidOperationException(type.FullName + " has no DbTable attribute");
            }
            // The highest version wins by Version comparison, so "1.10" outranks "1.9"; a version
            // string that Version cannot parse throws here.
            Table = tables.OrderBy(t => new Version(t.Version)).Last();
            Version version = new Version(Table.Version);
            // Only properties that have a field for that version become columns, kept in property
            // order, which sets the column order of INSERT and UPDATE.
            foreach (PropertyInfo property in Table.Propertys)
            {
                DbField field = DbTableReader.GetField(property, version);
                if (field != null)
                {
                    _Columns.Add(new KeyValuePair<DbField, PropertyInfo>(field, property));
                }
            }
        }

        /// <summary>
        /// A failed build throws before the map is stored, so the next Get for that type builds
        /// again and throws again.
        /// </summary>
        public static EntityMap Get<T>()
        {
            lock (_Maps)
            {
                EntityMap map;
                if (!_Maps.TryGetValue(typeof(T), out map))
                {
                    map = new EntityMap(typeof(T));
                    _Maps[typeof(T)] = map;
                }
                return map;
            }
        }

        /// <summary>
        /// Creates the table on the source's database once, when it is missing.
        /// </summary>
        public void Ensure(DBSource dbSource)
        {
            IDAL dal = new DALManager();
            // The key pairs the table name with its database: the system connection string for
            // SysDB, the text help for HelpDB and the user connection string for every other
            // source.
            string key = Table.Name + "|" + (dbSource == DBSource.SysDB ? dal.SysDBConnectionString : dbSource == DBSource.HelpDB ? "help" : dal.UserDBConnectionString);
            // The lock is held while the SQL runs, so a second caller waits and then finds the
            // key; if the SQL throws, the key is not added and the next call tries again.
            lock (_Created)
            {
                if (_Created.Contains(key))
                {
                    return;
                }
                dal.ExecuteNonQuery(dbSource, CreateSql(Table.Name, Table.FieldAttributes.Values));
                _Created.Add(key);
            }
        }

        public static string CreateSql(string tableName, IEnumerable<DbField> fields)
        {
            // IF NOT EXISTS leaves an existing table as it is, so columns added to the attributes
            // later are not added by this statement.
            StringBuilder sql = new StringBuilder("CREATE TABLE IF NOT EXISTS " + tableName + " (");
            sql.Append(string.Join(",", fields.Select(f => f.Name + " " + ColumnType(f))));
            return sql.Append(")").ToString();
        }

        /// <summary>
        /// For example a field of Type NVarChar and Lenght 50 becomes nvarchar(50), long becomes
        /// integer, and any identity field becomes the SQLite auto-increment key whatever its Type.
        /// </summary>
        private static string ColumnType(DbField field)
        {
            if (field.IsIdentity)
            {
                return "INTEGER PRIMARY KEY AUTOINCREMENT";
            }
            string type = field.Type.ToLower();
            if (type == "varchar" || type == "nvarchar" || type == "char")
            {
                return string.Format("{0}({1})", type, field.Lenght);
            }
            return type == "long" ? "integer" : type;
        }

        public string Select(string columns, IExpression where, IExpression order, List<SQLiteParameter> parms)
        {
            // Where is written before order, so the where values take the first parameter names,
            // e.g. Title=@p0.
            string sql = "SELECT " + columns + " FROM " + Table.Name;
            if (where != null)
            {
                sql += " WHERE " + where.ToSql(Table, parms);
            }
            if (order != null)
            {
                sql += " ORDER BY " + order.ToSql(Table, parms);
            }
            return sql;
        }

        public string Insert(object obj, List<SQLiteParameter> parms)
        {
            List<string> names = new List<string>();
            List<string> values = new List<string>();
            foreach (KeyValuePair<DbField, PropertyInfo> column in _Columns)
            {
                // Identity columns are left out so the database gives the new row its key.
                if (!column.Key.IsIdentity)
                {
                    names.Add(column.Key.Name);
                    values.Add(Expression.AddParameter(parms, column.Value.GetValue(obj, null)));
                }
            }
            return string.Format("INSERT INTO {0} ({1}) VALUES ({2})", Table.Name, string.Join(",", names), string.Join(",", values));
        }

        public string Update(object obj, List<SQLiteParameter> parms)
        {
            List<string> sets = new List<string>();
            object key = null;
            foreach (KeyValuePair<DbField, PropertyInfo> column in _Columns)
            {
                // The key column, matched ignoring case, goes only into WHERE. With columns ID,
                // Title and Sort and key ID, the result is UPDATE T SET Title=@p0,Sort=@p1 WHERE
                // ID=@p2.
                if (string.Equals(column.Key.Name, Table.Key, StringComparison.OrdinalIgnoreCase))
                {
                    key = column.Value.GetValue(obj, null);
                }
                else
                {
                    sets.Add(column.Key.Name + "=" + Expression.AddParameter(parms, column.Value.GetValue(obj, null)));
                }
            }
            // If no mapped column is the key, key stays null and becomes a DBNull parameter; a
            // comparison with NULL matches no row, so nothing is updated.
            return string.Format("UPDATE {0} SET {1} WHERE {2}={3}", Table.Name, string.Join(",", sets), Table.Key, Expression.AddParameter(parms, key));
        }

        public string UpdateBy(IExpression set, IExpression where, List<SQLiteParameter> parms)
        {
            // The set clause is written before the where, so set values take the lower parameter
            // numbers.
            return string.Format("UPDATE {0} SET {1} WHERE {2}", Table.Name, set.ToSql(Table, parms), where.ToSql(Table, parms));
        }

        public string Remove(IExpression where, List<SQLiteParameter> parms)
        {
            return string.Format("DELETE FROM {0} WHERE {1}", Table.Name, where.ToSql(Table, parms));
        }

        /// <summary>
        /// One object for each row; columns that no mapped property names are left out.
        /// </summary>
        public List<T> ToList<T>(DataSet ds) where T : new()
        {
            List<T> list = new List<T>();
            // Only the first result table is read.
            DataTable dt = ds.Tables[0];
            foreach (DataRow row in dt.Rows)
            {
                T obj = new T();
                foreach (KeyValuePair<DbField, PropertyInfo> column in _Columns)
                {
                    // A missing column, a NULL value or a read-only property leaves the property
                    // as new T() set it.
                    if (dt.Columns.Contains(column.Key.Name) && row[column.Key.Name] != DBNull.Value && column.Value.CanWrite)
                    {
                        column.Value.SetValue(obj, ToType(row[column.Key.Name], column.Value.PropertyType), null);
                    }
                }
                list.Add(obj);
            }
            return list;
        }

        private static object ToType(object value, Type type)
        {
            // Nullable properties convert to their underlying type; a value that cannot convert
            // throws.
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsEnum)
            {
                // Enums are built from the stored integer, so 2 gives the value 2 whether or not a
                // member has it.
                return Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            // Text counts as true only for "1" or "true" in any case; "0", "yes" or empty text
            // give false.
            if (type == typeof(bool) && value is string)
            {
                string s = (string)value;
                return s == "1" || string.Equals(s, "true", StringComparison.OrdinalIgnoreCase);
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
