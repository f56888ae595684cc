namespace Any.Engine
{
    /// <summary>
    /// A plugin whose texts come in more than one language.
    /// </summary>
    public interface ILang
    {
        void SetCulture(string lang);

        string GetNodeName(string nodeKey);

        LangList GetNodeList();
    }
}
