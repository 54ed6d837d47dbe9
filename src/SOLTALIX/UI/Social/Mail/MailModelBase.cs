namespace SOLTALIX.UI.Social.Mail
{
    /// <summary>
    /// Model of the mail state. Only named, with its list entry, by the unread-mail provider's
    /// declaration so far.
    /// </summary>
    public class MailModelBase
    {
        public class MailItemListData
        {
        }
    }
}
