/*
 * Holds one column's metadata in plain properties whose names match the keys of the DbField
 * attribute text: version, column name, type, length, and the identity and unique flags.
 */
using System;
using Any.Attribute;

namespace Any.Model
{
    public sealed class DbField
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

        private string _Type;

        public string Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        private int _Lenght;

        public int Lenght
        {
            get { return _Lenght; }
            set { _Lenght = value; }
        }

        private bool _IsIdentity;

        public bool IsIdentity
        {
            get { return _IsIdentity; }
            set { _IsIdentity = value; }
        }

        private bool _IsUnique;

        public bool IsUnique
        {
            get { return _IsUnique; }
            set { _IsUnique = value; }
        }

        /// <summary>
        /// Leaves the strings null, the length 0 and both flags false until they are set.
        /// </summary>
        public DbField()
        {

        }

        /// <summary>
        /// The parameter order differs from the attribute text: lenght comes last, after the two
        /// flags, so positional callers must pass the length at the end.
        /// </summary>
        public DbField(string version, string name, string type, bool isIdentity, bool isUnique, int lenght)
        {
            this.Version = version;
            this.Name = name;
            this.Type = type;
            this.Lenght = lenght;
            this.IsIdentity = isIdentity;
            this.IsUnique = isUnique;
        }
    }
}
