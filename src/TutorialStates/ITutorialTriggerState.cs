namespace TutorialStates
{
    /// <summary>
    /// This state type acts as an invisible tutorial state that is only dependent on 
    /// outside events, and cannot move on without one.
    /// </summary>
    public interface ITutorialTriggerState
    {
        /// <summary>
        /// The tutorial state is now ready to be exited
        /// </summary>
        void ExternalTrigger();
    }
}
