/// <summary>
/// Alliances as the UI shows them.
/// </summary>
public static class AllianceUtil
{
    /// <summary>
    /// The tag in brackets ("[DCP]"), or empty when there is none.
    /// </summary>
    public static string FormatTag(string tag)
    {
        return string.IsNullOrEmpty(tag) ? string.Empty : "[" + tag + "]";
    }
}
