/// <summary>
/// Interface for auto fight toggle events.
/// </summary>
public interface IAutoFightListener
{
    /// <summary>
    /// Callback for when a user chooses to toggle auto fight.
    /// </summary>
    /// <param name="active">If set to <c>true</c> auto fight is being enabled.
    /// If set to <c>false</c> auto fight is being disabled.</param>
    void OnToggleAutoFight(bool active);
}
