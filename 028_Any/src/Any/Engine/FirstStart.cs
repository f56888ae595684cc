using System;
using System.Collections.Generic;
using System.Reflection;
using Any.Core;
using Any.Core.ORM;
using Any.DB;
using Any.IO;
using Any.Model;

namespace Any.Engine
{
    /// <summary>
    /// The engine's first start: while the plugin registry is empty, every plugin class in this
    /// build is registered under its namespace, installed, brought to the version whose update
    /// step seeds its data, and its rights are entered in the rights register.
    /// </summary>
    public static class FirstStart
    {
        /// <summary>
        /// The version each plugin is registered at, where its Update seeds data for it.
        /// </summary>
        private static readonly Dictionary<string, string> _Versions = new Dictionary<string, string>
        {
            { "Com_User", "1.0.0.1" }
        };

        private static readonly HashSet<string> _Done = new HashSet<string>();

        /// <summary>
        /// Loads the site's settings while none are loaded, sets the plugins' language, and runs
        /// the first start once for the system database, when its registry is empty.
        /// </summary>
        public static void Run()
        {
            LoadSetting();
            SetCulture();
            lock (_Done)
            {
                string db = new DALManager().SysDBConnectionString;
                if (_Done.Contains(db))
                {
                    return;
                }
                if (0 == PluginManager.Registry().Count)
                {
                    Install();
                }
                _Done.Add(db);
            }
        }

        /// <summary>
        /// While the site's settings are not loaded, loads them from the settings row, once the
        /// site's registration has written it, and the set-up wizard's InitMode from SoftConfig row 1.
        /// </summary>
        private static void LoadSetting()
        {
            GlobalContext context = new GlobalContext();
            if (null == context.SysSetting)
            {
                List<CompanySetting> settings = new ORMManager().FindAll<CompanySetting>(DBSource.Default);
                if (0 != settings.Count)
                {
                    context.SysSetting = settings[0];
                }
                List<SoftConfig> configs = new ORMManager().FindBy<SoftConfig>(DBSource.Default, Expression.WhereKeyEqual(1), null);
                if (0 != configs.Count)
                {
                    context.InitMode = configs[0].InitMode;
                }
            }
        }

        /// <summary>
        /// Gives every language plugin (ILang) in this build the site's language (the settings'
        /// SoftLan, which 008's Save sets; else SysLan, "cn" until set) when it is not the one
        /// given last (SysLanOld).
        /// </summary>
        private static void SetCulture()
        {
            GlobalContext context = new GlobalContext();
            string lang = null != context.SysSetting && !string.IsNullOrEmpty(context.SysSetting.SoftLan) ? context.SysSetting.SoftLan
                : string.IsNullOrEmpty(context.SysLan) ? "cn" : context.SysLan;
            lock (_Done)
            {
                if (lang == context.SysLanOld)
                {
                    return;
                }
                foreach (Type type in typeof(FirstStart).Assembly.GetTypes())
                {
                    if (type.IsClass && !type.IsAbstract && typeof(ILang).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
                    {
                        Step(type.Namespace, "SetCulture " + lang, () => ((ILang)Activator.CreateInstance(type)).SetCulture(lang));
                    }
                }
                context.SysLanOld = lang;
            }
        }

        private static void Install()
        {
            List<Type> types = new List<Type>();
            foreach (Type type in typeof(FirstStart).Assembly.GetTypes())
            {
                if (type.IsClass && !type.IsAbstract && typeof(IPlugin).IsAssignableFrom(type)
                    && type.Namespace != null && type.GetConstructor(Type.EmptyTypes) != null)
                {
                    types.Add(type);
                }
            }
            types.Sort((a, b) => string.CompareOrdinal(a.FullName, b.FullName));

            IORM orm = new ORMManager();
            int sort = 0;
            foreach (Type type in types)
            {
                string key = type.Namespace;
                string version;
                if (!_Versions.TryGetValue(key, out version))
                {
                    version = "1.0.0.0";
                }
                IPlugin plugin = (IPlugin)Activator.CreateInstance(type);
                Step(key, "Install", plugin.Install);
                if (_Versions.ContainsKey(key))
                {
                    Step(key, "Update " + version, () => plugin.Update(version));
                }
                IRights rights = plugin as IRights;
                if (null != rights)
                {
                    Step(key, "RegRights", () => RegRights(orm, key, rights));
                }
                orm.Save<SoftPlugins>(DBSource.SysDB, new SoftPlugins(0, ++sort, plugin is IMod && Answers(type, "GetMods") ? "CMOD" : Answers(type, "RegistModulesAll") ? "COM" : string.Empty, key,
                    key, type.Assembly.GetName().Name + ".dll", type.FullName, 0, string.Empty, string.Empty,
                    DateTime.Now.ToString("yyyy-MM-dd"), string.Empty, string.Empty, version, null == rights ? 0 : 1));
            }
            GlobalContext context = new GlobalContext();
            orm.Save<SoftConfig>(DBSource.Default, new SoftConfig { EngineVersion = context.SysVer, InitMode = context.InitMode });
            PluginManager.ClearRegistry();
        }

        private static void RegRights(IORM orm, string key, IRights plugin)
        {
            RightsList list = plugin.RegRights();
            if (null == list)
            {
                return;
            }
            foreach (Rights right in list)
            {
                orm.Save<UserRoleRightsReg>(DBSource.Master,
                    new UserRoleRightsReg(0, key, right.Name, right.Desc, right.Type, right.DefaultValue));
            }
        }

        /// <summary>
        /// Whether the plugin answers the module loaders' call of that name (no arguments, a list
        /// of ModuleNode): 020's loader asks CMOD plugins for GetMods, 021's COM plugins for
        /// RegistModulesAll. A plugin that answers neither is entered under no type, so it is
        /// still found by its key but neither loader asks it.
        /// </summary>
        private static bool Answers(Type type, string method)
        {
            MethodInfo found = type.GetMethod(method, Type.EmptyTypes);
            return null != found && typeof(List<ModuleNode>) == found.ReturnType;
        }

        /// <summary>
        /// Runs one step of a plugin's start; a step that fails is logged and the start goes on.
        /// </summary>
        private static void Step(string key, string step, Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                ILog log = new LogManager();
                log.Append(string.Format("First start: {0} of {1} failed: {2}", step, key, ex.Message), LogLevel.Exception);
            }
        }
    }
}
