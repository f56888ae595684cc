using System.Collections.Generic;
using Any.Arithmetic.Tree;

namespace Any.Arithmetic
{
    /// <summary>
    /// Builds trees from flat node lists and keeps them, shared by all instances (of the same node
    /// type) for the life of the application, until removed.
    /// </summary>
    public class TreeManager<TSource, TNode> : ITree<TSource, TNode> where TSource : List<TNode> where TNode : TreeBase
    {
        private static readonly Dictionary<string, TreeList<TNode>> Trees = new Dictionary<string, TreeList<TNode>>();

        /// <summary>
        /// Builds the tree of the nodes and keeps it under the key, replacing one kept before.
        /// </summary>
        public void Add(string key, TSource nodes)
        {
            TreeList<TNode> tree = TreeList<TNode>.Build(nodes);
            lock (Trees)
            {
                Trees[key] = tree;
            }
        }

        /// <summary>
        /// The tree kept under the key, or null.
        /// </summary>
        public TreeList<TNode> Get(string key)
        {
            TreeList<TNode> tree;
            lock (Trees)
            {
                return Trees.TryGetValue(key, out tree) ? tree : null;
            }
        }

        /// <summary>
        /// The node with the id in the tree under the key, or null. Id 0, when no node has it,
        /// is the tree's root: a node without a value whose children are the top-level nodes.
        /// </summary>
        public TreeNode<TNode> GetNode(string key, long id)
        {
            TreeList<TNode> tree = Get(key);
            TreeNode<TNode> node = null == tree ? null : tree.GetNode(id);
            return null == node && null != tree && 0 == id ? new TreeNode<TNode> { Childs = tree } : node;
        }

        /// <summary>
        /// The children of the node with the id in the tree under the key (empty when not found).
        /// </summary>
        public TreeList<TNode> GetChilds(string key, long parentId)
        {
            TreeNode<TNode> node = GetNode(key, parentId);
            return null == node || null == node.Childs ? new TreeList<TNode>() : node.Childs;
        }

        public bool IsExist(string key)
        {
            lock (Trees)
            {
                return Trees.ContainsKey(key);
            }
        }

        public void Remove(string key)
        {
            lock (Trees)
            {
                Trees.Remove(key);
            }
        }
    }
}
