/*
 * Attribute that pairs a class namespace string with a SubDataObjectFieldType value, set once in
 * the constructor and read back through get-only properties. It has the same shape as
 * DbFieldTableAttribute but is a separate type, so a lookup for one never finds the other.
 */
using System;

namespace Any.Attribute
{
    /// <summary>
    /// 子数据属性类型表特性
    /// </summary>
    public class SubDataObjectAttribute : System.Attribute
    {
        private SubDataObjectFieldType _FieldType;
        private string _ClassNameSpace;

        /// <summary>
        /// 子数据属性类型表特性
        /// </summary>
        /// <param name="classNameSpace"></param>
        /// <param name="fieldType"></param>
        public SubDataObjectAttribute(string classNameSpace, SubDataObjectFieldType fieldType)
        {
            _ClassNameSpace = classNameSpace;
            _FieldType = fieldType;
        }

        /// <summary>
        /// 类型
        /// </summary>
        public SubDataObjectFieldType FieldType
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
