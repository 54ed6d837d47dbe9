/*
 * Gives the battle group's chat room and the group's expiry as an int timestamp.
 */
using SOLTALIX;
using EB.Collections;
using SOLTALIX.UI;
using EB.Sparx;

#region includes
#endregion

namespace SOLTALIX.UI.Social.Chat
{
    public interface IBattleGroupChatDataProvider
    {
        ChatRoom GetBattleGroupChatRoom();
        int GetBattleGroupExpiryTimestamp();
    }
}
