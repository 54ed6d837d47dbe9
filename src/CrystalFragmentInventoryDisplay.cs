/*
 * Watches fragment balances for the gacha boxes of the sets listed in tuning. It queues a box
 * token when one change raises its balance by at least the cheapest store price for that box, then
 * notifies the owner. Init subscribes to fragment changes and takes a snapshot of counts and
 * lowest costs. OnFragmentsChanged compares new balances against that snapshot, queues tokens and
 * refreshes the snapshot. Display shows one full-screen prompt per queued token in turn and stops
 * early if the player follows the action. Release unsubscribes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EB;
using EB.Sparx;

/// <summary>
/// More compact display of fragment info, only shown when enough fragments are awarded to afford crystals to buy.
/// </summary>
public class CrystalFragmentInventoryDisplay : IInventoryDisplay
{
    #region IInventoryDisplay

    /// <summary>
    /// Callback given to Init; invoked with ItemType whenever at least one token is queued.
    /// </summary>
    private EB.Action<string> _itemUpdate;

    /// <summary>
    /// Filled by OnFragmentsChanged and emptied by Display; a token can appear twice if it
    /// qualifies twice before Display runs.
    /// </summary>
    private List<string> _updatedTokens;
    /// <summary>
    /// Baseline fragment count per box token, used to measure gains.
    /// </summary>
    private Dictionary<string, int> _currentFragCounts;
    /// <summary>
    /// Cheapest fragment price per token; tokens without a positive price are absent, so they are
    /// never queued or shown.
    /// </summary>
    private Dictionary<string, int> _lowestFragCost;

    public string Name
    {
        get
        {
            return "Crystal Fragment Display";
        }
    }

    public string ItemType
    {
        get
        {
            return "gf";
        }
    }

    public EB.Action<string> OnItemUpdate
    {
        get
        {
            return _itemUpdate;
        }
    }

    public void Init(EB.Action<string> onItemUpdate)
    {
        Hub.Instance.GachaManager.FragmentsChanged += OnFragmentsChanged;

        _lowestFragCost = new Dictionary<string, int>();
        _updatedTokens = new List<string>();
        _itemUpdate = onItemUpdate;
        _currentFragCounts = GetCurrentValues();

        foreach (KeyValuePair<string, int> entry in _currentFragCounts)
        {
            // Zero means no gacha store item with a buy pricing redeems this token.
            int fragCost = GetLowestCostGSI(entry.Key);
            if (fragCost > 0)
            {
                _lowestFragCost.Add(entry.Key, fragCost);
            }
        }
    }

    public void Release()
    {
        // Pairs with the subscription in Init so the handler stops firing after release.
        Hub.Instance.GachaManager.FragmentsChanged -= OnFragmentsChanged;

        _currentFragCounts.Clear();
    }

    public IEnumerator Display()
    {
        for (int i = 0; i < _updatedTokens.Count; ++i)
        {
            // Tokens without a known cost resolve to 0 and are skipped just below.
            int fragCost = _lowestFragCost.ContainsKey(_updatedTokens[i])? _lowestFragCost[_updatedTokens[i]] : 0;

            GachaBox box = Hub.Instance.GachaManager.GetBoxForToken(_updatedTokens[i]);
            if (box == null || fragCost <= 0)
            {
                continue;
            }

            // showing keeps the coroutine waiting until either callback runs; cta records that the
            // player took the action.
            bool cta = false;
            bool showing = true;
            
            string costString = Localizer.Format("ID_UI_SHARDS_COLLECTED", fragCost);
            // The reward shown is a single "gs" item for the box token.
            RedeemerItem redeemer = new EB.Sparx.RedeemerItem("gs", box.Token, 1);

            EB.Action action = () =>
            {
                showing = false;
                cta = true;
                OnCTAClicked(box.Token);
            };
            EB.Action onFinish = () =>
            {
                showing = false;
            };
            string desc = Localizer.Format("ID_UI_GET_CRYSTAL", box.DisplayName);

            FullScreenText.ShowWithActionButton(WindowManager.Instance.GetUiRoot(), desc, costString, "ID_UI_GACHA_GOTO", new List<RedeemerItem>() { redeemer }, "fs_reward", action, onFinish);

            // Yields a frame at a time until the action or finish callback clears showing.
            while (showing)
            {
                yield return null;
            }
            // After the action, the remaining queued prompts are skipped.
            if (cta)
            {
                break;
            }
        }
        // Runs even after an early break, so tokens that were not shown are dropped.
        _updatedTokens.Clear();
    }
    #endregion

    void OnCTAClicked(string token)
    {
        // display appropriate gacha
        FlowManager.Instance.PushFlow(new GachaFlow("FullScreenText", token));
    }

    void OnFragmentsChanged(Dictionary<string, int> newBalances)
    {
        List<string> updatedTokens = new List<string>();
        string newToken;
        int newCount, oldCount;
        foreach (KeyValuePair<string, int> entry in newBalances)
        {
            newToken = entry.Key;
            // The value in newBalances is ignored; the count is re-read from GachaManager.
            if (_currentFragCounts.ContainsKey(newToken) && _lowestFragCost.ContainsKey(newToken))
            {
                newCount = Hub.Instance.GachaManager.GetFragmentCount(newToken);
                oldCount = _currentFragCounts[newToken];

                // Only queue up if the amount changed and it can be consided a new amount
                if (newCount > oldCount)
                {
                    // Can only afford something if the diff is at least the cost of the crystal
                    if (newCount - oldCount >= _lowestFragCost[newToken])
                    {
                        // Example: old 10, new 35, cost 25 gives a difference of 25, so the token
                        // is queued. A new count of 34 leaves the baseline unchanged, so the gain
                        // can accumulate, unless another token qualifies and the whole snapshot is
                        // refreshed.
                        updatedTokens.Add(newToken);
                        _currentFragCounts[newToken] = newCount;
                    }
                }
            }
        }

        if (updatedTokens.Count > 0)
        {
            _updatedTokens.AddRange(updatedTokens);
            // Passes "gf" so the owner can schedule Display.
            FuseUtil.SafeInvoke(_itemUpdate, ItemType);

            // Rebuilds the whole baseline, so gains below the threshold on other tokens are
            // discarded too.
            _currentFragCounts = GetCurrentValues();
        }
    }

    Dictionary<string, int> GetCurrentValues()
    {
        // The tuning value is a comma-separated list of set tokens; empty entries are skipped.
        string[] setTokens = Tuning.Instance.GachaSetsToDisplay.Split(',');
        Dictionary<string, int> fragmentCount = new Dictionary<string, int>();

        for (int i = 0; i < setTokens.Length; i++)
        {
            if (string.IsNullOrEmpty(setTokens[i]))
            {
                continue;
            }

            GachaSet gachaSet = Hub.Instance.GachaManager.GetGachaSet(setTokens[i]);
            if (gachaSet != null && !FuseUtil.IsNullOrEmpty(gachaSet.Boxes))
            {
                for (int j = 0; j < gachaSet.Boxes.Count; j++)
                {
                    GachaBox box = gachaSet.Boxes[j];
                    if (box != null)
                    {
                        int count = Hub.Instance.GachaManager.GetFragmentCount(box.Token);
                        // A box that appears in several sets keeps the first count read.
                        if (!fragmentCount.ContainsKey(box.Token))
                        {
                            fragmentCount.Add(box.Token, count);
                        }
                    }
                }
            }
        }

        return fragmentCount;
    }

    int GetLowestCostGSI(string token)
    {
        // 0 serves both as the start value and as "no price found", so a zero-quantity price never
        // replaces a found one.
        int lowestCost = 0;

        List<GameStoreItem> gsis = Hub.Instance.GameStoreManager.GetItemsForCategory("gacha");

        if (!string.IsNullOrEmpty(token) && gsis != null)
        {
            foreach (GameStoreItem gsi in gsis)
            {
                foreach (RedeemerItem gsiItem in gsi.Redeemers)
                {
                    if (token == gsiItem.Data)
                    {
                        for (int i = 0; i < gsi.Pricings.Count; i++)
                        {
                            if (gsi.Pricings[i].Buy.Count > 0)
                            {
                                // Only the first buy entry of each pricing is compared; for
                                // example, pricings of 30 and 20 yield 20.
                                if (lowestCost == 0 || gsi.Pricings[i].Buy[0].Quantity < lowestCost)
                                {
                                    lowestCost = gsi.Pricings[i].Buy[0].Quantity;
                                }
                            }
                        }
                    }
                }
            }
        }

        return lowestCost;
    }
}
