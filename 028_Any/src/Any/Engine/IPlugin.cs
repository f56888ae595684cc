namespace Any.Engine
{
    /// <summary>
    /// A plugin the engine registers, installs and calls by name.
    /// </summary>
    public interface IPlugin
    {
        string Name { get; }

        /// <summary>Creates the plugin's tables; run once at first start.</summary>
        void Install();

        void Uninstall();

        /// <summary>Brings the plugin's data up to the given version.</summary>
        void Update(string version);
    }
}
