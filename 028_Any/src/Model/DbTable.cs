/*
 * Holds one table's metadata: the version, name, key and foreign key from the DbTable attribute
 * text, plus the CLR Type, its reflected properties, per-name maps of column and nested-table
 * attributes, and a list of integer positions. DbTableList is a serializable list of these
 * entries.
 */
using System;
using System.Collections.Generic;
using Any.Attribute;
using System.Reflection;

namespace Any.Model
{
    public sealed class DbTable
    {
        private string _Version;

        public string Version
        {
            get { return _Version; }
            set { _Version = value; }
        }
        private string _Name;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private string _Key;

        public string Key
        {
            get { return _Key; }
            set { _Key = value; }
        }

        private string _ForeignKey;

        public string ForeignKey
        {
            get { return _ForeignKey; }
            set { _ForeignKey = value; }
        }

        /// <summary>
        /// Like Propertys, stays null until assigned, since neither constructor sets it.
        /// </summary>
        private Type _Type;

        public Type Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        private PropertyInfo[] _Propertys;

        public PropertyInfo[] Propertys
        {
            get { return _Propertys; }
            set { _Propertys = value; }
        }

        /// <summary>
        /// Starts empty rather than null, as do the other two collections, so callers can add
        /// entries straight away; the setter can still replace it, including with null.
        /// </summary>
        private Dictionary<string, DbField> _FieldAttributes = new Dictionary<string, DbField>();

        public Dictionary<string, DbField> FieldAttributes
        {
            get { return _FieldAttributes; }
            set { _FieldAttributes = value; }
        }

        private Dictionary<string, DbFieldTableAttribute> _FieldTableAttributes = new Dictionary<string, DbFieldTableAttribute>();

        public Dictionary<string, DbFieldTableAttribute> FieldTableAttributes
        {
            get { return _FieldTableAttributes; }
            set { _FieldTableAttributes = value; }
        }

        private List<int> _FieldTablePos = new List<int>();

        public List<int> FieldTablePos
        {
            get { return _FieldTablePos; }
            set { _FieldTablePos = value; }
        }

        public DbTable()
        {

        }

        /// <summary>
        /// Writes the backing fields directly; Type and Propertys stay null and the three
        /// collections stay empty.
        /// </summary>
        public DbTable(string version, string name, string key, string foreignKey)
        {
            this._Version = version;
            this._Name = name;
            this._Key = key;
            this._ForeignKey = foreignKey;
        }
    }

    [Serializable()]
    public class DbTableList : List<DbTable> { }
}
