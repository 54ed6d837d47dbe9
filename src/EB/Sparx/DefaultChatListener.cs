using System.Collections.Generic;

namespace EB.Sparx
{
    /// <summary>
    /// The listener the chat reports to: it hands each chat event on to every listener registered
    /// with it, in the order they registered.
    /// </summary>
    public class DefaultChatListener : ChatListener
    {
        public static readonly DefaultChatListener Instance = new DefaultChatListener();

        private readonly List<ChatListener> _listeners = new List<ChatListener>();

        public void Register(ChatListener listener)
        {
            if (!_listeners.Contains(listener))
            {
                _listeners.Add(listener);
            }
        }

        public void Unregister(ChatListener listener)
        {
            _listeners.Remove(listener);
        }

        public void OnChatEnabled(bool enable) { Notify(listener => listener.OnChatEnabled(enable)); }
        public void OnConnected() { Notify(listener => listener.OnConnected()); }
        public void OnDisconnected(string error) { Notify(listener => listener.OnDisconnected(error)); }
        public void OnJoin(string channel) { Notify(listener => listener.OnJoin(channel)); }
        public void OnLeave(string channel) { Notify(listener => listener.OnLeave(channel)); }
        public void OnUpdated(string channel) { Notify(listener => listener.OnUpdated(channel)); }

        // A listener that unregisters while being told still gets this event; one that registers
        // then gets the next.
        private void Notify(Action<ChatListener> call)
        {
            foreach (ChatListener listener in _listeners.ToArray())
            {
                call(listener);
            }
        }
    }
}
