using System.Collections;
using System.Collections.Generic;

namespace SOLTALIX.UI.MOTD
{
    /// <summary>
    /// The messages of the day, from the server's "motd" section ({"items": [message, ...]}).
    /// Items stays null until the first answer; OnDataUpdated tells of each new list.
    /// </summary>
    public class MOTDModel
    {
        public List<MOTDTemplate> Items { get; private set; }

        public event EB.Action OnDataUpdated;

        public void Refresh()
        {
            EB.Sparx.Hub.Instance.Request("motd", null, (error, data) =>
            {
                if (error != null)
                {
                    EB.Debug.LogError("MOTDModel > {0}", error);
                    return;
                }
                Items = new List<MOTDTemplate>();
                foreach (Hashtable item in EB.Dot.Array("items", data))
                {
                    Items.Add(new MOTDTemplate(item));
                }
                FuseUtil.SafeInvoke(OnDataUpdated);
            });
        }
    }
}
