using Any.Engine;

namespace Com_Disk
{
    public partial class DiskManager
    {
        private sealed partial class NodeKeyHolder
        {
            /// <summary>
            /// Whether the text is the one under the key held (the search of GetNodeName).
            /// </summary>
            public bool Matches(LangNode node)
            {
                return null != node && node.Key == NodeKey;
            }
        }
    }
}
