/*
 * Item use confirmation model: SetData with parameters and presentation, then number box changes,
 * acceptance and the prefab path.
 */
using UnityEngine;
using EB.Sparx;

public interface IChampionItemUseConfirmationModel
{
    void SetData(ChampionItemUseConfirmation.Parameters config, ChampionItemUseConfirmationPresentation presentation);
    void OnValueChanged(NumberInputBox inputBox);
    void OnAccept(GameObject go = null);

    // Presentation
    string GetPresentationPrefabPath();
}
