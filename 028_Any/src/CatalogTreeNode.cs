/*
 * Models one catalog tree node as a flat record that stores its own ID and its parent's ID. ID,
 * ParentID and Sort override members of TreeBase, so code written against TreeBase sees these
 * three values. Name, Bind, Url, Count and IsHidden are plain pass-through properties with no
 * checks.
 */
using System;

namespace Any
{
    /// <summary>
    /// 目录树节点
    ///</summary>
    [Serializable]
    public class CatalogTreeNode : TreeBase
    {

        private long _ID;
        private string _Name;
        private long _ParentID;
        /// <summary>
        /// Backing field for Sort, so the constructor's priority argument and the Sort property
        /// refer to the same value.
        /// </summary>
        private long _Priority;
        private string _Bind;
        private string _Url;
        private int _Count;
        /// <summary>
        /// Held as an int rather than a bool, so any value passed is kept as given.
        /// </summary>
        private int _IsHidden;

        /// <summary>
        /// 构造
        /// </summary>
        public CatalogTreeNode() { }

        /// <summary>
        /// 构造
        /// </summary>
        public CatalogTreeNode(long id, string name, long parentID, long priority, string bind, string url, int count, int isHidden)
        {
            // Every value goes through its property, and priority lands in Sort. For example, new
            // CatalogTreeNode(5, "Docs", 0, 2, ...) gives ID 5, ParentID 0 and Sort 2.
            ID = id;
            Name = name;
            ParentID = parentID;
            Sort = priority;
            Bind = bind;
            Url = url;
            Count = count;
            IsHidden = isHidden;

        }
        #region 对外属性

        /// <summary>
        /// ID
        /// </summary>
        public override long ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// 父ID
        /// </summary>
        public override long ParentID
        {
            get { return _ParentID; }
            set { _ParentID = value; }
        }

        /// <summary>
        /// 排序.
        /// </summary>
        public override long Sort
        {
            get { return _Priority; }
            set { _Priority = value; }
        }

        /// <summary>
        /// 绑定上
        /// </summary>
        public string Bind
        {
            get { return _Bind; }
            set { _Bind = value; }
        }

        /// <summary>
        /// 超链接
        /// </summary>
        public string Url
        {
            get { return _Url; }
            set { _Url = value; }
        }

        /// <summary>
        /// 计数器
        /// </summary>
        public int Count
        {
            get { return _Count; }
            set { _Count = value; }
        }

        /// <summary>
        /// 数据IS_HIDDEN
        /// </summary>
        public int IsHidden
        {
            get { return _IsHidden; }
            set { _IsHidden = value; }
        }

        #endregion

    }



}
