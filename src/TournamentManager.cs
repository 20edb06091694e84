/*
 * Runs the tournament cycle as static state around one persistent MonoBehaviour used to run
 * coroutines. Init fetches every tournament configuration from PlayFabTournament. The success
 * handler picks the indices of a reward to collect, the active tournament and the next one,
 * toggles the tournament button, and starts a timer that calls Init again when the relevant
 * countdown runs out. While a tournament runs, SubmitTournamentValue accumulates the score locally
 * and SendTournamentValue pushes changes every three seconds, with lastValue kept in
 * PlayerPrefsController so local progress survives restarts. Finishing and collecting rewards end
 * in Init on success, while joining sets justJoined so that a later TryInit rebuilds the state.
 */
using BadWordFilter;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using MIVEFEN.PlayFabPhotonPlugin;
using UnityEngine;

public class TournamentManager : MonoBehaviour
{
	[Serializable]
	private class FinishTournamentData
	{
		public int position;

		public Reward reward;
	}

	private static TournamentManager instance = null;

	/// <summary>
	/// Last score submitted or accepted locally; SendValue compares the active tournament's value
	/// with it to decide whether to submit.
	/// </summary>
	private static double lastValue;

	public static readonly string stageKey = "stage";

	public static readonly string softKey = "soft";

	public static readonly string cardKey = "card";

	private static readonly string finishedTournamentKey = "FinishedTournament";

	private static readonly string lastValueKey = "LastValue";

	private static float startTime;

	private static List<Tournament> tournaments = new List<Tournament>();

	/// <summary>
	/// Index into tournaments; -1 means none. Init resets all three indices before each fetch.
	/// </summary>
	private static int currentTournamentIndex = -1;

	private static int rewardToCollectIndex = -1;

	private static int nextTournamentIndex = -1;

	private static FinishTournamentData finishedTournament = null;

	/// <summary>
	/// Prevents a second configuration fetch from starting while one is in flight; cleared by the
	/// success and fail handlers.
	/// </summary>
	private static bool initializing = false;

	private static BoolResult collectRewardResult = null;

	private static UserListResult tournamentResult = null;

	/// <summary>
	/// One-shot callback run at the end of the next successful configuration load;
	/// FinishTournamentFail uses it to retry finishing.
	/// </summary>
	private static Action initResult;

	private static Coroutine waitForUpdateCoroutine = null;

	private static bool justJoined = false;

	/// <summary>
	/// Creating the GameObject runs Awake, which sets instance and marks it DontDestroyOnLoad, so
	/// later reads reuse it.
	/// </summary>
	private static TournamentManager Instance
	{
		get
		{
			if (instance != null)
			{
				return instance;
			}
			GameObject gameObject = new GameObject("TournamentManager");
			return gameObject.AddComponent<TournamentManager>();
		}
	}

	private static bool RewardToCollect
	{
		get
		{
			return rewardToCollectIndex >= 0;
		}
	}

	private static bool AnyTournamentActive
	{
		get
		{
			return currentTournamentIndex >= 0;
		}
	}

	/// <summary>
	/// Seconds since the last successful configuration load; the timeToEnd and timeToJoinEnd values
	/// from that load are counted down against it.
	/// </summary>
	private static float DeltaTime
	{
		get
		{
			return Time.realtimeSinceStartup - startTime;
		}
	}

	private void Awake()
	{
		instance = this;
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}

	private static void Log(string text)
	{
	}

	/// <summary>
	/// A tournament is treated as active in its join phase (joinEndDate set) or its running phase
	/// (endDate set).
	/// </summary>
	private static bool TournamentActive(Tournament tournament)
	{
		if (!tournament.joinEndDate.HasValue)
		{
			return tournament.endDate.HasValue;
		}
		return true;
	}

	public static void TryInit()
	{
		if (justJoined)
		{
			Log("TryInit - TournamentManager.Init");
			Init();
		}
	}

	public static void Init()
	{
		Log("Init");
		if (!initializing)
		{
			Log("Init 2");
			initializing = true;
			Instance.StopCoroutine("WaitForUpdate");
			Instance.StopCoroutine("SendTournamentValue");
			GUIController.instance.tournamentButton.SetActive(false);
			tournaments.Clear();
			currentTournamentIndex = -1;
			rewardToCollectIndex = -1;
			nextTournamentIndex = -1;
			PlayFabTournament.GetAllTournamentsConfiguration(GetAllTournamentsConfigurationSuccess, GetAllTournamentsConfigurationFail);
		}
	}

	private static void GetAllTournamentsConfigurationSuccess(List<Tournament> tournamentsData)
	{
		Log("GetAllTournamentsConfigurationSuccess: tournamentsData - " + JsonMapper.ToJson(tournamentsData));
		if (GUIController.instance == null)
		{
			initializing = false;
			return;
		}
		tournaments = tournamentsData;
		// When several entries match, the last index wins for both rewardToCollectIndex and
		// currentTournamentIndex.
		for (int i = 0; i < tournamentsData.Count; i++)
		{
			if (tournamentsData[i].rewarded)
			{
				rewardToCollectIndex = i;
			}
			if (TournamentActive(tournamentsData[i]))
			{
				currentTournamentIndex = i;
			}
		}
		Log("GetAllTournamentsConfigurationSuccess: rewardToCollectIndex - " + rewardToCollectIndex + ", currentTournamentIndex - " + currentTournamentIndex);
		finishedTournament = null;
		string @string = PlayerPrefsController.GetString(finishedTournamentKey, string.Empty);
		if (!string.IsNullOrEmpty(@string))
		{
			finishedTournament = JsonMapper.ToObject<FinishTournamentData>(@string);
		}
		Log("GetAllTournamentsConfigurationSuccess: finishedTournament - " + ((finishedTournament != null) ? @string : "null"));
		// A stored finished result takes priority: an uncollected reward is claimed right away,
		// and otherwise the button is shown so the result popup can be opened.
		if (finishedTournament != null)
		{
			if (RewardToCollect)
			{
				GUIController.instance.tournamentButton.SetActive(false);
				PlayFabTournament.CollectReward(tournaments[rewardToCollectIndex].name, CollectRewardSuccess, CollectRewardFail);
			}
			else if (ConnectivityManager.Instance.IsInternetConnected())
			{
				GUIController.instance.tournamentButton.SetActive(true);
			}
		}
		else if (RewardToCollect || AnyTournamentActive)
		{
			if (ConnectivityManager.Instance.IsInternetConnected())
			{
				GUIController.instance.tournamentButton.SetActive(true);
			}
			if (AnyTournamentActive)
			{
				Log("GetAllTournamentsConfigurationSuccess: timeToEnd - " + (tournamentsData[currentTournamentIndex].timeToEnd.HasValue ? tournamentsData[currentTournamentIndex].timeToEnd.Value.ToString() : "null") + ", timeToJoinEnd - " + (tournamentsData[currentTournamentIndex].timeToJoinEnd.HasValue ? tournamentsData[currentTournamentIndex].timeToJoinEnd.Value.ToString() : "null"));
				// A running tournament reloads when it ends; one still open for joining reloads
				// when joining closes.
				if (tournamentsData[currentTournamentIndex].timeToEnd.HasValue)
				{
					StartWaitForUpdateCoroutine(tournamentsData[currentTournamentIndex].timeToEnd.Value);
				}
				else if (tournamentsData[currentTournamentIndex].timeToJoinEnd.HasValue)
				{
					StartWaitForUpdateCoroutine(tournamentsData[currentTournamentIndex].timeToJoinEnd.Value);
				}
			}
		}
		else
		{
			GUIController.instance.tournamentButton.SetActive(false);
			// Picks the smallest timeToNextTournament as the next tournament. shortestWait == 0
			// means nothing is picked yet, so a zero entry is replaced by the following one. With
			// an empty list the timer gets 0.
			float shortestWait = 0f;
			for (int j = 0; j < tournamentsData.Count; j++)
			{
				Log("GetAllTournamentsConfigurationSuccess: i - " + j + ", timeToNextTournament - " + tournamentsData[j].timeToNextTournament);
				if (tournamentsData[j].timeToNextTournament < shortestWait || shortestWait == 0f)
				{
					shortestWait = tournamentsData[j].timeToNextTournament;
					nextTournamentIndex = j;
				}
			}
			if (nextTournamentIndex >= 0 && nextTournamentIndex < tournaments.Count)
			{
				Log("GetAllTournamentsConfigurationSuccess: nextTournament - " + JsonMapper.ToJson(tournaments[nextTournamentIndex]));
			}
			StartWaitForUpdateCoroutine(shortestWait);
		}
		Log("GetAllTournamentsConfigurationSuccess: justJoined - " + justJoined);
		// Right after joining, the server value becomes the baseline. Otherwise the locally saved
		// lastValue overrides the server value, so progress not yet submitted is kept.
		if (justJoined)
		{
			lastValue = tournaments[currentTournamentIndex].value;
			PlayerPrefsController.SetString(lastValueKey, lastValue.ToString());
			justJoined = false;
		}
		else if (AnyTournamentActive)
		{
			lastValue = double.Parse(PlayerPrefsController.GetString(lastValueKey, "0"));
			if (lastValue != tournaments[currentTournamentIndex].value)
			{
				tournaments[currentTournamentIndex].value = lastValue;
			}
		}
		// Starts the three-second submit loop; Init stops it by name before each reload.
		Instance.StartCoroutine(SendTournamentValue());
		if (initResult != null)
		{
			initResult();
			initResult = null;
		}
		initializing = false;
		// Resets the countdown base after the timer coroutine has been started in the same call,
		// so WaitForUpdate measures from here.
		startTime = Time.realtimeSinceStartup;
	}

	public static void PlayerRewarded()
	{
		finishedTournament = null;
		PlayerPrefsController.DeleteKey(finishedTournamentKey);
		// Re-runs the success handler on the cached list instead of fetching again.
		GetAllTournamentsConfigurationSuccess(tournaments);
	}

	private static void GetAllTournamentsConfigurationFail(ErrorType errorType, string msg)
	{
		Log("GetAllTournamentsConfigurationFail: errorType - " + errorType + ", msg - " + msg);
		GUIController.instance.tournamentButton.SetActive(false);
		initializing = false;
		Log("GetAllTournamentsConfigurationFail - TournamentManager.Init");
		// Retries at once; initializing is cleared first so Init's guard lets the call through.
		Init();
	}

	public static void OpenTournamentPopup()
	{
		Log("OpenTournamentPopup");
		// Order of precedence: finished result (once the reward is claimed), uncollected reward,
		// running tournament, then join phase.
		if (finishedTournament != null && !RewardToCollect)
		{
			GUIController.instance.finishTournamentPopup.Show(finishedTournament.position, finishedTournament.reward);
		}
		else if (RewardToCollect)
		{
			GUIController.instance.activeTournamentPopup.Show(tournaments[rewardToCollectIndex], 0f);
		}
		else if (AnyTournamentActive)
		{
			if (tournaments[currentTournamentIndex].endDate.HasValue)
			{
				GUIController.instance.activeTournamentPopup.Show(tournaments[currentTournamentIndex], tournaments[currentTournamentIndex].timeToEnd.Value - DeltaTime);
			}
			else if (ConnectivityManager.Instance.IsInternetConnected())
			{
				GUIController.instance.tournamentButton.SetActive(true);
				GUIController.instance.startTournamentPopup.Show(tournaments[currentTournamentIndex], tournaments[currentTournamentIndex].timeToJoinEnd.Value - DeltaTime);
			}
		}
	}

	public static void GetTournament(UserListResult result)
	{
		tournamentResult = result;
		if (RewardToCollect)
		{
			PlayFabTournament.GetTournament(tournaments[rewardToCollectIndex].name, GetTournamentSuccess, GetTournamentFail);
		}
		else if (AnyTournamentActive)
		{
			PlayFabTournament.GetTournament(tournaments[currentTournamentIndex].name, GetTournamentSuccess, GetTournamentFail);
		}
	}

	private static void GetTournamentSuccess(List<UserLeaderboardData> userList)
	{
		Log("GetTournamentSuccess: userList - " + JsonMapper.ToJson(userList));
		if (ConnectivityManager.Instance.IsInternetConnected())
		{
			GUIController.instance.tournamentButton.SetActive(true);
		}
		// The player's row has the server value replaced by the local lastValue and is then moved
		// up, so the leaderboard shows unsent progress.
		int playerIndex = userList.FindIndex((UserLeaderboardData x) => x.playFabId == PlayFabAuthentication.PlayFabId);
		if (playerIndex >= 0 && userList[playerIndex].value != lastValue)
		{
			UserLeaderboardData entry = userList[playerIndex];
			entry.value = lastValue;
			userList[playerIndex] = entry;
			SortUserList(ref userList, playerIndex);
		}
		if (tournamentResult != null)
		{
			tournamentResult(userList);
			tournamentResult = null;
		}
	}

	/// <summary>
	/// Moves the player's entry upward past every entry directly above it whose value is less than
	/// or equal to the player's, then renumbers positions from there down. Example with values
	/// [10,5,4,8], positions 0-3, player at index 3: firstPassed is 1, the swaps give [10,8,5,4],
	/// and the positions become 0,1,2,3.
	/// </summary>
	private static void SortUserList(ref List<UserLeaderboardData> userList, int userIndex)
	{
		int firstPassed = -1;
		for (int index = userIndex - 1; index >= 0; index--)
		{
			if (userList[index].value <= userList[userIndex].value)
			{
				firstPassed = index;
				continue;
			}
			break;
		}
		if (firstPassed <= -1)
		{
			return;
		}
		int position = userList[firstPassed].position;
		double rankValue = userList[userIndex].value;
		for (int i = firstPassed; i < userList.Count; i++)
		{
			if (i < userIndex)
			{
				// Each swap with userIndex puts the player at firstPassed and shifts the passed
				// entries down one slot while keeping their order.
				Swap(ref userList, i, userIndex);
			}
			// Equal values share a position; a new position is taken only when the value drops.
			if (userList[i].value < rankValue)
			{
				rankValue = userList[i].value;
				position = i;
			}
			UserLeaderboardData entry = userList[i];
			entry.position = position;
			userList[i] = entry;
		}
	}

	private static void Swap(ref List<UserLeaderboardData> userList, int index1, int index2)
	{
		UserLeaderboardData value = userList[index1];
		userList[index1] = userList[index2];
		userList[index2] = value;
	}

	private static void GetTournamentFail(ErrorType errorType, string msg)
	{
		Log("GetTournamentFail: errorType - " + errorType + ", msg - " + msg);
		if (tournamentResult != null)
		{
			// Callers receive null on failure.
			tournamentResult(null);
			tournamentResult = null;
		}
	}

	public static void StartTournament()
	{
		Log("StartTournament");
		GUIController.instance.tournamentButton.SetActive(false);
		GameController.Instance.ascendSplash.gameObject.SetActive(true);
		// The third argument is PlayerDataController.MaxRace divided by 50; the splash stays
		// visible until the ascend reset or the fail handler hides it.
		PlayFabTournament.JoinTournament(tournaments[currentTournamentIndex].name, PlayerDataController.MaxRace / 50, JoinTournamentSuccess, JoinTournamentFail);
	}

	private static void JoinTournamentSuccess()
	{
		Log("JoinTournamentSuccess");
		// The baseline is set in the next Init run after TryInit, once the server reports the
		// joined tournament as active.
		justJoined = true;
		PlayerPrefsController.SetString(lastValueKey, lastValue.ToString());
		AscendManager.ASCEND_RESET();
	}

	private static void JoinTournamentFail(ErrorType errorType, string msg)
	{
		Log("JoinTournamentFail: errorType - " + errorType + ", msg - " + msg);
		GameController.Instance.ascendSplash.gameObject.SetActive(false);
		GUIController.instance.failPopup.Show("Start tournament failed, try again later", null);
		if (!initializing && AnyTournamentActive && ConnectivityManager.Instance.IsInternetConnected())
		{
			GUIController.instance.tournamentButton.SetActive(true);
		}
	}

	public static void SubmitTournamentValue(double value, string key, bool add)
	{
		Log("SubmitTournamentValue: value - " + value + ", key - " + key + ", add - " + add);
		// Scores only count while the active tournament is running (endDate set) and the
		// competition key matches; add accumulates, otherwise the value is replaced.
		if (AnyTournamentActive && tournaments[currentTournamentIndex].endDate.HasValue && tournaments[currentTournamentIndex].competitionKey == key)
		{
			if (add)
			{
				tournaments[currentTournamentIndex].value += value;
			}
			else
			{
				tournaments[currentTournamentIndex].value = value;
			}
		}
	}

	private static void SendValue()
	{
		Log("SendValue: AnyTournamentActive - " + AnyTournamentActive + ", lastValue - " + lastValue + (AnyTournamentActive ? (", tournaments[currentTournamentIndex].value - " + tournaments[currentTournamentIndex].value) : string.Empty));
		if (AnyTournamentActive && lastValue != tournaments[currentTournamentIndex].value)
		{
			// lastValue is updated and saved as soon as the request is sent, without waiting for
			// success, so a failed submit is not retried unless the value changes again.
			PlayFabTournament.SubmitTournamentValue(tournaments[currentTournamentIndex].name, tournaments[currentTournamentIndex].value, SubmitTournamentValueSuccess, SubmitTournamentValueFail);
			lastValue = tournaments[currentTournamentIndex].value;
			PlayerPrefsController.SetString(lastValueKey, lastValue.ToString());
		}
	}

	private static IEnumerator SendTournamentValue()
	{
		Log("SendTournamentValue");
		while (true)
		{
			SendValue();
			yield return new WaitForSeconds(3f);
		}
	}

	private static void SubmitTournamentValueSuccess()
	{
		Log("SubmitTournamentValueSuccess");
	}

	private static void SubmitTournamentValueFail(ErrorType errorType, string msg)
	{
		Log("SubmitTournamentValueFail: errorType - " + errorType + ", msg - " + msg);
	}

	public static void FinishTournament()
	{
		Log("FinishTournament");
		if (currentTournamentIndex >= 0)
		{
			PlayFabTournament.FinishTournament(tournaments[currentTournamentIndex].name, FinishTournamentSuccess, FinishTournamentFail);
		}
	}

	private static void FinishTournamentSuccess()
	{
		Log("FinishTournamentSuccess");
		Log("FinishTournamentSuccess - TournamentManager.Init");
		Init();
	}

	private static void FinishTournamentFail(ErrorType errorType, string msg)
	{
		Log("FinishTournamentFail: errorType - " + errorType + ", msg - " + msg);
		// After the re-initialisation finishes, initResult calls FinishTournament again, which
		// retries against the newly loaded tournament list.
		initResult = FinishTournament;
		Log("FinishTournamentFail - TournamentManager.Init");
		Init();
	}

	public static void CollectReward(int position, BoolResult result)
	{
		Log("CollectReward");
		if (rewardToCollectIndex >= 0)
		{
			finishedTournament = new FinishTournamentData();
			finishedTournament.position = position;
			// rangeValue is truncated to int before the reward lookup; when no reward matches, an
			// empty prize list is stored so the popup still has data.
			Reward? reward = tournaments[rewardToCollectIndex].GetReward((int)tournaments[rewardToCollectIndex].rangeValue, position);
			if (reward.HasValue)
			{
				finishedTournament.reward = reward.Value;
			}
			else
			{
				finishedTournament.reward = default(Reward);
				finishedTournament.reward.prizes = new List<Prize>();
			}
			// Saved before the server call so the result survives a crash or restart while
			// collecting.
			PlayerPrefsController.SetString(finishedTournamentKey, JsonMapper.ToJson(finishedTournament));
			collectRewardResult = result;
			PlayFabTournament.CollectReward(tournaments[rewardToCollectIndex].name, CollectRewardSuccess, CollectRewardFail);
		}
	}

	private static void CollectRewardSuccess()
	{
		Log("CollectRewardSuccess");
		if (collectRewardResult != null)
		{
			collectRewardResult(true);
			collectRewardResult = null;
		}
		Log("CollectRewardSuccess - TournamentManager.Init");
		Init();
	}

	private static void CollectRewardFail(ErrorType errorType, string msg)
	{
		Log("CollectRewardFail: errorType - " + errorType + ", msg - " + msg);
		if (collectRewardResult != null)
		{
			collectRewardResult(false);
			collectRewardResult = null;
		}
		// Retries immediately and keeps retrying on each failure; the caller has already been told
		// false.
		PlayFabTournament.CollectReward(tournaments[rewardToCollectIndex].name, CollectRewardSuccess, CollectRewardFail);
	}

	private static void StartWaitForUpdateCoroutine(float time)
	{
		// Only one wait timer runs at a time; starting a new one stops the previous one.
		if (waitForUpdateCoroutine != null)
		{
			Instance.StopCoroutine(waitForUpdateCoroutine);
		}
		waitForUpdateCoroutine = Instance.StartCoroutine(WaitForUpdate(time));
	}

	private static IEnumerator WaitForUpdate(float time)
	{
		Log("WaitForUpdate: time - " + time);
		while (DeltaTime < time)
		{
			yield return null;
		}
		// The reload is skipped while a start or active tournament popup is open.
		if (GUIController.instance != null && !GUIController.instance.startTournamentPopup.gameObject.activeSelf && !GUIController.instance.activeTournamentPopup.gameObject.activeSelf)
		{
			Log("WaitForUpdate Init");
			Init();
		}
	}

	private void OnApplicationQuit()
	{
		// Sends any unsent score change one last time when the application quits.
		SendValue();
	}

	public static void SetNotifications()
	{
		// Schedules at most one notification: the running tournament's end, one hour before
		// joining closes when more than an hour is left, or the start of the next tournament. Each
		// time is counted in whole seconds from DateTime.Now.
		if (AnyTournamentActive)
		{
			if (tournaments[currentTournamentIndex].timeToEnd.HasValue)
			{
				NotificationManager.Instance.CreateNotification(DateTime.Now + new TimeSpan(0, 0, (int)tournaments[currentTournamentIndex].timeToEnd.Value), LocalizationManager.GetText("notifications_title_tournament_finish"), LocalizationManager.GetText("notifications_tournament_finish"), 0);
			}
			else if (tournaments[currentTournamentIndex].timeToJoinEnd.HasValue && tournaments[currentTournamentIndex].timeToJoinEnd.Value > 3600f)
			{
				NotificationManager.Instance.CreateNotification(DateTime.Now + new TimeSpan(0, 0, (int)tournaments[currentTournamentIndex].timeToJoinEnd.Value - 3600), LocalizationManager.GetText("notifications_title_tournament_closing"), LocalizationManager.GetText("notifications_tournament_closing"), 0);
			}
		}
		else if (nextTournamentIndex >= 0)
		{
			NotificationManager.Instance.CreateNotification(DateTime.Now + new TimeSpan(0, 0, (int)tournaments[nextTournamentIndex].timeToNextTournament), LocalizationManager.GetText("notifications_title_tournament"), LocalizationManager.GetText("notifications_tournament"), 0);
		}
	}
}
