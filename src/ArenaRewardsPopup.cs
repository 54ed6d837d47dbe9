/*
 * Opens a popup window that shows event rewards. It loads its presentation prefab asynchronously
 * and hands that presentation an injected model and callbacks. ShowRewards packs the caller's
 * Parameters into the window init data and asks WindowManager to open the popup layer. SetupWindow
 * resolves the model, the callbacks and the presentation holder. WindowReady then runs a coroutine
 * that builds and initialises the presentation before signalling base readiness. WindowEnter
 * copies the parameters into the model and callbacks and holds back base entry until the
 * presentation has taken its data.
 */
using UnityEngine;
using EB.Sparx;
using System;
using System.Collections;

public class ArenaRewardsPopup : Window
{
	private SharedComponentInstance _presentationSCI;
	private IArenaRewardsPopupModel _model;
	private IArenaRewardsPopupCallbacks _callbacks;
	private ArenaRewardsPopupPresentation _presentation;
	
	/// <summary>
	/// Static and so shared by every instance; DoWindowInitialization reads the prefab path from
	/// here.
	/// </summary>
	public static ScreenData Bindings = new ScreenData();

	/// <summary>
	/// Caller data carried through WindowInitInfo.data and read back in WindowEnter; by default the
	/// mode and type are Default and there is no claim action or summary.
	/// </summary>
	public class Parameters
	{
		public EventsEvent EventData;
		public AchievementItem.DisplayMode Mode;
		public ArenaRewardsPopupPresentation.DisplayTypes Type;
		public EB.Action OnRewardClaim;
		public Quests.Summary SummaryData;

		public Parameters(EventsEvent eventData, AchievementItem.DisplayMode mode = AchievementItem.DisplayMode.Default, ArenaRewardsPopupPresentation.DisplayTypes type = ArenaRewardsPopupPresentation.DisplayTypes.Default, EB.Action onRewardClaim = null, Quests.Summary summary = null)
		{
			EventData = eventData;
			Mode = mode;
			Type = type;
			OnRewardClaim = onRewardClaim;
			SummaryData = summary;
		}
	}

	public class ScreenData
	{
		public string PresentationPrefabPath = "UI/Popups/ArenaRewardsPopup/ArenaRewardsPopupPresentation";
	}

	public static void ShowRewards(Parameters parameters, EB.Action<WindowManager.WindowInfo> closeCallback = null)
	{
		Open(RobotsWindowLayer.Popup, parameters, closeCallback);
	}

	private static void Open(WindowManager.WindowLayer layer, Parameters parameters, EB.Action<WindowManager.WindowInfo> closeCallback = null)
	{
		// The parameters travel as init data so that WindowEnter can recover them from windowInfo.
		WindowManager.WindowInitInfo info = new WindowManager.WindowInitInfo
		{
			data = parameters,
		};

		WindowManager.Instance.Open(layer, typeof(ArenaRewardsPopup).Name, info, closeCallback, false, false);
	}

	protected override void SetupWindow()
	{
		_model = InterfaceInjector.Get<IArenaRewardsPopupModel>();
		_callbacks = InterfaceInjector.Get<IArenaRewardsPopupCallbacks>();
		// Looks for the child named "PresentationSCI"; if it is missing the error is logged but
		// setup still continues.
		_presentationSCI = EB.Util.FindComponentUnder<SharedComponentInstance>( gameObject, "PresentationSCI" );
		if( _presentationSCI == null )
		{
			EB.Debug.LogError("PVPArenaResultsScreen > PresentationSCI is missing");
		}
		base.SetupWindow();
	}

	protected override void WindowReady()
	{
		// Building the presentation is asynchronous, so readiness is reported from the coroutine
		// rather than here.
		EB.Coroutines.Run( this, DoWindowInitialization() );
	}

	private IEnumerator DoWindowInitialization()
	{
		if( _presentationSCI == null )
		{
			EB.Debug.LogError("PVPArenaResultsScreen ? > PresentationSCI is missing");
			yield break;
		}
		// Waits until the prefab has been created under the holder before searching it for the
		// presentation component.
		yield return EB.Coroutines.Run(this, EB.UIUtils.CreatePresentationSCI(Bindings.PresentationPrefabPath, _presentationSCI, typeof(ArenaRewardsPopupPresentation), false));
		_presentation = EB.Util.FindComponent<ArenaRewardsPopupPresentation>(_presentationSCI.gameObject);
		if( _presentation == null )
		{
			EB.Debug.LogError("PVPArenaResultsScreen > DoWindowInitialization > missing Presentation.");
			yield break;
		}
		_presentation.Init();
		// Reached only after the presentation's Init; each early exit above returns before base
		// readiness is signalled.
		base.WindowReady();
	}

	protected override void WindowEnter(bool isFirstEntry)
	{
		// The "as" cast gives null when the data is some other type, which sends control to the
		// plain base entry below.
		Parameters parameters = (this.windowInfo.initData != null && this.windowInfo.initData.data != null) ? this.windowInfo.initData.data as Parameters : null;
		if (parameters != null)
		{
			_model.Init(parameters.EventData, parameters.Mode, parameters.Type, parameters.SummaryData);
			_callbacks.Init(parameters.OnRewardClaim);

			ArenaRewardsPopupPresentation.Parameters presentationsParameters = new ArenaRewardsPopupPresentation.Parameters
			{
				Screen							= this,
				Model							= _model,
				Callbacks						= this._callbacks,
			};

			// Base entry is passed as the completion of SetData, wrapped with SafeAction for this
			// window, so the window enters only once the presentation has its data.
			_presentation.SetData(presentationsParameters, EB.SafeAction.Wrap( this, () =>
				{
					base.WindowEnter(isFirstEntry);
				} ));
		}
		else
		{
			// With no parameters, the model, callbacks and presentation are left unconfigured.
			base.WindowEnter(isFirstEntry);
		}
	}

	protected override void OnIntroTransitionComplete()
	{
		base.OnIntroTransitionComplete();
		// The presentation is told only after the base transition handling has run.
		_presentation.IntroComplete();
	}
}
