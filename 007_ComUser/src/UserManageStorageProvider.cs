using System;
using System.Collections.Generic;
using Any.Engine;
using Any.Model;

namespace Com_User
{
    /// <summary>
    /// The users online, by passport (name, case ignored), kept in the process.
    /// </summary>
    public static class UserManageStorageProvider
    {
        private static readonly Dictionary<string, User> m_online = new Dictionary<string, User>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Puts the user online. A user already online who comes with a new dynamic key has signed
        /// in again from another client (Login): that client is signed on as SetOnLineUser does it.
        /// </summary>
        public static void AddOnLine(string passport, User user)
        {
            User online = GetOnLineUser(passport);
            lock (m_online)
            {
                m_online[passport] = user;
            }
            if (null != online && online.DynamicKey != user.DynamicKey)
            {
                SetOnLineUser(user.Name, user);
            }
        }

        /// <summary>
        /// Signs the user on for this client: puts the user online and sends the passport and
        /// dynamic-key cookies, kept for a year.
        /// </summary>
        public static void SetOnLineUser(string name, User user)
        {
            AddOnLine(name, user);
            Dictionary<string, string> cookies = new Dictionary<string, string>();
            cookies.Add(CommonConfig.SYS_PASSPORT, name);
            cookies.Add(CommonConfig.SYS_PASSPORT_DYNKEY, user.DynamicKey);
            PluginManager.SetCookies(cookies, 1440 * 365);
        }

        public static User GetOnLineUser(string passport)
        {
            lock (m_online)
            {
                User user;
                return m_online.TryGetValue(passport, out user) ? user : null;
            }
        }

        public static bool HasOnLine(string passport)
        {
            lock (m_online)
            {
                return m_online.ContainsKey(passport);
            }
        }

        public static void RemoveOnLine(string passport)
        {
            lock (m_online)
            {
                m_online.Remove(passport);
            }
        }
    }
}
