/// <summary>
/// The flow that takes the player to the gacha: where it was started from and the token of the box
/// it shows. Started to get more of what the player lacks, it names no box; its flag is taken for
/// the caller's form.
/// </summary>
public class GachaFlow
{
    public GachaFlow(string source, string token)
    {
        Source = source;
        Token = token;
    }

    public GachaFlow(string source, bool showIntro)
    {
        Source = source;
    }

    public string Source { get; private set; }

    public string Token { get; private set; }
}
