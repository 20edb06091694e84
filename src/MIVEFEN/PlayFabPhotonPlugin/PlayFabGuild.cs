/*
 * Runs guild operations as named server-side CloudScript functions through
 * PlayFabHelper.ExecuteCloudScript. Each public method builds a string-keyed argument dictionary
 * and passes it along with a private success handler, a private fail handler and a two-element
 * object array. That array holds the caller's success delegate at index 0 and its Error delegate
 * at index 1. It also passes the version registered for ScriptType.PlayFabGuild in
 * PlayFabHelper.cloudScriptVersions, or null when there is no entry. When the call completes, the
 * handler logs, unpacks the array, turns the returned value into a typed result where one is
 * expected, and invokes the caller's delegate. The class has no fields, so no state carries over
 * from one request to the next.
 */
using System;
using System.Collections.Generic;
using LitJson;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    public static class PlayFabGuild
	{
        /// <summary>
        /// Every message in this class is tagged with ScriptType.PlayFabGuild; whether and where it
        /// is written is decided inside PlayFabHelper.Log.
        /// </summary>
        private static void Log(string text)
        {
            PlayFabHelper.Log(text, ScriptType.PlayFabGuild);
        }

        /// <summary>
        /// Unlike the other public methods here, this one asks PlayFabHelper.CheckAccess first and
        /// contacts the server only when the answer is ErrorType.None; the other methods send their
        /// request without that check.
        /// </summary>
        public static void CreateGuild(string guildName, bool isOpen, EmptyResult OnSuccess, Error OnFail)
		{
            Log("CreateGuild: guildName - " + guildName + ", isOpen - " + isOpen);

			ErrorType errorType = PlayFabHelper.CheckAccess();

			if (errorType == ErrorType.None)
			{
				// The dictionary keys are the argument names the CloudScript function receives, so
				// renaming a key changes what the server sees.
				Dictionary<string, object> data = new Dictionary<string, object>();

                data.Add("GuildName", guildName);
                data.Add("IsOpen", isOpen);

                // The order { OnSuccess, OnFail } is what every handler depends on: index 0 is
                // cast to the success delegate and index 1 to Error, so swapping them would make
                // both casts return null and drop the callback. The trailing expression yields the
                // registered version as an int?, or null when no version is registered for the
                // guild script.
                PlayFabHelper.ExecuteCloudScript("CreateGuild", data, CreateGuildSuccess, CreateGuildFail, new object[] { OnSuccess, OnFail }, PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabGuild) ? (int?)PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabGuild] : null);
			}
			else if (OnFail != null)
			{
				// The access error is reported immediately, without a server call, and with an
				// empty message; with a null OnFail the failure is only visible as the missing
				// success call.
				OnFail(errorType, string.Empty);
			}
		}

		/// <summary>
		/// The server's return value is ignored; only completion matters. If customData is not an
		/// object array of exactly two elements, or index 0 is not an EmptyResult (including null),
		/// nothing is invoked.
		/// </summary>
		private static void CreateGuildSuccess(object value, object customData)
		{
            Log("CreateGuildSuccess");
            object[] customDatas = customData as object[];

			if (customDatas != null && customDatas.Length == 2)
			{
				EmptyResult on = customDatas[0] as EmptyResult;
				if (on != null)
				{
					on();
				}
			}
		}

		/// <summary>
		/// The log line appends the message only when it is non-empty, e.g. ErrorType X with msg
		/// "full" logs "CreateGuildFail - X, full" and with msg null logs "CreateGuildFail - X".
		/// The same two-element array check as the success path guards the call to the Error
		/// delegate at index 1.
		/// </summary>
		private static void CreateGuildFail(ErrorType errorType, string msg, object customData)
		{
            Log("CreateGuildFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
			object[] customDatas = customData as object[];

			if (customDatas != null && customDatas.Length == 2)
			{
				Error on = customDatas[1] as Error;
				if (on != null)
				{
					on(errorType, msg);
				}
			}
		}


        /// <summary>
        /// Sends only GuildName; the result of the join is reported to the caller solely as success
        /// or failure, with no data.
        /// </summary>
        public static void JoinGuild(string guildName, EmptyResult OnSuccess, Error OnFail)
        {
            Log("JoinGuild: guildName - " + guildName);

            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("GuildName", guildName);

            PlayFabHelper.ExecuteCloudScript("JoinGuild", data, JoinGuildSuccess, JoinGuildFail, new object[] { OnSuccess, OnFail }, PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabGuild) ? (int?)PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabGuild] : null);
        }

        private static void JoinGuildSuccess(object value, object customData)
        {
            Log("JoinGuildSuccess");
            object[] customDatas = customData as object[];

            if (customDatas != null && customDatas.Length == 2)
            {
                EmptyResult on = customDatas[0] as EmptyResult;
                if (on != null)
                {
                    on();
                }
            }
        }

        private static void JoinGuildFail(ErrorType errorType, string msg, object customData)
        {
            Log("JoinGuildFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
            object[] customDatas = customData as object[];

            if (customDatas != null && customDatas.Length == 2)
            {
                Error on = customDatas[1] as Error;
                if (on != null)
                {
                    on(errorType, msg);
                }
            }
        }

        /// <summary>
        /// Takes no arguments, so an empty dictionary is sent rather than null.
        /// </summary>
        public static void LeaveGuild(EmptyResult OnSuccess, Error OnFail)
        {
            Log("LeaveGuild");

            PlayFabHelper.ExecuteCloudScript("LeaveGuild", new Dictionary<string, object>(), LeaveGuildSuccess, LeaveGuildFail, new object[] { OnSuccess, OnFail }, PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabGuild) ? (int?)PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabGuild] : null);
        }

        private static void LeaveGuildSuccess(object value, object customData)
        {
            Log("LeaveGuildSuccess");
            object[] customDatas = customData as object[];

            if (customDatas != null && customDatas.Length == 2)
            {
                EmptyResult on = customDatas[0] as EmptyResult;
                if (on != null)
                {
                    on();
                }
            }
        }

        private static void LeaveGuildFail(ErrorType errorType, string msg, object customData)
        {
            Log("LeaveGuildFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
            object[] customDatas = customData as object[];

            if (customDatas != null && customDatas.Length == 2)
            {
                Error on = customDatas[1] as Error;
                if (on != null)
                {
                    on(errorType, msg);
                }
            }
        }

        /// <summary>
        /// The player to remove is identified only by the ID string given here; it is passed
        /// unchanged under "PlayerID".
        /// </summary>
        public static void RemovePlayer(string playerID, EmptyResult OnSuccess, Error OnFail)
        {
            Log("RemovePlayer: playerID - " + playerID);

            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("PlayerID", playerID);

            PlayFabHelper.ExecuteCloudScript("RemovePlayer", data, RemovePlayerSuccess, RemovePlayerFail, new object[] { OnSuccess, OnFail }, PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabGuild) ? (int?)PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabGuild] : null);
        }

        private static void RemovePlayerSuccess(object value, object customData)
        {
            Log("RemovePlayerSuccess");
            object[] customDatas = customData as object[];

            if (customDatas != null && customDatas.Length == 2)
            {
                EmptyResult on = customDatas[0] as EmptyResult;
                if (on != null)
                {
                    on();
                }
            }
        }

        private static void RemovePlayerFail(ErrorType errorType, string msg, object customData)
        {
            Log("RemovePlayerFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
            object[] customDatas = customData as object[];

            if (customDatas != null && customDatas.Length == 2)
            {
                Error on = customDatas[1] as Error;
                if (on != null)
                {
                    on(errorType, msg);
                }
            }
        }


        /// <summary>
        /// Result arrives as a PlayerGuild built in GetGuildStatusSuccess from the server's JSON.
        /// </summary>
        public static void GetGuildStatus(PlayerGuildResult OnSuccess, Error OnFail)
        {
            Log("GetGuildStatus");

            PlayFabHelper.ExecuteCloudScript("GetGuildStatus", new Dictionary<string, object>(), GetGuildStatusSuccess, GetGuildStatusFail, new object[] { OnSuccess, OnFail }, PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabGuild) ? (int?)PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabGuild] : null);
        }

        private static void GetGuildStatusSuccess(object value, object customData)
        {
            Log("GetGuildStatusSuccess");
            object[] customDatas = customData as object[];

            if (customDatas != null && customDatas.Length == 2)
            {
                // value must be non-null, since ToString is called on it, and its text must be a
                // JSON object for the Keys lookups below to apply.
                JsonData v = JsonMapper.ToObject(value.ToString());
                // Fields whose keys are absent keep their defaults, so a reply of {} still
                // produces a PlayerGuild with a default name and status.
                PlayerGuild pg;
                pg = new PlayerGuild();
                if (v.Keys.Contains("name"))
                    pg.name = (string)v["name"];
                // "type" must hold a JSON integer; it is cast straight to GuildStatus, so a reply
                // with "type": 2 yields the GuildStatus member whose underlying value is 2, with
                // no check that such a member exists.
                if (v.Keys.Contains("type"))
                    pg.status = (GuildStatus)(int)v["type"];

                PlayerGuildResult on = customDatas[0] as PlayerGuildResult;
                if (on != null)
                {
                    on(pg);
                }
            }
        }

        private static void GetGuildStatusFail(ErrorType errorType, string msg, object customData)
        {
            Log("GetGuildStatusFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
            object[] customDatas = customData as object[];

            if (customDatas != null && customDatas.Length == 2)
            {
                Error on = customDatas[1] as Error;
                if (on != null)
                {
                    on(errorType, msg);
                }
            }
        }


        /// <summary>
        /// The server's reply is delivered as a list of strings; what each string holds is set by
        /// the CloudScript function.
        /// </summary>
        public static void GetJoinRequest(StringListResult OnSuccess, Error OnFail)
        {
            Log("GetJoinRequest");

            PlayFabHelper.ExecuteCloudScript("GetJoinRequest", new Dictionary<string, object>(), GetJoinRequestSuccess, GetJoinRequestFail, new object[] { OnSuccess, OnFail }, PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabGuild) ? (int?)PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabGuild] : null);
        }

        private static void GetJoinRequestSuccess(object value, object customData)
        {
            Log("GetJoinRequestSuccess");
            object[] customDatas = customData as object[];

            if (customDatas != null && customDatas.Length == 2)
            {
                // Expects a JSON array of strings, e.g. ["a","b"] becomes a two-element list; any
                // other JSON shape is left to LitJson's mapping.
                List<string> str = JsonMapper.ToObject<List<string>>(value.ToString());

                StringListResult on = customDatas[0] as StringListResult;
                if (on != null)
                {
                    on(str);
                }
            }
        }

        private static void GetJoinRequestFail(ErrorType errorType, string msg, object customData)
        {
            Log("GetJoinRequestFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
            object[] customDatas = customData as object[];

            if (customDatas != null && customDatas.Length == 2)
            {
                Error on = customDatas[1] as Error;
                if (on != null)
                {
                    on(errorType, msg);
                }
            }
        }


        /// <summary>
        /// One call covers both outcomes: the same function receives the player ID and the
        /// IsAccepted flag, true or false.
        /// </summary>
        public static void AcceptRequest(string playerID, bool isAccepted, EmptyResult OnSuccess, Error OnFail)
        {
            Log("AcceptRequest: playerID - " + playerID + ", isAccepted - " + isAccepted);

            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("PlayerID", playerID);
            data.Add("IsAccepted", isAccepted);

            PlayFabHelper.ExecuteCloudScript("AcceptRequest", data, AcceptRequestSuccess, AcceptRequestFail, new object[] { OnSuccess, OnFail }, PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabGuild) ? (int?)PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabGuild] : null);
        }

        private static void AcceptRequestSuccess(object value, object customData)
        {
            Log("AcceptRequestSuccess");
            object[] customDatas = customData as object[];

            if (customDatas != null && customDatas.Length == 2)
            {
                EmptyResult on = customDatas[0] as EmptyResult;
                if (on != null)
                {
                    on();
                }
            }
        }

        private static void AcceptRequestFail(ErrorType errorType, string msg, object customData)
        {
            Log("AcceptRequestFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
            object[] customDatas = customData as object[];

            if (customDatas != null && customDatas.Length == 2)
            {
                Error on = customDatas[1] as Error;
                if (on != null)
                {
                    on(errorType, msg);
                }
            }
        }


        /// <summary>
        /// Passes only the target player's ID; the guild it applies to is not sent from here.
        /// </summary>
        public static void ChangeLeader(string playerID, EmptyResult OnSuccess, Error OnFail)
        {
            Log("ChangeLeader: playerID - " + playerID);

            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("PlayerID", playerID);

            PlayFabHelper.ExecuteCloudScript("ChangeLeader", data, ChangeLeaderSuccess, ChangeLeaderFail, new object[] { OnSuccess, OnFail }, PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabGuild) ? (int?)PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabGuild] : null);
        }

        /// <summary>
        /// Logs two lines before the usual unpacking of the success delegate at index 0.
        /// </summary>
        private static void ChangeLeaderSuccess(object value, object customData)
        {
            Log("ChangeLeaderSuccess");
            Log("AcceptRequestSuccess");
            object[] customDatas = customData as object[];

            if (customDatas != null && customDatas.Length == 2)
            {
                EmptyResult on = customDatas[0] as EmptyResult;
                if (on != null)
                {
                    on();
                }
            }
        }

        private static void ChangeLeaderFail(ErrorType errorType, string msg, object customData)
        {
            Log("ChangeLeaderFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
            object[] customDatas = customData as object[];

            if (customDatas != null && customDatas.Length == 2)
            {
                Error on = customDatas[1] as Error;
                if (on != null)
                {
                    on(errorType, msg);
                }
            }
        }


        /// <summary>
        /// Sends the new open flag alone; the guild it applies to is not named in the request.
        /// </summary>
        public static void SetIsOpen(bool isOpen, EmptyResult OnSuccess, Error OnFail)
        {
            Log("SetIsOpen: isOpen - " + isOpen);

            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("IsOpen", isOpen);

            PlayFabHelper.ExecuteCloudScript("SetIsOpen", data, SetIsOpenSuccess, SetIsOpenFail, new object[] { OnSuccess, OnFail }, PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabGuild) ? (int?)PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabGuild] : null);
        }

        private static void SetIsOpenSuccess(object value, object customData)
        {
            Log("SetIsOpenSuccess");
            object[] customDatas = customData as object[];

            if (customDatas != null && customDatas.Length == 2)
            {
                EmptyResult on = customDatas[0] as EmptyResult;
                if (on != null)
                {
                    on();
                }
            }
        }

        private static void SetIsOpenFail(ErrorType errorType, string msg, object customData)
        {
            Log("SetIsOpenFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
            object[] customDatas = customData as object[];

            if (customDatas != null && customDatas.Length == 2)
            {
                Error on = customDatas[1] as Error;
                if (on != null)
                {
                    on(errorType, msg);
                }
            }
        }


        /// <summary>
        /// The message string is sent as given, with no length or empty check on this side.
        /// </summary>
        public static void SetMessage(string message, EmptyResult OnSuccess, Error OnFail)
        {
            Log("SetMessage: message - " + message);

            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("Message", message);

            PlayFabHelper.ExecuteCloudScript("SetMessage", data, SetMessageSuccess, SetMessageFail, new object[] { OnSuccess, OnFail }, PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabGuild) ? (int?)PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabGuild] : null);
        }

        private static void SetMessageSuccess(object value, object customData)
        {
            Log("SetMessageSuccess");
            object[] customDatas = customData as object[];

            if (customDatas != null && customDatas.Length == 2)
            {
                EmptyResult on = customDatas[0] as EmptyResult;
                if (on != null)
                {
                    on();
                }
            }
        }

        private static void SetMessageFail(ErrorType errorType, string msg, object customData)
        {
            Log("SetMessageFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
            object[] customDatas = customData as object[];

            if (customDatas != null && customDatas.Length == 2)
            {
                Error on = customDatas[1] as Error;
                if (on != null)
                {
                    on(errorType, msg);
                }
            }
        }


        /// <summary>
        /// The index is sent unchanged with no range check here, so a negative or out-of-range
        /// value reaches the server as is.
        /// </summary>
        public static void RemoveMessage(int index, EmptyResult OnSuccess, Error OnFail)
        {
            Log("RemoveMessage: index - " + index);

            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("Index", index);

            PlayFabHelper.ExecuteCloudScript("RemoveMessage", data, RemoveMessageSuccess, RemoveMessageFail, new object[] { OnSuccess, OnFail }, PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabGuild) ? (int?)PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabGuild] : null);
        }

        private static void RemoveMessageSuccess(object value, object customData)
        {
            Log("RemoveMessageSuccess");
            object[] customDatas = customData as object[];

            if (customDatas != null && customDatas.Length == 2)
            {
                EmptyResult on = customDatas[0] as EmptyResult;
                if (on != null)
                {
                    on();
                }
            }
        }

        private static void RemoveMessageFail(ErrorType errorType, string msg, object customData)
        {
            Log("RemoveMessageFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
            object[] customDatas = customData as object[];

            if (customDatas != null && customDatas.Length == 2)
            {
                Error on = customDatas[1] as Error;
                if (on != null)
                {
                    on(errorType, msg);
                }
            }
        }


        /// <summary>
        /// Shares the string-list result shape with GetJoinRequest; GetMessagesSuccess parses the
        /// reply the same way.
        /// </summary>
        public static void GetMessages(StringListResult OnSuccess, Error OnFail)
        {
            Log("GetMessages");

            PlayFabHelper.ExecuteCloudScript("GetMessages", new Dictionary<string, object>(), GetMessagesSuccess, GetMessagesFail, new object[] { OnSuccess, OnFail }, PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabGuild) ? (int?)PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabGuild] : null);
        }

        private static void GetMessagesSuccess(object value, object customData)
        {
            Log("GetMessagesSuccess");
            object[] customDatas = customData as object[];

            if (customDatas != null && customDatas.Length == 2)
            {
                List<string> str = JsonMapper.ToObject<List<string>>(value.ToString());

                StringListResult on = customDatas[0] as StringListResult;
                if (on != null)
                {
                    on(str);
                }
            }
        }

        private static void GetMessagesFail(ErrorType errorType, string msg, object customData)
        {
            Log("GetMessagesFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
            object[] customDatas = customData as object[];

            if (customDatas != null && customDatas.Length == 2)
            {
                Error on = customDatas[1] as Error;
                if (on != null)
                {
                    on(errorType, msg);
                }
            }
        }
        /// <summary>
        /// value is sent unchanged under "Value"; zero and negative numbers are not filtered here.
        /// </summary>
        public static void UpdateExp(int value, EmptyResult OnSuccess, Error OnFail)
        {
            Log("UpdateExp: value - " + value);

            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("Value", value);

            PlayFabHelper.ExecuteCloudScript("UpdateExp", data, UpdateExpSuccess, UpdateExpFail, new object[] { OnSuccess, OnFail }, PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabGuild) ? (int?)PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabGuild] : null);
        }

        private static void UpdateExpSuccess(object value, object customData)
        {
            Log("UpdateExpSuccess");
            object[] customDatas = customData as object[];

            if (customDatas != null && customDatas.Length == 2)
            {
                EmptyResult on = customDatas[0] as EmptyResult;
                if (on != null)
                {
                    on();
                }
            }
        }

        private static void UpdateExpFail(ErrorType errorType, string msg, object customData)
        {
            Log("UpdateExpFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
            object[] customDatas = customData as object[];

            if (customDatas != null && customDatas.Length == 2)
            {
                Error on = customDatas[1] as Error;
                if (on != null)
                {
                    on(errorType, msg);
                }
            }
        }


        /// <summary>
        /// Returns the full GuildData for one guild, named by guildName.
        /// </summary>
        public static void GetGuildData(string guildName, GuildDataResult OnSuccess, Error OnFail)
        {
            Log("GetGuildData: guildName - " + guildName);

            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("GuildName", guildName);

            PlayFabHelper.ExecuteCloudScript("GetGuildData", data, GetGuildDataSuccess, GetGuildDataFail, new object[] { OnSuccess, OnFail }, PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabGuild) ? (int?)PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabGuild] : null);
        }

        private static void GetGuildDataSuccess(object value, object customData)
        {
            Log("GetGuildDataSuccess");
            object[] customDatas = customData as object[];

            if (customDatas != null && customDatas.Length == 2)
            {
                // LitJson maps the reply's JSON object onto GuildData by member name; the reply
                // text must be JSON that maps onto GuildData.
                GuildData gd = JsonMapper.ToObject<GuildData>(value.ToString());

                GuildDataResult on = customDatas[0] as GuildDataResult;
                if (on != null)
                {
                    on(gd);
                }
            }
        }

        private static void GetGuildDataFail(ErrorType errorType, string msg, object customData)
        {
            Log("GetGuildDataFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
            object[] customDatas = customData as object[];

            if (customDatas != null && customDatas.Length == 2)
            {
                Error on = customDatas[1] as Error;
                if (on != null)
                {
                    on(errorType, msg);
                }
            }
        }




        /// <summary>
        /// Takes no arguments; like the GetGuilds overloads and GetRandomGuilds it returns its
        /// result through GetGuildsSuccess as a list of GuildShortdData.
        /// </summary>
        public static void GetLatestGuilds(GuilShortdDataListResult OnSuccess, Error OnFail)
        {
            Log("GetLatestGuilds");

            PlayFabHelper.ExecuteCloudScript("GetLatestGuilds", new Dictionary<string, object>(), GetGuildsSuccess, GetGuildsFail, new object[] { OnSuccess, OnFail }, PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabGuild) ? (int?)PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabGuild] : null);
        }

        /// <summary>
        /// Requests a window of guilds, e.g. startIndex 20 and count 10 sends StartIndex 20 and
        /// Count 10 to the "GetGuilds" function.
        /// </summary>
        public static void GetGuilds(int startIndex, int count, GuilShortdDataListResult OnSuccess, Error OnFail)
        {
            Log("GetGuildData: startIndex - " + startIndex + ", count - " + count);

            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("StartIndex", startIndex);
            data.Add("Count", count);

            // Failures go through GetGuildDataFail, the handler shared with GetGuildData, so a
            // change to that handler affects both.
            PlayFabHelper.ExecuteCloudScript("GetGuilds", data, GetGuildsSuccess, GetGuildDataFail, new object[] { OnSuccess, OnFail }, PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabGuild) ? (int?)PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabGuild] : null);
        }

        /// <summary>
        /// Same name as the index overload but calls the "GetGuildsAround" function, sending a
        /// guild name in place of a start index.
        /// </summary>
        public static void GetGuilds(string guildName, int count, GuilShortdDataListResult OnSuccess, Error OnFail)
        {
            Log("GetGuildData: guildName - " + guildName + ", count - " + count);

            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("GuildName", guildName);
            data.Add("Count", count);

            PlayFabHelper.ExecuteCloudScript("GetGuildsAround", data, GetGuildsSuccess, GetGuildDataFail, new object[] { OnSuccess, OnFail }, PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabGuild) ? (int?)PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabGuild] : null);
        }
        
        /// <summary>
        /// Each filter is optional: only filters that have a value are added to the dictionary, so
        /// an absent filter is left out of the request instead of being sent as null.
        /// </summary>
        public static void GetRandomGuilds(int count, RandomRange? membersCount, RandomRange? exp, bool? isOpen, GuilShortdDataListResult OnSuccess, Error OnFail)
        {
            // Missing filters are logged as "empty", e.g. count 5 with only isOpen set to true
            // logs membersCount and exp as empty and isOpen as True.
            Log("GetRandomGuilds: count - " + count + ", membersCount - " + (membersCount.HasValue ? membersCount.Value.from + " - " + membersCount.Value.to : "empty") + ", exp - " + (exp.HasValue ? exp.Value.from + " - " + exp.Value.to : "empty") + ", isOpen - " + (isOpen.HasValue ? isOpen.Value.ToString() : "empty"));

            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("Count", count);
            if (membersCount.HasValue)
                data.Add("MembersCount", membersCount.Value);
            if (exp.HasValue)
                data.Add("Exp", exp.Value);
            if (isOpen.HasValue)
                data.Add("IsOpen", isOpen.Value);

            PlayFabHelper.ExecuteCloudScript("GetRandomGuilds", data, GetGuildsSuccess, GetGuildDataFail, new object[] { OnSuccess, OnFail }, PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabGuild) ? (int?)PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabGuild] : null);
        }

        /// <summary>
        /// Shared by every guild-list request; it expects a JSON array whose elements map onto
        /// GuildShortdData.
        /// </summary>
        private static void GetGuildsSuccess(object value, object customData)
        {
            Log("GetGuildsSuccess");
            object[] customDatas = customData as object[];

            if (customDatas != null && customDatas.Length == 2)
            {
                // An empty JSON array yields an empty list, which is still passed to the caller.
                List<GuildShortdData> gd = JsonMapper.ToObject<List<GuildShortdData>>(value.ToString());

                GuilShortdDataListResult on = customDatas[0] as GuilShortdDataListResult;
                if (on != null)
                {
                    on(gd);
                }
            }
        }

        /// <summary>
        /// Wired only to GetLatestGuilds; it hands the error type and message unchanged to the
        /// Error delegate at index 1.
        /// </summary>
        private static void GetGuildsFail(ErrorType errorType, string msg, object customData)
        {
            Log("GetGuildsFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));
            object[] customDatas = customData as object[];

            if (customDatas != null && customDatas.Length == 2)
            {
                Error on = customDatas[1] as Error;
                if (on != null)
                {
                    on(errorType, msg);
                }
            }
        }
    }
}
