/*
 * Renders one subscription period in a scrolling payment card list: its title, its redeemer
 * rewards and a status badge on each reward. SetData destroys the previous badges, works out the
 * period's claim state from the given time, then sets up the shared redeemer list. Once that list
 * has built its reward displays, one badge per display is attached and given that single claim
 * state. The widget has a fixed size taken from the main panel and never expands or animates its
 * size.
 */
using UnityEngine;
using EB;
using EB.Sparx;
using System.Collections.Generic;
using CustomRedeemerDisplays;

/// <summary>
/// Handle the display for a single period, triggering its redeemers correctly
/// </summary>
public class PaymentCardPeriodItem : DynamicScrollSizeWidget, IGridItem 
{
	[SerializeField] RedeemersDisplaySharedComponent _redeemerList;
	[SerializeField] UILabel _currentDay;
	[SerializeField]
	UIWidget _mainPanel;
	[SerializeField] private Color _todayColor;
	[SerializeField] private Color _normalColor;
	[SerializeField] private UITransition _claimedTransition;
	[SerializeField] private UILabel _claimableTitle;

	[Header("Status Icons")]
	[SerializeField] GameObject _statusPrefab;
	List<GameObject> _statusObjects = new List<GameObject>();

	#region DynamicScrollSizeWidget interface
	/// <summary>
	/// Size stays fixed: it is never expanded, and the interpolated sizes ignore the percent and
	/// return the main panel's current size.
	/// </summary>
	public override bool IsExpanded ()
	{
		return false;
	}

	public override int GetWidgetWidth ()
	{
		return _mainPanel.width;
	}

	public override int GetWidgetHeight ()
	{
		return _mainPanel.height;
	}

	public override float GetInterpolatedWidth (float percent)
	{
		return GetWidgetWidth();
	}

	public override float GetInterpolatedHeight (float percent)
	{
		return GetWidgetHeight();
	}

	public override bool IsAnimating ()
	{
		return false;
	}

	public override void FinishAnimating ()
	{
		//Nop
	}

	public override void ToggleExpanded (bool expand)
	{
		//Nop
	}
	#endregion

	[ContextMenu("Play Claim")]
	public void PlayClaim()
	{
		_claimedTransition.In.Play();
	}

    #region IGridItem implementation
    public object data { get; set; }											
	public EB.Action<IGridItem> onClickCallback { get; set; }			
	public EB.Function<bool,IGridItem> onPressedAndHeldCallback { get; set; }
	#endregion

	public void SetData(PeriodicSubscription.PeriodClaimStatus periodicStatus, int now, bool claimed)
	{
		// Badges from an earlier SetData are destroyed and the list is emptied, so GetStatusWidget
		// below creates fresh instances.
		for (int j = 0; j < _statusObjects.Count; ++j)
		{
			GameObject.Destroy(_statusObjects[j]);
		}
		_statusObjects.Clear();
		
		// One claim state applies to the whole period, so every reward badge shows the same state.
		var redeemersClaimState = periodicStatus.GetClaimState(now);

		// Redeemer setup and the claimed transition run in this callback, while the title, colour
		// and claimable label below are set directly in this method.
		GameUtil.InitializeSharedComponent(	this,
											_redeemerList.SharedComponent,
											SafeAction.Wrap(this, 
											() => {
												if (_redeemerList.Instance != null && periodicStatus != null)
												{
													_redeemerList.Instance.Init(periodicStatus.Items, string.Empty, SafeAction.Wrap(this, () => {
														CustomRedeemerDisplays.DefaultRedeemerDisplay[] componentContainers = new CustomRedeemerDisplays.DefaultRedeemerDisplay[periodicStatus.Items.Count];
														componentContainers = EB.Util.FindAllComponents<CustomRedeemerDisplays.DefaultRedeemerDisplay>(_redeemerList.Instance.gameObject);
														for (int i = 0; i < componentContainers.Length; i++)
														{
															// Badge i belongs to reward display i; reparenting
															// with worldPositionStays false keeps the badge's
															// local layout under that display.
															GameObject statusGO = GetStatusWidget(i);
															PaymentCardPeriodItemStatusWidget statusWidget = EB.Util.FindComponent<PaymentCardPeriodItemStatusWidget>(statusGO);
															if (statusWidget != null && componentContainers[i] != null && componentContainers[i].gameObject != null)
															{
																statusWidget.transform.SetParent(componentContainers[i].transform, false);
																statusWidget.SetState(redeemersClaimState);
															}
														}
													}), null, null, string.Empty, -1, true, false, false, true);
												}
												
												if (claimed)
													_claimedTransition.In.Play();
											}));
		_currentDay.SafeSetText(periodicStatus.Title);

		// A CLAIMABLE period gets the today colour and shows the claimable title, and any other
		// state gets the normal colour with the title hidden.
		_currentDay.SafeSetColor(redeemersClaimState == PeriodicSubscription.PeriodClaimStatus.ClaimState.CLAIMABLE ? _todayColor : _normalColor);
		_claimableTitle.SafeSetActive(redeemersClaimState == PeriodicSubscription.PeriodClaimStatus.ClaimState.CLAIMABLE);

		_mainPanel.SetDirty();
		_mainPanel.UpdateVisibility(true, true);
	}

	/// <summary>
	/// Returns the badge for an index, reusing a live one, filling a destroyed slot, or appending a
	/// new instance; for example, index 0 on an empty list instantiates the prefab and adds it at
	/// index 0.
	/// </summary>
	private GameObject GetStatusWidget(int index)
	{
		if (index < _statusObjects.Count && _statusObjects[index] != null)
		{
			_statusObjects[index].SafeSetActive(true);
			return _statusObjects[index];
		}
		GameObject statusGO = GameObject.Instantiate(_statusPrefab);
		if (index < _statusObjects.Count && _statusObjects[index] == null)
		{
			_statusObjects[index] = statusGO;
		}
		else
		{
			_statusObjects.Add(statusGO);
		}
		return statusGO;
	}
}
