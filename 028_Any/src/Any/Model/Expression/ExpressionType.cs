namespace Any.Model.Expression
{
    /// <summary>
    /// What one node of a where, order or set clause says.
    /// </summary>
    public enum ExpressionType
    {
        /// <summary>No condition: every row.</summary>
        None,
        Equal,
        KeyEqual,
        KeyGt,
        KeyLt,
        Gt,
        Lt,
        Like,
        /// <summary>SQL text written by the caller.</summary>
        Define,
        OrderAsc,
        OrderDesc,
        SetEqual,
        SetDefine
    }
}
