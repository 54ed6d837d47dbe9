namespace EB.Missions
{
    /// <summary>
    /// Base of the mission data that is read from the server's tables.
    /// </summary>
    public class Serializable
    {
    }
}
