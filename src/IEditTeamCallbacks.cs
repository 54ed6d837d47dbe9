/*
 * Edit team screen actions: Init with data, a window and an expiry handler, then save completion,
 * match finding with cost and success or failure actions, done, upgrade, more heroes and expiry.
 */
using System;
using Quests;
using EB.Sparx;

public interface IEditTeamCallbacks
{
    void Init(IEditTeamData model, Window controller, EB.Action<Window> onExpire);
    void OnTeamSaveComplete();
    void OnFindMatch(System.Collections.Generic.List<RedeemerItem> pvpMatchCost, EB.Action onComplete, EB.Action onFail);
    void OnDone(EB.Action onCancel);
    void OnUpgrade();
    void OnGetMoreHeroesClicked(IGridItem gridItem);
    void OnExpire();
}
