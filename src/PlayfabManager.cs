/*
 * Runs the game's PlayFab sign-in and account flow as one persistent singleton. Login tries
 * Facebook when the social layer reports a session, and otherwise a custom device ID; it creates
 * an account when none is saved and retries on other errors. Success starts server time,
 * cloud-script versions, player-prefs sync, friends, tournaments and the display name. A Facebook
 * reload stores the current custom ID in PlayerPrefs as an in-progress marker, logs in with
 * Facebook and pulls server prefs. It clears the marker on success, or restores the ID on failure
 * or on the next launch. Popups wait in coroutines until the GUI exists and the rater is not on
 * screen.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;
using System;
using System.Collections.Generic;
using MIVEFEN.PlayFabPhotonPlugin;
using UnityEngine;
using MIVEFEN.Connectivity.Internal;
using UnityEngine.SceneManagement;
using System.Collections;

public class PlayfabManager : MonoBehaviour
{
	private static PlayfabManager instance = null;
	/// <summary>
	/// One-shot callback for the reload flow; ReloadToFacebookAccountResult invokes it once and
	/// then clears it, so a later call to ReloadToFacebookAccount replaces any pending one.
	/// </summary>
	private System.Action<bool> reloadToFacebookAccountResult;
	private System.Action<bool> overrideFacebookResult;
	private LinkFacebookResult linkFacebookResult;
	/// <summary>
	/// startTime and serverTime are set together in GetTimeSuccess; ServerTime uses both to
	/// extrapolate the clock.
	/// </summary>
	private float startTime;
	private DateTime? serverTime;

	private string playfabId;
	/// <summary>
	/// PlayerPrefs key holding the pre-reload custom ID; a non-empty value also marks a Facebook
	/// reload as still in progress.
	/// </summary>
	private readonly string customIdKey = "ReloadingToFacebookAccout";
	public event PlayerPrefsDataResult playerPrefstDifferentDevices;
	public PlayfabAtributes atributes;

	public delegate void LinkFacebookResult(bool success, FacebookUserData? user = null);

	public static PlayfabManager Instance
	{
		get
		{
			// Awake assigns instance, and Unity runs Awake inside AddComponent on an active
			// object, so the new component is stored before it is returned.
			if (instance != null)
				return instance;

			GameObject obj = new GameObject("PlayfabManager");
			return obj.AddComponent<PlayfabManager>();
		}
	}
	public DateTime ServerTime
	{
		get
		{
			// Adds real time elapsed since the server reply plus the local UTC offset: server
			// 12:00:00, 90 s elapsed, offset +2 h gives 14:01:30. Before any reply it falls back
			// to local DateTime.Now.
			if (serverTime != null)
				return ((DateTime)serverTime).AddSeconds(Time.realtimeSinceStartup - startTime) + DateTimeOffset.Now.Offset;
			else
				return DateTime.Now;
		}
	}
	public bool CanShowSessionTicketPopup
	{
		get;
		set;
	}
	private string CustomId
	{
		get
		{
			return PlayerPrefs.GetString(customIdKey, string.Empty);
		}
		set
		{
			PlayerPrefs.SetString(customIdKey, value);
		}
	}
	private bool ReloadingToFacebookAccout
	{
		get
		{
			return !string.IsNullOrEmpty(PlayerPrefs.GetString(customIdKey, string.Empty));
		}
	}

	/// <summary>
	/// Discards its text, so every Log call here produces no output, though its argument strings
	/// are still built.
	/// </summary>
	private void Log(string text)
	{
	}

	void Awake()
	{
		Log("Awake");

		instance = this;
		DontDestroyOnLoad(gameObject);

		PlayFabPluginSettings.LogEnable = true;
		PlayFabPluginSettings.ServerLogEnable = true;
		PlayFabPluginSettings.CheckInternetConnection = new InternetConnectionResult(ConnectivityManager.Instance.IsInternetConnected);
		ConnectivityBase.onNetworkStateChangeEvent += NetworkStateChangeEvent;

		// A leftover marker at startup means a previous reload never finished; it is rolled back
		// before PlayFabAuthentication.Init runs. No result callback is registered yet, so only
		// state is restored.
		if(ReloadingToFacebookAccout)
		{
			SocialMedia.LogOnStart = false;

			ReloadToFacebookAccountFailed();

			Instance.StartCoroutine(ShowFailPopup("Relaod failed"));
		}

		PlayFabAuthentication.Init("DD9");
		CanShowSessionTicketPopup = true;
		// Instance returns this here, so the object subscribes to its own event and
		// WrongSessionTicket to the helper's event.
		Instance.playerPrefstDifferentDevices += OnPlayerPrefstDifferentDevices;
		PlayFabHelper.WrongSessionTicket += WrongSessionTicket;
	}

	IEnumerator ShowFailPopup(string text)
	{
		while (GUIController.instance == null)
			yield return null;

		GUIController.instance.failPopup.Show(text, null);
	}

	public void SetDisplayName()
	{
		Log("SetDisplayName");
		PlayFabAuthentication.SetDisplayName(PlayerPrefsController.GetString("PlayerNickname", string.Empty), SetDisplayNameSuccess, SetDisplayNameFail);
	}
	void SetDisplayNameSuccess()
	{
		Log("SetDisplayNameSuccess");
	}
	void SetDisplayNameFail(ErrorType errorType, string msg)
	{
		Log("SetDisplayNameFail");
		// Transient states retry after 3 seconds; any other error is logged and not retried.
		if (errorType == ErrorType.InternetNotReachable || errorType == ErrorType.UserNotLoggedIn || errorType == ErrorType.PluginNotInitialized)
		{
			Instance.Invoke("SetDisplayName", 3f);
		}
		else
		{
			Log("SetDisplayNameFail: " + errorType + " " + msg);
		}
	}

	void WrongSessionTicket()
	{
		Log("WrongSessionTicket");

		if (!CanShowSessionTicketPopup)
			return;
		
		// The null check must come first, because CanShowPopup dereferences
		// GUIController.instance.
		if (GUIController.instance != null && CanShowPopup())
			GUIController.instance.wrongSessionTicketPopup.Show();
		else
			StartCoroutine(ShowWrongSessionTicketPopup());
	}
	IEnumerator ShowWrongSessionTicketPopup()
	{
		Log("ShowWrongSessionTicketPopup");

		// Pref sending stays disabled while the popup waits; the wait polls every 0.5 s with no
		// time limit.
		PlayerPrefsManager.DisableSend();

		while (GUIController.instance == null || !CanShowPopup())
			yield return new WaitForSeconds(0.5f);

		GUIController.instance.wrongSessionTicketPopup.Show();
	}
	void OnPlayerPrefstDifferentDevices(PlayerPrefsData playerPrefsData)
	{
		Log("OnPlayerPrefstDifferentDevices");

		if (GUIController.instance != null && CanShowPopup())
			GUIController.instance.playerPrefsConflictPopup.Show(playerPrefsData);
		else
			StartCoroutine(ShowPlayerPrefsConfictPopup(playerPrefsData));
	}
	IEnumerator ShowPlayerPrefsConfictPopup(PlayerPrefsData playerPrefsData)
	{
		Log("ShowPlayerPrefsConfictPopup");

		PlayerPrefsManager.DisableSend();

		while (GUIController.instance == null || !CanShowPopup())
		{
			if (GUIController.instance == null)
				Log("ShowPlayerPrefsConfictPopup: GUIController.instance null");

			yield return new WaitForSeconds(0.5f);
		}

		GUIController.instance.playerPrefsConflictPopup.Show(playerPrefsData);
	}

	bool CanShowPopup()
	{
		// A popup is allowed only after the rater counter is above zero and while the rater is
		// absent or hidden.
		Log("CanShowPopup: ShowRaterCount - " + PlayerPrefsController.GetInt("ShowRaterCount", 0) + (GUIController.instance.rater != null ? ", GUIController.instance.rater.activeSelf - " + GUIController.instance.rater.gameObject.activeSelf : "GUIController.instance.rater null"));

		return PlayerPrefsController.GetInt("ShowRaterCount", 0) > 0 && (GUIController.instance.rater == null || !GUIController.instance.rater.gameObject.activeSelf);
	}

	void NetworkStateChangeEvent(bool obj)
	{
		Log("NetworkStateChangeEvent: obj - " + obj);
		
		// Reconnecting while logged out restarts the login, whichever value CheckLogged reports.
		if(obj && !PlayFabAuthentication.LoggedIn)
		{
			SocialMedia.CheckLogged(CheckLoggedResult);
		}
	}
	void CheckLoggedResult(bool obj)
	{
		LogIn();
	}

	public void LogIn()
	{
		Log("LogIn");
				
		if (SocialMedia.Logged)
		{
			LoginWithFacebook();
		}
		else
		{
			LoginWithCustomId();
		}
	}
	public void ReloadToFacebookAccount(System.Action<bool> result = null)
	{
		Log("ReloadToFacebookAccount - " + (result != null));

		reloadToFacebookAccountResult = result;

		// Unsent local prefs are pushed first; SendResult continues to ReloadFacebook whether the
		// send succeeded or not.
		if (PlayerPrefsManager.PrefsToSend)
		{
			SendPrefs();
		}
		else
		{
			ReloadFacebook();
		}
	}
	void SendPrefs()
	{
		Log("SendPrefs");
		PlayerPrefsManager.Send(SendResult);
	}
	void SendResult(bool value)
	{
		Log("SendResult - " + value);
		ReloadFacebook();
	}
	public void ReloadFacebook()
	{
		Log("ReloadFacebook");
		// Saves the current custom ID under the marker key before the Facebook login, so a failure
		// or a restart can restore it.
		CustomId = PlayFabAuthentication.CustomId;

		// Sending is disabled so local prefs are not uploaded to the Facebook account before its
		// server prefs are fetched; the success and failure paths enable it again.
		PlayerPrefsManager.DisableSend();

		CardManager.Instance.RefreshAllCards();
		LoginWithFacebook();
	}
	void ReloadToFacebookAccountFailed()
	{
		Log("ReloadToFacebookAccountFailed");

		// Reports failure first, then logs out of Facebook and moves the saved ID back into the
		// plugin. Clearing the key last also ends the in-progress marker.
		ReloadToFacebookAccountResult(false);

		PlayerPrefsManager.LoadPrefsOnStart = false;
		SocialMedia.LogoutFacebook();
		PlayFabAuthentication.CustomId = CustomId;
		CustomId = string.Empty;
	}
	/// <summary>
	/// Clears the marker before Reload so the reload counts as finished, then rebuilds game state
	/// from the downloaded prefs and reports success.
	/// </summary>
	void GetPrefsFromServerSuccess()
	{
		Log("GetPrefsFromServerSuccess");

		PlayerPrefsManager.LoadPrefsOnStart = false;
		CustomId = string.Empty;
		StandardRater.Instance.Init();
		PlayerPrefsManager.EnableSend();
		Reload();
		ReloadToFacebookAccountResult(true);
	}
	void GetPrefsFromServerFail(ErrorType errorType, string msg)
	{
		Log("GetPrefsFromServerFail");

		PlayerPrefsManager.EnableSend();
		
		PlayFabAuthentication.LogOut();
		
		GUIController.instance.tournamentButton.SetActive(false);
		
		ReloadToFacebookAccountFailed();
	}
	void ReloadToFacebookAccountResult(bool value)
	{
		if (reloadToFacebookAccountResult != null)
		{
			reloadToFacebookAccountResult.Invoke(value);
			reloadToFacebookAccountResult = null;
		}
	}

	public void LoginWithFacebook()
	{
		Log("LoginWithFacebook");

        PlayFabAuthentication.LoginWithCustomData(new List<LoginData>()
        {
            new FacebookLoginData
            {
                accessToken = SocialMedia.FacebookToken
            }
        }, LoginWithFacebookSuccess, LoginWithFacebookfail);
    }
	void LoginWithCustomId()
	{
		Log("LoginWithCustomId");

		PlayFabAuthentication.LoginWithCustomID(LoginSuccess, LoginWithCustomIdFail);
	}
	void LoginSuccess()
	{
		Log("LoginSuccess");

		PlayFabAuthentication.GetTime(GetTimeSuccess, GetTimeFail);
		PlayFabAuthentication.GetCloudScriptVersions(GetCloudScriptVersionsSuccess, GetCloudScriptVersionsFail);
		
		if (PlayerDataController.AscendsCount > 0)
		{
			if (GUIController.instance != null)
			{
				Log("LoginSuccess TournamentManager.Init");
				TournamentManager.Init();
			}
			else
			{
				StartCoroutine(InitTournamentManager());
			}
		}
		
		if(string.IsNullOrEmpty(PlayFabAuthentication.Name) || PlayFabAuthentication.Name == PlayFabAuthentication.PlayFabId)
		{
			if(!string.IsNullOrEmpty(PlayerPrefsController.GetString("PlayerNickname", string.Empty)))
			{
				SetDisplayName();
			}
		}
		
		PlayFabPurchase.ResendPurchase();
	}
	IEnumerator InitTournamentManager()
	{
		while (GUIController.instance == null)
			yield return null;

		Log("InitTournamentManager - TournamentManager.Init");
		TournamentManager.Init();
	}
    void LoginWithFacebookSuccess(AccountType accountType)
    {
        Log("LoginWithFacebookSuccess");

		// The same success handler serves both flows; the marker decides between the normal login
		// path and downloading the Facebook account's prefs.
		if (!ReloadingToFacebookAccout)
		{
			LoginSuccess();
		}
		else
		{
			PlayerPrefsManager.LoadPrefsOnStart = true;
			PlayFabFriends.ForceUpdate();
			PlayerPrefsManager.GetPrefsFromServer(GetPrefsFromServerSuccess, GetPrefsFromServerFail);
		}
    }
    void LoginWithFacebookfail(ErrorType errorType, string msg)
    {
        Log("LoginWithFacebookfail");

        if(ReloadingToFacebookAccout)
		{
			PlayerPrefsManager.EnableSend();
			ReloadToFacebookAccountFailed();
		}
		else if (errorType != ErrorType.InternetNotReachable)
        {
            LoginWithCustomId();
        }
    }
    void LoginWithCustomIdFail(ErrorType errorType, string msg)
    {
        Log("LoginWithCustomIdFail");

        // A missing saved account leads to account creation; other errors except no-internet retry
        // the whole LogIn after 5 s.
        if (errorType == ErrorType.NoAccountSaved)
        {
            PlayFabAuthentication.CreateAccount(CreateAccountSucess, CreateAccountFail);
        }
		else if (errorType != ErrorType.InternetNotReachable)
		{
			Invoke("LogIn", 5f);
		}
    }

    /// <summary>
    /// A newly created account goes through the same post-login steps as a normal login.
    /// </summary>
    void CreateAccountSucess(string text)
    {
        Log("CreateAccountSucess");
        
		LoginSuccess();
    }

    void CreateAccountFail(ErrorType errorType, string msg)
    {
        Log("CreateAccountFail");

        // Retries by method name after 5 s for as long as the failure is not a lost connection.
        if (errorType != ErrorType.InternetNotReachable)
        {
            Invoke("LoginWithCustomId", 5f);
        }
    }
	void GetCloudScriptVersionsSuccess()
	{
		Log("GetCloudScriptVersionsSuccess");

		PlayerPrefsManager.Init(PlayerPrefsInitSuccess, PlayerPrefsInitDifferentDevices, PlayerPrefsInitFail);
		PlayFabFriends.Init(2f, new List<string>(), new List<string>()
		{
			PlayerPrefsController.EncryptedIntKey
		});
	}
	void GetCloudScriptVersionsFail(ErrorType errorType, string msg)
	{
		Log("GetCloudScriptVersionsFail");

		// Only a lost connection is retried; any other error moves on to player-prefs init without
		// starting friends.
		if (errorType == ErrorType.InternetNotReachable)
		{
			Invoke("GetCloudScriptVersions", 5f);
		}
		else
		{
			Log("GetCloudScriptVersionsFail 1");
			PlayerPrefsManager.Init(PlayerPrefsInitSuccess, PlayerPrefsInitDifferentDevices, PlayerPrefsInitFail);
		}
	}
	void GetCloudScriptVersions()
	{
		PlayFabAuthentication.GetCloudScriptVersions(GetCloudScriptVersionsSuccess, GetCloudScriptVersionsFail);
	}
	void InitPlayerPrefs()
	{
		PlayerPrefsManager.Init(PlayerPrefsInitSuccess, PlayerPrefsInitDifferentDevices, PlayerPrefsInitFail);
	}
	/// <summary>
	/// If time is never received, serverTime stays null and ServerTime keeps returning local time.
	/// </summary>
	void GetTimeSuccess(DateTime dateTime)
	{
		Log("GetTimeSuccess");

		startTime = Time.realtimeSinceStartup;
		serverTime = dateTime;
	}
	void GetTimeFail(ErrorType errorType, string msg)
	{
		Log("GetTimeFail");

		PlayFabAuthentication.GetCloudScriptVersions(GetCloudScriptVersionsSuccess, GetCloudScriptVersionsFail);
	}
	void PlayerPrefsInitSuccess()
	{
		Log("PlayerPrefsInitSuccess");

		PlayerPrefsController.Init();
	}
	void PlayerPrefsInitDifferentDevices(PlayerPrefsData playerPrefsData)
	{
		Log("PlayerPrefsInitDifferentDevices");

		// If nothing has subscribed yet, the coroutine polls every second until a handler exists
		// and then raises the event.
		if (playerPrefstDifferentDevices != null)
		{
			playerPrefstDifferentDevices(playerPrefsData);
			StopCoroutine("WaitForDifferentDevicesEvent");
		}
		else
			StartCoroutine(WaitForDifferentDevicesEvent(playerPrefsData));
	}
	IEnumerator WaitForDifferentDevicesEvent(PlayerPrefsData playerPrefsData)
	{
		while (playerPrefstDifferentDevices == null)
			yield return new WaitForSeconds(1f);

		playerPrefstDifferentDevices(playerPrefsData);
	}

	void PlayerPrefsInitFail(ErrorType errorType, string msg)
	{
		Log("PlayerPrefsInitFail");

		// Prefs init is retried every 5 s after each failure, with no limit and for any error
		// type.
		Invoke("InitPlayerPrefs", 5f);
	}

	public void LinkFacebook(LinkFacebookResult result)
	{
		Log("LinkFacebook");

		if (SocialMedia.Logged)
		{
			PlayFabAuthentication.LinkFacebook(SocialMedia.FacebookToken, new List<string>()
			{
				PlayerPrefsController.EncryptedStringKey,
				PlayerPrefsController.EncryptedIntKey
			}, LinkFacebookAccountSuccess, LinkFacebookAccountFail);
			
			// Only one link callback is held; a second LinkFacebook call before a reply replaces
			// the first callback.
			linkFacebookResult = result;
		}
		else
			if (result != null)
				result(false);
	}
	void LinkFacebookAccountSuccess()
	{
		Log("LinkFacebookAccountSuccess");

		PlayFabFriends.ForceUpdate();

		if (linkFacebookResult != null)
		{
			linkFacebookResult(true);
			linkFacebookResult = null;
		}
	}
	/// <summary>
	/// On failure the callback also receives the Facebook user data from the plugin.
	/// </summary>
	void LinkFacebookAccountFail(ErrorType errorType, string msg, FacebookUserData? user)
	{
		Log("LinkFacebookAccountFail");

		if (linkFacebookResult != null)
		{
			linkFacebookResult(false, user);
			linkFacebookResult = null;
		}
	}

	public void OverrideFacebook(string token, System.Action<bool> result)
	{
		Log("OverrideFacebook");

		if (SocialMedia.Logged)
		{
			PlayFabAuthentication.OverrideFacebook(token, new List<string>(), OverrideFacebookSuccess, OverrideFacebookFail);
			// With no Facebook session the callback gets false at once and no request is made.
			overrideFacebookResult = result;
		}
		else
			if(result != null)
			result(false);
	}
	void OverrideFacebookSuccess()
	{
		Log("OverrideFacebookSuccess");

		PlayFabFriends.ForceUpdate();

		if (overrideFacebookResult != null)
		{
			overrideFacebookResult(true);
			overrideFacebookResult = null;
		}
	}
	void OverrideFacebookFail(ErrorType errorType, string msg)
	{
		Log("OverrideFacebookFail");

		if (overrideFacebookResult != null)
		{
			overrideFacebookResult(false);
			overrideFacebookResult = null;
		}
	}

	public struct FacebookFriendData
	{
		public string name;
		public int maxGP;
		public int maxTournament;
		public Texture2D avatar;
	}

	public List<FacebookFriendData> GetFriends()
	{
		Log("GetFriends");

		// Holds one entry per friend plus the local player, sorted by FriendComparer, so the
		// player's own rank appears among them.
		List<FacebookFriendData> newFriends = new List<FacebookFriendData>();

		for (int friendIndex = 0; friendIndex < PlayFabFriends.FirendCount; friendIndex++)
		{
			newFriends.Add(GetData(PlayFabFriends.GetFriend(friendIndex)));
		}

		newFriends.Add(
			new FacebookFriendData
			{
				name = SocialMedia.FacebookName,
				maxGP = (PlayerDataController.MaxRace - 1) / 50 + 1,
				maxTournament = PlayerDataController.MaxRace / 5 % 10 + 1,
				avatar = SocialMedia.Avatar
			});

		newFriends.Sort(FriendComparer);

		return newFriends;
	}
	FacebookFriendData GetData(FriendData friendData)
	{
		Log("GetData");
		FacebookFriendData newData = new FacebookFriendData();

		newData.name = friendData.facebookData.fullName;
		newData.avatar = friendData.avatar;

		// Friends without the encrypted int key keep maxGP and maxTournament at 0 and sort last; a
		// decrypted map without MaxRace counts as race 1, giving 1 and 1.
		if (friendData.data.ContainsKey(PlayerPrefsController.EncryptedIntKey))
		{
			string value = friendData.data[PlayerPrefsController.EncryptedIntKey];
			// The value is decrypted with IntKey and parsed as a JSON map of string to int.
			Dictionary<string, int> intPlayerPrefs = JsonMapper.ToObject<Dictionary<string, int>>(ObscuredPrefs.DecryptStringValue(PlayerPrefsController.IntKey, value, string.Empty));

			int maxRace = 1;

			if (intPlayerPrefs.ContainsKey("MaxRace"))
				maxRace = intPlayerPrefs["MaxRace"];

			newData.maxGP = ((maxRace - 1) / 50) + 1;
			newData.maxTournament = (maxRace / 5 % 10) + 1;
		}

		return newData;
	}
	/// <summary>
	/// Orders by maxGP descending, then maxTournament descending; equal pairs return 0, so their
	/// relative order after List.Sort is not fixed.
	/// </summary>
	int FriendComparer(FacebookFriendData x, FacebookFriendData y)
	{
		if (x.maxGP == y.maxGP)
		{
			if (x.maxTournament == y.maxTournament)
				return 0;

			return x.maxTournament > y.maxTournament ? -1 : 1;
		}
		else
		{
			return x.maxGP > y.maxGP ? -1 : 1;
		}
	}
	/// <summary>
	/// Formats a span as zero-padded "DDd HHh MMm" using absolute values: 1 day 5 h 7 min gives
	/// "01d 05h 07m". Days of 100 or more are not capped, and seconds are dropped.
	/// </summary>
	public static string GetTime(TimeSpan timeSpan)
	{
		string text = "";
		int daysCount = Mathf.Abs((int)timeSpan.TotalDays);
		if (daysCount < 10)
		{
			text += "0";
		}
		text += daysCount;
		text += "d ";
		int hourCount = Mathf.Abs(timeSpan.Hours);
		if (hourCount < 10)
		{
			text += "0";
		}
		text += hourCount;
		text += "h ";
		int minuteCount = Mathf.Abs(timeSpan.Minutes);
		if (minuteCount < 10)
		{
			text += "0";
		}
		text += minuteCount;
		text += "m";
		return text;
	}
	/// <summary>
	/// Reinitializes every prefs-backed controller from the current PlayerPrefs, resets timeScale
	/// to 1, shows the ascend splash and reloads the track scene so the UI is rebuilt from the new
	/// data.
	/// </summary>
	public void Reload()
	{
		Log("Reload");
		
		PlayerPrefsController.Init();
		PlayerAmountController.Clear();
		PlayerGearScoreController.Clear();
		AchievmentManager.Instance.LoadCollected();
		CardManager.Instance.RefreshAllCards();
		BasicUpgradeParametersDataController.Load();
		AscendManager.LoadOwnedAscends();
		CarManager.Instance.LoadCarsBlueprints();
		PerkManager.Instance.Load();
		PlayerAmountController.Instance.LoadSoftMax();
		PlayerDataController.Load();
		GarageManager.Instance.Load();
		BasicUpgradeParametersManager.UpdateTotalGearScoreFromUpgrades();
		
		Time.timeScale = 1f;
		GameController.Instance.ascendSplash.gameObject.SetActive(true);

		SceneManager.LoadScene("Track_1_A");
	}
}
