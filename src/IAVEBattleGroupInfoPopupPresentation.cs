/*
 * View side of a battle group info popup: Init takes the popup and a callback, and the view
 * handles refreshing, display mode and item clicks.
 */
using System;

public interface IAVEBattleGroupInfoPopupPresentation
{
    void Init(AVEBattleGroupInfoPopup cont, EB.Action callBack);
    void RefreshDisplay();
    void OnItemClicked(AVEBattleGroupInfoItem itemClicked);
    void RegisterInfoItemClickedEvent(EB.Action<AVEBattleGroupInfoItem> onItemClickedEvent);
    void SetDisplayMode(AVEBattleGroupInfoPopup.AVEBattleGroupDisplayMode displayMode);
}
