/*
 * Attribute that pairs a class namespace string with a DbFieldType value. Both are fixed by the
 * single constructor and exposed through get-only properties, so reflection returns exactly the
 * values written where the attribute is applied.
 */
using System;

namespace Any.Attribute
{
    /// <summary>
    /// 数据属性类型表特性
    /// </summary>
    public class DbFieldTableAttribute : System.Attribute
    {
        private DbFieldType _FieldType;
        private string _ClassNameSpace;

        /// <summary>
        /// 数据属性类型表特性
        /// </summary>
        /// <param name="classNameSpace"></param>
        /// <param name="fieldType"></param>
        public DbFieldTableAttribute(string classNameSpace, DbFieldType fieldType)
        {
            _ClassNameSpace = classNameSpace;
            _FieldType = fieldType;
        }

        /// <summary>
        /// 类型
        /// </summary>
        public DbFieldType FieldType
        {
            get { return _FieldType; }
        }

        /// <summary>
        /// 类命名空间
        /// </summary>
        public string ClassNameSpace
        {
            get { return _ClassNameSpace; }
        }


    }
}
