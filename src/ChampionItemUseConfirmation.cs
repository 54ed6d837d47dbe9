/*
 * Drives a popup that asks the player to confirm using a store item on a hero. WindowReady starts
 * a coroutine that resolves the model through InterfaceInjector, loads the presentation prefab
 * into the shared component, finds the presentation component and initializes it with the model's
 * accept handler and a close handler. The base WindowReady runs only from that initialization
 * callback. WindowEnter then reads the Parameters from the init data, hands them and the
 * presentation to the model, and defers the base WindowEnter until the presentation has refreshed.
 * Any missing piece logs an error and closes the window.
 */
using EB;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Debug = EB.Debug;

public class ChampionItemUseConfirmation : Window
{
    /// <summary>
    /// Set in WindowEnter from the window's init data; after SetData the model holds the same
    /// object.
    /// </summary>
    private Parameters param;
    private ChampionItemUseConfirmationPresentation _presentation;
    private IChampionItemUseConfirmationModel _model;
    /// <summary>
    /// Receives the presentation prefab; if it is not assigned, initialization stops before the
    /// model is even resolved.
    /// </summary>
    [SerializeField]
    SharedComponentInstance _presentationSCI;
    
    /// <summary>
    /// Passed as windowInfo.initData.data; hero and item must both be non-null or WindowEnter
    /// closes the window.
    /// </summary>
    public class Parameters
    {
        public HeroData hero;
        public GameStoreInventoryItem item;
        public bool neverShowAgain = false;
    }

    protected override void WindowReady()
    {
        // Base WindowReady is not called here; it waits for the presentation's initialize callback
        // below.
        Coroutines.Run(this, DoWindowInitialization());
    }

    private IEnumerator DoWindowInitialization()
    {
        if(_presentationSCI == null)
        {
            Debug.LogError("ChampionItemUseConfirmationPresentation > PresentationSCI is missing");
            CloseWindow();
            yield break;
        }

        _model = InterfaceInjector.Get<IChampionItemUseConfirmationModel>();
        if(_model == null)
        {
            Debug.LogError("ChampionItemUseConfirmationPresentation > DoWindowInitialization > missing model.");
            CloseWindow();
            yield break;
        }

        // Waits until the prefab at the model's path has been created under the shared component
        // before searching that object for the presentation component.
        yield return Coroutines.Run(UIUtils.CreatePresentationSCI(
            _model.GetPresentationPrefabPath(),
            _presentationSCI,
            typeof(ChampionItemUseConfirmationPresentation),
            false));

        _presentation = Util.FindComponent<ChampionItemUseConfirmationPresentation>(_presentationSCI.gameObject);
        if(_presentation == null)
        {
            Debug.LogError("ChampionItemUseConfirmationPresentation > DoWindowInitialization > missing Presentation.");
            CloseWindow();
            yield break;
        }

        // Accept goes straight to the model, while back just closes this window.
        _presentation.Initialize(
            _model,
            _model.OnAccept,
            OnGoBack,
            delegate
            {
                base.WindowReady();
            });
    }
        
	protected override void WindowEnter(bool isFirstEntry) 
    {
        if (windowInfo.initData == null || windowInfo.initData.data == null)
        {
            Debug.LogError("No data supplied to window");
            CloseWindow();
            return;
        }

        // The as-cast gives null for data of any other type, which the next check treats like
        // missing data.
        param = windowInfo.initData.data as Parameters;
        
        if (param == null || param.hero == null || param.item == null)
        {
            Debug.LogError("No hero supplied or item supplied!");
            CloseWindow();
            return;
        }

        // Both fields come from the initialization coroutine, so if it failed or has not finished,
        // the window closes instead.
        if (_presentation != null && _model != null)
        {
            // SetData runs first so the model holds this hero, item and presentation, with its use
            // count reset to zero, before the presentation redraws.
            _model.SetData(param, _presentation);
            // Base WindowEnter is deferred until the refresh reports completion.
            _presentation.Referesh(param.hero, param.item, SafeAction.Wrap(this, delegate
            {
                base.WindowEnter(isFirstEntry);
            }));
        }
        else
        {
            Debug.LogError("presentation missing from Item Use screen");
            CloseWindow();
        }
    }

    void OnGoBack(GameObject go = null)
    {
        CloseWindow();
    }
}
