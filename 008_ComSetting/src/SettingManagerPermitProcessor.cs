namespace Com_Setting
{
    /// <summary>
    /// 系统配置 权限: the permit behind SettingManager's proxy. Each right is granted here; the
    /// proxy's PermissionProcessor refuses it first when the user's role does not hold it.
    /// </summary>
    public class SettingManagerPermitProcessor : ISettingPermit
    {
        /// <summary>
        /// 浏览
        /// </summary>
        /// <returns>是否允许</returns>
        public bool Browse()
        {
            return true;
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <returns>是否允许</returns>
        public bool Save()
        {
            return true;
        }
    }
}
