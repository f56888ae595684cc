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
        private static Dictionary<string, DateTime> feedback_dic = new Dictionary<string, DateTime>();
        /// <summary>
        /// 发表前台
        /// </summary>
        public AjaxResult Create(string catalog, string name, string email, string cellphone, string tel, string content)
        {
            bool permit = true;
          
            AjaxResult array = null;
            if (permit)
            {
                if (string.IsNullOrEmpty(name))
                {
                    array = new AjaxResult(0, enter_name);
                    return array;
                }
                else
                {

                    if (feedback_medical == catalog)
                    {
                        if (String.IsNullOrEmpty(cellphone))
                        {
                            array = new AjaxResult(0, enter_phone);
                            return array;
                        }
                        else if (!Any.Helper.RegexHelper.IsMob(cellphone))
                        {
                            array = new AjaxResult(0, enter_right_phone);
                            return array;
                        }


                    }
                    else if (feedback_medical_2 == catalog)
                    {
                        if (string.IsNullOrEmpty(content))
                        {
                            array = new AjaxResult(0, enter_content);
                            return array;

                        }
                    }
                    if (!string.IsNullOrEmpty(email))
                    {
                        if (!Any.Helper.RegexHelper.IsEmail(email))
                        {
                            array = new AjaxResult(0, email_is_wrong);
                            return array;
                        }
                    }
 
                    string address = HttpUtility.HtmlEncode(email ?? string.Empty).ToLower();
                    DateTime time = DateTime.Now;
                    lock (feedback_dic)
                    {
                    if (feedback_dic.ContainsKey(address))
                    {
                        DateTime feedbackTime = feedback_dic[address];
                        feedback_dic[address] = time;
                        TimeSpan span = time - feedbackTime;
                        if (60 > span.TotalSeconds)
                        {
                            array = new AjaxResult(0, String.Format(submit_again_later, Math.Ceiling(60 - span.TotalSeconds).ToString()));
                            return array;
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
                        content = string.IsNullOrEmpty(content) ? string.Empty : content;
                        email = string.IsNullOrEmpty(email) ? string.Empty : email;
                        tel = string.IsNullOrEmpty(tel) ? string.Empty : tel;
                        cellphone = string.IsNullOrEmpty(cellphone) ? string.Empty : cellphone;
  
                        po = new Feedback(
                       1,
                       1,
                       HttpUtility.HtmlEncode(Any.Helper.StringHelper.GetStringCut(Any.IO.TextManager.GetTextNoHtml(content), 75)),
                       HttpUtility.HtmlEncode(email),
                       HttpUtility.HtmlEncode(cellphone),
                       HttpUtility.HtmlEncode(tel),
                       Any.Helper.NetHelper.GetLocalIP(),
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

                        int feedbackId = -1;
                        UpdateFeedbackTotalCount();
                        bool isSave = manager.Save(po, detail, ref feedbackId) ;
                        if (isSave)
                        {
                            PluginManager pm = new PluginManager( Any.Common.NavConfig.sms);

                            pm.ExcuteMethodNone("SendMixed", null);

                           PluginManager pm2 = new PluginManager(Any.Common.NavConfig.email);

                            pm2.ExcuteMethodNone("SendMixed", null);
                            



                            array = new AjaxResult(1, post_success);
                            total_count++;
                        }
                        else
                        {
                            array = new AjaxResult(0, post_fail);
                        }
                    }
                    catch (Exception ex)
                    {
                        try
                        {
                            array = new AjaxResult(0, GetNodeName(ex.Message));
                        }
                        catch (Exception e)
                        {
                            array = new AjaxResult(0, e.Message);
                        }
                    }
                }
            }
            else
            {
                array = new AjaxResult(2, GetNoPermitHtml());
            }
            return array;

        }

        /// <summary>
        /// 浏览全部
        /// </summary>
        public string ViewAll(string fold)
        {
            bool permit = _IFeedbackPermit.Browse();
            AjaxResult array = null;
            if (permit)
            {
                FeedbackAction manager = new FeedbackAction();
                bool isViewAll = manager.SetViewAll();
                if (isViewAll)
                {
                    array = new AjaxResult(1, set_view); 
                }
                else
                {
                    array = new AjaxResult(0, set_view_fail); 
                }
            }
            else
            {
                array = new AjaxResult(2, GetNoPermitHtml());
            }
            return StringHelper.GetShort(
                                            ConvertHelper.GetJsonFromObject<AjaxResult>(array)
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
            AjaxResult array = null;
            if (permit)
            {
                FeedbackAction manager = new FeedbackAction();
                UpdateFeedbackTotalCount();
                bool isDelete = manager.Delete(ids);
                if (isDelete)
                {
                    array = new AjaxResult(1, String.Format(succeed_delete_one_feedback, ids.Count));
                    total_count = total_count - ids.Count;
                }
                else
                {
                    array = new AjaxResult(0, GetNodeName(prompt_is_del));
                }
            }
            else
            {
                array = new AjaxResult(2, GetNoPermitHtml());
            }

            return StringHelper.GetShort(
                                    ConvertHelper.GetJsonFromObject<AjaxResult>(array)
                                 );
        }

        /// <summary>
        /// 根据栏目id获取留言总数
        /// </summary>
        public int FindCount(int catalogId)
        {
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
