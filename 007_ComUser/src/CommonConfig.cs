namespace Com_User
{
    /// <summary>
    /// Names the user plugin shares: the user table's columns it queries and its sign-in
    /// cookies.
    /// </summary>
    public static class CommonConfig
    {
        public static string SYS_DBFIELD_ID { get { return "id"; } }

        public static string SYS_DBFIELD_NAME { get { return "name"; } }

        public static string SYS_DBFIELD_EMAIL { get { return "email1"; } }

        /// <summary>The cookie holding the signed-in user's name.</summary>
        public static string SYS_PASSPORT { get { return "passport"; } }

        /// <summary>The cookie holding the user's current dynamic key.</summary>
        public static string SYS_PASSPORT_DYNKEY { get { return "passport_dynkey"; } }
    }
}
