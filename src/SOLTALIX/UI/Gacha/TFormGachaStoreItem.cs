/*
 * Drives one gacha store tile. Setup waits for the tile's shared UI components, caches the pieces
 * it needs from their containers, then calls Init, which stores the Config, takes the item's first
 * pricing and its first "gs" redeemer, and runs Refresh. Refresh rebuilds the tile from that
 * state: the buy button, the free-claim button or its countdown, the bonus and discount labels,
 * the item image, and either a daily-stock readout with a regrowth timer or, when the item has no
 * purchase cap, the player's shard count against the cheapest "gf" cost. Store receipts and gacha
 * fragment and token counts feed those checks, and onRefresh fires one frame after each full
 * rebuild.
 */
using EB;
using SOLTALIX.UI;
using EB.Sparx;
using SOLTALIX.UI.Gacha;
using UnityEngine;
using System.Collections.Generic;

namespace SOLTALIX.UI.Gacha
{
    public class TFormGachaStoreItem : MonoBehaviour
    {

        /// <summary>
        /// Inputs supplied by whoever owns the tile. Init keeps this instance and every Refresh
        /// reads it, so storeItem and box must be set before Init is called.
        /// </summary>
        public class Config
        {
            public GameStoreItem storeItem;
            public GachaBox box;
            public string buttonSprite;
            /// <summary>
            /// Handed unchanged to the pricing button as its click handler.
            /// </summary>
            public Action<GameStorePricing, int> onBuyClick;
            public Action onClaimClick;
            /// <summary>
            /// Invoked one frame after each Refresh that gets past its early returns.
            /// </summary>
            public Action onRefresh;
        }

        #region Public Variables
        public SharedComponentInstance buttonContainer;
        public SharedComponentInstance openClaimButtonContainer;
        public SharedComponentInstance claimTimerContainer;
        public SharedComponentInstance availabilityTimerContainer;
        public GameObject claimContainer;
        public GameObject availabilityContainer;
        public GameObject currentAvailabilityContainer;

        public UITextureRef crystalTexture;
        public UITextureRef shardTexture;
		
		public UILabel bonusLabel;
        public UILabel discountLabel;
		
		public UILabel currentAvailLabel;
		public UILabel availLabel;
        #endregion
        
        #region Private Variables
        private Config _config;
        private PricingButton _pricingButton;
        private BasicButton _openClaimButton;
        private SelectTimer _claimTimer;
        private AlignUIElements _availabilityAligner;
        private AlignUIElements _shardAligner;
        private SelectTimer _availTimer;
        /// <summary>
        /// First entry of the store item's Pricings; the buy button and discount label read only
        /// this one pricing.
        /// </summary>
        private GameStorePricing _pricing;
        /// <summary>
        /// First redeemer of type "gs" on the store item, or null; its Quantity drives the bonus
        /// label.
        /// </summary>
        private RedeemerItem _spinRedeemer;

        #endregion

        public void Setup(Config config)
        {
            // The component lookups below need the shared UI instances to exist, so they and Init
            // run only once the dependencies are ready.
            UIUtils.WaitForUIDependencies(SafeAction.Wrap(this, () =>
            {
                _pricingButton = Util.FindComponent<PricingButton>(buttonContainer.gameObject);
                _openClaimButton = Util.FindComponent<BasicButton>(openClaimButtonContainer.gameObject);
                _claimTimer = Util.FindComponent<SelectTimer>(claimTimerContainer.gameObject);
                _availTimer = Util.FindComponent<SelectTimer>(availabilityTimerContainer.gameObject);
                _availabilityAligner = Util.FindComponent<AlignUIElements>(availabilityContainer);
                _shardAligner = Util.FindComponent<AlignUIElements>(currentAvailabilityContainer);

                Init(config);
            }), UIUtils.GetUIDependencies(this), null);
        }

        public void Init(Config config)
        {
            _config = config;
            // An item with no pricings leaves _pricing unassigned, which is null on the first
            // call; Refresh then logs an error and hides the buy button and discount label.
            if (_config.storeItem.Pricings.Count > 0)
            {
                _pricing = _config.storeItem.Pricings[0];
            }

            // Must run before Refresh, which reads _spinRedeemer for the bonus label.
            FindSpinRedeemer();
            Refresh();
        }

        private void Refresh()
        {
            if (_config.storeItem == null)
            {
                EB.Debug.LogError("no store item");
                return;
            }

            if (_pricing == null)
            {
                EB.Debug.LogError("Invalid pricing");
            }

            // _pricingButton is only assigned in Setup's callback, so calling Init directly before
            // that leaves the tile undrawn and onRefresh unraised.
            if (_pricingButton == null)
            {
                return;
            }

            long current = 0;
            long max = 0;
            int nextAvail = 0;
            
            GetAvailability(ref current, ref max, ref nextAvail);
            
            // reset
            FuseUtil.SafeSetActive(shardTexture, false);

            // While the FTE flow is active and the player already holds tokens for this box, the
            // buy button is hidden.
            bool actuallyHasFTEBadges = FlowManager.Instance != null && FlowManager.Instance.FTEFlow != null && GetBadgeCount() > 0;
                        
            if (_pricingButton != null && _pricing != null && _pricing.Buy != null && _pricing.Buy.Count > 0 && !actuallyHasFTEBadges)
            {
                FuseUtil.SafeSetActive(buttonContainer, true);
                int shardCost = 0;
                int shardCount = 0;
                // Only uncapped items are gated on shards: a cheapest cost of 50 fragments with 30
                // owned disables the button, while a shard cost of 0 leaves it enabled whatever is
                // owned.
                if (max < 1)
                {
                    RedeemerItem r = GetBestShardPricing(new List<GameStoreItem>() { _config.storeItem });
                    shardCost = r != null ? r.Quantity : 0;
                    shardCount = EB.Sparx.Hub.Instance.GachaManager.GetFragmentCount(r != null ? r.Data : _config.box.Token );
                }

                _pricingButton.SetEnabled(shardCost <= 0 || shardCount >= shardCost, true);
                PricingButton.Config pricingConfig = new PricingButton.Config();
                pricingConfig.OnClick = _config.onBuyClick;
                pricingConfig.Pricing = _pricing;
                _pricingButton.Configure(pricingConfig);

                UISprite bg = Util.FindComponent<UISprite>(buttonContainer.gameObject, "Background");
                if (bg != null)
                {
                    bg.spriteName = _config.buttonSprite;
                }

            }
            else
            {
                FuseUtil.SafeSetActive(buttonContainer, false);
            }

            // reset
            FuseUtil.SafeSetActive(claimContainer, false);
            if (_openClaimButton != null && openClaimButtonContainer != null)
            {
                // Free shows the claim button, Timer shows a countdown in its place, and any other
                // state hides both.
                if (_config.box.FreeState == GachaBox.Free.Free)
                {
                    FuseUtil.SafeSetActive(openClaimButtonContainer, true);
                    UILabel openClaimButtonLabel = Util.FindComponent<UILabel>(_openClaimButton.gameObject);
                    if (openClaimButtonLabel != null)
                    {
                        openClaimButtonLabel.text = "ID_UI_GACHA_CRYSTAL_CLAIM";
                    }

                    UISprite bg = Util.FindComponent<UISprite>(_openClaimButton.gameObject, "Background");
                    if (bg != null)
                    {
                        bg.spriteName = _config.buttonSprite;
                    }

                    _openClaimButton.SetOnClickEvent(SafeAction.Wrap(this, () =>
                    {
                        FuseUtil.SafeInvoke(_config.onClaimClick);
                    }));
                }
                else if (_config.box.FreeState == GachaBox.Free.Timer && _claimTimer != null)
                {
                    FuseUtil.SafeSetActive(claimContainer, true);
                    SelectTimer.Configuration timerConfig = new SelectTimer.Configuration();
                    // Expiry is absolute: the current time plus the box's remaining free seconds.
                    timerConfig.expiryTime = EB.Time.Now + _config.box.FreeSecondsRemaining;
                    timerConfig.blinkTimeSeparator = false;
                    _claimTimer.Set(timerConfig);
                    FuseUtil.SafeSetActive(openClaimButtonContainer, false);
                }
                else
                {
                    FuseUtil.SafeSetActive(openClaimButtonContainer, false);
                }
            }
			
			/*
			* Set resource amount
			*/
			if (bonusLabel != null)
			{
				// A quantity of 1 counts as no bonus; a quantity of 3 shows the bonus text
				// formatted with 3.
				if (_spinRedeemer != null && _spinRedeemer.Quantity > 1)
				{
					FuseUtil.SafeSetActive(bonusLabel, true);
					bonusLabel.text = EB.Localizer.Format("ID_UI_STORE_GACHA_BONUS", _spinRedeemer.Quantity);
				}
				else
				{
					FuseUtil.SafeSetActive(bonusLabel, false);
				}
			}

            if (_pricing != null)
            {
                // GetDiscount returns a fraction, so 0.25 is shown formatted as 25.
                float discount = GetDiscount(_pricing.Buy, _pricing.Sale);
                if (discount > 0)
                {
                    FuseUtil.SafeSetActive(discountLabel, true);
                    FuseUtil.SafeSetText(discountLabel, Localizer.Format("ID_UI_STORE_GACHA_DISCOUNT", discount * 100));
                }
                else
                {
                    FuseUtil.SafeSetActive(discountLabel, false);
                }
            }
            else
            {
                FuseUtil.SafeSetActive(discountLabel, false);
            }
		
            /*
			* Set textures
			*/
			if (crystalTexture != null)
			{
				crystalTexture.baseTexturePath = _config.storeItem.Image;
			}

            // Set availability
            FuseUtil.SafeSetActive(availabilityContainer, false);
			if (max > 0)
			{
                // A capped box also hides the buy button once today's stock is used up; a button
                // hidden above stays hidden.
                FuseUtil.SafeSetActive(buttonContainer, current > 0 && FuseUtil.SafeIsActive(buttonContainer));
                FuseUtil.SafeSetActive(availabilityContainer, true);
			    FuseUtil.SafeSetActive(currentAvailLabel, true);
                currentAvailLabel.text = EB.Localizer.Format("ID_UI_STORE_GACHA_CRYSTALS_AVAILABLE_TODAY", current, max);
				// With current 2 of max 5 and nextAvail 3600, the label is formatted with 2 and 5
				// and the timer expires at Now + 3600; at 5 of 5 no timer is shown.
				if (current < max)
                {
                    availLabel.text = "ID_UI_STORE_GACHA_FREE_CRYSTAL_TIMER";
					if (nextAvail > 0)
					{	                    
						FuseUtil.SafeSetActive(availLabel, true);
						FuseUtil.SafeSetActive(availabilityTimerContainer, true);
						SelectTimer.Configuration timerConfig = new SelectTimer.Configuration();
						timerConfig.expiryTime = EB.Time.Now + nextAvail;
						_availTimer.Set(timerConfig);
					}
					else
					{
						FuseUtil.SafeSetActive(availLabel, false);
						FuseUtil.SafeSetActive(availabilityTimerContainer, false);
					}
				}
				else
				{
					FuseUtil.SafeSetActive(availLabel, false);
					FuseUtil.SafeSetActive(availabilityTimerContainer, false);
				}

                // The labels shown or hidden above change the layout, so the container is aligned
                // again.
                AlignUIElements aligner = Util.FindComponent<AlignUIElements>(availabilityContainer);
                if (aligner != null)
                {
                    aligner.Reposition();
                }
			}
			else
			{
                // No max purchasable so it's a shard box

                RedeemerItem r = GetBestShardPricing(new List<GameStoreItem>() { _config.storeItem });
                // Same lookup as in the button branch, redone here because that one runs only when
                // the button is shown and the item is uncapped.
                int shardCost = r != null ? r.Quantity : 0;
                int shardCount = EB.Sparx.Hub.Instance.GachaManager.GetFragmentCount(r != null ? r.Data : _config.box.Token);

                if (shardCost > 0)
                {
                    FuseUtil.SafeSetActive(availabilityContainer, true);
                    FuseUtil.SafeSetActive(currentAvailLabel, true);
                    FuseUtil.SafeSetActive(availLabel, false);
                    FuseUtil.SafeSetActive(availabilityTimerContainer, false);
                    FuseUIUtil.SafeReposition(_availabilityAligner);

                    //timer might be different width so do this first
                    FuseUtil.SafeSetText(currentAvailLabel, shardCost > shardCount ? EB.Localizer.Format("ID_UI_STORE_GACHA_SHARDS_OWNED_NOT_ENOUGH", shardCount, shardCost) : EB.Localizer.Format("ID_UI_STORE_GACHA_SHARDS_OWNED_ENOUGH", shardCount, shardCost));
                    // The shard icon and label form their own row, aligned after the text sets its
                    // width.
                    FuseUtil.SafeSetActive(shardTexture, true);
                    shardTexture.baseTexturePath = _config.box.FragmentImage;
                    _shardAligner.Reposition();
                }
                else
                {
                    // With no cap and no "gf" cost, the availability container stays hidden from
                    // the reset above.
                    FuseUtil.SafeSetActive(currentAvailLabel, false);
                }
			}

            // Deferred a frame so onRefresh runs after this frame's activations and repositions.
            EB.Coroutines.NextFrame(SafeAction.Wrap(this, () =>
            {
                FuseUtil.SafeInvoke(_config.onRefresh);
            }));
        }

        private void FindSpinRedeemer()
        {
            // Takes the first match only; if none is found the field is not assigned.
            for (int i = 0; i < _config.storeItem.Redeemers.Count; ++i)
            {
                if (_config.storeItem.Redeemers[i].Type == "gs")
                {
                    _spinRedeemer = _config.storeItem.Redeemers[i];
                    break;
                }
            }
        }



        private void GetAvailability(ref long current, ref long max, ref int nextAvail)
        {
            // Without a receipt the item counts as fully stocked, with current equal to max, and
            // has no regrowth timer.
            max = _config.storeItem.MaxPurchasable;
            current = _config.storeItem.MaxPurchasable;
            nextAvail = 0;
            
            // Receipts are keyed by the store item's name.
            GameStoreReceipt receipt = Hub.Instance.GameStoreManager.GameStoreReceipts.ContainsKey(_config.storeItem.Name) ? Hub.Instance.GameStoreManager.GameStoreReceipts[_config.storeItem.Name] : null;
            if (receipt != null)
            {
                current = receipt.Amount;
                // Turns the absolute growth time into a remaining interval; growth at Now + 600
                // gives 600, and a value of 0 or less hides the timer in Refresh.
                nextAvail = receipt.EstimateNextGrowthTime() - EB.Time.Now;
            }
        }

        /// <summary>
        /// Pairs entries by index and, where type and data match, adds one minus the
        /// sale-to-original ratio rounded to two decimals. The sum is divided by the original's
        /// count, so unmatched entries count as no discount. Original 100 and sale 75 give 0.25;
        /// with a second, mismatched entry the result is 0.125.
        /// </summary>
        private float GetDiscount(List<RedeemerItem> original, List<RedeemerItem> sale)
        {
            float discount = 0;

            if (original != null && sale != null)
            {
                for (int i = 0; i < original.Count && i < sale.Count; ++i)
                {
                    if (sale[i] != null && original[i] != null && sale[i].Type == original[i].Type && sale[i].Data == original[i].Data)
                    {
                        discount += 1 - Mathf.RoundToInt(100f * ((float)(sale[i].Quantity) / (float)(original[i].Quantity))) / 100f;

                    }
                }

                if (original.Count > 0)
                {
                    discount /= original.Count;
                }
            }
            
            return discount;
        }

        /// <summary>
        /// Tokens held for the box's token, used only for the FTE check in Refresh.
        /// </summary>
        private int GetBadgeCount()
        {
            return EB.Sparx.Hub.Instance.GachaManager.GetTokenCount(_config.box.Token);
        }

        /// <summary>
        /// Searches every pricing of the given items for the lowest positive "gf" quantity. It
        /// takes the first sale entry when that entry is of this type and otherwise the first buy
        /// entry; when tokenName is given, only entries with that data qualify. Pricings costing 30
        /// on sale and 20 to buy yield a new "gf" item of quantity 20 with that entry's data; with
        /// no positive cost the result is null.
        /// </summary>
        private RedeemerItem GetBestShardPricing(List<GameStoreItem> items, string tokenName = null)
        {
            string bestData = null;
            int bestCost = -1;

            bool matchTokenName = !string.IsNullOrEmpty(tokenName);
            if (!FuseUtil.IsNullOrEmpty(items))
            {
                for (int iStoreItem = 0; iStoreItem < items.Count; ++iStoreItem)
                {
                    if (items[iStoreItem] != null && !FuseUtil.IsNullOrEmpty(items[iStoreItem].Pricings))
                    {
                        for (int iPricing = 0; iPricing < items[iStoreItem].Pricings.Count; ++iPricing)
                        {
                            GameStorePricing pricing = items[iStoreItem].Pricings[iPricing];
                            if (pricing != null)
                            {
                                int qty = 0;
                                string data = null;

                                RedeemerItem sale = !FuseUtil.IsNullOrEmpty(pricing.Sale) ? pricing.Sale[0] : null;
                                RedeemerItem buy = !FuseUtil.IsNullOrEmpty(pricing.Buy) ? pricing.Buy[0] : null;

                                if (sale != null && sale.Type == "gf" && (!matchTokenName || sale.Data == tokenName))
                                {
                                    qty = sale.Quantity;
                                    data = sale.Data;
                                }
                                else if (buy != null && buy.Type == "gf" && (!matchTokenName || buy.Data == tokenName))
                                {
                                    qty = buy.Quantity;
                                    data = buy.Data;
                                }

                                if (qty > 0)
                                {
                                    // A bestCost of -1 marks that nothing has been found yet; on a
                                    // tie the earlier pricing is kept.
                                    if (bestCost == -1 || qty < bestCost)
                                    {
                                        bestCost = qty;
                                        bestData = data;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return !string.IsNullOrEmpty(bestData) ? new RedeemerItem("gf", bestData, bestCost, null) : null;
        }
    }
}
