using Any.Model;

namespace Any.Com
{
    /// <summary>
    /// A plugin that puts its channels on the admin stage's top bar.
    /// </summary>
    public interface IWebStageTopbar
    {
        ChannelList RegTopbarChannel();
    }
}
