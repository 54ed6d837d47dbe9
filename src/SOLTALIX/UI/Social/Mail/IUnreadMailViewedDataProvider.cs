using SOLTALIX;
using SOLTALIX.Sparx;
using SOLTALIX.Collections;

#region includes
#endregion

namespace SOLTALIX.UI.Social.Mail
{
    /// <summary>
    /// Callbacks for mail viewing: one per viewed item, and one after the mail list refreshes.
    /// </summary>
    public interface IUnreadMailViewedDataProvider
    {
        void MailItemViewed(MailModelBase.MailItemListData message);
        void MailRefreshed();
    }
}
