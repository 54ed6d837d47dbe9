/// <summary>
/// Runs the game's flows (screens that follow one another). FTEFlow is the first-time experience
/// while it runs; no flow runs until one is set. A pushed flow runs in place of the one before it.
/// </summary>
public class FlowManager
{
    private static FlowManager _instance;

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
    public object CurrentFlow { get; private set; }

    public void PushFlow(object flow)
    {
        CurrentFlow = flow;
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
