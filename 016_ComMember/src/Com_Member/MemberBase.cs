/*
 * Handles role and member records in a MySql store through an ORM, where each public method opens
 * its own session or manager, does its work and reports the outcome as a bool. Writes are queued
 * between BeginTransaction and CommitTransaction(DBSource.MySql), and a nonzero commit result
 * counts as success. Any exception inside a method is caught and returned as false. Creating a
 * member takes two commits: the User row is saved first, then reloaded by name to get the Id that
 * the detail and role-relation rows need. The bulk methods build an OR chain of conditions from a
 * list of ids, and no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using Any.Model;
using Any.Core;
using Any.Core.ORM;
using Any.Helper;

namespace Com_Member
{
    /// <summary>
    /// 会员管理 业务基类
    /// </summary>
    internal class MemberBase
    {
        #region "权限域"
        #region "权限组管理"

        /// <summary>
        /// 创建角色
        /// </summary>
        /// <param name="roleName">角色名称</param>
        /// <param name="roleDesc">角色描述</param>
        /// <returns>角色是否创建成功</returns>
        public bool CreateRole(string roleName, string roleDesc)
        {
            // A failure while creating the session, saving or committing all come back as false,
            // the same value as a commit that returns zero.
            try
            {
                IORMSession orms = new ORMSessionManager();
                orms.BeginTransaction();
                orms.Save<UserRole>(new UserRole(1, roleName, roleDesc));
                // The Save above is only queued, so nothing reaches the database until this
                // commit.
                int result = orms.CommitTransaction(DBSource.MySql);
                return (result != 0);
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// 角色是否拥有成员
        /// </summary>
        /// <param name="roleName">角色名称</param>
        /// <returns>角色是否拥有成员</returns>
        public bool HasRoleMember(string roleName)
        {
            try
            {
                IORM orm = new ORMManager();
                // Roles are matched by Name, and sorting by ID ascending means objList[0] is the
                // role with the lowest ID if several roles share the name.
                List<UserRole> objList = orm.FindBy<UserRole>(DBSource.MySql,
                       Expression.WhereEqual("Name", roleName),
                       Expression.OrderAsc("ID"));
                // An unknown role name returns false, the same answer as a role that exists but
                // has no members.
                if (objList == null || objList.Count == 0) { return false; }
                // Counts the relation rows whose RoleID is that role's Id; a count of 3 gives true
                // and a count of 0 gives false.
                int count = orm.FindCountBy<UserRoleRelation>(DBSource.MySql,
                       Expression.WhereEqual("RoleID", objList[0].Id));
                return (count != 0);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 删除角色
        /// </summary>
        /// <param name="roleName">角色名称</param>
        /// <returns>角色是否删除成功</returns>
        public bool DeleteRole(string roleName)
        {
            try
            {
                IORMSession orms = new ORMSessionManager();
                orms.BeginTransaction();
                // Only UserRole rows with this Name are removed, and any UserRoleRelation rows
                // that point at the role are left as they are.
                orms.RemoveBy<UserRole>(Expression.WhereEqual("Name", roleName));
                int result = orms.CommitTransaction(DBSource.MySql);
                return (result != 0);
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region "角色分配管理"

        /// <summary>
        /// 查询成员及详细信息
        /// </summary>
        /// <param name="ids">成员ID列表</param>
        /// <param name="members">返回成员集合</param>
        /// <param name="detail">返回成员详细信息集合</param>
        /// <returns>成员及详细信息查询是否成功</returns>
        public bool FindUserAndDetail(List<string> ids, ref List<User> members, ref List<UserDetail> detail)
        {
            try
            {
                // An empty list returns false before the ref arguments are touched, and a null
                // list throws, which the catch turns into false.
                if (ids.Count == 0) { return false; }
                IORM orm = new ORMManager();
                // Both ref lists are replaced with new ones, so anything the caller passed in is
                // dropped.
                members = new List<User>();
                detail = new List<UserDetail>();
                // Runs two queries for each id, one for users by key and one for details by
                // UserID, and appends the results in id order; an id that matches nothing adds no
                // rows but the method still returns true.
                foreach (string id in ids)
                {
                    List<User> users = orm.FindBy<User>(DBSource.MySql,
                            Expression.WhereKeyEqual(id),
                            Expression.OrderAsc("ID"));
                    if (users != null) { members.AddRange(users); }
                    List<UserDetail> details = orm.FindBy<UserDetail>(DBSource.MySql,
                            Expression.WhereEqual("UserID", id),
                            Expression.OrderAsc("ID"));
                    if (details != null) { detail.AddRange(details); }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion
        #endregion

        #region "成员管理域"

        /// <summary>
        /// 创建成员
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <param name="userEmail">邮箱</param>
        /// <param name="userPwd">用户密码</param>
        /// <param name="roleId">角色ID</param>
        public bool Create(string userName, string userEmail, string userPwd, int roleId)
        {
            try
            {
                IORMSession orms = new ORMSessionManager();
                orms.BeginTransaction();
                string ip = NetHelper.GetLocalPublicIP();
                // The password is lowercased before it is stored, and a null password throws,
                // which the catch turns into false.
                User user = new User(1, userName, userPwd.ToLower(), userEmail, ip, DateHelper.GetLongFromDate(DateTime.Now));
                // New members start with AuditType 0 until Audit sets another value.
                user.AuditType = 0;
                orms.Save<User>(user);
                int result = orms.CommitTransaction(DBSource.MySql);
                if (result != 0)
                {
                    IORM orm = new ORMManager();
                    // The new user's Id is not returned by the first commit, so the row is read
                    // back by Name, taking the lowest ID if the name is duplicated.
                    List<User> objList = orm.FindBy<User>(DBSource.MySql,
                           Expression.WhereEqual("Name", userName),
                           Expression.OrderAsc("ID"));
                    if (objList != null && objList.Count != 0)
                    {
                        // A new session is opened for the second step because the first one has
                        // already committed.
                        orms = new ORMSessionManager();
                        orms.BeginTransaction();
                        orms.Save<UserDetail>(new UserDetail(1, objList[0].Id, "", ""));
                        // The detail row and the role relation are saved in one transaction, so
                        // they are committed together.
                        orms.Save<UserRoleRelation>(new UserRoleRelation(1, objList[0].Id, roleId));
                        result = orms.CommitTransaction(DBSource.MySql);
                        if (result != 0)
                        {
                            return true;
                        }
                        else
                        {
                            // This undo step removes every User row with this name, not just the
                            // one created above.
                            orm.RemoveBy<User>(DBSource.MySql,
                                   Expression.WhereEqual("Name", userName));
                            return false;
                        }
                    }
                    else { return false; }
                }
                else { return false; }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 审核成员
        /// </summary>
        /// <param name="ids">成员ID集合</param>
        /// <param name="auditType">审核类型</param>
        public bool Audit(List<string> ids, int auditType)
        {
            try
            {
                if (ids.Count == 0) { return false; }
                // For ids ["5","8","9"] the chain becomes key=5 OR key=8 OR key=9.
                WhereList wUser = WhereList.Begin(Expression.WhereKeyEqual(ids[0]));
                for (int i = 1; i < ids.Count; i++)
                {
                    wUser = wUser.Or(Expression.WhereKeyEqual(ids[i]));
                }
                IORMSession orms = new ORMSessionManager();
                orms.BeginTransaction();
                // One update sets AuditType to the given integer on every user the chain matches.
                orms.UpdateBys<User>(
                        SetList.Begin(Expression.SetDefine("AuditType=" + auditType.ToString())),
                        wUser);
                int result = orms.CommitTransaction(DBSource.MySql);
                return (result != 0);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 删除成员
        /// </summary>
        /// <param name="ids">成员ID集合</param>
        public bool Delete(List<string> ids)
        {
            try
            {
                if (ids.Count == 0) { return false; }
                WhereList wUser = WhereList.Begin(Expression.WhereKeyEqual(ids[0]));
                // Detail and relation rows are keyed by UserID rather than the primary key, so
                // they get a second chain built in step with the first.
                WhereList wDetail = WhereList.Begin(Expression.WhereEqual("UserID", ids[0]));
                for (int i = 1; i < ids.Count; i++)
                {
                    wUser = wUser.Or(Expression.WhereKeyEqual(ids[i]));
                    wDetail = wDetail.Or(Expression.WhereEqual("UserID", ids[i]));
                }
                IORMSession orms = new ORMSessionManager();
                orms.BeginTransaction();
                orms.RemoveBys<User>(wUser);
                orms.RemoveBys<UserDetail>(wDetail);
                // The same UserID chain is reused for the relation table, and all three removals
                // are committed together.
                orms.RemoveBys<UserRoleRelation>(wDetail);
                int result = orms.CommitTransaction(DBSource.MySql);
                return (result != 0);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 更换角色
        /// </summary>
        /// <param name="ids">成员ID集合</param>
        /// <param name="roleID">角色ID</param>
        public bool ChangeRole(List<string> ids, long roleID)
        {
            try
            {
                if (ids.Count == 0) { return false; }
                // The loop builds the same OR chain as Audit, but over the userid column of the
                // relation table.
                WhereList w = WhereList.Begin(Expression.WhereEqual("userid", ids[0]));
                for (int i = 1; i < ids.Count; i++)
                {
                    w = w.Or(Expression.WhereEqual("userid", ids[i]));
                }
                IORMSession orms = new ORMSessionManager();
                orms.BeginTransaction();
                // Only existing relation rows are changed, so a member with no relation row does
                // not gain one.
                orms.UpdateBys<UserRoleRelation>(
                        SetList.Begin(Expression.SetDefine("roleid=" + roleID)),
                        w);
                int result = orms.CommitTransaction(DBSource.MySql);
                return (result != 0);
            }
            catch
            {
                return false;
            }
        }
        #endregion
    }
}
