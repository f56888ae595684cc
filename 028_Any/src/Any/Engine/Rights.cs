using System.Collections.Generic;

namespace Any.Engine
{
    /// <summary>
    /// The rights a plugin registers.
    /// </summary>
    public class RightsList : List<Rights>
    {
    }

    /// <summary>
    /// A right a role holds or not. Type and DefaultValue are stored with it in the rights
    /// register: 1 = yes/no, 2 = a number, 3 = a list of allowed values.
    /// </summary>
    public class Rights
    {
        public Rights(string key, string name, string desc)
        {
            Key = key;
            Name = name;
            Desc = desc;
            Type = 1;
            DefaultValue = string.Empty;
        }

        public string Key { get; private set; }

        public string Name { get; private set; }

        public string Desc { get; private set; }

        public int Type { get; protected set; }

        public string DefaultValue { get; protected set; }
    }

    /// <summary>
    /// A right with a number, e.g. the largest size a role may publish.
    /// </summary>
    public class RightsNumber : Rights
    {
        public RightsNumber(string key, string name, string desc, int number, bool isLessThan)
            : base(key, name, desc)
        {
            Type = 2;
            DefaultValue = number.ToString();
            IsLessThan = isLessThan;
        }

        /// <summary>Whether values up to the number are allowed (else values from it up).</summary>
        public bool IsLessThan { get; private set; }
    }

    /// <summary>
    /// A right with the values a role may use, e.g. the catalogs it may write in.
    /// </summary>
    public class RightsRange : Rights
    {
        public RightsRange(string key, string name, string desc, List<string> range)
            : base(key, name, desc)
        {
            Type = 3;
            DefaultValue = Newtonsoft.Json.JsonConvert.SerializeObject(range ?? new List<string>());
        }
    }
}
