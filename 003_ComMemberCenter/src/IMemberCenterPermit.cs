/*
 * Contract for two yes-or-no permission checks: browsing and creating.
 */
namespace Com_MemberCenter
{
    public interface IMemberCenterPermit
    {
        bool Browse();
        
        /// <summary>
        /// 创建权限
        /// </summary>
        /// <returns>是否可以创建</returns>
        bool Create();
    }
}
