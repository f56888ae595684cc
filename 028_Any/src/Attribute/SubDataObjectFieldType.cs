using System;
using System.Collections.Generic;

namespace Any.Attribute
{
    /// <summary>
    /// 子记录类型
    /// </summary>
    public enum SubDataObjectFieldType
    {
        /// <summary>
        /// 单对象型
        /// </summary>
        Object,
        /// <summary>
        /// 列表型
        /// </summary>
        List
    }
}
