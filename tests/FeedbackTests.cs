/*
 * Tests the feedback plugin end to end, each test on a fresh Site opened in a using block and
 * disposed before the next. Visitors submit through Browser.Call to the dispatcher. Rows are read
 * back directly from the Main database. Admin calls go through an account made by Site.SignUp and
 * signed in by Site.SignIn. Submit gives each call a new e-mail unless one is passed, so the wait
 * enforced per e-mail does not refuse later submits. The address test builds its own HttpContext
 * instead, so it can set the client address.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Hosting;
using Any.Core;
using Any.Core.ORM;
using Any.Model;
using Xunit;

namespace Any.Tests
{
    public class FeedbackTests
    {
        /// <summary>
        /// A visitor's submit through the dispatcher, not signed in; each e-mail is new, so the
        /// one-a-minute rule lets it through.
        /// </summary>
        private static string Submit(string catalog, string cellphone, string content, string email = null)
        {
            // The first eight characters of a new GUID in "N" form give a different address on
            // each call. Passing an e-mail explicitly, as the one-a-minute test does, opts out of
            // this.
            email = email ?? Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.test";
            // Arguments go in positional order: catalog, name, e-mail, mobile, phone, content. The
            // phone is fixed, which is why the view test expects the mobile joined to "010-1234".
            return new Browser().Call("Com_Feedback", "Create", catalog, "Visitor", email, cellphone, "010-1234", content);
        }

        private static List<Feedback> Rows()
        {
            // Reads every feedback row with no filter. Tests that index [0] therefore rely on the
            // fresh site holding only the rows they submitted.
            return new ORMManager().FindAll<Feedback>(DBSource.Main);
        }

        private static Browser Admin()
        {
            // Registration allows one account an e-mail address a minute: each test has its own.
            string name = "admin" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Site.SignUp(name, "Admin");
            // The returned Browser keeps the login cookies, so later calls on it are made as that
            // administrator.
            return Site.SignIn(name);
        }

        [Fact]
        public void VisitorFeedbackIsSavedAndMailedByTheNotifier()
        {
            using (new Site())
            using (SmtpSink sink = new SmtpSink(8026))
            {
                // The SMS and e-mail plugins it calls afterwards are not in the build: unknown keys.
                Assert.Contains("\"IsSuccess\":0", Submit("1", "", "Tom & Jerry"));
                // The row exists even though the answer reports failure, so saving happens before
                // the failing follow-up calls.
                Feedback row = Rows()[0];
                // The ampersand comes back HTML-encoded in both the title and the detail row.
                // Content is therefore stored encoded, not as typed.
                Assert.Equal("Tom &amp; Jerry", row.Title);
                Assert.Equal("Tom &amp; Jerry", new ORMManager().FindBy<FeedbackDetail>(DBSource.Main, Expression.WhereEqual("feedbackid", row.Id), null)[0].Content);

                // SysSetting is changed in place after the submit, so the row is already saved
                // when the notifier's tick runs with type 1 and an address set. The tick mails it
                // to the SmtpSink listening on port 8026.
                new GlobalContext().SysSetting.FeedbackType = 1;
                new GlobalContext().SysSetting.FeedbackEmail = "admin@localhost";
                NotifierTests.Tick();
                Assert.Single(sink.Messages);
                row = Rows()[0];
                // After mailing, State is 3 and IsPass is 1. Both are compared as one array, so a
                // failure shows the pair.
                Assert.Equal(new[] { 3, 1 }, new[] { row.State, row.IsPass });
            }
        }

        [Fact]
        public void SubmitRefusesABadMobileOrNoContent()
        {
            using (new Site())
            {
                // A bad mobile and empty content are each refused, checked by a fragment of the
                // message text. Neither call may save a row, which the empty check after both
                // confirms.
                Assert.Contains("请输入正确的手机号码", Submit("2", "12345", "Hi"));
                Assert.Contains("请输入留言内容", Submit("3", "", ""));
                Assert.Empty(Rows());
                // The same catalog with content now passes, so the two refusals were about the
                // fields.
                Submit("3", "", "Hi");
                Assert.Single(Rows());
            }
        }

        [Fact]
        public void SecondSubmitWithTheSameEmailWithinAMinuteIsRefused()
        {
            using (new Site())
            {
                Submit("1", "", "One", "same@example.test");
                // The second e-mail differs only in case and is still refused. The e-mail
                // comparison therefore ignores case.
                Assert.Contains("秒后再提交", Submit("1", "", "Two", "SAME@example.test"));
                Assert.Single(Rows());
            }
        }

        /// <summary>A visitor's request from the given address.</summary>
        private sealed class From : SimpleWorkerRequest
        {
            private readonly string _Address;
            /// <summary>
            /// Roots the request at the test's base directory and sends its output to a throwaway
            /// writer. Only GetRemoteAddress is overridden, so the request reports the given
            /// address as the client's.
            /// </summary>
            public From(string address) : base("/", AppDomain.CurrentDomain.BaseDirectory, "plugin.ashx", "", new StringWriter()) { _Address = address; }
            public override string GetRemoteAddress() { return _Address; }
        }

        [Fact]
        public void VisitorsWithoutEmailAreKeptApartByTheirAddress()
        {
            using (new Site())
            {
                string again = null;
                foreach (string address in new[] { "192.0.2.10", "192.0.2.11", "192.0.2.10" })
                {
                    // Create is called directly, because Browser builds its HttpRequest without a
                    // worker request that could supply a client address. Current is cleared after
                    // each call.
                    HttpContext.Current = new HttpContext(new From(address));
                    // With an empty e-mail, the wait applies per address. The first two submits go
                    // through. The third repeats the first address, is refused, and its answer is
                    // kept in again.
                    again = new Com_Feedback.FeedbackManager().Create("1", "Visitor", "", "", "", "From " + address).Result;
                    HttpContext.Current = null;
                }
                // Only two rows exist, in submit order, so the repeated address saved nothing.
                Assert.Equal(new[] { "192.0.2.10", "192.0.2.11" }, Rows().ConvertAll(r => r.Ip).ToArray());
                Assert.Contains("秒后再提交", again);
            }
        }

        [Fact]
        public void WorkspaceIsForTheAdministrator()
        {
            using (new Site())
            {
                // An anonymous caller gets a page without the workspace script. Only the signed-in
                // administrator's page carries the script and the folder-management heading.
                Assert.DoesNotContain("OpenWorkArea", new Browser().Call("Com_Feedback", "GetFeedback", "all"));
                string page = Admin().Call("Com_Feedback", "GetFeedback", "all");
                Assert.Contains("Com_Feedback.OpenWorkArea.ParseFold(channel)", page);
                Assert.Contains("留言夹管理", page);
            }
        }

        [Fact]
        public void AdminPagesTheListBySearch()
        {
            using (new Site())
            {
                Submit("1", "", "Apples");
                Submit("1", "", "Pears");
                Browser admin = Admin();
                // The search text "pear" is the seventh argument. The page holds only the matching
                // row and shows that row as not yet viewed.
                string page = admin.Call("Com_Feedback", "GetDataPaging", "0", "all", "0", "10", "id", "false", "pear", "");
                Assert.Contains("Pears", page);
                Assert.DoesNotContain("Apples", page);
                Assert.Contains("未查看", page);
            }
        }

        [Fact]
        public void ViewingOneMarksItRead()
        {
            using (new Site())
            {
                Submit("1", "13800138000", "Call me");
                int id = Rows()[0].Id;
                // Without a sign-in, the view window answers IsSuccess 2 instead of the window.
                Assert.Contains("\"IsSuccess\":2", new Browser().Call("Com_Feedback", "GetViewWin", "", id.ToString()));
                string win = Admin().Call("Com_Feedback", "GetViewWin", "", id.ToString());
                Assert.Contains("13800138000/010-1234", win);
                Assert.Contains("Call me", win);
                // Opening the window as an administrator sets IsView to 3 for that row. ViewAll
                // below sets 1 on every row.
                Assert.Equal(3, Rows()[0].IsView);
            }
        }

        [Fact]
        public void ViewAllMarksEveryFeedbackRead()
        {
            using (new Site())
            {
                Submit("1", "", "One");
                Submit("1", "", "Two");
                Assert.Contains("\"IsSuccess\":1", Admin().Call("Com_Feedback", "ViewAll", ""));
                Assert.All(Rows(), r => Assert.Equal(1, r.IsView));
            }
        }

        [Fact]
        public void DeleteRemovesTheFeedbackAndItsContent()
        {
            using (new Site())
            {
                Submit("1", "", "Gone soon");
                // The ids go as a JSON array of quoted id strings, for example ["1"] for row 1.
                string ids = "[\"" + Rows()[0].Id + "\"]";
                Browser admin = Admin();
                Assert.Contains("删除留言", admin.Call("Com_Feedback", "GetDeleteWin", "", ids));
                Assert.Contains("成功删除1条留言", admin.Call("Com_Feedback", "Delete", "", ids));
                Assert.Empty(Rows());
                Assert.Equal(0, new ORMManager().FindAllCount<FeedbackDetail>(DBSource.Main));
                // Deleting the same id again finds nothing and answers IsSuccess 0.
                Assert.Contains("\"IsSuccess\":0", admin.Call("Com_Feedback", "Delete", "", ids));
            }
        }

        [Fact]
        public void CountsAreKeptPerCatalog()
        {
            using (new Site())
            {
                // The first start's Install keeps a number for catalog 1.
                Assert.Single(new ORMManager().FindAll<FeedbackCount>(DBSource.Main));
                Submit("1", "", "One");
                Submit("1", "", "Two");
                Browser browser = new Browser();
                // FindCount still answers "0" although two rows exist, so it reads a stored
                // number, not the live row count. SaveCount stores the current count of 2, and
                // RemoveCount sets it back to 0.
                Assert.Equal("0", browser.Call("Com_Feedback", "FindCount", "1"));
                browser.Call("Com_Feedback", "SaveCount", "1");
                Assert.Equal("2", browser.Call("Com_Feedback", "FindCount", "1"));
                browser.Call("Com_Feedback", "RemoveCount", "1");
                Assert.Equal("0", browser.Call("Com_Feedback", "FindCount", "1"));
            }
        }
    }
}
