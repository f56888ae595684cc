/*
 * Implements the permission contract with no state and no conditions, so browsing and creating are
 * both granted to every caller.
 */
namespace Com_MemberCenter
{
    public class MemberCenterPermit:IMemberCenterPermit
    {
        #region 初始化

        /// <summary>
        /// 构造函数
        /// </summary>
        public MemberCenterPermit()
        { 
        }

        #endregion

        #region 操作权限
        
        /// <summary>
        /// 浏览权限
        /// </summary>
        /// <returns>是否可以浏览</returns>
        public bool Browse()
        {
            // Grants browsing without looking at any user or context.
            return true;
        }

        /// <summary>
        /// 创建权限
        /// </summary>
        /// <returns>是否可以创建</returns>
        public bool Create()
        {
            // Works like Browse and returns true whatever the caller.
            return true;
        }
        #endregion
    }
}
