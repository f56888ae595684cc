using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using Any.Core;
using Any.Core.ORM;
using Any.Data.Entity;
using Any.DB;
using Any.Engine;
using Any.Model;
using Com_Setting;
using Xunit;

namespace Any.Tests
{
    /// <summary>
    /// 008's jobs through the dispatcher. As on the site, the settings row 1 is there before the
    /// first start, which loads it; each test has its own database and site root.
    /// </summary>
    public class SettingTests : IDisposable
    {
        /// <summary>
        /// Trailing slash, because paths are built as _root plus a relative path.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "any-root-" + Guid.NewGuid().ToString("N")) + "/";
        private readonly TestDb _db = new TestDb();

        public SettingTests()
        {
            Directory.CreateDirectory(_root);
            GlobalContext context = new GlobalContext();
            context.SysRootPath = _root;
            CompanySetting row = new CompanySetting { CompanyTitle = "Acme", FeedbackEmail = "fb@example.test", EmailServer = "mail.example.test" };
            row.ImageCompressQuality = 80;
            new ORMManager().Save(DBSource.Default, row);
            context.SysSetting = null;
            FirstStart.Run();
        }

        public void Dispose()
        {
            new GlobalContext().SysRootPath = string.Empty;
            _db.Dispose();
            try { Directory.Delete(_root, true); } catch { }
        }

        private static CompanySetting Row()
        {
            // Reads the row through SettingDal.GetModel rather than through the ORM.
            return new SettingDal().GetModel();
        }

        private static int _Admins;

        /// <summary>
        /// A new administrator, signed in (registration refuses an address used within a minute).
        /// </summary>
        private static Browser Admin()
        {
            // The static counter gives each call a new name: ada1, ada2, and so on.
            string name = "ada" + ++_Admins;
            Site.SignUp(name, "Admin");
            return Site.SignIn(name);
        }

        /// <summary>
        /// Save's arguments by parameter name; the others are empty.
        /// </summary>
        private static string[] SaveArgs(Dictionary<string, string> values)
        {
            // The argument order follows Save's parameter list, so renaming a parameter changes
            // which value lands where; keys matching no parameter are ignored.
            ParameterInfo[] parms = typeof(SettingManager).GetMethod("Save").GetParameters();
            return Array.ConvertAll(parms, p => values.ContainsKey(p.Name) ? values[p.Name] : string.Empty);
        }

        private static List<string> Columns()
        {
            List<string> names = new List<string>();
            // table_info gives one row per column, and only its name field is kept.
            foreach (DataRow row in new DALManager().ExecuteQuery(DBSource.Default, "PRAGMA table_info(system_company_setting)").Tables[0].Rows)
            {
                names.Add((string)row["name"]);
            }
            return names;
        }

        [Fact]
        public void SettingPageShowsTheRowToTheAdministrator()
        {
            Assert.Contains("请先登录", new Browser().Call("Com_Setting", "GetSetting"));
            Browser admin = Admin();
            string page = admin.Call("Com_Setting", "GetSetting");
            Assert.Contains("id='CompanyTitle' name='CompanyTitle' value='Acme'", page);
            Assert.Contains("value='fb@example.test'", page);
            // The panel shows while SoftTitle is empty; once SoftTitle is set in the cached
            // setting, the next page leaves it out.
            Assert.Contains("stageTabframeContainer11", page);
            new GlobalContext().SysSetting.SoftTitle = "Signed";
            Assert.DoesNotContain("stageTabframeContainer11", admin.Call("Com_Setting", "GetSetting"));
        }

        [Fact]
        public void SaveWritesTheRowAndTheSiteSettings()
        {
            Browser admin = Admin();
            string answer = admin.Call("Com_Setting", "Save", SaveArgs(new Dictionary<string, string>
            {
                { "companyTitle", "Acme & Co" }, { "feedbackType", "2" }, { "companyEmail", "office@example.test" },
                { "imageCompressQuality", "70" }, { "softTimeOut", "7" }, { "onlineCode1", "<script>chat()</script>" }
            }));
            Assert.Contains("\"IsSuccess\":1", answer);
            CompanySetting row = Row();
            // Expected: title and online code HTML-encoded, softTimeOut 7 stored as 10, and
            // EmailServer kept from the constructor although its argument was empty.
            Assert.Equal(new object[] { "Acme &amp; Co", 2, 10, "&lt;script&gt;chat()&lt;/script&gt;", "mail.example.test" },
                new object[] { row.CompanyTitle, row.FeedbackType, row.SoftTimeOut, row.OnlineCode1, row.EmailServer });
            CompanySetting memory = new GlobalContext().SysSetting;
            // The cached setting is updated alongside the row.
            Assert.Equal(new object[] { 2, "office@example.test" }, new object[] { memory.FeedbackType, memory.CompanyEmail });
            string page = admin.Call("Com_Setting", "GetSetting");
            Assert.Contains("value='Acme &amp; Co'", page);
        }

        [Fact]
        public void SavedLanguageReachesTheOtherPartsAndOutlivesARestart()
        {
            Browser admin = Admin();
            try
            {
                Assert.Contains("\"IsSuccess\":1", admin.Call("Com_Setting", "Save", SaveArgs(new Dictionary<string, string> { { "softLan", "en-us" }, { "imageCompressQuality", "70" } })));
                // With SoftLan set to en-us, three other plugins answer with English names.
                Assert.Equal("Articles", admin.Call("Com_Article", "GetNodeName", "Com_Article"));
                Assert.Equal("Modified", admin.Call("Com_Disk", "GetNodeName", "UpdateTime"));
                Assert.Equal("OK", admin.Call("Com_WebStage", "GetNodeName", "Ok"));
                // Clearing the cache forces a reload from the row, so the English name after it
                // shows the language was stored.
                new GlobalContext().SysSetting = null;
                Assert.Equal("Feedback", admin.Call("Com_Feedback", "GetNodeName", "Com_Feedback"));
            }
            finally
            {
                // Puts the language back and restarts, so later tests in the process do not run in
                // English.
                new GlobalContext().SysSetting.SoftLan = null;
                FirstStart.Run();
            }
        }

        [Fact]
        public void SaveRefusesTagsBadQualityAndGuests()
        {
            Browser admin = Admin();
            // Angle brackets in the title are refused, unlike onlineCode1, which is encoded;
            // quality 0 also fails, and a guest gets IsSuccess 2.
            Assert.Contains("系统拒绝尖括号", admin.Call("Com_Setting", "Save", SaveArgs(new Dictionary<string, string> { { "companyTitle", "<b>Acme</b>" }, { "imageCompressQuality", "70" } })));
            Assert.Contains("\"IsSuccess\":0", admin.Call("Com_Setting", "Save", SaveArgs(new Dictionary<string, string> { { "companyTitle", "Other" }, { "imageCompressQuality", "0" } })));
            Assert.Contains("\"IsSuccess\":2", new Browser().Call("Com_Setting", "Save", SaveArgs(new Dictionary<string, string> { { "companyTitle", "Other" }, { "imageCompressQuality", "70" } })));
            // None of the three refused saves changed the title.
            Assert.Equal("Acme", Row().CompanyTitle);
        }

        [Fact]
        public void RestartRemovesTheLogFolder()
        {
            Directory.CreateDirectory(_root + "Logs");
            File.WriteAllText(_root + "Logs/old.log", "x");
            Assert.Contains("\"IsSuccess\":1", Admin().Call("Com_Setting", "ReStart"));
            // ReStart removes the whole Logs folder, not only its files.
            Assert.False(Directory.Exists(_root + "Logs"));
        }

        [Fact]
        public void ImageCacheClearEmptiesTheTempFolder()
        {
            Directory.CreateDirectory(_root + "Images/Temp");
            File.WriteAllText(_root + "Images/Temp/a.jpg", "x");
            Assert.Contains("\"IsSuccess\":1", Admin().Call("Com_Setting", "ImgTempClear"));
            // The Temp folder stays but is emptied.
            Assert.Empty(Directory.GetFileSystemEntries(_root + "Images/Temp"));
        }

        [Fact]
        public void SignClearFailsAsWritten()
        {
            Browser admin = Admin();
            admin.Call("Com_Setting", "SignClear");
            // The call ends with status 500 and leaves SoftTitle empty.
            Assert.Equal(500, admin.Status);
            Assert.True(string.IsNullOrEmpty(new GlobalContext().SysSetting.SoftTitle));
        }

        [Fact]
        public void InstallCreatesTheTable()
        {
            new DALManager().ExecuteNonQuery(DBSource.Default, "DROP TABLE system_company_setting");
            Browser admin = Admin();
            admin.Call("Com_Setting", "Install");
            Assert.Equal(200, admin.Status);
            // With the table dropped, Install recreates it; companyqq1 is one of its columns.
            Assert.Contains("companyqq1", Columns());
        }

        [Fact]
        public void UpdateStepsBringAnOldTableUp()
        {
            IDAL dal = new DALManager();
            dal.ExecuteNonQuery(DBSource.Default, "DROP TABLE system_company_setting");
            dal.ExecuteNonQuery(DBSource.Default, EntityMap.CreateSql("system_company_setting",
                DbTableReader.Read(typeof(CompanySetting)).Find(t => "1.0.0.0" == t.Version).FieldAttributes.Values));
            Browser admin = Admin();
            // Update steps run in ascending version order; each must answer 200, and templateid
            // and isopenverify appear only after them.
            foreach (string version in new[] { "1.0", "1.7.2", "1.7.3", "1.7.4", "1.7.5" })
            {
                admin.Call("Com_Setting", "Update", version);
                Assert.Equal(200, admin.Status);
            }
            Assert.Contains("templateid", Columns());
            Assert.Contains("isopenverify", Columns());
        }
    }
}
