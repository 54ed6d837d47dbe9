/*
 * Shows a grid of buildings that the player can pick from. The owning BuildingSelectPopup calls
 * Init once, which runs BuildPresentation, and calls SetEnterParams on each window entry. Both
 * read a BuildingSelectPopupConfig from the window's init data: its buildingList feeds the grid,
 * and its active quest's buildings decide which items are shown as enabled. Clicking an item
 * closes the controller window and passes the chosen building back in the close info. Two other
 * buttons close every popup, one to start a gacha flow and the other to open the hero screen on
 * its relics tab.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuildingSelectPopupPresentation : MonoBehaviour
{
    /// <summary>
    /// buildingList is the set of choices shown in the grid, and activeQuest provides the buildings
    /// already placed and the map used to check them.
    /// </summary>
    public class BuildingSelectPopupConfig
    {
        public List<EB.Base.Building> buildingList;
        public Quests.ActiveQuest activeQuest;
    }

    private CharacterFilterSortPanelSplit _filterOptionsPanel = null;

    public CharacterFilterSortPanel.Config sortConfig;

    private BuildingSelectPopupConfig _config = null;
    private Grid _grid = null;
    private List<EB.Base.Building> _buildings = null;
    public GameObject itemPrefab;

    private UITransition.Transition _fadeOutGrid = null;
    private UITransition.Transition _fadeInGrid = null;

    private UITransition.Track _fadeOutGridTrack = null;
    private UITransition.Track _fadeInGridTrack = null;

    protected BuildingSelectPopup _controller = null;

    [SerializeField]
    private ButtonSharedComponent _closeButtonSCI = null;

    [SerializeField]
    private UITransition _transition;

    [SerializeField]
    private GameObject GetMoreButton;

    [SerializeField]
    private GameObject CatalogueButton;

    public virtual void Init(BuildingSelectPopup controller, EB.Action onReadyCallback)
    {
        _controller = controller;

        if (_controller == null)
        {
            EB.Debug.LogError("BuildingSelectPopupPresentation: No Controller provided.");
        }

        BuildPresentation(onReadyCallback);
    }

    public virtual void SetEnterParams(object enterParams, EB.Action onReadyCallback)
    {
        // If the init data is not a BuildingSelectPopupConfig, the cast gives null, and the
        // buttons and the cached building list keep their earlier state.
        _config = enterParams as BuildingSelectPopupConfig;

        if (_config != null)
        {
            // Only when a config is present is the get-more button hidden and the catalogue button
            // shown.
            FuseUtil.SafeSetActive(GetMoreButton, false);
            FuseUtil.SafeSetActive(CatalogueButton, true);

            _buildings = _config.activeQuest.GetBuildings();
        }

        if (_filterOptionsPanel != null)
        {
            _filterOptionsPanel.Reset();
            _filterOptionsPanel.Close();
        }

        if (_grid != null)
        {
            // Three steps happen in order: the grid contents refresh, then WaitForScrollViewReady
            // polls until the scroll view is initialized, then the fade-in plays and calls
            // onReadyCallback when it ends. If _grid is null, onReadyCallback is not called from
            // here.
            _grid.RefreshContents(true, EB.SafeAction.Wrap(this, () =>
            {
                StartCoroutine(WaitForScrollViewReady(_grid.dynamicScrollView, EB.SafeAction.Wrap(this, () =>
                {
					//Fade in

					_fadeInGrid.Play(onReadyCallback, false);
                })));
            }));
        }
    }

    /// <summary>
    /// Wires up the transitions, buttons and grid, reads the config from the controller's init
    /// data, and calls onReadyCallback one frame later.
    /// </summary>
    protected virtual void BuildPresentation(EB.Action onReadyCallback)
    {
        if (_transition != null)
        {
			_fadeInGrid = _transition.GetTransition("FadeInGrid");
			_fadeOutGrid = _transition.GetTransition("FadeOutGrid");
			
			_fadeInGridTrack = _fadeInGrid. GetTrackWithName("InGrid");
			_fadeOutGridTrack = _fadeOutGrid.GetTrackWithName("OutGrid");
        }

        TformUIUtil.SetButtonOnClickEvent(GetMoreButton, EB.SafeAction.Wrap<GameObject>(this, OnGetMore));
        TformUIUtil.SetButtonOnClickEvent(CatalogueButton, EB.SafeAction.Wrap<GameObject>(this, OnCatalogue));

        _closeButtonSCI.Instance.SetOnClickEvent(EB.SafeAction.Wrap<GameObject>(this, OnCloseClicked));

        _config = _controller.windowInfo != null && _controller.windowInfo.initData != null ? _controller.windowInfo.initData.data as BuildingSelectPopupConfig : null;

        _buildings = _config.activeQuest.GetBuildings();

        _grid = EB.Util.FindComponentUnder<Grid>(this.gameObject, "CharacterPanel");
        if (_grid != null)
        {
            _fadeInGridTrack.Target = _grid.uiPanel.gameObject;
            _fadeOutGridTrack.Target = _grid.uiPanel.gameObject;

            // The grid panel starts fully transparent and becomes visible only when the FadeInGrid
            // transition plays in SetEnterParams.
            _grid.uiPanel.alpha = 0;

            BCGHelper.SortFilterParams sortFilterParams = new BCGHelper.SortFilterParams();
            if (sortConfig != null)
            {
                sortFilterParams.SortDirection = sortConfig.startDirection;
                sortFilterParams.Sort = sortConfig.defaultSort;
            }

            // ApplySortingAndFilter is the grid's data source; the sort parameters built above are
            // handed in, but the source itself ignores them.
            _grid.Initialize(
                itemPrefab,
                EB.SafeAction.WrapFunction<IList, BCGHelper.SortFilterParams>(this, ApplySortingAndFilter, null),
                sortFilterParams,
                EB.SafeAction.Wrap<IGridItem>(this, OnGridItemInitialized),
                EB.SafeAction.Wrap<IGridItem>(this, OnGridItemReleased),
                EB.SafeAction.Wrap<IGridItem>(this, OnGridItemClicked),
                null,
                null,
                null
                );
        }

        _filterOptionsPanel = EB.Util.FindComponentUnder<CharacterFilterSortPanelSplit>(this.gameObject, "FilterSortPanel");
        if (_filterOptionsPanel != null && sortConfig != null)
        {
        }

        // Deferring to the next frame gives the grid setup a frame to settle before the
        // controller's WindowInitialized runs.
        EB.Coroutines.NextFrame(EB.SafeAction.Wrap(this, () =>
        {
            FuseUtil.SafeInvoke(onReadyCallback);
        }));
    }


    /// <summary>
    /// Force-closes the filter panel and clears its change handler so that no sort or filter events
    /// arrive after teardown.
    /// </summary>
    public void Teardown()
    {
        if (_filterOptionsPanel != null)
        {
            _filterOptionsPanel.ForceClose(null);
            _filterOptionsPanel.onSortFilterParamsChanged = null;
        }
    }

    private void OnCloseClicked(GameObject go)
    {
        ToolTip.DismissCurrentToolTip(true);

        _controller.CloseWindow();
    }

    /// <summary>
    /// Yields once per frame until isInitialized is true. For a null scroll view it stops at once
    /// and onReady is never invoked, so the fade-in does not run.
    /// </summary>
    private IEnumerator WaitForScrollViewReady(DynamicScrollView scrollView, EB.Action onReady)
    {
        if (scrollView == null)
        {
            yield break;
        }
        while (!scrollView.isInitialized)
        {
            yield return null;
        }
        FuseUtil.SafeInvoke(onReady);
    }

    /// <summary>
    /// Returns the config's buildingList unchanged, whatever the sort and filter parameters are.
    /// </summary>
    private IList ApplySortingAndFilter(BCGHelper.SortFilterParams sortFilterParams)
    {
        return _config.buildingList;
    }

    private void OnGridItemInitialized(IGridItem gridItem)
    {
        if (gridItem != null && gridItem.data != null)
        {
            bool hasAsset = false;

            BuildingPortrait panel = gridItem as BuildingPortrait;

            EB.Base.Building building = gridItem.data as EB.Base.Building;

            // An item is enabled (hasAsset) when the building on the map tile at any quest
            // building's position has the same key as this item. For example, with three quest
            // buildings, at most three tiles are checked, and the loop stops at the first match.
            for (int i = 0; i < _buildings.Count; i++)
            {
                EB.Base.Building toBuild = _buildings[i];

                Quests.MapTile mapTile = _config.activeQuest.map.GetTile(toBuild.position);

                if (mapTile.building != null && mapTile.building.key.Equals(building.key))
                {
                    hasAsset = true;
                    break;
                }
            }

            panel.SetSize(BuildingPortrait.PortraitSizeLarge);
            panel.SetPortraitVersion(BuildingPortrait.PortraitVersion.Large);
            panel.SetEnabledItems(hasAsset, true);
        }

        // Set for every item, including null or empty ones, so the panel updates on the next
        // frame.
        _grid.uiPanel.singleFrameUpdate = true;
    }

    private void OnGridItemReleased(IGridItem gridItem)
    {
        _grid.uiPanel.singleFrameUpdate = true;
    }

    private void OnGridItemClicked(IGridItem gridItem)
    {
        if (gridItem != null && gridItem.data != null)
        {
            EB.Base.Building building = gridItem.data as EB.Base.Building;

            ToolTip.DismissCurrentToolTip(true);

            WindowManager.WindowInitInfo initInfo = new WindowManager.WindowInitInfo();

            initInfo.sourceName = _controller.windowInfo.name;
            initInfo.data = building;

            // The selected building goes back in initInfo.data, with this window's name as
            // sourceName, so whatever handles the close can tell which building was picked.
            _controller.CloseWindow(initInfo);
        }
    }

    private void OnGetMore(GameObject go)
    {
        // The gacha flow is pushed first, then every popup is closed, this one included.
        FlowManager.Instance.PushFlow(new GachaFlow("building_select", false), null, null);

        WindowManager.Instance.CloseAll(RobotsWindowLayer.Popup);
    }

    private void OnCatalogue(GameObject go)
    {
        HeroesScreen.Parameters screenParams = new HeroesScreen.Parameters();
        // The hero screen opens on its RELICS tab; after that, all popups are closed.
        screenParams.StartingTab = "RELICS";

        WindowManager.WindowInitInfo initInfo = new WindowManager.WindowInitInfo();
        initInfo.data = screenParams;

        WindowManager.Instance.Open(RobotsWindowLayer.Screen, "HeroesScreen", initInfo, null, false, false);

        WindowManager.Instance.CloseAll(RobotsWindowLayer.Popup);
    }
}
