// Stand-in for NGUI's input (UICamera, UIEventListener, UIButton, UIToggle): a touch that the engine
// stand-in delivers to an object reaches it as a tap does: press, release and click, sent to the
// object and to UICamera's listeners. Not NGUI's code.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public static VoidDelegate onClick;

    void OnEnable() { StandInEngine.Touched += OnTouched; }

    void OnDisable() { StandInEngine.Touched -= OnTouched; }

    static void OnTouched(GameObject target)
    {
        // A disabled button takes no touches, as its collider is off.
        var button = target.GetComponent<UIButton>();
        if (button != null && !button.isEnabled) return;

        Notify(target, "OnPress", true);
        Notify(target, "OnPress", false);
        Notify(target, "OnClick", null);
        if (onClick != null) onClick(target);
    }

    static void Notify(GameObject target, string message, object arg)
    {
        if (target != null && target.activeInHierarchy) target.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    public static UIEventListener Get(GameObject go)
    {
        var listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

/// <summary>A button tints its target widget by state; a disabled button takes no touches.</summary>
public class UIButton : MonoBehaviour
{
    public GameObject tweenTarget;
    public Color defaultColor = Color.white;
    public Color hover = Color.white;
    public Color pressed = Color.white;
    public Color disabledColor = Color.gray;

    [SerializeField] bool mIsEnabled = true;

    public bool isEnabled
    {
        get { return mIsEnabled; }
        set
        {
            mIsEnabled = value;
            Tint(value ? defaultColor : disabledColor);
        }
    }

    void OnPress(bool isPressed)
    {
        if (mIsEnabled) Tint(isPressed ? pressed : defaultColor);
    }

    void Tint(Color c)
    {
        var target = tweenTarget != null ? tweenTarget : gameObject;
        var widget = target.GetComponent<UIWidget>();
        if (widget != null) widget.color = c;
    }
}

/// <summary>A check box: a touch turns its value over.</summary>
public class UIToggle : MonoBehaviour
{
    public bool value;

    void OnClick() { value = !value; }
}
