/// <summary>
/// A generic class with type parameter T that declares no members.
/// </summary>
public class BuffValue<T>
{
}
