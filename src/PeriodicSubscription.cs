using System.Collections;
using System.Collections.Generic;
using EB;
using EB.Sparx;

/// <summary>
/// A subscription paid for by periods (a payment card): each period grants its items once claimed.
/// </summary>
public class PeriodicSubscription
{
    /// <summary>
    /// A period as the server sends it: {"title", "items", "start", "end" (timestamps), "claimed"}.
    /// Its items may be claimed from its start to its end; a period that ended unclaimed was missed.
    /// </summary>
    public class PeriodClaimStatus
    {
        public enum ClaimState
        {
            UPCOMING,
            CLAIMABLE,
            CLAIMED,
            MISSED
        }

        private readonly int _start;
        private readonly int _end;
        private readonly bool _claimed;

        public PeriodClaimStatus(Hashtable data)
        {
            Title = Dot.String("title", data, string.Empty);
            Items = RedeemerItem.List("items", data);
            _start = Dot.Integer("start", data, 0);
            _end = Dot.Integer("end", data, 0);
            _claimed = Dot.Bool("claimed", data, false);
        }

        public string Title { get; private set; }
        public List<RedeemerItem> Items { get; private set; }

        public ClaimState GetClaimState(int now)
        {
            if (_claimed)
            {
                return ClaimState.CLAIMED;
            }
            if (now >= _end)
            {
                return ClaimState.MISSED;
            }
            return now >= _start ? ClaimState.CLAIMABLE : ClaimState.UPCOMING;
        }
    }
}
