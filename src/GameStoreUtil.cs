using EB.Sparx;

public static class GameStoreUtil
{
    /// <summary>
    /// Items of the "single_use" category are used on one hero at a time.
    /// </summary>
    public static bool IsUsableOneAtATime(GameStoreItem item)
    {
        return item.Category == "single_use";
    }
}
