/*
 * Wraps a set of tournament cloud-script functions behind static methods that each take a success
 * and a failure delegate. Each public method logs the call and builds a parameter dictionary
 * (empty only for GetAllTournamentsConfiguration). It then hands that dictionary to
 * PlayFabHelper.ExecuteCloudScript together with a private success handler, a private failure
 * handler and a two-slot array holding the caller's delegates. The handlers read that array back
 * from customData, convert the raw returned value (JSON text, a boxed bool, float text or date
 * text) and invoke the matching delegate when it is not null. The script version sent with every
 * request comes from PlayFabHelper.cloudScriptVersions when it holds an entry for
 * ScriptType.PlayFabTournament.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    /// <summary>
    /// Holds no state of its own; each request carries its own delegates in the customData array,
    /// so the handlers never depend on which request was sent last.
    /// </summary>
    public static class PlayFabTournament
    {
        #region JoinTournament
        /// <summary>
        /// Routes every message through PlayFabHelper.Log tagged with ScriptType.PlayFabTournament,
        /// so all entries from this class share one script type.
        /// </summary>
        static void Log(string text)
        {
            PlayFabHelper.Log(text, ScriptType.PlayFabTournament);
        }
        /// <summary>
        /// Sends tournamentID under the TournamentID key and rangeValue under the RangeValue key to
        /// the JoinTournament cloud function; the reply carries nothing the client reads, so
        /// success is reported through the parameterless EmptyResult.
        /// </summary>
        public static void JoinTournament(string tournamentID, float rangeValue, EmptyResult OnSuccess, Error OnFail)
        {
            Log("JoinTournament: tournamentID - " + tournamentID + ", rangeValue - " + rangeValue);

            Dictionary<string, object> scriptParams = new Dictionary<string, object>();
            scriptParams.Add("TournamentID", tournamentID);
            scriptParams.Add("RangeValue", rangeValue);
            // The object array puts the success delegate at index 0 and the failure delegate at
            // index 1, and every handler in this class reads those fixed slots, so the order must
            // not change. The last argument is the configured version for
            // ScriptType.PlayFabTournament, or a null int? when cloudScriptVersions has no such
            // key; every request in this class repeats the same lookup.
            PlayFabHelper.ExecuteCloudScript("JoinTournament", scriptParams, JoinTournamentSuccess, JoinTournamentFail, new object[] { OnSuccess, OnFail }, PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabTournament) ? PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabTournament] : default(int?));
        }
        /// <summary>
        /// Ignores the returned value and only signals completion through the caller's EmptyResult.
        /// </summary>
        static void JoinTournamentSuccess(object value, object customData)
        {
            Log("JoinTournamentSuccess");
            // The cast throws InvalidCastException if customData is anything other than an
            // object[] or null; a null reference casts to null and the guard below then skips the
            // callback.
            object[] customDataParams = (object[])customData;
            // The length check keeps indexes 0 and 1 in range; with a null array or any other
            // length no delegate runs and the caller hears nothing back.
            if (customDataParams != null && customDataParams.Length == 2)
            {
                EmptyResult OnSuccess = (EmptyResult)customDataParams[0];
                if (OnSuccess != null)
                    OnSuccess();
            }
        }
        /// <summary>
        /// Logs the failure, then passes errorType and msg unchanged to the caller's Error
        /// delegate.
        /// </summary>
        static void JoinTournamentFail(ErrorType errorType, string msg, object customData)
        {
            // The suffix is added only for a non-empty msg: msg "timeout" gives
            // "JoinTournamentFail - <errorType>, timeout", while a null or empty msg leaves just
            // the error type after the dash.
            Log("JoinTournamentFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));

            object[] customDataParams = (object[])customData;
            if (customDataParams != null && customDataParams.Length == 2)
            {
                // Index 1 holds the failure delegate; the success delegate at index 0 is never
                // touched on this path, so exactly one of the two is invoked per reply.
                Error OnFail = (Error)customDataParams[1];
                if (OnFail != null)
                    OnFail(errorType, msg);
            }
		}
        #endregion

        #region SubmitTournamentValue
        /// <summary>
        /// Follows the JoinTournament pattern but sends the score as a double under the Value key,
        /// so it keeps double precision rather than the float used for RangeValue.
        /// </summary>
        public static void SubmitTournamentValue(string tournamentID, double value, EmptyResult OnSuccess, Error OnFail)
        {
            Log("SubmitTournamentValue: tournamentID - " + tournamentID + ", value - " + value);

            Dictionary<string, object> scriptParams = new Dictionary<string, object>();
            scriptParams.Add("TournamentID", tournamentID);
            scriptParams.Add("Value", value);
            PlayFabHelper.ExecuteCloudScript("SubmitTournamentValue", scriptParams, SubmitTournamentValueSuccess, SubmitTournamentValueFail, new object[] { OnSuccess, OnFail }, PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabTournament) ? PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabTournament] : default(int?));
        }
        /// <summary>
        /// Like JoinTournamentSuccess, discards whatever the cloud function returns and only
        /// signals completion.
        /// </summary>
        static void SubmitTournamentValueSuccess(object value, object customData)
        {
            Log("SubmitTournamentValueSuccess");
            object[] customDataParams = (object[])customData;
            if (customDataParams != null && customDataParams.Length == 2)
            {
                EmptyResult OnSuccess = (EmptyResult)customDataParams[0];
                if (OnSuccess != null)
                    OnSuccess();
            }
        }
        /// <summary>
        /// Same logging and forwarding as JoinTournamentFail, under the SubmitTournamentValueFail
        /// prefix.
        /// </summary>
        static void SubmitTournamentValueFail(ErrorType errorType, string msg, object customData)
        {
            Log("SubmitTournamentValueFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));

            object[] customDataParams = (object[])customData;
            if (customDataParams != null && customDataParams.Length == 2)
            {
                Error OnFail = (Error)customDataParams[1];
                if (OnFail != null)
                    OnFail(errorType, msg);
            }
		}
        #endregion

        #region GetAllTournamentsConfiguration
        /// <summary>
        /// The only request here without a tournament ID; the cloud function receives an empty
        /// parameter dictionary, and its reply is read as a JSON array of tournaments.
        /// </summary>
        public static void GetAllTournamentsConfiguration(TournamentListResult OnSuccess, Error OnFail)
        {
            Log("GetAllTournamentsConfiguration");

            PlayFabHelper.ExecuteCloudScript("GetAllTournamentsConfiguration", new Dictionary<string, object>(), GetAllTournamentsConfigurationSuccess, GetAllTournamentsConfigurationFail, new object[] { OnSuccess, OnFail }, PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabTournament) ? PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabTournament] : default(int?));
        }
        static void GetAllTournamentsConfigurationSuccess(object value, object customData)
        {
            Log("GetAllTournamentsConfigurationSuccess");
            object[] customDataParams = (object[])customData;
            if (customDataParams != null && customDataParams.Length == 2)
            {
                // value.ToString() must produce JSON text for an array, and LitJson maps each
                // element onto a Tournament; invalid JSON makes JsonMapper throw before OnSuccess
                // is reached, and the mapping runs even when OnSuccess is null.
                List<Tournament> tournamentDataList = JsonMapper.ToObject<List<Tournament>>(value.ToString());

                TournamentListResult OnSuccess = (TournamentListResult)customDataParams[0];
                if (OnSuccess != null)
                    OnSuccess(tournamentDataList);
            }
        }
        /// <summary>
        /// Same logging and forwarding as the other failure handlers; no parsing happens on this
        /// path, so a server error never reaches JsonMapper.
        /// </summary>
        static void GetAllTournamentsConfigurationFail(ErrorType errorType, string msg, object customData)
        {
            Log("GetAllTournamentsConfigurationFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));

            object[] customDataParams = (object[])customData;
            if (customDataParams != null && customDataParams.Length == 2)
            {
                Error OnFail = (Error)customDataParams[1];
                if (OnFail != null)
                    OnFail(errorType, msg);
            }
		}
        #endregion

        #region GetTournamentConfiguration
        /// <summary>
        /// Fetches one tournament's configuration; the reply is mapped onto a single Tournament
        /// instead of the list built by GetAllTournamentsConfiguration.
        /// </summary>
        public static void GetTournamentConfiguration(string tournamentID, TournamentResult OnSuccess, Error OnFail)
        {
            Log("GetTournamentConfiguration: tournamentID - " + tournamentID);

            Dictionary<string, object> scriptParams = new Dictionary<string, object>();
            scriptParams.Add("TournamentID", tournamentID);
            PlayFabHelper.ExecuteCloudScript("GetTournamentConfiguration", scriptParams, GetTournamentConfigurationSuccess, GetTournamentConfigurationFail, new object[] { OnSuccess, OnFail }, PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabTournament) ? PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabTournament] : default(int?));
        }
        static void GetTournamentConfigurationSuccess(object value, object customData)
        {
            Log("GetTournamentConfigurationSuccess");
            object[] customDataParams = (object[])customData;
            if (customDataParams != null && customDataParams.Length == 2)
            {
                // Expects a JSON object rather than an array, since the target type is a single
                // Tournament.
                Tournament tournamentData = JsonMapper.ToObject<Tournament>(value.ToString());

                TournamentResult OnSuccess = (TournamentResult)customDataParams[0];
                if (OnSuccess != null)
                    OnSuccess(tournamentData);
            }
        }
        static void GetTournamentConfigurationFail(ErrorType errorType, string msg, object customData)
        {
            Log("GetTournamentConfigurationFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));

            object[] customDataParams = (object[])customData;
            if (customDataParams != null && customDataParams.Length == 2)
            {
                Error OnFail = (Error)customDataParams[1];
                if (OnFail != null)
                    OnFail(errorType, msg);
            }
		}
        #endregion

        #region GetTournamentScores
        /// <summary>
        /// Calls the GetTournament cloud function and returns its standings as UserLeaderboardData
        /// entries; the log line and region use the GetTournamentScores label, so log output for
        /// this call shows that label rather than the method name.
        /// </summary>
        public static void GetTournament(string tournamentID, UserListResult OnSuccess, Error OnFail)
        {
            Log("GetTournamentScores: tournamentID - " + tournamentID);

            Dictionary<string, object> scriptParams = new Dictionary<string, object>();
            scriptParams.Add("TournamentID", tournamentID);
            PlayFabHelper.ExecuteCloudScript("GetTournament", scriptParams, GetTournamentSuccess, GetTournamentFail, new object[] { OnSuccess, OnFail }, PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabTournament) ? PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabTournament] : default(int?));
        }
        static void GetTournamentSuccess(object value, object customData)
        {
            Log("GetTournamentSuccess");
            object[] customDataParams = (object[])customData;
            if (customDataParams != null && customDataParams.Length == 2)
            {
                // The reply must be a JSON array; each element maps to one UserLeaderboardData,
                // and an empty array yields an empty list passed to OnSuccess.
                List<UserLeaderboardData> tournamentScores = JsonMapper.ToObject<List<UserLeaderboardData>>(value.ToString());

                UserListResult OnSuccess = (UserListResult)customDataParams[0];
                if (OnSuccess != null)
                    OnSuccess(tournamentScores);
            }
        }
        /// <summary>
        /// Logs under the GetTournamentFail prefix even though the request was logged as
        /// GetTournamentScores.
        /// </summary>
        static void GetTournamentFail(ErrorType errorType, string msg, object customData)
        {
            Log("GetTournamentFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));

            object[] customDataParams = (object[])customData;
            if (customDataParams != null && customDataParams.Length == 2)
            {
                Error OnFail = (Error)customDataParams[1];
                if (OnFail != null)
                    OnFail(errorType, msg);
            }
		}
        #endregion

        #region FinishTournament
        /// <summary>
        /// Sends only the tournament ID and reports completion without data, like JoinTournament.
        /// </summary>
        public static void FinishTournament(string tournamentID, EmptyResult OnSuccess, Error OnFail)
        {
            Log("FinishTournament: tournamentID - " + tournamentID);

            Dictionary<string, object> scriptParams = new Dictionary<string, object>();
            scriptParams.Add("TournamentID", tournamentID);
            PlayFabHelper.ExecuteCloudScript("FinishTournament", scriptParams, FinishTournamentSuccess, FinishTournamentFail, new object[] { OnSuccess, OnFail }, PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabTournament) ? PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabTournament] : default(int?));
        }
        static void FinishTournamentSuccess(object value, object customData)
        {
            Log("FinishTournamentSuccess");
            object[] customDataParams = (object[])customData;
            if (customDataParams != null && customDataParams.Length == 2)
            {
                EmptyResult OnSuccess = (EmptyResult)customDataParams[0];
                if (OnSuccess != null)
                    OnSuccess();
            }
        }
        static void FinishTournamentFail(ErrorType errorType, string msg, object customData)
        {
            Log("FinishTournamentFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));

            object[] customDataParams = (object[])customData;
            if (customDataParams != null && customDataParams.Length == 2)
            {
                Error OnFail = (Error)customDataParams[1];
                if (OnFail != null)
                    OnFail(errorType, msg);
            }
		}
        #endregion

        #region RewardToCollect
        /// <summary>
        /// Asks the RewardToCollect cloud function about the tournament and delivers its answer as
        /// a bool.
        /// </summary>
        public static void RewardToCollect(string tournamentID, BoolResult OnSuccess, Error OnFail)
        {
            Log("RewardToCollect: tournamentID - " + tournamentID);
            
            Dictionary<string, object> scriptParams = new Dictionary<string, object>();
            scriptParams.Add("TournamentID", tournamentID);
            PlayFabHelper.ExecuteCloudScript("RewardToCollect", scriptParams, RewardToCollectSuccess, RewardToCollectFail, new object[] { OnSuccess, OnFail }, PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabTournament) ? PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabTournament] : default(int?));
        }
        static void RewardToCollectSuccess(object value, object customData)
        {
            Log("RewardToCollectSuccess");
            object[] customDataParams = (object[])customData;
            if (customDataParams != null && customDataParams.Length == 2)
            {
                BoolResult OnSuccess = (BoolResult)customDataParams[0];
                // (bool)value unboxes directly, so the cloud result must arrive as a boxed bool; a
                // string such as "true" or a number throws InvalidCastException instead of being
                // converted, and a null value also throws here.
                if (OnSuccess != null)
                    OnSuccess((bool)value);
            }
        }
        static void RewardToCollectFail(ErrorType errorType, string msg, object customData)
        {
            Log("RewardToCollectFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));

            object[] customDataParams = (object[])customData;
            if (customDataParams != null && customDataParams.Length == 2)
            {
                Error OnFail = (Error)customDataParams[1];
                if (OnFail != null)
                    OnFail(errorType, msg);
            }
		}
        #endregion

        #region CollectReward
        /// <summary>
        /// Whatever the CollectReward cloud function returns is discarded; callers learn only that
        /// the call succeeded.
        /// </summary>
        public static void CollectReward(string tournamentID, EmptyResult OnSuccess, Error OnFail)
        {
            Log("CollectReward: tournamentID - " + tournamentID);

            Dictionary<string, object> scriptParams = new Dictionary<string, object>();
            scriptParams.Add("TournamentID", tournamentID);
            PlayFabHelper.ExecuteCloudScript("CollectReward", scriptParams, CollectRewardSuccess, CollectRewardFail, new object[] { OnSuccess, OnFail }, PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabTournament) ? PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabTournament] : default(int?));
        }
        static void CollectRewardSuccess(object value, object customData)
        {
            Log("CollectRewardSuccess");
            object[] customDataParams = (object[])customData;
            if (customDataParams != null && customDataParams.Length == 2)
            {
                EmptyResult OnSuccess = (EmptyResult)customDataParams[0];
                if (OnSuccess != null)
                    OnSuccess();
            }
        }
        static void CollectRewardFail(ErrorType errorType, string msg, object customData)
        {
            Log("CollectRewardFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));

            object[] customDataParams = (object[])customData;
            if (customDataParams != null && customDataParams.Length == 2)
            {
                Error OnFail = (Error)customDataParams[1];
                if (OnFail != null)
                    OnFail(errorType, msg);
            }
		}
        #endregion

        #region GetTimeToJoinEnd
        /// <summary>
        /// Delivers the reply as a float parsed from its text form without any scaling, so the unit
        /// is whatever the cloud function reports.
        /// </summary>
        public static void GetTimeToJoinEnd(string tournamentID, FloatResult OnSuccess, Error OnFail)
        {
            Log("GetTimeToJoinEnd: tournamentID - " + tournamentID);

            Dictionary<string, object> scriptParams = new Dictionary<string, object>();
            scriptParams.Add("TournamentID", tournamentID);
            PlayFabHelper.ExecuteCloudScript("GetTimeToJoinEnd", scriptParams, GetTimeToJoinEndSuccess, GetTimeToJoinEndFail, new object[] { OnSuccess, OnFail }, PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabTournament) ? PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabTournament] : default(int?));
        }
        static void GetTimeToJoinEndSuccess(object value, object customData)
        {
            Log("GetTimeToJoinEndSuccess");
            object[] customDataParams = (object[])customData;
            if (customDataParams != null && customDataParams.Length == 2)
            {
                float result;
                FloatResult OnSuccess = (FloatResult)customDataParams[0];
                // float.TryParse reads the text with the current culture, so "12.5" becomes 12.5f
                // where the decimal separator is a period; when parsing fails neither OnSuccess
                // nor OnFail runs, and the caller gets no callback at all.
                if (OnSuccess != null && float.TryParse(value.ToString(), out result))
                    OnSuccess(result);
            }
        }
        static void GetTimeToJoinEndFail(ErrorType errorType, string msg, object customData)
        {
            Log("GetTimeToJoinEndFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));

            object[] customDataParams = (object[])customData;
            if (customDataParams != null && customDataParams.Length == 2)
            {
                Error OnFail = (Error)customDataParams[1];
                if (OnFail != null)
                    OnFail(errorType, msg);
            }
		}
        #endregion

        #region GetJoinEndDate
        /// <summary>
        /// Requests a date string from the GetJoinEndDate cloud function and delivers it as a
        /// DateTime converted to UTC.
        /// </summary>
        public static void GetJoinEndDate(string tournamentID, DateTimeResult OnSuccess, Error OnFail)
        {
            Log("GetJoinEndDate: tournamentID - " + tournamentID);
            
            Dictionary<string, object> scriptParams = new Dictionary<string, object>();
            scriptParams.Add("TournamentID", tournamentID);
            PlayFabHelper.ExecuteCloudScript("GetJoinEndDate", scriptParams, GetJoinEndDateSuccess, GetJoinEndDateFail, new object[] { OnSuccess, OnFail }, PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabTournament) ? PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabTournament] : default(int?));
        }
        static void GetJoinEndDateSuccess(object value, object customData)
        {
            // Logged as GetJoinEndSuccess, without "Date", so searching logs for the method name
            // will not find it.
            Log("GetJoinEndSuccess");
            DateTime result;
            // The TryParse result is ignored: on failure result stays DateTime.MinValue and that
            // value is still delivered as a success. Parsing runs before the customData check, so
            // it happens even when no delegate is called.
            DateTime.TryParse(value.ToString(), out result);

            object[] customDataParams = (object[])customData;
            if (customDataParams != null && customDataParams.Length == 2)
            {
                DateTimeResult OnSuccess = (DateTimeResult)customDataParams[0];
				// ToUniversalTime treats an Unspecified parse result as local time: text without
				// an offset is shifted by the device's UTC offset, while text with a Z or an
				// offset is parsed to local time and converted back, so both reach the caller as
				// UTC.
				if (OnSuccess != null)
					OnSuccess(result.ToUniversalTime());
            }
        }
        static void GetJoinEndDateFail(ErrorType errorType, string msg, object customData)
        {
            // Logged as GetJoinEndFail, matching the shortened label of the success handler.
            Log("GetJoinEndFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));

            object[] customDataParams = (object[])customData;
            if (customDataParams != null && customDataParams.Length == 2)
            {
                Error OnFail = (Error)customDataParams[1];
                if (OnFail != null)
                    OnFail(errorType, msg);
            }
		}
        #endregion

        #region GetTimeToEnd
        /// <summary>
        /// Same float handling as GetTimeToJoinEnd, sent to the GetTimeToEnd cloud function.
        /// </summary>
        public static void GetTimeToEnd(string tournamentID, FloatResult OnSuccess, Error OnFail)
        {
            Log("GetTimeToEnd: tournamentID - " + tournamentID);

            Dictionary<string, object> scriptParams = new Dictionary<string, object>();
            scriptParams.Add("TournamentID", tournamentID);
            PlayFabHelper.ExecuteCloudScript("GetTimeToEnd", scriptParams, GetTimeToEndSuccess, GetTimeToEndFail, new object[] { OnSuccess, OnFail }, PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabTournament) ? PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabTournament] : default(int?));
        }
        static void GetTimeToEndSuccess(object value, object customData)
        {
            Log("GetTimeToEndSuccess");
            object[] customDataParams = (object[])customData;
            if (customDataParams != null && customDataParams.Length == 2)
            {
                float result;
                FloatResult OnSuccess = (FloatResult)customDataParams[0];
                // As in GetTimeToJoinEndSuccess, text that does not parse as a float ends the
                // reply without calling either delegate.
                if (OnSuccess != null && float.TryParse(value.ToString(), out result))
                    OnSuccess(result);
            }
        }
        static void GetTimeToEndFail(ErrorType errorType, string msg, object customData)
        {
            Log("GetTimeToEndFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));

            object[] customDataParams = (object[])customData;
            if (customDataParams != null && customDataParams.Length == 2)
            {
                Error OnFail = (Error)customDataParams[1];
                if (OnFail != null)
                    OnFail(errorType, msg);
            }
		}
        #endregion

        #region GetEndDate
        /// <summary>
        /// Same date handling as GetJoinEndDate, sent to the GetEndDate cloud function.
        /// </summary>
        public static void GetEndDate(string tournamentID, DateTimeResult OnSuccess, Error OnFail)
        {
            Log("GetEndDate: tournamentID - " + tournamentID);

            Dictionary<string, object> scriptParams = new Dictionary<string, object>();
            scriptParams.Add("TournamentID", tournamentID);
            PlayFabHelper.ExecuteCloudScript("GetEndDate", scriptParams, GetEndDateSuccess, GetEndDateFail, new object[] { OnSuccess, OnFail }, PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabTournament) ? PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabTournament] : default(int?));
        }
        static void GetEndDateSuccess(object value, object customData)
        {
            Log("GetEndDateSuccess");
            DateTime result;
            // Unparsable text still leads to a success call, carrying DateTime.MinValue passed
            // through ToUniversalTime.
            DateTime.TryParse(value.ToString(), out result);

            object[] customDataParams = (object[])customData;
            if (customDataParams != null && customDataParams.Length == 2)
            {
                DateTimeResult OnSuccess = (DateTimeResult)customDataParams[0];
				if (OnSuccess != null)
					OnSuccess(result.ToUniversalTime());
            }
        }
        static void GetEndDateFail(ErrorType errorType, string msg, object customData)
        {
            Log("GetEndDateFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));

            object[] customDataParams = (object[])customData;
            if (customDataParams != null && customDataParams.Length == 2)
            {
                Error OnFail = (Error)customDataParams[1];
                if (OnFail != null)
                    OnFail(errorType, msg);
            }
		}
        #endregion

        #region GetTimeToNextTournament
        /// <summary>
        /// Same float handling as GetTimeToJoinEnd, sent to the GetTimeToNextTournament cloud
        /// function with the current tournament's ID.
        /// </summary>
        public static void GetTimeToNextTournament(string tournamentID, FloatResult OnSuccess, Error OnFail)
        {
            Log("GetTimeToNextTournament: tournamentID - " + tournamentID);

            Dictionary<string, object> scriptParams = new Dictionary<string, object>();
            scriptParams.Add("TournamentID", tournamentID);
            PlayFabHelper.ExecuteCloudScript("GetTimeToNextTournament", scriptParams, GetTimeToNextTournamentSuccess, GetTimeToNextTournamentFail, new object[] { OnSuccess, OnFail }, PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabTournament) ? PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabTournament] : default(int?));
        }
        static void GetTimeToNextTournamentSuccess(object value, object customData)
        {
            Log("GetTimeToNextTournamentSuccess");
            object[] customDataParams = (object[])customData;
            if (customDataParams != null && customDataParams.Length == 2)
            {
                float result;
                FloatResult OnSuccess = (FloatResult)customDataParams[0];
                // Parsing is attempted only when OnSuccess is set, and a failed parse skips the
                // callback entirely.
                if (OnSuccess != null && float.TryParse(value.ToString(), out result))
                    OnSuccess(result);
            }
        }
        static void GetTimeToNextTournamentFail(ErrorType errorType, string msg, object customData)
        {
            Log("GetTimeToNextTournamentFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));

            object[] customDataParams = (object[])customData;
            if (customDataParams != null && customDataParams.Length == 2)
            {
                Error OnFail = (Error)customDataParams[1];
                if (OnFail != null)
                    OnFail(errorType, msg);
            }
		}
        #endregion

        #region GetNextTournamentDate
        /// <summary>
        /// Same date handling as GetJoinEndDate, sent to the GetNextTournamentDate cloud function.
        /// </summary>
        public static void GetNextTournamentDate(string tournamentID, DateTimeResult OnSuccess, Error OnFail)
        {
            Log("GetNextTournamentDate: tournamentID - " + tournamentID);
            
            Dictionary<string, object> scriptParams = new Dictionary<string, object>();
            scriptParams.Add("TournamentID", tournamentID);
            PlayFabHelper.ExecuteCloudScript("GetNextTournamentDate", scriptParams, GetNextTournamentDateSuccess, GetNextTournamentDateFail, new object[] { OnSuccess, OnFail }, PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabTournament) ? PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabTournament] : default(int?));
        }
        static void GetNextTournamentDateSuccess(object value, object customData)
        {
            Log("GetNextTournamentDateSuccess");
            DateTime result;
            // As in the other date handlers, a failed parse leaves result at DateTime.MinValue,
            // which is still delivered.
            DateTime.TryParse(value.ToString(), out result);

            object[] customDataParams = (object[])customData;
            if (customDataParams != null && customDataParams.Length == 2)
            {
                DateTimeResult OnSuccess = (DateTimeResult)customDataParams[0];
				if (OnSuccess != null)
					OnSuccess(result.ToUniversalTime());
            }
        }
        /// <summary>
        /// Same logging and forwarding as the other failure handlers; msg reaches the caller even
        /// when it is null or empty.
        /// </summary>
        static void GetNextTournamentDateFail(ErrorType errorType, string msg, object customData)
        {
            Log("GetNextTournamentDateFail - " + errorType.ToString() + (!string.IsNullOrEmpty(msg) ? ", " + msg : string.Empty));

            object[] customDataParams = (object[])customData;
            if (customDataParams != null && customDataParams.Length == 2)
            {
                Error OnFail = (Error)customDataParams[1];
                if (OnFail != null)
                    OnFail(errorType, msg);
            }
		}
        #endregion
    }
}
