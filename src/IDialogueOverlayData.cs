/*
 * Supplies the presentation prefab path for a dialogue overlay.
 */
using UnityEngine;
using EB.Missions;

public interface IDialogueOverlayData
{
    // Properties
    string GetPresentationPrefabPath();
}
