namespace EB.Sparx
{
    /// <summary>
    /// Refreshes what a manager keeps from the server when the game asks for fresh data; a refresh
    /// that fails is logged under the name it was asked for.
    /// </summary>
    public class AutoRefreshingController
    {
        public interface IRefreshable
        {
            void Refresh(EB.Action<bool> callback);
        }

        public void Refresh(IRefreshable target, string name, EB.Action<bool> callback)
        {
            target.Refresh(success =>
            {
                if (!success)
                {
                    EB.Debug.LogWarning("{0} could not be refreshed", name);
                }
                callback(success);
            });
        }
    }
}
