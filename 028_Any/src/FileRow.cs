using System;
using System.Collections.Generic;

namespace Any
{
    /// <summary>
    /// 文件/文件夹 属性结构
    ///</summary>
    [Serializable]
    public class FileRow
    {
        /// <summary>
        /// Cursor
        /// </summary>
        public string _Cursor;
        /// <summary>
        /// ID
        /// </summary>
        public string _ID;
        /// <summary>
        /// TempIcon
        /// </summary>
        public string _TempIcon;
        /// <summary>
        /// BackupIcon
        /// </summary>
        public string _BackupIcon;
        /// <summary>
        /// IsSort
        /// </summary>
        public string _IsSort;
        /// <summary>
        /// SubTitle
        /// </summary>
        public string _SubTitle;
        /// <summary>
        /// Title
        /// </summary>
        public string _Title;
        /// <summary>
        /// "Values"数据行标题集合
        ///</summary>
        public List<string> _Values;
        #region 构造函数
        /// <summary>
        /// 构造
        /// </summary>
        public FileRow()
        {

        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="cursor">cursor</param>
        /// <param name="isSort">IsSort</param>
        /// <param name="id">主键ID的 Key</param>
        /// <param name="title">Title</param>
        /// <param name="values">集合数据</param>
        public FileRow(string cursor, string tempIcon, string backupIcon, string isSort, string id, string title, List<string> values)
        {
            // This overload leaves SubTitle null; use the longer overload when a subtitle is
            // needed.
            Cursor = cursor;
            TempIcon = tempIcon;
            BackupIcon = backupIcon;
            // IsSort is held as a string, not a bool, so the client decides what counts as true.
            IsSort = isSort;
            ID = id;
            Title = title;
            // The list is kept by reference, not copied, so later changes to it show in this row.
            Values = values;
        }
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="cursor">cursor</param>
        /// <param name="isSort">IsSort</param>
        /// <param name="id">主键ID的 Key</param>
        /// <param name="subtitle">SubTitle</param>
        /// <param name="title">Title</param>
        /// <param name="values">集合数据</param>
        public FileRow(string cursor, string tempIcon, string backupIcon, string isSort, string id, string subtitle, string title, List<string> values)
        {
            // Same as the shorter overload, but it also fills SubTitle, which comes before title
            // in the argument order.
            Cursor = cursor;
            TempIcon = tempIcon;
            BackupIcon = backupIcon;
            IsSort = isSort;
            ID = id;
            SubTitle = subtitle;
            Title = title;
            Values = values;
        }
        #endregion

        #region 对外输出
        /// <summary>
        /// Cursor
        /// </summary>
        public string Cursor
        {
            // Cursor is a string here, while FileResult holds its Cursor as an int.
            get { return _Cursor; }
            set { _Cursor = value; }
        }
        /// <summary>
        /// ID
        /// </summary>
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        /// <summary>
        /// TempIcon
        /// </summary>
        public string TempIcon
        {
            get { return _TempIcon; }
            set { _TempIcon = value; }
        }
        /// <summary>
        /// BackupIcon
        /// </summary>
        public string BackupIcon
        {
            get { return _BackupIcon; }
            set { _BackupIcon = value; }
        }
        /// <summary>
        /// IsSort
        /// </summary>
        public string IsSort
        {
            get { return _IsSort; }
            set { _IsSort = value; }
        }
        /// <summary>
        /// SubTitle
        /// </summary>
        public string SubTitle
        {
            get { return _SubTitle; }
            set { _SubTitle = value; }
        }
        /// <summary>
        /// Title
        /// </summary>
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }
        /// <summary>
        /// "Values"数据行标题集合
        ///</summary>
        public List<string> Values
        {
            // Values may be null when the parameterless constructor is used.
            get { return _Values; }
            set { _Values = value; }
        }
        #endregion
    }



}
