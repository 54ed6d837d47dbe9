/// <summary>
/// Runs the game's flows (screens that follow one another). FTEFlow is the first-time experience
/// while it runs; no flow runs until one is set.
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
}
