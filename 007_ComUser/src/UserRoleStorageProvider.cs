using System;
using System.Collections.Generic;
using Any.Com;
using Any.Core;
using Any.Core.ORM;
using Any.Model;

namespace Com_User
{
    /// <summary>
    /// Answers which rights the signed-in user's role holds.
    /// </summary>
    public static class UserRoleStorageProvider
    {
        /// <summary>
        /// The role's hold on the plugin's right for the method, or null when no user is signed
        /// in or the role doesn't hold it. The right for a method is the one registered under
        /// the method's name, or under a name ending in "_" and it ("permit_site_browse" for
        /// Browse). The Admin role holds every right.
        /// </summary>
        public static UserRoleNode GetRoleRights(string pluginName, string methodName)
        {
            User user = new UserManager().GetUser();
            if (null == user)
            {
                return null;
            }
            IORM orm = new ORMManager();
            List<UserRoleRelation> relations = orm.FindBy<UserRoleRelation>(DBSource.Master,
                Expression.WhereEqual("userid", user.Id), Expression.OrderAsc(CommonConfig.SYS_DBFIELD_ID));
            if (0 == relations.Count)
            {
                return null;
            }
            List<UserRole> roles = orm.FindBy<UserRole>(DBSource.Master, Expression.WhereKeyEqual(relations[0].RoleId), null);
            if (0 == roles.Count)
            {
                return null;
            }
            UserRoleNode node = new UserRoleNode();
            node.RoleId = roles[0].Id;
            node.RoleName = roles[0].Name;
            node.PluginKey = pluginName;
            node.RightsName = methodName;
            if (string.Equals("Admin", roles[0].Name, StringComparison.OrdinalIgnoreCase))
            {
                return node;
            }

            // A right that names the method ("Browse", "X_Browse") decides it; a plugin whose
            // rights name none of its permit methods is opened by any of its rights.
            List<UserRoleRightsReg> regs = orm.FindBy<UserRoleRightsReg>(DBSource.Master,
                Expression.WhereEqual("pluginkey", pluginName), Expression.OrderAsc(CommonConfig.SYS_DBFIELD_ID));
            List<UserRoleRightsReg> named = regs.FindAll(r => string.Equals(r.Name, methodName, StringComparison.OrdinalIgnoreCase)
                || (null != r.Name && r.Name.EndsWith("_" + methodName, StringComparison.OrdinalIgnoreCase)));
            UserRoleRights right = null;
            UserRoleRightsReg reg = (0 == named.Count ? regs : named).Find(r => null != (right = orm.FindBys<UserRoleRights>(DBSource.Master,
                WhereList.Begin(Expression.WhereEqual("roleid", node.RoleId)).And(Expression.WhereEqual("rightsid", r.Id)), null).Find(h => true)));
            if (null == reg)
            {
                return null;
            }
            node.RightsName = reg.Name;
            node.Number = right.Number;
            node.Range = right.Range;
            node.IsLessThan = right.IsLessThan;
            return node;
        }
    }
}
