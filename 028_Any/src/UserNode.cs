using System;

namespace Any
{
    /// <summary>
    /// 用户模型
    /// </summary>
    [Serializable]
    public class UserNode
    {
        /// <summary>
        /// 默认构造
        /// </summary>
        public UserNode()
        { 
        }
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="user"></param>
        /// <param name="code"></param>
        public UserNode(string user, string code)
        {
            // Code holds the password as given, with no hashing here.
            User = user;
            Code = code;
        }

        /// <summary>
        /// 用户名
        /// </summary>
        public string User { get; set; }
        /// <summary>
        /// 用户密码
        /// </summary>
        public string Code { get; set; }
    }
}
