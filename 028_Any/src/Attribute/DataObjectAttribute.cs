using System;

namespace Any.Attribute
{
    /// <summary>
    /// 设置数据库表名
    /// </summary>
    [Serializable]
    public class DataObjectAttribute : System.Attribute
    {
        /// <summary>
        /// Key and ForeignKey default to empty strings, never null, when the shorter constructors
        /// are used.
        /// </summary>
        private string _TableName;
        private string _Key;
        private string _ForeignKey;
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="tablename"></param>
        public DataObjectAttribute(string tablename) : this(tablename, string.Empty) { }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="tablename"></param>
        /// <param name="key"></param>
        public DataObjectAttribute(string tablename, string key) : this(tablename, key, string.Empty) { }


        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="key"></param>
        /// <param name="foreignKey"></param>
        public DataObjectAttribute(string tableName, string key, string foreignKey)
        {
            // All constructors chain here, so this is the only place that stores the three values.
            _TableName = tableName;
            _Key = key;
            _ForeignKey = foreignKey;
        }

        /// <summary>
        /// table path
        /// </summary>
        public string TableName
        {
            // The values are read-only after construction.
            get
            {
                return _TableName;
            }
        }
        /// <summary>
        /// Key
        /// </summary>
        public string Key {

            get
            {
                return _Key;
            }

        }
        /// <summary>
        /// 外键
        /// </summary>
        public string ForeignKey
        {
            get
            {
                return _ForeignKey;
            }
        }


    }
}
