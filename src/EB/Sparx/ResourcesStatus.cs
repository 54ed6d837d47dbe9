/*
 * Builds the resource list from the server's "resources" section, one ResourcesType per "types"
 * entry; ResourcesManager.GetAmount searches it by name.
 */
using System.Collections;
using System.Collections.Generic;

namespace EB.Sparx
{
    public class ResourcesStatus
    {
        public ResourcesStatus(Hashtable data)
        {
            Types = new List<ResourcesType>();
            foreach (Hashtable type in Dot.Array("types", data))
            {
                Types.Add(new ResourcesType(type));
            }
        }

        public List<ResourcesType> Types { get; private set; }
    }
}
