using UnityEngine;

namespace SPD.UI
{
    /// <summary>
    /// Lists the buffs placed on a board node under a heading ("Heading", "Buffs"); a tile whose
    /// node the board does not show has none listed.
    /// </summary>
    public class BuffsView : MonoBehaviour
    {
        public void Init(Quests.MapTile tile, EB.Function<GameObject, Quests.MapTile> getNodeControllerForTile, string displayType, EB.Action onLoaded)
        {
            FuseUtil.SafeSetText(EB.Util.FindComponent<UILabel>(gameObject, "Heading"), displayType);
            var buffs = getNodeControllerForTile(tile) != null ? tile.buffs.ConvertAll(EB.Localizer.GetString) : new System.Collections.Generic.List<string>();
            EB.Util.FindComponent<UILabel>(gameObject, "Buffs").text = string.Join("\n", buffs);
            onLoaded();
        }
    }
}
