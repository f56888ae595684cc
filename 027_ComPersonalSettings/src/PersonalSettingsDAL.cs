using Any.Core;
using Any.Core.ORM;
using Any.Model;

namespace Any.DAL
{
    /// <summary>
    /// The personal settings' writes to the user database.
    /// </summary>
    public class PersonalSettingsDAL
    {
        /// <summary>
        /// Writes by the user's id only the columns its caller names (the ones it changed), so that
        /// an audit, a forbid or a password reset made meanwhile stays; true when the row was found.
        /// </summary>
        public bool UpdateUser(User user, params string[] columns)
        {
            IORMSession session = new ORMSessionManager();
            session.BeginTransaction();
            foreach (string column in columns)
            {
                session.UpdateBy<User>(new SetNode(column, typeof(User).GetProperty(column).GetValue(user, null)), Expression.WhereKeyEqual(user.Id));
            }
            return 0 < session.CommitTransaction(DBSource.Master);
        }
    }
}
