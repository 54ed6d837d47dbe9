namespace EB.Sparx
{
    /// <summary>
    /// Knows how redeemers (gold, heroes, items...) are shown: every one in the redeemer display
    /// prefab.
    /// </summary>
    public class RedeemerManager : SubSystem
    {
        public const string DisplayPrefabPath = "UI/Redeemers/RedeemerDisplay";

        /// <summary>
        /// The prefab that shows the redeemer; null for no redeemer.
        /// </summary>
        public UnityEngine.GameObject GetPrefabAsset(RedeemerItem item)
        {
            return item != null ? UnityEngine.Resources.Load<UnityEngine.GameObject>(DisplayPrefabPath) : null;
        }
    }
}
