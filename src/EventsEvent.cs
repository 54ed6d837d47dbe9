using System.Collections;
using System.Collections.Generic;
using EB;
using EB.Sparx;

/// <summary>
/// An event of the events manager, as the server's "events" section lists it: {"id", "name",
/// "ranked": [{"min", "max", "rewards", "claimable", "claimed"}], "milestones": [{"points",
/// "rewards", "claimable", "claimed"}]}. A ranked range rewards the final ranks from min to max, a
/// milestone the points reached; the server says which the player may claim.
/// </summary>
public class EventsEvent
{
    public class CompetitorContribution
    {
    }

    /// <summary>
    /// What a ranked range and a milestone share: the event they belong to and their rewards.
    /// </summary>
    public class Reward
    {
        public Reward(string eventId, Hashtable data)
        {
            EventId = eventId;
            Rewards = RedeemerItem.List("rewards", data);
            Claimable = Dot.Bool("claimable", data, false);
            Claimed = Dot.Bool("claimed", data, false);
        }

        public string EventId { get; private set; }
        public List<RedeemerItem> Rewards { get; private set; }
        public bool Claimable { get; private set; }
        public bool Claimed { get; set; }
    }

    public class RankedRangesInfo
    {
        public class RankedRange : Reward
        {
            public RankedRange(string eventId, Hashtable data) : base(eventId, data)
            {
                Min = Dot.Integer("min", data, 0);
                Max = Dot.Integer("max", data, 0);
            }

            public int Min { get; private set; }
            public int Max { get; private set; }
        }

        public List<RankedRange> Ranges = new List<RankedRange>();
    }

    public class MilestoneInfo
    {
        public class Milestone : Reward
        {
            public Milestone(string eventId, Hashtable data) : base(eventId, data)
            {
                Points = Dot.Integer("points", data, 0);
            }

            public int Points { get; private set; }
        }

        public List<Milestone> Milestones = new List<Milestone>();
    }

    public EventsEvent(Hashtable data)
    {
        Id = Dot.String("id", data, string.Empty);
        Name = Dot.String("name", data, string.Empty);
        foreach (Hashtable range in Dot.Array("ranked", data))
        {
            RankedRanges.Ranges.Add(new RankedRangesInfo.RankedRange(Id, range));
        }
        foreach (Hashtable milestone in Dot.Array("milestones", data))
        {
            Milestones.Milestones.Add(new MilestoneInfo.Milestone(Id, milestone));
        }
    }

    public string Id { get; private set; }
    public string Name { get; private set; }
    public RankedRangesInfo RankedRanges { get; private set; } = new RankedRangesInfo();
    public MilestoneInfo Milestones { get; private set; } = new MilestoneInfo();
}
