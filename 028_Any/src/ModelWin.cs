/*
 * Describes a form window as plain serializable data. It holds the form name, the page it submits
 * to, the script to run after submit or cancel, optional button captions and a list of panels.
 * Each ModelWinPannelNode holds a panel title and its list of PannelProNode parameter entries, so
 * the data forms a tree of window, panels and parameters. No method here validates or renders
 * anything. The lists passed in are stored as references, so later changes to them show through
 * the model.
 */
using System;
using System.Collections.Generic;

namespace Any
{
    /// <summary>
    /// Win模型
    /// </summary>
    [Serializable]
    public class ModelWin
    {
        public ModelWin()
        {
        }
        /// <summary>
        /// Leaves SubmitText and CancelText null; the seven-argument overload is the one that sets
        /// them.
        /// </summary>
        public ModelWin(string formName,
            string submitPage, 
            string onSubmitJs, 
            string onCancelJs, 
            List<ModelWinPannelNode> pannelList)
        {
            FormName = formName;
            SubmitPage = submitPage;
            OnSubmitJs = onSubmitJs;
            OnCancelJs = onCancelJs;
            PannelList = pannelList;
        }

        /// <summary>
        /// Also sets the captions of the submit and cancel buttons (empty keeps the page's own).
        /// </summary>
        public ModelWin(string formName,
            string submitPage,
            string onSubmitJs,
            string onCancelJs,
            string submitText,
            string cancelText,
            List<ModelWinPannelNode> pannelList)
            : this(formName, submitPage, onSubmitJs, onCancelJs, pannelList)
        {
            // The chained constructor has already assigned the five shared values, so only the two
            // captions remain to set here.
            SubmitText = submitText;
            CancelText = cancelText;
        }

        /// <summary>
        /// 提交按钮文字
        /// </summary>
        public string SubmitText { get; set; }

        /// <summary>
        /// 取消按钮文字
        /// </summary>
        public string CancelText { get; set; }

        /// <summary>
        /// 表单名
        /// </summary>
        string _FormName;
        public string FormName
        {
            get { return _FormName; }
            set { _FormName = value; }
        }

        /// <summary>
        /// 表单提交页面
        /// </summary>
        string _SubmitPage;
        public string SubmitPage
        {
            get { return _SubmitPage; }
            set { _SubmitPage = value; }
        }

        /// <summary>
        /// 表单提交后执行的JS
        /// </summary>
        string _OnSubmitJs;
        public string OnSubmitJs
        {
            get { return _OnSubmitJs; }
            set { _OnSubmitJs = value; }
        }
        /// <summary>
        /// 表单取消后执行的JS
        /// </summary>
        string _OnCancelJs;
        public string OnCancelJs
        {
            get { return _OnCancelJs; }
            set { _OnCancelJs = value; }
        }
        /// <summary>
        /// 子模块列表
        /// </summary>
        List<ModelWinPannelNode> _PannelList;
        /// <summary>
        /// Null when the parameterless constructor is used, because the backing field has no
        /// initializer. Code that walks the panels has to allow for that.
        /// </summary>
        public List<ModelWinPannelNode> PannelList
        {
            get { return _PannelList; }
            set { _PannelList = value; }
        }
    }

    /// <summary>
    /// WinPannel类
    /// </summary>
    [Serializable]
    public class ModelWinPannelNode
    {
        public ModelWinPannelNode()
        {
        }

        /// <summary>
        /// Both values are stored as given. The parameter list is kept by reference, so a list
        /// passed to two panels is shared by both.
        /// </summary>
        public ModelWinPannelNode(string pannelName,
            List<PannelProNode> pannelProList)
        {
            PannelName = pannelName;
            PannelProList = pannelProList;
        }

        string _PannelName;
        /// <summary>
        /// 页面标题
        /// </summary>
        public string PannelName
        {
            get { return _PannelName; }
            set { _PannelName = value; }
        }

        List<PannelProNode> _PannelProList;
        /// <summary>
        /// 参数数组
        /// </summary>
        public List<PannelProNode> PannelProList
        {
            get { return _PannelProList; }
            set { _PannelProList = value; }
        }
    }
}
