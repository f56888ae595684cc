/*
 * Extends AjaxResult with a window's title, content and script node, passing the success flag and
 * result text straight to the base constructor. Title, Content and JsNode stay null unless the
 * four- or five-argument constructor or their setters fill them.
 */
using System;

namespace Any
{
    /// <summary>
    /// 窗体结果集
    /// </summary>
    [Serializable]
    public class WinResult : AjaxResult
    {
        public WinResult():base()
        {
        }

        public WinResult(int isSuccess, string result)
            : base(isSuccess, result)
        {
        }

        public WinResult(int isSuccess,
            string result,
            string title,
            string content)
            : base(isSuccess, result)
        {
            Title = title;
            Content = content;
        }

        /// <summary>
        /// Same as the four-argument form plus JsNode. It repeats those assignments rather than
        /// chaining to that overload.
        /// </summary>
        public WinResult(int isSuccess,
            string result,
            string title,
            string content,
            string jsNode)
            : base(isSuccess, result)
        {
            Title = title;
            Content = content;
            JsNode = jsNode;
        }

        /// <summary>
        /// Win标题
        /// </summary>
        public string Title
        {
            get;
            set;
        }

        /// <summary>
        /// Win内容
        /// </summary>
        public string Content
        {
            get;
            set;
        }
        /// <summary>
        /// Win要被录入的JS节点
        /// </summary>
        public string JsNode
        {
            get;
            set;
        }
    }
}
