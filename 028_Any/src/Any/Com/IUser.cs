using Any.Model;

namespace Any.Com
{
    /// <summary>
    /// The signed-in user, as other plugins ask for it. Without a passport the one in the
    /// request's cookies is meant. Com_User.UserManager implements it.
    /// </summary>
    public interface IUser
    {
        User GetUser();

        User GetUser(string passport);

        /// <summary>The user in the online list, without checking the sign-in.</summary>
        User GetUserOnline();

        User GetUserOnline(string passport);

        bool IsLogin();

        bool IsLogin(string passport);
    }
}
