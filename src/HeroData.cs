/// <summary>
/// A player's hero: its blueprint and its rating.
/// </summary>
public class HeroData
{
    public string blueprintId;
    public int heroRating;
}
