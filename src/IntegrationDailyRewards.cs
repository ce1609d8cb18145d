/*
 * Adds each claimed daily reward to a running total stored in PlayerPrefs, listening to the reward
 * system's claim event only while the component is enabled.
 */
using UnityEngine;
using NiobiumStudios;

public class IntegrationDailyRewards : MonoBehaviour
{

	void OnEnable()
	{
		DailyRewardsCore<DailyRewards>.instance.onClaimPrize += OnClaimPrizeDailyRewards;
	}

	void OnDisable()
	{
		// Unsubscribing here keeps an enable/disable cycle from registering the handler twice.
		DailyRewardsCore<DailyRewards>.instance.onClaimPrize -= OnClaimPrizeDailyRewards;
	}

	public void OnClaimPrizeDailyRewards(int day)
	{
		Reward reward = DailyRewardsCore<DailyRewards>.instance.GetReward(day);

		print(reward.unit);
		print(reward.reward);

		int total = PlayerPrefs.GetInt("MY_REWARD_KEY", 0);
		total += reward.reward;
		PlayerPrefs.SetInt("MY_REWARD_KEY", total);
		// Save writes the new total to disk at once instead of waiting for the application to
		// quit.
		PlayerPrefs.Save();
	}
}
