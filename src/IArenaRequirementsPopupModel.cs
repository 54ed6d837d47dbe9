/// <summary>
/// Supplies the presentation prefab path for an arena requirements popup.
/// </summary>
public interface IArenaRequirementsPopupModel
{
    string GetPresentationPrefabPath();
}
