namespace EB.Sparx
{
    /// <summary>
    /// A chat room of the chat server (the battle group's, for one). Only named by the battle group
    /// chat provider's declaration so far.
    /// </summary>
    public class ChatRoom
    {
    }
}
