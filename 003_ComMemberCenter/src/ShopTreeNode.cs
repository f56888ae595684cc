/*
 * Holds one shop tree node's data: identifier, title, parent identifier, sort value and count.
 * Each value is kept in a private field behind a plain get/set property with no checks. ID,
 * ParentID and Sort override members of the base Any.TreeBase, while Name and Count exist only
 * here. The parameterized constructor fills all five in one step.
 */
using System;

namespace Com_MemberCenter
{
    /// <summary>
    /// 节点数据
    /// </summary>
    [Serializable]
    public class ShopTreeNode : Any.TreeBase 
    {
        #region 初始化
        /// <summary>
        /// 构造函数
        /// </summary>
        public ShopTreeNode()
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="name">标题</param>
        /// <param name="parentID">父ID</param>
        /// <param name="priority">优先权</param>
        public ShopTreeNode(long id, string name, long parentID, long priority, int count)
        {
            ID = id;
            Name = name;
            ParentID = parentID;
            // The priority argument is stored as Sort, and there is no separate Priority property.
            Sort = priority;
            Count = count;
        }
        #endregion

        #region 公开属性
        private long _ID;
        /// <summary>
        /// ID
        /// </summary>
        public override long ID
        {
            set { _ID = value; }
            get { return _ID; }
        }

        private string _Name;
        /// <summary>
        /// 标题
        /// </summary>
        public string Name
        {
            set { _Name = value; }
            get { return _Name; }

        }

        private long _ParentID;
        /// <summary>
        /// 父类
        /// </summary>
        public override long ParentID
        {
            set { _ParentID = value; }
            get { return _ParentID; }
        }

        /// <summary>
        /// Backs Sort, not a property named Priority.
        /// </summary>
        private long _Priority;
        /// <summary>
        /// 优先权
        /// </summary>
        public override long Sort
        {
            set { _Priority = value; }
            get { return _Priority; }
        }

        /// <summary>
        /// Count is the one int among the stored values, while the numeric others are long.
        /// </summary>
        private int _Count;
        /// <summary>
        /// 数量
        /// </summary>
        public int Count
        {
            set { _Count = value; }
            get { return _Count; }
        }
        #endregion
    }
}
