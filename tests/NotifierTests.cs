using System;
using System.Configuration;
using System.Reflection;
using Any.Core;
using Any.Core.ORM;
using Any.Model;
using Xunit;

namespace Any.Tests
{
    public class NotifierTests
    {
        private static IORM Seed(int feedbackType)
        {
            IORM orm = new ORMManager();
            CompanySetting setting = new CompanySetting();
            setting.FeedbackType = feedbackType;
            setting.FeedbackEmail = "admin@localhost";
            setting.ImageCompressQuality = 80;
            orm.Save<CompanySetting>(DBSource.Setting, setting);
            new GlobalContext().SysSetting = setting;
            orm.Save<Feedback>(DBSource.Main, new Feedback(0, 1, "Hello", "v@localhost", "", "", "", 0, 0, 0, "Visitor", 20260101120000, 0, "", 0));
            return orm;
        }

        /// <summary>
        /// One run of the notifier. It reads the mail server from App.config, and System.Web takes
        /// the process's configuration over at the first use of its runtime (by whichever test
        /// comes first), so the run is given a client configuration of its own.
        /// </summary>
        internal static void Tick()
        {
            FieldInfo config = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic);
            object current = config.GetValue(null);
            config.SetValue(null, Activator.CreateInstance(typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem"), true));
            try
            {
                typeof(ASP.global_asax).GetMethod("OnFeedbackTimerElapsed", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(new ASP.global_asax(), new object[] { null, null });
            }
            finally
            {
                config.SetValue(null, current);
            }
        }

        [Fact]
        public void NotifierMailsDigestAndMarksRows()
        {
            using (new TestDb())
            using (SmtpSink sink = new SmtpSink(8026))
            {
                IORM orm = Seed(1);
                Tick();
                Assert.Single(sink.Messages);
                Assert.Contains("RCPT TO:<admin@localhost>", sink.Messages[0]);
                Feedback row = orm.FindAll<Feedback>(DBSource.Main)[0];
                Assert.Equal(new[] { 3, 1 }, new[] { row.State, row.IsPass });
            }
        }

        [Fact]
        public void FailedSendTurnsNotificationOff()
        {
            using (new TestDb())
            {
                IORM orm = Seed(2);
                Tick();
                Assert.Equal(0, new GlobalContext().SysSetting.FeedbackType);
                Assert.Equal(0, orm.FindBy<CompanySetting>(DBSource.Setting, Expression.WhereKeyEqual(1), null)[0].FeedbackType);
            }
        }
    }
}
