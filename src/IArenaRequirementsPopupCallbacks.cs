/// <summary>
/// Handles the call-to-action, cancel and close actions of an arena requirements popup.
/// </summary>
public interface IArenaRequirementsPopupCallbacks
{
    void Init(ArenaRequirementsPopup screen);
    void OnCTA();
    void OnCancel();
	void OnClose();
}
