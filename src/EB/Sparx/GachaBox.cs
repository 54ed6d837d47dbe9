using System.Collections;

namespace EB.Sparx
{
    /// <summary>
    /// A gacha box as the server sent it: the token that opens it, its name, fragment art and sort
    /// key and, for a box with a free pull ("freeIn": seconds from now), the time that pull is ready.
    /// </summary>
    public class GachaBox
    {
        public enum Free
        {
            None,
            Timer,
            Free
        }

        private readonly int _freeTime;

        public GachaBox(Hashtable data)
        {
            Token = Dot.String("token", data, string.Empty);
            DisplayName = Dot.String("displayName", data, string.Empty);
            FragmentImage = Dot.String("fragmentImage", data, string.Empty);
            SortKey = Dot.Integer("sortKey", data, 0);
            IsFreeBox = Dot.Find("freeIn", data) != null;
            _freeTime = Time.Now + Dot.Integer("freeIn", data, 0);
        }

        public string Token { get; private set; }

        public string DisplayName { get; private set; }

        public string FragmentImage { get; private set; }

        public int SortKey { get; private set; }

        public bool IsFreeBox { get; private set; }

        /// <summary>
        /// Seconds until the free pull is ready; 0 once it is (and for a box with none).
        /// </summary>
        public int FreeSecondsRemaining
        {
            get { return IsFreeBox ? System.Math.Max(0, _freeTime - Time.Now) : 0; }
        }

        public Free FreeState
        {
            get { return !IsFreeBox ? Free.None : FreeSecondsRemaining > 0 ? Free.Timer : Free.Free; }
        }
    }
}
