using System.Collections;
using System.Collections.Generic;

namespace EB.Sparx
{
    /// <summary>
    /// The player's events, from the server's "events" section ({"events": [event]}), and the claims
    /// of their rewards: "claimRanked" for a ranked range, "claimMilestone" for a milestone. Once the
    /// server answers a claim, the reward is claimed here too.
    /// </summary>
    public class EventsManager : SubSystem
    {
        public List<EventsEvent> Events { get; private set; }

        public override void Connect()
        {
            Fetch("events", data =>
            {
                Events = new List<EventsEvent>();
                foreach (Hashtable e in Dot.Array("events", data))
                {
                    Events.Add(new EventsEvent(e));
                }
            });
        }

        /// <summary>
        /// The callback gets whether the range was claimed.
        /// </summary>
        public void ClaimRanked(EventsEvent.RankedRangesInfo.RankedRange range, EB.Action<bool> cb)
        {
            Claim("claimRanked", new Hashtable() { { "event", range.EventId }, { "min", range.Min }, { "max", range.Max } }, range, cb);
        }

        public void ClaimMilestone(EventsEvent.MilestoneInfo.Milestone milestone, EB.Action<bool> cb)
        {
            Claim("claimMilestone", new Hashtable() { { "event", milestone.EventId }, { "points", milestone.Points } }, milestone, cb);
        }

        private void Claim(string call, Hashtable args, EventsEvent.Reward reward, EB.Action<bool> cb)
        {
            Hub.Instance.Request(call, args, (error, data) =>
            {
                bool claimed = Succeeded(error);
                reward.Claimed |= claimed;
                FuseUtil.SafeInvoke(cb, claimed);
            });
        }
    }
}
