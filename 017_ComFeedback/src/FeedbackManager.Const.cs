namespace Com_Feedback
{
    /// <summary>
    /// The feedback plugin's keys, paths and texts. A constant that GetNodeName looks up is a key
    /// of LangManager's lists; the others are shown as they are.
    /// </summary>
    public partial class FeedbackManager
    {
        /// <summary>The plugin's key: its namespace.</summary>
        private const string pluginKey = "Com_Feedback";

        private const string com_feedback_css = "Plugins/Component/Com_Feedback/css/feedback.css";
        /// <summary>The script's path; {0} is the plugin's key.</summary>
        private const string com_feedback_javascript = "Plugins/Component/{0}/js/feedback.js";

        /// <summary>The feedback table's catalog column.</summary>
        private const string catalog = "catalogid";

        /// <summary>Form types the visitor's form sends as its catalog: the first needs a mobile number, the second a content.</summary>
        private const string feedback_medical = "2";
        private const string feedback_medical_2 = "3";

        // Rights (names end in the permit method they allow) and language keys.
        private const string feedback_manage = "permit_feedback_browse";
        private const string post_feedback_manage = "permit_feedback_view";
        private const string parameter_manage = "permit_feedback_modify";
        private const string fold_feedback_manage = "permit_feedback_delete";

        // Language keys.
        private const string manage = "manage";
        private const string name = "name";
        private const string creator = "creator";
        private const string key = "key";
        private const string read = "read";
        private const string view = "view";
        private const string del_feedbakc_and_file = "del_feedbakc_and_file";
        private const string only_feedback = "only_feedback";
        private const string prompt_is_del = "prompt_is_del";

        /// <summary>Shown as it is and also a language key (a column title).</summary>
        private const string submit_time = "提交时间";

        /// <summary>The date format of a feedback's time.</summary>
        private const string time = "yyyy-MM-dd HH:mm:ss";

        // Texts shown as they are.
        private const string feedback_catalog = "留言分类";
        private const string enter_name = "请输入姓名";
        private const string enter_phone = "请输入手机号码";
        private const string enter_right_phone = "请输入正确的手机号码";
        private const string enter_content = "请输入留言内容";
        private const string email_is_wrong = "邮箱格式不正确";
        /// <summary>{0}: the seconds left.</summary>
        private const string submit_again_later = "提交太频繁，请{0}秒后再提交";
        private const string post_success = "留言提交成功";
        private const string post_fail = "留言提交失败";
        private const string set_view = "已全部设为已读";
        private const string set_view_fail = "设为已读失败";
        /// <summary>{0}: how many were deleted.</summary>
        private const string succeed_delete_one_feedback = "成功删除{0}条留言";
        private const string see_feedback = "未查看";
        private const string read_feedback = "未阅读";
        private const string post_feedback_read = "已阅读";
        private const string view_detail = "留言人";
        private const string title_d = "标题";
        private const string del_choice = "删除选中的";
    }
}
