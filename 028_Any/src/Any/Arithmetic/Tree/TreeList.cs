using System;
using System.Collections.Generic;
using System.Linq;

namespace Any.Arithmetic.Tree
{
    /// <summary>
    /// Sibling nodes of a tree, each holding its children.
    /// </summary>
    [Serializable]
    public class TreeList<T> : List<TreeNode<T>> where T : TreeBase
    {
        /// <summary>
        /// The node with the id, searched through all levels, or null.
        /// </summary>
        public TreeNode<T> GetNode(long id)
        {
            foreach (TreeNode<T> node in this)
            {
                TreeNode<T> found = id == node.ID ? node : (null == node.Childs ? null : node.Childs.GetNode(id));
                if (null != found)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the tree of the values. Roots are the values whose parent is not among them (or is
        /// themselves); siblings are ordered by Sort, equal sorts keeping their order in the list.
        /// </summary>
        public static TreeList<T> Build(IEnumerable<T> values)
        {
            List<T> all = new List<T>(values ?? new T[0]);
            HashSet<long> ids = new HashSet<long>(all.Select(v => v.ID));
            ILookup<long, T> children = all.ToLookup(v => v.ParentID);
            return Build(all.Where(v => v.ParentID == v.ID || !ids.Contains(v.ParentID)), children, 0);
        }

        private static TreeList<T> Build(IEnumerable<T> siblings, ILookup<long, T> children, int depth)
        {
            TreeList<T> list = new TreeList<T>();
            List<T> ordered = siblings.OrderBy(v => v.Sort).ToList();
            for (int i = 0; i < ordered.Count; i++)
            {
                T value = ordered[i];
                list.Add(new TreeNode<T>
                {
                    ID = value.ID,
                    ParentID = value.ParentID,
                    Sort = value.Sort,
                    Depth = depth,
                    IsHead = 0 == i,
                    IsFoot = ordered.Count - 1 == i,
                    Value = value,
                    Childs = Build(children[value.ID].Where(c => c.ID != value.ID), children, depth + 1)
                });
            }
            return list;
        }

        /// <summary>
        /// The values of all nodes, parents before their children.
        /// </summary>
        public List<T> ToValueList()
        {
            List<T> values = new List<T>();
            foreach (TreeNode<T> node in this)
            {
                values.Add(node.Value);
                if (null != node.Childs)
                {
                    values.AddRange(node.Childs.ToValueList());
                }
            }
            return values;
        }

        public static implicit operator TreeList<T>(List<T> values)
        {
            return Build(values);
        }

        public static explicit operator List<T>(TreeList<T> tree)
        {
            return null == tree ? null : tree.ToValueList();
        }
    }
}
