/// <summary>
/// An empty class that declares no fields, methods or nested types.
/// </summary>
public class BuffEffect
{
}
