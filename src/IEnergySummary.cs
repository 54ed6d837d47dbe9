/*
 * Energy summary view: Init with popup and callback; Refresh takes a callback and clearOnRefresh,
 * which defaults to true.
 */
using System;
using UnityEngine;

public interface IEnergySummary
{
    void Init( EnergySummaryPopup controller, EB.Action callBack );
    void Refresh( EB.Action callBack, bool clearOnRefresh = true );
}
