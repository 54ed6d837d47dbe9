/*
 * Tests the reward, purchase, item-use, building-picker and payment-card popups by driving them
 * through the window manager and reading back labels, sprites and game state. Each test starts the
 * game against a JSON document that the test server answers from. That document is written with
 * single quotes, and Json and Start swap them for double quotes before parsing. Popups are opened
 * on the popup layer, and the engine runs for a second so they finish building before the screen
 * is rendered to text and searched. Touches then drive claims, purchases and closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EB.Sparx;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test and calls Dispose after it, so the reset there
    /// runs between tests.
    /// </summary>
    public class RewardAndPurchasePopupsTests : IDisposable
    {
        // The server's document, written with ' for ".
        const string Server = "{'login':{'serverTag':'qa-7','user':{'id':4242,'name':'Bumblebee'}},'tuning':{}," +
            "'events':{'events':[{'id':'arena7','name':'Arena Week','ranked':[" +
            "{'min':1,'max':10,'claimable':true,'rewards':[{'type':'gold','quantity':1000}]},{'min':11,'max':50,'rewards':[{'type':'gold','quantity':300}]}]," +
            "'milestones':[{'points':200,'claimable':true,'claimed':true,'rewards':[{'type':'energy','quantity':10}]}," +
            "{'points':500,'claimable':true,'rewards':[{'type':'energy','quantity':20}]}]}]},'claimRanked':{}," +
            "'gameStore':{'inventory':[{'quantity':5,'item':{'name':'xp_boost','category':'multi_use','redeemers':[{'type':'xp','quantity':500}]}}," +
            "{'quantity':2,'item':{'name':'respec','category':'single_use','redeemers':[{'type':'respec','quantity':1}]}}]},'useItem':{}," +
            "'quests':{'quests':[{'category':'base','sid':'home','map':{'tiles':[{},{'building':{'key':'forge','position':1}}]}}]}," +
            "'userBase':{'base':{'qid':'base-1','uniqueId':1,'category':'base','data':{'sid':'home','theme':'Desert'}," +
            "'buildings':[{'key':'forge','position':1}]}}}";
        /// <summary>
        /// A store item with one pricing (499 of type usd) and two redeemers; the second carries
        /// data, which the bundle test expects to see as a sprite name.
        /// </summary>
        const string Bundle = "{'name':'starter_bundle','pricings':[{'buy':[{'type':'usd','quantity':499}]}]," +
            "'redeemers':[{'type':'gold','quantity':5000},{'type':'hero','data':'bumblebee','quantity':1}]}";

        static Hashtable Json(string json)
        {
            // Every apostrophe becomes a double quote, so no value in these documents can hold a
            // real apostrophe.
            return (Hashtable)EB.JSON.Parse(json.Replace('\'', '"'));
        }

        static void Start(string server = Server)
        {
            // Defaults to Server; the purchase test passes a copy with one answer key renamed.
            TestGame.Start(server.Replace('\'', '"'));
        }

        static void Open(string name, object data, EB.Action<WindowManager.WindowInfo> onClosed = null)
        {
            // The data reaches the popup through WindowInitInfo; onClosed receives the window's
            // info when it closes.
            WindowManager.Instance.Open(RobotsWindowLayer.Popup, name, new WindowManager.WindowInitInfo() { data = data }, onClosed, false, false);
            // One second of frames lets the popup's opening finish before any lookup or render.
            StandInEngine.RunFor(1f);
        }

        static GameObject Find(string path)
        {
            return TestGame.Find(path);
        }

        public void Dispose()
        {
            // Puts billing back to answering unpaid, because the purchase test switches it to paid
            // and the next test would otherwise inherit that.
            Billing.BillingService.AnswerPaid(false);
            StandInEngine.Reset();
        }

        [Fact]
        public void ArenaRewardsShowTheEventAndClaimWhatTheServerGrants()
        {
            Start();
            int claims = 0;
            WindowManager.WindowInfo closed = null;
            // The first event from the server document; the callback counts how many claims reach
            // the caller.
            ArenaRewardsPopup.ShowRewards(new ArenaRewardsPopup.Parameters(Hub.Instance.EventsManager.Events[0], onRewardClaim: () => claims++), info => closed = info);
            StandInEngine.RunFor(1f);

            const string popup = "RobotsPopup/ArenaRewardsPopup/PresentationSCI/ArenaRewardsPopupPresentation(Clone)/";
            string screen = ScreenPrint.Render();
            Assert.Contains("Title [label \"Arena Week\"]", screen);
            Assert.Contains("Title [label \"Ranks 11-50\"]", screen);
            Assert.Contains("Title [label \"500 points\"]", screen);
            // Rows hold the ranked ranges first, then the milestones: 0 is ranks 1-10, 1 is ranks
            // 11-50 (not claimable, so no button), 2 is the 200-point milestone (already claimed)
            // and 3 is the 500-point one.
            var rows = Find(popup + "Rows").transform;
            Assert.Equal("1000", rows.GetChild(0).Find("Rewards/RedeemerDisplay(Clone)/Quantity").GetComponent<UILabel>().text);
            Assert.False(rows.GetChild(1).Find("ClaimButton").gameObject.activeSelf);
            Assert.True(rows.GetChild(2).Find("Claimed").gameObject.activeSelf);
            Assert.False(rows.GetChild(2).Find("ClaimButton").gameObject.activeSelf);

            // The document has a claimRanked answer, so this claim succeeds: the callback runs
            // once, the range is marked claimed, the row swaps its button for the Claimed mark and
            // the busy blocker is released.
            StandInEngine.Touch(rows.GetChild(0).Find("ClaimButton").gameObject);
            Assert.Equal(1, claims);
            Assert.True(Hub.Instance.EventsManager.Events[0].RankedRanges.Ranges[0].Claimed);
            Assert.False(rows.GetChild(0).Find("ClaimButton").gameObject.activeSelf);
            Assert.True(rows.GetChild(0).Find("Claimed").gameObject.activeSelf);
            Assert.False(BusyBlockerManager.Instance.IsBlocked);

            // The server has no milestone claim in its document: the claim fails and nothing changes.
            StandInEngine.Touch(rows.GetChild(3).Find("ClaimButton").gameObject);
            Assert.Equal(1, claims);
            Assert.True(rows.GetChild(3).Find("ClaimButton").gameObject.activeSelf);
            Assert.False(BusyBlockerManager.Instance.IsBlocked);

            bool? reported = null;
            // With a null milestone the callback is not invoked at all, so reported stays null
            // rather than false.
            new ArenaRewardsPopupModel().ClaimReward((EventsEvent.MilestoneInfo.Milestone)null, claimed => reported = claimed);
            Assert.Null(reported);

            // Closing through the button hands the window info to the onClosed callback given to
            // ShowRewards.
            TestGame.Touch(popup + "CloseButton/Button(Clone)");
            Assert.Equal("ArenaRewardsPopup", closed.name);
        }

        [Fact]
        public void CallToActionShowsTheMessageAndHeroAndContinuesOrCloses()
        {
            Start();
            bool continued = false;
            // The attributes' name picks the featured sprite shown beside the message.
            CTAPopup.Open(new ChatItem() { text = "Optimus joined your alliance!", attributes = Json("{'name':'optimus'}") }, () => continued = true);
            StandInEngine.RunFor(1f);

            string screen = ScreenPrint.Render();
            Assert.Contains("Message [label \"Optimus joined your alliance!\"]", screen);
            Assert.Contains("FeaturedDisplay(Clone) [sprite optimus]", screen);
            // Continue both runs the callback and closes the popup.
            TestGame.Touch("RobotsPopup/CTAPopup/Buttons/ContinueButton/Button(Clone)");
            Assert.True(continued);
            Assert.Null(WindowManager.Instance.Peek(RobotsWindowLayer.Popup));

            // Opened without a callback this time; touching the fader still closes it.
            CTAPopup.Open(new ChatItem() { text = "Again" });
            StandInEngine.RunFor(1f);
            TestGame.Touch("RobotsPopup/CTAPopup/Fader");
            Assert.Null(WindowManager.Instance.Peek(RobotsWindowLayer.Popup));

            // Opened with no data, the popup does not stay on the popup layer.
            Open("CTAPopup", null);
            Assert.Null(WindowManager.Instance.Peek(RobotsWindowLayer.Popup));
        }

        [Fact]
        public void BundleShowsItsContentsAndPriceAndAPriceTouchReportsTheUnpaidPurchase()
        {
            Start();
            var results = new List<bool>();
            // The callbacks live in a static field, so the test checks after closing that the
            // popup has cleared it.
            BundlePurchasePopup.ItemPurchaseConfig.callbacks = new DefaultItemPurchasePopupCallbackHandler() { OnPurchaseComplete = (bought, window, pricing) => results.Add(bought) };
            Open("BundlePurchasePopup", new BundlePurchasePopup.InitData() { item = new GameStoreItem(Json(Bundle)), itemData = new StoreItem.StoreItemDataBinding() { title = "Starter Bundle" } });

            const string popup = "RobotsPopup/BundlePurchasePopup/PresentationSCI/TformBundlePurchasePopupPresentation(Clone)/";
            string screen = ScreenPrint.Render();
            Assert.Contains("Title [label \"Starter Bundle\"]", screen);
            Assert.Contains("RedeemerDisplay(Clone) [sprite bumblebee]", screen);
            Assert.Contains("Price [sprite usd]", screen);
            Assert.Contains("Quantity [label \"499\"]", screen);

            TestGame.Touch(popup + "Prices/PricingButton(Clone)");
            // Billing answers unpaid unless a test sets it paid, so one touch reports exactly one
            // false.
            Assert.Equal(new[] { false }, results);

            TestGame.Touch(popup + "CloseButton/Button(Clone)");
            Assert.Null(WindowManager.Instance.Peek(RobotsWindowLayer.Popup));
            Assert.Null(BundlePurchasePopup.ItemPurchaseConfig.callbacks);
        }

        [Fact]
        public void APurchaseStaysUnpaidUnlessTheTestSetsTheBillingStandInPaid()
        {
            // Renaming useItem to purchase gives the server an empty purchase answer, so paid
            // purchases can be granted.
            Start(Server.Replace("'useItem':{}", "'purchase':{}"));
            var bundle = new GameStoreItem(Json(Bundle));
            var results = new List<bool>();

            // Unpaid: reports false.
            Hub.Instance.GameStoreManager.Purchase(bundle, bundle.Pricings[0], 1, results.Add);
            Billing.BillingService.AnswerPaid(true);
            // Paid and the server has a purchase answer: reports true.
            Hub.Instance.GameStoreManager.Purchase(bundle, bundle.Pricings[0], 1, results.Add);
            // Paid, but the server does not grant it.
            TestGame.Serve(Server.Replace('\'', '"'));
            Hub.Instance.GameStoreManager.Purchase(bundle, bundle.Pricings[0], 1, results.Add);

            // One result per call, in call order.
            Assert.Equal(new[] { false, true, false }, results);
        }

        /// <summary>
        /// Records the effect passed to ChampionItemUse so the test can check what the item did; it
        /// is attached to the top bar overlay, which receives that call when an item is used.
        /// </summary>
        class ItemUseListener : MonoBehaviour
        {
            public ItemUseHelpers.ItemUseEffectContainer effect;

            void ChampionItemUse(ItemUseHelpers.ItemUseEffectContainer used)
            {
                effect = used;
            }
        }

        const string ItemUse = "RobotsPopup/ChampionItemUseConfirmation/PresentationSCI/ChampionItemUseConfirmationPresentation(Clone)/";

        static GameStoreInventoryItem OpenItemUse(int item)
        {
            // Index 0 is the multi_use boost (quantity 5), index 1 the single_use respec (quantity
            // 2); the same inventory object is returned so quantity changes show through it.
            var inventoryItem = Hub.Instance.GameStoreManager.Inventory[item];
            Open("ChampionItemUseConfirmation", new ChampionItemUseConfirmation.Parameters() { hero = new HeroData() { blueprintId = "optimus" }, item = inventoryItem });
            return inventoryItem;
        }

        [Fact]
        public void UsingAnItemOnAHeroUsesTheCountClosesThePopupsAndTellsTheWindows()
        {
            Start();
            var listener = Find("FuseOverlay/FuseTopBarOverlay").AddComponent<ItemUseListener>();
            var boost = OpenItemUse(0);
            string screen = ScreenPrint.Render();
            Assert.Contains("Hero [label \"optimus\"]", screen);
            Assert.Contains("Item [label \"xp_boost\"]", screen);
            // The count starts at 1, so 5 - 1 leaves 4.
            Assert.Contains("Remaining [label \"4 left\"]", screen);
            Assert.DoesNotContain("DontAskAgain", screen);

            Find(ItemUse + "Count").GetComponent<NumberInputBox>().value = 3;
            // Setting the count updates the remaining label at once: 5 - 3 = 2.
            Assert.Equal("2 left", Find(ItemUse + "Remaining").GetComponent<UILabel>().text);
            TestGame.Touch(ItemUse + "AcceptButton/Button(Clone)");
            // Accepting consumes the chosen count, 5 - 3 = 2, and closes the popup.
            Assert.Equal(2, boost.Quantity);
            Assert.Null(WindowManager.Instance.Peek(RobotsWindowLayer.Popup));
            // The effect text is built from the boost's redeemer of 500 xp.
            Assert.Equal("+500 xp", listener.effect.effectText);
            Assert.Equal("optimus", listener.effect.appliedHeroes["optimus"].blueprintId);

            // An item used one at a time is used once, with the "don't ask again" toggle.
            var respec = OpenItemUse(1);
            // A single_use item hides the count input, so one is used.
            Assert.False(Find(ItemUse + "Count").activeSelf);
            TestGame.Touch(ItemUse + "DontAskAgain");
            Assert.True(Find(ItemUse + "DontAskAgain").GetComponent<UIToggle>().value);
            TestGame.Touch(ItemUse + "AcceptButton/Button(Clone)");
            // 2 - 1 leaves 1.
            Assert.Equal(1, respec.Quantity);
            Assert.Null(WindowManager.Instance.Peek(RobotsWindowLayer.Popup));
        }

        [Fact]
        public void ACountAboveTheQuantityIsResetAndUsesTheQuantity()
        {
            Start();
            var boost = OpenItemUse(0);

            // 12 is above the quantity of 5, so the box is reset to 5.
            Find(ItemUse + "Count").GetComponent<NumberInputBox>().value = 12;
            Assert.Equal("5", Find(ItemUse + "Count/Value").GetComponent<UILabel>().text);
            TestGame.Touch(ItemUse + "AcceptButton/Button(Clone)");

            // The full 5 are used, leaving 0.
            Assert.Equal(0, boost.Quantity);
        }

        [Fact]
        public void BuildingPickerEnablesTheBuildingsOnTheMapAndClosesWithTheChosenOne()
        {
            Start();
            // Forge stands in the user base and on the quest map; mine does not.
            var forge = new EB.Base.Building(Json("{'key':'forge'}"));
            var config = new BuildingSelectPopupPresentation.BuildingSelectPopupConfig()
            {
                buildingList = new List<EB.Base.Building>() { forge, new EB.Base.Building(Json("{'key':'mine'}")) },
                activeQuest = Quests.QuestsManager.Instance.userBase
            };
            WindowManager.WindowInfo closed = null;
            Open("BuildingSelectPopup", config, info => closed = info);

            const string popup = "RobotsPopup/BuildingSelectPopup/PresentationSCI/BuildingSelectPopupPresentation(Clone)/";
            string screen = ScreenPrint.Render();
            // The forge portrait has no colour after its sprite (the line ends), while mine is
            // greyed with #7F7F7F.
            Assert.Contains("BuildingPortrait(Clone) [sprite forge_large]\n", screen);
            Assert.Contains("BuildingPortrait(Clone) [sprite mine_large] colour #7F7F7F", screen);
            Assert.DoesNotContain("GetMoreButton", screen);
            var items = Find(popup + "CharacterPanel/ScrollView/Items").transform;
            Assert.Equal(1f, items.parent.GetComponent<UIPanel>().alpha);

            // Touching the greyed mine does nothing, so the popup stays open and closed stays
            // null.
            StandInEngine.Touch(items.GetChild(1).gameObject);
            StandInEngine.RunFor(1f);
            Assert.Null(closed);
            // Touching the forge closes the popup with that same building object as its data.
            StandInEngine.Touch(items.GetChild(0).gameObject);
            StandInEngine.RunFor(1f);
            Assert.Same(forge, closed.initData.data);
            Assert.Equal("BuildingSelectPopup", closed.initData.sourceName);

            Open("BuildingSelectPopup", config);
            // The catalogue button opens the heroes screen on its RELICS tab and closes the popup.
            TestGame.Touch(popup + "CatalogueButton");
            var heroes = WindowManager.Instance.Peek(RobotsWindowLayer.Screen);
            Assert.Equal("RELICS", ((HeroesScreen.Parameters)heroes.initData.data).StartingTab);
            Assert.Null(WindowManager.Instance.Peek(RobotsWindowLayer.Popup));

            // Entry hides "get more"; shown again, it starts the gacha flow.
            Open("BuildingSelectPopup", config);
            // The button is hidden on entry, so the test activates it before touching.
            Find(popup + "GetMoreButton").SetActive(true);
            TestGame.Touch(popup + "GetMoreButton");
            Assert.Equal("building_select", ((GachaFlow)FlowManager.Instance.CurrentFlow).Source);
            Assert.Null(WindowManager.Instance.Peek(RobotsWindowLayer.Popup));
        }

        [Fact]
        public void PaymentCardPeriodShowsItsRewardsWithOneMarkerEachForItsState()
        {
            Start();
            var cell = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/PaymentCards/PaymentCardPeriodItem")).GetComponent<PaymentCardPeriodItem>();
            // The period runs from 1000 to 2000 with two rewards.
            var period = new PeriodicSubscription.PeriodClaimStatus(Json("{'title':'Week 2','start':1000,'end':2000,'items':[{'type':'gold','quantity':100},{'type':'energy','quantity':10}]}"));

            // At 1500 the period is current: the title turns #FFCC00, Claim today! shows and no
            // status markers are added.
            cell.SetData(period, 1500, false);
            StandInEngine.RunFor(0.5f);
            string screen = ScreenPrint.Render();
            Assert.Contains("Title [label \"Week 2\"] colour #FFCC00", screen);
            Assert.Contains("Claimable [label \"Claim today!\"]", screen);
            Assert.Contains("RedeemerDisplay(Clone) [sprite energy]", screen);
            Assert.DoesNotContain("PaymentCardPeriodItemStatus", screen);

            // At 2500 the period has ended unclaimed: the title loses its colour, the claim text
            // goes and each of the two rewards gets a Missed marker.
            cell.SetData(period, 2500, false);
            StandInEngine.RunFor(0.5f);
            screen = ScreenPrint.Render();
            Assert.Contains("Title [label \"Week 2\"]\n", screen);
            Assert.DoesNotContain("Claimable", screen);
            var displays = EB.Util.FindAllComponents<CustomRedeemerDisplays.DefaultRedeemerDisplay>(cell.gameObject);
            Assert.Equal(2, displays.Length);
            foreach (var display in displays)
            {
                Assert.Equal("Missed", display.transform.Find("PaymentCardPeriodItemStatus(Clone)/Label").GetComponent<UILabel>().text);
            }

            var claimed = new PeriodicSubscription.PeriodClaimStatus(Json("{'title':'Week 1','claimed':true,'items':[{'type':'gold','quantity':100}]}"));
            // A claimed period, with the third argument true, shows a green Claimed label instead
            // of Missed and a fully opaque stamp.
            cell.SetData(claimed, 2500, true);
            StandInEngine.RunFor(0.5f);
            screen = ScreenPrint.Render();
            Assert.Contains("Label [label \"Claimed\"] colour #00FF00", screen);
            Assert.DoesNotContain("Missed", screen);
            Assert.Equal(1f, cell.transform.Find("ClaimedStamp").GetComponent<UISprite>().alpha);
        }
    }
}
