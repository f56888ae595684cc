/*
 * Tests the "Com_Backup" plugin by calling its methods by name with a fresh site and an admin
 * account. SysRootPath points at a new, empty temp folder, so any archive a job writes appears as
 * a file in Root, and an empty Root shows that a job left nothing. Before each backup, Backup sets
 * the manager's private static lastTime by reflection, because a backup is refused within fifteen
 * minutes of that time and the field is shared by all tests. Code parses the JSON answer and
 * returns its IsSuccess. Dispose restores the old root and deletes the folder.
 */
using System;
using System.IO;
using System.Reflection;
using Any.IO;
using Com_Backup;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Any.Tests
{
    /// <summary>
    /// The backup page (009) through the dispatcher. Its paths, archive names and texts are
    /// hidden, so the jobs run on the stand-in's placeholder names, in a root folder of their own.
    /// </summary>
    public class BackupTests
    {
        private sealed class Backups : IDisposable
        {
            /// <summary>
            /// Static, so each Backups signs up a user name not used earlier in the run.
            /// </summary>
            private static int _Count;
            private readonly Site _Site = new Site();
            /// <summary>
            /// Read during field initialisation, before the constructor replaces the root.
            /// </summary>
            private readonly string _OldRoot = new GlobalContext().SysRootPath;
            public readonly string Root = Path.Combine(Path.GetTempPath(), "any-backup-" + Guid.NewGuid().ToString("N")) + "/";
            public readonly Browser Admin;

            public Backups()
            {
                Directory.CreateDirectory(Root);
                new GlobalContext().SysRootPath = Root;
                string name = "backup" + ++_Count;
                Site.SignUp(name, "Admin");
                Admin = Site.SignIn(name);
            }

            public int Code(Browser user, string method, params string[] args)
            {
                return (int)JObject.Parse(user.Call("Com_Backup", method, args))["IsSuccess"];
            }

            /// <summary>A backup of the named option alone (the others not chosen).</summary>
            public int Backup(int option, DateTime lastTime)
            {
                // The field is static and private; without this line, a backup from one test would
                // hold off the next.
                typeof(BackupManager).GetField("lastTime", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, lastTime);
                // One slot per option; only the chosen slot is filled, and the empty ones count as
                // not chosen.
                string[] args = { "", "", "", "", "", "" };
                args[option] = "#669988385";
                return Code(Admin, "Backup", args);
            }

            public void Dispose()
            {
                new GlobalContext().SysRootPath = _OldRoot;
                Directory.Delete(Root, true);
                _Site.Dispose();
            }
        }

        [Fact]
        public void SectionFormsAnswerAdminsOnly()
        {
            using (Backups site = new Backups())
            {
                for (int page = 1; page <= 4; page++)
                {
                    Assert.Equal(1, site.Code(site.Admin, "GetPaging", page.ToString()));
                }
                // Page 5 still answers, but with an empty Result.
                Assert.Equal("", (string)JObject.Parse(site.Admin.Call("Com_Backup", "GetPaging", "5"))["Result"]);
                Site.SignUp("bkguest", "Guest");
                // A Guest is refused with code 2.
                Assert.Equal(2, site.Code(Site.SignIn("bkguest"), "GetPaging", "1"));
            }
        }

        [Fact]
        public void BackupZipsTheChosenFoldersAndAFailedOneStartsNoWait()
        {
            using (Backups site = new Backups())
            {
                // The user database's file is not there: the archive fails and leaves nothing.
                Assert.Equal(0, site.Backup(0, new DateTime()));
                Assert.Empty(Directory.GetFileSystemEntries(site.Root));
                Assert.Equal(1, site.Backup(3, new DateTime()));
                string archive = Assert.Single(Directory.GetFiles(site.Root));
                Assert.Empty(new ZipManager().UnZipFileOverWrite(archive, "", "unzipped", true));
            }
        }

        [Fact]
        public void ASecondBackupWithinFifteenMinutesIsRefused()
        {
            using (Backups site = new Backups())
            {
                // Fourteen minutes ago is inside the fifteen-minute wait, so the backup is refused
                // with 0 and nothing is written; sixteen minutes ago is allowed.
                Assert.Equal(0, site.Backup(3, DateTime.Now.AddMinutes(-14)));
                Assert.Empty(Directory.GetFileSystemEntries(site.Root));
                Assert.Equal(1, site.Backup(3, DateTime.Now.AddMinutes(-16)));
            }
        }

        [Fact]
        public void RestartAnswersAndLeavesNoFolder()
        {
            using (Backups site = new Backups())
            {
                // Restart answers 1 and writes nothing into the root.
                Assert.Equal(1, site.Code(site.Admin, "Restart"));
                Assert.Empty(Directory.GetFileSystemEntries(site.Root));
            }
        }
    }
}
