using System;
using System.Collections;
using EB.Sparx;
using SOLTALIX.UI.DataBinding;
using UnityEngine;

namespace SOLTALIX.UI.Offers
{
    /// <summary>
    /// Presentation layer for the notification that there are active offers.
    /// Tied a button for the player to see more. Use the red dot.
    /// </summary>
    public class ActiveOfferPresentation : MonoBehaviour
    {
        /// <summary>
        /// Model that contains the offers to show.
        /// </summary>
        [NonSerialized]
        public OffersModel Model;

        /// <summary>
        /// Call when pressing the button.
        /// </summary>
        [NonSerialized]
        public EB.Action<Offer> OnOfferClick;

        /// <summary>
        /// Bindings to update elsewhere. e.g. red dot.
        /// </summary>
        protected SimpleDataBinding[] _dataBindings = null;

        /// <summary>
        /// Track expensive per-frame state stuff.
        /// </summary>
        private bool _listeningToModel = false;

        /// <summary>
        /// Cache some update flags etc. 
        /// </summary>
        private Offer _displayedOffer = null;

        /// <summary>
        /// Container for the button elements of the offers.
        /// </summary>
        private GameObject _container = null;

        /// <summary>
        /// The internal start coroutine.
        /// Attempt to find the model if it's not there.
        /// Then listen to it for whatever updates it has.
        /// 
        /// Woould just use Awake() but order is an issue.
        /// </summary>
        /// <returns></returns>
        protected IEnumerator Start()
        {
            _container = EB.Util.GetObjectExactMatch(gameObject, "Container");
            
            // Model is set from outside after creation, so the wait keeps going until an owner
            // assigns it, and forever if none does.
            while (Model == null)
            {
                yield return null;
            }
            
            // The container is found before this point because the immediate refresh inside
            // TryListenToModel uses it.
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
        }

        /// <summary>
        /// Stop listening to the model on death.
        /// </summary>
        protected void OnDestroy()
        {
            // If Start never got past the wait, nothing was subscribed and this call returns
            // early.
            TryListenToModel(false);
        }

        /// <summary>
        /// Go to the offer.
        /// </summary>
        /// <param name="ignored"></param>
        private void HandleClick(GameObject ignored)
        {
            if (OnOfferClick != null)
            {
                // Can pass null when no offer is currently displayed.
                OnOfferClick(_displayedOffer);
            }
        }

        /// <summary>
        /// Listen or stop listening to the model updates.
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
                Model.OnOffersUpdated += OnModelDataUpdated;
                _listeningToModel = true;
                // Refreshes once right away so the view shows the current data without waiting for
                // the next model event.
                OnModelDataUpdated();
            }
            else
            {
                Model.OnOffersUpdated -= OnModelDataUpdated;
                _listeningToModel = false;
            }
        }

        /// <summary>
        /// Called when the model gets updated. Update the cache if we 
        /// need to, and set the binding data.
        /// </summary>
        protected void OnModelDataUpdated()
        {
            // The model's offer with the earliest expiry is shown; when there is none the whole
            // container is hidden.
            _displayedOffer = Model.GetShortestOffer();
            if (_displayedOffer != null)
            {
                _container.SetActive(true);
                
                if (_dataBindings == null)
                {
                    // Found lazily on the first non-empty update and then reused, so bindings
                    // added to the hierarchy later are not picked up.
                    _dataBindings = EB.Util.FindAllComponents<SimpleDataBinding>(gameObject);
                }
                
                for (int i = 0; i < _dataBindings.Length; ++i)
                {
                    _dataBindings[i].SetData(_displayedOffer);
                }
            }
            else
            {
                _container.SetActive(false);
            }
        }
    }
}
