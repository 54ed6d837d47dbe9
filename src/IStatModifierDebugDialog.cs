/*
 * Contract for showing a debug dialog with a title and a description.
 */
#region interface
public interface IStatModifierDebugDialog
{
    void ShowDialog(string title, string description);
}
#endregion
