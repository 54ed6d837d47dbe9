/*
 * Building details model: SetData takes a building and an optional sorted list. It then supplies
 * name, description, position, buffs and sell value, and handles previous or next navigation and
 * selling.
 */
using System;
using System.Collections.Generic;
using EB.Base;
using EB.Sparx;
using UnityEngine;

public interface IBuildingDetailsScreenData
{
    // Properties
    string GetPresentationPrefabPath();

    void SetData( Building building, List<Building> sortedBuildings = null );
    string GetModelId();

    // Model Information
	string GetBuildingName();
	string GetBuildingDescription();
    Vector2 GetBuildingPosition();
    List<Buff> GetBuildingBuffs();

    // Iteration
    List<Building> GetSortedBuildings();
    bool CanShowNextBuilding();
    bool CanShowPreviousBuilding();

	/// <summary>
	/// The navigation callbacks receive the building shown and the sorted building list.
	/// </summary>
	void ShowNextBuilding(EB.Action<Building, List<Building>> cb);
	void ShowPreviousBuilding(EB.Action<Building, List<Building>> cb);
    /// <summary>
    /// SellBuilding also takes a MonoBehaviour controller and reports the result as a bool.
    /// </summary>
    void SellBuilding( EB.Action<bool> cb, UnityEngine.MonoBehaviour controller );
    List<RedeemerItem> GetSellValue();
}
