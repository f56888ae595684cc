/*
 * Handles the actions posted back by the feedback pages. Create validates a public submission and
 * throttles repeat posts per sender through a static dictionary. It then saves the HTML-encoded
 * record with its detail, triggers the SMS and email plugins and raises the shared total_count.
 * ViewAll and Delete check permission, call FeedbackAction and return a JSON AjaxResult, and
 * Delete also lowers total_count. The count methods pass a catalog id straight to
 * FeedbackCountAction. Result code 1 means success, 0 failure and 2 missing permission.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Any;
using Any.Core;
using Any.Core.ORM;
using Any.Arithmetic.Tree;
using Any.Helper;
using Any.IO;
using Any.Com;
using Any.Model;
using System.Web;
using Any.Engine;

namespace Com_Feedback
{
    /// <summary>
    /// 插件类,负责根据组件生成的html进行操作
    /// </summary>
    public partial class FeedbackManager
    {
        /// <summary>
        /// Maps a sender key to its last submission time. The key is the encoded, lower-cased
        /// email, or the NetHelper.GetLocalPublicIP result when no email is given. The map is
        /// static, so all instances share it and it gains one entry per new key; every access
        /// happens inside the lock.
        /// </summary>
        private static Dictionary<string, DateTime> feedback_dic = new Dictionary<string, DateTime>();
        /// <summary>
        /// 发表前台
        /// </summary>
        public AjaxResult Create(string catalog, string name, string email, string cellphone, string tel, string content)
        {
            bool permit = true;
          
            AjaxResult result = null;
            if (permit)
            {
                // Validation stops at the first failing rule. A name is always required, the
                // feedback_medical catalog needs a valid mobile number, and feedback_medical_2
                // needs content. An email, when given, must pass IsEmail.
                if (string.IsNullOrEmpty(name))
                {
                    result = new AjaxResult(0, enter_name);
                    return result;
                }
                else
                {

                    if (feedback_medical == catalog)
                    {
                        if (String.IsNullOrEmpty(cellphone))
                        {
                            result = new AjaxResult(0, enter_phone);
                            return result;
                        }
                        else if (!Any.Helper.RegexHelper.IsMob(cellphone))
                        {
                            result = new AjaxResult(0, enter_right_phone);
                            return result;
                        }


                    }
                    else if (feedback_medical_2 == catalog)
                    {
                        if (string.IsNullOrEmpty(content))
                        {
                            result = new AjaxResult(0, enter_content);
                            return result;

                        }
                    }
                    if (!string.IsNullOrEmpty(email))
                    {
                        if (!Any.Helper.RegexHelper.IsEmail(email))
                        {
                            result = new AjaxResult(0, email_is_wrong);
                            return result;
                        }
                    }
 
                    string address = string.IsNullOrEmpty(email) ? Any.Helper.NetHelper.GetLocalPublicIP() : HttpUtility.HtmlEncode(email).ToLower();
                    DateTime time = DateTime.Now;
                    // A post within 60 seconds of the last one for the same key is rejected, and
                    // the stored time is reset even on rejection. For example, with a previous
                    // post at 0 s and a retry at 45 s, the message shows ceil(60 - 45) = 15 and
                    // the wait restarts from 45 s. The time is recorded before saving, so a failed
                    // save still counts.
                    lock (feedback_dic)
                    {
                    if (feedback_dic.ContainsKey(address))
                    {
                        DateTime feedbackTime = feedback_dic[address];
                        feedback_dic[address] = time;
                        TimeSpan span = time - feedbackTime;
                        if (60 > span.TotalSeconds)
                        {
                            result = new AjaxResult(0, String.Format(submit_again_later, Math.Ceiling(60 - span.TotalSeconds).ToString()));
                            return result;
                        }
                    }
                    else
                    {
                        feedback_dic.Add(address, time);
                    }
                    }

                    FeedbackAction manager = new  FeedbackAction ();

                    Feedback po = null;
                    FeedbackDetail detail = new FeedbackDetail();
                    try
                    {
                        int type = 1;
                        int.TryParse(catalog, out type);
                        type = type == 0 ? 1 : type;
                        // Missing optional fields become empty strings so the encoding calls below
                        // receive non-null text.
                        content = string.IsNullOrEmpty(content) ? string.Empty : content;
                        email = string.IsNullOrEmpty(email) ? string.Empty : email;
                        tel = string.IsNullOrEmpty(tel) ? string.Empty : tel;
                        cellphone = string.IsNullOrEmpty(cellphone) ? string.Empty : cellphone;
  
                        // The title is the content with HTML stripped, cut by GetStringCut with
                        // length 75, and then HTML-encoded. Because encoding comes after the cut,
                        // a title containing characters such as & or < can end up longer than the
                        // cut text.
                        po = new Feedback(
                       1,
                       1,
                       HttpUtility.HtmlEncode(Any.Helper.StringHelper.GetStringCut(Any.IO.TextManager.GetTextNoHtml(content), 75)),
                       HttpUtility.HtmlEncode(email),
                       HttpUtility.HtmlEncode(cellphone),
                       HttpUtility.HtmlEncode(tel),
                       Any.Helper.NetHelper.GetLocalPublicIP(),
                       0,
                       0,
                       0,
                       HttpUtility.HtmlEncode(name),
                       Any.Helper.DateHelper.GetLongFromDate(time),
                       0,
                       string.Empty,
                       Any.Helper.DateHelper.GetLongFromDate(time)
                   );

                        detail.Id = 1;
                        detail.FeedbackId = 1;
                        detail.Content = HttpUtility.HtmlEncode(content);

                        // feedbackId starts at -1 and is passed by reference to Save alongside the
                        // record and its detail.
                        int feedbackId = -1;
                        UpdateFeedbackTotalCount();
                        bool isSave = manager.Save(po, detail, ref feedbackId) ;
                        if (isSave)
                        {
                            // After a successful save, the SMS and then the email plugin are each
                            // invoked with "SendMixed" and no arguments.
                            PluginManager pm = new PluginManager( Any.Common.NavConfig.sms);

                            pm.ExcuteMethodNone("SendMixed", null);

                           PluginManager pm2 = new PluginManager(Any.Common.NavConfig.email);

                            pm2.ExcuteMethodNone("SendMixed", null);
                            



                            result = new AjaxResult(1, post_success);
                            // The shared total is raised in memory rather than reloaded from
                            // storage.
                            total_count++;
                        }
                        else
                        {
                            result = new AjaxResult(0, post_fail);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception message is first looked up with GetNodeName; if that
                        // lookup throws too, the second exception's message is returned instead.
                        try
                        {
                            result = new AjaxResult(0, GetNodeName(ex.Message));
                        }
                        catch (Exception e)
                        {
                            result = new AjaxResult(0, e.Message);
                        }
                    }
                }
            }
            else
            {
                result = new AjaxResult(2, GetNoPermitHtml());
            }
            return result;

        }

        /// <summary>
        /// 浏览全部
        /// </summary>
        public string ViewAll(string fold)
        {
            bool permit = _IFeedbackPermit.Browse();
            AjaxResult result = null;
            if (permit)
            {
                FeedbackAction manager = new FeedbackAction();
                // The boolean from SetViewAll maps directly to code 1 with set_view or code 0 with
                // set_view_fail.
                bool isViewAll = manager.SetViewAll();
                if (isViewAll)
                {
                    result = new AjaxResult(1, set_view); 
                }
                else
                {
                    result = new AjaxResult(0, set_view_fail); 
                }
            }
            else
            {
                result = new AjaxResult(2, GetNoPermitHtml());
            }
            return StringHelper.GetShort(
                                            ConvertHelper.GetJsonFromObject<AjaxResult>(result)
                                         );
        }
        /// <summary>
        /// 删除对象，删除应用层缓存及物理存储
        /// <returns>1:成功,0:失败,2:没有权限</returns>
        /// </summary>
        /// <param name="ids">id集</param>
        public string Delete(string fold, List<string> ids)
        {
            bool permit = _IFeedbackPermit.Delete();
            AjaxResult result = null;
            if (permit)
            {
                FeedbackAction manager = new FeedbackAction();
                // The total is refreshed before deleting and, on success, lowered by the number of
                // ids requested rather than by a count returned from the delete. For example, 20
                // records minus 3 ids leaves 17.
                UpdateFeedbackTotalCount();
                bool isDelete = manager.Delete(ids);
                if (isDelete)
                {
                    // The success message is formatted with ids.Count, the number of ids
                    // requested.
                    result = new AjaxResult(1, String.Format(succeed_delete_one_feedback, ids.Count));
                    total_count = total_count - ids.Count;
                }
                else
                {
                    result = new AjaxResult(0, GetNodeName(prompt_is_del));
                }
            }
            else
            {
                result = new AjaxResult(2, GetNoPermitHtml());
            }

            return StringHelper.GetShort(
                                    ConvertHelper.GetJsonFromObject<AjaxResult>(result)
                                 );
        }

        /// <summary>
        /// 根据栏目id获取留言总数
        /// </summary>
        public int FindCount(int catalogId)
        {
            // Each count method creates a fresh FeedbackCountAction and passes catalogId through
            // unchanged.
            FeedbackCountAction manager = new FeedbackCountAction();
            return manager.Get(catalogId);
        }
        /// <summary>
        /// 保存总数
        /// </summary>
        public void SaveCount(int catalogId)
        {
            FeedbackCountAction manager = new FeedbackCountAction();
            manager.Save(catalogId);
        }
        /// <summary>
        /// 删除总数
        /// </summary>
        public void RemoveCount(int catalogId)
        {
            FeedbackCountAction manager = new FeedbackCountAction();
            manager.Remove(catalogId);
        }
    }
}
