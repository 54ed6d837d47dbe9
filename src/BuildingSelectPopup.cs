/*
 * A popup window that shows a building-selection presentation loaded from a prefab.
 * CacheReferences takes the data model from InterfaceInjector, and DoWindowInitialization then
 * builds the presentation from the model's prefab path. The window reports itself initialized only
 * when the presentation's ready callback fires. WindowEnter works the same way: it hands the
 * window's init data to the presentation and holds back base.WindowEnter until the presentation
 * has refreshed and faded in.
 */
using System.Collections;

public class BuildingSelectPopup : TFormWindow
{
    [InjectorClass("default", null)]
    public class BuildingSelectPopupModel : IBuildingSelectPopupData
    {
        public string GetPresentationPrefabPath()
        {
            return "UI/Popups/BaseEdit/BuildingSelectPopupPresentation";
        }
    }

    public interface IBuildingSelectPopupData
    {
        string GetPresentationPrefabPath();
    }

    BuildingSelectPopup.IBuildingSelectPopupData _model;
    private BuildingSelectPopupPresentation _presentation = null;

    protected override void WindowEnter(bool isFirstEntry)
    {
        object param = null;

        if (windowInfo != null && windowInfo.initData != null && windowInfo.initData.data != null)
        {
            param = windowInfo.initData.data;
        }

        // base.WindowEnter runs inside the presentation's ready callback, so the enter step
        // completes only after the grid refresh and fade-in have finished.
        _presentation.SetEnterParams(param, EB.SafeAction.Wrap(this, () => { base.WindowEnter(isFirstEntry); }));
    }

    protected override void TeardownWindow()
    {
        _presentation.Teardown();

        base.TeardownWindow();
    }

    protected override void CacheReferences()
    {
		// _model must be set here before DoWindowInitialization runs, because that method reads
		// the prefab path from it.
		_model = InterfaceInjector.Get<BuildingSelectPopup.IBuildingSelectPopupData>();
        
        base.CacheReferences();
    }

    protected override IEnumerator DoWindowInitialization()
    {
        if (_presentationSCI == null)
        {
            EB.Debug.LogError("BuildingSelectPopup ? > PresentationSCI is missing");
            yield break;
        }

        yield return EB.Coroutines.Run(this, EB.UIUtils.CreatePresentationSCI(_model.GetPresentationPrefabPath(), _presentationSCI, typeof(BuildingSelectPopupPresentation), false));

        _presentation = EB.Util.FindComponent<BuildingSelectPopupPresentation>(_presentationSCI.gameObject);
        if (_presentation == null)
        {
            EB.Debug.LogError("BuildingSelectPopup:DoWindowInitialization : Missing Presentation.");
            yield break;
        }

        // WindowInitialized is passed as the ready callback, so initialization finishes only after
        // the presentation signals it is ready.
        _presentation.Init(this, EB.SafeAction.Wrap(this, () => { WindowInitialized(); }));
    }
}
