/*
 * Shared plumbing for the plug-in's scripts: a lazily created PlayFabController game object, a
 * connectivity test that a settings hook can replace, prefixed logging, and an access gate that
 * checks connection, then initialisation, then login. ExecuteCloudScript wraps PlayFab's client
 * call, adds the session ticket to the parameters, and sorts each failure into an ErrorType. On a
 * ticket rejection it raises WrongSessionTicket before the caller's OnFail runs.
 */
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    public static class PlayFabHelper
    {
        /// <summary>
        /// Prepended to the PlayerPrefs keys of the plug-in's scripts, as PlayFabPurchase does.
        /// </summary>
        public const string prefixPlayerPref = "PlayFab_";
        public static Dictionary<ScriptType, int> cloudScriptVersions = new Dictionary<ScriptType, int>();
        /// <summary>
        /// Raised when the server answers a cloud script call with the message WrongSessionTicket,
        /// before that call's OnFail runs.
        /// </summary>
        public static event EmptyResult WrongSessionTicket;
        static PlayFabController playFabController;

        internal static PlayFabController PlayFabController
        {
            get
            {
                // Created on first access. Unity's null check on a destroyed object also makes it
                // recreate the game object after that object is destroyed.
                if (playFabController == null)
                    playFabController = new GameObject("PlayFabController").AddComponent<PlayFabController>();
                return playFabController;
            }
        }

        public static bool InternetReachability
        {
            get
            {
                // When a hook is set in the settings, it replaces Unity's reachability test
                // entirely.
                if (PlayFabPluginSettings.CheckInternetConnection != null)
                    return PlayFabPluginSettings.CheckInternetConnection();
                return Application.internetReachability != NetworkReachability.NotReachable;
            }
        }

        public static void Log(string text, ScriptType scriptType)
        {
            // With logging off, the settings' LogAction is skipped as well.
            if (!PlayFabPluginSettings.LogEnable)
                return;
            // Example: Log("ok", ScriptType.PlayFabFriends) outputs "PlayFabFriends: ok".
            text = scriptType + ": " + text;
            Debug.Log(text);
            if (PlayFabPluginSettings.LogAction != null)
                PlayFabPluginSettings.LogAction(text);
        }

        public static ErrorType CheckAccess()
        {
            // The checks run in this order, so an offline device reports InternetNotReachable even
            // when it is also not logged in.
            if (!InternetReachability)
                return ErrorType.InternetNotReachable;
            if (!PlayFabAuthentication.Initialized)
                return ErrorType.PluginNotInitialized;
            if (!PlayFabAuthentication.LoggedIn)
                return ErrorType.UserNotLoggedIn;
            return ErrorType.None;
        }

        public static void CheckSessionTicket(CustomDataResult OnSuccess, CustomDataError OnFail, object customData)
        {
            // The value the server returns is dropped, and OnSuccess receives only customData.
            ExecuteCloudScript("CheckSessionTicket", new Dictionary<string, object>(), (value, data) => OnSuccess(data), OnFail, customData);
        }

        // Every call carries the session ticket, so the server refuses one that a later login replaced.
        public static void ExecuteCloudScript(string functionName, Dictionary<string, object> parameters, CloudScriptResult OnSuccess, CustomDataError OnFail, object customData, int? version = null)
        {
            // This writes into the caller's dictionary, so the key SessionTicket is reserved and
            // stays in that dictionary after the call.
            parameters["SessionTicket"] = PlayFabAuthentication.SessionTicket;
            ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest { FunctionName = functionName, FunctionParameter = parameters, SpecificRevision = version };
            PlayFabClientAPI.ExecuteCloudScript(request, result =>
            {
                // An error inside the cloud script arrives here with result.Error set. A transport
                // or API error takes the last lambda instead.
                if (result.Error == null)
                {
                    // customData passes through untouched, so a caller can tell its calls apart.
                    OnSuccess(result.FunctionResult, customData);
                }
                else if (result.Error.Message == "WrongSessionTicket")
                {
                    if (WrongSessionTicket != null)
                        WrongSessionTicket();
                    // The failure callback still runs after the event.
                    OnFail(ErrorType.WrongSessionTicket, result.Error.Message, customData);
                }
                else
                {
                    OnFail(ErrorType.PlayFab, result.Error.Message, customData);
                }
            }, error => OnFail(ErrorType.PlayFab, error.ErrorMessage, customData));
        }
    }
}
