using System;

namespace Any.Attribute
{
    /// <summary>
    /// 数据表历史帮助特性
    /// </summary>
    [Serializable]
    public class DbTableAttribute : System.Attribute
    {

        /// <summary>
        /// The text is stored as given and exposed read-only.
        /// </summary>
        private string _History;

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="history"></param>
        public DbTableAttribute(string history)
        {
            _History = history;
        }

        /// <summary>
        /// 表历史解释
        /// </summary>
        public string History
        {
            get { return _History; }
        }
    }
}
