using System.Collections.Generic;

namespace Any.Engine
{
    /// <summary>
    /// A plugin's texts in one language.
    /// </summary>
    public class LangList : List<LangNode>
    {
    }

    /// <summary>
    /// One text and the key it is looked up by. Key, Node, NodeKey and Index all name that key.
    /// </summary>
    public class LangNode
    {
        public LangNode(string key, string name)
            : this(false, key, name)
        {
        }

        public LangNode(bool isOutputToJs, string key, string name)
        {
            IsOutputToJs = isOutputToJs;
            Key = key;
            Name = name;
        }

        public string Key { get; private set; }

        public string Node { get { return Key; } }

        public string NodeKey { get { return Key; } }

        public string Index { get { return Key; } }

        public string Name { get; private set; }

        /// <summary>Whether the text is also written into the page's script.</summary>
        public bool IsOutputToJs { get; private set; }
    }
}
