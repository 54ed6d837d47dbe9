using UnityEngine;

/// <summary>
/// Lines up the widgets of its active children from left to right, each starting where the one
/// before it ends, in sibling order; inactive children take no room.
/// </summary>
public class AlignUIElements : MonoBehaviour
{
    public void Reposition()
    {
        float x = 0f;
        foreach (Transform child in transform)
        {
            UIWidget widget = child.GetComponent<UIWidget>();
            if (widget == null || !child.gameObject.activeSelf)
            {
                continue;
            }
            child.localPosition = new Vector3(x + widget.width * 0.5f, child.localPosition.y, child.localPosition.z);
            x += widget.width;
        }
    }
}
