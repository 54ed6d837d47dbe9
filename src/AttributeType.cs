/// <summary>
/// Attribute kinds; Max comes last, with implicit value 3, the count before it.
/// </summary>
public enum AttributeType
{
    Float,
    Bool,
    DR,
    Max
}
