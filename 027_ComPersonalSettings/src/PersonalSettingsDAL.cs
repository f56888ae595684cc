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
        /// Writes by the user's id the columns the settings change (password with its dynamic key,
        /// e-mail), so that an audit or forbid set meanwhile stays; true when the row was found.
        /// </summary>
        public bool UpdateUser(User user)
        {
            IORMSession session = new ORMSessionManager();
            session.BeginTransaction();
            session.UpdateBy<User>(new SetNode("Password", user.Password), Expression.WhereKeyEqual(user.Id));
            session.UpdateBy<User>(new SetNode("DynamicKey", user.DynamicKey), Expression.WhereKeyEqual(user.Id));
            session.UpdateBy<User>(new SetNode("Email1", user.Email1), Expression.WhereKeyEqual(user.Id));
            return 0 < session.CommitTransaction(DBSource.Master);
        }
    }
}
