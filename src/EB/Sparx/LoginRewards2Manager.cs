using System.Collections;
using System.Collections.Generic;

namespace EB.Sparx
{
    /// <summary>
    /// The player's login-reward calendars ("boards"), from the server's "loginRewards" section. The
    /// server awards a calendar's prizes at the day's first login and names them in the board's
    /// prizesAwarded. Times come as seconds from now (dayEndsIn, a board's endsIn) and are kept as
    /// timestamps, 0 when the answer leaves them out; the server's day is the 24 hours before its end.
    /// </summary>
    public class LoginRewards2Manager : SubSystem
    {
        private const int SecondsPerDay = 24 * 60 * 60;

        public class Board
        {
            public string name;
            public string category;
            public string calendarDescription;
            public int endTimestamp;
            public int progress;
            public bool isReset;
            public List<RedeemerItem> prizesAwarded = new List<RedeemerItem>();
            // The calendar's days as the server sends them: day, state, special, rewards.
            public ArrayList days;
        }

        /// <summary>
        /// Null until the first answer.
        /// </summary>
        public List<Board> Boards { get; private set; }

        public int beginningOfDayTimestamp { get; private set; }

        public int endOfDayTimestamp { get; private set; }

        /// <summary>
        /// Raised each time the boards have been fetched.
        /// </summary>
        public event EB.Action BoardsUpdated;

        public override void Connect()
        {
            FetchBoards(null);
        }

        /// <summary>
        /// Fetches the boards again; the callback gets whether there are any.
        /// </summary>
        public void FetchBoards(EB.Action<bool> onComplete)
        {
            Hub.Instance.Request("loginRewards", null, (error, data) =>
            {
                if (Succeeded(error))
                {
                    Read(data as Hashtable);
                    State = SubSystemState.Connected;
                    FuseUtil.SafeInvoke(BoardsUpdated);
                }
                FuseUtil.SafeInvoke(onComplete, Boards != null && Boards.Count > 0);
            });
        }

        private void Read(Hashtable data)
        {
            endOfDayTimestamp = Timestamp("dayEndsIn", data);
            beginningOfDayTimestamp = endOfDayTimestamp - SecondsPerDay;
            Boards = new List<Board>();
            foreach (Hashtable board in Dot.Array("boards", data))
            {
                Board read = new Board()
                {
                    name = Dot.String("name", board, string.Empty),
                    category = Dot.String("category", board, string.Empty),
                    calendarDescription = Dot.String("description", board, string.Empty),
                    endTimestamp = Timestamp("endsIn", board),
                    progress = Dot.Integer("progress", board, 0),
                    isReset = Dot.Bool("isReset", board, false),
                    days = Dot.Array("days", board)
                };
                read.prizesAwarded.AddRange(RedeemerItem.List("prizesAwarded", board));
                Boards.Add(read);
            }
        }

        // Seconds from now as a timestamp; a time the answer leaves out stays unknown (0).
        private static int Timestamp(string key, Hashtable data)
        {
            return Dot.Find(key, data) != null ? EB.Time.Now + Dot.Integer(key, data, 0) : 0;
        }
    }
}
