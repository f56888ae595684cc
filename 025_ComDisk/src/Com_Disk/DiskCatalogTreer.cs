/*
 * Builds a flat list of nodes that mirrors the folder hierarchy under Disk.DownloadPath, and
 * caches it per language key in a tree manager. GetTree(lan) scans the disk only when no entry
 * exists for that key. Clear(lan) drops the entry so the next call rescans. The private recursive
 * GetTree walks folders depth-first, appending each folder before its subfolders.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Any.Arithmetic.Tree;
using Any.Helper;
using Any;

namespace Com_Disk
{
    /// <summary>
    /// 磁盘管理树
    /// </summary>
    public class DiskCatalogTreer
    {
        private Any.Arithmetic.ITree<List<CatalogTreeNode>,CatalogTreeNode> _tree = new Any.Arithmetic.TreeManager<List<CatalogTreeNode>,CatalogTreeNode>();
        /// <summary>
        /// 构造函数
        /// </summary>
        public DiskCatalogTreer()
        {
        }
        /// <summary>
        /// 得到目录树
        /// </summary>
        /// <param name="lan"></param>
        /// <returns></returns>
        public TreeList<CatalogTreeNode> GetTree(string lan)
        {
            string key = GetKey(lan);
            if (_tree.IsExist(key))
            {
                return _tree.Get(GetKey(lan));
            }
            // Parent id 0 marks top-level folders.
            List<CatalogTreeNode> folders = GetTree(new List<CatalogTreeNode>(), 0, Disk.DownloadPath);
            _tree.Add(key, folders);
            return _tree.Get(key);
        }
        /// <summary>
        /// 清除数据
        /// </summary>
        /// <param name="lan"></param>
        public void Clear(string lan)
        {
            string key = GetKey(lan);
            if (_tree.IsExist(key))
            {
                _tree.Remove(key);
            }
        }
        private string GetKey(string lan)
        {
            // A null or empty language falls back to the default, and upper-casing makes keys
            // differ only by content, not case.
            return String.Format(DiskConst.CatalogTreerKey, DiskConst.CatalogTreerKeyPrex, (String.IsNullOrEmpty(lan) ? DiskConst.DefaultLanguage : lan)).ToUpper();
        }
        private List<CatalogTreeNode> GetTree(List<CatalogTreeNode> list, long pid, string root)
        {
            DirectoryInfo di = new DirectoryInfo(IOHelper.GetAbsolutePath(root));
            int count = di.GetDirectories().Length;
            string nRoot = String.Empty;
            long id = -1;
            for (int i = 0; i < count; i++)
            {
                DirectoryInfo cdi = new DirectoryInfo(IOHelper.GetAbsolutePath(root) + "/" + di.GetDirectories().GetValue(i));
                nRoot = String.Format(Disk.DiskAddress, root, cdi.Name);
                // The id is the node's 1-based position in the list, so the third folder found
                // gets id 3. The next argument evaluates to the same value.
                id = list.Count + 1;
                //将node添加到list列表中
                list.Add(new CatalogTreeNode(id, cdi.Name, pid, list.Count + 1,null,null,0, 0));
                //递归子目录
                GetTree(list, id, nRoot);
            }
            return list;
        }
    }
}
