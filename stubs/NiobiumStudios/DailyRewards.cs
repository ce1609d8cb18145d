// Stand-in for the daily rewards asset (NiobiumStudios): the reward of each day, the claim that
// falls due once a day (its claim button), and the interface that shows the claimable reward.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace NiobiumStudios
{
    public class Reward
    {
        public string unit;
        public int reward;
    }

    public class DailyRewardsCore<T> : MonoBehaviour where T : DailyRewardsCore<T>
    {
        public static T instance;

        void Awake()
        {
            instance = (T)this;
        }
    }

    public class DailyRewards : DailyRewardsCore<DailyRewards>
    {
        public delegate void OnClaimPrize(int day);
        public OnClaimPrize onClaimPrize;
        public List<Reward> rewards = new List<Reward>();

        public Reward GetReward(int day)
        {
            return rewards[day - 1];
        }

        /// <summary>The day whose reward is due (the one after the last claimed), or 0 when today's is claimed.</summary>
        public int DueDay()
        {
            if (PlayerPrefs.GetString("LastRewardDate") == DateTime.Today.ToString("yyyy-MM-dd"))
                return 0;
            return PlayerPrefs.GetInt("LastReward") % rewards.Count + 1;
        }

        /// <summary>The claim button: raises onClaimPrize for the day that is due, once a day.</summary>
        public void ClaimPrize()
        {
            int day = DueDay();
            if (day == 0)
                return;
            PlayerPrefs.SetString("LastRewardDate", DateTime.Today.ToString("yyyy-MM-dd"));
            PlayerPrefs.SetInt("LastReward", day);
            onClaimPrize?.Invoke(day);
        }
    }

    public class DailyRewardsInterface : MonoBehaviour
    {
        public Text rewardText;
        public Button btnClaim;
        public int shownDay;

        /// <summary>Shows the reward that can be claimed now, if any.</summary>
        public void UpdateUI()
        {
            int day = DailyRewards.instance.DueDay();
            btnClaim.interactable = day > 0;
            Reward reward = day > 0 ? DailyRewards.instance.GetReward(day) : null;
            rewardText.text = reward != null ? "Day " + day + ": " + reward.reward + " " + reward.unit : "Claimed today";
        }

        /// <summary>Brings the claimable day into view.</summary>
        public void SnapToReward()
        {
            shownDay = DailyRewards.instance.DueDay();
        }
    }
}
