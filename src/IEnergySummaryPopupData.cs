/// <summary>
/// Supplies the presentation prefab path for an energy summary popup.
/// </summary>
public interface IEnergySummaryPopupData
{
    // Properties
    string GetPresentationPrefabPath();
}
