/*
 * Two contracts for the data layer. IORM reads and writes model objects one call at a time, and
 * most calls name their DBSource. IORMSession queues writes and runs them together at commit.
 * Conditions come as IExpression values or as the WhereList, OrderList and SetList builders, which
 * turn into SQL with numbered parameters. Callers such as PersonalSettingsDAL.UpdateUser build an
 * ORMManager for each use and take a result above zero from a write as success.
 */
using System.Collections.Generic;
using Any.Core.ORM;
using Any.Model;

namespace Any.Core
{
    /// <summary>
    /// Reads and writes model objects: each call runs at once on its database.
    /// </summary>
    public interface IORM
    {
        List<T> FindAll<T>(DBSource dbSource) where T : class, new();
        int FindAllCount<T>() where T : class, new();
        int FindAllCount<T>(DBSource dbSource) where T : class, new();
        /// <summary>
        /// FindBy takes any single IExpression, such as one WhereNode or a whole WhereList, while
        /// FindBys accepts only the list builders.
        /// </summary>
        List<T> FindBy<T>(DBSource dbSource, IExpression where, IExpression order) where T : class, new();
        List<T> FindBys<T>(DBSource dbSource, WhereList where, OrderList order) where T : class, new();
        List<T> FindBys<T>(DBSource dbSource, int top, WhereList where, OrderList order) where T : class, new();
        int FindCountBy<T>(DBSource dbSource, IExpression where) where T : class, new();
        int FindCountBys<T>(WhereList where) where T : class, new();
        int FindCountBys<T>(DBSource dbSource, WhereList where) where T : class, new();
        /// <summary>
        /// A page needs the record count passed in beside pageSize and pageIndex, so a caller
        /// counts first, for example with FindCountBys and the same where list.
        /// </summary>
        List<T> FindPagingBys<T>(WhereList where, OrderList order, int pageSize, int pageIndex, int recordCount) where T : class, new();
        List<T> FindPagingBys<T>(DBSource dbSource, WhereList where, OrderList order, int pageSize, int pageIndex, int recordCount) where T : class, new();
        int Save<T>(DBSource dbSource, T obj) where T : class, new();
        int Update<T>(DBSource dbSource, T obj) where T : class, new();
        /// <summary>
        /// UpdateBy writes the set clause to every row the where matches, while Update writes one
        /// whole object located by its key column.
        /// </summary>
        int UpdateBy<T>(IExpression set, IExpression where) where T : class, new();
        int UpdateBy<T>(DBSource dbSource, IExpression set, IExpression where) where T : class, new();
        int RemoveBy<T>(DBSource dbSource, IExpression where) where T : class, new();
    }

    /// <summary>
    /// Collects writes between BeginTransaction and CommitTransaction and runs them in one
    /// transaction: all or none.
    /// </summary>
    public interface IORMSession
    {
        /// <summary>
        /// BeginTransaction must come before the queued writes; those writes return nothing, and
        /// only CommitTransaction reports an int.
        /// </summary>
        void BeginTransaction();
        int CommitTransaction();
        int CommitTransaction(DBSource dbSource);
        void ExecuteSql(string sql);
        void Save<T>(T obj) where T : class, new();
        void UpdateBy<T>(IExpression set, IExpression where) where T : class, new();
        void UpdateBys<T>(SetList set, WhereList where) where T : class, new();
        void RemoveBy<T>(IExpression where) where T : class, new();
        void RemoveBys<T>(WhereList where) where T : class, new();
        void UpdateTable<T>(string mainVersion, string tableVersion) where T : class, new();
    }
}
