// Stand-in for the in-house deferred renderer's camera: the component marks the camera the
// renderer draws with; nothing is drawn.
using UnityEngine;

namespace EB.Rendering
{
    public class EBDeferredCamera : MonoBehaviour
    {
        /// <summary>
        /// The camera of the first active deferred camera; false while there is none.
        /// </summary>
        public static bool FindActiveCamera(ref Camera camera)
        {
            foreach (EBDeferredCamera deferred in FindObjectsOfType<EBDeferredCamera>())
            {
                Camera found = deferred.GetComponent<Camera>();
                if (deferred.isActiveAndEnabled && found != null)
                {
                    camera = found;
                    return true;
                }
            }
            return false;
        }
    }
}
