/*
 * Gives one test its own SQLite database file in the temp folder: the constructor points both the
 * system and the user connection of a DALManager at that file, and Dispose deletes it, ignoring
 * any error.
 */
using System;
using System.IO;
using Any.DB;

namespace Any.Tests
{
    /// <summary>
    /// Points the DAL at a new SQLite file for one test.
    /// </summary>
    public sealed class TestDb : IDisposable
    {
        public string Path { get; private set; }

        public TestDb()
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "any-test-" + Guid.NewGuid().ToString("N") + ".db");
            IDAL dal = new DALManager();
            dal.SysDBType = DBType.SQLite;
            dal.UserDBType = DBType.SQLite;
            dal.SysDBConnectionString = "Data Source=" + Path;
            dal.UserDBConnectionString = "Data Source=" + Path;
        }

        public void Dispose()
        {
            try { File.Delete(Path); } catch { }
        }
    }
}
