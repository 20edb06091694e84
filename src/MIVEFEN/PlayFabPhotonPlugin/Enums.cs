/*
 * Enumerations shared across the plug-in: script tags used in logs and as the keys of cloud script
 * versions, login kinds, the error codes that callbacks report, name sort orders and a player's
 * guild role.
 */
namespace MIVEFEN.PlayFabPhotonPlugin
{
    public enum ScriptType { PlayFabAuthentication, PlayFabFriends, PlayFabGuild, PlayFabTournament, PlayerPrefsManager }

    public enum AccountType { AndroidDeviceID, CustomID, EmailAddress, Facebook, GameCenter, GoogleAccount, IOSDeviceID, Kongregate, PlayFab, Steam, Twitch }

    public enum ErrorType { None, InternetNotReachable, PluginNotInitialized, UserNotLoggedIn, WrongSessionTicket, NoAccountSaved, InvalidParams, NameNotAvailable, AccountAlreadyLinked, LogOut, PlayFab, Other }

    public enum NameSortType { Username, DisplayName, FacebookFullName }

    public enum GuildStatus { None, Requested, Member, Leader }
}
