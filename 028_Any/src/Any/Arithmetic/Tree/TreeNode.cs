using System;

namespace Any.Arithmetic.Tree
{
    /// <summary>
    /// One node of a built tree: the value with its place among its siblings.
    /// </summary>
    [Serializable]
    public class TreeNode<T> where T : TreeBase
    {
        public long ID { get; set; }

        public long ParentID { get; set; }

        public long Sort { get; set; }

        /// <summary>
        /// Level in the tree, 0 for a root.
        /// </summary>
        public int Depth { get; set; }

        /// <summary>
        /// First among its siblings.
        /// </summary>
        public bool IsHead { get; set; }

        /// <summary>
        /// Last among its siblings.
        /// </summary>
        public bool IsFoot { get; set; }

        public T Value { get; set; }

        /// <summary>
        /// The children in order (empty for a leaf of a built tree).
        /// </summary>
        public TreeList<T> Childs { get; set; }
    }
}
