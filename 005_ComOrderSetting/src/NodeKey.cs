namespace Com_OrderSetting
{
    /// <summary>
    /// The settings plugin's texts. The rights' names are keys of Lang's lists and end in the
    /// permit method they allow; the others are shown as they are.
    /// </summary>
    internal static class NodeKey
    {
        public static string Menu_OrderSetting { get { return "订单设置"; } }

        public static string Menu_Rights_Browse { get { return "Com_OrderSetting_Browse"; } }

        public static string Menu_Rights_Save { get { return "Com_OrderSetting_Save"; } }

        /// <summary>A failed save, for the log; {0} is the error.</summary>
        public static string Tips_1 { get { return "订单设置保存出错：{0}"; } }

        public static string Tips_2 { get { return "保存成功"; } }

        /// <summary>A failed install; {0} is the plugin's name, {1} the error.</summary>
        public static string Tips_12 { get { return "{0}安装失败：{1}"; } }

        /// <summary>Signed in, without the right.</summary>
        public static string Tips_15 { get { return "您没有操作权限"; } }

        public static string Tips_18 { get { return "保存失败"; } }

        public static string Tips_19 { get { return "保存出错"; } }

        /// <summary>Not signed in.</summary>
        public static string Tips_25 { get { return "您还没有登录，请先登录"; } }
    }
}
