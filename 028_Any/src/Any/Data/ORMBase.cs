using System;
using Any.Data.Entity;
using Any.Model;

namespace Any.Data
{
    /// <summary>
    /// Base of the ORM's builders: finds a model class by its full name and reads its table
    /// versions.
    /// </summary>
    public abstract class ORMBase
    {
        protected string _MainClassNameSpace;
        protected DbTableList _MainTables;

        protected DbTableList GetTableList(string classNameSpace)
        {
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(classNameSpace);
                if (type != null)
                {
                    return DbTableReader.Read(type);
                }
            }
            throw new TypeLoadException(classNameSpace);
        }
    }
}
