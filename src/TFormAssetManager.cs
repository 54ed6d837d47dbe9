/// <summary>
/// Holds only the asset-type enum, whose single value is Defined.
/// </summary>
public static class TFormAssetManager
{
    public enum eASSET_TYPE
    {
        Defined
    }
}
