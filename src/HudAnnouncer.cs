/*
 * Shows a timed on-screen message. Show sets the label text and a deadline, then plays an "in"
 * transition; only when that finishes does the component enable itself, so Update can count down.
 * When the deadline passes, or Hide is called, an "out" transition plays, and its completion stops
 * the widget rendering. Awake must run first, because it looks up the widget, label and
 * transition.
 */
using EB;
using UnityEngine;

public class HudAnnouncer : MonoBehaviour
{
    enum State
    {
        Inactive,
        TransitionIn,
        Active,
        TransitionOut,
    }

    UIWidget _controlWidget;
    UILabel _label;
    UITransition _transition;

    /// <summary>
    /// Time.time deadline, or -1 for "stay until hidden". For example, duration 3 shown at time 10
    /// gives 13.
    /// </summary>
    float _activeTime;


    public void Init()
    {
        SwitchState(State.Inactive);
    }


    public void Show(string message, float duration)
    {
        _label.text = message;
        _label.MarkAsChanged();

        // A negative duration gives -1, which Update's check skips, so the message stays up until
        // Hide is called.
        _activeTime = (duration >= 0f) ? UnityEngine.Time.time + duration : -1f;

        SwitchState(State.TransitionIn);
    }


    public void Hide()
    {
        // If Hide comes mid-transition-in, a deadline of 0 makes Update start the out transition
        // as soon as Active is reached.
        if (enabled)
        {
            SwitchState(State.TransitionOut);
        }
        else
        {
            _activeTime = 0f;
        }
    }


    void SwitchState(State state)
    {
        switch (state)
        {
            case State.Inactive:
            {
                enabled = false;
                _controlWidget.isRendering = false;
                _activeTime = 0f;
                break;
            }
            case State.TransitionIn:
            {
                // The component stays disabled, so Update cannot act on the deadline before the in
                // transition completes.
                enabled = false;
                _controlWidget.isRendering = true;
                _transition.In.Play(TransitionInComplete);
                break;
            }
            case State.Active:
            {
                enabled = true;
                _controlWidget.isRendering = true;
                break;
            }
            case State.TransitionOut:
            {
                enabled = false;
                _controlWidget.isRendering = true;
                _transition.Out.Play(TransitionOutComplete);
                break;
            }
        }
    }


    // Unity callbacks ...........................................................

    void Awake()
    {
        _controlWidget = GetComponent<UIWidget>();
        _label = Util.FindComponentUnder<UILabel>(gameObject, "Label");
        _transition = GetComponent<UITransition>();

        SwitchState(State.Inactive);
    }


    void Update()
    {
        if (_activeTime >= 0f)
        {
            if (UnityEngine.Time.time > _activeTime)
            {
                // The out transition disables the component, so this fires only once per showing.
                SwitchState(State.TransitionOut);
            }
        }
    }


    // Transition callbacks ......................................................

    void TransitionInComplete()
    {
        SwitchState(State.Active);
    }


    void TransitionOutComplete()
    {
        SwitchState(State.Inactive);
    }
}
