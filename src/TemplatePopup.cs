/*
 * Loads the contents prefab named in the init data's TemplatePopupParams under ContentContainer,
 * sizes the header and background from the params and its TemplatePopupContent, and wires the
 * close button. Base setup runs only when the content reports ready, and teardown goes to the
 * content before the base.
 */
using UnityEngine;

/// <summary>
/// A popup frame (header, background, close button) that shows the contents prefab named by its
/// parameters. The contents size the background and say when they are ready.
/// </summary>
public class TemplatePopup : Window
{
    public class TemplatePopupParams
    {
        public string headerString;
        public string templateContentsPath;
    }

    public abstract class TemplatePopupContent : MonoBehaviour
    {
        public abstract string PrefabPath { get; }

        public abstract Vector2 BGSize { get; }

        public abstract void InitializeContent(object initData, Window controller, EB.Action onReady);

        public abstract void TearDown();
    }

    public UILabel HeaderLabel;
    public UIWidget Background;
    public GameObject ContentContainer;
    public GameObject CloseButton;

    private TemplatePopupContent _content;

    protected override void SetupWindow()
    {
        // Any missing link (no initData, data of another type, no prefab, or no
        // TemplatePopupContent on or under the instance) leaves _content null.
        TemplatePopupParams popupParams = windowInfo.initData != null ? windowInfo.initData.data as TemplatePopupParams : null;
        GameObject prefab = popupParams != null ? SOLTALIX.Assets.Load<GameObject>(popupParams.templateContentsPath) : null;
        _content = prefab != null ? EB.Util.FindComponent<TemplatePopupContent>(NGUITools.AddChild(ContentContainer, prefab)) : null;
        if (_content == null)
        {
            EB.Debug.LogError("TemplatePopup > no contents to show");
            // Base setup has not run here, so the window closes from OPENING without ever reaching
            // WindowReady, and TeardownWindow skips the null content.
            CloseWindow();
            return;
        }

        if (string.IsNullOrEmpty(popupParams.headerString))
        {
            HeaderLabel.gameObject.SetActive(false);
        }
        else
        {
            HeaderLabel.text = EB.Localizer.GetString(popupParams.headerString);
        }
        // RoundToInt rounds to the nearest whole number: a BGSize of (400.6, 300.2) gives a
        // background of 401 by 300.
        Background.width = Mathf.RoundToInt(_content.BGSize.x);
        Background.height = Mathf.RoundToInt(_content.BGSize.y);
        TformUIUtil.SetButtonOnClickEvent(CloseButton, EB.SafeAction.Wrap<GameObject>(this, OnCloseClicked));

        // Because base.SetupWindow calls WindowReady, the window stays OPENING and plays no intro
        // until the content invokes onReady.
        _content.InitializeContent(popupParams, this, EB.SafeAction.Wrap(this, () => base.SetupWindow()));
    }

    private void OnCloseClicked(GameObject go)
    {
        CloseWindow();
    }

    protected override void TeardownWindow()
    {
        if (_content != null)
        {
            _content.TearDown();
        }
        base.TeardownWindow();
    }
}
