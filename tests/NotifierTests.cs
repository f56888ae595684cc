/*
 * Runs the web application's private global handlers by reflection against a test database: a
 * feedback timer tick that mails a digest, the start handler that sets up that timer from stored
 * settings, and system initialisation that builds the connection strings. Seed stores a company
 * setting and one feedback row and installs the setting process-wide. Run resets the configuration
 * system before each handler call. An SmtpSink on port 8026 collects what the notifier sends.
 */
using System;
using System.Reflection;
using Any.Core;
using Any.Core.ORM;
using Any.DB;
using Any.Model;
using Xunit;

namespace Any.Tests
{
    public class NotifierTests
    {
        /// <summary>
        /// The feedbackType argument picks the notification mode: the tests below expect 1 to mail
        /// a digest and 2 to fail the send, which turns notification off.
        /// </summary>
        private static IORM Seed(int feedbackType)
        {
            IORM orm = new ORMManager();
            CompanySetting setting = new CompanySetting();
            setting.FeedbackType = feedbackType;
            setting.FeedbackEmail = "admin@localhost";
            setting.ImageCompressQuality = 80;
            orm.Save<CompanySetting>(DBSource.Setting, setting);
            // The setting is also installed in memory, so the handler sees it without reading the
            // database.
            new GlobalContext().SysSetting = setting;
            orm.Save<Feedback>(DBSource.Main, new Feedback(0, 1, "Hello", "v@localhost", "", "", "", 0, 0, 0, "Visitor", 20260101120000, 0, "", 0));
            return orm;
        }

        /// <summary>
        /// Internal, so other test classes can fire the timer as well; both handler arguments are
        /// passed as null.
        /// </summary>
        internal static void Tick()
        {
            Run("OnFeedbackTimerElapsed", null, null);
        }

        private static void Run(string method, params object[] args)
        {
            // A web request in an earlier test hands the process's settings to System.Web; the
            // application reads its own, so they are put back first.
            Assembly config = typeof(System.Configuration.ConfigurationManager).Assembly;
            // Replaces ConfigurationManager's private static configSystem with a new
            // ClientConfigurationSystem built through its non-public constructor, so the
            // application's own config is read again.
            typeof(System.Configuration.ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic)
                .SetValue(null, Activator.CreateInstance(config.GetType("System.Configuration.ClientConfigurationSystem"), true));
            // The handlers are private instance methods on ASP.global_asax, so each call goes
            // through reflection on a new instance.
            typeof(ASP.global_asax).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(new ASP.global_asax(), args);
        }

        [Fact]
        public void NotifierMailsDigestAndMarksRows()
        {
            using (new TestDb())
            using (SmtpSink sink = new SmtpSink(8026))
            {
                IORM orm = Seed(1);
                // Two ticks yield a single message: after the first, the row's State is 3 and
                // IsPass is 1, and the second tick sends nothing more.
                Tick();
                Tick();
                Assert.Single(sink.Messages);
                Assert.Contains("RCPT TO:<admin@localhost>", sink.Messages[0]);
                Feedback row = orm.FindAll<Feedback>(DBSource.Main)[0];
                Assert.Equal(new[] { 3, 1 }, new[] { row.State, row.IsPass });
            }
        }

        [Fact]
        public void StartTimesTheNotifierByTheStoredTimeout()
        {
            using (new TestDb())
            {
                CompanySetting setting = new CompanySetting { SoftTimeOut = 3, ImageCompressQuality = 80 };
                new ORMManager().Save<CompanySetting>(DBSource.Default, setting);
                GlobalContext context = new GlobalContext();
                // SysSetting is cleared so Application_Start has to take SoftTimeOut from the
                // stored row.
                context.SysSetting = null;
                context.SysDomain = "http://127.0.0.1/";
                FieldInfo timer = typeof(ASP.global_asax).GetField("feedbackTimer", BindingFlags.NonPublic | BindingFlags.Static);
                try
                {
                    typeof(ASP.global_asax).GetMethod("Application_Start", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(new ASP.global_asax(), new object[] { null, null });
                    Assert.Equal(120000, ((System.Timers.Timer)timer.GetValue(null)).Interval);
                }
                finally
                {
                    ((System.Timers.Timer)timer.GetValue(null))?.Dispose();
                    timer.SetValue(null, null);
                    context.SysDomain = string.Empty;
                }
            }
        }

        [Fact]
        public void StartKeepsTheCaseOfTheConnectionStrings()
        {
            // tests/App.config gives each database a password in mixed case.
            GlobalContext context = new GlobalContext();
            IDAL dal = new DALManager();
            // The process-wide values this test touches are saved here and put back in the finally
            // block.
            string[] kept = { context.SysRootPath, context.SysRelativeUrl, context.SysRootUrl, context.SysAllowType,
                context.SysLogLevel, context.SysLan, dal.SysDBConnectionString, dal.UserDBConnectionString, context.SysDomain };
            context.SysDomain = string.Empty;
            // ".appPath" and ".appVPath" are the AppDomain data keys System.Web reads for the
            // physical and virtual application paths; setting them gives initialisation a root
            // without a hosted site.
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            try
            {
                Run("InitializeSystem");
                // The expected passwords keep the mixed case given in App.config.
                Assert.Equal("Data Source=" + context.SysRootPath + "app_data/system.db;Password=Sys1Pwd", dal.SysDBConnectionString);
                Assert.Equal("Data Source=" + context.SysRootPath + "app_data/user.db;Password=User1Pwd", dal.UserDBConnectionString);
            }
            finally
            {
                context.SysRootPath = kept[0]; context.SysRelativeUrl = kept[1]; context.SysRootUrl = kept[2];
                context.SysAllowType = kept[3]; context.SysLogLevel = kept[4]; context.SysLan = kept[5];
                dal.SysDBConnectionString = kept[6]; dal.UserDBConnectionString = kept[7]; context.SysDomain = kept[8];
            }
        }

        [Fact]
        public void FailedSendTurnsNotificationOff()
        {
            using (new TestDb())
            {
                IORM orm = Seed(2);
                Tick();
                // A failed send sets FeedbackType to 0 both in memory and in the stored setting
                // row with key 1.
                Assert.Equal(0, new GlobalContext().SysSetting.FeedbackType);
                Assert.Equal(0, orm.FindBy<CompanySetting>(DBSource.Setting, Expression.WhereKeyEqual(1), null)[0].FeedbackType);
            }
        }
    }
}
