using UnityEngine;

/// <summary>
/// A sort and filter panel that opens beside its list. Each change of its params is told to
/// onSortFilterParamsChanged.
/// </summary>
public class CharacterFilterSortPanelSplit : MonoBehaviour
{
    public EB.Action<BCGHelper.SortFilterParams> onSortFilterParamsChanged;

    /// <summary>
    /// Back to the first sort.
    /// </summary>
    public void Reset()
    {
        FuseUtil.SafeInvoke(onSortFilterParamsChanged, new BCGHelper.SortFilterParams());
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void ForceClose(EB.Action onClosed)
    {
        Close();
        FuseUtil.SafeInvoke(onClosed);
    }
}
