/*
 * Extends CtaHeader with a category label, a quantity label and an info button that shows a
 * tooltip. Init must run first: it finds child components by name and, through the shared
 * info-button component, wires that button's click to show the stored tooltip text. UpdateHeader
 * then applies a config, shows each label or button only when its string is non-empty, stores the
 * tooltip text that the click handler reads, runs the base update and repositions the buttons on
 * the next frame. The button container and the right anchor found in Init are returned by two
 * getters.
 */
using UnityEngine;
using EB;

public class TransformersStashScreenHeader : CtaHeader
{
    /// <summary>
    /// Extra header strings for UpdateHeader; a null or empty value hides the matching label or the
    /// info button.
    /// </summary>
    public class TransformersStashHeaderConfig : CtaHeader.CTAHeaderConfig
    {
        public string CategoryLabelString = null;
        public string QuantityLabelString = null;
        public string InfoToolTipString = null;
    }

    [SerializeField] private SharedComponentInstance _claimButtonContainer = null;
    [SerializeField] private SharedComponentInstance _claimAllButtonContainer = null;
    [SerializeField] private AlignUIElements _buttonAligner = null;

    private UIAnchor _buttonAnchor = null;
    private GameObject _buttonContainer = null;

    private UILabel _categoryLabel = null;
    private UILabel _quantityLabel = null;

    private SharedComponentInstance _infoButtonSCI = null;
    private BasicInputHandler _infoButton = null;
    /// <summary>
    /// Only UpdateHeader sets this, and the click handler reads it when clicked, so later updates
    /// change the tooltip text without rewiring the button.
    /// </summary>
    private string _infoButtonTooltipString = null;

	public override void Init()
	{
        base.Init();

        _categoryLabel = Util.FindComponent<UILabel>(gameObject, "categoryLabel");
        _quantityLabel = Util.FindComponent<UILabel>(gameObject, "quantityLabel");
        _infoButtonSCI = Util.FindComponentUnder<SharedComponentInstance>(gameObject, "InfoButton");

        _buttonContainer = Util.GetObjectExactMatch(gameObject, "ButtonContainer");
        _buttonAnchor = Util.FindComponent<UIAnchor>(gameObject, "AnchorRight");

        // _infoButton is only assigned inside this callback; if no BasicInputHandler is found
        // there, the button gets no click handler.
        GameUtil.InitializeSharedComponent(this, _infoButtonSCI, SafeAction.Wrap(this, () =>
        {
            _infoButton = Util.FindComponent<BasicInputHandler>(_infoButtonSCI.instance);

            if (_infoButton != null)
            {
                EBGWidgetContainer infoButtonContainer = Util.FindComponent<EBGWidgetContainer>(_infoButtonSCI.gameObject);
                infoButtonContainer.ForceFullUpdate();

                FuseUIUtil.SafeRefreshAlignedObjects(_aligner);

                _infoButton.SetOnClickEvent(SafeAction.Wrap<GameObject>(this, (obj) =>
                {
                    // UpdateHeader stores an empty string when no tooltip is configured, so clicks
                    // then do nothing.
                    if (!string.IsNullOrEmpty(_infoButtonTooltipString))
                    {
                        ToolTip.Show(new ToolTip.Parameters
                        {
                            messageText = _infoButtonTooltipString,
                            screenPoint = FuseUIUtil.GetScreenPoint(gameObject.transform),
                            windowFlipped = TformUIUtil.IsWindowFlipped(gameObject)
                        });
                    }
                }));
            }
        }));
    }

    public void UpdateHeader(TransformersStashHeaderConfig config)
    {
        // An empty icon name hides the icon; a non-empty name is applied only when _iconSprite
        // exists.
        if (!string.IsNullOrEmpty(config.IconSpriteName))
        {
            if (_iconSprite != null)
            {
                _iconSprite.text = config.IconSpriteName;
                FuseUtil.SafeSetActive(_iconSprite, true);
            }
        }
        else
        {
            FuseUtil.SafeSetActive(_iconSprite, false);
        }

        if (_categoryLabel != null)
        {
            _categoryLabel.text = config.CategoryLabelString;
            // The text is assigned even when it is null or empty, but the label stays visible only
            // for a non-empty string.
            FuseUtil.SafeSetActive(_categoryLabel, !string.IsNullOrEmpty(config.CategoryLabelString));
        }

        if (!string.IsNullOrEmpty(config.QuantityLabelString))
        {
            if (_quantityLabel != null)
            {
                _quantityLabel.text = config.QuantityLabelString;
                FuseUtil.SafeSetActive(_quantityLabel, true);
            }
        }
        else
        {
            FuseUtil.SafeSetActive(_quantityLabel, false);
        }

        if (!string.IsNullOrEmpty(config.InfoToolTipString))
        {
            _infoButtonTooltipString = config.InfoToolTipString;
            FuseUtil.SafeSetActive(_infoButtonSCI, true);
        }
        else
        {
            _infoButtonTooltipString = string.Empty;
            FuseUtil.SafeSetActive(_infoButtonSCI, false);
        }

        // The base update runs after this class's own fields are applied.
        base.UpdateHeader(config);

        // Repositioning is deferred to the next frame, after the visibility changes above.
        Coroutines.NextFrame(SafeAction.Wrap(this, () =>
        {
            FuseUIUtil.SafeReposition(_buttonAligner);
        }));
    }

    public GameObject GetButtonContainer()
    {
        return _buttonContainer;
    }

    public UIAnchor GetButtonAnchor()
    {
        return _buttonAnchor;
    }
}
