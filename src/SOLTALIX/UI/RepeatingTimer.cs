using UnityEngine;

namespace SOLTALIX.UI
{
    /// <summary>
    /// Raises FireTimer every Interval seconds while its object is active; ResetTimer starts the
    /// count again.
    /// </summary>
    public class RepeatingTimer : MonoBehaviour
    {
        public float Interval = 5f;

        public event EB.Action FireTimer;

        private float _elapsed;

        public void ResetTimer()
        {
            _elapsed = 0f;
        }

        void Update()
        {
            _elapsed += Time.deltaTime;
            if (_elapsed >= Interval)
            {
                _elapsed = 0f;
                if (FireTimer != null)
                {
                    FireTimer();
                }
            }
        }
    }
}
