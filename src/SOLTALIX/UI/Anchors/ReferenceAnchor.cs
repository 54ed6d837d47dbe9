using UnityEngine;

namespace SOLTALIX.UI.Anchors
{
    /// <summary>
    /// Marks a widget that lays itself out against a shared reference widget, named by ID.
    /// </summary>
    public class ReferenceAnchor : MonoBehaviour
    {
        public string ID;
    }
}
