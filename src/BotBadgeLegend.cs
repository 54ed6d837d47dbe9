/*
 * Supplies content for the shared template popup. Open passes PREFAB_PATH as the template contents
 * path to the window manager, and the overrides report that path and the background size back to
 * the template. Initialization signals readiness at once.
 */
using UnityEngine;
using EB;

public class BotBadgeLegend : TemplatePopup.TemplatePopupContent
{
	public const string PREFAB_PATH = "UI/Popups/TemplatePopups/BotBadgesLegend";

	/// <summary>
	/// BGSize returns this field as is, so the popup size follows whatever value is set here.
	/// </summary>
	public Vector2 TuneableSize = new Vector2(800,550);
	
	public BotBadgeLegend() : base() {}
	
	public override string PrefabPath { get { return PREFAB_PATH; } }
	public override Vector2 BGSize { get { return TuneableSize; } }
	
	
	/// Static method to open this popup
	public static void Open(Action callback = null) 
	{
		TemplatePopup.TemplatePopupParams popupParams = new TemplatePopup.TemplatePopupParams();
		popupParams.templateContentsPath = PREFAB_PATH;
		// The result passed to the close handler is ignored; only the caller's callback runs.
		WindowManager.Instance.Open(RobotsWindowLayer.Popup, "TemplatePopup", new WindowManager.WindowInitInfo(){data=popupParams}, (result)=>{FuseUtil.SafeInvoke(callback);}, false, false);
	}
	
	/// Init function -- nothing to intialize right now, so invoke onReady immediately
	public override void InitializeContent(object initData, Window controller, Action onReady)
	{
		FuseUtil.SafeInvoke(onReady);
	}
	
	public override void TearDown()
	{
	}
}
