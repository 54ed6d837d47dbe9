/// <summary>
/// The game's sounds; an IAudioPlayer plays them.
/// </summary>
public class AudioManager
{
    /// <summary>
    /// How one sound is played; no file sets any option yet.
    /// </summary>
    public class AudioOptions
    {
    }
}
