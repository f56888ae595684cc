using System;

namespace Any.Attribute 
{
    /// <summary>
    /// 数据字段历史帮助特性
    /// </summary>
    [Serializable]
    public class DbFieldAttribute : System.Attribute
    {

        /// <summary>
        /// The text is stored as given and can only be set through the constructor.
        /// </summary>
        private string _History;

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="history"></param>
        public DbFieldAttribute(string history)
        {
            _History = history;
        }

        /// <summary>
        /// 字段历史解释
        /// </summary>
        public string History
        {  get { return _History; }
        }

    }
}
