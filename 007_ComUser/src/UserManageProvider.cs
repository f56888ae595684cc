using System;
using System.Collections.Generic;
using System.Web;
using Any.Core;
using Any.Core.ORM;
using Any.Helper;
using Any.Model;

namespace Com_User
{
    /// <summary>
    /// The user plugin's reads and writes of users in the user database.
    /// </summary>
    public class UserManageProvider
    {
        private readonly IORM m_orm = new ORMManager();

        /// <summary>
        /// The user of that name, the case aside (Regist keeps names lower-cased, MailActivate looks them
        /// up so, and a member signs in with the name as typed), or null.
        /// </summary>
        public User GetUser(string passport)
        {
            if (string.IsNullOrEmpty(passport))
            {
                return null;
            }
            return m_orm.FindBy<User>(DBSource.Master, null, Expression.OrderAsc(CommonConfig.SYS_DBFIELD_ID))
                .Find(user => string.Equals(user.Name, passport, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Saves a new user in the role, with its (empty) details as 016 and 022 save them. The user waits for an audit (AuditType 0) when the site
        /// verifies new accounts or an e-mail key must be confirmed first; else it is active (1).
        /// </summary>
        public bool Regist(string userName, string userEmail, string md5Password, int roleId, int needVerify, string md5Email, ref User newUser)
        {
            HttpContext context = HttpContext.Current;
            User user = new User(0, userName, md5Password, userEmail,
                null == context ? string.Empty : context.Request.UserHostAddress, DateHelper.GetLongFromDate(DateTime.Now));
            user.AuditType = (1 == needVerify || !string.IsNullOrEmpty(md5Email)) ? 0 : 1;
            user.EmailKey = md5Email;
            user.Id = m_orm.Save<User>(DBSource.Master, user);
            if (0 >= user.Id)
            {
                return false;
            }
            m_orm.Save<UserRoleRelation>(DBSource.Master, new UserRoleRelation(0, user.Id, roleId));
            m_orm.Save<UserDetail>(DBSource.Master, new UserDetail(0, user.Id, string.Empty, string.Empty));
            newUser = user;
            return true;
        }

        /// <summary>
        /// Writes by the user's id only the columns its caller names (the ones it changed), so that
        /// an audit, a forbid or another client's change made meanwhile stays; true when the row was found.
        /// </summary>
        public bool UpdateDynKey(User user, params string[] columns)
        {
            IORMSession session = new ORMSessionManager();
            session.BeginTransaction();
            foreach (string column in columns)
            {
                session.UpdateBy<User>(new SetNode(column, typeof(User).GetProperty(column).GetValue(user, null)), Expression.WhereKeyEqual(user.Id));
            }
            return 0 < session.CommitTransaction(DBSource.Master);
        }

        /// <summary>
        /// Marks the user's account audited and its e-mail key used.
        /// </summary>
        public bool UpdateAuditType(string passport)
        {
            IORMSession session = new ORMSessionManager();
            session.BeginTransaction();
            session.UpdateBy<User>(new SetNode("AuditType", 1), Expression.WhereEqual(CommonConfig.SYS_DBFIELD_NAME, passport));
            session.UpdateBy<User>(new SetNode("EmailKey", string.Empty), Expression.WhereEqual(CommonConfig.SYS_DBFIELD_NAME, passport));
            return 0 < session.CommitTransaction(DBSource.Master);
        }

        /// <summary>
        /// Removes the user and its role.
        /// </summary>
        public void DeleteUser(User user)
        {
            IORMSession session = new ORMSessionManager();
            session.BeginTransaction();
            session.RemoveBy<UserRoleRelation>(Expression.WhereEqual("userid", user.Id));
            session.RemoveBy<User>(Expression.WhereKeyEqual(user.Id));
            session.CommitTransaction(DBSource.Master);
        }
    }
}
