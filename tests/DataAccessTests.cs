/*
 * Checks the data access layer on a temporary SQLite database: plain statements, parameters, the
 * max id, the exists check, paging, and a transaction that must roll back as a whole. A further
 * test compares two model versions of Feedback and expects one statement that adds a column.
 */
using System.Collections.Generic;
using System.Data;
using Any.DB;
using Any.Model;
using Any.Test;
using SchemaComparison;
using Xunit;

namespace Any.Tests
{
    public class DataAccessTests
    {
        [Fact]
        public void TestManagerSaysHello()
        {
            Assert.Equal("Hello,World!", new TestManager().SayHello());
        }

        [Fact]
        public void DalRunsSqlOnSqliteFile()
        {
            using (new TestDb())
            {
                IDAL dal = new DALManager();
                dal.ExecuteNonQuery(DBSource.Main, "create table t (id integer primary key, name varchar(20))");
                for (int i = 1; i <= 5; i++)
                {
                    // Rows are inserted through Master and counted through Default, while the
                    // table was made through Main: in the test database all three reach the same
                    // file.
                    dal.ExecuteNonQuery(DBSource.Master, "insert into t (name) values (@n)", dal.GetSQLiteParameter("@n", DbType.String, "n" + i));
                }
                Assert.Equal(5, dal.GetMaxID(DBSource.Default, "t", "id"));
                Assert.True(dal.IsExists(DBSource.Main, "select count(*) from t where name='n3'"));
                Assert.False(dal.IsExists(DBSource.Main, "select count(*) from t where name='x'"));
                // Page size 2, page index 1 and a total of 5 give rows n3 and n4, so page indexes
                // start at 0.
                DataSet page = dal.ExecuteQueryPaging(DBSource.Main, "select * from t order by id", 2, 1, 5);
                Assert.Equal(new[] { "n3", "n4" }, new[] { page.Tables[0].Rows[0]["name"], page.Tables[0].Rows[1]["name"] });
                // A page past the end gives the last page.
                Assert.Equal("n5", dal.ExecuteQueryPaging(DBSource.Main, "select * from t order by id", 2, 9, 5).Tables[0].Rows[0]["name"]);
            }
        }

        [Fact]
        public void TransactionRollsBackWhole()
        {
            using (new TestDb())
            {
                IDAL dal = new DALManager();
                dal.ExecuteNonQuery(DBSource.Main, "create table t (id integer primary key, name varchar(20) not null)");
                // The second insert breaks the not null rule, so the call throws, and the first
                // insert is undone with it.
                Assert.ThrowsAny<System.Exception>(() => dal.ExecuteNonQueryTran(DBSource.Main,
                    new List<string> { "insert into t (name) values ('a')", "insert into t (name) values (null)" }));
                // SQLite returns count(*) as a long, hence 0L.
                Assert.Equal(0L, dal.ExecuteSingle(DBSource.Main, "select count(*) from t"));
            }
        }

        [Fact]
        public void CompareTablesAddsNewColumn()
        {
            // Between the two model versions Feedback gains cellphone, so the comparison yields
            // that one ALTER statement.
            List<string> sql = new SchemaSyncBuilder<Feedback>().CompareTables("1.0.0.1016", "1.0.0.1128");
            Assert.Equal(new List<string> { "ALTER TABLE feedback ADD COLUMN cellphone varchar(50)" }, sql);
        }
    }
}
