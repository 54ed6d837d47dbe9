using System;
using System.Collections;
using EB.Sparx;
using SOLTALIX.UI.DataBinding;
using UnityEngine;

namespace SOLTALIX.UI.Gacha
{
    /// <summary>
    /// Presentation (i.e. view) class for the model that holds the FreeGacha data.
    /// Loose the free boxes and you get some red dots etc.
    /// </summary>
    public class FreeGachaPresentation : MonoBehaviour
    {
        /// <summary>
        /// The data source.
        /// </summary>
        [NonSerialized]
        public FreeGachaModel Model;

        /// <summary>
        /// Call this when you click. Pass in the model and data source.
        /// </summary>
        [NonSerialized]
        public EB.Action<GachaBox> OnGachaClick;

        /// <summary>
        /// Data bindings to trigger whatever's in the model.
        /// </summary>
        protected SimpleDataBinding[] _dataBindings = null;

        /// <summary>
        /// Whether we're listening to the Model.
        /// </summary>
        private bool _listeningToModel = false;

        /// <summary>
        /// Convenience for show/hiding the display.
        /// Actually doesn't seem to work with the 3D objects.
        /// </summary>
        private GameObject _container = null;

        /// <summary>
        /// Track the best free box and when it changes we need to know.
        /// </summary>
        private GachaBox _displayedBestFreeBox = null;

        #region Unused functionality

        public void ResetForReEntry()
        {
        }
        #endregion

        /// <summary>
        /// Wait for the model to happen and gather it up.
        /// Get the objects we need and listen to the input handler for clicks.
        /// </summary>
        /// <returns></returns>
        protected IEnumerator Start()
        {
            _container = EB.Util.GetObjectExactMatch(gameObject, "Container");
            
            // Model is assigned from outside; until then nothing is subscribed and no polling
            // starts.
            while (Model == null)
            {
                yield return null;
            }
            
            TryListenToModel(true);
            
            var inputHandler = EB.Util.FindComponent<BasicInputHandler>(gameObject);
            if (inputHandler != null)
            {
                inputHandler.EventListener.onClick += HandleClick;
            }
            else
            {
                EB.Debug.LogError("Missing input handler on '{0}' @ '{1}'", GetType().Name, EB.UIUtils.GetFullName(this.gameObject));
            }

            // Polling is needed because free-box timers can run down without the gacha manager
            // raising DataChanged.
            EB.Coroutines.Run(this, CheckBestFreeBoxChanged());
        }

        /// <summary>
        /// Stop listening to the model.
        /// </summary>
        protected void OnDestroy()
        {
            TryListenToModel(false);
        }

        /// <summary>
        /// What to do when you click the button.
        /// Pass it in and continue with the Model and Box.
        /// </summary>
        /// <param name="ignored"></param>
        private void HandleClick(GameObject ignored)
        {
            if (OnGachaClick != null)
            {
                // The best box is looked up again at click time, so it may differ from what is
                // shown and may be null.
                OnGachaClick(Model.GetBestFreeBox());
            }
        }

        /// <summary>
        /// Turn on or off the model updating.
        /// </summary>
        /// <param name="listen"></param>
        private void TryListenToModel(bool listen)
        {
            // Makes repeated calls harmless, so subscribing twice or unsubscribing without a
            // subscription does nothing.
            if (Model == null || (_listeningToModel == listen))
            {
                return;
            }
            if (listen)
            {
                Model.OnDataUpdated += OnModelDataUpdated;
                _listeningToModel = true;
                // Refreshes right away so the tile reflects the model before any event arrives.
                OnModelDataUpdated();
            }
            else
            {
                Model.OnDataUpdated -= OnModelDataUpdated;
                _listeningToModel = false;
            }
        }

        /// <summary>
        /// Update the bindings and the cache.
        /// </summary>
        protected void OnModelDataUpdated()
        {
            var bestFreeBox = Model.GetBestFreeBox();
            if (bestFreeBox != null)
            {
                _container.SetActive(true);
                // Cleared when the tile hides, so the reappearance of the same box is seen as a
                // change.
                _displayedBestFreeBox = bestFreeBox;
                if (_dataBindings == null)
                {
                    _dataBindings = EB.Util.FindAllComponents<SimpleDataBinding>(gameObject);
                }
                for (int i = 0; i < _dataBindings.Length; ++i)
                {
                    _dataBindings[i].SetData(bestFreeBox);
                }
            }
            else
            {
                _container.SetActive(false);
                _displayedBestFreeBox = null;
            }
        }

        /// <summary>
        /// Periodically check whether the best free box has changed and refresh if so.
        /// </summary>
        /// <returns></returns>
        protected IEnumerator CheckBestFreeBoxChanged()
        {
            while (true)
            {
                // Compares by reference, so a change in the same box's data does not trigger a
                // refresh here.
                if (Model != null && Model.GetBestFreeBox() != _displayedBestFreeBox)
                {
                    OnModelDataUpdated();
                }
                // The check runs once a minute, so a newly best box can take up to 60 seconds to
                // appear.
                yield return new WaitForSeconds(60f);
            }
        }
    }
}
