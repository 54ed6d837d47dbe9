/*
 * Fetches the server's announcements once, when the model is constructed, and keeps each one in a
 * private list after passing it through the localizer. Until the answer arrives, or after an
 * error, GetAnnouncements hands back an empty list.
 */
using System.Collections;
using System.Collections.Generic;

namespace SOLTALIX.UI.SystemMessage
{
    /// <summary>
    /// The announcements of the server's "announcements" section (texts or string ids), fetched
    /// when the model is made.
    /// </summary>
    public class SystemMessageModel : ISystemMessageModel
    {
        private readonly List<string> _announcements = new List<string>();

        public SystemMessageModel()
        {
            EB.Sparx.Hub.Instance.Request("announcements", null, (error, data) =>
            {
                if (error != null)
                {
                    EB.Debug.LogError("SystemMessage > {0}", error);
                    return;
                }
                // Data that is not an ArrayList reads as empty, so nothing is added.
                foreach (object announcement in (data as ArrayList) ?? EB.Dot.EmptyArray)
                {
                    _announcements.Add(EB.Localizer.GetString(announcement as string));
                }
            });
        }

        public void GetAnnouncements(ref List<string> announcements)
        {
            // Clearing first leaves the caller's list holding only these announcements.
            announcements.Clear();
            announcements.AddRange(_announcements);
        }
    }
}
