/*
 * Mirrors a set of prefixed PlayerPrefs string values to a server through cloud script calls. Set
 * and Delete write PlayerPrefs at once and queue the key, and a delayed coroutine then calls Send.
 * Each Send ships at most ten key changes plus pending purchase claims, and SendSuccess or
 * SendFail requeues whatever still differs or failed. Init must run first: it restores the tracked
 * key list and unclaimed purchases, hooks pause and quit, and fetches the server copy. That copy
 * either overwrites local data, is merged by queuing local differences, or goes to a conflict
 * callback. All state lives in static lists and flags shared by these methods.
 */
namespace MIVEFEN.PlayFabPhotonPlugin
{
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using LitJson;

	public static class PlayerPrefsManager
	{
		/// <summary>
		/// Seconds SendAfterDelay waits before calling Send.
		/// </summary>
		public static float updatePeriod = 3;
		/// <summary>
		/// Seconds SendAfterDelay waits after Send before allowing another pass; it does not wait
		/// for the server reply itself.
		/// </summary>
		public static float requestTimeout = 3;
		private static readonly string keysPrefName = PlayFabHelper.prefixPlayerPref + "Keys";
		private static readonly string lastUserPrefName = PlayFabHelper.prefixPlayerPref + "LastUser";
		private static readonly string purchasesToClaimPrefName = PlayFabHelper.prefixPlayerPref + "PurchasesToClaim";
		private static readonly string loadPrefsOnStartPrefName = PlayFabHelper.prefixPlayerPref + "LoadPrefsOnStart";

		/// <summary>
		/// Tracked keys, persisted as JSON by SaveKeys; Init restores them.
		/// </summary>
		private static List<string> keys = new List<string>();
		/// <summary>
		/// The send and remove queues are held only in memory; Init does not restore them.
		/// </summary>
		private static List<string> keysToSend = new List<string>();
		private static List<string> keysToRemove = new List<string>();
		private static List<string> purchasesToClaim = new List<string>();
		/// <summary>
		/// Purchases already in an unanswered request, so a second Send does not include them
		/// again.
		/// </summary>
		private static List<string> purchasesWaitingForAnwser = new List<string>();

		/// <summary>
		/// False while a SendAfterDelay pass is running, so repeated Set calls during the delay
		/// start only one pass.
		/// </summary>
		private static bool canStartCoroutine = true;
		private static Coroutine sendCoroutine = null;
		/// <summary>
		/// Cleared by DisableSend; Send returns early while it is false, leaving the queues intact.
		/// </summary>
		private static bool canSend = true;
		private static bool initialized = false;

		public static bool LoadPrefsOnStart
		{
			// Stored as an int, so a missing pref reads as 0 and means false.
			get { return PlayerPrefs.GetInt(loadPrefsOnStartPrefName, 0) > 0; }
			set { PlayerPrefs.SetInt(loadPrefsOnStartPrefName, value ? 1 : 0); }
		}

		public static bool PrefsToSend
		{
			get { return keysToSend.Count > 0 || keysToRemove.Count > 0 || purchasesToClaim.Count > 0; }
		}

		/// <summary>
		/// Calls to this method are compiled out unless DEBUG_LOG is defined.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG_LOG")]
		static void Log(string text)
		{
			PlayFabHelper.Log(text, ScriptType.PlayerPrefsManager);
		}

		public static void Init(EmptyResult OnSuccess, PlayerPrefsDataResult OnDifferentDevice, Error OnFail)
		{
			if (initialized)
				return;

			// A parse that yields null falls back to an empty list.
			keys = JsonMapper.ToObject<List<string>>(PlayerPrefs.GetString(keysPrefName));
			if (keys == null)
				keys = new List<string>();

			purchasesToClaim = JsonMapper.ToObject<List<string>>(PlayerPrefs.GetString(purchasesToClaimPrefName));
			if (purchasesToClaim == null)
				purchasesToClaim = new List<string>();

			// Handlers are attached only when none is set, so calling Init again after a failed
			// fetch does not add a second copy.
			if (PlayFabHelper.PlayFabController.onApplicationPause == null)
				PlayFabHelper.PlayFabController.onApplicationPause += OnApplicationPause;
			if (PlayFabHelper.PlayFabController.onApplicationQuit == null)
				PlayFabHelper.PlayFabController.onApplicationQuit += OnApplicationQuit;

			initialized = true;
			// A failed fetch clears the flag so Init can be called again.
			Error onInitFail = (failType, failMsg) =>
			{
				initialized = false;
				if (OnFail != null)
					OnFail(failType, failMsg);
			};

			// When true, the server copy always replaces local prefs; otherwise the user and
			// device checks in GetAllPlayerPrefsSuccess decide.
			if (LoadPrefsOnStart)
			{
				GetPrefsFromServer(OnSuccess, onInitFail);
			}
			else
			{
				PlayerPrefsSynchronization(OnSuccess, OnDifferentDevice, onInitFail);
			}
		}

		public static void GetPrefsFromServer(EmptyResult OnSuccess, Error OnFail)
		{
			PlayerPrefsSynchronization(OnSuccess, null, OnFail, true);
		}

		public static void DisableSend()
		{
			// Stopping the pass clears sendCoroutine, so EnableSend can start a new pass.
			if (sendCoroutine != null)
			{
				PlayFabHelper.PlayFabController.StopCoroutine(sendCoroutine);
				sendCoroutine = null;
				canStartCoroutine = true;
			}
			canSend = false;
		}

		public static void EnableSend()
		{
			canSend = true;
			if (sendCoroutine == null)
			{
				StartSendCourutine();
			}
		}

		/// <summary>
		/// Merges by queuing local differences. Example: server {a:1, b:2}, local a=1, no b, keys
		/// [a, c]; b is queued for removal and c for sending.
		/// </summary>
		public static void SendLocalPrefsToServer(Dictionary<string, string> serverData)
		{
			foreach (KeyValuePair<string, string> serverData2 in serverData)
			{
				if (PlayerPrefs.HasKey(PlayFabHelper.prefixPlayerPref + serverData2.Key))
				{
					if (serverData2.Value != PlayerPrefs.GetString(PlayFabHelper.prefixPlayerPref + serverData2.Key) &&
						!keysToSend.Contains(serverData2.Key))
					{
						keysToSend.Add(serverData2.Key);
					}
				}
				else
				{
					// The key is absent locally, so the server copy is dropped.
					keysToRemove.Add(serverData2.Key);
				}
			}

			// Tracked keys the server has never seen are queued to send.
			for (int i = 0; i < keys.Count; i++)
			{
				if (!serverData.ContainsKey(keys[i]) && !keysToSend.Contains(keys[i]))
				{
					keysToSend.Add(keys[i]);
				}
			}

			if (keysToSend.Count > 0 || keysToRemove.Count > 0)
			{
				StartSendCourutine();
			}
		}

		/// <summary>
		/// Makes local prefs equal the server data: every entry is written, tracked keys the data
		/// lacks are deleted, and the key list is replaced.
		/// </summary>
		public static void SetLocalPrefs(Dictionary<string, string> data)
		{
			List<string> keysData = new List<string>();

			foreach (KeyValuePair<string, string> serverData in data)
			{
				PlayerPrefs.SetString(PlayFabHelper.prefixPlayerPref + serverData.Key, serverData.Value);
				keysData.Add(serverData.Key);
			}

			for (int i = 0; i < keys.Count; i++)
			{
				if (!keysData.Contains(keys[i]))
				{
					PlayerPrefs.DeleteKey(PlayFabHelper.prefixPlayerPref + keys[i]);
				}
			}

			keys = keysData;

			SaveKeys();

			// Pending purchase claims are dropped along with the old local state.
			purchasesToClaim.Clear();
			SavePurchasesToClaim();
		}

		public static void Set(string key, string value, bool saveKey = false)
		{
			if (keysToRemove.Contains(key))
			{
				keysToRemove.Remove(key);
			}

			PlayerPrefs.SetString(PlayFabHelper.prefixPlayerPref + key, value);
			if (!keys.Contains(key))
			{
				keys.Add(key);
			}
			// The key list is persisted only when asked; otherwise it is saved on a later
			// SaveKeys, Delete or SetLocalPrefs.
			if (saveKey)
			{
				SaveKeys();
			}

			// The key is queued even when the value is unchanged.
			if (!keysToSend.Contains(key))
			{
				keysToSend.Add(key);
			}

			StartSendCourutine();
		}

		public static string Get(string key, string defaultValue = "")
		{
			return PlayerPrefs.GetString(PlayFabHelper.prefixPlayerPref + key, defaultValue);
		}

		/// <summary>
		/// Undoes any queued send and queues a server removal; the key list is always persisted.
		/// </summary>
		public static void Delete(string key)
		{
			if (keysToSend.Contains(key))
			{
				keysToSend.Remove(key);
			}
			PlayerPrefs.DeleteKey(PlayFabHelper.prefixPlayerPref + key);
			if (!keysToRemove.Contains(key))
			{
				keysToRemove.Add(key);
			}
			if (keys.Contains(key))
			{
				keys.Remove(key);
			}

			SaveKeys();

			StartSendCourutine();
		}

		public static void SaveKeys()
		{
			PlayerPrefs.SetString(keysPrefName, JsonMapper.ToJson(keys));
		}

		private static void SavePurchasesToClaim()
		{
			PlayerPrefs.SetString(purchasesToClaimPrefName, JsonMapper.ToJson(purchasesToClaim));
		}

		/// <summary>
		/// The four callback slots are packed in the order the result handlers cast them: success,
		/// conflict, fail, flag.
		/// </summary>
		private static void PlayerPrefsSynchronization(EmptyResult OnSuccess, PlayerPrefsDataResult OnPrefsConflict, Error OnFail, bool prefsFromServer = false)
		{
			ErrorType errorType = PlayFabHelper.CheckAccess();
			if (errorType == ErrorType.None)
			{
				PlayFabHelper.ExecuteCloudScript("GetAllPlayerPrefs", new Dictionary<string, object>(),
					GetAllPlayerPrefsSuccess, GetAllPlayerPrefsFail, new object[] { OnSuccess, OnPrefsConflict, OnFail, prefsFromServer });
			}
			else
			{
				if (OnFail != null)
				{
					OnFail(errorType, string.Empty);
				}
			}
		}

		/// <summary>
		/// Only persists the claim; it is sent with whichever Send runs next, as this does not
		/// start a pass.
		/// </summary>
		public static void ClaimPurchase(string purchaseID)
		{
			purchasesToClaim.Add(purchaseID);
			SavePurchasesToClaim();
		}

		static void GetAllPlayerPrefsSuccess(object value, object customData)
		{
			object[] customDataObject = (object[])customData;
			EmptyResult OnSuccess = (EmptyResult)customDataObject[0];
			PlayerPrefsDataResult OnPrefsConflict = (PlayerPrefsDataResult)customDataObject[1];
			bool prefsFromServer = (bool)customDataObject[3];

			string lastUser = PlayerPrefs.GetString(lastUserPrefName);

			PlayerPrefsData playerPrefsData = JsonMapper.ToObject<PlayerPrefsData>((string)value);

			// A recorded user different from the current one, or an explicit server load,
			// overwrites local prefs with the server copy.
			if (!(string.IsNullOrEmpty(lastUser) || lastUser == PlayFabAuthentication.PlayFabId) ||
				prefsFromServer)
			{
				SetLocalPrefs(playerPrefsData.playerPrefs);

				if (OnSuccess != null)
					OnSuccess();
			}
			else
			{
				// Local data wins when the server copy came from this device or has no device id;
				// a different device goes to the conflict callback, and OnSuccess is not called.
				if (string.IsNullOrEmpty(playerPrefsData.revisionData.deviceId) || SystemInfo.deviceUniqueIdentifier == playerPrefsData.revisionData.deviceId)
				{
					SendLocalPrefsToServer(playerPrefsData.playerPrefs);

					if (OnSuccess != null)
						OnSuccess();
				}
				else
				{
					if (OnPrefsConflict != null)
					{
						OnPrefsConflict(playerPrefsData);
					}
				}
			}

			// The current user is recorded after every successful answer, so the next
			// start compares against them.
			PlayerPrefs.SetString(lastUserPrefName, PlayFabAuthentication.PlayFabId);
		}

		static void GetAllPlayerPrefsFail(ErrorType errorType, string msg, object customData)
		{
			object[] customDataObject = (object[])customData;
			if (customDataObject.Length == 4)
			{
				Error OnFail = (Error)customDataObject[2];
				if (OnFail != null)
				{
					OnFail(errorType, msg);
				}
			}

			// Recorded on failure only when no user is recorded yet, so another user's local
			// prefs never count as this user's.
			if (string.IsNullOrEmpty(PlayerPrefs.GetString(lastUserPrefName)))
				PlayerPrefs.SetString(lastUserPrefName, PlayFabAuthentication.PlayFabId);
		}

		/// <summary>
		/// Does nothing while a pass is running, since SendAfterDelay clears canStartCoroutine
		/// before its first yield.
		/// </summary>
		static void StartSendCourutine()
		{
			if (canStartCoroutine)
			{
				sendCoroutine = PlayFabHelper.PlayFabController.StartCoroutine(SendAfterDelay());
			}
		}

		static IEnumerator SendAfterDelay()
		{
			canStartCoroutine = false;

			yield return new WaitForSeconds(updatePeriod);

			// Snapshots every queued key with its current value, not just the ten Send will take,
			// so later edits can be detected.
			Dictionary<string, string> playerPrefsToSend = new Dictionary<string, string>();
			if (keysToSend.Count > 0)
			{
				for (int i = 0; i < keysToSend.Count; i++)
				{
					playerPrefsToSend.Add(keysToSend[i], Get(keysToSend[i], string.Empty));
				}
			}
			List<string> removedKeys = new List<string>();
			for (int i = 0; i < keysToRemove.Count; i++)
			{
				removedKeys.Add(keysToRemove[i]);
			}

			Send();

			yield return new WaitForSeconds(requestTimeout);

			canStartCoroutine = true;
			sendCoroutine = null;

			// Keys whose value changed since this pass read them are put back at the front of the
			// queue; keys that are still queued are not added again.
			foreach (KeyValuePair<string, string> entry in playerPrefsToSend)
			{
				if (PlayerPrefs.HasKey(PlayFabHelper.prefixPlayerPref + entry.Key) && entry.Value != Get(entry.Key, string.Empty) && !keysToSend.Contains(entry.Key))
					keysToSend.Insert(0, entry.Key);
			}

			// A removed key that was set again in the meantime is queued to send, so the server
			// gets its new value.
			for (int i = removedKeys.Count - 1; i >= 0; i--)
			{
				if (PlayerPrefs.HasKey(PlayFabHelper.prefixPlayerPref + removedKeys[i]) && !keysToSend.Contains(removedKeys[i]))
				{
					keysToSend.Insert(0, removedKeys[i]);
				}
			}

			if (keysToRemove.Count > 0 || keysToSend.Count > 0)
			{
				StartSendCourutine();
			}
		}

		/// <summary>
		/// Can be called directly with a callback; it bypasses the delay but not the canSend gate.
		/// </summary>
		public static void Send(BoolResult SendResult = null)
		{
			if (!canSend)
				return;

			Dictionary<string, string> playerPrefsToSend = new Dictionary<string, string>();
			List<string> keysToRemoveLocal = new List<string>();
			// Takes the first ten queued keys.
			for (int i = 0; i < keysToSend.Count && i < 10; i++)
			{
				playerPrefsToSend.Add(keysToSend[i], Get(keysToSend[i], string.Empty));
			}

			// With more than ten keys to send, no removals go in this batch. Example: twelve keys
			// leave two queued.
			if (keysToSend.Count > 10)
			{
				keysToSend.RemoveRange(0, 10);
			}
			else
			{
				// Removals fill the remaining slots. Example: seven keys and five removals give
				// count 3, leaving two removals queued.
				int count = Mathf.Min(10 - keysToSend.Count, keysToRemove.Count);
				keysToRemoveLocal.AddRange(keysToRemove.GetRange(0, count));
				if (keysToRemove.Count > count)
				{
					keysToRemove.RemoveRange(0, count);
				}
				else
				{
					keysToRemove.Clear();
				}
				keysToSend.Clear();
			}

			// Purchases already awaiting a reply are skipped, and the rest are marked as awaiting.
			List<string> purchasesToClaimLocal = new List<string>(purchasesToClaim);
			for (int i = 0; i < purchasesWaitingForAnwser.Count; i++)
			{
				purchasesToClaimLocal.Remove(purchasesWaitingForAnwser[i]);
			}
			purchasesWaitingForAnwser.AddRange(purchasesToClaimLocal);

			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add("PlayerPrefsToSend", playerPrefsToSend);
			parameters.Add("KeysToRemove", keysToRemoveLocal);
			parameters.Add("PurchasesToClaim", purchasesToClaimLocal);
			RevisionData revision = new RevisionData()
			{
				deviceId = SystemInfo.deviceUniqueIdentifier,
				deviceModel = SystemInfo.deviceModel
			};
			parameters.Add("Revision", revision);

			ErrorType errorType = PlayFabHelper.CheckAccess();
			if (errorType == ErrorType.None)
			{
				PlayFabHelper.ExecuteCloudScript("UpdateUserData", parameters,
					SendSuccess, SendFail, new object[] { playerPrefsToSend, keysToRemoveLocal, purchasesToClaimLocal, SendResult });
			}
			else
			{
				// Without access the batch is handled as a failed send, so it is requeued.
				SendFail(errorType, string.Empty, new object[] { playerPrefsToSend, keysToRemoveLocal, purchasesToClaimLocal, SendResult });
			}
		}

		/// <summary>
		/// The reply value is not inspected; success only reconciles what was sent with the current
		/// local state.
		/// </summary>
		static void SendSuccess(object value, object customData)
		{
			object[] customDataObject = (object[])customData;
			if (customDataObject != null && customDataObject.Length == 4)
			{
				Dictionary<string, string> playerPrefsToSend = (Dictionary<string, string>)customDataObject[0];
				List<string> keysToRemoveLocal = (List<string>)customDataObject[1];
				List<string> purchasesToClaimLocal = (List<string>)customDataObject[2];
				BoolResult SendResult = (BoolResult)customDataObject[3];

				// Keys changed locally while the request was in flight are queued again at the
				// front.
				foreach (KeyValuePair<string, string> entry in playerPrefsToSend)
				{
					if (entry.Value != Get(entry.Key, string.Empty) && !keysToSend.Contains(entry.Key))
					{
						keysToSend.Insert(0, entry.Key);
					}
				}
				for (int i = keysToRemoveLocal.Count - 1; i >= 0; i--)
				{
					if (PlayerPrefs.HasKey(PlayFabHelper.prefixPlayerPref + keysToRemoveLocal[i]) && !keysToSend.Contains(keysToRemoveLocal[i]))
					{
						keysToSend.Insert(0, keysToRemoveLocal[i]);
					}
				}
				// Confirmed purchases leave both lists and the persisted claim list.
				for (int i = 0; i < purchasesToClaimLocal.Count; i++)
				{
					purchasesWaitingForAnwser.Remove(purchasesToClaimLocal[i]);
					purchasesToClaim.Remove(purchasesToClaimLocal[i]);
				}
				SavePurchasesToClaim();

				// If no pass is running, for example after a pause stopped one, the flag is reset
				// and sending resumes.
				if (sendCoroutine == null)
				{
					canStartCoroutine = true;
					if (keysToRemove.Count > 0 || keysToSend.Count > 0)
					{
						StartSendCourutine();
					}
				}

				if (SendResult != null)
				{
					SendResult(true);
				}
			}
		}

		/// <summary>
		/// Puts the whole batch back: keys and removals go to the end of their queues, and
		/// purchases are freed from waiting so the next Send includes them again.
		/// </summary>
		static void SendFail(ErrorType errorType, string msg, object customData)
		{
			object[] customDataObject = (object[])customData;
			if (customDataObject != null && customDataObject.Length == 4)
			{
				Dictionary<string, string> playerPrefsToSend = (Dictionary<string, string>)customDataObject[0];
				List<string> keysToRemoveLocal = (List<string>)customDataObject[1];
				List<string> purchasesToClaimLocal = (List<string>)customDataObject[2];
				BoolResult SendResult = (BoolResult)customDataObject[3];

				foreach (KeyValuePair<string, string> entry in playerPrefsToSend)
				{
					if (!keysToSend.Contains(entry.Key))
						keysToSend.Add(entry.Key);
				}
				for (int i = 0; i < keysToRemoveLocal.Count; i++)
				{
					if (!keysToRemove.Contains(keysToRemoveLocal[i]))
						keysToRemove.Add(keysToRemoveLocal[i]);
				}
				for (int i = 0; i < purchasesToClaimLocal.Count; i++)
				{
					purchasesWaitingForAnwser.Remove(purchasesToClaimLocal[i]);
				}

				if (sendCoroutine != null)
				{
					PlayFabHelper.PlayFabController.StopCoroutine(sendCoroutine);
					sendCoroutine = null;
				}

				if (SendResult != null)
				{
					SendResult(false);
				}
			}

			// This block runs even when customData is missing or malformed.
			if (sendCoroutine == null)
			{
				canStartCoroutine = true;
				// A wrong session ticket does not restart sending.
				if (errorType != ErrorType.WrongSessionTicket)
				{
					StartSendCourutine();
				}
			}
		}

		/// <summary>
		/// Sends any queued changes at once instead of waiting for the delay.
		/// </summary>
		static void OnApplicationQuit()
		{
			PlayerPrefsController.SaveAll();

			if (keysToSend.Count > 0 || keysToRemove.Count > 0)
			{
				Send();
			}
		}

		/// <summary>
		/// On pause, a pending delayed pass is stopped and the queue is sent immediately; the send
		/// result handlers then re-enable starting passes.
		/// </summary>
		static void OnApplicationPause(bool pause)
		{
			if (pause)
				PlayerPrefsController.SaveAll();

			if (pause)
			{
				if (keysToSend.Count > 0 || keysToRemove.Count > 0)
				{
					if (sendCoroutine != null)
					{
						PlayFabHelper.PlayFabController.StopCoroutine(sendCoroutine);
						sendCoroutine = null;
					}
					Send();
				}
			}
		}
	}
}
