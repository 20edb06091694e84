/*
 * Callback signatures for the PlayFab and Photon plugin, one per result shape. They cover plain
 * success, errors as an ErrorType plus message, single values, account types, user and preference
 * data, leaderboards, tournaments and guilds. Several variants also carry an object named
 * customData.
 */
using System;
using System.Collections.Generic;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    public delegate void EmptyResult();
    public delegate void Error(ErrorType errorType, string msg);
    public delegate void BoolResult(bool value);
    public delegate void StringResult(string value);
    public delegate void FloatResult(float value);
    public delegate void DateTimeResult(DateTime value);
    /// <summary>
    /// The only delegate here that returns a value, a bool, instead of taking a result.
    /// </summary>
    public delegate bool InternetConnectionResult();
    public delegate void CustomDataResult(object customData);
    public delegate void CustomDataError(ErrorType errorType, string msg, object customData);
    public delegate void CloudScriptResult(object value, object customData);
    public delegate void AccountTypeResult(AccountType accountType);
    /// <summary>
    /// Splits account types into those that succeeded and those that failed.
    /// </summary>
    public delegate void AccountTypeListResult(List<AccountType> successAccounts, List<AccountType> failAccounts);
    public delegate void AuthenticationSuccess(AccountType accountType, object customData);
    /// <summary>
    /// Carries the account type along with the error details.
    /// </summary>
    public delegate void AuthenticationFail(AccountType accountType, ErrorType errorType, string msg, object customData);
    /// <summary>
    /// The user is nullable, so the error may come without one.
    /// </summary>
    public delegate void LinkFacebookError(ErrorType errorType, string msg, FacebookUserData? user);
    public delegate void LinkFacebookPokerError(ErrorType errorType, string msg, FacebookUserPokerData? user);
    public delegate void UserDataResult(UserData userData);
    public delegate void PlayerPrefsDataResult(PlayerPrefsData playerPrefsData);
    public delegate void FacebookUserPOkerDataListResult(List<FacebookUserPokerData> userList);
    public delegate void StringListResult(List<string> list);
    public delegate void UserListResult(List<UserLeaderboardData> userList);
    public delegate void TournamentResult(Tournament tournament);
    public delegate void TournamentListResult(List<Tournament> tournaments);
    public delegate void PlayerGuildResult(PlayerGuild playerGuild);
    public delegate void GuildDataResult(GuildData guildData);
    public delegate void GuilShortdDataListResult(List<GuildShortdData> guilds);
}
