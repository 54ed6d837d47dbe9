/*
 * Fills the single-day reward popup: a day label, a body text chosen by the day's reward state,
 * and one reward row built from the row prefab. Init wires the close button to the onClose action
 * supplied by the popup. The row's ready callback carries onComplete, so window entry waits for
 * the row.
 */
using EB;
using UnityEngine;
using System;

public class DailyRewardPresentation : MonoBehaviour
{    
    [SerializeField] private GameObject _rewardRowPrefab;
    [SerializeField] private GameObject _rewardContainer;
    [SerializeField] private UILabel _dayLabel;
    [SerializeField] private UILabel _bodyLabel;
    [SerializeField] private ButtonSharedComponent _closeButton;
    
    private DailyRewardPopup.Parameters _config;
    private GameObject _rewardRow;
    private EB.Action _onClose;

    /// <summary>
    /// Initialize the presentation.
    /// </summary>
    /// <param name="config">Config.</param>
    /// <param name="onComplete">Called when the reward row is ready.</param>
    /// <param name="onClose">Called when the popup should close.</param>
    public void Init(DailyRewardPopup.Parameters config, EB.Action onComplete, EB.Action onClose)
    {
        _config = config;
        _onClose = onClose;

        GameUtil.InitializeSharedComponent(
            this,
            _closeButton.SharedComponent,
            EB.SafeAction.Wrap(this, () =>
            {
                _closeButton.Instance.SetOnClickEvent(EB.SafeAction.Wrap<GameObject>(this, (GameObject obj) =>
                {
                    FuseUtil.SafeInvoke(_onClose);
                }));
            }));
        
        // With a null config nothing below runs, so no row is built and onComplete is never
        // called.
        if (_config != null)
        {
            FuseUtil.SafeSetText(_dayLabel, EB.Localizer.Format("ID_UI_COMMON_DAY_FORMAT", _config.rowData.day.calendarDay));

            // Set the body copy.
            FuseUtil.SafeSetActive(_bodyLabel, true);
            // Claimed days get their own text, and locked and missed days share one text. Pending
            // days get the formatted stamp text only when calendarType equals "stamp". Any other
            // state hides the label.
            switch (_config.rowData.day.rewardState)
            {
                case GameLoginRewardsUtils.RewardState.kClaimed:
                    FuseUtil.SafeSetText(_bodyLabel, "ID_UI_LOGIN_REWARDS_ALREADY_CLAIMED");
                    break;
                case GameLoginRewardsUtils.RewardState.kLocked:
                    FuseUtil.SafeSetText(_bodyLabel, "ID_UI_LOGIN_REWARDS_MISSED_DAY");
                    break;
                case GameLoginRewardsUtils.RewardState.kMissed:
                    FuseUtil.SafeSetText(_bodyLabel, "ID_UI_LOGIN_REWARDS_MISSED_DAY");
                    break;
                case GameLoginRewardsUtils.RewardState.kPending:
                    if (_config.calendarType == "stamp")
                    {
                        FuseUtil.SafeSetText(_bodyLabel, EB.Localizer.Format("ID_UI_LOGIN_REWARDS_PENDING_STAMP", _config.rowData.day.calendarDay));
                    }
                    else
                    {
                        FuseUtil.SafeSetText(_bodyLabel, "ID_UI_LOGIN_REWARDS_PENDING");
                    }
                    break;
                default:
                    FuseUtil.SafeSetActive(_bodyLabel, false);
                    break;
            }

            SetupRewardRow(onComplete);
        }
    }

    /// <summary>
    /// Destroys the row built by SetupRewardRow; the popup calls this just before closing its
    /// window.
    /// </summary>
    public void OnClose()
    {
        if (_rewardRow != null) Destroy(_rewardRow);
    }

    private void SetupRewardRow(EB.Action onComplete)
    {
        // If the child cannot be created or has no LoginRewardsRow, no callbacks are attached and
        // onComplete never fires.
        _rewardRow = EB.Util.AddChild(_rewardContainer, _rewardRowPrefab);
        if (_rewardRow != null)
        {
            LoginRewardsRow row = EB.Util.FindComponent<LoginRewardsRow>(_rewardRow);
            if (row != null)
            {
                row.Set(_config.rowData);
                row.onReadyCallback = onComplete;
                // A row refresh closes the popup through the same action as the close button.
                row.onRefreshCallback = _onClose;
            }
        }       
    }
}
