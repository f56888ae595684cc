using System;

namespace Any
{
    /// <summary>
    /// Common is the first member and so the default for an unset Sort.
    /// </summary>
    [Serializable]
    public enum SettingSort
    {
        /// <summary>
        /// 常用条件
        /// </summary>
        Common,
        /// <summary>
        /// 高级条件
        /// </summary>
        Advance,
        /// <summary>
        /// 基本设置
        /// </summary>
        Normal,
        /// <summary>
        /// 扩展设置
        /// </summary>
        Extension
    }
}
