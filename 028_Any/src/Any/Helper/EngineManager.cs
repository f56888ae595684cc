namespace Any.Helper
{
    /// <summary>
    /// The engine's dealings with the licence server: activation and registration.
    /// </summary>
    public class EngineManager
    {
        private static bool _IsActive;

        /// <summary>
        /// Whether the licence server has accepted an activation code.
        /// </summary>
        internal static bool IsActive
        {
            get { return _IsActive; }
        }

        /// <summary>
        /// Sends the activation code to the licence server; the site is active only when the
        /// server accepts it.
        /// </summary>
        public static void SetActive(string code)
        {
            _IsActive = LicenceServer.Activate(code);
        }

        /// <summary>
        /// Starts the engine with the code: sends it to the licence server and restarts the
        /// application, so it starts anew.
        /// </summary>
        public static void Start(string code)
        {
            SetActive(code);
            Stop();
        }

        /// <summary>
        /// Restarts the application: the web host unloads it and starts it again at the next
        /// request; called within a request, a second later, so that its answer is sent first (Mono's
        /// host aborts the requests still running). Outside a web host there is nothing to restart.
        /// </summary>
        public static void Stop()
        {
            if (System.Web.Hosting.HostingEnvironment.IsHosted)
            {
                int wait = null == System.Web.HttpContext.Current ? 0 : 1000;
                System.Threading.ThreadPool.QueueUserWorkItem(state =>
                {
                    System.Threading.Thread.Sleep(wait);
                    System.Web.HttpRuntime.UnloadAppDomain();
                });
            }
        }

        /// <summary>
        /// Tells the update server this client skips the offered update; null when the server
        /// gives no answer, else [1] is "-1" when it took the notice.
        /// </summary>
        public static string[] IgnoreUpdate(string client)
        {
            return LicenceServer.IgnoreUpdate(client);
        }

        /// <summary>
        /// The update server's text about the new version; a refused call throws.
        /// </summary>
        public static string GetNewVerText()
        {
            string text = LicenceServer.GetNewVerText();
            if (null == text)
            {
                throw new System.Net.WebException("The update server refused the call.");
            }
            return text;
        }

        /// <summary>
        /// The update package: [0] the zip as base64, null when there is none to download.
        /// </summary>
        public static string[] GetUpdatePackage()
        {
            return LicenceServer.GetUpdatePackage();
        }

        /// <summary>
        /// A page of the template server's list: [0] the templates as JSON, [1] their total
        /// count ("-1": none); null when the server gives no answer.
        /// </summary>
        public static string[] GetTemplate(int pageSize, int pageIndex, int industryType, int checkPerfectCount, int[] dimensions, int maxPrice, int minPrice, string where)
        {
            return LicenceServer.GetTemplate(pageSize, pageIndex, industryType, checkPerfectCount, dimensions, maxPrice, minPrice, where);
        }

        /// <summary>
        /// Templates of the industry in random order, as GetTemplate gives them.
        /// </summary>
        public static string[] GetTemplateRandom(int industryType, int pageSize)
        {
            return LicenceServer.GetTemplateRandom(industryType, pageSize);
        }

        /// <summary>
        /// The template's package: [0] the zip as base64; null or empty when there is none.
        /// </summary>
        public static string[] GetTemplatePackage(int templateId, int type)
        {
            return LicenceServer.GetTemplatePackage(templateId, type);
        }

        /// <summary>
        /// Registers this site (its domain) with the registration server; true when accepted.
        /// </summary>
        public static bool RegistClient(string client, bool isUpdate)
        {
            return LicenceServer.RegistClient(client, isUpdate);
        }

        /// <summary>
        /// The engine's version (the version of the assembly the engine is built into), by part.
        /// </summary>
        public int SoftMajor
        {
            get { return typeof(EngineManager).Assembly.GetName().Version.Major; }
        }

        public int SoftMinor
        {
            get { return typeof(EngineManager).Assembly.GetName().Version.Minor; }
        }

        public int SoftBuild
        {
            get { return typeof(EngineManager).Assembly.GetName().Version.Build; }
        }

        public int SoftRevision
        {
            get { return typeof(EngineManager).Assembly.GetName().Version.Revision; }
        }
    }
}
