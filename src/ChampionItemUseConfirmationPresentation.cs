using UnityEngine;

/// <summary>
/// The view asking to confirm the use of an item on a hero: the hero, the item and how many will be
/// left. Items used one at a time are used once, with a "don't ask again" toggle; for the others the
/// player enters how many to use.
/// </summary>
public class ChampionItemUseConfirmationPresentation : MonoBehaviour
{
    public UIToggle _toggle;

    [SerializeField] private UILabel _heroLabel;
    [SerializeField] private UILabel _itemLabel;
    [SerializeField] private UILabel _remainingLabel;
    [SerializeField] private NumberInputBox _count;
    [SerializeField] private ButtonSharedComponent _acceptButton;
    [SerializeField] private ButtonSharedComponent _backButton;

    private GameStoreInventoryItem _item;

    public void Initialize(IChampionItemUseConfirmationModel model, EB.Action<GameObject> onAccept, EB.Action<GameObject> onGoBack, EB.Action onReady)
    {
        _count.onValueChanged = EB.SafeAction.Wrap<NumberInputBox>(this, model.OnValueChanged);
        _acceptButton.Instance.SetOnClickEvent(onAccept);
        _backButton.Instance.SetOnClickEvent(onGoBack);
        FuseUtil.SafeInvoke(onReady);
    }

    /// <summary>
    /// Shows the hero and the item, one to be used.
    /// </summary>
    public void Referesh(HeroData hero, GameStoreInventoryItem item, EB.Action onComplete)
    {
        _item = item;
        FuseUtil.SafeSetText(_heroLabel, hero.blueprintId);
        FuseUtil.SafeSetText(_itemLabel, item.GetGameStoreItem().Name);
        bool oneAtATime = GameStoreUtil.IsUsableOneAtATime(item.GetGameStoreItem());
        _toggle.gameObject.SetActive(oneAtATime);
        _count.gameObject.SetActive(!oneAtATime);
        _count.value = 1;
        FuseUtil.SafeInvoke(onComplete);
    }

    public void OnValueChanged()
    {
        _remainingLabel.text = EB.Localizer.Format("ID_UI_ITEM_USE_REMAINING", _item.Quantity - _count.value);
    }
}
