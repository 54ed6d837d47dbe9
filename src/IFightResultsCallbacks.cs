
/*
 * Continue and close callbacks for fight results, each returning an object.
 */
#region Callbacks
public interface IFightResultsCallbacks
{
    object ContinueClicked();
    object CloseClicked();
}
#endregion
