/*
 * Records which users have been reported, by Id, and answers whether one has been.
 */
using SOLTALIX;
using EB.Collections;
using EB.Sparx;

#region includes
#endregion

namespace SOLTALIX.UI.Social.Chat
{
    public interface IReportedUsersDataProvider
    {
        bool HasReportedUser(Id userID);
        void MarkUserReported(Id userID);
    }
}
