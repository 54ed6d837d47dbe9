// A plain stand-in for the renderer's particle effect on a spawned prefab: it only keeps whether
// it is playing; nothing is drawn.
using UnityEngine;

namespace EB.Rendering
{
    public class EBRBParticleSpawner : MonoBehaviour
    {
        public bool IsPlaying { get; private set; }

        public void Play()
        {
            IsPlaying = true;
        }

        public void Stop()
        {
            IsPlaying = false;
        }
    }
}
