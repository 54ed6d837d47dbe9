/*
 * Stores and reads the last-viewed timestamp of each chat channel by name.
 */
namespace SOLTALIX.UI.Social.Chat
{
    public interface IChatChannelViewedDataProvider
    {
        void SetChannelViewedTime(string channelName, int timestamp);
        int GetChannelViewedTime(string channelName);
    }
}
