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
        /// Stops the engine: the site's settings and the plugin registry it has loaded are
        /// dropped, so the next request's start (FirstStart.Run) loads them anew.
        /// </summary>
        public static void Stop()
        {
            new GlobalContext().SysSetting = null;
            Any.Engine.PluginManager.ClearRegistry();
        }
    }
}
