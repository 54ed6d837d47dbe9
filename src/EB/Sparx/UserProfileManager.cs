using System.Collections;
using System.Collections.Generic;

namespace EB.Sparx
{
    /// <summary>
    /// The players' public profiles: each is asked of the server ("userProfile", with the user's
    /// id) the first time it is wanted, then kept.
    /// </summary>
    public class UserProfileManager : SubSystem
    {
        private readonly Dictionary<Id, UserProfile> _profiles = new Dictionary<Id, UserProfile>();

        public override void Connect()
        {
            State = SubSystemState.Connected;
        }

        public bool SafeIsConnected()
        {
            return State == SubSystemState.Connected;
        }

        /// <summary>
        /// The callback gets an error (null on success) and the profile; with refresh the server
        /// is asked again.
        /// </summary>
        public void GetProfile(Id id, bool refresh, EB.Action<string, UserProfile> cb)
        {
            UserProfile profile;
            if (!refresh && _profiles.TryGetValue(id, out profile))
            {
                cb(null, profile);
                return;
            }
            Hub.Instance.Request("userProfile", new Hashtable() { { "uid", id.ToString() } }, (error, data) =>
            {
                profile = null;
                if (error == null)
                {
                    profile = new UserProfile(data as Hashtable);
                    _profiles[id] = profile;
                }
                cb(error, profile);
            });
        }
    }
}
