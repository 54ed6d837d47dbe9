/*
 * Builds a login-rewards popup that shows either today's calendar day or a view of rewards already
 * claimed. Setup wires the close and calendar buttons to the callbacks in the config; those
 * handlers read _config only when clicked, so Init must have run before any click. Init stores the
 * Parameters, fills the title and body labels for the chosen mode and works out tutorial mode. It
 * then starts a coroutine that builds one row per model day, waits for the rows to be ready and
 * lays out the popup over several frames before calling onComplete. After the intro transition,
 * claimed mode outside the tutorial shows a celebration text and then plays each row's completion
 * animation in turn.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoginRewardsPopupPresentation : MonoBehaviour
{
    /// <summary>
    /// Input for Init: model supplies the per-day data, callbacks receive close and calendar
    /// clicks, hasClaimedRewards picks the display mode and bypassTutorialMode overrides tutorial
    /// gating.
    /// </summary>
    public class Parameters
    {
        public LoginRewardsPopup.ILoginRewardsModel model;
        public LoginRewardsPopup.ILoginRewardsCallbacks callbacks;
        public bool hasClaimedRewards;
        public bool bypassTutorialMode;
        public Dictionary<string, int> evoBlueprints;
    }

    public enum CloseState
    {
        kNone,
        kShowingCalendar
    }

    // === SERIALIZED FIELD DECLARATIONS ===
    [SerializeField] private GameObject _rowPrefab;
    [SerializeField] private UISprite _background;
    [SerializeField] private AlignUIElements _mainAligner;
    [SerializeField] private UILabel _titleLabel;
    [SerializeField] private EBGWidgetContainer _bodyTextContainer;
    [SerializeField] private UILabel _descriptionLabel;
    [SerializeField] private AlignUIElements _alertAligner;
    [SerializeField] private UILabel _alertLabel;
    [SerializeField] private UIWidget _scrollViewSizer;
    [SerializeField] private UIScrollView _scrollView;
    [SerializeField] private AlignUIElements _scrollViewAligner;
    [SerializeField] private EBGWidgetContainer _actionButtonsContainer;
    [SerializeField] private AlignUIElements _actionButtonsAligner;
    [SerializeField] private ButtonSharedComponent _closeButtonContainer;
    [SerializeField] private ButtonSharedComponent _calendarButtonContainer;

    // === FIELD DECLARATIONS ===
    private Parameters _config;
    /// <summary>
    /// Filled only when the setup coroutine finds a day at index 0 and has both the row prefab and
    /// the scroll view aligner.
    /// </summary>
    private List<LoginRewardsRow> _rows;
    /// <summary>
    /// Set in Init; when true, OnIntroTransitionComplete skips the celebration and the row
    /// animations.
    /// </summary>
    private bool isInTutorialMode;

    public void Setup()
    {
        SetupCallbacks();
    }

    public void Init(Parameters config, EB.Action onComplete)
    {
        _config = config;
        if (_config.hasClaimedRewards)
            SetupForDisplayClaimedRewardsMode();
        else
            SetupForDisplayDayInCalendarMode();
        // Example: tutorial not complete and bypass false gives !(false || false), which is true;
        // a completed tutorial or bypass true gives false.
        isInTutorialMode = !(TutorialManagerHelper.IsTutorialComplete("LoginRewardsTutorial") || _config.bypassTutorialMode);
        // Runs after the labels are set, so the layout passes in the coroutine work with the final
        // text.
        StartCoroutine(CoroutineSetupWindowContents(onComplete));
    }

    public void OnIntroTransitionComplete()
    {
        // The null check covers a transition that completes before Init has stored a config.
        if (_config != null && _config.hasClaimedRewards && !isInTutorialMode)
        {
            // The celebration's completion callback is wrapped with the UiAnimation blocker flag
            // and then starts the sequential row animations.
            ShowAllRewardsClaimedMessage(BlockingUiAction.Wrap(this, FuseBlockerFlag.UiAnimation, () =>
            {
                StartCoroutine(ShowCompleteAnimations());
            }));
        }
    }

    private void Refresh()
    {
        // Closes the current popup through the callbacks, then opens a new one with a result
        // handler that does nothing. Each row calls this through its onRefreshCallback.
        _config.callbacks.OnClose();
        LoginRewardsPopup.Show(EB.SafeAction.Wrap<bool, bool>(this, (bool opened, bool ctaClicked) => { }));
    }

    private void SetupCallbacks()
    {
        _closeButtonContainer.Instance.SetOnClickEvent(EB.SafeAction.Wrap<GameObject>(this, obj =>
        {
            _config.callbacks.OnClose();
        }));
        _calendarButtonContainer.Instance.SetOnClickEvent(EB.SafeAction.Wrap<GameObject>(this, obj =>
        {
            _config.callbacks.OnCalendarClicked();
        }));
    }

    private void SetupForDisplayClaimedRewardsMode()
    {
        if (_titleLabel != null)
            _titleLabel.text = "ID_UI_DAILY_LOGIN_TODAY_TITLE";
        FuseUtil.SafeSetActive(_alertAligner, false);
        FuseUtil.SafeSetActive(_descriptionLabel, true);
        if (_descriptionLabel != null)
            _descriptionLabel.text = "ID_UI_DAILY_LOGIN_TODAY_DESCRIPTION";
    }

    private void SetupForDisplayDayInCalendarMode()
    {
        // Only the day at index 0 drives the title and body. Its calendarDay fills the day format
        // string, and the result is upper-cased.
        GameLoginRewardsUtils.CalendarDayData calendarDayData = _config != null ? _config.model.GetDayAt(0) : null;
        if (_titleLabel != null)
        {
            if (calendarDayData != null)
            {
                _titleLabel.text = EB.Localizer.GetLocalizedUpperCase(EB.Localizer.Format("ID_UI_COMMON_DAY_FORMAT", new object[] { calendarDayData.calendarDay }));
            }
            else
            {
                _titleLabel.text = "ID_UI_REWARDS";
            }
        }
        // bodyText stays empty unless the state is one of the three handled cases.
        string bodyText = string.Empty;
        // showAsAlert is never set to true here, so the alert branch below is not reached from this
        // method.
        bool showAsAlert = false;
        if (calendarDayData != null)
        {
            switch (calendarDayData.rewardState)
            {
                case GameLoginRewardsUtils.RewardState.kClaimed:
                    bodyText = "ID_UI_LOGIN_REWARDS_BODY_ALREADY_CLAIMED";
                    break;
                case GameLoginRewardsUtils.RewardState.kMissed:
                    bodyText = "ID_UI_LOGIN_REWARDS_BODY_MISSED_REWARD";
                    break;
                case GameLoginRewardsUtils.RewardState.kPending:
                    bodyText = "ID_UI_LOGIN_REWARDS_BODY_PENDING_REWARDS";
                    break;
            }
        }
        // An empty bodyText means there is no day data or the state matched no case; in that case the
        // body text and the alert are both hidden.
        if (string.IsNullOrEmpty(bodyText))
        {
            FuseUtil.SafeSetActive(_bodyTextContainer, false);
            FuseUtil.SafeSetActive(_alertAligner, false);
        }
        else if (showAsAlert)
        {
            FuseUtil.SafeSetActive(_descriptionLabel, false);
            FuseUtil.SafeSetActive(_alertAligner, true);
            if (_alertLabel != null)
                _alertLabel.text = bodyText;
        }
        else
        {
            // The label is activated first, and the text is written only if it is then active.
            FuseUtil.SafeSetActive(_descriptionLabel, true);
            if (FuseUtil.SafeIsActive(_descriptionLabel))
                _descriptionLabel.text = bodyText;
            FuseUtil.SafeSetActive(_alertAligner, false);
        }
        // The calendar button is hidden only in this mode; claimed mode leaves it as it is.
        FuseUtil.SafeSetActive(_calendarButtonContainer, false);
    }

    private void ShowAllRewardsClaimedMessage(EB.Action onComplete)
    {
        FullScreenText.Show(gameObject, "ID_UI_LOGIN_REWARDS_ALL_REWARDS_CLAIMED_CELEBRATION", null, onComplete, null, null);
    }

    private IEnumerator ShowCompleteAnimations()
    {
        // Rows animate one after another. Each iteration yields frames until that row's callback
        // sets animComplete, and only then starts the next row.
        for (int i = 0; i < _rows.Count; i++)
        {
            bool animComplete = false;
            _rows[i].ShowCompleteAnimation(EB.SafeAction.Wrap(this, () =>
            {
                animComplete = true;
            }));
            while (!animComplete)
            {
                yield return null;
            }
        }
        yield break;
    }

    private IEnumerator CoroutineSetupWindowContents(EB.Action onComplete)
    {
        GameObject parent = _scrollViewAligner.gameObject;
        // Clears the aligner's list and destroys old row objects, so a repeated Init doesn't stack
        // rows. The loop goes from the last child down to index 0.
        _scrollViewAligner.alignedObjects.Clear();
        for (int i = parent.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(parent.transform.GetChild(i).gameObject);
        }
        GameLoginRewardsUtils.CalendarDayData rowData = _config != null ? _config.model.GetDayAt(0) : null;
        if (rowData != null && _rowPrefab != null && _scrollViewAligner != null)
        {
            _rows = new List<LoginRewardsRow>();
            List<UIDependency> deps = new List<UIDependency>();
            // Indexes with a null day are skipped. Every other day gets a row instantiated under
            // the aligner and registered with its anchor widget. Its data comes from GetDataAt,
            // with upcoming rewards from GetSpecialRewardsAt for that index and calendar day.
            for (int i = 0; i < _config.model.GetDayCount(); i++)
            {
                GameLoginRewardsUtils.CalendarDayData day = _config.model.GetDayAt(i);
                if (day != null)
                {
                    LoginRewardsRow row = EB.Util.FindComponent<LoginRewardsRow>(NGUITools.AddChild(parent, _rowPrefab));
                    _scrollViewAligner.alignedObjects.Add(new AlignUIElements.AlignedObject
                    {
                        container = row.gameObject,
                        widget = row.alignerAnchor
                    });
                    LoginRewardsRow.Data d = _config.model.GetDataAt(i);
                    d.upcomingRewards = _config.model.GetSpecialRewardsAt(i, day.calendarDay);
                    row.Set(d);
                    // Wrapped with this component, so a row's refresh request goes through
                    // Refresh.
                    row.onRefreshCallback = EB.SafeAction.Wrap(this, Refresh);
                    _rows.Add(row);
                    deps.Add(row);
                }
            }
            // Yields one frame at a time until WaitForUIDependencies fires onReady for every row
            // added to deps.
            if (!FuseUtil.IsNullOrEmpty(deps))
            {
                bool wait = true;
                EB.Action onReady = EB.SafeAction.Wrap(this, () =>
                {
                    wait = false;
                });
                EB.UIUtils.WaitForUIDependencies(onReady, deps, null);
                while (wait)
                {
                    yield return null;
                }
            }
        }
        // Layout runs in a fixed order with frame yields in between. It refreshes the rows and
        // buttons, then resets the scroll view and repositions the alert and body. Next it updates
        // the panel anchors, and last the main aligner and background. Each yield lets a frame
        // pass before the next step.
        FuseUIUtil.SafeRefreshAlignedObjects(_scrollViewAligner);
        FuseUIUtil.SafeReposition(_actionButtonsAligner);
        yield return null;
        if (_scrollView != null)
        {
            _scrollView.ResetPosition();
        }
        if (FuseUtil.SafeIsActive(_alertAligner))
        {
            FuseUIUtil.SafeReposition(_alertAligner);
        }
        FuseUIUtil.SafeUpdate(_bodyTextContainer, false);
        if (_scrollView != null && _scrollView.panel != null)
        {
            FuseUIUtil.SafeUpdateAnchors(_scrollView.panel, true);
            yield return null;
        }
        FuseUIUtil.SafeReposition(_mainAligner);
        FuseUIUtil.SafeUpdateAnchors(_background, true);
        yield return null;
        // onComplete runs only after the final layout frame, including when no rows were built.
        FuseUtil.SafeInvoke(onComplete);
        yield break;
    }
}
