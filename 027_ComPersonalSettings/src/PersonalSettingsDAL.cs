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
            return new Com_User.UserManageProvider().UpdateDynKey(user, columns);
        }
    }
}
