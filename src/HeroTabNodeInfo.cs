/// <summary>
/// Shows a hero's stats in an expandable tab: the first InitData call finds and initializes the
/// stats panel, which calls FinalizeHeroData when done, and later calls finalize at once if the
/// panel is ready.
/// </summary>
public class HeroTabNodeInfo : ExpandableTabNodeInfo
{
    private CharacterStatsPanel _statsPanelContainer;

    protected override void InitData(UnityEngine.GameObject container)
    {
        if (_statsPanelContainer == null)
        {
            _statsPanelContainer = EB.Util.FindComponent<CharacterStatsPanel>(container);
            if (_statsPanelContainer == null)
            {
                // The field stays null here, so the panel lookup is tried again on the next call.
                return;
            }
            _statsPanelContainer.Init(EB.SafeAction.Wrap(this, FinalizeHeroData));
        }
        else if (_statsPanelContainer.IsReady)
        {
            FinalizeHeroData();
        }
    }

    void FinalizeHeroData()
    {
        var data = _data.GetData<NodeInfoPopup.NodeInfoData.ActorDataClass>();
        _statsPanelContainer.Refresh(data.Tile, data.Actor, EB.SafeAction.Wrap(this,
            () =>
            {
                // The full update and the animation finish wait one frame after the refresh
                // completes.
                EB.Coroutines.NextFrame(()=>
                {
                    _container.ForceFullUpdate();
                    _initialized = true;
                    FinishAnimation();
                });
            }));
    }
}
