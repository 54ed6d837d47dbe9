/*
 * Supplies a resource summary popup with its prefab path and two item lists, personal and team,
 * each reset separately.
 */
using System.Collections.Generic;

#region interface
public interface IResourceSummaryPopupData
{
    string GetPresentationPrefabPath();
    List<ResourceDisplayGridItem.ResourceData> GetPersonalItems();
    List<ResourceDisplayGridItem.ResourceData> GetTeamItems();
    void ResetPersonalItems();
    void ResetTeamItems();
}
#endregion
