namespace Any.Engine
{
    /// <summary>
    /// A plugin that registers rights; a role's rights are checked on each permit call.
    /// </summary>
    public interface IRights
    {
        RightsList RegRights();
    }
}
