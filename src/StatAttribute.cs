/// <summary>
/// An empty type: it declares no fields, properties or methods.
/// </summary>
public class StatAttribute
{
}
