/// <summary>
/// An empty class whose only member is an empty nested DataConfig.
/// </summary>
public class UpgradeActorScreen
{
    public class DataConfig
    {
    }
}
