namespace Com_OrderSetting
{
    /// <summary>
    /// The settings plugin's tag and the paths of its resources.
    /// </summary>
    public partial class OrderSettingManager
    {
        /// <summary>The plugin's tag, its key.</summary>
        public static string Tag { get { return Lang.Key; } }

        /// <summary>The folder of the plugin's Style.css.</summary>
        private string PathResource { get { return "Plugins/Component/Com_OrderSetting/"; } }

        /// <summary>The folder of the plugin's scripts (menu.js) and styles.</summary>
        private string PathScriptCss { get { return "Plugins/Component/Com_OrderSetting/Css"; } }

        private string PathScriptJs { get { return "Plugins/Component/Com_OrderSetting/Js"; } }
    }
}
