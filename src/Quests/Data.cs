namespace Quests
{
    using System.Collections;
    using EB;

    /// <summary>
    /// What a quest is: {"sid", "theme"}, its id and the theme of its board.
    /// </summary>
    public class Data
    {
        public Data(Hashtable data)
        {
            sid = Dot.String("sid", data, string.Empty);
            theme = Dot.String("theme", data, string.Empty);
        }

        public string sid { get; private set; }
        public string theme { get; private set; }
    }
}
