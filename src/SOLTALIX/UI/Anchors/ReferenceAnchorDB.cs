using UnityEngine;

namespace SOLTALIX.UI.Anchors
{
    /// <summary>
    /// The reference widgets that ReferenceAnchors name: the widget on the active object whose name
    /// is the ID.
    /// </summary>
    public static class ReferenceAnchorDB
    {
        public static UIWidget Get(string id)
        {
            GameObject reference = GameObject.Find(id);
            return reference != null ? reference.GetComponent<UIWidget>() : null;
        }
    }
}
