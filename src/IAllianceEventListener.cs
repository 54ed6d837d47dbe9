/*
 * Receives alliance state updates and reports whether it can respond now.
 */
using EB.Sparx;

public interface IAllianceEventListener
{
    void HandleAllianceUpdate(EB.Sparx.Id allianceId, AllianceEventManager.StateUpdate stateUpdate);
    bool CanRespondToAllianceEvents();
}
