using UnityEngine;

namespace EB
{
    /// <summary>
    /// What one requester of the shared camera asks for: where the camera is held (Parent) and
    /// how much its request counts.
    /// </summary>
    [System.Serializable]
    public class SharedCameraSettings
    {
        public string Requester;

        public Transform Parent;

        public virtual int GetPriority()
        {
            return 0;
        }
    }
}
