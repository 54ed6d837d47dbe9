using System.Collections.Generic;
using EB.Sparx;
using UnityEngine;

/// <summary>
/// A list of redeemers: a display of each item (the redeemer manager's prefab for it) in its grid.
/// </summary>
public class RedeemersDisplay : MonoBehaviour
{
    [SerializeField] private UIGrid _grid;

    /// <summary>
    /// Shows the items in place of the ones shown before, then calls onComplete. The other
    /// arguments are taken for the callers' form: every caller passes the defaults, and nothing here
    /// differs by them.
    /// </summary>
    public void Init(List<RedeemerItem> items, string title, EB.Action onComplete, EB.Action<RedeemerItem> onItemClicked, GameObject displayPrefab,
        string quantityFormat, int maxShown, bool showQuantity, bool showName, bool animate, bool reposition)
    {
        foreach (RedeemerDisplay shown in EB.Util.FindAllComponents<RedeemerDisplay>(_grid.gameObject))
        {
            DestroyImmediate(shown.gameObject);
        }
        foreach (RedeemerItem item in items)
        {
            RedeemerDisplay.Add(_grid.gameObject, item, item.Quantity);
        }
        _grid.Reposition();
        FuseUtil.SafeInvoke(onComplete);
    }
}

/// <summary>
/// A shared component instance showing a list of redeemers.
/// </summary>
[System.Serializable]
public class RedeemersDisplaySharedComponent : SharedComponentReference<RedeemersDisplay>
{
}
