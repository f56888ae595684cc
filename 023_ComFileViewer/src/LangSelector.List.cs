using Any.Engine;

internal sealed partial class LangSelector
{
    /// <summary>
    /// The texts of the language the last SetCulture chose (empty before the first).
    /// </summary>
    public LangList GetNodeList()
    {
        return m_List;
    }
}
