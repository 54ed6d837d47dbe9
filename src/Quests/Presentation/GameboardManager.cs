namespace Quests.Presentation
{
    /// <summary>
    /// The quest and base boards.
    /// </summary>
    public class GameboardManager
    {
        public enum QuestboardPrefabType
        {
            Theme
        }

        /// <summary>
        /// The folder of a base board's prefabs of one type, e.g. "assets_base/Theme/desert_base/".
        /// </summary>
        public static string GetBasePathForType(QuestboardPrefabType type, string id)
        {
            return GameboardAssetConstants.ASSETS_BASE_PATH_ROOT + type + "/" + id + "/";
        }
    }
}
