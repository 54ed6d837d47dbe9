using SOLTALIX;
using SOLTALIX.Collections;
using SOLTALIX.UI;
using SOLTALIX.Sparx;
using EBSettings = SOLTALIX.HashtableKeys.Settings;
using EBChat = SOLTALIX.HashtableKeys.Chat;

using Highscore = SOLTALIX.HashtableKeys.Highscore;
using ServerError = SOLTALIX.HashtableKeys.ServerError;

using UserData = SOLTALIX.HashtableKeys.UserData;
using HighscoreData = SOLTALIX.HashtableKeys.HighscoreData;

using UsernameData = SOLTALIX.HashtableKeys.Username;

#region includes
#endregion

namespace SOLTALIX.UI.Social.Chat
{
    /// <summary>
    /// Supplies the battle group chat room and its expiry as an int timestamp, the same int form
    /// the other chat providers use for times.
    /// </summary>
    public interface IBattleGroupChatDataProvider
    {
        ChatRoom GetBattleGroupChatRoom();
        int GetBattleGroupExpiryTimestamp();
    }
}
