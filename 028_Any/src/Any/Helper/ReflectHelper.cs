namespace Any.Helper
{
    /// <summary>
    /// Names of classes as the plugin registry and the ORM store them.
    /// </summary>
    public static class ReflectHelper
    {
        /// <summary>
        /// The class's full name, namespace included.
        /// </summary>
        public static string GetClassNameSpace<T>()
        {
            return typeof(T).FullName;
        }
    }
}
