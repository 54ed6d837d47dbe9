/// <summary>
/// Holds only a nested ResourceData class, which is itself empty.
/// </summary>
public class ResourceDisplayGridItem
{
    public class ResourceData
    {
    }
}
