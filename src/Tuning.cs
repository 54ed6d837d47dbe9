using System.Collections;

/// <summary>
/// Values the game's server tunes (its "tuning" section), fetched once the player is logged in.
/// Until then, and for a value the server leaves out, the defaults hold.
/// </summary>
public class Tuning : EB.Sparx.SubSystem
{
    public static Tuning Instance { get; private set; }

    public bool DisplayServerLabel { get; private set; }

    /// <summary>
    /// The gacha sets whose boxes the fragment display follows, separated by commas.
    /// </summary>
    public string GachaSetsToDisplay { get; private set; }

    public float SystemMessageDuration { get; private set; }

    public float SystemMessagePollingInterval { get; private set; }

    public TransformersTopBarPresentation.TopBarDisplayModes TopBarDisplayMode { get; private set; }

    /// <summary>
    /// How much each AI difficulty of a PvP matchup weighs a hero's rating, by difficulty.
    /// </summary>
    public Hashtable PvpDifficultyMultipliers { get; private set; }

    // The social hub states the server has switched off, by name.
    private ArrayList _disabledSocialHubStates;

    public override void Initialize(EB.Sparx.Config config)
    {
        Instance = this;
        Read(null);
        base.Initialize(config);
    }

    public override void Connect()
    {
        Fetch("tuning", Read);
    }

    private void Read(Hashtable data)
    {
        DisplayServerLabel = EB.Dot.Bool("displayServerLabel", data, false);
        GachaSetsToDisplay = EB.Dot.String("gachaSetsToDisplay", data, string.Empty);
        SystemMessageDuration = EB.Dot.Single("systemMessageDuration", data, 0f);
        SystemMessagePollingInterval = EB.Dot.Single("systemMessagePollingInterval", data, 0f);
        _disabledSocialHubStates = EB.Dot.Array("disabledSocialHubStates", data);
        TopBarDisplayMode = (TransformersTopBarPresentation.TopBarDisplayModes)System.Enum.Parse(typeof(TransformersTopBarPresentation.TopBarDisplayModes), EB.Dot.String("topBarDisplayMode", data, "Default"));
        PvpDifficultyMultipliers = EB.Dot.Object("pvpDifficultyMultipliers", data, new Hashtable());
    }

    public bool IsSocialHubStateEnabled(string stateName)
    {
        return !_disabledSocialHubStates.Contains(stateName);
    }
}
