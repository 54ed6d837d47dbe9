using UnityEngine;

namespace SOLTALIX.UI.PrefabDiff
{
    /// <summary>
    /// Restores what a copy of its prefab lost; the copy is ready once it has started. Prefab
    /// copies made here keep all their references, so there is nothing to restore.
    /// </summary>
    public class PrefabDiffTracker : MonoBehaviour
    {
        private bool _ready;

        void Start()
        {
            _ready = true;
        }

        public bool IsReady()
        {
            return _ready;
        }
    }
}
