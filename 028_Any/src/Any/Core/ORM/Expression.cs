/*
 * Builds the where, order and set clauses the ORM writes into SQL. The static factories make
 * nodes; WhereList chains conditions, while OrderList and SetList each wrap one node. Every node
 * writes itself through ToSql, mapping a field name to the table's column with Column and each
 * value to a numbered parameter with AddParameter. All clauses of one statement must share one
 * parameter list, or two clauses would both start at @p0.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using Any.Model;
using Any.Model.Expression;

namespace Any.Core.ORM
{
    /// <summary>
    /// Builds the nodes of where, order and set clauses.
    /// </summary>
    public static class Expression
    {
        public static WhereNode WhereEqual(string field, object value) { return new WhereNode(ExpressionType.Equal, field, value); }
        public static WhereNode WhereGt(string field, object value) { return new WhereNode(ExpressionType.Gt, field, value); }
        public static WhereNode WhereLt(string field, object value) { return new WhereNode(ExpressionType.Lt, field, value); }
        /// <summary>Rows whose field contains the text.</summary>
        public static WhereNode WhereLike(string field, string value) { return new WhereNode(ExpressionType.Like, field, value); }
        /// <summary>
        /// The key forms take no field: ToSql compares the table's key column, or id when no table
        /// is given.
        /// </summary>
        public static WhereNode WhereKeyEqual(object value) { return new WhereNode(ExpressionType.KeyEqual, null, value); }
        public static WhereNode WhereKeyGt(object value) { return new WhereNode(ExpressionType.KeyGt, null, value); }
        public static WhereNode WhereKeyLt(object value) { return new WhereNode(ExpressionType.KeyLt, null, value); }
        /// <summary>A condition in the caller's own SQL.</summary>
        public static WhereNode WhereDefine(object sql) { return new WhereNode(ExpressionType.Define, Convert.ToString(sql), null); }
        public static OrderNode OrderAsc(string field) { return new OrderNode(field, true); }
        public static OrderNode OrderDesc(string field) { return new OrderNode(field, false); }
        public static SetNode SetEqual(string field, object value) { return new SetNode(field, value); }
        public static SetNode SetDefine(string sql) { return new SetNode(sql); }

        /// <summary>
        /// The column a caller's field name stands for: the mapped column whose name or property
        /// matches it, ignoring case; a name written with a one-letter qualifier ("O_Title",
        /// "B_CatalogId") names the column of the rest; otherwise the name as given.
        /// </summary>
        internal static string Column(DbTable table, string field)
        {
            // Without a table no lookup is made and the field is used as given.
            if (table != null)
            {
                foreach (DbField f in table.FieldAttributes.Values)
                {
                    // Exact names are tried first, so a column really named O_Title is found
                    // before the qualifier rule would strip it.
                    if (string.Equals(f.Name, field, StringComparison.OrdinalIgnoreCase))
                    {
                        return f.Name;
                    }
                }
                // The qualifier rule needs a letter, an underscore and at least one more
                // character: B_CatalogId is looked up as CatalogId, while X_ and _AB are not
                // stripped.
                if (null != field && 2 < field.Length && '_' == field[1] && char.IsLetter(field[0]))
                {
                    foreach (DbField f in table.FieldAttributes.Values)
                    {
                        if (string.Equals(f.Name, field.Substring(2), StringComparison.OrdinalIgnoreCase))
                        {
                            return f.Name;
                        }
                    }
                }
            }
            // An unmatched name goes into the SQL unchanged, qualifier included.
            return field;
        }

        internal static string AddParameter(List<SQLiteParameter> parms, object value)
        {
            // With two values already in the list the next name is @p2, and its value lands at
            // index 2, matching the name.
            string name = "@p" + parms.Count;
            // Enums go in as their Int64 value, the form EntityMap.ToType reads back, and null
            // goes in as DBNull.
            parms.Add(new SQLiteParameter(name, value is Enum ? Convert.ToInt64(value) : value ?? DBNull.Value));
            return name;
        }
    }

    /// <summary>
    /// One condition. An empty node (new WhereNode()) matches every row.
    /// </summary>
    public class WhereNode : IExpression
    {
        public ExpressionType Type { get; private set; }
        public string Field { get; private set; }
        public object Value { get; private set; }

        public WhereNode()
        {
            Type = ExpressionType.None;
        }

        public WhereNode(ExpressionType type, string field, object value)
        {
            Type = type;
            Field = field;
            Value = value;
        }

        public string ToSql(DbTable table, List<SQLiteParameter> parms)
        {
            string key = table == null ? "id" : table.Key;
            switch (Type)
            {
                // 1=1 is always true, so an empty node in a list leaves the other conditions to
                // decide.
                case ExpressionType.None: return "1=1";
                case ExpressionType.Define: return Field;
                case ExpressionType.KeyEqual: return key + "=" + Expression.AddParameter(parms, Value);
                case ExpressionType.KeyGt: return key + ">" + Expression.AddParameter(parms, Value);
                case ExpressionType.KeyLt: return key + "<" + Expression.AddParameter(parms, Value);
                case ExpressionType.Gt: return Expression.Column(table, Field) + ">" + Expression.AddParameter(parms, Value);
                case ExpressionType.Lt: return Expression.Column(table, Field) + "<" + Expression.AddParameter(parms, Value);
                // The value is wrapped in percent signs, so "abc" becomes %abc% and matches any
                // text containing abc; % or _ inside the value still act as wildcards, and a null
                // value gives %%, which matches every non-null text.
                case ExpressionType.Like: return Expression.Column(table, Field) + " LIKE " + Expression.AddParameter(parms, "%" + Value + "%");
                default: return Expression.Column(table, Field) + "=" + Expression.AddParameter(parms, Value);
            }
        }
    }

    /// <summary>
    /// Conditions joined by AND and OR, in the order given; a child list is kept in brackets.
    /// </summary>
    public class WhereList : IExpression
    {
        /// <summary>
        /// Each entry pairs its connector with its condition; the first has a null connector, which
        /// appends nothing.
        /// </summary>
        private readonly List<KeyValuePair<string, IExpression>> _Nodes = new List<KeyValuePair<string, IExpression>>();

        public static WhereList Begin(WhereNode node)
        {
            WhereList list = new WhereList();
            list._Nodes.Add(new KeyValuePair<string, IExpression>(null, node));
            return list;
        }

        /// <summary>
        /// Connectors are written in order without grouping, so Begin(A).And(B).Or(C) gives (A) AND
        /// (B) OR (C), which SQL reads as (A AND B) OR C; AndChild groups.
        /// </summary>
        public WhereList And(WhereNode node) { _Nodes.Add(new KeyValuePair<string, IExpression>(" AND ", node)); return this; }
        public WhereList Or(WhereNode node) { _Nodes.Add(new KeyValuePair<string, IExpression>(" OR ", node)); return this; }
        /// <summary>
        /// A child list is bracketed whole, so AndChild(Begin(X).Or(Y)) appends AND ((X) OR (Y)).
        /// </summary>
        public WhereList AndChild(WhereList child) { _Nodes.Add(new KeyValuePair<string, IExpression>(" AND ", child)); return this; }

        public string ToSql(DbTable table, List<SQLiteParameter> parms)
        {
            System.Text.StringBuilder sql = new System.Text.StringBuilder();
            foreach (KeyValuePair<string, IExpression> pair in _Nodes)
            {
                sql.Append(pair.Key).Append('(').Append(pair.Value.ToSql(table, parms)).Append(')');
            }
            return sql.ToString();
        }
    }

    /// <summary>
    /// One sort key.
    /// </summary>
    public class OrderNode : IExpression
    {
        public string Field { get; private set; }
        public bool IsAsc { get; private set; }

        public OrderNode(string field, bool isAsc)
        {
            Field = field;
            IsAsc = isAsc;
        }

        public string ToSql(DbTable table, List<SQLiteParameter> parms)
        {
            // No field orders by the table's key.
            string column = string.IsNullOrEmpty(Field) ? (table == null ? "id" : table.Key) : Expression.Column(table, Field);
            return column + (IsAsc ? " ASC" : " DESC");
        }
    }

    /// <summary>
    /// A clause begun with its node; callers begin it and add nothing more.
    /// </summary>
    public abstract class NodeList : IExpression
    {
        /// <summary>
        /// Holds exactly one node: the subclasses' private constructors leave only Begin, which
        /// takes one.
        /// </summary>
        private readonly IExpression _Node;

        protected NodeList(IExpression node)
        {
            _Node = node;
        }

        public string ToSql(DbTable table, List<SQLiteParameter> parms)
        {
            return _Node.ToSql(table, parms);
        }
    }

    /// <summary>
    /// The sort key of a find.
    /// </summary>
    public class OrderList : NodeList
    {
        private OrderList(OrderNode node) : base(node) { }

        public static OrderList Begin(OrderNode node) { return new OrderList(node); }
    }

    /// <summary>
    /// One assignment: a field and its value, or SQL written by the caller ("FeedbackType='0'").
    /// </summary>
    public class SetNode : IExpression
    {
        public string Field { get; private set; }
        public object Value { get; private set; }
        public bool IsDefine { get; private set; }

        /// <summary>
        /// A defined set keeps its SQL in Field and has no value.
        /// </summary>
        public SetNode(string sql)
        {
            Field = sql;
            IsDefine = true;
        }

        public SetNode(string field, object value)
        {
            Field = field;
            Value = value;
        }

        public string ToSql(DbTable table, List<SQLiteParameter> parms)
        {
            // Example: SetEqual("B_Sort", 3) on a table with a Sort column writes Sort=@p0 when
            // the list starts empty.
            return IsDefine ? Field : Expression.Column(table, Field) + "=" + Expression.AddParameter(parms, Value);
        }
    }

    /// <summary>
    /// The assignment of an update.
    /// </summary>
    public class SetList : NodeList
    {
        private SetList(SetNode node) : base(node) { }

        public static SetList Begin(SetNode node) { return new SetList(node); }
    }
}
