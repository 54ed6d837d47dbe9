/*
 * Holds the state behind the confirmation popup and performs the item use. SetData stores the
 * hero, item and presentation and resets the chosen count. OnValueChanged keeps that count in step
 * with the number box, capped at the item's quantity, and tells the presentation to update.
 * OnAccept uses the item either as a multi-use item with the chosen count or as a single-use item
 * on the one hero. On completion it closes the popup-layer windows and then broadcasts a
 * "ChampionItemUse" message with the applied heroes and effect text.
 */
using UnityEngine;
using EB;
using System.Collections.Generic;

[InjectorClass("default", null)]
public class ChampionItemUseConfirmationModel : IChampionItemUseConfirmationModel
{
    /// <summary>
    /// Set by SetData; OnValueChanged and OnAccept read its item and OnAccept its hero, so SetData
    /// must come first.
    /// </summary>
    private ChampionItemUseConfirmation.Parameters _config;
    private ChampionItemUseConfirmationPresentation _presentation;
    /// <summary>
    /// Count chosen in the number box; zero after SetData and lowered to the item's quantity
    /// whenever a larger value is entered.
    /// </summary>
    private int currentItemUseCount;

    public void SetData(ChampionItemUseConfirmation.Parameters config, ChampionItemUseConfirmationPresentation presentation)
    {
        _config = config;
        _presentation = presentation;
        currentItemUseCount = 0;
    }

    public void OnValueChanged(NumberInputBox inputBox)
    {
        currentItemUseCount = inputBox.value;

        // Clamps the count to the owned quantity. For example, entering 12 with 5 owned resets the
        // box to 5, and the reset is bracketed so it is not treated as user input; the stored count
        // is lowered with it.
        if (currentItemUseCount > _config.item.Quantity)
        {
            inputBox.BeginReset();
            inputBox.value = _config.item.Quantity;
            inputBox.EndReset();
            currentItemUseCount = _config.item.Quantity;
        }

        // Runs on every change, clamped or not, once the stored count is final.
        _presentation.OnValueChanged();
    }

    public void OnAccept(GameObject go = null)
    {
        // A set toggle records the ignore preference only for items usable one at a time; for
        // other items it has no effect.
        if (_presentation != null && _presentation._toggle != null && _presentation._toggle.value && GameStoreUtil.IsUsableOneAtATime(_config.item.GetGameStoreItem()))
        {
            Profile.Instance.IgnorePopup("ChampionItemUseConfirmation", true, true);
        }

        // Items not usable one at a time go through the multi-use path with the count from the
        // number box, aimed at this hero's blueprint id.
        if (!GameStoreUtil.IsUsableOneAtATime(_config.item.GetGameStoreItem()))
        {
            ItemUseHelpers.UseMultiUseItem(
                _presentation,
                currentItemUseCount,
                _config.hero.blueprintId,
                _config.hero,
                _config.item,
                SafeAction.Wrap(_presentation, delegate(bool applied, Dictionary<string, HeroData> heroesApplied, string itemName)
                    {
                        // The broadcast is sent only in the callback after the popup-layer windows
                        // have been closed.
                        WindowManager.Instance.CloseAll(
                            RobotsWindowLayer.Popup, 
                            SafeAction.Wrap(_presentation, delegate
                            {
                                WindowManager.Instance.BroadcastToWindows("ChampionItemUse", new ItemUseHelpers.ItemUseEffectContainer
                                {
                                    appliedHeroes = heroesApplied,
                                    effectText = ItemUseHelpers.ItemTypeToEffectText(_config.item)
                                });
                            }));
                    }));
        }
        else
        {
            // Single-use items are applied to a dictionary holding just this hero, keyed by its
            // blueprint id; the number-box count is not passed on this path.
            ItemUseHelpers.UseSingleUseItem(
                _presentation, 
                new Dictionary<string, HeroData> {
                    { _config.hero.blueprintId, _config.hero }
                },
                _config.item,
                SafeAction.Wrap(_presentation, delegate(bool didApply, Dictionary<string, HeroData> heroesApplied, string itemName)
                    {
                        WindowManager.Instance.CloseAll(
                            RobotsWindowLayer.Popup, 
                            SafeAction.Wrap(_presentation, delegate
                            {
                                // Same message name and payload shape as the multi-use branch, so
                                // listeners handle both paths alike.
                                WindowManager.Instance.BroadcastToWindows("ChampionItemUse", new ItemUseHelpers.ItemUseEffectContainer
                                {
                                    appliedHeroes = heroesApplied,
                                    effectText = ItemUseHelpers.ItemTypeToEffectText(_config.item)
                                });
                            }));
                    }));
        }
    }

    public string GetPresentationPrefabPath()
    {
        // The window passes this resource path to UIUtils.CreatePresentationSCI to load the
        // presentation prefab.
        return "UI/Popups/ItemUse/ChampionItemUseConfirmationPresentation";
    }
}
