/*
 * Starts the site and runs a periodic job that emails pending visitor feedback. On application
 * start, InitializeSystem fills the shared GlobalContext with paths, URLs and SQLite connection
 * strings when no domain is set yet. It also swaps a data file under /UserData according to the
 * board serial that GetBaseBoardSerial reads over WMI, and applies culture cookies. The engine
 * start runs next, and then a single static timer is created. On each tick, OnFeedbackTimerElapsed
 * queries feedback rows, mails an HTML summary through either app-settings SMTP or brand server
 * settings, then marks all rows with IsPass 0 as handled in one transaction, while a failed send
 * switches notification off.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.SessionState;

using Any;
using Any.Core;
using Any.DB;
using Any.Helper;
using Any.Model;
using System.Threading;
using System.Globalization;
using System.Management;
using System.Timers;
using System.Configuration;
using ORM = Any.Core.ORM;

namespace ASP
{
    public class global_asax : System.Web.HttpApplication
    {
        private const string DesKey = "PLACEHOLDER_DES_KEY";

        /// <summary>
        /// Static, so it is shared by every HttpApplication instance in the app domain;
        /// Application_Start creates it only while it is still null, so one timer runs per app
        /// domain.
        /// </summary>
        private static System.Timers.Timer feedbackTimer;

        /// <summary>
        /// 提交留言的执行超时
        /// </summary>
        /// <param name="e"></param>
        /// <param name="m"></param>
        private void OnFeedbackTimerElapsed(Object e, ElapsedEventArgs m)
        {
            // Every exception in a tick is swallowed, so a failing tick leaves the timer running
            // and the next tick tries again.
            try
            {
                GlobalContext context = new GlobalContext();

                // FeedbackType 0 means notification is off and the tick does nothing; 1, 2 and 3
                // choose the recipient below, and any other nonzero value still sends, with an
                // empty recipient string.
                if (context.SysSetting.FeedbackType != 0)
                {
                    #region 检测留言到达

                    IORM orm = new ORMManager();
                    // Pending feedback is any row whose State equals FeedbackState.Publish or
                    // whose IsPass is 0, sorted by IsPass ascending so rows with IsPass 0 come
                    // first in the mail.
                    List<Feedback> feedbackList = orm.FindBys<Feedback>(DBSource.None,
                        ORM.WhereList.Begin(ORM.Expression
                        .WhereEqual("State", FeedbackState.Publish))
                        .Or(ORM.Expression.WhereEqual("IsPass", 0)),
                        ORM.OrderList.Begin(ORM.Expression.OrderAsc("IsPass")));

                    // With no rows there is no mail and no update.
                    if (feedbackList.Count != 0)
                    {

                        #region 创建要发送的格式

                        StringBuilder build = new StringBuilder();
                        // Each feedback becomes one HTML block with sender name, phone numbers,
                        // email, title and creation time.
                        foreach (Feedback item in feedbackList)
                        {
                            build.Append(string.Format("<div style='width:auto;height:auto;margin:10px 0 10px 10px;font-size:12px;'>"));
                            build.Append(string.Format("<div style='width:auto;height:30px;line-height:30px;font-weight:bold;color:#0000ff;'>来自 : {0}</div>", item.CreateName));
                            build.Append(string.Format("<div style='width:auto;height:30px;line-height:30px;'>手机 : {0} 固话 : {1} 邮箱 : {2}</div>", item.Cellphone, item.Tel, item.Email));
                            build.Append(string.Format("<div style='width:auto;height:auto;'>标题 : {0}</div>", item.Title));
                            build.Append(string.Format("<div style='width:auto;height:auto;margin:0 0 10px 0;'>时间 : {0}</div>", DateHelper.GetDateFromLong(item.CreateTime).ToString("yyyy-MM-dd HH:mm:ss")));
                            build.Append(string.Format("</div>"));
                        }

                        #endregion

                        #region 检测发送

                        try
                        {
                            string recipients = string.Empty;
                            if (1 == context.SysSetting.FeedbackType)
                            {
                                recipients = context.SysSetting.FeedbackEmail;
                            }
                            else if (2 == context.SysSetting.FeedbackType)
                            {
                                recipients = context.SysSetting.CompanyEmail;
                            }
                            else if (3 == context.SysSetting.FeedbackType)
                            {
                                recipients = context.SysSetting.MasterEmail;
                            }

                            #region IxviRex默认发送

                            // An IsAnySend value of "1" sends through the SMTP settings in app
                            // settings; any other value, or a missing key, uses the brand server
                            // settings in the else branch.
                            string isAnySend = ConfigurationManager.AppSettings["IsAnySend"];
                            if (!string.IsNullOrEmpty(isAnySend) && "1" == isAnySend)
                            {
                                string mail = ConfigurationManager.AppSettings["mail"];
                                string smtp = ConfigurationManager.AppSettings["smtp"];
                                string user = ConfigurationManager.AppSettings["user"];
                                string pwds = ConfigurationManager.AppSettings["pwds"];
                                string sendport = ConfigurationManager.AppSettings["sendport"];
                                string sendssl = ConfigurationManager.AppSettings["sendssl"];

                                int smptport;
                                // A missing or non-numeric sendport leaves smptport at 0.
                                int.TryParse(sendport, out smptport);

                                // If any of the six settings is missing, no mail is sent and no
                                // exception is raised, so the rows are still marked as handled
                                // below.
                                if (
                                        mail != null && 
                                        smtp != null && 
                                        user != null && 
                                        pwds != null && 
                                        sendport != null && 
                                        sendssl != null
                                    )
                                {
                                    // SSL is used only when sendssl is exactly "1"; the message
                                    // text carries the lower-cased domain and the row count, e.g.
                                    // three pending rows give [3].
                                    EmailHelper.SendEmail(
                                        smtp, 
                                        smptport, 
                                        user, 
                                        pwds, 
                                        "1" == sendssl, 
                                        mail, 
                                        context.SysDomain.ToLower(),
                                        recipients,
                                        "留言通知",
                                        string.Format("您好！来自域名[{0}]的用户留言共[{1}]条，待审核，请尽快回复！时间 : [{2}]", context.SysDomain.ToLower(), feedbackList.Count, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
                                        build.ToString());
                                }

                            }
                            #endregion
                            else
                            {

                                #region 品牌服务器发送

                                Any.Brand.Context brandContext = new Any.Brand.Context();

                                // Server, sender, password and address are each 3DES-decrypted
                                // with SecurityHelper.DESKey and then URL-decoded; port and SSL
                                // flag come from the brand context as they are.
                                string smtp = UrlHelper.GetUrlDecode(SecurityHelper.Get3DESDecrypt(brandContext.SoftEmailServer, SecurityHelper.DESKey));
                                int smptport = brandContext.SoftEmailServerPort;
                                string user = UrlHelper.GetUrlDecode(SecurityHelper.Get3DESDecrypt("PLACEHOLDER_ENCRYPTED_SENDER", SecurityHelper.DESKey));
                                string pwds = UrlHelper.GetUrlDecode(SecurityHelper.Get3DESDecrypt("PLACEHOLDER_ENCRYPTED_PASSWORD", SecurityHelper.DESKey));
                                bool sendssl = brandContext.SoftEmailIsSsl;
                                string mail = UrlHelper.GetUrlDecode(SecurityHelper.Get3DESDecrypt("PLACEHOLDER_ENCRYPTED_ADDRESS", SecurityHelper.DESKey));


                                EmailHelper.SendEmail(
                                   smtp,
                                   smptport,
                                   user,
                                   pwds,
                                   sendssl,
                                   mail,
                                   context.SysDomain.ToLower(),
                                   recipients,
                                   "留言通知",
                                   string.Format("您好！来自域名[{0}]的用户留言共[{1}]条，待审核，请尽快回复！时间 : [{2}]", context.SysDomain.ToLower(), feedbackList.Count, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
                                   build.ToString());

                                #endregion

                            }
                        }
                        catch
                        {
                            #region 关闭留言

                            // Any exception from the send step, including one from decryption or
                            // the brand context, turns notification off: the CompanySetting row
                            // with key 1 gets FeedbackType 0 in the database, and the context
                            // value is set to 0 as well.
                            orm.UpdateBy<CompanySetting>(DBSource.Begin, new ORM.SetNode("FeedbackType='0'"),
                                ORM.Expression.WhereKeyEqual(1));
                            context.SysSetting.FeedbackType = 0;

                            #endregion
                        }

                        #endregion

                        #region 移出

                        // Runs whether the send succeeded, failed or was skipped. Both updates
                        // share one transaction and their order matters: the first moves every row
                        // with IsPass 0 to State 3, then the second sets IsPass 1 on every row in
                        // State 3, including those just moved, so they stop matching the IsPass
                        // part of the query above.
                        IORMSession session = new ORMSessionManager();
                        session.BeginTransaction();
                        session.UpdateBy<Feedback>(new ORM.SetNode("State='3'"),
                            ORM.Expression.WhereEqual("IsPass", "0"));
                        session.UpdateBy<Feedback>(new ORM.SetNode("IsPass='1'"),
                            ORM.Expression.WhereEqual("State", "3"));

                        session.CommitTransaction(DBSource.None);

                        #endregion
                    }

                    #endregion


                }
            }
            catch { }
        }

        /// <summary>
        /// 系统触发调用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Application_Start(object sender, EventArgs e)
        {
            #region 检测服务

            // Runs before the timer is built, so the context paths and the SQLite connection
            // strings are in place before any tick queries the database.
            InitializeSystem();
            // The engine's start loads the site's settings, so the timer below takes their SoftTimeOut.
            Any.Engine.FirstStart.Run();

            #endregion

            #region 留言处理

            if (feedbackTimer == null)
            {
                GlobalContext context = new GlobalContext();
                // The interval is SysTimeOut minus one, in minutes: a SysTimeOut of 20 gives 60000
                // × 19 = 1,140,000 ms, one tick every 19 minutes. SysTimeOut must be above 1,
                // since Timer rejects an interval of zero or less.
                feedbackTimer = new System.Timers.Timer(60000 * (context.SysTimeOut - 1));
                feedbackTimer.Enabled = true;
                // AutoReset is left at its default of true, so the handler keeps firing at this
                // interval until the app domain ends.
                feedbackTimer.Elapsed += new ElapsedEventHandler(OnFeedbackTimerElapsed);
                feedbackTimer.Start();
            }

            #endregion


        }

        /// <summary>
        /// 系统关闭调用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Application_End(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 发生错误
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Application_Error(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 会话开始
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Session_Start(object sender, EventArgs e)
        {
            string sessionId = Session.SessionID;
        }

        /// <summary>
        /// 会话结束
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Session_End(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 初始化系统配置
        /// </summary>
        private void InitializeSystem()
        {
            GlobalContext context = new GlobalContext();

            // All setup below runs only while the context has no domain; once SysDomain is set,
            // only the culture step runs.
            if (context == null || string.IsNullOrEmpty(context.SysDomain))
            {
                context.SysRootPath = HttpRuntime.AppDomainAppPath.ToString();
                // A root-level app has virtual path "/" (length 1) and keeps it; a sub-application
                // such as "/Site" becomes "/site/", so both forms end in a slash.
                context.SysRelativeUrl = HttpRuntime.AppDomainAppVirtualPath.ToString().Length == 1 ?
                    HttpRuntime.AppDomainAppVirtualPath.ToString().ToLower() :
                    HttpRuntime.AppDomainAppVirtualPath.ToString().ToLower() + "/";
                // SysDomain is empty in this branch, so SysRootUrl comes out the same as
                // SysRelativeUrl, e.g. "/site/".
                context.SysRootUrl = context.SysDomain + context.SysRelativeUrl;

                context.SysAllowType = ConfigurationManager.AppSettings["AllowType"];
                context.SysLogLevel = ConfigurationManager.AppSettings["LogLevel"];
                context.SysLan = "cn";


                #region 强制更新服务器配置文件

                // Any failure in this step, such as a missing source file, is swallowed, and setup
                // goes on to the database settings.
                try
                {
                    // An empty serial, which GetBaseBoardSerial returns on any WMI failure,
                    // matches neither "control" nor "demo".
                    string controlStatus = GetBaseBoardSerial();

                    if (!System.IO.File.Exists(IOHelper.GetAbsolutePath("/UserData/" + "flash8.ffdec")))
                    {
                        #region 更新缺少文件

                        // When flash8.ffdec is missing, it is copied from flash8.data only for the
                        // serial "control" in any letter case; every other serial gets
                        // flash8err.data.
                        if ("control" == controlStatus.ToLower())
                        {
                            IOHelper.FileCopy("/UserData/" + "Install/flash8.data",
                                "/UserData/" + "flash8.ffdec");
                        }
                        else
                        {
                            IOHelper.FileCopy("/UserData/" + "Install/flash8err.data",
                                "/UserData/" + "flash8.ffdec");
                        }

                        #endregion
                    }
                    else
                    {
                        System.IO.FileInfo fi = new System.IO.FileInfo(IOHelper.GetAbsolutePath("/UserData/" + "flash8.ffdec"));
                        // Size in whole kilobytes by integer division, e.g. 950,000 bytes gives
                        // 927, which is above 900.
                        int d = (int)(fi.Length / 1024);

                        // An existing file is replaced by flash8err.data only for serial "demo"
                        // together with a size above 900 KB; in every other case the file is kept
                        // as it is.
                        if ("demo" == controlStatus.ToLower() && 900 < d)
                        {
                            IOHelper.FileCopy("/UserData/" + "Install/flash8err.data",
                                "/UserData/" + "flash8.ffdec");
                        }
                    }

                }
                catch { }

                #endregion

                #region 设置DALManager参数

                // Both the system and the user database are set to SQLite, each with its own
                // connection string taken from app settings.
                IDAL dal = new DALManager();
                dal.SysDBType = DBType.SQLite;
                // |datadirectory| in any letter case becomes "Data Source=" plus the site root,
                // e.g. "|DataDirectory|App_Data\sys.db" with root C:\web\ gives "Data
                // Source=C:\web\App_Data\sys.db". The lambda returns literal text, so a $ in the
                // path is not read as a substitution.
                dal.SysDBConnectionString = Regex.Replace(ConfigurationManager.AppSettings["DBConnectionString"],
                    @"\|datadirectory\|", m => "Data Source=" + context.SysRootPath, RegexOptions.IgnoreCase);

                dal.UserDBType = DBType.SQLite;
                dal.UserDBConnectionString = Regex.Replace(ConfigurationManager.AppSettings["UserConnectionString"],
                    @"\|datadirectory\|", m => "Data Source=" + context.SysRootPath, RegexOptions.IgnoreCase);

                #endregion
            }


            #region 设置语言
            
            try
            {
                // Only the culture cookie is checked for presence; it sets the formatting culture,
                // while the lan cookie sets the UI culture. Any exception, such as an unknown
                // culture name or a missing lan cookie, is swallowed and the thread cultures stay
                // as they were.
                if (Request.Cookies["culture"] != null)
                {

                    Thread.CurrentThread.CurrentCulture =
                        CultureInfo.CreateSpecificCulture(Request.Cookies["culture"].Value.ToString());

                    Thread.CurrentThread.CurrentUICulture =
                        new CultureInfo(Request.Cookies["lan"].Value.ToString());
                }

            }
            catch { }
            
            #endregion

        }

        /// <summary>
        /// 获取主板序列号
        /// </summary>
        /// <returns></returns>
        private string GetBaseBoardSerial()
        {
            try
            {
                String HDid = "";
                ConnectionOptions oConn = new ConnectionOptions();
                // Queries WMI on the local machine for Win32_BaseBoard; if several boards come
                // back, the serial of the last one is returned, and with none the result is an
                // empty string.
                ManagementScope oMs = new ManagementScope("\\\\localhost", oConn);
                ObjectQuery oQuery = new ObjectQuery("select * from Win32_BaseBoard");
                ManagementObjectSearcher oSearcher = new ManagementObjectSearcher(oMs, oQuery);
                ManagementObjectCollection oReturn = oSearcher.Get();
                foreach (ManagementObject oMgt in oReturn)
                {
                    // A board with no SerialNumber value makes ToString throw, which the catch
                    // turns into an empty string.
                    HDid = oMgt["SerialNumber"].ToString();
                }
                return HDid;
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
