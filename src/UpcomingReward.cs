/*
 * Shows one upcoming login reward: a day-count label, plus the prize's display prefab added under
 * the reward container.
 */
using UnityEngine;
using EB.Sparx;
using EB;

public class UpcomingReward : MonoBehaviour
{
    public class UpcomingRewardData
    {
        public RedeemerItem prize;
        public int days;
    }

    [SerializeField] private GameObject _rewardContainer;
    [SerializeField] private UILabel _daysLabel;

    public void Init(UpcomingRewardData rewardData)
    {
        // Only counts above 1 use the plural key; a count of 1, 0 or less uses the single-day key.
        if (rewardData.days > 1)
        {
            FuseUtil.SafeSetText(_daysLabel, EB.Localizer.Format("ID_UI_LOGIN_REWARDS_DAY_COUNT", rewardData.days));
        }
        else
        {
            FuseUtil.SafeSetText(_daysLabel, EB.Localizer.Format("ID_UI_LOGIN_REWARDS_DAY_COUNT_SINGLE", rewardData.days));
        }

        GameObject g = Hub.Instance.RedeemerManager.GetPrefabAsset(rewardData.prize);
        if (g != null)
        {
            GameObject go = EB.Util.AddChild(_rewardContainer, g);
            RedeemerDisplay disp = EB.Util.FindComponent<RedeemerDisplay>(go);
            if (disp != null)
            {
                // The display always shows the prize with a quantity of 1.
                disp.SetRedeemerItem(rewardData.prize, 1);
            }
        }
    }
}
