/*
 * Contract for keeping built trees under string keys: Add builds one from a flat node list and
 * stores it; Get, GetNode, GetChilds and IsExist read what Add stored.
 */
using System.Collections.Generic;
using Any.Arithmetic.Tree;

namespace Any.Arithmetic
{
    /// <summary>
    /// A store of built trees under string keys.
    /// </summary>
    public interface ITree<TSource, TNode> where TSource : List<TNode> where TNode : TreeBase
    {
        void Add(string key, TSource nodes);

        TreeList<TNode> Get(string key);

        TreeNode<TNode> GetNode(string key, long id);

        TreeList<TNode> GetChilds(string key, long parentId);

        bool IsExist(string key);

        void Remove(string key);
    }
}
