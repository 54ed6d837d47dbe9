using UnityEngine;

/// <summary>
/// A hero's portrait (its data is a HeroData): the hero's name over its art, and the parts
/// SetEnabledItems turns on. Once placed it takes the size of the widget it sits in and raises
/// onResizeComplete; a touch calls onClickCallback.
/// </summary>
public class HeroPortrait : MonoBehaviour, IGridItem
{
    [System.Flags]
    public enum Items
    {
        None = 0,
        Health = 1
    }

    [SerializeField] private UILabel _nameLabel;
    [SerializeField] private GameObject _health;

    private object _data;

    public event EB.Action onResizeComplete;

    public object data
    {
        get { return _data; }
        set
        {
            _data = value;
            HeroData hero = value as HeroData;
            FuseUtil.SafeSetText(_nameLabel, hero != null ? hero.blueprintId : string.Empty);
        }
    }

    public EB.Action<IGridItem> onClickCallback { get; set; }

    public EB.Function<bool, IGridItem> onPressedAndHeldCallback { get; set; }

    public float alpha
    {
        get { return GetComponent<UIWidget>().alpha; }
        set { GetComponent<UIWidget>().alpha = value; }
    }

    public void SetEnabledItems(Items items)
    {
        FuseUtil.SafeSetActive(_health, (items & Items.Health) != 0);
    }

    void Start()
    {
        UIWidget slot = transform.parent != null ? transform.parent.GetComponent<UIWidget>() : null;
        if (slot != null)
        {
            UIWidget widget = GetComponent<UIWidget>();
            widget.width = slot.width;
            widget.height = slot.height;
        }
        FuseUtil.SafeInvoke(onResizeComplete);
    }

    void OnClick()
    {
        FuseUtil.SafeInvoke(onClickCallback, this);
    }
}
