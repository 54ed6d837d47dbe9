using UnityEngine;

/// <summary>
/// A building's portrait in a grid (its data is an EB.Base.Building): the building's art in the
/// version asked for. An enabled portrait takes touches (onClickCallback); a disabled one may show
/// greyed.
/// </summary>
public class BuildingPortrait : MonoBehaviour, IGridItem
{
    public enum PortraitVersion
    {
        Small,
        Large
    }

    public static readonly Vector2 PortraitSizeLarge = new Vector2(200f, 200f);

    [SerializeField] private UISprite _art;

    private object _data;
    private PortraitVersion _version;
    private bool _enabled = true;

    public object data
    {
        get { return _data; }
        set
        {
            _data = value;
            ShowArt();
        }
    }

    public EB.Action<IGridItem> onClickCallback { get; set; }

    public EB.Function<bool, IGridItem> onPressedAndHeldCallback { get; set; }

    public void SetSize(Vector2 size)
    {
        _art.width = (int)size.x;
        _art.height = (int)size.y;
    }

    public void SetPortraitVersion(PortraitVersion version)
    {
        _version = version;
        ShowArt();
    }

    public void SetEnabledItems(bool enabled, bool greyWhenDisabled)
    {
        _enabled = enabled;
        _art.color = enabled || !greyWhenDisabled ? Color.white : Color.gray;
    }

    private void ShowArt()
    {
        EB.Base.Building building = _data as EB.Base.Building;
        _art.spriteName = building != null ? building.key + "_" + _version.ToString().ToLowerInvariant() : string.Empty;
    }

    void OnClick()
    {
        if (_enabled)
        {
            FuseUtil.SafeInvoke(onClickCallback, this);
        }
    }
}
