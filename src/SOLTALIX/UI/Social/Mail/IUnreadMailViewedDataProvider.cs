/*
 * Notified when a mail item is viewed and when the mail list is refreshed.
 */
using SOLTALIX;
using EB.Sparx;
using EB.Collections;

#region includes
#endregion

namespace SOLTALIX.UI.Social.Mail
{
    public interface IUnreadMailViewedDataProvider
    {
        void MailItemViewed(MailModelBase.MailItemListData message);
        void MailRefreshed();
    }
}
