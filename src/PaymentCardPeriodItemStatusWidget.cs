/*
 * Shows a claimed or missed badge on a reward, setting its text and colour and playing an intro
 * transition, and hides itself for any other claim state.
 */
using UnityEngine;
using EB.Sparx;

public class PaymentCardPeriodItemStatusWidget : MonoBehaviour
{
	[SerializeField] UILabel _label;
	[SerializeField] Color _claimColour;
	[SerializeField] string _claimed;
	[SerializeField] Color _missedColour;
	[SerializeField] string _missed;
	[SerializeField] UITransition _transition;


	public void SetState(PeriodicSubscription.PeriodClaimStatus.ClaimState state)
	{
		// Resetting and pausing first makes each Play start the intro from the beginning, even
		// when the state is set again.
		_transition.In.Reset();
		_transition.In.Pause();
		switch (state)
		{
		case PeriodicSubscription.PeriodClaimStatus.ClaimState.CLAIMED:
			
			gameObject.SafeSetActive(true);
			_label.SafeSetText(_claimed);
			_label.SafeSetColor(_claimColour);
			_transition.In.Play();

			
			break;
		case PeriodicSubscription.PeriodClaimStatus.ClaimState.MISSED:
			
			gameObject.SafeSetActive(true);
			_label.SafeSetText(_missed);
			_label.SafeSetColor(_missedColour);
			_transition.In.Play();
			
			break;
		// Other states, such as claimable, clear the text and hide the badge.
		default:
			_label.SafeSetText(string.Empty);
			gameObject.SafeSetActive(false);
			break;
		}
		_label.SetDirty();
	}
}
