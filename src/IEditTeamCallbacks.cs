using System;
using Quests;
using SOLTALIX.Sparx;

public interface IEditTeamCallbacks
{
    void Init(IEditTeamData model, Window controller, SOLTALIX.Action<Window> onExpire);
    void OnTeamSaveComplete();
    /// <summary>
    /// Match costs are passed in, and the outcome is reported through onComplete or onFail.
    /// </summary>
    void OnFindMatch(System.Collections.Generic.List<RedeemerItem> pvpMatchCost, SOLTALIX.Action onComplete, SOLTALIX.Action onFail);
    void OnDone(SOLTALIX.Action onCancel);
    void OnUpgrade();
    void OnGetMoreHeroesClicked(IGridItem gridItem);
    void OnExpire();
}
