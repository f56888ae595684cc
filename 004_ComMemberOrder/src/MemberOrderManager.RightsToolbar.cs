/*
 * Registers this plugin's four rights and its toolbar channels for the hosting stage, and declares
 * no top bar channel. Each right and each channel is built from fixed StringTable.al texts. The
 * lists are returned in the order the entries are added.
 */
using Any;
using Any.Com;
using Any.Model;
using Any.Engine;

namespace Com_MemberOrder
{
    /// <summary>
    /// 会员订单管理器 --权限与工具栏
    /// </summary>
    public partial class MemberOrderManager : IWebStageToolbar, IWebStageTopbar, ILang, IPlugin, IRights
    {
        /// <summary>
        /// 注册权限
        /// </summary>
        /// <returns>注册权限</returns>
        public RightsList RegRights()
        {
            // Each call returns a new list. All four entries use the module key "MemberOrder" and
            // two StringTable.al texts. Their order here is the order the host receives.
            RightsList rights = new RightsList();

            rights.Add(new Rights("MemberOrder", StringTable.al(-2081714645), StringTable.al(-2081714600)));
            rights.Add(new Rights("MemberOrder", StringTable.al(-2081714613), StringTable.al(-2081714568)));
            rights.Add(new Rights("MemberOrder", StringTable.al(-2081714581), StringTable.al(-2081714536)));
            rights.Add(new Rights("MemberOrder", StringTable.al(-2081714549), StringTable.al(-2081714504)));

            return rights;
        }
        #region IWebToolbarChannel Membership

        /// <summary>
        /// Defines the Topbar's channel.
        /// </summary>
        /// <returns>Topbar's channel</returns>
        public ChannelList RegTopbarChannel()
        {
            // Returning null rather than an empty list is how this plugin registers no top bar
            // channel.
            return null;
        }

        /// <summary>
        /// Defines the toolbar's channel.
        /// </summary>
        /// <returns> toolbar's channel</returns>
        public ChannelList RegToolbarChannel()
        {
            // Five toolbar channels, each built from two StringTable.al texts and a null third
            // argument. Adding, removing or reordering entries here changes what the host receives
            // in the same order.
            ChannelList channels = new ChannelList();
            channels.Add(new ChannelNode(StringTable.al(-2081714517), StringTable.al(-2081714466), null));
            channels.Add(new ChannelNode(StringTable.al(-2081714438), StringTable.al(-2081714449), null));
            channels.Add(new ChannelNode(StringTable.al(-2081714933), StringTable.al(-2081714882), null));
            channels.Add(new ChannelNode(StringTable.al(-2081714853), StringTable.al(-2081714866), null));
            channels.Add(new ChannelNode(StringTable.al(-2081714837), StringTable.al(-2081714786), null));
            return channels;
        }
        #endregion
    }
}
