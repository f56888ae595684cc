using Any.Engine;

namespace Com_MemberOrder
{
    public partial class MemberOrderManager
    {
        private sealed partial class NodeKeyHolder
        {
            /// <summary>
            /// Whether the text is the one of the key held.
            /// </summary>
            public bool IsKey(LangNode node)
            {
                return node.Key == nodeKey;
            }
        }
    }
}
