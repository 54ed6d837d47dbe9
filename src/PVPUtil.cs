using EB.Sparx;

public static class PVPUtil
{
    /// <summary>
    /// How much a matchup's AI difficulty weighs the opponent hero's rating: the server tunes it by
    /// difficulty (Tuning.PvpDifficultyMultipliers); a difficulty it does not name weighs 1.
    /// </summary>
    public static float GetOpponentMatchupDifficultyBCGRatingMultiplier(string difficulty)
    {
        return EB.Dot.Single(difficulty, Tuning.Instance.PvpDifficultyMultipliers, 1f);
    }

    /// <summary>
    /// A bot has no profile of its own: it shows the given profile under its own name and tag.
    /// </summary>
    public static UserProfile CreateFakeUserProfile(PVPOpponent opponent, UserProfile profile)
    {
        profile.Name = opponent.UserData.Name;
        profile.Tag = opponent.UserData.Tag;
        return profile;
    }
}
