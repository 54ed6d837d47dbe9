/*
 * Stores, removes and reads private chat viewed timestamps keyed by a long id.
 */
namespace SOLTALIX.UI.Social.Chat
{
    public interface IMessagesViewedDataProvider
    {
        void SetPrivateChatViewedTime(long id, int timestamp);
        void RemovePrivateChatTime(long id);
        int GetPrivateChatViewedTime(long id);
    }
}
