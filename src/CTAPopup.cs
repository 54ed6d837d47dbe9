/*
 * A call-to-action popup that shows a chat item's text together with a featured display of one
 * hero item. Open wraps the chat item and an optional continue action into Parameters and opens
 * the window on the popup layer. SetupWindow wires the close and continue buttons once their
 * shared components are ready. WindowEnter reads the parameters, fills the display and plays the
 * fade tween. Continue, close and a click on the fader all close the window; only continue also
 * runs the stored action.
 */
using EB.Sparx;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CTAPopup : Window, PopupFader.Listener
{
    public class Parameters
    {
        public ChatItem ChatItemData;
        public System.Object AdditionalData;
        public EB.Action OnContinueClicked = null;
    }

    [SerializeField]
    private SharedComponentInstance _closeButtonSCI;

    [SerializeField]
    private SharedComponentInstance _continueButtonSCI;

    [SerializeField]
    private FeaturedDisplaySharmedComponent _featuredDisplaySCI;

    private TFormInputHandler _closeButton;
    private BasicInputHandler _okButton;

    public GameObject FeaturedDisplayContainer;
    public UILabel MessageLabel;
    public UILabel TitleLabel;
    public GameObject BtnContainer;
    public TweenAlpha Tweener;

    private CTAPopup.Parameters mConfig;

    private List<RedeemerItem> _items;

    /// <summary>
    /// AdditionalData is not set here, so windows opened this way carry null in it.
    /// </summary>
    public static void Open(ChatItem chatItem, EB.Action onContinueClicked = null)
    {
        Parameters item = new Parameters()
        {
            ChatItemData = chatItem,
            OnContinueClicked = onContinueClicked
        };

		WindowManager.WindowInitInfo initData = new WindowManager.WindowInitInfo(){ data = item  };
        WindowManager.Instance.Open(RobotsWindowLayer.Popup, "CTAPopup", initData, null, false, false);
    }

    protected override void SetupWindow()
    {        
        // The click handlers are attached in callbacks because the button instances exist only
        // after their shared components finish initializing.
        GameUtil.InitializeSharedComponent(this, _closeButtonSCI, EB.SafeAction.Wrap(this, () =>
        {
            TformUIUtil.SetButtonOnClickEvent(_closeButtonSCI.instance, EB.SafeAction.Wrap<GameObject>(this, OnCloseClicked));
        }));

        GameUtil.InitializeSharedComponent(this, _continueButtonSCI, EB.SafeAction.Wrap(this, () =>
        {
            TformUIUtil.SetButtonOnClickEvent(_continueButtonSCI.instance, EB.SafeAction.Wrap<GameObject>(this, OnContinueClicked));
        }));
        base.SetupWindow();
    }

    protected override void WindowEnter(bool isFirstEntry)
    {
        base.WindowEnter(isFirstEntry);

        mConfig = windowInfo.initData.data as CTAPopup.Parameters;
        // Without parameters the window closes right after base.WindowEnter has run.
        if (mConfig == null)
        {
            EB.Debug.LogError("Config data is null!");
            CloseWindow();
            return;
        }

        UpdateDisplay();

		Tweener.PlayForward();
	}

    void UpdateDisplay()
    {
        if (mConfig.ChatItemData != null)
        {
            MessageLabel.text = mConfig.ChatItemData.text;

            Hashtable data = new Hashtable();
            data.Add("type", "hero");
            // The hero's name comes from the chat attributes under the key "name", and an empty
            // string is used when that key is missing.
            data.Add("data", EB.Dot.String("name", mConfig.ChatItemData.attributes, string.Empty));

            RedeemerItem redeemerItem = new RedeemerItem(data);

            _items = new List<RedeemerItem>();

            _items.Add(redeemerItem);           

            // The display is filled only if its instance already exists; the single-item list is
            // never empty at this point.
            if (_featuredDisplaySCI.Instance != null && !FuseUtil.IsNullOrEmpty(_items))
            {
                _featuredDisplaySCI.Instance.SetData(_items, null);
            }
        }
        else
        {
            EB.Debug.LogError("Chat Item null");
        }
    }

    public void OnContinueClicked(GameObject go)
    {
        // The window is closed before the stored action runs.
        CloseWindow();

        if (mConfig.OnContinueClicked != null)
            mConfig.OnContinueClicked();
    }

    public void OnCloseClicked(GameObject go)
    {
        CloseWindow();
    }

    public bool OnFaderClicked()
    {
        // Returning true reports the fader click as handled after the window closes.
        CloseWindow();

        return true;
    }
}
