/*
 * Builds a serializable tree of named nodes. Each node holds an ID, head and foot markers, a
 * count, a depth and a list of children that are TreeNode objects themselves. The shorter
 * constructors all chain into the seven-argument one, filling the missing values with 0 and the
 * children with null. Nothing here derives Count or Depth from Childs, so callers must set them.
 */
using System;
using System.Collections.Generic;

namespace Any
{
    /// <summary>
    /// 树形Tree模型结构，结构模型
    /// </summary>
    [Serializable]
    public class TreeNode
    {
        /// <summary>
        /// 默认构造
        /// </summary>
        public TreeNode()
        {
        }

        /// <summary>
        /// IsHead and IsFoot are ints rather than booleans, and the code here gives them no fixed
        /// range. The children list is stored by reference.
        /// </summary>
        public TreeNode(long id, 
            string name,
            int isHead,
            int isFoot,
            int count,
            int depth, 
            List<TreeNode> childs)
        {
            ID = id;
            Name = name;
            IsHead = isHead;
            IsFoot = isFoot;
            Count = count;
            Depth = depth;
            Childs = childs;
        }

        /// <summary>
        /// A node without children: not last, count and depth 0.
        /// </summary>
        public TreeNode(long id, string name, int isHead)
            : this(id, name, isHead, 0, 0, 0, null)
        {
        }

        /// <summary>
        /// Like the three-argument form but also sets the foot marker. It still gives no children,
        /// so Childs is null.
        /// </summary>
        public TreeNode(long id, string name, int isHead, int isFoot)
            : this(id, name, isHead, isFoot, 0, 0, null)
        {
        }

        public TreeNode(long id, string name, int isHead, int isFoot, int count, int depth)
            : this(id, name, isHead, isFoot, count, depth, null)
        {
        }

        long _ID;
        /// <summary>
        /// 自动编号属性
        /// </summary>
        public long ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// 是否头部
        /// </summary>
        int _IsHead;
        public int IsHead
        {
            get { return _IsHead; }
            set { _IsHead = value; }
        }

        /// <summary>
        /// 是否结尾
        /// </summary>
        int _IsFoot;
        public int IsFoot
        {
            get { return _IsFoot; }
            set { _IsFoot = value; }
        }
        
        /// <summary>
        /// 栏目名称
        /// </summary>
        string _Name;
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// 包含下级栏目总数
        /// </summary>
        int _Count;
        public int Count
        {
            get { return _Count; }
            set { _Count = value; }
        }

        /// <summary>
        /// 结构深度
        /// </summary>
        int _Depth;
        public int Depth
        {
            get { return _Depth; }
            set { _Depth = value; }
        }
        /// <summary>
        /// 子树形结构
        /// </summary>
        List<TreeNode> _Childs;
        /// <summary>
        /// Null for any node made by the parameterless or shorter constructors, so a walk over the
        /// tree has to treat null as no children.
        /// </summary>
        public List<TreeNode> Childs
        {
            get { return _Childs; }
            set { _Childs = value; }
        }
    }
}
