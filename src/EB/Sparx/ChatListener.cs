namespace EB.Sparx
{
    /// <summary>
    /// Receives the chat's events: chat switched on or off, the connection, channels joined and
    /// left, and a channel that has new messages.
    /// </summary>
    public interface ChatListener
    {
        void OnChatEnabled(bool enable);
        void OnConnected();
        void OnDisconnected(string error);
        void OnJoin(string channel);
        void OnLeave(string channel);
        void OnUpdated(string channel);
    }
}
