using Any.Core.AOPProcessor;

namespace Com_PersonalSettings
{
    /// <summary>
    /// 个人设置组件接口
    /// </summary>
    [PermissionProcessor]
    public interface IPersonalSettingsPermit
    {
        /// <summary>
        /// 浏览
        /// </summary>
        /// <returns></returns>
        bool Browse();
        bool Save();
    }
}
