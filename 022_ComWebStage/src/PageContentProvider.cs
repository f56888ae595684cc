using System;
using System.Collections.Generic;
using Any;
using Any.Core;
using Any.Core.ORM;
using Any.Engine;
using Any.Helper;
using Any.IO;
using Any.Model;

namespace Com_WebStage
{
    /// <summary>
    /// The desktop's contents: its plugins, the admin pages, what a user may not open, the
    /// welcome text and the update server's news.
    /// </summary>
    internal sealed class PageContentProvider
    {
        private readonly Dictionary<string, PluginContext> _PluginContext;
        private readonly string _ForbidPlugins;

        public PageContentProvider()
            : this(null, string.Empty)
        {
        }

        /// <summary>
        /// The desktop of the plugins given (null: every registered one) without the forbidden
        /// ones (plugin keys separated by ',').
        /// </summary>
        public PageContentProvider(Dictionary<string, PluginContext> pluginContext, string forbidPlugins)
        {
            _PluginContext = pluginContext;
            _ForbidPlugins = forbidPlugins ?? string.Empty;
        }

        /// <summary>
        /// The desktop as JSON: one entry (Key, Type, Name) per plugin, forbidden ones left out.
        /// </summary>
        public string ReadJson()
        {
            List<string> forbidden = new List<string>(_ForbidPlugins.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            List<Dictionary<string, string>> desktop = new List<Dictionary<string, string>>();
            foreach (PluginContext plugin in (_PluginContext ?? PluginManager.GetPluginContext()).Values)
            {
                if (forbidden.Exists(f => string.Equals(f.Trim(), plugin.Key, StringComparison.OrdinalIgnoreCase)))
                {
                    continue;
                }
                string name = plugin.Key;
                try
                {
                    name = Convert.ToString(new PluginManager(plugin.Key).ExcuteMethod("get_Name"));
                }
                catch (Exception)
                {
                    // A plugin that can't be made keeps its key as its name.
                }
                desktop.Add(new Dictionary<string, string> { { "Key", plugin.Key }, { "Type", plugin.Type }, { "Name", name } });
            }
            return ConvertHelper.GetJsonFromObject(desktop);
        }

        /// <summary>
        /// The admin pages (.aspx) of the site, as a JSON list of root-relative paths.
        /// </summary>
        public string GetAPages()
        {
            return ConvertHelper.GetJsonFromObject(IOHelper.GetAspxFromTheDirectory(string.Empty));
        }

        /// <summary>
        /// The plugins the user may not open, separated by ',': those that registered rights of
        /// which the user's role holds none. The Admin role holds them all.
        /// </summary>
        public string KmuserControl(int userId)
        {
            IORM orm = new ORMManager();
            List<UserRoleRelation> relations = orm.FindBy<UserRoleRelation>(DBSource.Master, Expression.WhereEqual("userid", userId), null);
            int roleId = 0 == relations.Count ? 0 : relations[0].RoleId;
            List<UserRole> roles = orm.FindBy<UserRole>(DBSource.Master, Expression.WhereKeyEqual(roleId), null);
            if (0 != roles.Count && string.Equals(AP.ROLE_ADMIN_NAME, roles[0].Name, StringComparison.OrdinalIgnoreCase))
            {
                return string.Empty;
            }
            List<int> held = orm.FindBy<UserRoleRights>(DBSource.Master, Expression.WhereEqual("roleid", roleId), null).ConvertAll(r => r.RightsId);
            List<string> allowed = new List<string>();
            List<string> forbidden = new List<string>();
            List<UserRoleRightsReg> regs = orm.FindAll<UserRoleRightsReg>(DBSource.Master);
            foreach (UserRoleRightsReg reg in regs)
            {
                if (held.Contains(reg.Id) && !allowed.Contains(reg.PluginKey))
                {
                    allowed.Add(reg.PluginKey);
                }
            }
            foreach (UserRoleRightsReg reg in regs)
            {
                if (!allowed.Contains(reg.PluginKey) && !forbidden.Contains(reg.PluginKey))
                {
                    forbidden.Add(reg.PluginKey);
                }
            }
            return string.Join(",", forbidden);
        }

        /// <summary>
        /// The welcome to the user with the time and address of the last sign-in; empty for an
        /// unknown user.
        /// </summary>
        public string WelcomeText(int userId)
        {
            List<User> users = new ORMManager().FindBy<User>(DBSource.Master, Expression.WhereKeyEqual(userId), null);
            if (0 == users.Count)
            {
                return string.Empty;
            }
            LangNode welcome = new LanguageProvider().GetLangList().Find(n => n.Key == AP.NODE_WELCOME);
            return string.Format("{0}, {1} ({2:yyyy-MM-dd HH:mm}, {3})", welcome.Name, users[0].Name,
                DateHelper.GetDateFromLong(users[0].LastTime), users[0].LastIp);
        }

        /// <summary>
        /// The update server's latest news for the update code: title, text and link (empty when
        /// the server gives none).
        /// </summary>
        public string[] GetLatestNews(string updateCode)
        {
            return LicenceServer.GetNews(updateCode) ?? new string[] { string.Empty, string.Empty, string.Empty };
        }
    }
}
