/*
 * Accepts a count of new users for the contacts view.
 */
namespace SOLTALIX.UI.Social.Friends
{
    public interface IContactsNewUsersDataProvider
    {
        void SetUserCount(int count);
    }
}
