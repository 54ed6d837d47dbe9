/*
 * Reports how much chat time remains, as an int.
 */
namespace SOLTALIX.UI.Social.Chat
{
    public interface ITimedChatModel
    {
        int GetChatTimeRemaining();
    }
}
