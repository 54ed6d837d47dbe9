namespace EB.Sparx
{
    /// <summary>
    /// One message of a chat channel as the chat server sends it: the sender, the text and its
    /// filtered form, when it was sent (seconds since 1970) and its custom attributes (a table, or
    /// null).
    /// Activity-feed items are the game's own notices posted into the channel.
    /// </summary>
    public class ChatItem
    {
        public Id uid;
        public string name;
        public string filtered;
        public string text;
        public int ts;
        public bool activityfeed;
        public object attributes;
    }
}
