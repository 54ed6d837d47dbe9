using System.Collections.Generic;

namespace SOLTALIX.UI.SystemMessage
{
    public interface ISystemMessageModel
    {
        /// <summary>
        /// Fills the list with the announcements to show now.
        /// </summary>
        void GetAnnouncements(ref List<string> announcements);
    }
}
