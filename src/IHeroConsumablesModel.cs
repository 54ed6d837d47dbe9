/*
 * Hero consumables model: Init with a hero index, build the item list by mode string and sort or
 * filter it. It also reads the active team, the current hero, its health and death state, or any
 * hero by index.
 */
using System;
using System.Collections.Generic;
using System.Collections;

public interface IHeroConsumablesModel
{
	// Properties
	string GetPresentationPrefabPath();

	void Init(int currentHeroIndex);
	List<GameStoreInventoryItem> GenerateItemDisplayList(String mode);
	IList GetItemDisplayList(BCGHelper.SortFilterParams sortFilterParams);
	TeamData GetActiveTeam();
	HeroData GetCurrentHero();
	void SetCurrentHero(HeroData heroData, EB.Action<int> onPlayerHeroUpdated);
	HeroData GetHeroAt(int index);
	float GetCurrentHeroHealth();
	bool IsCurrentHeroDead();
	void SetMode(String mode);
}
