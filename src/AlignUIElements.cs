using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lines up the widgets of its active children from left to right, each starting where the one
/// before it ends, in sibling order; inactive children take no room. A child listed among the
/// aligned objects is measured by its listed widget.
/// </summary>
public class AlignUIElements : MonoBehaviour
{
    [System.Serializable]
    public class AlignedObject
    {
        public GameObject container;
        public UIWidget widget;
    }

    public List<AlignedObject> alignedObjects = new List<AlignedObject>();

    public void Reposition()
    {
        float x = 0f;
        foreach (Transform child in transform)
        {
            AlignedObject aligned = alignedObjects.Find(a => a.container == child.gameObject);
            UIWidget widget = aligned != null ? aligned.widget : child.GetComponent<UIWidget>();
            if (widget == null || !child.gameObject.activeSelf)
            {
                continue;
            }
            child.localPosition = new Vector3(x + widget.width * 0.5f, child.localPosition.y, child.localPosition.z);
            x += widget.width;
        }
    }
}
