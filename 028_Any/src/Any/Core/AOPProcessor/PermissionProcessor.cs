using System;
using System.Reflection;
using Any.Com;
using Any.Engine;

namespace Any.Core.AOPProcessor
{
    /// <summary>
    /// Decides whether a permit call may be made: only when the signed-in user's role holds
    /// the right of that name, registered by the plugin whose namespace the permit class shares.
    /// The user plugin (Com_User) answers which rights the role holds.
    /// </summary>
    public class PermissionProcessor
    {
        public virtual bool IsAllowed(object target, MethodInfo method, object[] args)
        {
            try
            {
                string pluginKey = PluginManager.GetKeyOf(target.GetType());
                if (null == pluginKey)
                {
                    return false;
                }
                return null != new PluginManager("Com_User").ExcuteMethod("GetRoleRights", pluginKey, method.Name) as UserRoleNode;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Marks a permit interface whose calls go through the PermissionProcessor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class)]
    public sealed class PermissionProcessorAttribute : System.Attribute
    {
    }
}
