/// <summary>
/// The flow that takes the player to the gacha: where it was started from and the token of the box
/// it shows.
/// </summary>
public class GachaFlow
{
    public GachaFlow(string source, string token)
    {
        Source = source;
        Token = token;
    }

    public string Source { get; private set; }

    public string Token { get; private set; }
}
