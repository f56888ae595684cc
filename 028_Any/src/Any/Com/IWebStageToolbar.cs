using Any.Model;

namespace Any.Com
{
    /// <summary>
    /// A plugin that puts its channels on the admin stage's toolbar.
    /// </summary>
    public interface IWebStageToolbar
    {
        ChannelList RegToolbarChannel();
    }
}
