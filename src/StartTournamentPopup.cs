/*
 * Shows the tournament start popup with a countdown, the top three rewards and a confirmation
 * step. StartTournament only opens the confirmation. Ascend starts the tournament and closes the
 * popup, and CancelAscend hides the confirmation again.
 */
using MIVEFEN.PlayFabPhotonPlugin;
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;

public class StartTournamentPopup : TournamentPopup
{
	public TournamentRewardView[] rewardsView;
	public GameObject ascendPopup;
	public MenuAnimPrefabTournamentRaceTunelScript tunelAnim;
	public MenuAnimTournamentRaceScript raceAnim;

	protected override string TimeTextId
	{
		get
		{
			return "tournament_start_timer";
		}
	}


	public void Show(Tournament tournament, float startTime)
	{
		gameObject.SetActive(true);
		tunelAnim.activateAnim(false);
		raceAnim.activateAnim(false);
		Init(tournament, startTime);
		SetRewards();
		ascendPopup.SetActive(false);
	}

	void SetRewards()
	{
		// Needs at least three views. Each one gets the reward whose range is exactly place 0, 1
		// or 2, and a view with no match keeps its old content.
		if (rewardsView.Length > 2)
		{
			var rewards = GetRewards((int) tournament.rangeValue);
			int index = rewards.FindIndex(x => x.placeFrom == 0 && x.placeTo == 0);
			if (index >= 0)
			{
				rewardsView[0].SetReward(rewards[index]);
			}

			index = rewards.FindIndex(x => x.placeFrom == 1 && x.placeTo == 1);
			if (index >= 0)
			{
				rewardsView[1].SetReward(rewards[index]);
			}

			index = rewards.FindIndex(x => x.placeFrom == 2 && x.placeTo == 2);
			if (index >= 0)
			{
				rewardsView[2].SetReward(rewards[index]);
			}
		}
	}

	public void ShowAllRewards()
	{
		GUIController.instance.rewardsPanePopup.Show(GetRewards(PlayerDataController.MaxRace));
	}

	public void StartTournament()
	{
		ascendPopup.SetActive(true);
	}

	public void Ascend()
	{
		TournamentManager.StartTournament();
		Close();
	}

	public void CancelAscend()
	{
		ascendPopup.SetActive(false);
	}

	/// <summary>
	/// This hides the base Close instead of overriding it, so calls made through a TournamentPopup
	/// or IClose reference skip stopping the animations. That includes the countdown's timeout.
	/// </summary>
	public new void Close()
	{
		base.Close();
		raceAnim.deactivateAnim();
		tunelAnim.deactivateAnim();
	}
}
