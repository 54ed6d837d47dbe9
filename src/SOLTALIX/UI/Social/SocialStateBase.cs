using UnityEngine;

namespace SOLTALIX.UI.Social
{
    /// <summary>
    /// Base of the presentation that shows one social hub state; the hub hands it its state's data.
    /// </summary>
    public class SocialStateBase : MonoBehaviour
    {
        public SocialHubStateData StateData { get; protected set; }

        public virtual void SetStateData(SocialHubStateData stateData)
        {
            StateData = stateData;
        }
    }
}
