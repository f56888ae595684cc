using System;

namespace Any
{
    /// <summary>
    /// 树形Tree模型结构基类
    /// </summary>
    [Serializable]
    public abstract class TreeBase
    {
        /// <summary>
        /// 自动编号属性
        /// </summary>
        public abstract long ID { get; set; }
        /// <summary>
        /// 上一级编号属性
        /// </summary>
        public abstract long ParentID { get; set; }
        /// <summary>
        /// 排序属性
        /// </summary>
        public abstract long Sort { get; set; }
    }
}
