using System;
using System.Reflection;
using Any.Com;
using Any.Engine;

namespace Any.Core.AOPProcessor
{
    /// <summary>
    /// Decides whether a permit call may be made: only when the signed-in user's role holds
    /// the right of that name, registered by the plugin whose namespace the permit class shares,
    /// and, for a right with a range, only for a value in it.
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
                UserRoleNode node = new PluginManager("Com_User").ExcuteMethod("GetRoleRights", pluginKey, method.Name) as UserRoleNode;
                // A right with a range (e.g. the catalogs of a role) lets through only the values listed; an empty list lets all.
                System.Collections.Generic.List<string> range = null == node || 1 != args.Length || string.IsNullOrEmpty(node.Range) ? null : Any.Helper.ConvertHelper.GetObjectFromJson<System.Collections.Generic.List<string>>(node.Range);
                return null != node && (null == range || 0 == range.Count || range.Contains(Convert.ToString(args[0])));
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
