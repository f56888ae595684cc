using System;
using System.Collections.Generic;
using System.Reflection;
using Any.Com;
using Any.Core.ORM;
using Any.Engine;
using Any.Helper;
using Any.Model;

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
                // Any right opens a method that no right names only where the plugin's rights name none of the
                // permit's methods; else (011 names Browse, Create and Modify, not Delete) it is the Admin role's only.
                List<UserRoleRightsReg> regs = null == node || Names(node.RightsName, method.Name) ? null : new ORMManager().FindBy<UserRoleRightsReg>(DBSource.Master, Expression.WhereEqual("pluginkey", pluginKey), null);
                if (null != regs && Array.Exists(method.DeclaringType.GetMethods(), m => regs.Exists(r => Names(r.Name, m.Name))))
                {
                    return false;
                }
                // A right with a range (e.g. the catalogs of a role) lets through only the values listed; an empty list lets all.
                List<string> range = null == node || 1 != args.Length || string.IsNullOrEmpty(node.Range) ? null : ConvertHelper.GetObjectFromJson<List<string>>(node.Range);
                return null != node && (null == range || 0 == range.Count || range.Contains(Convert.ToString(args[0])));
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Whether the right's name names the method ("Browse", "X_Browse"), as 007's UserRoleStorageProvider reads it.</summary>
        private static bool Names(string right, string method)
        {
            return string.Equals(right, method, StringComparison.OrdinalIgnoreCase) || (null != right && right.EndsWith("_" + method, StringComparison.OrdinalIgnoreCase));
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
