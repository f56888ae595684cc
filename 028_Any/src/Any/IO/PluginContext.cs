namespace Any.IO
{
    /// <summary>
    /// A registered plugin as other plugins see it: its key and its kind ("COM" for a
    /// component, "CMOD" for a content-module plugin, each listing its modules; empty for the rest).
    /// </summary>
    public class PluginContext
    {
        public PluginContext(string key, string type)
        {
            Key = key;
            Type = type;
        }

        public string Key { get; private set; }

        public string Type { get; private set; }
    }
}
