/*
 * Keeps a local copy of each resource's amount, maximum and type, read from the hub's
 * ResourcesManager, and serves it through the getters of ResourceDisplayWidget.IResourceProvider.
 * Init subscribes to the resource and level-reward managers and then fills the caches. As a
 * result, callbacks added with RegisterResourceChanged before Init receive the initial values,
 * while callbacks added later only hear of changes. XP is stored relative to the current level:
 * its amount has the previous level threshold subtracted, and its maximum is the span between the
 * two thresholds. Both manager handlers update the same dictionaries and threshold field, and
 * DeInit detaches them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EB.Sparx;

public class TopBarModel : ResourceDisplayWidget.IResourceProvider
{
    private const string xpResourceName = "xp";
    /// <summary>
    /// Multicast callback given a resource name, amount and maximum; it is null while nobody is
    /// subscribed, which every invocation checks first.
    /// </summary>
    private EB.Action<string, long, long> OnResourceChanged; 
    /// <summary>
    /// Keyed by resource name; a name that was never cached reads as zero through the getters.
    /// </summary>
    private Dictionary<string, long> _cachedResourceAmounts = new Dictionary<string, long>();
    private Dictionary<string, long> _cachedResourceMaximums = new Dictionary<string, long>();
    private Dictionary<string, ResourcesType> _cachedResourceTypes = new Dictionary<string, ResourcesType>();
    /// <summary>
    /// Stays 0 until level data is read, so until then XP is cached as its raw total.
    /// </summary>
    private long _cachedPreviousXPThreshold = 0;

    public TopBarModel()
    {

    }

    public void Init()
    {
        RegisterListeners();

        CacheResources();
    }

    /// <summary>
    /// Unsubscribes from every manager, Operational or not, so no handler stays attached.
    /// </summary>
    public void DeInit()
    {
        UnregisterListeners();      
    }

    public void RegisterResourceChanged(EB.Action<string, long, long> onResourceChanged)
    {
        OnResourceChanged += onResourceChanged;
    }

    public void UnregisterResourceChanged(EB.Action<string, long, long> onResourceChanged)
    {
        OnResourceChanged -= onResourceChanged;
    }

    /// <summary>
    /// For XP the value is relative to the level: a raw total of 1200 with thresholds 1000 and 1500
    /// gives 200.
    /// </summary>
    public long GetResourceAmount(string type)
    {
        long amount = 0;
        if (_cachedResourceAmounts != null)
        {
            _cachedResourceAmounts.TryGetValue(type, out amount);
        }

        return amount;
    }

    /// <summary>
    /// For XP this is the level span, 500 in the example above; it is 0 for names never cached.
    /// </summary>
    public long GetResourceMax(string type)
    {
        long max = 0;
        if (_cachedResourceMaximums != null)
        {
            _cachedResourceMaximums.TryGetValue(type, out max);
        }

        return max;
    }

    /// <summary>
    /// False for uncached names; otherwise true only while the type reports a positive next growth
    /// time.
    /// </summary>
    public bool CanResourceGrow(string type)
    {
        ResourcesType resourceType = null;
        if (_cachedResourceTypes != null && _cachedResourceTypes.TryGetValue(type, out resourceType))
        {
            return resourceType.GetNextGrowthTime() > 0;
        }

        return false;
    }

    /// <summary>
    /// Returns the type's own estimate, or 0 when the name has not been cached.
    /// </summary>
    public int GetNextResourceGrowthTime(string type)
    {
        int nextGrowthTime = 0;
        ResourcesType resourceType = null;
        if (_cachedResourceTypes != null && _cachedResourceTypes.TryGetValue(type, out resourceType))
        {
            nextGrowthTime = resourceType.EstimateNextGrowthTime();
        }

        return nextGrowthTime;
    }

    /// <summary>
    /// Returns an empty string unless Tuning exists and enables the server label.
    /// </summary>
    public string GetServerLabel()
    {
        if (Tuning.Instance != null && Tuning.Instance.DisplayServerLabel)
        {
            string serverLabel = EB.Sparx.Hub.Instance.LoginManager.ServerTag;
            //Error check if we do not have the correct ODR
            if (!string.IsNullOrEmpty(serverLabel) && EB.Sparx.Hub.Instance != null && EB.Sparx.Hub.Instance.ODRManager != null && EB.Sparx.Hub.Instance.ODRManager.HasMatchingODRData() == false)
            {
                serverLabel = "[FF0000]" + serverLabel;
            }

            return serverLabel;
        }

        return string.Empty;
    }


    #region Private

    /// <summary>
    /// A manager that is missing or not Operational at this moment is skipped, and this class does
    /// not subscribe it later.
    /// </summary>
    private void RegisterListeners()
    {
        ResourcesManager resourceManager = Hub.Instance.ResourcesManager;
        if (resourceManager != null && resourceManager.State == SubSystemState.Operational)
        {
            resourceManager.OnResourceChange += OnResourceChange;
        }

        LevelRewardsManager levelManager = Hub.Instance.LevelRewardsManager;
        if (levelManager != null && levelManager.State == SubSystemState.Operational)
        {
            levelManager.OnLevelChange += OnPlayerLevelChange;
        }
    }

    /// <summary>
    /// Removing a handler that was never added leaves a C# event unchanged, so no state check is
    /// needed here.
    /// </summary>
    private void UnregisterListeners()
    {
        ResourcesManager resourceManager = Hub.Instance.ResourcesManager;
        if (resourceManager != null)
        {
            resourceManager.OnResourceChange -= OnResourceChange;
        }

        LevelRewardsManager levelManager = Hub.Instance.LevelRewardsManager;
        if (levelManager != null)
        {
            levelManager.OnLevelChange -= OnPlayerLevelChange;
        }
    }

    /// <summary>
    /// Does nothing unless the resources manager is Operational and has a status that lists types;
    /// null entries in that list are skipped.
    /// </summary>
    private void CacheResources()
    {
        ResourcesManager resourceManager = Hub.Instance.ResourcesManager;
        if (resourceManager == null || resourceManager.State != SubSystemState.Operational)
        {
            return;
        }

        ResourcesStatus status = resourceManager.Status;
        if (status == null || status.Types == null)
        {
            return;
        }

        for (int i = 0; i < status.Types.Count; i++)
        {
            if (status.Types[i] == null)
            {
                continue;
            }

            // EstimateAmount is read at this moment, so the cache holds an estimate as of Init.
            long amount = status.Types[i].EstimateAmount();
            long max = status.Types[i].Max;
            string name = status.Types[i].Name;

            if (_cachedResourceAmounts == null)
            {
                _cachedResourceAmounts = new Dictionary<string, long>();
            }
            _cachedResourceAmounts[name] = amount;

            if (_cachedResourceMaximums == null)
            {
                _cachedResourceMaximums = new Dictionary<string, long>();
            }
            _cachedResourceMaximums[name] = max;

            if (_cachedResourceTypes == null)
            {
                _cachedResourceTypes = new Dictionary<string, ResourcesType>();
            }
            _cachedResourceTypes[name] = status.Types[i];

            //if xp
            if (name == xpResourceName)
            {
                //get the xp level rewards data to calculate the amount of xp gathered within the level
                if (Hub.Instance.LevelRewardsManager != null && Hub.Instance.LevelRewardsManager.State == SubSystemState.Operational)
                {
                    LevelRewardsStatus levelStatus = Hub.Instance.LevelRewardsManager.Status;
                    if (levelStatus != null && levelStatus.Types != null)
                    {
                        //xp type in level rewards
                        LevelRewardsType levelXPType = levelStatus.Types.Find(t => t.Name == xpResourceName);
                        if (levelXPType != null)
                        {
                            _cachedPreviousXPThreshold = levelXPType.PreviousResourceThreshold;
                            _cachedResourceMaximums[xpResourceName] = levelXPType.NextResourceThreshold - _cachedPreviousXPThreshold;
                        }
                    }
                }

                // Uses the threshold and span set just above. When level data is unavailable, it
                // falls back to the resource's own Max and a zero or earlier threshold. For
                // example, raw 1200 with thresholds 1000 and 1500 gives amount 200 and max 500.
                max = _cachedResourceMaximums[xpResourceName];
                amount -= _cachedPreviousXPThreshold;
                _cachedResourceAmounts[xpResourceName] = amount;
                _cachedResourceMaximums[xpResourceName] = max;
                _cachedResourceTypes[xpResourceName] = status.Types[i];
            }

            // Only positive amounts are announced; an XP total sitting exactly on the threshold
            // gives 0 and no callback.
            if (amount > 0)
            {
                if (OnResourceChanged != null)
                {
                    OnResourceChanged(name, amount, max);
                }
            }
        }

        //cache xp threshold
        if (Hub.Instance.LevelRewardsManager != null && Hub.Instance.LevelRewardsManager.State == SubSystemState.Operational)
        {
            // Reads the threshold again after the loop, so the XP maximum is set from level data
            // even when the resource status has no xp entry; the cached amount is not adjusted
            // here.
            LevelRewardsStatus levelStatus = Hub.Instance.LevelRewardsManager.Status;
            if (levelStatus != null && levelStatus.Types != null)
            {
                //xp type in level rewards
                LevelRewardsType levelXPType = levelStatus.Types.Find(t => t.Name == xpResourceName);
                if (levelXPType != null)
                {
                    _cachedPreviousXPThreshold = levelXPType.PreviousResourceThreshold;
                    _cachedResourceMaximums[xpResourceName] = levelXPType.NextResourceThreshold - _cachedPreviousXPThreshold;
                }
            }
        }
    }

    /// <summary>
    /// Needs the resources manager to be Operational, because it re-reads the raw XP total from it.
    /// </summary>
    private void OnPlayerLevelChange(LevelRewardsStatus status)
    {
        if (status == null)
        {
            return;
        }

        ResourcesManager resourceManager = Hub.Instance.ResourcesManager;
        if (resourceManager == null || resourceManager.State != SubSystemState.Operational)
        {
            return;
        }

        if (status.Types != null)
        {
            //xp type in level rewards
            LevelRewardsType levelXPType = status.Types.Find(t => t.Name == xpResourceName);
            if (levelXPType != null)
            {
                _cachedPreviousXPThreshold = levelXPType.PreviousResourceThreshold;
                long max = levelXPType.NextResourceThreshold - _cachedPreviousXPThreshold;
                // GetAmount returns the raw total; it is cached and passed to listeners relative to
                // the new threshold, as the other two paths do.
                long amount = Hub.Instance.ResourcesManager.GetAmount(xpResourceName) - _cachedPreviousXPThreshold;
                _cachedResourceAmounts[xpResourceName] = amount;
                _cachedResourceMaximums[xpResourceName] = max;

                // Unlike CacheResources, this announces the XP value even when it is zero or
                // negative.
                if (OnResourceChanged != null)
                {
                    OnResourceChanged(xpResourceName, amount, max);
                }
            }
        }
    }

    /// <summary>
    /// For each listed type, it re-caches amounts and maximums that differ from the cache, and
    /// calls back only for entries marked as changed.
    /// </summary>
    private void OnResourceChange(ResourcesStatus status)
    {
        if (status == null || status.Types == null)
        {
            return;
        }

        for (int i = 0; i < status.Types.Count; i++)
        {
            if (status.Types[i] == null)
            {
                continue;
            }
            long amount = status.Types[i].EstimateAmount();
            long max = status.Types[i].Max;
            string name = status.Types[i].Name;

            //amount
            long cached = 0;
            bool changed = false;
            if (_cachedResourceAmounts != null)
            {
                // Change is judged by comparing the raw estimate with the cached value; XP is
                // re-cached relative to the threshold on every event, whatever this comparison
                // gives.
                changed = !_cachedResourceAmounts.TryGetValue(name, out cached) || cached != amount;
                if (changed || name == xpResourceName)
                {
                    if (name == xpResourceName)
                    {
                        amount -= _cachedPreviousXPThreshold;
                    }
                    _cachedResourceAmounts[name] = amount;
                }
            }

            //max
            if (name == xpResourceName)
            {
                // The xp maximum comes from the level span cached earlier; until one is cached,
                // from the resource's own Max, as CacheResources takes it.
                long levelMax = 0;
                if (_cachedResourceMaximums.TryGetValue(xpResourceName, out levelMax))
                {
                    max = levelMax;
                }
            }
            else if(_cachedResourceMaximums != null)
            {
                // Non-XP maximums are compared with the cache, and a new maximum alone is enough
                // to fire the callback.
                long cachedMax = 0;
                bool maxChanged = !_cachedResourceMaximums.TryGetValue(name, out cachedMax) || cachedMax != max;
                if (maxChanged)
                {
                    _cachedResourceMaximums[name] = max;
                    changed = true;
                }
            }


            // For XP, a different maximum does not set this flag; only the amount comparison does.
            if (changed)
            {
                if (OnResourceChanged != null)
                {
                    OnResourceChanged(name, amount, max);
                }
            }
        }
    }

    #endregion
}
