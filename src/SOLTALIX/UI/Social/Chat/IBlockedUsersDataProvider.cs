/*
 * Keeps blocked users keyed by Id with a stored username for each, raises OnBlockedUsersChanged,
 * and refreshes the stored names through a bool callback.
 */
using SOLTALIX;
using EB.Collections;
using EB.Sparx;

#region includes
using System;
using System.Collections.Generic;
#endregion

namespace SOLTALIX.UI.Social.Chat
{
    public interface IBlockedUsersDataProvider
    {
        event EB.Action OnBlockedUsersChanged;

        void BlockUser(Id userID, string username);
        void UnblockUser(Id userID);
        void SetBlockedUserName(Id userID, string username);
        string GetBlockedUserName(Id userID);
        bool IsUserBlocked(Id userID);
        /// <summary>
        /// Returns each blocked user as a pair of Id and username.
        /// </summary>
        List<Tuple<Id, string>> GetBlockedUsers();

        void UpdateBlockedUsernames(EB.Action<bool> complete);
    }
}
