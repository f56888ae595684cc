namespace Any.Com
{
    /// <summary>
    /// A right the signed-in user's role holds: the role, the registered right and the number
    /// or values the role was given with it.
    /// </summary>
    public class UserRoleNode
    {
        public int RoleId { get; set; }

        public string RoleName { get; set; }

        public string PluginKey { get; set; }

        /// <summary>The right's name as the plugin registered it.</summary>
        public string RightsName { get; set; }

        public int Number { get; set; }

        /// <summary>The allowed values as a JSON list; empty allows all.</summary>
        public string Range { get; set; }

        public int IsLessThan { get; set; }
    }
}
