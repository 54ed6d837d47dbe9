using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A PvP opponent as the server sends it: the user (a bot is uid -1, a special team any other
/// negative uid), their team and the matchups, one for each hero of the team, in its order.
/// </summary>
public class PVPOpponent
{
    public PVPOpponent(Hashtable data)
    {
        Uid = EB.Dot.Integer("uid", data, 0);
        UserData = new EB.Sparx.User(EB.Dot.Object("user", data, null));
        foreach (Hashtable hero in EB.Dot.Array("team", data))
        {
            Team.Add(new BCGUserHero(hero));
        }
        foreach (Hashtable matchup in EB.Dot.Array("matchups", data))
        {
            Matchups.Add(new PVPMatchup(matchup));
        }
    }

    public int Uid { get; private set; }

    public EB.Sparx.User UserData { get; private set; }

    public List<BCGUserHero> Team { get; } = new List<BCGUserHero>();

    public List<PVPMatchup> Matchups { get; } = new List<PVPMatchup>();
}
