using UnityEngine;

/// <summary>
/// Names a button, so that a data binding with the same id can drive it.
/// </summary>
public class ButtonInfo : MonoBehaviour
{
    public string buttonId;
}
