using System;

namespace Any.Attribute
{
    /// <summary>
    /// Describes whether a field maps to one object or a list, mirroring SubDataObjectFieldType.
    /// </summary>
    public enum DbFieldType
    {
        Object,//对象类型
        List,//列表类型
        Int,//整数类型
    }
}
