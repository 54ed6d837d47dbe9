using UnityEngine;

/// <summary>
/// Shows one redeemer: its icon (the item it names, else its type) and a quantity.
/// </summary>
public class RedeemerDisplay : MonoBehaviour
{
    [SerializeField] private UISprite _icon;
    [SerializeField] private UILabel _quantityLabel;

    /// <summary>
    /// A display of the item under the parent, made from the redeemer manager's prefab for it.
    /// </summary>
    public static RedeemerDisplay Add(GameObject parent, EB.Sparx.RedeemerItem item, int quantity)
    {
        RedeemerDisplay display = EB.Util.FindComponent<RedeemerDisplay>(EB.Util.AddChild(parent, EB.Sparx.Hub.Instance.RedeemerManager.GetPrefabAsset(item)));
        if (display != null)
        {
            display.SetRedeemerItem(item, quantity);
        }
        return display;
    }

    public void SetRedeemerItem(EB.Sparx.RedeemerItem item, int quantity)
    {
        _icon.spriteName = string.IsNullOrEmpty(item.Data) ? item.Type : item.Data;
        _quantityLabel.text = quantity.ToString();
    }
}
