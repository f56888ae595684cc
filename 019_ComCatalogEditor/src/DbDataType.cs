namespace Com_CatalogEditor
{
    /// <summary>
    /// Column type names as the models' DbField attributes write them ('Type'); the editor
    /// compares them case aside to decide how a posted value is parsed.
    /// </summary>
    public static class DbDataType
    {
        public static string SqlInt
        {
            get { return "int"; }
        }

        public static string Int
        {
            get { return "integer"; }
        }

        /// <summary>A 64-bit number, written 'long' in the models.</summary>
        public static string BigInteger
        {
            get { return "long"; }
        }

        /// <summary>Text, written 'varchar' in the models.</summary>
        public static string Nvarchar
        {
            get { return "varchar"; }
        }

        public static string DateTime
        {
            get { return "datetime"; }
        }
    }
}
