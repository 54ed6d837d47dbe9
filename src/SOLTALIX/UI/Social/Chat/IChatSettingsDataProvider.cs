/*
 * Gets and sets whether each chat channel, by name, is enabled.
 */
namespace SOLTALIX.UI.Social.Chat
{
    public interface IChatSettingsDataProvider
    {
        bool IsChatChannelEnabled(string channelName);
        void SetChatChannelEnabled(string channelName, bool isEnabled);
    }
}
