using UnityEngine;

/// <summary>
/// A box where the player enters a number. Each value entered is told to onValueChanged; a value
/// set between BeginReset and EndReset is not the player's and is told to no one.
/// </summary>
public class NumberInputBox : MonoBehaviour
{
    [SerializeField] private UILabel _label;

    private int _value;
    private bool _resetting;

    public EB.Action<NumberInputBox> onValueChanged;

    public int value
    {
        get { return _value; }
        set
        {
            _value = value;
            _label.text = value.ToString();
            if (!_resetting)
            {
                FuseUtil.SafeInvoke(onValueChanged, this);
            }
        }
    }

    public void BeginReset()
    {
        _resetting = true;
    }

    public void EndReset()
    {
        _resetting = false;
    }
}
