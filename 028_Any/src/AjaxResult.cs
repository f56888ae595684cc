/*
 * Carries the outcome of an AJAX call as an integer status plus up to four strings, each exposed
 * by a property that reads and writes a public backing field. The constructor overloads fill the
 * values left to right, so a caller passing only status and result leaves AddResult, Other and
 * AddOther at their empty-string defaults.
 */
using System;

namespace Any
{
    /// <summary>
    /// AJAX操作返回结果值
    ///</summary>
    [Serializable]
    public class AjaxResult
    {
        /// <summary>
        /// Defaults to 0, which equals Error, so an instance built with the parameterless
        /// constructor reports failure until IsSuccess is set.
        /// </summary>
        public int _IsSuccess;
        /// <summary>
        /// The strings start as empty rather than null; a null constructor argument still replaces
        /// that default.
        /// </summary>
        public string _Result = string.Empty;
        public string _AddResult = string.Empty;
        public string _Other = string.Empty;
        public string _AddOther = string.Empty;
        /// <summary>
        /// The IsSuccess codes for success and failure.
        /// </summary>
        public const int Success = 1;
        /// <summary>
        /// IsSuccess is a plain int, so values other than Success and Error are stored without any
        /// check.
        /// </summary>
        public const int Error = 0;

        #region 构造函数

        /// <summary>
        /// 构造
        /// </summary>
        public AjaxResult()
        {

        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="isSuccess">表示操作是否成功</param>
        public AjaxResult(int isSuccess,string result)
        {
            IsSuccess = isSuccess;
            Result = result;
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="isSuccess">表示操作是否成功</param>
        /// <param name="result">返回结果</param>
        public AjaxResult(int isSuccess, string result, string addResult)
        {
            IsSuccess = isSuccess;
            Result = result;
            AddResult = addResult;
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="isSuccess">表示操作是否成功</param>
        /// <param name="result">返回结果</param>
        public AjaxResult(int isSuccess, string result, string addResult, string other)
        {
            IsSuccess = isSuccess;
            Result = result;
            AddResult = addResult;
            Other = other;
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="isSuccess">表示操作是否成功</param>
        /// <param name="result">返回结果</param>
        public AjaxResult(int isSuccess, string result, string addResult, string other, string addOther)
        {
            IsSuccess = isSuccess;
            Result = result;
            AddResult = addResult;
            Other = other;
            AddOther = addOther;
        }
        #endregion

        #region 对外输出
        /// <summary>
        /// Each property and its field hold the same value, so code may use either and see the
        /// change.
        /// </summary>
        public int IsSuccess
        {
            get { return _IsSuccess; }
            set { _IsSuccess = value; }
        }

        public string Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        public string AddResult
        {
            get { return _AddResult; }
            set { _AddResult = value; }
        }

        public string Other
        {
            get { return _Other; }
            set { _Other = value; }
        }

        public string AddOther
        {
            get { return _AddOther; }
            set { _AddOther = value; }
        }
        #endregion

    }



}
