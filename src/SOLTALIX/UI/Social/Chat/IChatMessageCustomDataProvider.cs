/*
 * Provides custom user data for chat messages as an untyped Hashtable.
 */
using System.Collections;

#region includes
using SOLTALIX;
using EB.Collections;
using SOLTALIX.UI;
using EB.Sparx;

#endregion

namespace SOLTALIX.UI.Social.Chat
{
	public interface IChatMessageCustomDataProvider
	{
		Hashtable GetCustomUserData();
	}
}
