using System.Collections.Generic;
using System.Data.SQLite;
using Any.Model;

namespace Any.Core
{
    /// <summary>
    /// A piece of a where, order or set clause, written as SQL for one table; values go into
    /// the parameter list.
    /// </summary>
    public interface IExpression
    {
        string ToSql(DbTable table, List<SQLiteParameter> parms);
    }
}
