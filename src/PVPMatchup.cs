using System.Collections;

/// <summary>
/// One fight of a PvP matchup as the server sends it: the opponent's hero, the AI difficulty it
/// fights at and the outcome for the player (NONE until fought).
/// </summary>
public class PVPMatchup
{
    public PVPMatchup(Hashtable data)
    {
        OpponentHero = EB.Dot.String("opponentHero", data, string.Empty);
        AIDifficulty = EB.Dot.String("aiDifficulty", data, string.Empty);
        Outcome = (eBattleResult)System.Enum.Parse(typeof(eBattleResult), EB.Dot.String("outcome", data, "NONE"));
    }

    public string OpponentHero { get; private set; }

    public string AIDifficulty { get; private set; }

    public eBattleResult Outcome { get; private set; }
}
