namespace Com_OrderSetting
{
    /// <summary>
    /// The settings page's rights. Both answer yes; the permission proxy around this object
    /// decides by the signed-in user's role.
    /// </summary>
    public class OrderSettingPermit : IOrderSettingPermit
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
