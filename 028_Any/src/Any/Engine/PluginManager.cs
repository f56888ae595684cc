using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Web;
using Any.Core;
using Any.DB;
using Any.Helper;
using Any.IO;
using Any.Model;
using Newtonsoft.Json;

namespace Any.Engine
{
    /// <summary>
    /// Calls a registered plugin by its key: the plugin registry (system_soft_plugins) names the
    /// class; each PluginManager holds a new instance of it and calls its methods by name.
    /// </summary>
    public class PluginManager
    {
        private static List<SoftPlugins> _Registry;
        private static string _RegistryDb;
        private static readonly object _Lock = new object();

        private readonly object _Plugin;

        /// <summary>
        /// Finds the plugin by its key (case ignored). A key the registry doesn't hold, or whose
        /// class is not in the build, throws KeyNotFoundException.
        /// </summary>
        public PluginManager(string key)
        {
            SoftPlugins row = Find(key);
            Type type = row == null ? null : FindType(row.ClassNameSpace);
            if (type == null)
            {
                throw new KeyNotFoundException(string.Format("No plugin is registered under the key '{0}'.", key));
            }
            _Plugin = Activator.CreateInstance(type);
        }

        /// <summary>
        /// Calls the plugin's public method of that name that takes as many arguments as given
        /// (null: none; a generic one with object for its type parameters) and returns its result. A text argument for a parameter of another type
        /// is converted: numbers and flags as written, other types from JSON.
        /// </summary>
        public object ExcuteMethod(string methodName, params object[] args)
        {
            args = args ?? new object[0];
            MethodInfo method = null;
            foreach (MethodInfo m in _Plugin.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                if (m.Name == methodName && m.GetParameters().Length == args.Length)
                {
                    method = m;
                    break;
                }
            }
            if (method == null)
            {
                throw new MissingMethodException(_Plugin.GetType().FullName, methodName);
            }
            if (method.IsGenericMethodDefinition)
            {
                // A generic method is called with object for each of its type parameters.
                method = method.MakeGenericMethod(Array.ConvertAll(method.GetGenericArguments(), t => typeof(object)));
            }
            ParameterInfo[] parms = method.GetParameters();
            object[] values = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                values[i] = ToParameter(args[i], parms[i].ParameterType);
            }
            try
            {
                return method.Invoke(_Plugin, values);
            }
            catch (TargetInvocationException ex)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        /// <summary>
        /// Calls the method like ExcuteMethod and drops its result.
        /// </summary>
        public void ExcuteMethodNone(string methodName, params object[] args)
        {
            ExcuteMethod(methodName, args);
        }

        private static object ToParameter(object arg, Type type)
        {
            string text = arg as string;
            if (text == null || type == typeof(string) || type == typeof(object))
            {
                return arg;
            }
            Type plain = Nullable.GetUnderlyingType(type) ?? type;
            if (plain.IsEnum)
            {
                return Enum.Parse(plain, text, true);
            }
            if (plain.IsPrimitive || plain == typeof(decimal) || plain == typeof(DateTime))
            {
                return Convert.ChangeType(text, plain, CultureInfo.InvariantCulture);
            }
            return JsonConvert.DeserializeObject(text, type);
        }

        /// <summary>
        /// Every registered plugin by key, with its key and kind.
        /// </summary>
        public static Dictionary<string, PluginContext> GetPluginContext()
        {
            Dictionary<string, PluginContext> plugins = new Dictionary<string, PluginContext>();
            foreach (SoftPlugins row in Registry())
            {
                plugins[row.Key] = new PluginContext(row.Key, row.Type);
            }
            return plugins;
        }

        /// <summary>
        /// The registry key of the plugin whose class shares the given class's namespace, or null.
        /// </summary>
        internal static string GetKeyOf(Type type)
        {
            foreach (SoftPlugins row in Registry())
            {
                if (type.Namespace != null && row.ClassNameSpace != null && row.ClassNameSpace.StartsWith(type.Namespace + ".", StringComparison.Ordinal)
                    && row.ClassNameSpace.IndexOf('.', type.Namespace.Length + 1) < 0)
                {
                    return row.Key;
                }
            }
            return null;
        }

        /// <summary>
        /// Whether this copy is registered with the licence server; it is only when the server has
        /// accepted an activation.
        /// </summary>
        public static bool IsRegPass
        {
            get { return EngineManager.IsActive; }
        }

        /// <summary>
        /// The request's cookies as one text: "name=value; name2=value2". Empty outside a request.
        /// </summary>
        public static string GetCookies()
        {
            HttpContext context = HttpContext.Current;
            if (context == null)
            {
                return string.Empty;
            }
            HttpCookieCollection cookies = context.Request.Cookies;
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < cookies.Count; i++)
            {
                text.Append(i == 0 ? "" : "; ").Append(cookies[i].Name).Append('=').Append(cookies[i].Value);
            }
            return text.ToString();
        }

        /// <summary>
        /// Sends the cookies to the client, kept for the given minutes; the rest of this request
        /// sees them too.
        /// </summary>
        public static void SetCookies(Dictionary<string, string> cookies, int minutes)
        {
            HttpContext context = HttpContext.Current;
            if (context == null)
            {
                return;
            }
            foreach (KeyValuePair<string, string> pair in cookies)
            {
                HttpCookie cookie = new HttpCookie(pair.Key, pair.Value);
                cookie.Expires = DateTime.Now.AddMinutes(minutes);
                cookie.HttpOnly = true;
                context.Response.Cookies.Set(cookie);
                context.Request.Cookies.Set(new HttpCookie(pair.Key, pair.Value));
            }
        }

        private static SoftPlugins Find(string key)
        {
            return string.IsNullOrEmpty(key) ? null
                : Registry().Find(p => string.Equals(p.Key, key, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The plugin class of that full name in the assemblies loaded, or null.
        /// </summary>
        private static Type FindType(string className)
        {
            if (string.IsNullOrEmpty(className))
            {
                return null;
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(className);
                if (type != null && typeof(IPlugin).IsAssignableFrom(type) && !type.IsAbstract)
                {
                    return type;
                }
            }
            return null;
        }

        /// <summary>
        /// The registry rows, read once from the system database and kept until the registry
        /// changes or the system database is another.
        /// </summary>
        internal static List<SoftPlugins> Registry()
        {
            lock (_Lock)
            {
                string db = new DALManager().SysDBConnectionString;
                if (_Registry == null || _RegistryDb != db)
                {
                    IORM orm = new ORMManager();
                    _Registry = orm.FindAll<SoftPlugins>(DBSource.SysDB);
                    _RegistryDb = db;
                }
                return _Registry;
            }
        }

        internal static void ClearRegistry()
        {
            lock (_Lock)
            {
                _Registry = null;
            }
        }
    }
}
