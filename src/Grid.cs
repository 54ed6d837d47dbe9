using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scrolling grid: the items under its UIGrid, shown through the panel of its scroll view. It is
/// ready once it has started. Once initialized it shows the list its contents function gives for
/// its sort and filter params, an instance of the item prefab (an IGridItem) for each entry.
/// </summary>
public class Grid : MonoBehaviour
{
    public UIPanel uiPanel;
    public UIScrollView uiScrollView;
    public UIGrid uiGrid;

    public bool isReady { get; private set; }

    public DynamicScrollView dynamicScrollView;

    private GameObject _itemPrefab;
    private EB.Function<IList, BCGHelper.SortFilterParams> _getContents;
    private BCGHelper.SortFilterParams _sortFilterParams;
    private EB.Action<IGridItem> _onItemInitialized;
    private EB.Action<IGridItem> _onItemReleased;
    private EB.Action<IGridItem> _onItemClicked;
    private EB.Function<bool, IGridItem> _onItemPressedAndHeld;
    private GameObject _emptyContents;
    private EB.Action _onRefreshed;
    private readonly List<IGridItem> _items = new List<IGridItem>();

    /// <summary>
    /// Each item is initialized once it has its entry, released when it is taken away, and calls
    /// back when clicked or held. emptyContents is shown while there is no item; onRefreshed is
    /// called after each refresh.
    /// </summary>
    public void Initialize(GameObject itemPrefab, EB.Function<IList, BCGHelper.SortFilterParams> getContents, BCGHelper.SortFilterParams sortFilterParams,
        EB.Action<IGridItem> onItemInitialized, EB.Action<IGridItem> onItemReleased, EB.Action<IGridItem> onItemClicked,
        EB.Function<bool, IGridItem> onItemPressedAndHeld, GameObject emptyContents, EB.Action onRefreshed)
    {
        _itemPrefab = itemPrefab;
        _getContents = getContents;
        _sortFilterParams = sortFilterParams;
        _onItemInitialized = onItemInitialized;
        _onItemReleased = onItemReleased;
        _onItemClicked = onItemClicked;
        _onItemPressedAndHeld = onItemPressedAndHeld;
        _emptyContents = emptyContents;
        _onRefreshed = onRefreshed;
    }

    /// <summary>
    /// Makes the items again from the contents, scrolled back to the start when asked.
    /// </summary>
    public void RefreshContents(bool resetPosition, EB.Action onComplete)
    {
        foreach (IGridItem item in _items)
        {
            FuseUtil.SafeInvoke(_onItemReleased, item);
            GameObject itemObject = ((Component)item).gameObject;
            itemObject.SetActive(false);
            Destroy(itemObject);
        }
        _items.Clear();
        IList contents = _getContents(_sortFilterParams);
        foreach (object entry in contents)
        {
            IGridItem item = EB.Util.FindComponent<IGridItem>(NGUITools.AddChild(uiGrid.gameObject, _itemPrefab));
            item.data = entry;
            item.onClickCallback = _onItemClicked;
            item.onPressedAndHeldCallback = _onItemPressedAndHeld;
            _items.Add(item);
            FuseUtil.SafeInvoke(_onItemInitialized, item);
        }
        FuseUtil.SafeSetActive(_emptyContents, contents.Count == 0);
        uiGrid.Reposition();
        RefreshScrollPanelDimensions();
        if (resetPosition)
        {
            uiScrollView.ResetPosition();
        }
        FuseUtil.SafeInvoke(_onRefreshed);
        FuseUtil.SafeInvoke(onComplete);
    }

    void Start()
    {
        isReady = true;
    }

    /// <summary>
    /// Sizes the panel's clipping to the items: as many columns as a line holds, as many rows as
    /// they fill.
    /// </summary>
    public void RefreshScrollPanelDimensions()
    {
        int count = 0;
        foreach (Transform child in uiGrid.transform)
        {
            count += child.gameObject.activeSelf ? 1 : 0;
        }
        int columns = uiGrid.maxPerLine > 0 ? System.Math.Min(count, uiGrid.maxPerLine) : count;
        int rows = columns > 0 ? (count + columns - 1) / columns : 0;
        uiPanel.SetRect(0f, 0f, columns * uiGrid.cellWidth, rows * uiGrid.cellHeight);
    }
}
