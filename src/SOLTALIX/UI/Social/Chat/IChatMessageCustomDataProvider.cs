using System.Collections;

#region includes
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
#endregion

namespace SOLTALIX.UI.Social.Chat
{
	public interface IChatMessageCustomDataProvider
	{
		/// <summary>
		/// Returns a non-generic Hashtable, so keys and values come back as object and need casting
		/// at the call site.
		/// </summary>
		Hashtable GetCustomUserData();
	}
}
