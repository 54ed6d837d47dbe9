using System;
using System.Collections;
using System.Collections.Generic;
using EB.Sparx;
using UnityEngine;

namespace SOLTALIX.UI.Offers
{
    /// <summary>
    /// Model for the offers on this user.
    /// Boringly mimics what happens in the regular offers view.
    /// </summary>
    public class OffersModel : MonoBehaviour
    {
        public EB.Action OnOffersUpdated;
        private Offer _shortestOffer = null;

        /// <summary>
        /// Cache the current set of non-expired offers.
        /// </summary>
        protected List<Offer> _cachedOffers = new List<Offer>();

        /// <summary>
        /// Returns the current set of offers that can be used.
        /// </summary>
        /// <returns></returns>
        public List<Offer> GetOffers()
        {
            // The live list is returned and is cleared and refilled in place by CacheOffers, so
            // callers see later changes.
            return _cachedOffers;
        }

        public Offer GetShortestOffer()
        {
            return _shortestOffer;
        }

        /// <summary>
        /// Cache the offers and do the coroutine that keeps updating them.
        /// </summary>
        protected void Awake()
        {
            // Fills the cache before anyone subscribes, so a presenter's first refresh already has
            // data.
            CacheOffers();
            EB.Coroutines.Run(this, OfferUpdateCoroutine());
        }

        /// <summary>
        /// Simple coroutine that does all the updating.
        /// </summary>
        /// <returns></returns>
        protected IEnumerator OfferUpdateCoroutine()
        {
            while (true)
            {
                // The shortest offer's expiry starts a refetch, checked once a second; with no
                // offer cached, each check refetches.
                if (_shortestOffer == null || _shortestOffer.OfferExpireTime < EB.Time.Now)
                {
                    CacheOffers();
                }
                yield return new WaitForSeconds(1f);
            }
        }

        /// <summary>
        /// Dead.
        /// </summary>
        protected void OnDestroy()
        {
        }

        /// <summary>
        /// Internal convenience method to get at the OffersManager.
        /// </summary>
        /// <returns></returns>
        protected OffersManager GetOffersManager()
        {
            Hub sparxHub = Hub.Instance;
            OffersManager om = null;
            
            if (sparxHub != null)
            {
                om = sparxHub.OffersManager;
            }
            else
            {
                EB.Debug.LogError("Missing SparxHub");
            }
            
            return om;
        }
        
        /// <summary>
        /// Internal convenience method to fetch all the valid offers.
        /// </summary>
        protected void CacheOffers()
        {
            OffersManager om = GetOffersManager();
            
            if (om == null)
            {
                EB.Debug.LogError("Missing OffersManager");
                return;
            }
            
            var offers = om.GetOffers(null);
            // When the manager returns null, the previous cache and shortest offer are kept rather
            // than cleared.
            if (offers != null)
            {
                _cachedOffers.Clear();
                _shortestOffer = null;
                for (int i = 0; i < offers.Count; ++i)
                {
                    Offer o = offers[i];
                    if (o != null && o.IsValid) // This logic also exists in the OfferView!
                    {
                        _cachedOffers.Add(o);
                        // A strict comparison keeps the first offer found on equal expiry times.
                        if (_shortestOffer == null || (_shortestOffer.OfferExpireTime > o.OfferExpireTime))
                        {
                            _shortestOffer = o;
                        }
                    }
                }
                FuseUtil.SafeInvoke(OnOffersUpdated);
            }
        }
    }
}
