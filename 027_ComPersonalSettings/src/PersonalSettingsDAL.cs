using Any.Core;
using Any.Model;

namespace Any.DAL
{
    /// <summary>
    /// The personal settings' writes to the user database.
    /// </summary>
    public class PersonalSettingsDAL
    {
        /// <summary>
        /// Writes the user's row as the object holds it; true when the row was found.
        /// </summary>
        public bool UpdateUser(User user)
        {
            IORM orm = new ORMManager();
            return 0 < orm.Update<User>(DBSource.Master, user);
        }
    }
}
