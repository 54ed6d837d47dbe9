/// <summary>
/// Four categories of AI tuneables, numbered implicitly with Profile as 0.
/// </summary>
public enum AITuneableType
{
    Profile,
    Rage,
    Personality,
    Hidden
}
