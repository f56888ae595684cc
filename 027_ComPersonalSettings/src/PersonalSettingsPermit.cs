namespace Com_PersonalSettings
{
    /// <summary>
    /// The personal settings' permit. Its answers stand behind the permission proxy, which lets a
    /// call through only when the signed-in user's role holds the right.
    /// </summary>
    public class PersonalSettingsPermit : IPersonalSettingsPermit
    {
        public bool Browse()
        {
            return true;
        }

        public bool Save()
        {
            return true;
        }
    }
}
