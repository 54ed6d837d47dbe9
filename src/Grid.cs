using UnityEngine;

/// <summary>
/// A scrolling grid: the items under its UIGrid, shown through the panel of its scroll view. It is
/// ready once it has started.
/// </summary>
public class Grid : MonoBehaviour
{
    public UIPanel uiPanel;
    public UIScrollView uiScrollView;
    public UIGrid uiGrid;

    public bool isReady { get; private set; }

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
