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

        /// <summary>
        /// The full name of the object's class, namespace included.
        /// </summary>
        public static string GetClassNameSpace(object value)
        {
            return value.GetType().FullName;
        }

        /// <summary>
        /// The class of that full name from any loaded assembly, or null.
        /// </summary>
        public static System.Type GetType(string classNameSpace)
        {
            foreach (System.Reflection.Assembly assembly in System.AppDomain.CurrentDomain.GetAssemblies())
            {
                System.Type type = assembly.GetType(classNameSpace);
                if (null != type)
                {
                    return type;
                }
            }
            return null;
        }
    }
}
