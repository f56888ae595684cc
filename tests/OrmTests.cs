/*
 * Checks the ORM on an empty test database: finding with conditions, order, paging and counts,
 * updating by column or by expression, removing, all-or-nothing sessions, and upgrading a table
 * from an older entity version. Plugin builds SoftPlugins rows that differ only in Sort and Key.
 * Keys reduces a result to its keys so that order can be compared.
 */
using System.Collections.Generic;
using Any.Core;
using Any.Core.ORM;
using Any.Data.Entity;
using Any.DB;
using Any.Model;
using Xunit;

namespace Any.Tests
{
    public class OrmTests
    {
        private static SoftPlugins Plugin(int sort, string key)
        {
            return new SoftPlugins(0, sort, "com", key, "", "", "", 0, "", "", "", "", "", "1.0", 0);
        }

        private static List<string> Keys(List<SoftPlugins> list)
        {
            return list.ConvertAll(p => p.Key);
        }

        [Fact]
        public void FindsWhereOrderAndPage()
        {
            using (new TestDb())
            {
                IORM orm = new ORMManager();
                foreach (string key in new[] { "b", "a", "c", "d" })
                {
                    // Only a has Sort 1; the other three have Sort 2.
                    orm.Save<SoftPlugins>(DBSource.Plugin, Plugin(key == "a" ? 1 : 2, key));
                }
                Assert.Equal(4, orm.FindAllCount<SoftPlugins>(DBSource.Main));
                // Sort 2 leaves b, c and d, which come back in descending key order.
                Assert.Equal(new List<string> { "d", "c", "b" },
                    Keys(orm.FindBy<SoftPlugins>(DBSource.Main, Expression.WhereEqual("Sort", 2), Expression.OrderDesc("Key"))));
                // Key equal to a, or key like c, matches a and c, so the count is 2.
                WhereList where = WhereList.Begin(Expression.WhereEqual("Key", "a")).Or(Expression.WhereLike("Key", "c"));
                Assert.Equal(2, orm.FindCountBys<SoftPlugins>(DBSource.Main, where));
                // An empty WhereNode filters nothing. Of the four in ascending order, a, b, c, d,
                // these arguments return the second pair, c and d.
                Assert.Equal(new List<string> { "c", "d" },
                    Keys(orm.FindPagingBys<SoftPlugins>(DBSource.Main, WhereList.Begin(new WhereNode()), OrderList.Begin(Expression.OrderAsc("Key")), 2, 1, 4)));
                // Only one row comes back: the first in ascending key order among all rows whose
                // key is above 0.
                Assert.Equal(new List<string> { "a" },
                    Keys(orm.FindBys<SoftPlugins>(DBSource.Main, 1, WhereList.Begin(Expression.WhereKeyGt(0)), OrderList.Begin(Expression.OrderAsc("Key")))));
            }
        }

        [Fact]
        public void UpdatesAndRemoves()
        {
            using (new TestDb())
            {
                IORM orm = new ORMManager();
                int id = orm.Save<SoftPlugins>(DBSource.Main, Plugin(1, "a"));
                orm.Save<SoftPlugins>(DBSource.Main, Plugin(1, "b"));
                // A SetNode with a column and a value sets that column.
                orm.UpdateBy<SoftPlugins>(DBSource.Main, new SetNode("Version", "2.0"), Expression.WhereKeyEqual(id));
                // A SetNode with a single string is used as the SET expression itself, so b's Sort
                // goes from 1 to 6.
                orm.UpdateBy<SoftPlugins>(DBSource.Main, new SetNode("Sort=Sort+5"), Expression.WhereEqual("Key", "b"));
                SoftPlugins b = orm.FindBy<SoftPlugins>(DBSource.Main, Expression.WhereEqual("Key", "b"), null)[0];
                Assert.Equal(6, b.Sort);
                b.Author = "x";
                // Update writes the whole changed entity back by its key.
                orm.Update(DBSource.Main, b);
                Assert.Equal("x", orm.FindBy<SoftPlugins>(DBSource.Main, Expression.WhereKeyEqual(b.Id), null)[0].Author);
                Assert.Equal("2.0", orm.FindBy<SoftPlugins>(DBSource.Main, Expression.WhereKeyEqual(id), null)[0].Version);
                orm.RemoveBy<SoftPlugins>(DBSource.Main, Expression.WhereKeyEqual(id));
                // Removing by a's key leaves only b.
                Assert.Equal(new List<string> { "b" }, Keys(orm.FindAll<SoftPlugins>(DBSource.Main)));
            }
        }

        [Fact]
        public void SessionCommitsAllOrNothing()
        {
            using (new TestDb())
            {
                IORMSession session = new ORMSessionManager();
                session.BeginTransaction();
                // Saves in a session are held until commit: after the failed commit, none of them
                // is found.
                session.Save<SoftPlugins>(Plugin(1, "a"));
                session.Save<SoftPlugins>(Plugin(1, "b"));
                // The insert into a table that does not exist makes the commit throw.
                session.ExecuteSql("INSERT INTO no_such_table VALUES (1)");
                Assert.ThrowsAny<System.Exception>(() => session.CommitTransaction(DBSource.Main));
                IORM orm = new ORMManager();
                Assert.Equal(0, orm.FindAllCount<SoftPlugins>(DBSource.Main));
                session.BeginTransaction();
                session.Save<SoftPlugins>(Plugin(1, "a"));
                // A remove that matches no row does not fail the commit.
                session.RemoveBys<SoftPlugins>(WhereList.Begin(Expression.WhereEqual("Key", "zz")));
                session.CommitTransaction(DBSource.Main);
                Assert.Equal(1, orm.FindAllCount<SoftPlugins>(DBSource.Main));
            }
        }

        [Fact]
        public void UpdateTableMovesOldTable()
        {
            using (new TestDb())
            {
                // Takes the Feedback table as it was declared for version 1.0.0.1016.
                DbTable old = DbTableReader.Read(typeof(Feedback)).Find(t => t.Version == "1.0.0.1016");
                IDAL dal = new DALManager();
                // Creates the table in that old shape and puts in one row that holds only a title.
                dal.ExecuteNonQuery(DBSource.Main, EntityMap.CreateSql("feedback", old.FieldAttributes.Values));
                dal.ExecuteNonQuery(DBSource.Main, "INSERT INTO feedback (title) VALUES ('kept')");
                IORMSession session = new ORMSessionManager();
                session.BeginTransaction();
                // The upgrade to 1.0.0.1128 is queued in the session and carried out by the commit
                // below.
                session.UpdateTable<Feedback>("1.0.0.1016", "1.0.0.1128");
                session.CommitTransaction(DBSource.Main);
                // The query names cellphone, so the new shape must have that column. It finds the
                // old row with cellphone null, so the upgrade kept the data.
                Assert.Equal("kept", dal.ExecuteSingle(DBSource.Main, "SELECT title FROM feedback WHERE cellphone IS NULL"));
            }
        }
    }
}
