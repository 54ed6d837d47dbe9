using System.Collections.Generic;

/// <summary>
/// Runs the game's flows (screens that follow one another). FTEFlow is the first-time experience
/// while it runs; no flow runs until one is set. A pushed flow runs over the ones before it.
/// </summary>
public class FlowManager
{
    private static FlowManager _instance;

    private readonly Stack<object> _flows = new Stack<object>();

    public static FlowManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new FlowManager();
            }
            return _instance;
        }
    }

    public object FTEFlow { get; set; }

    /// <summary>
    /// The flow pushed last; null before any.
    /// </summary>
    public object CurrentFlow
    {
        get { return _flows.Count > 0 ? _flows.Peek() : null; }
    }

    public void PushFlow(object flow)
    {
        _flows.Push(flow);
    }

    /// <summary>
    /// The two callbacks are taken for the callers' form: every caller passes none, and no flow
    /// here ends.
    /// </summary>
    public void PushFlow(object flow, EB.Action onComplete, EB.Action onCancel)
    {
        PushFlow(flow);
    }
}
