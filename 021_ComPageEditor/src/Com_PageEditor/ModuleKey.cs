namespace Com_PageEditor
{
    /// <summary>
    /// A page item's id read for the module registry: a module's id is "Mod" (an inserted copy may
    /// carry a "$") followed by the module's three-character key and the copy's number, e.g.
    /// "Mod001123456"; an HTML item's id holds "HTML".
    /// </summary>
    public class ModuleKey
    {
        private readonly string _Id;

        public ModuleKey(string modu)
        {
            _Id = modu ?? string.Empty;
        }

        /// <summary>
        /// The id as shown: without the "Mod" prefix and the "$".
        /// </summary>
        public string CName()
        {
            return _Id.Replace("Mod", string.Empty).Replace("$", string.Empty);
        }

        /// <summary>
        /// The module's key in the registry: the first three characters after the prefix.
        /// </summary>
        public string GetKey()
        {
            string name = CName();
            return 3 < name.Length ? name.Substring(0, 3) : name;
        }

        /// <summary>
        /// 2 for an HTML item, whose values are read straight from the page; 1 for a module.
        /// </summary>
        public int Type()
        {
            return -1 != _Id.ToUpper().IndexOf("HTML") ? 2 : 1;
        }
    }
}
