namespace Any.Engine
{
    /// <summary>
    /// Marks a plugin that draws page modules.
    /// </summary>
    public interface IMod
    {
    }
}
