using System;
using System.Collections.Generic;
using MIVEFEN.PlayFabPhotonPlugin;
using UnityEngine;

/// <summary>
/// Manager that responsible for player's rewards.
/// </summary>
public class RewardsPanePopup : MonoBehaviour, IClose
{
	public TournamentRewardView[] rewardsView;

	/// <summary>
	/// Show rewards and add to back queue.
	/// </summary>
	/// <param name="rewards">Rewards.</param>
	public void Show (List<Reward> rewards)
	{
		GUIController.instance.AddToBackQueue (gameObject);
		gameObject.SetActive (true);
		UpdateRewards (rewards);
	}

	/// <summary>
	/// Updates rewards.
	/// </summary>
	/// <param name="rewards">Rewards.</param>
	private void UpdateRewards (List<Reward> rewards)
	{
		// Sorts the caller's list in place, by placeFrom ascending.
		rewards.Sort (RewardSort);
        // Extra rewards beyond the number of view slots are not shown.
        for (int i = 0; i < rewards.Count && i < rewardsView.Length; i++)
        {
            rewardsView [i].SetReward (rewards [i]);
        }
	}

	/// <summary>
	/// Sort rewards in accordance with place.
	/// </summary>
	/// <returns>The sort.</returns>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	private int RewardSort (Reward x, Reward y)
	{
		if (x.placeFrom > y.placeFrom) {
			return 1;
		}
		if (x.placeFrom < y.placeFrom) {
			return -1;
		}
		return 0;
	}

	public void Close ()
	{
		GUIController.instance.RemoveFromBakcQueue ();
		gameObject.SetActive (false);
	}
}
