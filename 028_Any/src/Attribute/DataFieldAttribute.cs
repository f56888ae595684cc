using System;

namespace Any.Attribute
{
    /// <summary>
    /// 数据字段属性编辑
    /// </summary>
    [Serializable]
    public class DataFieldAttribute : System.Attribute
    {
        /// <summary>
        /// The field spelling Lenght is part of the public property name, so renaming it breaks
        /// callers that read it.
        /// </summary>
        private string _FieldName;
        private string _FieldType;
        private int _Lenght;
        private bool _IsIdentity;
        private bool _isUnique;

        /// <summary>
        /// ctor1
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="fieldType"></param>
        /// <param name="isIdentity"></param>
        /// <param name="isUnique"></param>
        /// <param name="lenght"></param>
        public DataFieldAttribute(string fieldName,string fieldType,bool isIdentity,bool isUnique,int lenght)
        {
            // Every value is fixed at construction; only FieldType has a setter and can change
            // afterwards.
            _FieldName = fieldName;
            _FieldType = fieldType;
            _Lenght = lenght;
            _IsIdentity = isIdentity;
            _isUnique = isUnique;
        }

        /// <summary>
        /// 字段
        /// </summary>
        public string FieldName => _FieldName;

        /// <summary>
        /// 字段类型
        /// </summary>
        public string FieldType
        {
            // FieldType is the one writable member, so a reader can override the declared type
            // after the attribute is created.
            get => _FieldType;
            set => _FieldType = value;
        }

        /// <summary>
        /// 长度
        /// </summary>
        public int Lenght => _Lenght;

        /// <summary>
        /// 是否索引
        /// </summary>
        public bool IsIdentity => _IsIdentity;

        /// <summary>
        /// 是否唯一
        /// </summary>
        public bool isUnique => _isUnique;
    }

}
