/*
 * Signs players in to PlayFab from a Unity game, either with a custom ID saved in PlayerPrefs or
 * by trying a list of platform credentials in order; it also links, unlinks and moves external
 * identities and wraps a few account, friend-list, time and currency calls. Most public entry
 * points check their preconditions first, then send a PlayFab request whose customData is an
 * object array holding the caller's callbacks and any state the next step needs. Each result
 * handler casts that array back, checks its length against the shape its requester packed, and
 * then either calls the caller or starts the next request. Full sign-ins go through SetUserData,
 * which fills the static player fields and then runs the "SetSessionTicket" cloud script before
 * loggedIn is set. Init must run before the login calls, which otherwise report
 * ErrorType.PluginNotInitialized. All flows share the static fields, so the handler that runs last
 * decides what Name, PlayFabId, SessionTicket and FacebookInfo return.
 */
using UnityEngine;
using PlayFab;
using System.Collections.Generic;
using PlayFab.ClientModels;
using System;
using System.Security.Cryptography;
using MIVEFEN.PlayFabPhotonPlugin;
using LitJson;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    /// <summary>
    /// Static, so all state lives in the fields below and lasts as long as the app domain; callers
    /// work only through the public methods, the read-only properties and the callbacks they pass
    /// in, never through instances.
    /// </summary>
    public static class PlayFabAuthentication
    {
        /// <summary>
        /// Stays null until a sign-in payload reports a Facebook identity or a Facebook link
        /// succeeds; OverrideFacebook reads null as "no current link" and skips its first unlink
        /// step.
        /// </summary>
        static FacebookInfo? facebookInfo = null;

        /// <summary>
        /// One shared cryptographic generator used only to build new custom IDs; RandomIndex takes
        /// a lock on it around every read, so concurrent callers draw from it one at a time.
        /// </summary>
        static readonly RandomNumberGenerator randomGenerator = RandomNumberGenerator.Create();

        #region private variables
        /// <summary>
        /// Filled from the login payload's TitleInfo by SetUserData and replaced by a successful
        /// SetDisplayName; Name prefers it over userName and playFabId.
        /// </summary>
        static string displayName;
        /// <summary>
        /// Set from the sign-in payload and also by AddUsernamePasswordSuccess once a PlayFab user
        /// name is added to the account.
        /// </summary>
        static string userName;
        /// <summary>
        /// Cleared at the start of every SetUserData and set again from the payload, or set
        /// directly by CreateAccountSuccess for a brand-new account.
        /// </summary>
        static string playFabId;
        /// <summary>
        /// Unlike the other identity fields, SetUserData does not clear this one; it is overwritten
        /// only when a payload carries CustomIdInfo or the CustomId setter runs.
        /// </summary>
        static string customId;
        /// <summary>
        /// Set by Init and never reset by any code here.
        /// </summary>
        static bool initialized;
        /// <summary>
        /// Raw sign-in flag; read it through LoggedIn, which also requires initialized. Set after
        /// the session-ticket script succeeds or by CreateAccountSuccess, and cleared by LogOut, by
        /// a failed session-ticket script and by every path that reports ErrorType.LogOut.
        /// </summary>
        static bool loggedIn;
        /// <summary>
        /// Copied from each full sign-in and from the custom-ID logins that return the player to
        /// their own account in the Facebook flows; it is not copied from the temporary Facebook
        /// logins.
        /// </summary>
        static string sessionTicket = null;
        #endregion

        #region Log
        /// <summary>
        /// Every message from this class goes through PlayFabHelper.Log with the
        /// ScriptType.PlayFabAuthentication tag, so all of its output shares one source label.
        /// </summary>
        static void Log(string text)
        {
            PlayFabHelper.Log(text, ScriptType.PlayFabAuthentication);
        }
        #endregion

        #region static properties
        /// <summary>
        /// Player name, display, user or PlayFabId
        /// </summary>
        public static string Name
        {
            get
            {
                // Falls back from display name to user name to PlayFabId, skipping null and empty
                // values; a player with no display name but user name "player1" gets "player1".
                // When all three are missing the result is an empty string, never null.
                if (!string.IsNullOrEmpty(displayName))
                {
                    return displayName;
                }
                else if (!string.IsNullOrEmpty(userName))
                {
                    return userName;
                }
                else if (!string.IsNullOrEmpty(playFabId))
                {
                    return playFabId;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Return account playFab id
        /// </summary>
        public static string PlayFabId
        {
            get
            {
                return playFabId;
            }
        }

        /// <summary>
        /// Get or set Custom ID
        /// </summary>
        public static string CustomId
        {
            get
            {
                return customId;
            }
            set
            {
                // The field changes first, then the value is written to PlayerPrefs under the
                // prefixPlayerPref plus enum-name key.
                customId = value;
                // This key must match the one LoginWithCustomID, GetUserDataSuccess,
                // GetPokerUserDataForFacebookSuccess and the unlink handlers read; a different key
                // there would make them report a missing saved account.
                PlayerPrefs.SetString(PlayFabHelper.prefixPlayerPref + AccountType.CustomID, value);
            }
        }

        /// <summary>
        /// Get session ticket
        /// </summary>
        public static string SessionTicket
        {
            get
            {
                return sessionTicket;
            }
        }

        /// <summary>
        /// Get Facebook info
        /// </summary>
        public static FacebookInfo? FacebookInfo
        {
            get
            {
                return facebookInfo;
            }
        }

        /// <summary>
        /// Shared last step of every full sign-in. It resets the identity fields so nothing of an
        /// earlier account survives, copies what the payload offers, stores the session ticket and
        /// runs the "SetSessionTicket" cloud script. OnSuccess or OnFail runs only after that
        /// script answers and receives the LoginResult's own CustomData, so each login path gets
        /// back exactly the array it packed.
        /// </summary>
        static void SetUserData(LoginResult obj, CustomDataResult OnSuccess, CustomDataResult OnFail)
        {
            Log("SetUserData");

            // Cleared first because the payload may lack parts; a value the new account does not
            // report must read null rather than the previous player's value.
            playFabId = null;
            userName = null;
            displayName = null;
            facebookInfo = null;

            // InfoResultPayload is only filled when the request asked for it; every login reaching
            // this method sets GetUserAccountInfo, and without it these fields would stay null and
            // Name would return an empty string.
            if (obj.InfoResultPayload != null && obj.InfoResultPayload.AccountInfo != null)
            {
                playFabId = obj.InfoResultPayload.AccountInfo.PlayFabId;
                userName = obj.InfoResultPayload.AccountInfo.Username;

                if (obj.InfoResultPayload.AccountInfo.TitleInfo != null)
                {
                    // TitleInfo holds the title-specific display name, which can be null even when
                    // AccountInfo is present.
                    displayName = obj.InfoResultPayload.AccountInfo.TitleInfo.DisplayName;
                }

                if(obj.InfoResultPayload.AccountInfo.CustomIdInfo != null)
                {
                    customId = obj.InfoResultPayload.AccountInfo.CustomIdInfo.CustomId;
                    // Saving the server's custom ID keeps PlayerPrefs in step with the account
                    // just signed in, so a later LoginWithCustomID reopens the same account, even
                    // when this sign-in used some other credential that happens to have a custom
                    // ID attached.
                    PlayerPrefs.SetString(PlayFabHelper.prefixPlayerPref + AccountType.CustomID, customId);
                }

                if(obj.InfoResultPayload.AccountInfo.FacebookInfo != null)
                {
                    // Only the Facebook name and ID are kept; if the account has no Facebook link,
                    // facebookInfo keeps the null set above.
                    facebookInfo = new FacebookInfo 
                    { 
                        facebookFullName = obj.InfoResultPayload.AccountInfo.FacebookInfo.FullName, 
                        facebookID = obj.InfoResultPayload.AccountInfo.FacebookInfo.FacebookId 
                    };
                }
            }

            // The ticket is stored before the cloud call and kept even if that call fails; only
            // loggedIn reflects the failure, through the fail handler.
            sessionTicket = obj.SessionTicket;
            // The three-slot array {login CustomData, OnSuccess, OnFail} is the shape both result
            // handlers test for; with any other length they return without calling anything.
            PlayFabHelper.ExecuteCloudScript("SetSessionTicket", new Dictionary<string, object>(), SetSessionTicketWithUserDataSuccess, SetSessionTicketWithUserDataFail, new object[] { obj.CustomData, OnSuccess, OnFail });
        }

        /// <summary>
        /// Unpacks slot 1 and passes it slot 0, the CustomData of the original login request, so
        /// the login path continues with its own data.
        /// </summary>
        static void SetSessionTicketWithUserDataSuccess(object value, object customData)
        {
            Log("SetSessionTicketWithUserDataSuccess");
            object[] customDataArray = (object[])customData;

            // A length other than 3 ends the flow silently, which cannot happen with the array
            // SetUserData builds.
            if (customDataArray != null && customDataArray.Length == 3)
            {
                CustomDataResult OnSuccess = (CustomDataResult)customDataArray[1];

                if (OnSuccess != null)
                {
                    OnSuccess(customDataArray[0]);
                }
            }
        }

        /// <summary>
        /// Mirrors the success handler but calls slot 2; the script's errorType and msg are only
        /// logged, and the login path's own fail handler chooses what to report.
        /// </summary>
        static void SetSessionTicketWithUserDataFail(ErrorType errorType, string msg, object customData)
        {
            // The message part is appended only when present, so the log line reads "type" or
            // "type, msg".
            Log("SetSessionTicketWithUserDataFail - " + errorType.ToString() + ((!string.IsNullOrEmpty(msg)) ? ", " + msg : string.Empty));

            object[] customDataArray = (object[])customData;

            if (customDataArray != null && customDataArray.Length == 3)
            {
                CustomDataResult OnFail = (CustomDataResult)customDataArray[2];

                if (OnFail != null)
                {
                    OnFail(customDataArray[0]);
                }
            }
        }
        #endregion

        #region static properties only valid after Initialize()
        /// <summary>
        /// True once Init has run; nothing in this class sets it back to false.
        /// </summary>
        public static bool Initialized
        {
            get
            {
                return initialized;
            }
        }

        public static bool LoggedIn
        {
            get
            {
                // Requires Init as well as a finished sign-in; LogOut clears only the second half,
                // so Initialized stays true after logging out.
                return (initialized && loggedIn);
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Clears the flag only: the identity fields, session ticket and FacebookInfo keep their
        /// values, so Name still returns the last player's name after this call.
        /// </summary>
        internal static void LogOut()
        {
            loggedIn = false;
        }

        /// <summary>
        /// Initialize PlayFab
        /// </summary>
        /// <param name="appID">appID given by PlayFab</param>
        public static void Init(string appID)
        {
            // Sets the title for every later request; each login below also copies
            // PlayFabSettings.TitleId into its request where it sets one, so this must run before
            // any sign-in.
            PlayFabSettings.TitleId = appID;
            initialized = true;
            // Every Init call sets PlayFabPluginSettings.MaxRequestTime to 180, overriding any
            // earlier value.
            PlayFabPluginSettings.MaxRequestTime = 180.0f;

            // Logged after the settings change, so the log line confirms the title actually
            // applied.
            Log("Init - " + appID);
        }

        /// <summary>
        /// Get cloud script versions from title
        /// </summary>
        /// <param name="OnSucces">Event on success</param>
        /// <param name="OnFail">Event on fail</param>
        public static void GetCloudScriptVersions(EmptyResult OnSucces = null, Error OnFail = null)
        {
            // Requests only the "cloudScriptVersions" title-data key; its value is parsed below as
            // a JSON object from ScriptType names to integers.
            var request = new GetTitleDataRequest { Keys = new List<string>() { "cloudScriptVersions" } };
            // Unlike the other entry points there is no internet or Init check here; OnSucces and
            // OnFail ride along as a two-slot array that both handlers test by length.
            PlayFabClientAPI.GetTitleData(request, GetCloudScriptVersionsSuccess, GetCloudScriptVersionsFail, new object[] { OnSucces, OnFail });
        }

        /// <summary>
        /// Rebuilds PlayFabHelper.cloudScriptVersions from scratch on every successful response, so
        /// the table always reflects the latest title data.
        /// </summary>
        static void GetCloudScriptVersionsSuccess(GetTitleDataResult obj)
        {
            Log("GetCloudScriptVersionsSuccess");

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 2)
            {
                EmptyResult OnSuccess = (EmptyResult)customDataArray[0];

                // Clearing first means a title without the key leaves the table empty; an
                // exception from the JSON parse also leaves it empty, while one from Enum.Parse
                // part-way leaves only the entries added before it.
                PlayFabHelper.cloudScriptVersions.Clear();

                if (obj.Data.ContainsKey("cloudScriptVersions"))
                {
                    // For example the stored text {"PlayFabAuthentication": 3} becomes one pair
                    // that maps ScriptType.PlayFabAuthentication to 3.
                    Dictionary<string, int> scriptVersions = LitJson.JsonMapper.ToObject<Dictionary<string, int>>(obj.Data["cloudScriptVersions"]);

                    foreach (KeyValuePair<string, int> pair in scriptVersions)
                    {
                        // Enum.Parse throws on a key that is not a ScriptType name, which ends
                        // this handler before OnSuccess runs, and Add throws if two keys parse to
                        // the same enum value.
                        PlayFabHelper.cloudScriptVersions.Add((ScriptType)System.Enum.Parse(typeof(ScriptType), pair.Key), pair.Value);
                    }
                }

                // OnSuccess takes no arguments; callers read the versions from
                // PlayFabHelper.cloudScriptVersions afterwards.
                if (OnSuccess != null)
                {
                    OnSuccess();
                }
            }
        }

        /// <summary>
        /// Reports ErrorType.PlayFab with the server message and leaves the version table exactly
        /// as it was before the request.
        /// </summary>
        static void GetCloudScriptVersionsFail(PlayFabError obj)
        {
            Log("GetCloudScriptVersionsFail - " + obj.ErrorMessage);

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 2)
            {
                Error OnFail = (Error)customDataArray[1];

                if (OnFail != null)
                {
                    OnFail(ErrorType.PlayFab, obj.ErrorMessage);
                }
            }
        }

        /// <summary>
        /// Create new Custom ID account
        /// </summary>
        /// <param name="OnSuccess">Event on success and returns new custom ID</param>
        /// <param name="OnFail">Event on fail</param>
        public static void CreateAccount(StringResult OnSuccess, Error OnFail)
        {
            // Generates a fresh custom ID and logs in with CreateAccount set, so the server makes
            // a new account for it. The checks below run in order, first internet reachability and
            // then Init, and each failure reaches OnFail synchronously without a request.
            Log("Create Account");

            if (PlayFabHelper.InternetReachability)
            {
                if (initialized)
                {
                    // Timestamp followed by 10 to 20 random letters and digits; a call at
                    // 09:05:07.042 contributes "090507042" after the year, month and day digits,
                    // followed by a random part such as "aZ3k9QpLmT".
                    string str = GetDate() + RandomString();
                    Log("Custom ID - " + str);

                    // CreateAccount = true lets the server create the account; an ID that already
                    // exists logs into that account instead, which CreateAccountSuccess detects
                    // through NewlyCreated. No account info is requested because this path never
                    // calls SetUserData.
                    LoginWithCustomIDRequest request = new LoginWithCustomIDRequest { TitleId = PlayFabSettings.TitleId, CustomId = str, CreateAccount = true };

                    // {str, OnSuccess, OnFail}: the generated ID travels with the request because
                    // it is saved to PlayerPrefs only after the server confirms a new account.
                    PlayFabClientAPI.LoginWithCustomID(request, CreateAccountSuccess, CreateAccountFail, new object[] { str, OnSuccess, OnFail });
                }
                else if (OnFail != null)
                {
                    OnFail(ErrorType.PluginNotInitialized, string.Empty);
                }
            }
            else if (OnFail != null)
            {
                OnFail(ErrorType.InternetNotReachable, string.Empty);
            }
        }

        static void CreateAccountSuccess(LoginResult obj)
        {
            Log("CreateAccountSuccess, NewlyCreated - " + obj.NewlyCreated);

            // Cleared before NewlyCreated is checked, so FacebookInfo reads null after any
            // successful response, new account or not.
            facebookInfo = null;

            object[] customDataArray = (object[])obj.CustomData;

            // The three slots are the ID, the StringResult and the Error packed by CreateAccount;
            // any other length drops the response without a callback.
            if (customDataArray != null && customDataArray.Length == 3)
            {
                string str = (string)customDataArray[0];
                StringResult OnSuccess = (StringResult)customDataArray[1];
                Error OnFail = (Error)customDataArray[2];

                // Only a new account is adopted: loggedIn is set directly, without SetUserData or
                // the session-ticket script, so sessionTicket, userName and displayName keep
                // whatever they held before.
                if (obj.NewlyCreated == true)
                {
                    loggedIn = true;
                    playFabId = obj.PlayFabId;
                    // Going through the CustomId setter rather than the field also writes the ID
                    // to PlayerPrefs, which is what lets LoginWithCustomID find it next time.
                    CustomId = str;

                    if (OnSuccess != null)
                    {
                        // The caller receives the same generated ID that was just stored, so it
                        // can show or keep it.
                        OnSuccess(str);
                    }
                }
                else if (OnFail != null)
                {
                    // custom id alredy exist
                    OnFail(ErrorType.Other, "Account already created");
                }
            }
        }

        /// <summary>
        /// Server rejections reach OnFail with the message; nothing is saved, so PlayerPrefs still
        /// holds any earlier custom ID and the fields are unchanged.
        /// </summary>
        static void CreateAccountFail(PlayFabError obj)
        {
            Log("CreateAccountFail - " + obj.ErrorMessage);

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 3)
            {
                Error OnFail = (Error)customDataArray[2];

                if (OnFail != null)
                {
                    OnFail(ErrorType.PlayFab, obj.ErrorMessage);
                }
            }
        }

        /// <summary>
        /// Builds a 10 to 20 character string from the 62 letters and digits in valid, each pick
        /// drawn through RandomIndex so every character is equally likely.
        /// </summary>
        static string RandomString()
        {
            // RandomIndex(11) yields 0 to 10, so length runs from 10 to 20 inclusive.
            int length = 10 + RandomIndex(11);
            string str = string.Empty;
            const string valid = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnoprqstuvwxyz0123456789";
            int length2 = valid.Length;

            for (int i = 0; i < length; i++)
            {
                // Each pick is an index in [0, 62), so every character comes from valid.
                str += valid[RandomIndex(length2)];
            }

            return str;
        }

        /// <summary>
        /// Returns a uniform value in [0, range) by rejection sampling 32-bit random numbers; range
        /// must be positive, since uint.MaxValue % 0 throws DivideByZeroException.
        /// </summary>
        static int RandomIndex(int range)
        {
            byte[] buffer = new byte[4];
            // limit is the largest multiple of range not above uint.MaxValue. For range 11,
            // uint.MaxValue % 11 is 3, so limit is 4294967292; draws at or above it are redrawn,
            // leaving exactly 390451572 accepted draws for each result.
            uint limit = uint.MaxValue - (uint.MaxValue % (uint)range);
            uint value;

            // The lock makes calls on the shared generator happen one at a time when several
            // threads create accounts together.
            lock (randomGenerator)
            {
                do
                {
                    randomGenerator.GetBytes(buffer);
                    // Four random bytes read as one unsigned 32-bit value, covering 0 to
                    // uint.MaxValue.
                    value = BitConverter.ToUInt32(buffer, 0);
                }
                while (value >= limit);
            }

            // Every accepted value is below limit, so each remainder from 0 to range - 1 occurs
            // equally often.
            return (int)(value % (uint)range);
        }

        /// <summary>
        /// Formats local time as the year, then two-digit month, day, hour, minute and second, then
        /// three-digit milliseconds, with no separators; the year is appended as is, without
        /// padding.
        /// </summary>
        public static string GetDate()
        {
            string str = string.Empty;
            // DateTime.Now is read once so all parts come from the same instant and cannot roll
            // over between fields.
            System.DateTime now = System.DateTime.Now;

            str += now.Year;

            // Zero padding keeps every part a fixed width, so month 3 becomes "03" and two results
            // with the same year width compare in time order as strings.
            if (now.Month < 10)
            {
                str += '0';
            }
            str += now.Month;

            if (now.Day < 10)
            {
                str += '0';
            }
            str += now.Day;

            if (now.Hour < 10)
            {
                str += '0';
            }
            str += now.Hour;

            if (now.Minute < 10)
            {
                str += '0';
            }
            str += now.Minute;

            if (now.Second < 10)
            {
                str += '0';
            }
            str += now.Second;

            // Milliseconds may need two pad zeros: 7 becomes "007", 45 becomes "045" and 123 stays
            // "123".
            if (now.Millisecond < 10)
            {
                str += "00";
            }
            else if (now.Millisecond < 100)
            {
                str += '0';
            }
            str += now.Millisecond;

            return str;
        }

        /// <summary>
        /// Login with Custom ID
        /// </summary>
        /// <param name="OnSuccess">Event on success</param>
        /// <param name="OnFail">Event on fail</param>
        public static void LoginWithCustomID(EmptyResult OnSuccess, Error OnFail)
        {
            // Reopens the account whose custom ID was saved in PlayerPrefs and runs the full
            // SetUserData path, so the identity fields, FacebookInfo and session ticket are all
            // filled before the caller hears back.
            Log("LoginWithCustomID");

            if (PlayFabHelper.InternetReachability)
            {
                if (initialized)
                {
                    // Same key the CustomId setter and SetUserData write; an empty result means no
                    // ID was stored on this device, reported as ErrorType.NoAccountSaved without a
                    // request.
                    string str = PlayerPrefs.GetString(PlayFabHelper.prefixPlayerPref + AccountType.CustomID);

                    if (!string.IsNullOrEmpty(str))
                    {
                        // CreateAccount = true means a saved ID the server no longer knows gets a
                        // new account rather than an error; GetUserAccountInfo fills the payload
                        // SetUserData reads.
                        LoginWithCustomIDRequest request = new LoginWithCustomIDRequest 
                            { TitleId = PlayFabSettings.TitleId, CustomId = str, 
                                CreateAccount = true, 
                                InfoRequestParameters = new GetPlayerCombinedInfoRequestParams {GetUserAccountInfo = true} };

                        // The two-slot array {OnSuccess, OnFail} goes through SetUserData
                        // untouched and comes back to SetUserDataCustomIDSuccess or
                        // SetUserDataCustomIDFail.
                        PlayFabClientAPI.LoginWithCustomID(request, LoginWithCustomIDSuccess, LoginWithCustomIDFail, new object[] { OnSuccess, OnFail });
                    }
                    else if (OnFail != null)
                    {
                        OnFail(ErrorType.NoAccountSaved, string.Empty);
                    }
                }
                else if (OnFail != null)
                {
                    OnFail(ErrorType.PluginNotInitialized, string.Empty);
                }
            }
            else if (OnFail != null)
            {
                OnFail(ErrorType.InternetNotReachable, string.Empty);
            }
        }

        static void LoginWithCustomIDSuccess(LoginResult obj)
        {
            Log("LoginWithCustomIDSuccess");
            // Hands the custom-ID handlers to SetUserData, so the caller is answered only after
            // the session-ticket script.
            SetUserData(obj, SetUserDataCustomIDSuccess, SetUserDataCustomIDFail);
        }

        /// <summary>
        /// Runs after the session-ticket script succeeded; Name already reflects the new payload
        /// because SetUserData filled the fields before the script ran.
        /// </summary>
        static void SetUserDataCustomIDSuccess(object customData)
        {
            Log("SetUserDataCustomIDSuccess, name - " + Name);

            // Set before the callback, so LoggedIn already reads true inside OnSuccess.
            loggedIn = true;

            object[] customDataArray = (object[])customData;

            if (customData != null && customDataArray.Length == 2)
            {
                EmptyResult OnSuccess = (EmptyResult)customDataArray[0];

                if (OnSuccess != null)
                {
                    OnSuccess();
                }
            }
        }

        /// <summary>
        /// Reached when the login worked but the session-ticket script failed: loggedIn is cleared
        /// although the identity fields and ticket are already filled, and the caller gets a fixed
        /// message instead of the script's.
        /// </summary>
        static void SetUserDataCustomIDFail(object customData)
        {
            Log("SetUserDataCustomIDFail");

            loggedIn = false;

            object[] customDataArray = (object[])customData;

            if (customDataArray != null && customDataArray.Length == 2)
            {
                Error OnFail = (Error)customDataArray[1];

                if (OnFail != null)
                {
                    OnFail(ErrorType.PlayFab, "Set session ticket fail.");
                }
            }
        }

        /// <summary>
        /// PlayFab refused the login itself; none of the static fields change and the server
        /// message goes to OnFail with ErrorType.PlayFab.
        /// </summary>
        static void LoginWithCustomIDFail(PlayFabError obj)
        {
            Log("LoginWithCustomIDFail - " + obj.ErrorMessage);

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 2)
            {
                Error OnFail = (Error)customDataArray[1];

                if (OnFail != null)
                {
                    OnFail(ErrorType.PlayFab, obj.ErrorMessage);
                }
            }
        }

        /// <summary>
        /// Login with custom data using loginPriority (login succeeds when first login succeed)
        /// </summary>
        /// <param name="loginPriority">Priority of login data. Logins are evaluated in the order they appear in the list</param>
        /// <param name="OnSuccess">Event on success and returns what account type succeeded</param>
        /// <param name="OnFail">Event on fail</param>
        public static void LoginWithCustomData(List<LoginData> loginPriority, AccountTypeResult OnSuccess, Error OnFail)
        {
            // Tries each LoginData in loginPriority in order and stops at the first that signs in,
            // reporting its AccountType; internet, Init and list checks fail synchronously before
            // any attempt.
            Log("LoginWithCustomData");

            if (PlayFabHelper.InternetReachability)
            {
                if (initialized)
                {
                    // A null list is an error, but an empty list passes this check and ends at
                    // once in "Non custom data succeeded".
                    if (loginPriority != null)
                    {
                        // Starts the chain at index 0; the private overload handles every later
                        // step.
                        LoginWithCustomData(loginPriority, 0, OnSuccess, OnFail);
                    }
                    else if (OnFail != null)
                    {
                        OnFail(ErrorType.Other, "Login priority not set");
                    }
                }
                else if (OnFail != null)
                {
                    OnFail(ErrorType.PluginNotInitialized, string.Empty);
                }
            }
            else if (OnFail != null)
            {
                OnFail(ErrorType.InternetNotReachable, string.Empty);
            }
        }

        /// <summary>
        /// One step of the priority chain. nextCalls packs the list, the current index and the
        /// caller's two callbacks, so the shared OnLoginCustomDataFail can resume at index + 1
        /// after a failure that arrives asynchronously.
        /// </summary>
        static void LoginWithCustomData(List<LoginData> loginPriority, int index, AccountTypeResult OnLoginWithCustomDataSuccess, Error OnLoginWithCustomDataFail)
        {
            // Running past the end means every entry failed; with [Facebook, CustomID], a failed
            // Facebook login moves to index 1 and a failed custom-ID login moves to index 2, which
            // lands in the else branch.
            if (index < loginPriority.Count)
            {
                object [] nextCalls = new object[] { loginPriority, index, OnLoginWithCustomDataSuccess, OnLoginWithCustomDataFail };

                // Each entry is cast to the data class its Type names, so a LoginData whose Type
                // disagrees with its class throws InvalidCastException here.
                switch (loginPriority[index].Type)
                {
                    case AccountType.AndroidDeviceID:
                        // Every case passes the chain handlers plus nextCalls; the provider method
                        // stores nextCalls in slot 3 of its own request array.
                        LoginWithAndroidDeviceID((AndroidDeviceLoginData)loginPriority[index], OnLoginCustomDataSuccess, OnLoginCustomDataFail, nextCalls);
                        break;
                    case AccountType.CustomID:
                        LoginWithCustomID((CustomIDLoginData)loginPriority[index], OnLoginCustomDataSuccess, OnLoginCustomDataFail, nextCalls);
                        break;
                    case AccountType.EmailAddress:
                        LoginWithEmailAddress((EmailAddressLoginData)loginPriority[index], OnLoginCustomDataSuccess, OnLoginCustomDataFail, nextCalls);
                        break;
                    case AccountType.Facebook:
                        LoginWithFacebook((FacebookLoginData)loginPriority[index], OnLoginCustomDataSuccess, OnLoginCustomDataFail, nextCalls);
                        break;
                    case AccountType.GameCenter:
                        LoginWithGameCenter((GameCenterLoginData)loginPriority[index], OnLoginCustomDataSuccess, OnLoginCustomDataFail, nextCalls);
                        break;
                    case AccountType.GoogleAccount:
                        LoginWithGoogleAccount((GoogleAccountLoginData)loginPriority[index], OnLoginCustomDataSuccess, OnLoginCustomDataFail, nextCalls);
                        break;
                    case AccountType.IOSDeviceID:
                        LoginWithIOSDeviceID((IOSDeviceLoginData)loginPriority[index], OnLoginCustomDataSuccess, OnLoginCustomDataFail, nextCalls);
                        break;
                    case AccountType.Kongregate:
                        LoginWithKongregate((KongregateLoginData)loginPriority[index], OnLoginCustomDataSuccess, OnLoginCustomDataFail, nextCalls);
                        break;
                    case AccountType.PlayFab:
                        LoginWithPlayFab((PlayFabLoginData)loginPriority[index], OnLoginCustomDataSuccess, OnLoginCustomDataFail, nextCalls);
                        break;
                    case AccountType.Steam:
                        LoginWithSteam((SteamLoginData)loginPriority[index], OnLoginCustomDataSuccess, OnLoginCustomDataFail, nextCalls);
                        break;
                    case AccountType.Twitch:
                        LoginWithTwitch((TwitchLoginData)loginPriority[index], OnLoginCustomDataSuccess, OnLoginCustomDataFail, nextCalls);
                        break;
                }
            }
            else if (OnLoginWithCustomDataFail != null)
            {
                // Only this final failure reaches the caller; the errors of the individual
                // attempts appear only in the log.
                OnLoginWithCustomDataFail(ErrorType.Other, "Non custom data succeeded");
            }
        }

        /// <summary>
        /// End of a successful chain: customData is the nextCalls array handed back by
        /// SetUserDataSuccess, and slot 2 is the caller's AccountTypeResult.
        /// </summary>
        static void OnLoginCustomDataSuccess(AccountType linkType, object customData = null)
        {
            Log("OnLoginCustomDataSuccess - " + linkType.ToString() + ", Name - " + Name);
            object[] customDataArray = (object[])customData;

            if (customDataArray.Length == 4)
            {
                AccountTypeResult OnLoginWithCustomDataSuccess = (AccountTypeResult)customDataArray[2];

                if (OnLoginWithCustomDataSuccess != null)
                {
                    // The caller learns which account type won, for example AccountType.Facebook
                    // when the first entry was Facebook and it signed in.
                    OnLoginWithCustomDataSuccess(linkType);
                }
            }
        }

        /// <summary>
        /// Resumes the chain at the next index with the same callbacks. It runs for server errors,
        /// session-ticket failures and missing credentials alike; for missing credentials the
        /// provider calls it synchronously, so several blank entries recurse on one stack.
        /// </summary>
        static void OnLoginCustomDataFail(AccountType linkType, ErrorType errorType, string msg, object customData = null)
        {
            Log("OnLoginCustomDataFail - " + linkType.ToString() + ", " + errorType.ToString() + ", " + msg);

            object[] customDataArray = (object[])customData;

            if (customDataArray.Length == 4)
            {
                List<LoginData> loginPriority = (List<LoginData>)customDataArray[0];
                int index = (int)customDataArray[1];
                AccountTypeResult OnLoginWithCustomDataSuccess = (AccountTypeResult)customDataArray[2];
                Error OnLoginWithCustomDataFail = (Error)customDataArray[3];
                // index + 1 is what moves the chain forward; the list and callbacks are reused
                // unchanged.
                LoginWithCustomData(loginPriority, index + 1, OnLoginWithCustomDataSuccess, OnLoginWithCustomDataFail);
            }
        }

        /// <summary>
        /// Login with custom data
        /// </summary>
        /// <param name="loginData">Login data</param>
        /// <param name="OnSuccess">Event on success</param>
        /// <param name="OnFail">Event on fail</param>
        public static void LoginWithCustomData(LoginData loginData, EmptyResult OnSuccess, Error OnFail)
        {
            // Same dispatch as the priority chain but for a single LoginData; the outcome goes
            // straight to the caller instead of moving to another entry.
            Log("LoginWithCustomData, loginType - " + loginData.Type);

            if (PlayFabHelper.InternetReachability)
            {
                if (initialized)
                {
                    // {OnSuccess, OnFail} is what OnLoginSingleCustomDataSuccess and
                    // OnLoginSingleCustomDataFail expect; it travels in slot 3 of the provider's
                    // request array.
                    object[] customData = new object[] { OnSuccess, OnFail };

                    switch (loginData.Type)
                    {
                        case AccountType.AndroidDeviceID:
                            LoginWithAndroidDeviceID((AndroidDeviceLoginData)loginData, OnLoginSingleCustomDataSuccess, OnLoginSingleCustomDataFail, customData);
                            break;
                        case AccountType.CustomID:
                            LoginWithCustomID((CustomIDLoginData)loginData, OnLoginSingleCustomDataSuccess, OnLoginSingleCustomDataFail, customData);
                            break;
                        case AccountType.EmailAddress:
                            LoginWithEmailAddress((EmailAddressLoginData)loginData, OnLoginSingleCustomDataSuccess, OnLoginSingleCustomDataFail, customData);
                            break;
                        case AccountType.Facebook:
                            LoginWithFacebook((FacebookLoginData)loginData, OnLoginSingleCustomDataSuccess, OnLoginSingleCustomDataFail, customData);
                            break;
                        case AccountType.GameCenter:
                            LoginWithGameCenter((GameCenterLoginData)loginData, OnLoginSingleCustomDataSuccess, OnLoginSingleCustomDataFail, customData);
                            break;
                        case AccountType.GoogleAccount:
                            LoginWithGoogleAccount((GoogleAccountLoginData)loginData, OnLoginSingleCustomDataSuccess, OnLoginSingleCustomDataFail, customData);
                            break;
                        case AccountType.IOSDeviceID:
                            LoginWithIOSDeviceID((IOSDeviceLoginData)loginData, OnLoginSingleCustomDataSuccess, OnLoginSingleCustomDataFail, customData);
                            break;
                        case AccountType.Kongregate:
                            LoginWithKongregate((KongregateLoginData)loginData, OnLoginSingleCustomDataSuccess, OnLoginSingleCustomDataFail, customData);
                            break;
                        case AccountType.PlayFab:
                            LoginWithPlayFab((PlayFabLoginData)loginData, OnLoginSingleCustomDataSuccess, OnLoginSingleCustomDataFail, customData);
                            break;
                        case AccountType.Steam:
                            LoginWithSteam((SteamLoginData)loginData, OnLoginSingleCustomDataSuccess, OnLoginSingleCustomDataFail, customData);
                            break;
                       case AccountType.Twitch:
                            LoginWithTwitch((TwitchLoginData)loginData, OnLoginSingleCustomDataSuccess, OnLoginSingleCustomDataFail, customData);
                            break;
                    }
                }
                else if (OnFail != null)
                {
                    OnFail(ErrorType.PluginNotInitialized, string.Empty);
                }
            }
            else if (OnFail != null)
            {
                OnFail(ErrorType.InternetNotReachable, string.Empty);
            }
        }

        /// <summary>
        /// The AccountType is only logged, because the caller's EmptyResult takes no argument.
        /// </summary>
        static void OnLoginSingleCustomDataSuccess(AccountType linkType, object customData)
        {
            Log("OnLoginSingleCustomDataSuccess - " + linkType.ToString());
            object[] customDataArray = (object[])customData;

            if (customDataArray.Length == 2)
            {
                // Slot 0 of {OnSuccess, OnFail} is the caller's success callback.
                EmptyResult OnSuccess = (EmptyResult)customDataArray[0];

                if (OnSuccess != null)
                {
                    OnSuccess();
                }
            }
        }

        /// <summary>
        /// Whatever errorType the provider step produced, for example InvalidParams for a blank
        /// token, the caller receives ErrorType.PlayFab with the message; the original type appears
        /// only in the log.
        /// </summary>
        static void OnLoginSingleCustomDataFail(AccountType linkType, ErrorType errorType, string msg, object customData)
        {
            Log("OnLoginSingleCustomDataFail - " + linkType.ToString() + ", " + errorType.ToString() + ", " + msg);
            object[] customDataArray = (object[])customData;

            if (customDataArray.Length == 2)
            {
                Error OnFail = (Error)customDataArray[1];

                if (OnFail != null)
                {
                    OnFail(ErrorType.PlayFab, msg);
                }
            }
        }

        /// <summary>
        /// Every provider method below follows one pattern: validate the required credential
        /// fields, then send the matching PlayFab login with account info requested, packing
        /// {AccountType, OnSuccess, OnFail, customData} so OnLoginSuccess and OnLoginFail know
        /// which type and which continuation to use.
        /// </summary>
        static void LoginWithAndroidDeviceID(AndroidDeviceLoginData data, AuthenticationSuccess OnSuccess, AuthenticationFail OnFail, object customData = null)
        {
            Log("LoginWithAndroidDeviceID - " + data.deviceID);

            // A null or empty device ID never reaches the server; OnFail runs at once with
            // ErrorType.InvalidParams and the caller's customData.
            if (!string.IsNullOrEmpty(data.deviceID))
            {
                // CreateAccount = false makes an unknown device fail instead of creating an
                // account, so a priority chain moves on to its next entry.
                LoginWithAndroidDeviceIDRequest request = new LoginWithAndroidDeviceIDRequest
                {
                    TitleId = PlayFabSettings.TitleId,
                    CreateAccount = false,
                    AndroidDeviceId = data.deviceID,
                    InfoRequestParameters = new GetPlayerCombinedInfoRequestParams {GetUserAccountInfo = true}
                };

                // The four-slot array is the shape SetUserDataSuccess, SetUserDataFail and
                // OnLoginFail unpack: type at 0, success at 1, fail at 2, continuation at 3.
                PlayFabClientAPI.LoginWithAndroidDeviceID(request, OnLoginSuccess, OnLoginFail, new object[] { AccountType.AndroidDeviceID, OnSuccess, OnFail, customData });
            }
            else if (OnFail != null)
            {
                OnFail(AccountType.AndroidDeviceID, ErrorType.InvalidParams, string.Empty, customData);
            }
        }

        /// <summary>
        /// Unlike the public LoginWithCustomID, this takes the ID from the LoginData and never
        /// creates an account; SetUserData still saves the server's custom ID to PlayerPrefs when
        /// the payload reports one.
        /// </summary>
        static void LoginWithCustomID(CustomIDLoginData data, AuthenticationSuccess OnSuccess, AuthenticationFail OnFail, object customData)
        {
            Log("LoginWithCustomID - " + data.customID);

            if (!string.IsNullOrEmpty(data.customID))
            {
                LoginWithCustomIDRequest request = new LoginWithCustomIDRequest
                {
                    TitleId = PlayFabSettings.TitleId,
                    CreateAccount = false,
                    CustomId = data.customID,
                    InfoRequestParameters = new GetPlayerCombinedInfoRequestParams {GetUserAccountInfo = true}
                };
                PlayFabClientAPI.LoginWithCustomID(request, OnLoginSuccess, OnLoginFail, new object[] { AccountType.CustomID, OnSuccess, OnFail, customData });
            }
            else if (OnFail != null)
            {
                OnFail(AccountType.CustomID, ErrorType.InvalidParams, string.Empty, customData);
            }
        }

        /// <summary>
        /// Both email and password must be non-empty; the request leaves CreateAccount unset.
        /// </summary>
        static void LoginWithEmailAddress(EmailAddressLoginData data, AuthenticationSuccess OnSuccess, AuthenticationFail OnFail, object customData)
        {
            Log("LoginWithEmailAddress - " + data.email);

            if (!string.IsNullOrEmpty(data.email) && !string.IsNullOrEmpty(data.password))
            {
                LoginWithEmailAddressRequest request = new LoginWithEmailAddressRequest 
                { TitleId = PlayFabSettings.TitleId, Email = data.email, Password = data.password,
                    InfoRequestParameters = new GetPlayerCombinedInfoRequestParams {GetUserAccountInfo = true} };
                // Only the email is logged; the password goes into the request and nowhere else.
                PlayFabClientAPI.LoginWithEmailAddress(request, OnLoginSuccess, OnLoginFail, new object[] { AccountType.EmailAddress, OnSuccess, OnFail, customData });
            }
            else if (OnFail != null)
            {
                OnFail(AccountType.EmailAddress, ErrorType.InvalidParams, string.Empty, customData);
            }
        }

        /// <summary>
        /// Only the access token is required; on success SetUserData fills FacebookInfo from the
        /// payload, so a Facebook sign-in also makes FacebookInfo non-null.
        /// </summary>
        static void LoginWithFacebook(FacebookLoginData data, AuthenticationSuccess OnSuccess, AuthenticationFail OnFail, object customData)
        {
            Log("LoginWithFacebook");

            if (!string.IsNullOrEmpty(data.accessToken))
            {
                LoginWithFacebookRequest request = new LoginWithFacebookRequest
                {
                    TitleId = PlayFabSettings.TitleId,
                    CreateAccount = false,
                    AccessToken = data.accessToken,
                    InfoRequestParameters = new GetPlayerCombinedInfoRequestParams {GetUserAccountInfo = true}
                };

                PlayFabClientAPI.LoginWithFacebook(request, OnLoginSuccess, OnLoginFail, new object[] { AccountType.Facebook, OnSuccess, OnFail, customData });
            }
            else if (OnFail != null)
            {
                OnFail(AccountType.Facebook, ErrorType.InvalidParams, string.Empty, customData);
            }
        }

        /// <summary>
        /// Only PlayerId is set on the request besides the title and account-info fields.
        /// </summary>
        static void LoginWithGameCenter(GameCenterLoginData data, AuthenticationSuccess OnSuccess, AuthenticationFail OnFail, object customData)
        {
            Log("LoginWithGameCenter - " + data.playerID);

            if (!string.IsNullOrEmpty(data.playerID))
            {
                LoginWithGameCenterRequest request = new LoginWithGameCenterRequest
                {
                    TitleId = PlayFabSettings.TitleId,
                    CreateAccount = false,
                    PlayerId = data.playerID,
                    InfoRequestParameters = new GetPlayerCombinedInfoRequestParams {GetUserAccountInfo = true}
                };

                PlayFabClientAPI.LoginWithGameCenter(request, OnLoginSuccess, OnLoginFail, new object[] { AccountType.GameCenter, OnSuccess, OnFail, customData });
            }
            else if (OnFail != null)
            {
                OnFail(AccountType.GameCenter, ErrorType.InvalidParams, string.Empty, customData);
            }
        }

        /// <summary>
        /// Only the token is checked before the request is built.
        /// </summary>
        static void LoginWithGoogleAccount(GoogleAccountLoginData data, AuthenticationSuccess OnSuccess, AuthenticationFail OnFail, object customData)
        {
            Log("LoginWithGoogleAccount");

            if (!string.IsNullOrEmpty(data.accessToken))
            {
                // The value held in accessToken is sent as ServerAuthCode.
                LoginWithGoogleAccountRequest request = new LoginWithGoogleAccountRequest
                {
                    TitleId = PlayFabSettings.TitleId,
                    CreateAccount = false,
                    ServerAuthCode = data.accessToken,
                    InfoRequestParameters = new GetPlayerCombinedInfoRequestParams {GetUserAccountInfo = true}
                };

                PlayFabClientAPI.LoginWithGoogleAccount(request, OnLoginSuccess, OnLoginFail, new object[] { AccountType.GoogleAccount, OnSuccess, OnFail, customData });
            }
            else if(OnFail != null)
            {
                OnFail(AccountType.GoogleAccount, ErrorType.InvalidParams, string.Empty, customData);
            }
        }

        /// <summary>
        /// Same shape as the Android path, with the value sent as DeviceId.
        /// </summary>
        static void LoginWithIOSDeviceID(IOSDeviceLoginData data, AuthenticationSuccess OnSuccess, AuthenticationFail OnFail, object customData)
        {
            Log("LoginWithIOSDeviceID - " + data.deviceID);

            if (!string.IsNullOrEmpty(data.deviceID))
            {
                LoginWithIOSDeviceIDRequest request = new LoginWithIOSDeviceIDRequest
                {
                    TitleId = PlayFabSettings.TitleId,
                    CreateAccount = false,
                    DeviceId = data.deviceID,
                    InfoRequestParameters = new GetPlayerCombinedInfoRequestParams {GetUserAccountInfo = true}
                };

                PlayFabClientAPI.LoginWithIOSDeviceID(request, OnLoginSuccess, OnLoginFail, new object[] { AccountType.IOSDeviceID, OnSuccess, OnFail, customData });
            }
            else if (OnFail != null)
            {
                OnFail(AccountType.IOSDeviceID, ErrorType.InvalidParams, string.Empty, customData);
            }
        }

        static void LoginWithKongregate(KongregateLoginData data, AuthenticationSuccess OnSuccess, AuthenticationFail OnFail, object customData)
        {
            Log("LoginWithKongregate - " + data.kongregateID);

            // Both the Kongregate ID and the auth ticket must be non-empty before a request is
            // sent.
            if (!string.IsNullOrEmpty(data.kongregateID) && !string.IsNullOrEmpty(data.authTicket))
            {
                LoginWithKongregateRequest request = new LoginWithKongregateRequest
                {
                    TitleId = PlayFabSettings.TitleId,
                    CreateAccount = false,
                    KongregateId = data.kongregateID,
                    AuthTicket = data.authTicket,
                    InfoRequestParameters = new GetPlayerCombinedInfoRequestParams {GetUserAccountInfo = true}
                };


                PlayFabClientAPI.LoginWithKongregate(request, OnLoginSuccess, OnLoginFail, new object[] { AccountType.Kongregate, OnSuccess, OnFail, customData });
            }
            else if (OnFail != null)
            {
                OnFail(AccountType.Kongregate, ErrorType.InvalidParams, string.Empty, customData);
            }
        }

        /// <summary>
        /// Needs both user name and password; no CreateAccount flag is set on this request.
        /// </summary>
        static void LoginWithPlayFab(PlayFabLoginData data, AuthenticationSuccess OnSuccess, AuthenticationFail OnFail, object customData)
        {
            Log("LoginWithPlayFab - " + data.userName);

            if (!string.IsNullOrEmpty(data.userName) && !string.IsNullOrEmpty(data.password))
            {
                LoginWithPlayFabRequest request = new LoginWithPlayFabRequest
                {
                    TitleId = PlayFabSettings.TitleId,
                    Username = data.userName,
                    Password = data.password,
                    InfoRequestParameters = new GetPlayerCombinedInfoRequestParams {GetUserAccountInfo = true}
                };

                PlayFabClientAPI.LoginWithPlayFab(request, OnLoginSuccess, OnLoginFail, new object[] { AccountType.PlayFab, OnSuccess, OnFail, customData });
            }
            else if (OnFail != null)
            {
                OnFail(AccountType.PlayFab, ErrorType.InvalidParams, string.Empty, customData);
            }
        }

        static void LoginWithSteam(SteamLoginData data, AuthenticationSuccess OnSuccess, AuthenticationFail OnFail, object customData)
        {
            Log("LoginWithSteam");

            if (!string.IsNullOrEmpty(data.steamTicket))
            {
                LoginWithSteamRequest request = new LoginWithSteamRequest
                {
                    TitleId = PlayFabSettings.TitleId,
                    CreateAccount = false,
                    SteamTicket = data.steamTicket,
                    InfoRequestParameters = new GetPlayerCombinedInfoRequestParams {GetUserAccountInfo = true}
                };

                PlayFabClientAPI.LoginWithSteam(request, OnLoginSuccess, OnLoginFail, new object[] { AccountType.Steam, OnSuccess, OnFail, customData });
            }
            else if (OnFail != null)
            {
                OnFail(AccountType.Steam, ErrorType.InvalidParams, string.Empty, customData);
            }
        }

        /// <summary>
        /// Sends no request: OnFail runs synchronously with ErrorType.Other, so in a priority chain
        /// a Twitch entry always falls through to the next one.
        /// </summary>
        static void LoginWithTwitch(TwitchLoginData data, AuthenticationSuccess OnSuccess, AuthenticationFail OnFail, object customData)
        {
            Log("LoginWithTwitch");

            if (OnFail != null)
            {
                OnFail(AccountType.Twitch, ErrorType.Other, "In next PF unity package", customData);
            }
        }

        /// <summary>
        /// Common success handler for every provider login; the four-slot array goes through
        /// SetUserData and comes back to SetUserDataSuccess or SetUserDataFail.
        /// </summary>
        static void OnLoginSuccess(LoginResult obj)
        {
            Log("OnLoginSuccess");
            SetUserData(obj, SetUserDataSuccess, SetUserDataFail);
        }

        /// <summary>
        /// Slot 0 is the AccountType, slot 1 the AuthenticationSuccess and slot 3, when present,
        /// the continuation data: nextCalls for a chain or {OnSuccess, OnFail} for a single login.
        /// </summary>
        static void SetUserDataSuccess(object customData)
        {
            Log("SetUserDataCustomIDSuccess, name - " + Name);

            // Set before the callback, so LoggedIn already reads true when the chain or
            // single-login handler runs.
            loggedIn = true;

            object[] customDataArray = (object[])customData;

            // Length > 2 accepts three or four slots; a three-slot array would pass null
            // continuation data.
            if (customData != null && customDataArray.Length > 2)
            {
                AccountType type = (AccountType)customDataArray[0];
                AuthenticationSuccess OnSuccess = (AuthenticationSuccess)customDataArray[1];

                if (OnSuccess != null)
                {
                    object nextCustomData = null;

                    if (customDataArray.Length > 3)
                    {
                        nextCustomData = customDataArray[3];
                    }

                    OnSuccess(type, nextCustomData);
                }
            }
        }

        /// <summary>
        /// Session-ticket failure after a valid login: loggedIn is cleared and the fail path runs,
        /// so a priority chain then tries its next entry while the identity fields still describe
        /// this account.
        /// </summary>
        static void SetUserDataFail(object customData)
        {
            Log("SetUserDataCustomIDFail");

            loggedIn = false;

            object[] customDataArray = (object[])customData;

            if (customDataArray != null && customDataArray.Length > 2)
            {
                AccountType type = (AccountType)customDataArray[0];
                AuthenticationFail OnFail = (AuthenticationFail)customDataArray[2];

                if (OnFail != null)
                {
                    object nextCustomData = null;

                    if (customDataArray.Length > 3)
                    {
                        nextCustomData = customDataArray[3];
                    }

                    // The script's own error is not forwarded; the fail callback always receives
                    // ErrorType.PlayFab with this fixed text.
                    OnFail(type, ErrorType.PlayFab, "Set session ticket fail.", nextCustomData);
                }
            }
        }

        /// <summary>
        /// PlayFab rejected the credentials: the message is forwarded with ErrorType.PlayFab, and
        /// loggedIn and the identity fields are left as they were.
        /// </summary>
        static void OnLoginFail(PlayFabError obj)
        {
            Log("OnLoginFail - " + obj.ErrorMessage);

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length > 2)
            {
                AccountType type = (AccountType)customDataArray[0];
                AuthenticationFail OnFail = (AuthenticationFail)customDataArray[2];

                if (OnFail != null)
                {
                    object customData = null;

                    if (customDataArray.Length > 3)
                    {
                        // Slot 3 is passed on so a chain can resume or a single login can find its
                        // caller's callbacks.
                        customData = customDataArray[3];
                    }

                    OnFail(type, ErrorType.PlayFab, obj.ErrorMessage, customData);
                }
            }
        }

        /// <summary>
        /// Send account recovery mail to player email
        /// </summary>
        /// <param name="email">Player email</param>
        /// <param name="OnSuccess">Event on success</param>
        /// <param name="OnFail">Event on fail</param>
        public static void ResetUserPassword(string email, EmptyResult OnSuccess, Error OnFail)
        {
            // Asks PlayFab to send its recovery mail to the given address; the address is not
            // checked here, so a blank one is left for the server to reject.
            if (PlayFabHelper.InternetReachability)
            {
                if (initialized)
                {
                    SendAccountRecoveryEmailRequest request = new SendAccountRecoveryEmailRequest 
                    { 
                        Email = email, 
                        TitleId = PlayFabSettings.TitleId 
                    };
                    
                    // Two-slot array {OnSuccess, OnFail}, read back by both result handlers.
                    PlayFabClientAPI.SendAccountRecoveryEmail(request, SendAccountRecoveryEmailSuccess, SendAccountRecoveryEmailFail, new object[] { OnSuccess, OnFail });
                }
                else if (OnFail != null)
                {
                    OnFail(ErrorType.PluginNotInitialized, string.Empty);
                }
            }
            else if (OnFail != null)
            {
                OnFail(ErrorType.InternetNotReachable, string.Empty);
            }
        }

        static void SendAccountRecoveryEmailSuccess(SendAccountRecoveryEmailResult obj)
        {
            // Success only means the request was accepted; the caller gets no further detail.
            Log("SendAccountRecoveryEmailSuccess");

            object[] customDataArray = (object[]) obj.CustomData;

            if (customDataArray.Length == 2)
            {
                EmptyResult OnSuccess = (EmptyResult)customDataArray[0];

                if (OnSuccess != null)
                {
                    OnSuccess();
                }
            }
        }

        /// <summary>
        /// Server errors reach OnFail as ErrorType.PlayFab with the server message.
        /// </summary>
        static void SendAccountRecoveryEmailFail(PlayFabError obj)
        {
            Log("SendAccountRecoveryEmailFail - " + obj.ErrorMessage);

            object[] customDataArray = (object[]) obj.CustomData;

            if (customDataArray.Length == 2)
            {
                Error OnFail = (Error)customDataArray[1];

                if (OnFail != null)
                {
                    OnFail(ErrorType.PlayFab, obj.ErrorMessage);
                }
            }
        }

        public static void LinkAccounts(List<LinkData> links, AccountTypeListResult OnSuccess, Error OnFail)
        {
            // Links each LinkData to the signed-in account one after another, collecting which
            // AccountTypes succeeded and which failed; the caller gets OnSuccess if at least one
            // succeeded and OnFail otherwise.
            Log("LinkAccount");

            // Access is checked here and again inside each Link method, so losing access part-way
            // skips the remaining entries without listing them as failed.
            ErrorType errorType = PlayFabHelper.CheckAccess();

            if (errorType == ErrorType.None)
            {
                if (links != null)
                {
                    // These two lists are shared by reference through every step and handler and
                    // are handed to OnSuccess at the end.
                    List<AccountType> successAccounts = new List<AccountType>();
                    List<AccountType> failAccounts = new List<AccountType>();
                    LinkAccount(links, 0, successAccounts, failAccounts, OnSuccess, OnFail);
                }
                else if (OnFail != null)
                {
                    // A null list is rejected; an empty list is accepted and ends in "None account
                    // link succeeded".
                    OnFail(ErrorType.Other, "Login priority not set");
                }
            }
            else if (OnFail != null)
            {
                OnFail(errorType, string.Empty);
            }
        }

        /// <summary>
        /// Dispatches entry index. Each Link method sends its request with {links, index,
        /// successAccounts, failAccounts, OnSuccess, OnFail}, and its success handler or
        /// LinkAccountFail calls back here with index + 1.
        /// </summary>
        static void LinkAccount(List<LinkData> links, int index, List<AccountType> successAccounts, List<AccountType> failAccounts, AccountTypeListResult OnSuccess, Error OnFail)
        {
            if (index < links.Count)
            {
                switch (links[index].Type)
                {
                    case AccountType.AndroidDeviceID:
                        LinkAndroidDeviceID((AndroidDeviceLinkData)links[index], links, index, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                    case AccountType.Facebook:
                        LinkFacebookAccount((FacebookLinkData)links[index], links, index, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                    case AccountType.GameCenter:
                        LinkGameCenterAccount((GameCenterLinkData)links[index], links, index, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                    case AccountType.GoogleAccount:
                        LinkGoogleAccount((GoogleAccountLinkData)links[index], links, index, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                    case AccountType.IOSDeviceID:
                        LinkIOSDeviceID((IOSDeviceLinkData)links[index], links, index, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                    case AccountType.Kongregate:
                        LinkKongregate((KongregateLinkData)links[index], links, index, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                    case AccountType.PlayFab:
                        LinkPlayFab((PlayFabLinkData)links[index], links, index, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                    case AccountType.Steam:
                        LinkSteamAccount((SteamLinkData)links[index], links, index, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                    // waiting next PF unity package to use twitch
                    case AccountType.Twitch:
                        LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                    // Types with no link request here, such as CustomID and EmailAddress, are
                    // skipped and appear in neither list.
                    default:
                        LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                }
            }
            else if (successAccounts.Count > 0)
            {
                // With [Facebook, Steam], a failed Facebook link and a working Steam link give
                // OnSuccess([Steam], [Facebook]); if every entry failed or was skipped, OnFail
                // runs instead.
                if (OnSuccess != null)
                {
                    OnSuccess(successAccounts, failAccounts);
                }
            }
            else if (OnFail != null)
            {
                // The failAccounts list is not passed to OnFail, so the caller only learns that
                // nothing succeeded.
                OnFail(ErrorType.Other, "None account link succeeded");
            }
        }

        /// <summary>
        /// Adds a user name, email and password login to the current account; nothing is validated
        /// locally, so blank fields are left for the server to reject.
        /// </summary>
        static void LinkPlayFab(PlayFabLinkData data, List<LinkData> links, int index, List<AccountType> successAccounts, List<AccountType> failAccounts, AccountTypeListResult OnSuccess, Error OnFail)
        {
            Log("LinkPlayFab - " + data.userName + ", " + data.email);

            ErrorType errorType = PlayFabHelper.CheckAccess();

            if (errorType == ErrorType.None)
            {
                AddUsernamePasswordRequest request = new AddUsernamePasswordRequest
                {
                    Username = data.userName,
                    Email = data.email,
                    Password = data.password
                };

                // AddUsernamePasswordSuccess records the new user name; a rejection goes to the
                // shared LinkAccountFail.
                PlayFabClientAPI.AddUsernamePassword(request, AddUsernamePasswordSuccess, LinkAccountFail, new object[] { links, index, successAccounts, failAccounts, OnSuccess, OnFail });
            }
            else
            {
                // Without access the entry is skipped rather than marked failed.
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void LinkAndroidDeviceID(AndroidDeviceLinkData data, List<LinkData> links, int index, List<AccountType> successAccounts, List<AccountType> failAccounts, AccountTypeListResult OnSuccess, Error OnFail)
        {
            Log("LinkAndroidDeviceID - " + data.deviceId);

            ErrorType errorType = PlayFabHelper.CheckAccess();

            if (errorType == ErrorType.None)
            {
                LinkAndroidDeviceIDRequest request = new LinkAndroidDeviceIDRequest
                {
                    AndroidDeviceId = data.deviceId
                };

                // Result handlers rebuild the six slots in the same order, so any change here must
                // be matched in LinkAndroidDeviceIDSuccess and LinkAccountFail.
                PlayFabClientAPI.LinkAndroidDeviceID(request, LinkAndroidDeviceIDSuccess, LinkAccountFail, new object[] { links, index, successAccounts, failAccounts, OnSuccess, OnFail });
            }
            else
            {
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        /// <summary>
        /// Used by LinkAccounts; an already-claimed Facebook identity here just lands in
        /// failAccounts, while the separate LinkFacebook flow signs into the claiming account
        /// instead.
        /// </summary>
        static void LinkFacebookAccount(FacebookLinkData data, List<LinkData> links, int index, List<AccountType> successAccounts, List<AccountType> failAccounts, AccountTypeListResult OnSuccess, Error OnFail)
        {
            Log("LinkFacebookAccount");

            ErrorType errorType = PlayFabHelper.CheckAccess();

            if (errorType == ErrorType.None)
            {
                LinkFacebookAccountRequest request = new LinkFacebookAccountRequest
                {
                    AccessToken = data.accessToken
                };

                PlayFabClientAPI.LinkFacebookAccount(request, LinkFacebookAccountSuccess, LinkAccountFail, new object[] { links, index, successAccounts, failAccounts, OnSuccess, OnFail });
            }
            else
            {
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void LinkGameCenterAccount(GameCenterLinkData data, List<LinkData> links, int index, List<AccountType> successAccounts, List<AccountType> failAccounts, AccountTypeListResult OnSuccess, Error OnFail)
        {
            Log("LinkGameCenterAccount - " + data.gameCenterId);

            ErrorType errorType = PlayFabHelper.CheckAccess();

            if (errorType == ErrorType.None)
            {
                LinkGameCenterAccountRequest request = new LinkGameCenterAccountRequest
                {
                    GameCenterId = data.gameCenterId
                };

                PlayFabClientAPI.LinkGameCenterAccount(request, LinkGameCenterAccountSuccess, LinkAccountFail, new object[] { links, index, successAccounts, failAccounts, OnSuccess, OnFail });
            }
            else
            {
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void LinkGoogleAccount(GoogleAccountLinkData data, List<LinkData> links, int index, List<AccountType> successAccounts, List<AccountType> failAccounts, AccountTypeListResult OnSuccess, Error OnFail)
        {
            Log("LinkGoogleAccount");

            ErrorType errorType = PlayFabHelper.CheckAccess();

            if (errorType == ErrorType.None)
            {
                // The value held in accessToken is sent as ServerAuthCode, matching
                // LoginWithGoogleAccount.
                LinkGoogleAccountRequest request = new LinkGoogleAccountRequest
                {
                    ServerAuthCode = data.accessToken
                };

                PlayFabClientAPI.LinkGoogleAccount(request, LinkGoogleAccountSuccess, LinkAccountFail, new object[] { links, index, successAccounts, failAccounts, OnSuccess, OnFail });
            }
            else
            {
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void LinkIOSDeviceID(IOSDeviceLinkData data, List<LinkData> links, int index, List<AccountType> successAccounts, List<AccountType> failAccounts, AccountTypeListResult OnSuccess, Error OnFail)
        {
            Log("LinkIOSDeviceID - " + data.deviceId);

            ErrorType errorType = PlayFabHelper.CheckAccess();

            if (errorType == ErrorType.None)
            {
                LinkIOSDeviceIDRequest request = new LinkIOSDeviceIDRequest
                {
                    DeviceId = data.deviceId
                };

                PlayFabClientAPI.LinkIOSDeviceID(request, LinkIOSDeviceIDSuccess, LinkAccountFail, new object[] { links, index, successAccounts, failAccounts, OnSuccess, OnFail });
            }
            else
            {
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void LinkKongregate(KongregateLinkData data, List<LinkData> links, int index, List<AccountType> successAccounts, List<AccountType> failAccounts, AccountTypeListResult OnSuccess, Error OnFail)
        {
            Log("LinkKongregate - " + data.kongregateID);

            ErrorType errorType = PlayFabHelper.CheckAccess();

            if (errorType == ErrorType.None)
            {
                // Both the Kongregate ID and auth ticket are sent as given, without the local
                // emptiness check the login path makes.
                LinkKongregateAccountRequest request = new LinkKongregateAccountRequest
                {
                    KongregateId = data.kongregateID,
                    AuthTicket = data.authTicket
                };

                PlayFabClientAPI.LinkKongregate(request, LinkKongregateSuccess, LinkAccountFail, new object[] { links, index, successAccounts, failAccounts, OnSuccess, OnFail });
            }
            else
            {
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void LinkSteamAccount(SteamLinkData data, List<LinkData> links, int index, List<AccountType> successAccounts, List<AccountType> failAccounts, AccountTypeListResult OnSuccess, Error OnFail)
        {
            Log("LinkSteamAccount");

            ErrorType errorType = PlayFabHelper.CheckAccess();

            if (errorType == ErrorType.None)
            {
                LinkSteamAccountRequest request = new LinkSteamAccountRequest
                {
                    SteamTicket = data.steamTicket
                };

                PlayFabClientAPI.LinkSteamAccount(request, LinkSteamAccountSuccess, LinkAccountFail, new object[] { links, index, successAccounts, failAccounts, OnSuccess, OnFail });
            }
            else
            {
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        /// <summary>
        /// Records the new user name so Name can use it when there is no display name, then adds
        /// PlayFab to the successes and moves on.
        /// </summary>
        static void AddUsernamePasswordSuccess(AddUsernamePasswordResult obj)
        {
            Log("AddUsernamePasswordSuccess");

            userName = obj.Username;
            object[] customDataArray = (object[]) obj.CustomData;

            // The six-slot array is rebuilt positionally; a shorter array ends the chain with no
            // callback.
            if(customDataArray != null && customDataArray.Length == 6)
            {
                List<LinkData> links = (List<LinkData>)customDataArray[0];
                int index = (int)customDataArray[1];
                List<AccountType> successAccounts = (List<AccountType>)customDataArray[2];
                List<AccountType> failAccounts = (List<AccountType>)customDataArray[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)customDataArray[4];
                Error OnFail = (Error)customDataArray[5];
                successAccounts.Add(AccountType.PlayFab);
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void LinkAndroidDeviceIDSuccess(LinkAndroidDeviceIDResult obj)
        {
            Log("LinkAndroidDeviceIDSuccess");

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 6)
            {
                List<LinkData> links = (List<LinkData>)customDataArray[0];
                int index = (int)customDataArray[1];
                List<AccountType> successAccounts = (List<AccountType>)customDataArray[2];
                List<AccountType> failAccounts = (List<AccountType>)customDataArray[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)customDataArray[4];
                Error OnFail = (Error)customDataArray[5];
                // The success list grows in link order, so the caller sees types in the same order
                // as the input entries that succeeded.
                successAccounts.Add(AccountType.AndroidDeviceID);
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }
       
        static void LinkCustomIDSuccess(LinkCustomIDResult obj)
        {
            Log("LinkCustomIDSuccess");

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 6)
            {
                List<LinkData> links = (List<LinkData>)customDataArray[0];
                int index = (int)customDataArray[1];
                List<AccountType> successAccounts = (List<AccountType>)customDataArray[2];
                List<AccountType> failAccounts = (List<AccountType>)customDataArray[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)customDataArray[4];
                Error OnFail = (Error)customDataArray[5];
                successAccounts.Add(AccountType.Facebook);
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void LinkFacebookAccountSuccess(LinkFacebookAccountResult obj)
        {
            Log("LinkFacebookAccountSuccess");

            // A fresh FacebookInfo with no name or ID filled here; it makes FacebookInfo non-null,
            // which OverrideFacebook reads as an existing link.
            facebookInfo = new FacebookInfo();

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 6)
            {
                List<LinkData> links = (List<LinkData>)customDataArray[0];
                int index = (int)customDataArray[1];
                List<AccountType> successAccounts = (List<AccountType>)customDataArray[2];
                List<AccountType> failAccounts = (List<AccountType>)customDataArray[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)customDataArray[4];
                Error OnFail = (Error)customDataArray[5];
                successAccounts.Add(AccountType.Facebook);
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }
        static void LinkGameCenterAccountSuccess(LinkGameCenterAccountResult obj)
        {
            Log("LinkGameCenterAccountSuccess");

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 6)
            {
                List<LinkData> links = (List<LinkData>)customDataArray[0];
                int index = (int)customDataArray[1];
                List<AccountType> successAccounts = (List<AccountType>)customDataArray[2];
                List<AccountType> failAccounts = (List<AccountType>)customDataArray[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)customDataArray[4];
                Error OnFail = (Error)customDataArray[5];
                successAccounts.Add(AccountType.GameCenter);
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void LinkGoogleAccountSuccess(LinkGoogleAccountResult obj)
        {
            Log("LinkGoogleAccountSuccess");

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 6)
            {
                List<LinkData> links = (List<LinkData>)customDataArray[0];
                int index = (int)customDataArray[1];
                List<AccountType> successAccounts = (List<AccountType>)customDataArray[2];
                List<AccountType> failAccounts = (List<AccountType>)customDataArray[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)customDataArray[4];
                Error OnFail = (Error)customDataArray[5];
                successAccounts.Add(AccountType.GoogleAccount);
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void LinkIOSDeviceIDSuccess(LinkIOSDeviceIDResult obj)
        {
            Log("LinkIOSDeviceIDSuccess");

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 6)
            {
                List<LinkData> links = (List<LinkData>)customDataArray[0];
                int index = (int)customDataArray[1];
                List<AccountType> successAccounts = (List<AccountType>)customDataArray[2];
                List<AccountType> failAccounts = (List<AccountType>)customDataArray[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)customDataArray[4];
                Error OnFail = (Error)customDataArray[5];
                successAccounts.Add(AccountType.IOSDeviceID);
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void LinkKongregateSuccess(LinkKongregateAccountResult obj)
        {
            Log("LinkKongregateSuccess");

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 6)
            {
                List<LinkData> links = (List<LinkData>)customDataArray[0];
                int index = (int)customDataArray[1];
                List<AccountType> successAccounts = (List<AccountType>)customDataArray[2];
                List<AccountType> failAccounts = (List<AccountType>)customDataArray[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)customDataArray[4];
                Error OnFail = (Error)customDataArray[5];
                successAccounts.Add(AccountType.Kongregate);
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }
        static void LinkSteamAccountSuccess(LinkSteamAccountResult obj)
        {
            Log("LinkSteamAccountSuccess");

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 6)
            {
                List<LinkData> links = (List<LinkData>)customDataArray[0];
                int index = (int)customDataArray[1];
                List<AccountType> successAccounts = (List<AccountType>)customDataArray[2];
                List<AccountType> failAccounts = (List<AccountType>)customDataArray[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)customDataArray[4];
                Error OnFail = (Error)customDataArray[5];
                successAccounts.Add(AccountType.Steam);
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        /// <summary>
        /// links[index].Type is recorded as failed, so the index in the array must still be the one
        /// packed when the request was sent.
        /// </summary>
        static void LinkAccountFail(PlayFabError obj)
        {
            Log("LinkAccountFail - " + obj.ErrorMessage);

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 6)
            {
                List<LinkData> links = (List<LinkData>)customDataArray[0];
                int index = (int)customDataArray[1];
                List<AccountType> successAccounts = (List<AccountType>)customDataArray[2];
                List<AccountType> failAccounts = (List<AccountType>)customDataArray[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)customDataArray[4];
                Error OnFail = (Error)customDataArray[5];
                failAccounts.Add(links[index].Type);
                LinkAccount(links, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        public static void LinkFacebook(string facebookToken, List<string> playerPrefsToShow, EmptyResult OnSuccess, LinkFacebookError OnFail)
        {
            // Links a Facebook token to the current account. When the identity already belongs to
            // another account, the flow signs into that account to read the requested data, signs
            // back in with the saved custom ID and returns that data through OnFail with
            // ErrorType.AccountAlreadyLinked.
            Log("LinkFacebook: playerPrefsToShow - " + string.Join(",", playerPrefsToShow.ToArray()));

            ErrorType errorType = PlayFabHelper.CheckAccess();

            if (errorType == ErrorType.None)
            {
                // An empty token is refused synchronously with InvalidParams and null user data.
                if (!string.IsNullOrEmpty(facebookToken))
                {
                    LinkFacebookAccountRequest request = new LinkFacebookAccountRequest
                    {
                        AccessToken = facebookToken
                    };

                    // {OnSuccess, OnFail, token, keys}: the token and key list are needed again if
                    // the link fails and the flow must retry or read the other account.
                    PlayFabClientAPI.LinkFacebookAccount(request, LinkFacebookSuccess, LinkFacebookFail, new object[] { OnSuccess, OnFail, facebookToken, playerPrefsToShow });
                }
                else if (OnFail != null)
                {
                    OnFail(ErrorType.InvalidParams, "Facebook token is epmty", null);
                }
            }
            else if (OnFail != null)
            {
                OnFail(errorType, string.Empty, null);
            }
        }

        /// <summary>
        /// Marks FacebookInfo non-null and calls OnSuccess; reached either directly or after the
        /// unlink-and-retry path, which reuses the same four-slot array.
        /// </summary>
        static void LinkFacebookSuccess(LinkFacebookAccountResult obj)
        {
            Log("LinkFacebookSuccess");

            facebookInfo = new FacebookInfo();

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 4)
            {
                EmptyResult OnSuccess = (EmptyResult)customDataArray[0];

                if (OnSuccess != null)
                {
                    OnSuccess();
                }
            }
        }

        static void LinkFacebookFail(PlayFabError obj)
        {
            Log("LinkFacebookFail - " + obj.Error.ToString() + ((!string.IsNullOrEmpty(obj.ErrorMessage)) ? ", " + obj.ErrorMessage : string.Empty));

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 4)
            {
                // LinkedAccountAlreadyClaimed: the token belongs to another PlayFab account, so
                // the flow logs into that account with it; slots 0, 1 and 3 go along, and the
                // token is not needed again.
                if (obj.Error == PlayFabErrorCode.LinkedAccountAlreadyClaimed)
                {
                    string facebookToken = (string)customDataArray[2];
                    LoginWithFacebookRequest request = new LoginWithFacebookRequest
                    {
                        AccessToken = facebookToken
                    };

                    PlayFabClientAPI.LoginWithFacebook(request, LoginWithFacebookToOldAccountSuccess, LoginWithFacebookToOldAccountFail, new object[] { customDataArray[0], customDataArray[1], customDataArray[3] });
                }
                else if (obj.Error == PlayFabErrorCode.AccountAlreadyLinked)
                {
                    // AccountAlreadyLinked: this account already has a Facebook link, so it is
                    // removed and the same link is attempted again with the unchanged array.
                    UnlinkFacebookAccountRequest request = new UnlinkFacebookAccountRequest();
                    PlayFabClientAPI.UnlinkFacebookAccount(request, UnlinkFacebookAccountBeforeLinkSuccess, UnlinkFacebookAccountBeforeLinkFail, customDataArray);
                }
                else
                {
                    // Any other error ends the flow with ErrorType.PlayFab and no user data.
                    LinkFacebookError OnFail = (LinkFacebookError)customDataArray[1];

                    if (OnFail != null)
                    {
                        OnFail(ErrorType.PlayFab, obj.ErrorMessage, null);
                    }
                }
            }
        }

        /// <summary>
        /// Retries the link once the old one is gone; success and failure come back to
        /// LinkFacebookSuccess and LinkFacebookFail as on the first try.
        /// </summary>
        static void UnlinkFacebookAccountBeforeLinkSuccess(UnlinkFacebookAccountResult obj)
        {
            Log("UnlinkFacebookAccountBeforeLinkSuccess");

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 4)
            {
                string facebookToken = (string)customDataArray[2];
                LinkFacebookAccountRequest request = new LinkFacebookAccountRequest
                {
                    AccessToken = facebookToken
                };

                PlayFabClientAPI.LinkFacebookAccount(request, LinkFacebookSuccess, LinkFacebookFail, customDataArray);
            }
        }

        /// <summary>
        /// Reported as ErrorType.Other with a fixed message; the server's error appears only in the
        /// log.
        /// </summary>
        static void UnlinkFacebookAccountBeforeLinkFail(PlayFabError obj)
        {
            Log("UnlinkFacebookAccountBeforeLinkFail - " + obj.Error.ToString() + ((!string.IsNullOrEmpty(obj.ErrorMessage)) ? ", " + obj.ErrorMessage : string.Empty));

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 4)
            {
                LinkFacebookError OnFail = (LinkFacebookError)customDataArray[1];

                if (OnFail != null)
                {
                    OnFail(ErrorType.Other, "Unlink facebook fail", null);
                }
            }
        }

        /// <summary>
        /// Now signed in as the other account; its PlayFabId and the requested keys go to the
        /// "GetUserData" cloud script, and the login's three-slot array plus that PlayFabId travel
        /// on together.
        /// </summary>
        static void LoginWithFacebookToOldAccountSuccess(LoginResult obj)
        {
            Log("LoginWithFacebookToOldAccountSuccess");

            List<string> customIdKeyList = null;

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 3)
            {
                customIdKeyList = (List<string>)customDataArray[2];
            }

            // A missing or null key list becomes empty, so the script always receives a Keys
            // argument.
            if (customIdKeyList == null)
            {
                customIdKeyList = new List<string>();
            }

            Dictionary<string, object> args = new Dictionary<string, object>();
            args.Add("User", obj.PlayFabId);
            args.Add("Keys", customIdKeyList);
            PlayFabHelper.ExecuteCloudScript("GetUserData", args, GetUserDataSuccess, GetUserDataFail, new object[] { obj.CustomData, obj.PlayFabId });
        }

        /// <summary>
        /// The Facebook login itself failed, so loggedIn is left alone and the caller gets
        /// ErrorType.Other with a fixed message.
        /// </summary>
        static void LoginWithFacebookToOldAccountFail(PlayFabError obj)
        {
            Log("LoginWithFacebookToOldAccountFail - " + obj.Error.ToString() + ((!string.IsNullOrEmpty(obj.ErrorMessage)) ? ", " + obj.ErrorMessage : string.Empty));

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 3)
            {
                LinkFacebookError OnFail = (LinkFacebookError)customDataArray[1];

                if (OnFail != null)
                {
                    OnFail(ErrorType.Other, "Login with facebook fail", null);
                }
            }
        }

        /// <summary>
        /// Parses the script's JSON into FacebookUserData, then logs back in with the saved custom
        /// ID so the client returns to the player's own account before reporting. The caller's
        /// OnSuccess is never called on this path; the result arrives through OnFail.
        /// </summary>
        static void GetUserDataSuccess(object value, object customData)
        {
            Log("GetUserDataForFacebookSuccess");
            object[] customDataArray = (object[])customData;
            if (customData != null && customDataArray.Length == 2)
            {
                // Slot 0 is the three-slot array from the Facebook login, whose slot 1 is the
                // caller's LinkFacebookError.
                object[] copyObjects = (object[])customDataArray[0];

                if (copyObjects.Length == 3)
                {
                    LinkFacebookError OnFail = (LinkFacebookError)copyObjects[1];

                    if (OnFail != null)
                    {
                        // LitJson maps the script's string result onto FacebookUserData; a
                        // non-string value would fail the cast.
                        FacebookUserData userData = JsonMapper.ToObject<FacebookUserData>(((string)value));

                        // A null data map becomes an empty one, so the caller can read it without
                        // a null check.
                        if (userData.data == null)
                        {
                            userData.data = new Dictionary<string, string>();
                        }

                        // Same PlayerPrefs key the CustomId setter writes; only the ID is set on
                        // the request, without TitleId or CreateAccount.
                        string str = PlayerPrefs.GetString(PlayFabHelper.prefixPlayerPref + AccountType.CustomID);

                        if (!string.IsNullOrEmpty(str))
                        {
                            LoginWithCustomIDRequest request = new LoginWithCustomIDRequest
                            {
                                CustomId = str,
                            };
                            // {OnFail, userData} is all the later steps need, since only OnFail is
                            // ever called from here on.
                            PlayFabClientAPI.LoginWithCustomID(request, LoginBackWithCustomIDSuccess, LoginBackWithCustomIDFail, new object[] { OnFail, userData });
                        }
                        else if (OnFail != null)
                        {
                            // With no saved ID the player cannot be returned to their own account,
                            // so loggedIn is cleared and ErrorType.LogOut is reported with no
                            // data.
                            loggedIn = false;
                            OnFail(ErrorType.LogOut, "Custom id is epmty", null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The script failed while the client was on the other account, so loggedIn is cleared and
        /// ErrorType.LogOut is reported.
        /// </summary>
        static void GetUserDataFail(ErrorType errorType, string msg, object customData)
        {
            Log("GetUserDataForFacebookFail - " + errorType.ToString() + ((!string.IsNullOrEmpty(msg)) ? ", " + msg : string.Empty));
            object[] customDataArray = (object[])customData;
            if (customData != null && customDataArray.Length == 2)
            {
                object[] copyObjects = (object[])customDataArray[0];

                if (copyObjects != null && copyObjects.Length == 3)
                {
                    LinkFacebookError OnFail = (LinkFacebookError)copyObjects[1];

                    if (OnFail != null)
                    {
                        loggedIn = false;
                        OnFail(ErrorType.LogOut, "Get user data fail", null);
                    }
                }
            }
        }

        /// <summary>
        /// Back on the player's own account: the new ticket is stored and registered with
        /// "SetSessionTicket", and {OnFail, userData} passes through unchanged.
        /// </summary>
        static void LoginBackWithCustomIDSuccess(LoginResult obj)
        {
            Log("LoginBackWithCustomIDSuccess");

            sessionTicket = obj.SessionTicket;
            PlayFabHelper.ExecuteCloudScript("SetSessionTicket", new Dictionary<string, object>(), SetSessionTicketAfterLinkFacebookSuccess, SetSessionTicketAfterLinkFacebookFail, obj.CustomData);
        }

        /// <summary>
        /// Failing to log back in leaves the client on the other account, reported as
        /// ErrorType.LogOut with loggedIn cleared.
        /// </summary>
        static void LoginBackWithCustomIDFail(PlayFabError obj)
        {
            Log("LoginBackWithCustomIDFail - " + obj.Error.ToString() + ((!string.IsNullOrEmpty(obj.ErrorMessage)) ? ", " + obj.ErrorMessage : string.Empty));
            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 2)
            {
                LinkFacebookError OnFail = (LinkFacebookError)customDataArray[0];

                if (OnFail != null)
                {
                    loggedIn = false;
                    OnFail(ErrorType.LogOut, "Get user data fail", null);
                }
            }
        }

        /// <summary>
        /// The link outcome is delivered here: OnFail receives ErrorType.AccountAlreadyLinked, an
        /// empty message and the other account's FacebookUserData as its third argument.
        /// </summary>
        static void SetSessionTicketAfterLinkFacebookSuccess(object value, object customData)
        {
            Log("SetSessionTicketAfterLinkFacebookSuccess");

            object[] customDataArray = (object[])customData;

            if (customDataArray != null && customDataArray.Length == 2)
            {
                LinkFacebookError OnFail = (LinkFacebookError)customDataArray[0];
                FacebookUserData userData = (FacebookUserData)customDataArray[1];

                if (OnFail != null)
                {
                    OnFail(ErrorType.AccountAlreadyLinked, string.Empty, userData);
                }
            }
        }

        /// <summary>
        /// The player's ticket could not be registered, so loggedIn is cleared and ErrorType.LogOut
        /// is reported without the user data.
        /// </summary>
        static void SetSessionTicketAfterLinkFacebookFail(ErrorType errorType, string msg, object customData)
        {
            Log("SetSessionTicketAfterLinkFacebookFail - " + errorType.ToString() + ((!string.IsNullOrEmpty(msg)) ? ", " + msg : string.Empty));

            object[] customDataArray = (object[])customData;

            if (customDataArray != null && customDataArray.Length == 2)
            {
                LinkFacebookError OnFail = (LinkFacebookError)customDataArray[0];

                if (OnFail != null)
                {
                    loggedIn = false;
                    OnFail(ErrorType.LogOut, "Set session ticket fail", null);
                }
            }
        }

        /// <summary>
        /// Override current PlayFab account with facebook token
        /// </summary>
        /// <param name="facebookToken">Facebook token</param>
        /// <param name="prefsToCopy">Preferences keys that is going to taken from old to new account</param>
        /// <param name="OnSuccess">Event on success</param>
        /// <param name="OnFail">Event on fail</param>
        public static void OverrideFacebook(string facebookToken, List<string> prefsToCopy, EmptyResult OnSuccess, Error OnFail)
        {
            // Moves the Facebook identity from whichever account holds it to the current custom-ID
            // account, then runs the "OverrideFacebook" cloud script with the old account's
            // PlayFabId and prefsToCopy. Steps: optional unlink here, Facebook login, unlink
            // there, custom-ID login back, session ticket, link here, cloud script.
            Log("OverrideFacebookAccount: prefsToCopy - " + string.Join(",", prefsToCopy.ToArray()));

            ErrorType errorType = PlayFabHelper.CheckAccess();

            if (errorType == ErrorType.None)
            {
                // {token, prefsToCopy, OnSuccess, OnFail}: OnFail stays at slot 3 until the relink
                // step, where the array is rebuilt.
                object[] customData = new object[] { facebookToken, prefsToCopy, OnSuccess, OnFail };

                // A non-null FacebookInfo means this account already has a Facebook link, which is
                // removed first; either way the next step is the Facebook login.
                if (FacebookInfo == null)
                {
                    LoginWithFacebookRequest request = new LoginWithFacebookRequest
                    {
                        AccessToken = facebookToken
                    };

                    PlayFabClientAPI.LoginWithFacebook(request, LoginWithFacebookForOverrideSuccess, LoginWithFacebookForOverrideFail, customData);
                }
                else
                {
                    UnlinkFacebookAccountRequest request = new UnlinkFacebookAccountRequest();
                    PlayFabClientAPI.UnlinkFacebookAccount(request, UnlinkFacebookAccountBeforeOverrideSuccess, UnlinkFacebookAccountBeforeOverrideFail, customData);
                }
            }
            else if (OnFail != null)
            {
                OnFail(errorType, string.Empty);
            }
        }

        /// <summary>
        /// Old link removed; goes on to the Facebook login with the same array.
        /// </summary>
        static void UnlinkFacebookAccountBeforeOverrideSuccess(UnlinkFacebookAccountResult obj)
        {
            Log("UnlinkFacebookAccountBeforeOverrideSuccess");

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 4)
            {
                string facebookToken = (string)customDataArray[0];

                LoginWithFacebookRequest request = new LoginWithFacebookRequest
                {
                    AccessToken = facebookToken
                };

                PlayFabClientAPI.LoginWithFacebook(request, LoginWithFacebookForOverrideSuccess, LoginWithFacebookForOverrideFail, customDataArray);
            }
        }

        /// <summary>
        /// The unlink failed before any account switch, so loggedIn stays as it was and
        /// ErrorType.Other is reported.
        /// </summary>
        static void UnlinkFacebookAccountBeforeOverrideFail(PlayFabError obj)
        {
            Log("UnlinkFacebookAccountBeforeOverrideFail - " + obj.Error.ToString() + ((!string.IsNullOrEmpty(obj.ErrorMessage)) ? ", " + obj.ErrorMessage : string.Empty));

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 4)
            {
                Error OnFail = (Error)customDataArray[3];

                if (OnFail != null)
                {
                    OnFail(ErrorType.Other, "Unlink facebook fail");
                }
            }
        }

        /// <summary>
        /// Now signed into the account that owns the token; the whole LoginResult becomes
        /// customData so later steps can read both the original array and this account's PlayFabId.
        /// </summary>
        static void LoginWithFacebookForOverrideSuccess(LoginResult obj)
        {
            Log("LoginWithFacebookForOverrideSuccess");
            UnlinkFacebookAccountRequest request = new global::PlayFab.ClientModels.UnlinkFacebookAccountRequest();
            // Removes Facebook from that account so it can be linked to the player's own.
            PlayFabClientAPI.UnlinkFacebookAccount(request, UnlinkFacebookSuccess, UnlinkFacebookFail, obj);
        }

        /// <summary>
        /// The Facebook login failed, so the client is still on the player's session and loggedIn
        /// is not touched.
        /// </summary>
        static void LoginWithFacebookForOverrideFail(PlayFabError obj)
        {
            Log("LoginWithFacebookForOverrideFail - " + obj.Error.ToString() + ((!string.IsNullOrEmpty(obj.ErrorMessage)) ? ", " + obj.ErrorMessage : string.Empty));

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 4)
            {
                Error OnFail = (Error)customDataArray[3];

                if (OnFail != null)
                {
                    OnFail(ErrorType.Other, "Login with facebook fail - " + ((!string.IsNullOrEmpty(obj.ErrorMessage)) ? ", " + obj.ErrorMessage : string.Empty));
                }
            }
        }

        /// <summary>
        /// Signs back in with the saved custom ID, passing the Facebook login's LoginResult along.
        /// </summary>
        static void UnlinkFacebookSuccess(UnlinkFacebookAccountResult obj)
        {
            Log("UnlinkFacebookSuccess");
            string str = PlayerPrefs.GetString(PlayFabHelper.prefixPlayerPref + AccountType.CustomID);


            if (!string.IsNullOrEmpty(str))
            {
                LoginWithCustomIDRequest request = new LoginWithCustomIDRequest
                {
                    CustomId = str
                };

                PlayFabClientAPI.LoginWithCustomID(request, LoginWithCustomIDForFacebookLinkSuccess, LoginWithCustomIDForFacebookLinkFail, obj.CustomData);
            }
            else
            {
                // No saved ID: the client stays on the Facebook account, so loggedIn is cleared
                // and ErrorType.LogOut is reported.
                LoginResult loginResult = (LoginResult)obj.CustomData;
                object[] customDataArray = (object[])loginResult.CustomData;

                if (customDataArray != null && customDataArray.Length == 4)
                {
                    Error OnFail = (Error)customDataArray[3];

                    if (OnFail != null)
                    {
                        loggedIn = false;
                        OnFail(ErrorType.LogOut, "Custom id is epmty");
                    }
                }
            }
        }

        /// <summary>
        /// From here on each failure is reported as ErrorType.LogOut with loggedIn cleared, because
        /// the client is no longer on the player's own session.
        /// </summary>
        static void UnlinkFacebookFail(PlayFabError obj)
        {
            Log("UnlinkFacebookFail - " + obj.Error.ToString() + ((!string.IsNullOrEmpty(obj.ErrorMessage)) ? ", " + obj.ErrorMessage : string.Empty));
            LoginResult loginResult = (LoginResult)obj.CustomData;
            object[] customDataArray = (object[])loginResult.CustomData;

            if (customDataArray != null && customDataArray.Length == 4)
            {
                Error OnFail = (Error)customDataArray[3];

                if (OnFail != null)
                {
                    loggedIn = false;
                    OnFail(ErrorType.LogOut, "Unlink with facebook fail");
                }
            }
        }

        /// <summary>
        /// Stores the restored ticket and registers it; the LoginResult of the Facebook login is
        /// still the customData.
        /// </summary>
        static void LoginWithCustomIDForFacebookLinkSuccess(LoginResult obj)
        {
            Log("LoginWithCustomIDForFacebookLinkSuccess");

            sessionTicket = obj.SessionTicket;
            PlayFabHelper.ExecuteCloudScript("SetSessionTicket", new Dictionary<string, object>(), SetSessionTicketAfterOverrideFacebookSuccess, SetSessionTicketAfterOverrideFacebookFail, obj.CustomData);
        }

        static void LoginWithCustomIDForFacebookLinkFail(PlayFabError obj)
        {
            Log("LoginWithCustomIDForFacebookLinkFail - " + obj.Error.ToString() + ((!string.IsNullOrEmpty(obj.ErrorMessage)) ? ", " + obj.ErrorMessage : string.Empty));
            LoginResult loginResult = (LoginResult)obj.CustomData;
            object[] customDataArray = (object[])loginResult.CustomData;

            if (customDataArray != null && customDataArray.Length == 4)
            {
                Error OnFail = (Error)customDataArray[3];

                if (OnFail != null)
                {
                    loggedIn = false;
                    OnFail(ErrorType.LogOut, "Login with custom id fail");
                }
            }
        }

        /// <summary>
        /// Links the token to the player's account; the new array is {prefsToCopy, OnSuccess,
        /// OnFail, PlayFabId of the old Facebook account}, which moves OnFail from slot 3 to slot
        /// 2.
        /// </summary>
        static void SetSessionTicketAfterOverrideFacebookSuccess(object value, object customData)
        {
            Log("SetSessionTicketAfterOverrideFacebookSuccess");

            LoginResult loginResult = (LoginResult)customData;
            object[] customDataArray = (object[])loginResult.CustomData;

            if (customDataArray != null && customDataArray.Length == 4)
            {
                string facebookToken = (string)customDataArray[0];
                LinkFacebookAccountRequest request = new LinkFacebookAccountRequest
                {
                    AccessToken = facebookToken
                };

                PlayFabClientAPI.LinkFacebookAccount(request, LinkFacebookAccountForOverrideSuccess, LinkFacebookAccountForOverrideFail, new object[] { customDataArray[1], customDataArray[2], customDataArray[3], loginResult.PlayFabId });
            }
        }

        /// <summary>
        /// Only the failure to register the restored ticket is reported, again as ErrorType.LogOut.
        /// </summary>
        static void SetSessionTicketAfterOverrideFacebookFail(ErrorType errorType, string msg, object customData)
        {
            Log("SetSessionTicketAfterOverrideFacebookFail - " + errorType.ToString() + ((!string.IsNullOrEmpty(msg)) ? ", " + msg : string.Empty));

            LoginResult loginResult = (LoginResult)customData;
            object[] customDataArray = (object[])loginResult.CustomData;

            if (customDataArray != null && customDataArray.Length == 4)
            {
                Error OnFail = (Error)customDataArray[3];

                if (OnFail != null)
                {
                    loggedIn = false;
                    OnFail(ErrorType.LogOut, "Set session ticket fail");
                }
            }
        }

        static void LinkFacebookAccountForOverrideSuccess(LinkFacebookAccountResult obj)
        {
            Log("LinkFacebookAccountForOverrideSuccess");

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 4)
            {
                // Slot 3 is the PlayFabId of the account that held Facebook, taken from the
                // Facebook login's result.
                List<string> prefsToCopy = (List<string>)customDataArray[0];
                string playfabID = (string)customDataArray[3];
                Dictionary<string, object> args = new Dictionary<string, object>();
                // The arguments are named "PlayFabId" and "Keys", unlike the "User" and "Keys"
                // sent to "GetUserData".
                args.Add("PlayFabId", playfabID);
                args.Add("Keys", prefsToCopy);

                // The whole array is carried, so the result handlers read OnSuccess and OnFail
                // from it.
                PlayFabHelper.ExecuteCloudScript("OverrideFacebook", args, OverrideFacebookSuccess, OverrideFacebookFail, customDataArray);
            }
        }

        /// <summary>
        /// Reads OnFail from slot 2 of the rebuilt array; the old account has already lost its link
        /// at this point and loggedIn is left as is.
        /// </summary>
        static void LinkFacebookAccountForOverrideFail(PlayFabError obj)
        {
            Log("LinkFacebookAccountForOverrideFail - " + obj.Error.ToString() + ((!string.IsNullOrEmpty(obj.ErrorMessage)) ? ", " + obj.ErrorMessage : string.Empty));
            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 4)
            {
                Error OnFail = (Error)customDataArray[2];

                if (OnFail != null)
                {
                    OnFail(ErrorType.Other, "Link facebook fail");
                }
            }
        }

        /// <summary>
        /// Slot 1 of {prefsToCopy, OnSuccess, OnFail, id} is OnSuccess.
        /// </summary>
        static void OverrideFacebookSuccess(object value, object customData)
        {
            Log("OverrideFacebookSuccess");

            EmptyResult OnSuccess = (EmptyResult)((object[])customData)[1];

            if (OnSuccess != null)
            {
                OnSuccess();
            }
        }

        /// <summary>
        /// Passes the script's own error type and message through, unlike the earlier steps, which
        /// substitute fixed text.
        /// </summary>
        static void OverrideFacebookFail(ErrorType errorType, string msg, object customData)
        {
            Log("OverrideFacebookFail - " + errorType.ToString() + ((!string.IsNullOrEmpty(msg)) ? ", " + msg : string.Empty));

            Error OnFail = (Error)((object[])customData)[2];

            if (OnFail != null)
            {
                OnFail(errorType, msg);
            }
        }

        /// <summary>
        /// Links a Facebook token like LinkFacebook, but on LinkedAccountAlreadyClaimed reads the
        /// other account through "GetPokerUserData" and returns a FacebookUserPokerData; every
        /// other error, AccountAlreadyLinked included, goes straight to OnFail.
        /// </summary>
        public static void LinkFacebookAccountForPoker(string facebookToken, EmptyResult OnSuccess, LinkFacebookPokerError OnFail)
        {
            ErrorType errorType = PlayFabHelper.CheckAccess();

            if (errorType == ErrorType.None)
            {
                if (!string.IsNullOrEmpty(facebookToken))
                {
                    LinkFacebookAccountRequest request = new LinkFacebookAccountRequest
                    {
                        AccessToken = facebookToken
                    };

                    // {OnSuccess, OnFail, token}: the token is kept for the login to the claiming
                    // account.
                    PlayFabClientAPI.LinkFacebookAccount(request, LinkFacebookForPokerSuccess, LinkFacebookForPokerFail, new object[] { OnSuccess, OnFail, facebookToken });
                }
                else if (OnFail != null)
                {
                    OnFail(ErrorType.InvalidParams, "Facebook token is epmty", null);
                }
            }
            else if (OnFail != null)
            {
                OnFail(errorType, string.Empty, null);
            }
        }

        /// <summary>
        /// Unlike LinkFacebookSuccess, FacebookInfo is not updated here, so OverrideFacebook may
        /// still see null afterwards.
        /// </summary>
        static void LinkFacebookForPokerSuccess(LinkFacebookAccountResult obj)
        {
            Log("LinkFacebookForPokerSuccess");

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 3)
            {
                EmptyResult OnSuccess = (EmptyResult)customDataArray[0];

                if (OnSuccess != null)
                {
                    OnSuccess();
                }
            }
        }

        static void LinkFacebookForPokerFail(PlayFabError obj)
        {
            Log("LinkFacebookForPokerFail - " + obj.Error.ToString() + ((!string.IsNullOrEmpty(obj.ErrorMessage)) ? ", " + obj.ErrorMessage : string.Empty));

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 3)
            {
                // Slots 0 and 1 are carried into the two-slot array the poker login handlers
                // expect.
                if (obj.Error == PlayFabErrorCode.LinkedAccountAlreadyClaimed)
                {
                    string facebookToken = (string)customDataArray[2];
                    LoginWithFacebookRequest request = new LoginWithFacebookRequest
                    {
                        AccessToken = facebookToken
                    };

                    PlayFabClientAPI.LoginWithFacebook(request, LoginWithFacebookToPokerSuccess, LoginWithFacebookToPokerFail, new object[] { customDataArray[0], customDataArray[1] });
                }
                else
                {
                    LinkFacebookPokerError OnFail = (LinkFacebookPokerError)customDataArray[1];

                    if (OnFail != null)
                    {
                        OnFail(ErrorType.PlayFab, obj.ErrorMessage, null);
                    }
                }
            }
        }


        /// <summary>
        /// Sends only "User" to "GetPokerUserData"; the login's array and the other account's
        /// PlayFabId travel on.
        /// </summary>
        static void LoginWithFacebookToPokerSuccess(LoginResult obj)
        {
            Log("LoginWithFacebookSuccess");
            
            Dictionary<string, object> args = new Dictionary<string, object>();
            args.Add("User", obj.PlayFabId);
            PlayFabHelper.ExecuteCloudScript("GetPokerUserData", args, GetPokerUserDataForFacebookSuccess, GetPokerUserDataForFacebookFail, new object[] { obj.CustomData, obj.PlayFabId });
        }

        static void LoginWithFacebookToPokerFail(PlayFabError obj)
        {
            Log("LoginWithFacebookFail - " + obj.Error.ToString() + ((!string.IsNullOrEmpty(obj.ErrorMessage)) ? ", " + obj.ErrorMessage : string.Empty));

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 2)
            {
                LinkFacebookPokerError OnFail = (LinkFacebookPokerError)customDataArray[1];

                if (OnFail != null)
                {
                    OnFail(ErrorType.Other, "Login with facebook fail", null);
                }
            }
        }

        static void GetPokerUserDataForFacebookSuccess(object value, object customData)
        {
            Log("GetUserDataForFacebookSuccess");
            object[] customDataArray = (object[])customData;
            if (customData != null && customDataArray.Length == 2)
            {
                object[] copyObjects = (object[])customDataArray[0];
                string playfabID = (string)customDataArray[1];

                if (copyObjects.Length == 2)
                {
                    LinkFacebookPokerError OnFail = (LinkFacebookPokerError)copyObjects[1];

                    if (OnFail != null)
                    {
                        // JsonUtility parses the script result; avatarId, bestTrophie and
                        // facebookID are then blanked and playfabID set to the other account's ID,
                        // so the caller gets that ID plus the remaining parsed fields.
                        FacebookUserPokerData userData = JsonUtility.FromJson<FacebookUserPokerData>(((string)value));
                        userData.avatarId = userData.bestTrophie = userData.facebookID = string.Empty;
                        userData.playfabID = playfabID;

                        string str = PlayerPrefs.GetString(PlayFabHelper.prefixPlayerPref + AccountType.CustomID);

                        // Logs back in with the saved custom ID, as the LinkFacebook flow does.
                        if (!string.IsNullOrEmpty(str))
                        {
                            LoginWithCustomIDRequest request = new LoginWithCustomIDRequest
                            {
                                CustomId = str,
                            };
                            PlayFabClientAPI.LoginWithCustomID(request, LoginBackWithCustomIDToPokerSuccess, LoginBackWithCustomIDToPokerFail, new object[] { OnFail, userData });
                        }
                        else if (OnFail != null)
                        {
                            loggedIn = false;
                            OnFail(ErrorType.LogOut, "Custom id is epmty", null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A script failure while on the other account clears loggedIn and reports
        /// ErrorType.LogOut.
        /// </summary>
        static void GetPokerUserDataForFacebookFail(ErrorType errorType, string msg, object customData)
        {
            Log("GetUserDataForFacebookFail - " + errorType.ToString() + ((!string.IsNullOrEmpty(msg)) ? ", " + msg : string.Empty));
            object[] customDataArray = (object[])customData;
            if (customData != null && customDataArray.Length == 2)
            {
                object[] copyObjects = (object[])customDataArray[0];

                if (copyObjects != null && copyObjects.Length == 2)
                {
                    LinkFacebookPokerError OnFail = (LinkFacebookPokerError)copyObjects[1];

                    if (OnFail != null)
                    {
                        loggedIn = false;
                        OnFail(ErrorType.LogOut, "Get user data fail", null);
                    }
                }
            }
        }

        /// <summary>
        /// Restores and registers the player's ticket; {OnFail, userData} passes through unchanged.
        /// </summary>
        static void LoginBackWithCustomIDToPokerSuccess(LoginResult obj)
        {
            Log("LoginBackWithCustomIDSuccess");

            sessionTicket = obj.SessionTicket;
            PlayFabHelper.ExecuteCloudScript("SetSessionTicket", new Dictionary<string, object>(), SetSessionTicketAfterLinkFacebookForPokerSuccess, SetSessionTicketAfterLinkFacebookForPokerFail, obj.CustomData);
        }

        static void LoginBackWithCustomIDToPokerFail(PlayFabError obj)
        {
            Log("LoginBackWithCustomIDFail - " + obj.Error.ToString() + ((!string.IsNullOrEmpty(obj.ErrorMessage)) ? ", " + obj.ErrorMessage : string.Empty));

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 2)
            {
                LinkFacebookPokerError OnFail = (LinkFacebookPokerError)customDataArray[0];


                if (OnFail != null)
                {
                    loggedIn = false;
                    OnFail(ErrorType.LogOut, "Get user data fail", null);
                }
            }
        }

        /// <summary>
        /// Delivers ErrorType.AccountAlreadyLinked with the FacebookUserPokerData to OnFail, which
        /// is the only way the data reaches the caller.
        /// </summary>
        static void SetSessionTicketAfterLinkFacebookForPokerSuccess(object value, object customData)
        {
            Log("SetSessionTicketAfterBackSuccess");

            object[] customDataArray = (object[])customData;

            if (customDataArray != null && customDataArray.Length == 2)
            {
                LinkFacebookPokerError OnFail = (LinkFacebookPokerError)customDataArray[0];
                FacebookUserPokerData userData = (FacebookUserPokerData)customDataArray[1];

                if (OnFail != null)
                {
                    OnFail(ErrorType.AccountAlreadyLinked, string.Empty, userData);
                }
            }
        }

        static void SetSessionTicketAfterLinkFacebookForPokerFail(ErrorType errorType, string msg, object customData)
        {
            Log("SetSessionTicketAfterBackFail - " + errorType.ToString() + ((!string.IsNullOrEmpty(msg)) ? ", " + msg : string.Empty));

            object[] customDataArray = (object[])customData;

            if (customDataArray != null && customDataArray.Length == 2)
            {
                LinkFacebookPokerError OnFail = (LinkFacebookPokerError)customDataArray[0];

                if (OnFail != null)
                {
                    loggedIn = false;
                    OnFail(ErrorType.LogOut, "Set session ticket fail", null);
                }
            }
        }

        /// <summary>
        /// Override without prefs and without checking FacebookInfo: it always starts with the
        /// Facebook login, and the cloud script later receives only the PlayFabId.
        /// </summary>
        public static void OverrideFacebookAccountInPoker(string facebookToken, EmptyResult OnSuccess, Error OnFail)
        {
            ErrorType errorType = PlayFabHelper.CheckAccess();

            if (errorType == ErrorType.None)
            {
                LoginWithFacebookRequest request = new LoginWithFacebookRequest
                {
                    AccessToken = facebookToken
                };
                // {token, OnSuccess, OnFail}: OnFail sits at slot 2 until the relink rebuilds the
                // array.
                PlayFabClientAPI.LoginWithFacebook(request, LoginWithFacebookForOverrideInPokerSuccess, LoginWithFacebookForOverrideInPokerFail, new object[] { facebookToken, OnSuccess, OnFail });
            }
            else if (OnFail != null)
            {
                OnFail(errorType, string.Empty);
            }
        }

        /// <summary>
        /// Same as LoginWithFacebookForOverrideSuccess: the LoginResult carries both the array and
        /// the Facebook account's PlayFabId to the next steps.
        /// </summary>
        static void LoginWithFacebookForOverrideInPokerSuccess(LoginResult obj)
        {
            Log("LoginWithFacebookForOverrideSuccess");
            UnlinkFacebookAccountRequest request = new global::PlayFab.ClientModels.UnlinkFacebookAccountRequest();
            PlayFabClientAPI.UnlinkFacebookAccount(request, UnlinkFacebookFromPokerSuccess, UnlinkFacebookFromPokerFail, obj);
        }

        static void LoginWithFacebookForOverrideInPokerFail(PlayFabError obj)
        {
            Log("LoginWithFacebookForOverrideFail - " + obj.Error.ToString() + ((!string.IsNullOrEmpty(obj.ErrorMessage)) ? ", " + obj.ErrorMessage : string.Empty));

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 3)
            {
                Error OnFail = (Error)customDataArray[2];

                if (OnFail != null)
                {
                    OnFail(ErrorType.Other, "Login with facebook fail - " + ((!string.IsNullOrEmpty(obj.ErrorMessage)) ? ", " + obj.ErrorMessage : string.Empty));
                }
            }
        }

        /// <summary>
        /// Signs back in with the saved ID; without one, loggedIn is cleared and ErrorType.LogOut
        /// reported.
        /// </summary>
        static void UnlinkFacebookFromPokerSuccess(UnlinkFacebookAccountResult obj)
        {
            Log("UnlinkFacebookSuccess");
            string str = PlayerPrefs.GetString(PlayFabHelper.prefixPlayerPref + AccountType.CustomID);


            if (!string.IsNullOrEmpty(str))
            {
                LoginWithCustomIDRequest request = new LoginWithCustomIDRequest
                {
                    CustomId = str
                };

                PlayFabClientAPI.LoginWithCustomID(request, LoginWithCustomIDForFacebookLinkToPokerSuccess, LoginWithCustomIDForFacebookLinkToPokerFail, obj.CustomData);
            }
            else
            {
                LoginResult loginResult = (LoginResult)obj.CustomData;
                object[] customDataArray = (object[])loginResult.CustomData;

                if (customDataArray != null && customDataArray.Length == 3)
                {
                    Error OnFail = (Error)customDataArray[2];

                    if (OnFail != null)
                    {
                        loggedIn = false;
                        OnFail(ErrorType.LogOut, "Custom id is epmty");
                    }
                }
            }
        }

        /// <summary>
        /// Failing to unlink while on the Facebook account clears loggedIn and reports
        /// ErrorType.LogOut.
        /// </summary>
        static void UnlinkFacebookFromPokerFail(PlayFabError obj)
        {
            Log("UnlinkFacebookFail - " + obj.Error.ToString() + ((!string.IsNullOrEmpty(obj.ErrorMessage)) ? ", " + obj.ErrorMessage : string.Empty));
            LoginResult loginResult = (LoginResult)obj.CustomData;
            object[] customDataArray = (object[])loginResult.CustomData;

            if (customDataArray != null && customDataArray.Length == 3)
            {
                Error OnFail = (Error)customDataArray[2];

                if (OnFail != null)
                {
                    loggedIn = false;
                    OnFail(ErrorType.LogOut, "Unlink with facebook fail");
                }
            }
        }

        /// <summary>
        /// Stores and registers the restored ticket, keeping the LoginResult as customData.
        /// </summary>
        static void LoginWithCustomIDForFacebookLinkToPokerSuccess(LoginResult obj)
        {
            Log("LoginWithCustomIDForFacebookLinkSuccess");

            sessionTicket = obj.SessionTicket;
            PlayFabHelper.ExecuteCloudScript("SetSessionTicket", new Dictionary<string, object>(), SetSessionTicketAfterOverrideFacebookInPokerSuccess, SetSessionTicketAfterOverrideFacebookInPokerFail, obj.CustomData);
        }

        static void LoginWithCustomIDForFacebookLinkToPokerFail(PlayFabError obj)
        {
            Log("LoginWithCustomIDForFacebookLinkFail - " + obj.Error.ToString() + ((!string.IsNullOrEmpty(obj.ErrorMessage)) ? ", " + obj.ErrorMessage : string.Empty));
            LoginResult loginResult = (LoginResult)obj.CustomData;
            object[] customDataArray = (object[])loginResult.CustomData;

            if (customDataArray != null && customDataArray.Length == 3)
            {
                Error OnFail = (Error)customDataArray[2];

                if (OnFail != null)
                {
                    loggedIn = false;
                    OnFail(ErrorType.LogOut, "Login with custom id fail");
                }
            }
        }

        /// <summary>
        /// Rebuilds the array as {OnSuccess, OnFail, PlayFabId of the Facebook account} for the
        /// link and script steps.
        /// </summary>
        static void SetSessionTicketAfterOverrideFacebookInPokerSuccess(object value, object customData)
        {
            Log("SetSessionTicketAfterOverrideFacebookSuccess");

            LoginResult loginResult = (LoginResult)customData;
            object[] customDataArray = (object[])loginResult.CustomData;

            if (customDataArray != null && customDataArray.Length == 3)
            {
                string facebookToken = (string)customDataArray[0];
                LinkFacebookAccountRequest request = new LinkFacebookAccountRequest
                {
                    AccessToken = facebookToken
                };

                PlayFabClientAPI.LinkFacebookAccount(request, LinkFacebookAccountForOverrideInPokerSuccess, LinkFacebookAccountForOverrideInPokerFail, new object[] { customDataArray[1], customDataArray[2], loginResult.PlayFabId });
            }
        }

        static void SetSessionTicketAfterOverrideFacebookInPokerFail(ErrorType errorType, string msg, object customData)
        {
            Log("SetSessionTicketAfterOverrideFacebookFail - " + errorType.ToString() + ((!string.IsNullOrEmpty(msg)) ? ", " + msg : string.Empty));

            LoginResult loginResult = (LoginResult)customData;
            object[] customDataArray = (object[])loginResult.CustomData;

            if (customDataArray != null && customDataArray.Length == 3)
            {
                Error OnFail = (Error)customDataArray[2];

                if (OnFail != null)
                {
                    loggedIn = false;
                    OnFail(ErrorType.LogOut, "Set session ticket fail");
                }
            }
        }

        /// <summary>
        /// Only "PlayFabId" is sent; there is no Keys argument in this variant.
        /// </summary>
        static void LinkFacebookAccountForOverrideInPokerSuccess(LinkFacebookAccountResult obj)
        {
            Log("LinkFacebookAccountForOverrideSuccess");

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 3)
            {
                string playfabID = (string)customDataArray[2];
                Dictionary<string, object> args = new Dictionary<string, object>();
                args.Add("PlayFabId", playfabID);

                PlayFabHelper.ExecuteCloudScript("OverrideFacebook", args, OverrideFacebookInPokerSuccess, OverrideFacebookInPokerFail, customDataArray);
            }
        }

        static void LinkFacebookAccountForOverrideInPokerFail(PlayFabError obj)
        {
            Log("LinkFacebookAccountForOverrideFail - " + obj.Error.ToString() + ((!string.IsNullOrEmpty(obj.ErrorMessage)) ? ", " + obj.ErrorMessage : string.Empty));
            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 3)
            {
                Error OnFail = (Error)customDataArray[1];

                if (OnFail != null)
                {
                    OnFail(ErrorType.Other, "Link facebook fail");
                }
            }
        }

        /// <summary>
        /// OnSuccess is slot 0 here, one earlier than in OverrideFacebookSuccess, because this
        /// array has no prefs list.
        /// </summary>
        static void OverrideFacebookInPokerSuccess(object value, object customData)
        {
            Log("OverrideFacebookSuccess");

            EmptyResult OnSuccess = (EmptyResult)((object[])customData)[0];

            if (OnSuccess != null)
            {
                OnSuccess();
            }
        }

        /// <summary>
        /// Slot 1 is OnFail; the script's error type and message pass through unchanged.
        /// </summary>
        static void OverrideFacebookInPokerFail(ErrorType errorType, string msg, object customData)
        {
            Log("OverrideFacebookFail - " + errorType.ToString() + ((!string.IsNullOrEmpty(msg)) ? ", " + msg : string.Empty));

            Error OnFail = (Error)((object[])customData)[1];

            if (OnFail != null)
            {
                OnFail(errorType, msg);
            }
        }

        public static void UnlinkAccounts(List<AccountType> unlinks, AccountTypeListResult OnSuccess, Error OnFail)
        {
            // Removes each listed identity from the current account in order, with the same shared
            // success and fail lists and the same final rule as LinkAccounts.
            Log("UnlinkAccounts");

            ErrorType errorType = PlayFabHelper.CheckAccess();

            if (errorType == ErrorType.None)
            {
                if (unlinks != null)
                {
                    List<AccountType> successAccounts = new List<AccountType>();
                    List<AccountType> failAccounts = new List<AccountType>();
                    // Starts at index 0; every step and handler adds to the same two lists.
                    UnlinkAccount(unlinks, 0, successAccounts, failAccounts, OnSuccess, OnFail);
                }
                else if (OnFail != null)
                {
                    OnFail(ErrorType.Other, "Login priority not set");
                }
            }
            else if (OnFail != null)
            {
                OnFail(errorType, string.Empty);
            }
        }

        static void UnlinkAccount(List<AccountType> unlinks, int index, List<AccountType> successAccounts, List<AccountType> failAccounts, AccountTypeListResult OnSuccess, Error OnFail)
        {
            // Each entry is an AccountType, so no cast is needed, unlike LinkAccount.
            if (index < unlinks.Count)
            {
                switch (unlinks[index])
                {
                    case AccountType.AndroidDeviceID:
                        UnlinkAndroidDeviceID(unlinks, index, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                    case AccountType.Facebook:
                        UnlinkFacebookAccount(unlinks, index, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                    case AccountType.GameCenter:
                        UnlinkGameCenterAccount(unlinks, index, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                    case AccountType.GoogleAccount:
                        UnlinkGoogleAccount(unlinks, index, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                    case AccountType.IOSDeviceID:
                        UnlinkIOSDeviceID(unlinks, index, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                    case AccountType.Kongregate:
                        UnlinkKongregate(unlinks, index, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                    case AccountType.Steam:
                        UnlinkSteamAccount(unlinks, index, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                    // waiting next PF unity package to use twitch
                    case AccountType.Twitch:
                        UnlinkAccount(unlinks, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                    // CustomID, EmailAddress and PlayFab have no unlink request here and fall to
                    // default, so they are skipped and appear in neither list.
                    default:
                        UnlinkAccount(unlinks, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
                        break;
                }
            }
            else if (successAccounts.Count > 0)
            {
                // With [Facebook, Steam] both removed, the caller gets OnSuccess([Facebook,
                // Steam], []); an empty list ends in OnFail.
                if (OnSuccess != null)
                {
                    OnSuccess(successAccounts, failAccounts);
                }
            }
            else if (OnFail != null)
            {
                OnFail(ErrorType.Other, "None account unlink succeeded");
            }
        }

        /// <summary>
        /// The unlink requests below set no fields, and each one follows the same access check and
        /// six-slot packing as the link methods.
        /// </summary>
        static void UnlinkAndroidDeviceID(List<AccountType> unlinks, int index, List<AccountType> successAccounts, List<AccountType> failAccounts, AccountTypeListResult OnSuccess, Error OnFail)
        {
            Log("UnlinkAndroidDeviceID");

            ErrorType errorType = PlayFabHelper.CheckAccess();

            if (errorType == ErrorType.None)
            {
                UnlinkAndroidDeviceIDRequest request = new global::PlayFab.ClientModels.UnlinkAndroidDeviceIDRequest();
                PlayFabClientAPI.UnlinkAndroidDeviceID(request, UnlinkAndroidDeviceIDSuccess, UnlinkAccountFail, new object[] { unlinks, index, successAccounts, failAccounts, OnSuccess, OnFail });
            }
            else
            {
                UnlinkAccount(unlinks, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void UnlinkFacebookAccount(List<AccountType> unlinks, int index, List<AccountType> successAccounts, List<AccountType> failAccounts, AccountTypeListResult OnSuccess, Error OnFail)
        {
            Log("UnlinkFacebookAccount");

            ErrorType errorType = PlayFabHelper.CheckAccess();

            if (errorType == ErrorType.None)
            {
                UnlinkFacebookAccountRequest request = new global::PlayFab.ClientModels.UnlinkFacebookAccountRequest();
                PlayFabClientAPI.UnlinkFacebookAccount(request, UnlinkFacebookAccountSuccess, UnlinkAccountFail, new object[] { unlinks, index, successAccounts, failAccounts, OnSuccess, OnFail });
            }
            else
            {
                UnlinkAccount(unlinks, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void UnlinkGameCenterAccount(List<AccountType> unlinks, int index, List<AccountType> successAccounts, List<AccountType> failAccounts, AccountTypeListResult OnSuccess, Error OnFail)
        {
            Log("UnlinkGameCenterAccount");

            ErrorType errorType = PlayFabHelper.CheckAccess();

            if (errorType == ErrorType.None)
            {
                UnlinkGameCenterAccountRequest request = new global::PlayFab.ClientModels.UnlinkGameCenterAccountRequest();
                PlayFabClientAPI.UnlinkGameCenterAccount(request, UnlinkGameCenterAccountSuccess, UnlinkAccountFail, new object[] { unlinks, index, successAccounts, failAccounts, OnSuccess, OnFail });
            }
            else
            {
                UnlinkAccount(unlinks, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void UnlinkGoogleAccount(List<AccountType> unlinks, int index, List<AccountType> successAccounts, List<AccountType> failAccounts, AccountTypeListResult OnSuccess, Error OnFail)
        {
            Log("UnlinkGoogleAccount");

            ErrorType errorType = PlayFabHelper.CheckAccess();

            if (errorType == ErrorType.None)
            {
                UnlinkGoogleAccountRequest request = new global::PlayFab.ClientModels.UnlinkGoogleAccountRequest();
                PlayFabClientAPI.UnlinkGoogleAccount(request, UnlinkGoogleAccountSuccess, UnlinkAccountFail, new object[] { unlinks, index, successAccounts, failAccounts, OnSuccess, OnFail });
            }
            else
            {
                UnlinkAccount(unlinks, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void UnlinkIOSDeviceID(List<AccountType> unlinks, int index, List<AccountType> successAccounts, List<AccountType> failAccounts, AccountTypeListResult OnSuccess, Error OnFail)
        {
            Log("UnlinkIOSDeviceID");

            ErrorType errorType = PlayFabHelper.CheckAccess();

            if (errorType == ErrorType.None)
            {
                UnlinkIOSDeviceIDRequest request = new global::PlayFab.ClientModels.UnlinkIOSDeviceIDRequest();
                PlayFabClientAPI.UnlinkIOSDeviceID(request, UnlinkIOSDeviceIDSuccess, UnlinkAccountFail, new object[] { unlinks, index, successAccounts, failAccounts, OnSuccess, OnFail });
            }
            else
            {
                UnlinkAccount(unlinks, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void UnlinkKongregate(List<AccountType> unlinks, int index, List<AccountType> successAccounts, List<AccountType> failAccounts, AccountTypeListResult OnSuccess, Error OnFail)
        {
            Log("UnlinkKongregate");

            ErrorType errorType = PlayFabHelper.CheckAccess();

            if (errorType == ErrorType.None)
            {
                UnlinkKongregateAccountRequest request = new global::PlayFab.ClientModels.UnlinkKongregateAccountRequest();
                PlayFabClientAPI.UnlinkKongregate(request, UnlinkKongregateSuccess, UnlinkAccountFail, new object[] { unlinks, index, successAccounts, failAccounts, OnSuccess, OnFail });
            }
            else
            {
                UnlinkAccount(unlinks, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void UnlinkSteamAccount(List<AccountType> unlinks, int index, List<AccountType> successAccounts, List<AccountType> failAccounts, AccountTypeListResult OnSuccess, Error OnFail)
        {
            Log("UnlinkSteamAccount");

            ErrorType errorType = PlayFabHelper.CheckAccess();

            if (errorType == ErrorType.None)
            {
                UnlinkSteamAccountRequest request = new global::PlayFab.ClientModels.UnlinkSteamAccountRequest();
                PlayFabClientAPI.UnlinkSteamAccount(request, UnlinkSteamAccountSuccess, UnlinkAccountFail, new object[] { unlinks, index, successAccounts, failAccounts, OnSuccess, OnFail });
            }
            else
            {
                UnlinkAccount(unlinks, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void UnlinkAndroidDeviceIDSuccess(UnlinkAndroidDeviceIDResult obj)
        {
            Log("UnlinkAndroidDeviceIDSuccess");

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 6)
            {
                List<AccountType> unlinks = (List<AccountType>)customDataArray[0];
                int index = (int)customDataArray[1];
                List<AccountType> successAccounts = (List<AccountType>)customDataArray[2];
                List<AccountType> failAccounts = (List<AccountType>)customDataArray[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)customDataArray[4];
                Error OnFail = (Error)customDataArray[5];
                successAccounts.Add(AccountType.AndroidDeviceID);
                UnlinkAccount(unlinks, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void UnlinkFacebookAccountSuccess(UnlinkFacebookAccountResult obj)
        {
            Log("UnlinkFacebookAccountSuccess");

            // Clearing FacebookInfo means a later OverrideFacebook goes straight to the Facebook
            // login without an unlink first.
            facebookInfo = null;

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 6)
            {
                List<AccountType> unlinks = (List<AccountType>)customDataArray[0];
                int index = (int)customDataArray[1];
                List<AccountType> successAccounts = (List<AccountType>)customDataArray[2];
                List<AccountType> failAccounts = (List<AccountType>)customDataArray[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)customDataArray[4];
                Error OnFail = (Error)customDataArray[5];
                successAccounts.Add(AccountType.Facebook);
                UnlinkAccount(unlinks, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void UnlinkGameCenterAccountSuccess(UnlinkGameCenterAccountResult obj)
        {
            Log("UnlinkGameCenterAccountSuccess");

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 6)
            {
                List<AccountType> unlinks = (List<AccountType>)customDataArray[0];
                int index = (int)customDataArray[1];
                List<AccountType> successAccounts = (List<AccountType>)customDataArray[2];
                List<AccountType> failAccounts = (List<AccountType>)customDataArray[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)customDataArray[4];
                Error OnFail = (Error)customDataArray[5];
                successAccounts.Add(AccountType.GameCenter);
                UnlinkAccount(unlinks, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void UnlinkGoogleAccountSuccess(UnlinkGoogleAccountResult obj)
        {
            Log("UnlinkGoogleAccountSuccess");

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 6)
            {
                List<AccountType> unlinks = (List<AccountType>)customDataArray[0];
                int index = (int)customDataArray[1];
                List<AccountType> successAccounts = (List<AccountType>)customDataArray[2];
                List<AccountType> failAccounts = (List<AccountType>)customDataArray[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)customDataArray[4];
                Error OnFail = (Error)customDataArray[5];
                successAccounts.Add(AccountType.GoogleAccount);
                UnlinkAccount(unlinks, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void UnlinkIOSDeviceIDSuccess(UnlinkIOSDeviceIDResult obj)
        {
            Log("UnlinkIOSDeviceIDSuccess");

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 6)
            {
                List<AccountType> unlinks = (List<AccountType>)customDataArray[0];
                int index = (int)customDataArray[1];
                List<AccountType> successAccounts = (List<AccountType>)customDataArray[2];
                List<AccountType> failAccounts = (List<AccountType>)customDataArray[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)customDataArray[4];
                Error OnFail = (Error)customDataArray[5];
                successAccounts.Add(AccountType.IOSDeviceID);
                UnlinkAccount(unlinks, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void UnlinkKongregateSuccess(UnlinkKongregateAccountResult obj)
        {
            Log("UnlinkKongregateSuccess");

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 6)
            {
                List<AccountType> unlinks = (List<AccountType>)customDataArray[0];
                int index = (int)customDataArray[1];
                List<AccountType> successAccounts = (List<AccountType>)customDataArray[2];
                List<AccountType> failAccounts = (List<AccountType>)customDataArray[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)customDataArray[4];
                Error OnFail = (Error)customDataArray[5];
                successAccounts.Add(AccountType.Kongregate);
                UnlinkAccount(unlinks, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        static void UnlinkSteamAccountSuccess(UnlinkSteamAccountResult obj)
        {
            Log("UnlinkSteamAccountSuccess");

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 6)
            {
                List<AccountType> unlinks = (List<AccountType>)customDataArray[0];
                int index = (int)customDataArray[1];
                List<AccountType> successAccounts = (List<AccountType>)customDataArray[2];
                List<AccountType> failAccounts = (List<AccountType>)customDataArray[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)customDataArray[4];
                Error OnFail = (Error)customDataArray[5];
                successAccounts.Add(AccountType.Steam);
                UnlinkAccount(unlinks, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }

        /// <summary>
        /// unlinks[index] is recorded as failed and the chain continues with the next entry.
        /// </summary>
        static void UnlinkAccountFail(PlayFabError obj)
        {
            Log("UnlinkAccountFail - " + obj.ErrorMessage);

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 6)
            {
                List<AccountType> unlinks = (List<AccountType>)customDataArray[0];
                int index = (int)customDataArray[1];
                List<AccountType> successAccounts = (List<AccountType>)customDataArray[2];
                List<AccountType> failAccounts = (List<AccountType>)customDataArray[3];
                AccountTypeListResult OnSuccess = (AccountTypeListResult)customDataArray[4];
                Error OnFail = (Error)customDataArray[5];
                failAccounts.Add(unlinks[index]);
                UnlinkAccount(unlinks, index + 1, successAccounts, failAccounts, OnSuccess, OnFail);
            }
        }
        #endregion

        #region account management
        /// <summary>
        /// Verify account session, return success if session it's ok and fail if it's error
        /// </summary>
        /// <param name="OnSuccess">Event on success</param>
        /// <param name="OnFail">Event on fail</param>
        public static void CheckSessionTicket(EmptyResult OnSuccess, Error OnFail)
        {
            // Runs the "CheckSessionTicket" cloud script; what counts as valid is decided by the
            // script, and its error type and message pass to OnFail unchanged.
            Log("CheckSessionTicket");

            ErrorType errorType = PlayFabHelper.CheckAccess();

            if (errorType == ErrorType.None)
            {
                PlayFabHelper.ExecuteCloudScript("CheckSessionTicket", new Dictionary<string, object>(), CheckSessionTicketSuccess, CheckSessionTicketFail, new object[] { OnSuccess, OnFail });
            }
            else if (OnFail != null)
            {
                OnFail(errorType, string.Empty);
            }
        }

        /// <summary>
        /// Only signals that the script answered without error; its value is not inspected.
        /// </summary>
        static void CheckSessionTicketSuccess(object value, object customData)
        {
            Log("CheckSessionTicketSuccess");
            object[] customDataArray = (object[])customData;
            if (customDataArray != null && customDataArray.Length == 2)
            {
                EmptyResult OnSuccess = (EmptyResult)customDataArray[0];

                if (OnSuccess != null)
                {
                    OnSuccess();
                }
            }

        }

        static void CheckSessionTicketFail(ErrorType errorType, string msg, object customData)
        {
            Log("CheckSessionTicketFail - " + errorType.ToString() + ((!string.IsNullOrEmpty(msg)) ? ", " + msg : string.Empty));
            object[] customDataArray = (object[])customData;

            if (customDataArray != null && customDataArray.Length == 2)
            {
                Error OnFail = (Error)customDataArray[1];

                if (OnFail != null)
                {
                    OnFail(errorType, msg);
                }
            }
        }

        /// <summary>
        /// Set session ticket in cloud script, if it's ok returns Success result, else returns Fail result
        /// </summary>
        /// <param name="OnSuccess">Event on success</param>
        /// <param name="OnFail">Event on fail</param>
        public static void SetSessionTicket(EmptyResult OnSuccess, Error OnFail)
        {
            // Runs "SetSessionTicket" on demand, the same script every full sign-in runs through
            // SetUserData, without changing loggedIn either way.
            Log("SheckSessionTicket");

            ErrorType errorType = PlayFabHelper.CheckAccess();

            if (errorType == ErrorType.None)
            {
                PlayFabHelper.ExecuteCloudScript("SetSessionTicket", new Dictionary<string, object>(), SetSessionTicketSuccess, SetSessionTicketFail, new object[] { OnSuccess, OnFail });
            }
            else if (OnFail != null)
            {
                OnFail(errorType, string.Empty);
            }
        }

        static void SetSessionTicketSuccess(object value, object customData)
        {
            Log("SetSessionTicketSuccess");
            object[] customDataArray = (object[])customData;
            if (customDataArray != null && customDataArray.Length == 2)
            {
                EmptyResult OnSuccess = (EmptyResult)customDataArray[0];

                if (OnSuccess != null)
                {
                    OnSuccess();
                }
            }
        }

        static void SetSessionTicketFail(ErrorType errorType, string msg, object customData)
        {
            Log("SetSessionTicketFail - " + errorType.ToString() + ((!string.IsNullOrEmpty(msg)) ? ", " + msg : string.Empty));
            object[] customDataArray = (object[])customData;

            if (customDataArray != null && customDataArray.Length == 2)
            {
                Error OnFail = (Error)customDataArray[1];

                if (OnFail != null)
                {
                    OnFail(errorType, msg);
                }
            }
        }

        /// <summary>
        /// Get account info
        /// </summary>
        /// <param name="OnSuccess">Event on success, return user account info</param>
        /// <param name="OnFail">Event on fail</param>
        public static void GetAccountInfo(UserDataResult OnSuccess, Error OnFail)
        {
            // Checks the session through PlayFabHelper.CheckSessionTicket before the
            // GetAccountInfo request; the two-slot {OnSuccess, OnFail} array passes through both
            // calls.
            Log("GetAccountInfo");

            ErrorType errorType = PlayFabHelper.CheckAccess();

            if (errorType == ErrorType.None)
            {
                PlayFabHelper.CheckSessionTicket(GetAccountInfoSessionSuccess, GetAccountInfoSessionFail, new object[] { OnSuccess, OnFail });
            }
            else if (OnFail != null)
            {
                OnFail(errorType, string.Empty);
            }
        }

        static void GetAccountInfoSessionSuccess(object customData)
        {
            Log("GetAccountInfoSessionSuccess");
            PlayFab.ClientModels.GetAccountInfoRequest request = new PlayFab.ClientModels.GetAccountInfoRequest();
            // The same customData goes on, so GetAccountInfoSuccess finds the caller's callbacks
            // at slots 0 and 1.
            PlayFabClientAPI.GetAccountInfo(request, GetAccountInfoSuccess, GetAccountInfoFail, customData);
        }

        static void GetAccountInfoSessionFail(ErrorType errorType, string msg, object customData)
        {
            Log("CheckSessionTicketFail - " + errorType.ToString() + ((!string.IsNullOrEmpty(msg)) ? ", " + msg : string.Empty));
            object[] customDataArray = (object[])customData;

            if (customDataArray != null && customDataArray.Length == 2)
            {
                Error OnFail = (Error)customDataArray[1];

                if (OnFail != null)
                {
                    OnFail(errorType, msg);
                }
            }
        }

        static void GetAccountInfoSuccess(GetAccountInfoResult obj)
        {
            Log("GetAccountInfoSuccess");

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 2)
            {
                UserDataResult OnSuccess = (UserDataResult)customDataArray[0];

                if (OnSuccess != null)
                {
                    // Builds one AccountInfo entry per identity the server reports, in a fixed
                    // order: Android, custom ID, Facebook, Game Center, Google, iOS, Kongregate,
                    // PlayFab user name, email, Steam. The static fields are not updated from this
                    // result.
                    UserData data = new UserData();
                    data.displayName = obj.AccountInfo.TitleInfo.DisplayName;
                    data.accountInfoList = new List<AccountInfo>();

                    if (obj.AccountInfo.AndroidDeviceInfo != null)
                        data.accountInfoList.Add(new AndroidDeviceInfo { deviceID = obj.AccountInfo.AndroidDeviceInfo.AndroidDeviceId });

                    if (obj.AccountInfo.CustomIdInfo != null)
                        data.accountInfoList.Add(new CustomIdInfo { customID = obj.AccountInfo.CustomIdInfo.CustomId });

                    if (obj.AccountInfo.FacebookInfo != null)
                        data.accountInfoList.Add(new FacebookInfo { facebookID = obj.AccountInfo.FacebookInfo.FacebookId, facebookFullName = obj.AccountInfo.FacebookInfo.FullName });

                    if (obj.AccountInfo.GameCenterInfo != null)
                        data.accountInfoList.Add(new GameCenterInfo { gameCenterID = obj.AccountInfo.GameCenterInfo.GameCenterId });

                    if (obj.AccountInfo.GoogleInfo != null)
                        data.accountInfoList.Add(new GoogleInfo { googleID = obj.AccountInfo.GoogleInfo.GoogleId, mail = obj.AccountInfo.GoogleInfo.GoogleEmail });

                    if (obj.AccountInfo.IosDeviceInfo != null)
                        data.accountInfoList.Add(new IosDeviceInfo { iosDeviceInfoID = obj.AccountInfo.IosDeviceInfo.IosDeviceId });

                    if (obj.AccountInfo.KongregateInfo != null)
                        data.accountInfoList.Add(new KongregateInfo { iosDeviceInfoID = obj.AccountInfo.KongregateInfo.KongregateId, name = obj.AccountInfo.KongregateInfo.KongregateName });

                    // A PlayFab entry needs a non-empty user name, and an email entry needs both
                    // PrivateInfo and an address.
                    if (!string.IsNullOrEmpty(obj.AccountInfo.Username))
                        data.accountInfoList.Add(new PlayfabInfo { username = obj.AccountInfo.Username });

                    if (obj.AccountInfo.PrivateInfo != null)
                    {
                        if (obj.AccountInfo.PrivateInfo.Email != null)
                            data.accountInfoList.Add(new EmailInfo { email = obj.AccountInfo.PrivateInfo.Email });
                    }

                    if (obj.AccountInfo.SteamInfo != null)
                        data.accountInfoList.Add(new SteamInfo { steamId = obj.AccountInfo.SteamInfo.SteamId });

                    OnSuccess(data);
                }
            }
        }

        static void GetAccountInfoFail(PlayFabError obj)
        {
            Log("GetAccountInfoFail - " + obj.ErrorMessage);

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 2)
            {
                Error OnFail = (Error)customDataArray[1];

                if (OnFail != null)
                {
                    OnFail(ErrorType.PlayFab, obj.ErrorMessage);
                }
            }
        }

        /// <summary>
        /// Set new display name
        /// </summary>
        /// <param name="newName">New name</param>
        /// <param name="OnSuccess">Event on success</param>
        /// <param name="OnFail">Event on fail</param>
        public static void SetDisplayName(string newName, EmptyResult OnSuccess, Error OnFail)
        {
            // Rejects a null or empty name at once with InvalidParams, then checks the session and
            // updates the title display name.
            Log("SetDisplayName");

            ErrorType errorType = PlayFabHelper.CheckAccess();

            if (errorType == ErrorType.None)
            {
                if (!string.IsNullOrEmpty(newName))
                {
                    PlayFabHelper.CheckSessionTicket(SetDisplayNameSessionSuccess, SetDisplayNameSessionFail, new object[] { newName, OnSuccess, OnFail });
                }
                else if (OnFail != null)
                {
                    OnFail(ErrorType.InvalidParams, string.Empty);
                }
            }
            else if (OnFail != null)
            {
                OnFail(errorType, string.Empty);
            }
        }

        static void SetDisplayNameSessionSuccess(object customData)
        {
            Log("SetDisplayNameSuccess");
            object[] customDataArray = (object[])customData;

            if (customDataArray != null && customDataArray.Length == 3)
            {
                string newName = (string)customDataArray[0];

                // {newName, OnSuccess, OnFail} shrinks to {OnSuccess, OnFail} for the update.
                var request = new PlayFab.ClientModels.UpdateUserTitleDisplayNameRequest { DisplayName = newName };
                PlayFabClientAPI.UpdateUserTitleDisplayName(request, UpdateUserTitleDisplayNameSuccess, UpdateUserTitleDisplayNameFail, new object[] { customDataArray[1], customDataArray[2] });
            }
        }

        static void SetDisplayNameSessionFail(ErrorType errorType, string msg, object customData)
        {
            Log("SetDisplayNameFail - " + errorType.ToString() + ((!string.IsNullOrEmpty(msg)) ? ", " + msg : string.Empty));
            object[] customDataArray = (object[])customData;

            if (customDataArray != null && customDataArray.Length == 3)
            {
                Error OnFail = (Error)customDataArray[2];

                if (OnFail != null)
                {
                    OnFail(errorType, msg);
                }
            }
        }

        static void UpdateUserTitleDisplayNameSuccess(UpdateUserTitleDisplayNameResult obj)
        {
            Log("UpdateUserTitleDisplayNameSuccess");

            // Storing the name the server accepted makes Name return it immediately.
            displayName = obj.DisplayName;

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 2)
            {
                EmptyResult OnSuccess = (EmptyResult)customDataArray[0];

                if (OnSuccess != null)
                {
                    OnSuccess();
                }
            }
        }

        static void UpdateUserTitleDisplayNameFail(PlayFabError obj)
        {
            Log("UpdateUserTitleDisplayNameFail - " + obj.ErrorMessage);
            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 2)
            {
                Error OnFail = (Error)customDataArray[1];

                if (OnFail != null)
                {
                    // A taken name gets its own ErrorType.NameNotAvailable with no message; other
                    // errors carry the server text.
                    if (obj.Error == PlayFabErrorCode.NameNotAvailable)
                    {
                        OnFail(ErrorType.NameNotAvailable, string.Empty);
                    }
                    else
                    {
                        OnFail(ErrorType.PlayFab, obj.ErrorMessage);
                    }
                }
            }
        }

        /// <summary>
        /// Get list of player facebook friends and player preferences. It's use a cloud script
        /// </summary>
        /// <param name="OnSuccess">Event when get the list, returns facebook friend list</param>
        /// <param name="OnFail">Event on fail</param>
        public static void GetFacebookFriends(FacebookUserPOkerDataListResult OnSuccess, Error OnFail)
        {
            // Runs "GetFacebookFriends", then repeatedly runs "GetFacebookFriendsUserData" for the
            // friends the first answer lacked data for, merging each answer into the first list
            // until none are missing.
            Log("GetFacebookFriends");

            ErrorType errorType = PlayFabHelper.CheckAccess();

            if (errorType == ErrorType.None)
            {
                PlayFabHelper.ExecuteCloudScript("GetFacebookFriends", new Dictionary<string, object>(), GetFacebookFriendsSuccess, GetFacebookFriendsFail, new object[] { OnSuccess, OnFail });
            }
            else if (OnFail != null)
            {
                OnFail(errorType, string.Empty);
            }
        }

        static void GetFacebookFriendsSuccess(object value, object customData)
        {
            Log("GetFacebookFriendsSuccess");

            object[] customDataArray = (object[])customData;

            if (customData != null && customDataArray.Length == 2)
            {
                FacebookUserPOkerDataListResult OnSuccess = (FacebookUserPOkerDataListResult)customDataArray[0];

                // value is turned into text with ToString and parsed by JsonUtility into userList
                // and userWithoutDataList.
                FacebookUserPokerDataList currentFacebookUserDataList = JsonUtility.FromJson<FacebookUserPokerDataList>(value.ToString());

                // Each entry is normalised and written back by index, so null strings never reach
                // the caller.
                for (int i = 0; i < currentFacebookUserDataList.userList.Count; i++)
                {
                    currentFacebookUserDataList.userList[i] = CheckFacebookUserPokerData(currentFacebookUserDataList.userList[i]);
                }

                // Any friend still without data triggers a follow-up call carrying the partly
                // filled list and both callbacks.
                if (currentFacebookUserDataList.userWithoutDataList.Count > 0)
                {
                    Dictionary<string, object> args = new Dictionary<string, object>();
                    args.Add("Users", currentFacebookUserDataList.userWithoutDataList);
                    PlayFabHelper.ExecuteCloudScript("GetFacebookFriendsUserData", args, GetFacebookFriendsUserPokerDataSuccess, GetFacebookFriendsUserDataFail, new object[] { currentFacebookUserDataList, customDataArray[0], customDataArray[1] });
                }
                else if (OnSuccess != null)
                {
                    OnSuccess(currentFacebookUserDataList.userList);
                }
            }
        }

        /// <summary>
        /// Replaces null soft, avatarId and bestTrophie with empty strings so callers can read them
        /// directly; lv and the other fields are left as parsed.
        /// </summary>
        static FacebookUserPokerData CheckFacebookUserPokerData(FacebookUserPokerData userData)
        {
            if (userData.soft == null)
                userData.soft = string.Empty;

            if (userData.avatarId == null)
                userData.avatarId = string.Empty;

            if (userData.bestTrophie == null)
                userData.bestTrophie = string.Empty;

            return userData;
        }

        static void GetFacebookFriendsFail(ErrorType errorType, string msg, object customData)
        {
            Log("GetFacebookFriendsFail - " + errorType.ToString() + ((!string.IsNullOrEmpty(msg)) ? ", " + msg : string.Empty));

            object[] customDataArray = (object[])customData;

            if (customData != null && customDataArray.Length == 2)
            {
                Error OnFail = (Error)customDataArray[1];

                if (OnFail != null)
                {
                    OnFail(errorType, msg);
                }
            }
        }

        /// <summary>
        /// Merges one follow-up answer: each returned friend is matched to the original list by
        /// playfabID, and one not found there is ignored.
        /// </summary>
        static void GetFacebookFriendsUserPokerDataSuccess(object value, object customData)
        {
            Log("GetFacebookFriendsUserDataSuccess");
            object[] customDataArray = (object[])customData;
            if (customData != null && customDataArray.Length == 3)
            {
                FacebookUserPokerDataList OriGinalFacebookUserDataList = (FacebookUserPokerDataList)customDataArray[0];
                FacebookUserPOkerDataListResult OnSuccess = (FacebookUserPOkerDataListResult)customDataArray[1];

                FacebookUserPokerDataList currentFacebookUserDataList = JsonUtility.FromJson<FacebookUserPokerDataList>(value.ToString());

                for (int i = 0; i < currentFacebookUserDataList.userList.Count; i++)
                {
                    currentFacebookUserDataList.userList[i] = CheckFacebookUserPokerData(currentFacebookUserDataList.userList[i]);

                    // The entry is updated as a copy and written back by index, so the change
                    // holds whether the element type is a class or a struct.
                    int index = OriGinalFacebookUserDataList.userList.FindIndex(x => x.playfabID == currentFacebookUserDataList.userList[i].playfabID);
                    if (index >= 0)
                    {
                        FacebookUserPokerData userData = OriGinalFacebookUserDataList.userList[index];
                        userData.avatarId = currentFacebookUserDataList.userList[i].avatarId;
                        userData.bestTrophie = currentFacebookUserDataList.userList[i].bestTrophie;
                        userData.lv = currentFacebookUserDataList.userList[i].lv;
                        userData.soft = currentFacebookUserDataList.userList[i].soft;
                        OriGinalFacebookUserDataList.userList[index] = userData;
                    }
                }

                // The server's new userWithoutDataList replaces the old one; the loop ends only
                // when it comes back empty, so 5 missing, then 2, then 0 means two follow-up
                // calls.
                OriGinalFacebookUserDataList.userWithoutDataList = currentFacebookUserDataList.userWithoutDataList;

                if (OriGinalFacebookUserDataList.userWithoutDataList.Count > 0)
                {
                    Dictionary<string, object> args = new Dictionary<string, object>();
                    args.Add("Users", OriGinalFacebookUserDataList.userWithoutDataList);
                    PlayFabHelper.ExecuteCloudScript("GetFacebookFriendsUserData", args, GetFacebookFriendsUserPokerDataSuccess, GetFacebookFriendsUserDataFail, new object[] { OriGinalFacebookUserDataList, customDataArray[1], customDataArray[2] });
                }
                else if (OnSuccess != null)
                {
                    OnSuccess(OriGinalFacebookUserDataList.userList);
                }
            }
        }

        /// <summary>
        /// Prefixes the message; the partly merged list is discarded and the caller gets no
        /// friends.
        /// </summary>
        static void GetFacebookFriendsUserDataFail(ErrorType errorType, string msg, object customData)
        {
            Log("GetFacebookFriendsUserDataFail - " + errorType.ToString() + ((!string.IsNullOrEmpty(msg)) ? ", " + msg : string.Empty));

            object[] customDataArray = (object[])customData;

            if (customData != null && customDataArray.Length == 3)
            {
                Error OnFail = (Error)customDataArray[2];

                if (OnFail != null)
                {
                    OnFail(errorType, "GetFacebookFriendsUserDataFail fail: " + msg);
                }
            }
        }

        /// <summary>
        /// Get server time
        /// </summary>
        /// <param name="OnSuccess">Vent on succes, returns date and time in string</param>
        /// <param name="OnFail">Event on fail</param>
        public static void GetTime(DateTimeResult OnSuccess, Error OnFail)
        {
            // Asks PlayFab for the server time and passes obj.Time to the caller as returned.
            Log("GetTime");

            ErrorType errorType = PlayFabHelper.CheckAccess();

            if (errorType == ErrorType.None)
            {
                var request = new GetTimeRequest();
                PlayFabClientAPI.GetTime(request, GetTimeSuccess, GetTimeFail, new object[] { OnSuccess, OnFail });
            }
            else if (OnFail != null)
            {
                OnFail(errorType, string.Empty);
            }
        }

        static void GetTimeSuccess(GetTimeResult obj)
        {
            Log("GetTimeSuccess");

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 2)
            {
                DateTimeResult OnSuccess = (DateTimeResult)customDataArray[0];

                if (OnSuccess != null)
                {
                    OnSuccess(obj.Time);
                }
            }
        }

        static void GetTimeFail(PlayFabError obj)
        {
            Log("GetTimeFail - " + obj.ErrorMessage);

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 2)
            {
                Error OnFail = (Error)customDataArray[1];

                if (OnFail != null)
                {
                    OnFail(ErrorType.PlayFab, obj.ErrorMessage);
                }
            }
        }


        #region inventory
        public static void GetUserInventory(Action<PlayFab.ClientModels.GetUserInventoryResult> OnSuccess, Error OnFail)
        {
            // Thin wrapper: after CheckAccess, the PlayFab result object is handed to the caller
            // as is, with no conversion.
            Log("GetUserInventory");

            ErrorType errorType = PlayFabHelper.CheckAccess();

            if (errorType == ErrorType.None)
            {
                var request = new PlayFab.ClientModels.GetUserInventoryRequest();
                PlayFabClientAPI.GetUserInventory(request, GetUserInventorySuccess, GetUserInventoryFail, new object[] { OnSuccess, OnFail });
            }
            else if (OnFail != null)
            {
                OnFail(errorType, string.Empty);
            }
        }

        static void GetUserInventorySuccess(GetUserInventoryResult obj)
        {
            Log("GetUserInventorySuccess");

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 2)
            {
                Action<PlayFab.ClientModels.GetUserInventoryResult> OnSuccess = (Action<PlayFab.ClientModels.GetUserInventoryResult>)customDataArray[0];

                if (OnSuccess != null)
                {
                    OnSuccess(obj);
                }
            }

        }

        static void GetUserInventoryFail(PlayFabError obj)
        {
            Log("GetUserInventoryFail - " + obj.ErrorMessage);

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 2)
            {
                Error OnFail = (Error)customDataArray[1];

                if (OnFail != null)
                {
                    OnFail(ErrorType.PlayFab, obj.ErrorMessage);
                }
            }
        }

        public static void AddUserVirtualCurrencyRequest(string virtualCurrency, int amount, Action<ModifyUserVirtualCurrencyResult> OnSuccess, Error OnFail)
        {
            // Adds amount of the named virtual currency; neither amount nor code is checked
            // locally, so the server decides what is valid.
            Log("AddUserVirtualCurrencyRequest");

            ErrorType errorType = PlayFabHelper.CheckAccess();

            if (errorType == ErrorType.None)
            {
                var request = new PlayFab.ClientModels.AddUserVirtualCurrencyRequest { VirtualCurrency = virtualCurrency, Amount = amount };
                PlayFabClientAPI.AddUserVirtualCurrency(request, AddUserVirtualCurrencySuccess, AddUserVirtualCurrencyFail, new object[] { OnSuccess, OnFail });
            }
            else if (OnFail != null)
            {
                OnFail(errorType, string.Empty);
            }
        }

        static void AddUserVirtualCurrencySuccess(PlayFab.ClientModels.ModifyUserVirtualCurrencyResult obj)
        {
            Log("AddUserVirtualCurrencySuccess");

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 2)
            {
                Action<ModifyUserVirtualCurrencyResult> OnSuccess = (Action<ModifyUserVirtualCurrencyResult>)customDataArray[0];

                if (OnSuccess != null)
                {
                    OnSuccess(obj);
                }
            }
        }

        static void AddUserVirtualCurrencyFail(PlayFabError obj)
        {
            Log("AddUserVirtualCurrencyFail - " + obj.ErrorMessage);

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 2)
            {
                Error OnFail = (Error)customDataArray[1];

                if (OnFail != null)
                {
                    OnFail(ErrorType.PlayFab, obj.ErrorMessage);
                }
            }
        }

        public static void SubtractUserVirtualCurrency(string virtualCurrency, int amount, Action<PlayFab.ClientModels.ModifyUserVirtualCurrencyResult> OnSuccess, Error OnFail)
        {
            // Same shape as AddUserVirtualCurrencyRequest, but subtracts; the result object goes
            // to the caller unchanged.
            Log("SubtractUserVirtualCurrency");

            ErrorType errorType = PlayFabHelper.CheckAccess();

            if (errorType == ErrorType.None)
            {
                var request = new PlayFab.ClientModels.SubtractUserVirtualCurrencyRequest { VirtualCurrency = virtualCurrency, Amount = amount };
                PlayFabClientAPI.SubtractUserVirtualCurrency(request, SubtractUserVirtualCurrencySuccess, SubtractUserVirtualCurrencyFail, new object[] { OnSuccess, OnFail });
            }
            else if (OnFail != null)
            {
                OnFail(errorType, string.Empty);
            }
        }

        static void SubtractUserVirtualCurrencySuccess(PlayFab.ClientModels.ModifyUserVirtualCurrencyResult obj)
        {
            Log("AddUserVirtualCurrencySuccess");

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 2)
            {
                Action<ModifyUserVirtualCurrencyResult> OnSuccess = (Action<ModifyUserVirtualCurrencyResult>)customDataArray[0];

                if (OnSuccess != null)
                {
                    OnSuccess(obj);
                }
            }
        }

        static void SubtractUserVirtualCurrencyFail(PlayFabError obj)
        {
            Log("AddUserVirtualCurrencyFail - " + obj.ErrorMessage);

            object[] customDataArray = (object[])obj.CustomData;

            if (customDataArray != null && customDataArray.Length == 2)
            {
                Error OnFail = (Error)customDataArray[1];

                if (OnFail != null)
                {
                    OnFail(ErrorType.PlayFab, obj.ErrorMessage);
                }
            }
        }
        #endregion
        #endregion
    }
}
