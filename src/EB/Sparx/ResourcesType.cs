using System.Collections;

namespace EB.Sparx
{
    /// <summary>
    /// One resource as the server last sent it: its amount and maximum (0 for none) and, for a
    /// resource that grows back, the time of its next unit and the seconds between units.
    /// </summary>
    public class ResourcesType
    {
        private readonly int _nextGrowthTime;
        private readonly int _growthInterval;

        public ResourcesType(Hashtable data)
        {
            Name = Dot.String("name", data, string.Empty);
            Amount = Dot.Integer("amount", data, 0);
            Max = Dot.Integer("max", data, 0);
            _nextGrowthTime = Dot.Integer("nextGrowth", data, 0);
            _growthInterval = Dot.Integer("growthInterval", data, 0);
        }

        public string Name { get; private set; }

        public long Amount { get; private set; }

        public long Max { get; private set; }

        /// <summary>
        /// The server's time (seconds since 1970) of the next unit; 0 when the resource does not grow.
        /// </summary>
        public int GetNextGrowthTime()
        {
            return _nextGrowthTime;
        }

        /// <summary>
        /// The amount now: one unit has grown at the next growth time and one more each interval
        /// after it, up to the maximum.
        /// </summary>
        public long EstimateAmount()
        {
            return Amount >= Max ? Amount : System.Math.Min(Max, Amount + UnitsGrown());
        }

        /// <summary>
        /// The time of the next unit still to grow; 0 when the resource does not grow.
        /// </summary>
        public int EstimateNextGrowthTime()
        {
            return _nextGrowthTime > 0 ? _nextGrowthTime + UnitsGrown() * _growthInterval : 0;
        }

        private int UnitsGrown()
        {
            if (_nextGrowthTime <= 0 || _growthInterval <= 0 || Time.Now < _nextGrowthTime)
            {
                return 0;
            }
            return 1 + (Time.Now - _nextGrowthTime) / _growthInterval;
        }
    }
}
