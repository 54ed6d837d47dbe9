using System;
using UnityEngine;

public interface IEnergySummary
{
    void Init( EnergySummaryPopup controller, SOLTALIX.Action callBack );
    /// <summary>
    /// clearOnRefresh defaults to true.
    /// </summary>
    void Refresh( SOLTALIX.Action callBack, bool clearOnRefresh = true );
}
