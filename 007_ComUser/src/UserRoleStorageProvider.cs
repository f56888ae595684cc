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

            UserRoleRightsReg reg = orm.FindBy<UserRoleRightsReg>(DBSource.Master,
                Expression.WhereEqual("pluginkey", pluginName), Expression.OrderAsc(CommonConfig.SYS_DBFIELD_ID))
                .Find(r => string.Equals(r.Name, methodName, StringComparison.OrdinalIgnoreCase)
                    || (null != r.Name && r.Name.EndsWith("_" + methodName, StringComparison.OrdinalIgnoreCase)));
            if (null == reg)
            {
                return null;
            }
            List<UserRoleRights> held = orm.FindBys<UserRoleRights>(DBSource.Master,
                WhereList.Begin(Expression.WhereEqual("roleid", node.RoleId)).And(Expression.WhereEqual("rightsid", reg.Id)), null);
            if (0 == held.Count)
            {
                return null;
            }
            node.RightsName = reg.Name;
            node.Number = held[0].Number;
            node.Range = held[0].Range;
            node.IsLessThan = held[0].IsLessThan;
            return node;
        }
    }
}
