using System.Collections;

namespace EB.Sparx
{
    /// <summary>
    /// Who may invite the player: the server's "invites" section holds, for each kind of invite
    /// ("friend_join", "alliance_join"), whether invites are taken ("inv").
    /// </summary>
    public class InvitesManager : SubSystem
    {
        private Hashtable _privacy = new Hashtable();

        public override void Connect()
        {
            Fetch("invites", data => _privacy = Dot.Object("privacy", data, new Hashtable()));
        }

        public bool InvitePrivacySetting(string type, string setting)
        {
            return Dot.Bool(type + "." + setting, _privacy, false);
        }

        /// <summary>
        /// Asks the server to take (or refuse) invites of the kind; once it agrees the setting
        /// changes here too. The callback gets the error, or null.
        /// </summary>
        public void UpdatePrivacy(string type, bool invitable, bool save, EB.Action<string, InvitesManager> cb)
        {
            Hashtable args = new Hashtable() { { "type", type }, { "inv", invitable } };
            Hub.Instance.Request("invites", args, (error, data) =>
            {
                if (error == null)
                {
                    Hashtable setting = Dot.Object(type, _privacy, new Hashtable());
                    setting["inv"] = invitable;
                    _privacy[type] = setting;
                }
                if (cb != null)
                {
                    cb(error, this);
                }
            });
        }
    }
}
