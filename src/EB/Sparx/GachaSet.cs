/*
 * Reads a set's name and builds one GachaBox per entry of its "boxes" array, keeping array order,
 * which GachaManager.GetBoxForToken scans to pick the first match.
 */
using System.Collections;
using System.Collections.Generic;

namespace EB.Sparx
{
    /// <summary>
    /// A named set of gacha boxes.
    /// </summary>
    public class GachaSet
    {
        public GachaSet(Hashtable data)
        {
            Name = Dot.String("name", data, string.Empty);
            Boxes = new List<GachaBox>();
            foreach (Hashtable box in Dot.Array("boxes", data))
            {
                Boxes.Add(new GachaBox(box));
            }
        }

        public string Name { get; private set; }

        public List<GachaBox> Boxes { get; private set; }
    }
}
