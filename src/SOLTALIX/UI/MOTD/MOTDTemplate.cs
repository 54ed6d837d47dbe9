using System.Collections;

namespace SOLTALIX.UI.MOTD
{
    /// <summary>
    /// One message of the day as the server sends it: its title and its text.
    /// </summary>
    public class MOTDTemplate
    {
        public MOTDTemplate(Hashtable data)
        {
            Title = EB.Dot.String("title", data, string.Empty);
            Body = EB.Dot.String("body", data, string.Empty);
        }

        public string Title { get; private set; }

        public string Body { get; private set; }
    }
}
