using System.Collections;
using System.Collections.Generic;

namespace SOLTALIX.UI.Social
{
    /// <summary>
    /// One state (section) of the social hub as its JSON describes it: its name, the full type
    /// names of its model and presentation, its tab's text id and icon, the tags its count badge
    /// follows, and its child states. Missing lists read as empty.
    /// </summary>
    public class SocialHubStateData
    {
        public string Name;
        public string ModelName;
        public string PresentationName;
        public string LocText;
        public string UnicodeIcon;
        public List<string> CountBadgeTags = new List<string>();
        public List<SocialHubStateData> Children = new List<SocialHubStateData>();

        public SocialHubStateData(Hashtable data)
        {
            Name = EB.Dot.String("name", data, string.Empty);
            ModelName = EB.Dot.String("modelName", data, string.Empty);
            PresentationName = EB.Dot.String("presentationName", data, string.Empty);
            LocText = EB.Dot.String("locText", data, string.Empty);
            UnicodeIcon = EB.Dot.String("unicodeIcon", data, string.Empty);
            foreach (object tag in EB.Dot.Array("countBadgeTags", data))
            {
                if (tag is string)
                {
                    CountBadgeTags.Add((string)tag);
                }
            }
            foreach (object child in EB.Dot.Array("children", data))
            {
                if (child is Hashtable)
                {
                    Children.Add(new SocialHubStateData((Hashtable)child));
                }
            }
        }
    }
}
