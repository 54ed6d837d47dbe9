/*
 * Grid item: settable data, a click callback, and a press-and-hold callback returning bool.
 */
using System;

// Used by the UIPopulateGridControl
public interface IGridItem
{
    object data { get; set; }
    EB.Action<IGridItem> onClickCallback { get; set; }
    EB.Function<bool, IGridItem> onPressedAndHeldCallback { get; set; }
}
