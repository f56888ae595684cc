using System;
using System.Collections.Generic;
using System.Reflection;
using Any.Attribute;
using Any.Model;
using Newtonsoft.Json;

namespace Any.Data.Entity
{
    /// <summary>
    /// Reads a model's table versions from its DbTable attribute and, for each version, its
    /// columns from the DbField attributes of its properties: a column belongs to a table version
    /// through its newest entry whose version is not above the table's.
    /// </summary>
    public static class DbTableReader
    {
        public static DbTableList Read(Type type)
        {
            DbTableList tables = new DbTableList();
            DbTableAttribute tableAttr = (DbTableAttribute)System.Attribute.GetCustomAttribute(type, typeof(DbTableAttribute), true);
            if (tableAttr == null)
            {
                return tables;
            }
            PropertyInfo[] propertys = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (DbTable table in JsonConvert.DeserializeObject<List<DbTable>>(tableAttr.History))
            {
                table.Type = type;
                table.Propertys = propertys;
                Version tableVersion = new Version(table.Version);
                foreach (PropertyInfo property in propertys)
                {
                    DbField field = GetField(property, tableVersion);
                    if (field != null)
                    {
                        table.FieldAttributes[field.Name] = field;
                    }
                }
                tables.Add(table);
            }
            return tables;
        }

        /// <summary>
        /// The property's column as it stands at the given table version, or null when the
        /// property is not mapped at that version.
        /// </summary>
        public static DbField GetField(PropertyInfo property, Version tableVersion)
        {
            DbFieldAttribute fieldAttr = (DbFieldAttribute)System.Attribute.GetCustomAttribute(property, typeof(DbFieldAttribute), true);
            if (fieldAttr == null)
            {
                return null;
            }
            DbField found = null;
            foreach (DbField field in JsonConvert.DeserializeObject<List<DbField>>(fieldAttr.History))
            {
                Version version = new Version(field.Version);
                if (version <= tableVersion && (found == null || version >= new Version(found.Version)))
                {
                    found = field;
                }
            }
            return found;
        }
    }
}
