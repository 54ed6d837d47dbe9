using System.Collections;

/// <summary>
/// A hero of a player's team as the server sends it: its blueprint, its rating and the flag of
/// the special team it belongs to ("r" ranks first; empty for none).
/// </summary>
public class BCGUserHero
{
    public class Attributes
    {
        public int HeroRating;
    }

    public BCGUserHero(Hashtable data)
    {
        Blueprint = EB.Dot.String("blueprint", data, string.Empty);
        AttributeData = new Attributes() { HeroRating = EB.Dot.Integer("rating", data, 0) };
        SpecialTeamFlag = EB.Dot.String("specialTeamFlag", data, string.Empty);
    }

    public string Blueprint { get; private set; }

    public Attributes AttributeData { get; private set; }

    public string SpecialTeamFlag { get; private set; }
}
