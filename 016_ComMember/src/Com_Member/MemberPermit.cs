using Any.Engine;
using Any.Model;

namespace Com_Member
{
    /// <summary>
    /// 会员管理 权限性
    /// </summary>
    public class MemberPermit : IMemberPermit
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
        /// 创建角色
        /// </summary>
        /// <returns>是否允许</returns>
        public bool CreateRole()
        {
            return true;
        }

        /// <summary>
        /// 修改角色
        /// </summary>
        /// <returns>是否允许</returns>
        public bool ModifyRole()
        {
            return true;
        }

        /// <summary>
        /// 审核会员
        /// </summary>
        /// <returns>是否允许</returns>
        public bool Audit()
        {
            return true;
        }

        /// <summary>
        /// 修改会员
        /// </summary>
        /// <returns>是否允许</returns>
        public bool Modify()
        {
            return true;
        }

        /// <summary>
        /// 删除会员
        /// </summary>
        /// <returns>是否允许</returns>
        public bool Delete()
        { 
            return true;
        }
    }
}
