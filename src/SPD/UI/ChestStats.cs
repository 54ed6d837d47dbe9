using UnityEngine;

namespace SPD.UI
{
    /// <summary>
    /// Shows a chest: its art ("Icon", the asset the quests name for it) and how many
    /// ("Quantity").
    /// </summary>
    public class ChestStats : MonoBehaviour
    {
        public void Init(EB.Sparx.RedeemerItem chest)
        {
            EB.Util.FindComponent<UISprite>(gameObject, "Icon").spriteName = Quests.QuestsManager.Instance.GetChestAssetFromRedeemer(chest.Data);
            EB.Util.FindComponent<UILabel>(gameObject, "Quantity").text = "x" + chest.Quantity;
        }
    }
}
