/*
 * Shows a running tournament. It opens with loading text, requests the leaderboard, and fills five
 * slots: the top three plus two around the player. It also shows the reward for the player's
 * place. FinishTournament collects the reward for the stored position and, on success, opens the
 * finish popup with it. currentPosition and currentReward are set only by UpdateWindow, so
 * collecting relies on the leaderboard having loaded first.
 */
using I2.Loc;
using System.Collections.Generic;
using MIVEFEN.PlayFabPhotonPlugin;
using UnityEngine;

public class ActiveTournamentPopup : TournamentPopup
{
    public FriendElement[] leaderboardPlayers;
    public TournamentRewardView reward;
    public GameObject finishTournament;
    public GameObject timeTextObject;

    public GameObject userList;
    public GameObject loadingText;

    public MenuAnimPrefabTournamentRaceTunelScript tunelAnim;
    public LocalizedLabel competitionDesc;

    public MenuAnimTournamentRaceScript raceAnim;

    protected override string TimeTextId
    {
        get { return "tournament_active_timer"; }
    }

    /// <summary>
    /// Zero-based leaderboard position; rows display it plus one.
    /// </summary>
    private int currentPosition;
    private MIVEFEN.PlayFabPhotonPlugin.Reward currentReward;

    public void Show(Tournament tournament, float timeToEnd)
    {
        gameObject.SetActive(true);
        tunelAnim.activateAnim(false);
        raceAnim.activateAnim(false);
        userList.SetActive(false);
        loadingText.SetActive(true);
        Init(tournament, timeToEnd, !tournament.rewarded);
        // Asynchronous; the list arrives in GetTournamentResult.
        TournamentManager.GetTournament(GetTournamentResult);
        // Rewarded tournaments show the finish button instead of the timer.
        ShowFinishTournament(tournament.rewarded);
        // Picks the goal text by competition key; unknown keys leave it empty.
        if (tournament.competitionKey == TournamentManager.stageKey)
        {
            competitionDesc.Refresh("tournament_active_goal_1");
        }
        else if (tournament.competitionKey == TournamentManager.softKey)
        {
            competitionDesc.Refresh("tournament_active_goal_2");
        }
        else if (tournament.competitionKey == TournamentManager.cardKey)
        {
            competitionDesc.Refresh("tournament_active_goal_3");
        }
        else
        {
            competitionDesc.text = string.Empty;
        }
    }

    private void GetTournamentResult(List<UserLeaderboardData> userList)
    {
        // A null list means the request failed; the fail popup is given Close as its callback.
        if (userList != null)
        {
            UpdateWindow(userList);
            this.userList.SetActive(true);
            loadingText.SetActive(false);
        }
        else
        {
            loadingText.SetActive(false);
            GUIController.instance.failPopup.Show("Connection to server fail.", Close);
        }
    }

    private void UpdateWindow(List<UserLeaderboardData> userList)
    {
        // The player is found by PlayFab id; if absent, nothing in the list is updated.
        int userIndex = userList.FindIndex(x => x.playFabId == PlayFabAuthentication.PlayFabId);
        if (userIndex >= 0)
        {
            currentPosition = userList[userIndex].position;
            for (int i = 0; i < 3 && i < userList.Count; i++)
            {
                UpdateFriendElement(i, userList[i]);
                leaderboardPlayers[i].gameObject.SetActive(true);
            }
            int middleIndex;
            // A player within the first five entries gets entries 3 and 4 in slots 3 and 4.
            // Otherwise the player fills slot 3 and the next entry fills slot 4, or the previous
            // entry and the player if the player is last. With 20 entries, a player at 9 gives 9
            // and 10, and a player at 19 gives 18 and 19.
            if (userIndex <= 4)
            {
                middleIndex = 3;
            }
            else if (userIndex < userList.Count - 1)
            {
                middleIndex = userIndex;
            }
            else
            {
                middleIndex = userIndex - 1;
            }

            if (middleIndex < userList.Count)
            {
                UpdateFriendElement(3, userList[middleIndex]);
                leaderboardPlayers[3].gameObject.SetActive(true);
            }
            if (middleIndex + 1 < userList.Count)
            {
                UpdateFriendElement(4, userList[middleIndex + 1]);
                leaderboardPlayers[4].gameObject.SetActive(true);
            }

            // Finds the reward whose place range contains the player's position; with no match,
            // currentReward keeps its earlier value.
            var rewards = GetRewards((int)tournament.rangeValue);

            var rewardIndex = rewards.FindIndex(x =>
                userList[userIndex].position >= x.placeFrom &&
                userList[userIndex].position <= x.placeTo);

            if (rewardIndex >= 0)
            {
                currentReward = rewards[rewardIndex];
                reward.SetReward(currentReward);
            }

            // With fewer than five entries, slots from Count upward are hidden: two entries hide
            // slot 2 onward.
            if (userList.Count < 5)
            {
                for (int i = userList.Count; i < leaderboardPlayers.Length; i++)
                {
                    leaderboardPlayers[i].gameObject.SetActive(false);
                }
            }
        }
    }

    private void UpdateFriendElement(int index, MIVEFEN.PlayFabPhotonPlugin.UserLeaderboardData userData)
    {
        if (index >= 0 && index < leaderboardPlayers.Length)
        {
            leaderboardPlayers[index].Number = userData.position + 1;
            leaderboardPlayers[index].FriendName = userData.displayName;
            // Soft-currency scores are formatted through BigNumber; other scores are shown raw.
            if (tournament.competitionKey == TournamentManager.softKey)
            {
                leaderboardPlayers[index].Score = new BigNumber(userData.value).GetAmount();
            }
            else
            {
                leaderboardPlayers[index].Score = userData.value.ToString();
            }
        }
    }
    
    /// <summary>
    /// When the timer runs out, the tournament is finished and the popup closes.
    /// </summary>
    protected override void EntTimeAction()
    {
        TournamentManager.FinishTournament();
        Close();
    }

    private void ShowFinishTournament(bool show)
    {
        timeTextObject.SetActive(!show);
        finishTournament.SetActive(show);
    }

    public void ShowRewards()
    {
        GUIController.instance.rewardsPanePopup.Show(GetRewards((int)tournament.rangeValue));
    }

    /// <summary>
    /// Hides the finish button and the list and shows loading text while the reward request runs.
    /// </summary>
    public void FinishTournament()
    {
        finishTournament.SetActive(false);
        userList.SetActive(false);
        loadingText.SetActive(true);
        TournamentManager.CollectReward(currentPosition, CollectRewardResult);
    }

    private void CollectRewardResult(bool obj)
    {
        if (obj)
        {
            Close();
            GUIController.instance.finishTournamentPopup.Show(currentPosition, currentReward);
        }
        else
        {
            GUIController.instance.failPopup.Show("Connection to server fail.", Close);
        }
        
    }
    
    public void Close()
    {
        // After the base close, stops both menu animations that Show had reset.
        base.Close();
        raceAnim.deactivateAnim();
        tunelAnim.deactivateAnim();
    }
}
