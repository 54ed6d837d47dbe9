/// <summary>
/// A player's hero: its blueprint and its rating, and the user hero it was made from.
/// </summary>
public class HeroData
{
    public string blueprintId;
    public int heroRating;
    public BCGUserHero userHero;

    /// <summary>
    /// Null for no hero.
    /// </summary>
    public static HeroData Create(BCGUserHero hero)
    {
        if (hero == null)
        {
            return null;
        }
        return new HeroData() { blueprintId = hero.Blueprint, heroRating = hero.AttributeData.HeroRating, userHero = hero };
    }
}
