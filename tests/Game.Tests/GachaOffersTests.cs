/*
 * Checks the gacha and offer UI pieces against a server response built by Server. These are the
 * free-gacha button and its model, the gacha store tile, the active-offer button and its model,
 * the store display tile and the crystal fragment notice. Each test starts the game, adds a prefab
 * to the UI, advances StandInEngine and reads labels, active flags and callbacks. Some tests wait
 * on the real clock with Thread.Sleep until a server time has passed, since EB.Time.Now counts
 * whole seconds. A new response is then queued with TestGame.Serve, and a manager's Connect
 * fetches it.
 */
using System;
using System.Threading;
using EB.Sparx;
using SOLTALIX.UI.Gacha;
using SOLTALIX.UI.Offers;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GachaOffersTests : IDisposable
    {
        // The base set: basic and elite are free now, prime in two seconds (at least one whole second of the
        // clock), legend in an hour.
        const string Boxes = "{'token':'basic','displayName':'Basic Crystal','sortKey':3,'freeIn':0,'fragmentImage':'frag_basic'}," +
            "{'token':'elite','displayName':'Elite Crystal','sortKey':7,'freeIn':0},{'token':'prime','displayName':'Prime Crystal','sortKey':9,'freeIn':2}," +
            "{'token':'legend','displayName':'Legend Crystal','sortKey':1,'freeIn':3600}";
        /// <summary>
        /// Starter Pack ends after one second and Weekend Deal after 600, so the shown offer
        /// changes once the first one expires.
        /// </summary>
        const string Offers = "[{'name':'Starter Pack','expiresIn':1},{'name':'Weekend Deal','expiresIn':600}]";

        /// <summary>
        /// Replace only works if the default response contains "tuning":{} exactly. Otherwise the
        /// sections below are never inserted. basicFragments sets the basic shard count, 5 by
        /// default. The elite receipt has amount 2 of max 5, shown as 2/5 left today, and
        /// nextGrowth one hour after the moment Server is called.
        /// </summary>
        static string Server(string boxes = Boxes, string offers = Offers, int basicFragments = 5)
        {
            return TestGame.DefaultServer.Replace("\"tuning\":{}", ("'tuning':{'gachaSetsToDisplay':'base'}," +
                "'gacha':{'sets':[{'name':'base','boxes':[" + boxes + "]}],'fragments':{'basic':" + basicFragments + ",'elite':40},'tokens':{'basic':1}}," +
                "'offers':{'items':" + offers + "}," +
                "'gameStore':{'items':[" +
                "{'name':'basic_crystal','category':'gacha','image':'crystal_basic','redeemers':[{'type':'gs','data':'basic','quantity':3}]," +
                "'pricings':[{'buy':[{'type':'gf','data':'basic','quantity':10}]}]}," +
                "{'name':'elite_crystal','category':'gacha','image':'crystal_elite','maxPurchasable':5,'redeemers':[{'type':'gs','data':'elite','quantity':1}]," +
                "'pricings':[{'buy':[{'type':'hc','quantity':200}],'sale':[{'type':'hc','quantity':130}]}]}]," +
                "'receipts':[{'name':'elite_crystal','amount':2,'max':5,'nextGrowth':" + (EB.Time.Now + 3600) + ",'growthInterval':86400}]}").Replace('\'', '"'));
        }

        /// <summary>
        /// Transform.Find returns null for a missing path, and reading gameObject on that then
        /// throws NullReferenceException.
        /// </summary>
        static GameObject Part(Component root, string path)
        {
            return root.transform.Find(path).gameObject;
        }

        static string Text(Component root, string path)
        {
            return Part(root, path).GetComponent<UILabel>().text;
        }

        public void Dispose()
        {
            StandInEngine.Reset();
        }

        [Fact]
        public void TheFreeGachaDotShowsTheBoxFreeSoonestRechecksEachMinuteAndHandsItOn()
        {
            TestGame.Start(Server());
            var view = TestGame.AddToUi<FreeGachaPresentation>("UI/Gacha/FreeGachaButton");
            view.Model = new GameObject("FreeGacha").AddComponent<FreeGachaModel>();
            GachaBox touched = null;
            view.OnGachaClick = box => touched = box;
            // Two frames let the model and the view fill in. Of the two free boxes, elite's sort
            // key 7 beats basic's 3.
            StandInEngine.RunFrames(2);
            // Basic and elite are both free: the higher sort key wins.
            Assert.Equal("Elite Crystal", Text(view, "Container/BoxName"));

            GachaBox prime = Hub.Instance.GachaManager.GetBoxForToken("prime");
            // prime becomes free 2 seconds after start on the real clock, so the test sleeps until
            // then. The 60 seconds of engine time let the view's periodic check pick prime, whose
            // sort key 9 is the highest.
            while (prime.FreeSecondsRemaining > 0)
            {
                Thread.Sleep(50);
            }
            StandInEngine.RunFor(60f);
            Assert.Equal("Prime Crystal", Text(view, "Container/BoxName"));
            StandInEngine.Touch(view.gameObject);
            Assert.Same(prime, touched);

            // The new set holds only an event box with no freeIn, and after Connect the button's
            // container is hidden.
            TestGame.Serve(Server("{'token':'event','displayName':'Event Crystal','sortKey':1}"));
            Hub.Instance.GachaManager.Connect();
            Assert.False(Part(view, "Container").activeSelf);
        }

        [Fact]
        public void TheFreeGachaModelSucceedsOnceItHasTheGachaData()
        {
            TestGame.Start(Server());
            var model = new GameObject("FreeGacha").AddComponent<FreeGachaModel>();
            // The state is read straight after AddComponent, with no engine frames run, once Start
            // has loaded the gacha data.
            Assert.Equal(FreeGachaModel.ModelState.FetchDataSucceeded, model.InitState);
        }

        [Fact]
        public void TheGachaStoreTileShowsItsButtonsBonusDiscountAndAvailability()
        {
            TestGame.Start(Server());
            // items[0] is basic_crystal and items[1] is elite_crystal, as the image check in a
            // later test confirms for index 1.
            var items = Hub.Instance.GameStoreManager.GetItemsForCategory("gacha");
            GameStorePricing bought = null;
            int claims = 0;

            // No daily cap: bought with 10 shards of which 5 are held; its free pull is ready.
            var shardTile = TestGame.AddToUi<TFormGachaStoreItem>("UI/Gacha/GachaStoreItem");
            shardTile.Setup(new TFormGachaStoreItem.Config() { storeItem = items[0], box = Hub.Instance.GachaManager.GetBoxForToken("basic"), buttonSprite = "btn_gacha", onClaimClick = () => claims++ });
            StandInEngine.RunFrames(1);
            // The pricing asks 10 basic shards and 5 are held, so the buy button is disabled and
            // the label reads 5/10.
            Assert.False(Part(shardTile, "ButtonContainer/PricingButton(Clone)").GetComponent<UIButton>().isEnabled);
            Assert.Equal("5/10 shards, not enough", Text(shardTile, "Availability/Current/Label"));
            Assert.Equal("frag_basic", Part(shardTile, "Availability/Current/Shard").GetComponent<UITextureRef>().baseTexturePath);
            // The redeemer quantity of 3 crystals becomes the bonus text. With no sale pricing,
            // the discount stays hidden.
            Assert.Equal("3 crystals", Text(shardTile, "Bonus"));
            Assert.False(Part(shardTile, "Discount").activeSelf);
            Assert.False(Part(shardTile, "Claim").activeSelf);
            // basic is free now, so the claim button is shown and touching it calls onClaimClick
            // once.
            StandInEngine.Touch(Part(shardTile, "ClaimButtonContainer/BasicButton(Clone)"));
            Assert.Equal(1, claims);

            // In the first-time flow the player spends the basic token held before buying.
            FlowManager.Instance.FTEFlow = new object();
            // Init runs while FTEFlow is set and one basic token is held (tokens basic 1), which
            // hides the buy buttons. FTEFlow is cleared right after so later steps see no flow.
            shardTile.Init(new TFormGachaStoreItem.Config() { storeItem = items[0], box = Hub.Instance.GachaManager.GetBoxForToken("basic") });
            FlowManager.Instance.FTEFlow = null;
            Assert.False(Part(shardTile, "ButtonContainer").activeSelf);

            // A daily cap of 5 with 2 left, on sale at 130 for 200 (35% off, which a float prints as 35.000004); the next free pull is in an hour.
            var cappedTile = TestGame.AddToUi<TFormGachaStoreItem>("UI/Gacha/GachaStoreItem");
            cappedTile.Setup(new TFormGachaStoreItem.Config() { storeItem = items[1], box = Hub.Instance.GachaManager.GetBoxForToken("legend"), onBuyClick = (pricing, quantity) => bought = pricing });
            StandInEngine.RunFrames(1);
            // (200 − 130) / 200 = 0.35, which shows as 35% off.
            Assert.Equal("35% off", Text(cappedTile, "Discount"));
            Assert.Equal("2/5 left today", Text(cappedTile, "Availability/Current/Label"));
            // legend is free in an hour and nextGrowth is also an hour away, so both timers read
            // 1h 0m and the claim button is hidden.
            Assert.Equal("1h 0m", Text(cappedTile, "Availability/Timer/Timer(Clone)/Time"));
            Assert.Equal("1h 0m", Text(cappedTile, "Claim/Timer/Timer(Clone)/Time"));
            Assert.False(Part(cappedTile, "ClaimButtonContainer").activeSelf);
            Assert.Equal("130", Text(cappedTile, "ButtonContainer/PricingButton(Clone)/Price/Quantity"));
            // The sale price of 130 is shown rather than 200, and the touch hands back Pricings[0]
            // through onBuyClick.
            StandInEngine.Touch(Part(cappedTile, "ButtonContainer/PricingButton(Clone)"));
            Assert.Same(items[1].Pricings[0], bought);

            // Stock left today does not bring back the buy button that the held token hid.
            FlowManager.Instance.FTEFlow = new object();
            // Stock is still left today, yet the held token keeps the buy buttons hidden.
            cappedTile.Init(new TFormGachaStoreItem.Config() { storeItem = items[1], box = Hub.Instance.GachaManager.GetBoxForToken("basic") });
            FlowManager.Instance.FTEFlow = null;
            Assert.False(Part(cappedTile, "ButtonContainer").activeSelf);
        }

        [Fact]
        public void TheActiveOfferShowsTheOfferEndingFirstThenTheNextOnceItEnds()
        {
            TestGame.Start(Server());
            var model = new GameObject("Offers").AddComponent<OffersModel>();
            var view = TestGame.AddToUi<ActiveOfferPresentation>("UI/Offers/ActiveOfferButton");
            view.Model = model;
            Offer touched = null;
            view.OnOfferClick = offer => touched = offer;
            StandInEngine.RunFrames(2);
            // The offer ending first is the one shown.
            Assert.Equal("Starter Pack", Text(view, "Container/OfferName"));

            // The expiry is in whole seconds, so the loop waits on the real clock until it has
            // passed. One second of engine time then lets the view move on to Weekend Deal.
            while (EB.Time.Now <= model.GetShortestOffer().OfferExpireTime)
            {
                Thread.Sleep(50);
            }
            StandInEngine.RunFor(1f);
            Assert.Equal("Weekend Deal", Text(view, "Container/OfferName"));
            StandInEngine.Touch(view.gameObject);
            Assert.Equal("Weekend Deal", touched.Name);
        }

        [Fact]
        public void WithNoOfferTheModelKeepsFetchingAndTellsItsViews()
        {
            TestGame.Start(Server(offers: "[]"));
            var view = TestGame.AddToUi<ActiveOfferPresentation>("UI/Offers/ActiveOfferButton");
            view.Model = new GameObject("Offers").AddComponent<OffersModel>();
            StandInEngine.RunFrames(2);
            // With no offers, the container is hidden.
            Assert.False(Part(view, "Container").activeSelf);

            TestGame.Serve(Server());
            Hub.Instance.OffersManager.Connect();
            // After the new response and Connect, 1.1 seconds of engine time are enough for the
            // model's update to reach the view.
            StandInEngine.RunFor(1.1f);
            Assert.True(Part(view, "Container").activeSelf);
            Assert.Equal("Starter Pack", Text(view, "Container/OfferName"));
        }

        [Fact]
        public void TheStoreTileShowsTheItemsImageAndHandsItOnWhenTouched()
        {
            TestGame.Start(Server());
            GameStoreItem item = Hub.Instance.GameStoreManager.GetItemsForCategory("gacha")[1];
            var tile = TestGame.AddToUi<GameStoreDisplayItem>("UI/Store/GameStoreDisplayItem");
            GameStoreItem touched = null;
            tile.Init(item, clicked => touched = clicked);
            // The tile shows the item's image, crystal_elite, and touching BG hands back the same
            // item object.
            Assert.Equal("crystal_elite", Part(tile, "Image").GetComponent<UITextureRef>().baseTexturePath);
            StandInEngine.Touch(Part(tile, "BG"));
            Assert.Same(item, touched);
        }

        [Fact]
        public void AGainOfACrystalsWorthOfFragmentsShowsANoticeThatLeadsToTheGacha()
        {
            TestGame.Start(Server());
            var display = new CrystalFragmentInventoryDisplay();
            string reported = null;
            display.Init(type => reported = type);

            // Fragments rise from 5 to 17, past the 10 that a basic crystal costs. Init's callback
            // then reports gf, the type the basic crystal's pricing uses.
            TestGame.Serve(Server(basicFragments: 17));
            Hub.Instance.GachaManager.Connect();
            Assert.Equal("gf", reported);

            // Display runs as a coroutine, and one frame is enough for the notice to appear.
            EB.Coroutines.Run(display.Display());
            StandInEngine.RunFrames(1);
            var notice = TestGame.Find("FullScreenText(Clone)").GetComponent<FullScreenText>();
            Assert.Equal("You can get a Basic Crystal!", Text(notice, "Text"));
            Assert.Equal("10 shards collected", Text(notice, "SubText"));
            Assert.Equal("Go to the gacha", Text(notice, "ActionButton/Label"));
            // Touching the action starts a GachaFlow for basic and removes the notice within two
            // frames.
            StandInEngine.Touch(Part(notice, "ActionButton"));
            StandInEngine.RunFrames(2);
            var flow = Assert.IsType<GachaFlow>(FlowManager.Instance.CurrentFlow);
            Assert.Equal("basic", flow.Token);
            Assert.Null(TestGame.Find("FullScreenText(Clone)"));
            display.Release();
        }
    }
}
