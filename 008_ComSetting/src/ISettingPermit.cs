namespace Com_Setting
{
    /// <summary>
    /// 系统配置 权限: the rights SettingManager asks for through its permit proxy.
    /// </summary>
    public interface ISettingPermit
    {
        /// <summary>
        /// 浏览
        /// </summary>
        bool Browse();

        /// <summary>
        /// 保存
        /// </summary>
        bool Save();
    }
}
