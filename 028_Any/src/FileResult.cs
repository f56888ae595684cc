/*
 * Extends AjaxResult with file-listing data: a total file count, an integer cursor, a list of
 * FileRow entries and an extra parameter whose reference type T the caller chooses. Only the
 * status and result can be passed to a constructor. Every other member is assigned through its
 * property afterwards.
 */
using System;
using System.Collections.Generic;

namespace Any
{
    /// <summary>
    /// 文件操作结果值
    ///</summary>
    [Serializable]
    public class FileResult<T> : AjaxResult where T : class
    {
        /// <summary>
        /// 附加参数
        /// </summary>
        public T _addParam;
        /// <summary>
        /// FileCount and Cursor default to 0. Rows starts as null rather than an empty list, so
        /// readers get null unless a list was assigned.
        /// </summary>
        public int _FileCount;
        public int _Cursor;
        public List<FileRow> _Rows;

        #region 构造函数

        /// <summary>
        /// 构造
        /// </summary>
        public FileResult()
        {

        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="isSuccess">表示操作是否成功</param>
        /// <param name="result">返回结果</param>
        public FileResult(int isSuccess, string result)
            : base(isSuccess, result)
        {

        }


        #endregion

        #region 对外输出
        /// <summary>
        /// 自设参数
        /// </summary>
        public T addParam
        {
            get { return _addParam; }
            set { _addParam = value; }
        }

        /// <summary>
        /// 文件总数
        /// </summary>
        public int FileCount
        {
            get { return _FileCount; }
            set { _FileCount = value; }
        }

        /// <summary>
        /// 游标
        /// </summary>
        public int Cursor
        {
            get { return _Cursor; }
            set { _Cursor = value; }
        }

        /// <summary>
        /// Rows数据
        /// </summary>
        public List<FileRow> Rows
        {
            get { return _Rows; }
            set { _Rows = value; }
        }
        #endregion

    }
}
