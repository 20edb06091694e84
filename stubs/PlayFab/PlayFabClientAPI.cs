// Stands in for the PlayFab client SDK (PlayFabClientAPI, PlayFabSettings, PlayFabError) and the
// game's title on the PlayFab server: accounts in memory, links, display names, the machine's clock,
// title data from TitleData.tsv, virtual currency. A Cloud Script function answers only when it is
// registered in PlayFabServer.CloudScript (a test or the start may register the two session ticket
// functions through KeepSessionTickets); any other call is refused. Every answer arrives on a later frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public static class PlayFabSettings { public static string TitleId; }

    /// <summary>
    /// Only these codes exist, numbered from zero in this order, whereas the SDK's enum has many
    /// more, each carrying the service's own number, so a code stored or compared as an int means
    /// something else here.
    /// </summary>
    public enum PlayFabErrorCode { NotAuthenticated, AccountNotFound, AccountNotLinked, AccountAlreadyLinked, LinkedAccountAlreadyClaimed, NameNotAvailable, InsufficientFunds, CloudScriptNotFound }

    /// <summary>
    /// Only the code, message and custom data are kept; the SDK's error also carries HttpCode,
    /// HttpStatus and ErrorDetails.
    /// </summary>
    public class PlayFabError
    {
        public PlayFabErrorCode Error;
        public string ErrorMessage;
        public object CustomData;
    }

    class Refusal : Exception
    {
        public readonly PlayFabErrorCode Code;
        public Refusal(PlayFabErrorCode code, string message) : base(message) { Code = code; }
    }

    public static class PlayFabServer
    {
        internal class Account
        {
            public string PlayFabId, DisplayName, Username, Email, Password, Ticket;
            public readonly Dictionary<string, string> Links = new Dictionary<string, string>();
            public readonly Dictionary<string, int> Currency = new Dictionary<string, int>();
        }

        internal static readonly List<Account> accounts = new List<Account>();
        internal static Account player;

        // Cloud Script functions by name: the function parameter in, the function result out; a
        // thrown exception is the script's error.
        public static readonly Dictionary<string, Func<object, object>> CloudScript = new Dictionary<string, Func<object, object>>();

        // How far the server's clock runs ahead of the machine's: a test's own call may set it, to
        // come back later than it can wait.
        public static TimeSpan ClockAhead;

        public static void Reset()
        {
            ClockAhead = TimeSpan.Zero;
            accounts.Clear();
            player = null;
            CloudScript.Clear();
        }

        // Registers the two session ticket functions: the ticket is kept on the account and checked.
        public static void KeepSessionTickets()
        {
            CloudScript["SetSessionTicket"] = p => player.Ticket = Ticket(p);
            CloudScript["CheckSessionTicket"] = p => player.Ticket == Ticket(p) ? true : throw new Exception("WrongSessionTicket");
        }

        static string Ticket(object p) { return ((IDictionary<string, object>)p)["SessionTicket"] as string; }
    }

    public static class PlayFabClientAPI
    {
        static List<PlayFabServer.Account> Accounts { get { return PlayFabServer.accounts; } }

        static void Answer<T>(object customData, Action<T> ok, Action<PlayFabError> fail, Func<T> work) where T : PlayFabResultCommon
        {
            Host.Later(() =>
            {
                T result;
                try { result = work(); }
                catch (Refusal e)
                {
                    fail?.Invoke(new PlayFabError { Error = e.Code, ErrorMessage = e.Message, CustomData = customData });
                    return;
                }
                result.CustomData = customData;
                ok?.Invoke(result);
            });
        }

        static PlayFabServer.Account Player()
        {
            return PlayFabServer.player ?? throw new Refusal(PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
        }

        static PlayFabServer.Account Find(Predicate<PlayFabServer.Account> match)
        {
            return Accounts.Find(match) ?? throw new Refusal(PlayFabErrorCode.AccountNotFound, "User not found");
        }

        static bool Holds(PlayFabServer.Account a, string kind, string id) { return a.Links.TryGetValue(kind, out string v) && v == id; }

        static string Linked(PlayFabServer.Account a, string kind) { return a.Links.TryGetValue(kind, out string v) ? v : null; }

        static LoginResult SignIn(PlayFabServer.Account a, bool created, LoginRequest r)
        {
            PlayFabServer.player = a;
            bool info = r.InfoRequestParameters != null && r.InfoRequestParameters.GetUserAccountInfo;
            return new LoginResult { PlayFabId = a.PlayFabId, SessionTicket = a.PlayFabId + "-" + Guid.NewGuid().ToString("N"), NewlyCreated = created, InfoResultPayload = info ? new GetPlayerCombinedInfoResultPayload { AccountInfo = Info(a) } : null };
        }

        /// <summary>
        /// The identity is the request's raw string, so for Facebook, Google and Steam the access
        /// token, auth code or ticket itself is the key, and Kongregate's AuthTicket is ignored;
        /// PlayFab checks these with the service and keys the account by the user id it gets back,
        /// so here a fresh token for the same person finds no account.
        /// </summary>
        static void Login(string kind, string id, LoginRequest r, Action<LoginResult> ok, Action<PlayFabError> fail, object customData)
        {
            Answer(customData, ok, fail, () =>
            {
                PlayFabServer.Account a = Accounts.Find(x => Holds(x, kind, id));
                bool created = a == null && r.CreateAccount;
                if (created)
                {
                    a = new PlayFabServer.Account { PlayFabId = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant() };
                    a.Links[kind] = id;
                    Accounts.Add(a);
                }
                return SignIn(a ?? Find(x => false), created, r);
            });
        }

        static void Link<T>(string kind, string id, Action<T> ok, Action<PlayFabError> fail, object customData) where T : PlayFabResultCommon, new()
        {
            Answer(customData, ok, fail, () =>
            {
                PlayFabServer.Account a = Player();
                if (Accounts.Exists(x => x != a && Holds(x, kind, id)))
                    throw new Refusal(PlayFabErrorCode.LinkedAccountAlreadyClaimed, "This " + kind + " account is already linked to another player");
                if (Linked(a, kind) != null && Linked(a, kind) != id)
                    throw new Refusal(PlayFabErrorCode.AccountAlreadyLinked, "This player is already linked to another " + kind + " account");
                a.Links[kind] = id;
                return new T();
            });
        }

        static void Unlink<T>(string kind, Action<T> ok, Action<PlayFabError> fail, object customData) where T : PlayFabResultCommon, new()
        {
            Answer(customData, ok, fail, () => Player().Links.Remove(kind) ? new T() : throw new Refusal(PlayFabErrorCode.AccountNotLinked, "No " + kind + " account is linked"));
        }

        /// <summary>
        /// FacebookInfo, GoogleInfo and SteamInfo report the stored token, code or ticket as the
        /// id, and FullName, GoogleEmail and KongregateName stay null, whereas PlayFab fills these
        /// from the linked service.
        /// </summary>
        static UserAccountInfo Info(PlayFabServer.Account a)
        {
            return new UserAccountInfo
            {
                PlayFabId = a.PlayFabId,
                Username = a.Username,
                TitleInfo = new UserTitleInfo { DisplayName = a.DisplayName },
                PrivateInfo = new UserPrivateAccountInfo { Email = a.Email },
                CustomIdInfo = Linked(a, "CustomId") == null ? null : new UserCustomIdInfo { CustomId = Linked(a, "CustomId") },
                AndroidDeviceInfo = Linked(a, "AndroidDevice") == null ? null : new UserAndroidDeviceInfo { AndroidDeviceId = Linked(a, "AndroidDevice") },
                FacebookInfo = Linked(a, "Facebook") == null ? null : new UserFacebookInfo { FacebookId = Linked(a, "Facebook") },
                GameCenterInfo = Linked(a, "GameCenter") == null ? null : new UserGameCenterInfo { GameCenterId = Linked(a, "GameCenter") },
                GoogleInfo = Linked(a, "Google") == null ? null : new UserGoogleInfo { GoogleId = Linked(a, "Google") },
                IosDeviceInfo = Linked(a, "IOSDevice") == null ? null : new UserIosDeviceInfo { IosDeviceId = Linked(a, "IOSDevice") },
                KongregateInfo = Linked(a, "Kongregate") == null ? null : new UserKongregateInfo { KongregateId = Linked(a, "Kongregate") },
                SteamInfo = Linked(a, "Steam") == null ? null : new UserSteamInfo { SteamId = Linked(a, "Steam") }
            };
        }

        static ModifyUserVirtualCurrencyResult Modify(string currency, int change)
        {
            Dictionary<string, int> balances = Player().Currency;
            balances.TryGetValue(currency, out int balance);
            if (balance + change < 0)
                throw new Refusal(PlayFabErrorCode.InsufficientFunds, "Insufficient " + currency);
            balances[currency] = balance + change;
            return new ModifyUserVirtualCurrencyResult { VirtualCurrency = currency, Balance = balance + change, BalanceChange = change };
        }

        public static void LoginWithCustomID(LoginWithCustomIDRequest r, Action<LoginResult> ok, Action<PlayFabError> fail, object customData = null) { Login("CustomId", r.CustomId, r, ok, fail, customData); }
        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest r, Action<LoginResult> ok, Action<PlayFabError> fail, object customData = null) { Login("AndroidDevice", r.AndroidDeviceId, r, ok, fail, customData); }
        public static void LoginWithFacebook(LoginWithFacebookRequest r, Action<LoginResult> ok, Action<PlayFabError> fail, object customData = null) { Login("Facebook", r.AccessToken, r, ok, fail, customData); }
        public static void LoginWithGameCenter(LoginWithGameCenterRequest r, Action<LoginResult> ok, Action<PlayFabError> fail, object customData = null) { Login("GameCenter", r.PlayerId, r, ok, fail, customData); }
        public static void LoginWithGoogleAccount(LoginWithGoogleAccountRequest r, Action<LoginResult> ok, Action<PlayFabError> fail, object customData = null) { Login("Google", r.ServerAuthCode, r, ok, fail, customData); }
        public static void LoginWithIOSDeviceID(LoginWithIOSDeviceIDRequest r, Action<LoginResult> ok, Action<PlayFabError> fail, object customData = null) { Login("IOSDevice", r.DeviceId, r, ok, fail, customData); }
        public static void LoginWithKongregate(LoginWithKongregateRequest r, Action<LoginResult> ok, Action<PlayFabError> fail, object customData = null) { Login("Kongregate", r.KongregateId, r, ok, fail, customData); }
        public static void LoginWithSteam(LoginWithSteamRequest r, Action<LoginResult> ok, Action<PlayFabError> fail, object customData = null) { Login("Steam", r.SteamTicket, r, ok, fail, customData); }
        public static void LoginWithEmailAddress(LoginWithEmailAddressRequest r, Action<LoginResult> ok, Action<PlayFabError> fail, object customData = null) { Answer(customData, ok, fail, () => SignIn(Find(a => a.Email == r.Email && a.Password == r.Password), false, r)); }
        public static void LoginWithPlayFab(LoginWithPlayFabRequest r, Action<LoginResult> ok, Action<PlayFabError> fail, object customData = null) { Answer(customData, ok, fail, () => SignIn(Find(a => a.Username == r.Username && a.Password == r.Password), false, r)); }

        public static void LinkAndroidDeviceID(LinkAndroidDeviceIDRequest r, Action<LinkAndroidDeviceIDResult> ok, Action<PlayFabError> fail, object customData = null) { Link("AndroidDevice", r.AndroidDeviceId, ok, fail, customData); }
        public static void LinkFacebookAccount(LinkFacebookAccountRequest r, Action<LinkFacebookAccountResult> ok, Action<PlayFabError> fail, object customData = null) { Link("Facebook", r.AccessToken, ok, fail, customData); }
        public static void LinkGameCenterAccount(LinkGameCenterAccountRequest r, Action<LinkGameCenterAccountResult> ok, Action<PlayFabError> fail, object customData = null) { Link("GameCenter", r.GameCenterId, ok, fail, customData); }
        public static void LinkGoogleAccount(LinkGoogleAccountRequest r, Action<LinkGoogleAccountResult> ok, Action<PlayFabError> fail, object customData = null) { Link("Google", r.ServerAuthCode, ok, fail, customData); }
        public static void LinkIOSDeviceID(LinkIOSDeviceIDRequest r, Action<LinkIOSDeviceIDResult> ok, Action<PlayFabError> fail, object customData = null) { Link("IOSDevice", r.DeviceId, ok, fail, customData); }
        public static void LinkKongregate(LinkKongregateAccountRequest r, Action<LinkKongregateAccountResult> ok, Action<PlayFabError> fail, object customData = null) { Link("Kongregate", r.KongregateId, ok, fail, customData); }
        public static void LinkSteamAccount(LinkSteamAccountRequest r, Action<LinkSteamAccountResult> ok, Action<PlayFabError> fail, object customData = null) { Link("Steam", r.SteamTicket, ok, fail, customData); }

        public static void UnlinkAndroidDeviceID(UnlinkAndroidDeviceIDRequest r, Action<UnlinkAndroidDeviceIDResult> ok, Action<PlayFabError> fail, object customData = null) { Unlink("AndroidDevice", ok, fail, customData); }
        public static void UnlinkFacebookAccount(UnlinkFacebookAccountRequest r, Action<UnlinkFacebookAccountResult> ok, Action<PlayFabError> fail, object customData = null) { Unlink("Facebook", ok, fail, customData); }
        public static void UnlinkGameCenterAccount(UnlinkGameCenterAccountRequest r, Action<UnlinkGameCenterAccountResult> ok, Action<PlayFabError> fail, object customData = null) { Unlink("GameCenter", ok, fail, customData); }
        public static void UnlinkGoogleAccount(UnlinkGoogleAccountRequest r, Action<UnlinkGoogleAccountResult> ok, Action<PlayFabError> fail, object customData = null) { Unlink("Google", ok, fail, customData); }
        public static void UnlinkIOSDeviceID(UnlinkIOSDeviceIDRequest r, Action<UnlinkIOSDeviceIDResult> ok, Action<PlayFabError> fail, object customData = null) { Unlink("IOSDevice", ok, fail, customData); }
        public static void UnlinkKongregate(UnlinkKongregateAccountRequest r, Action<UnlinkKongregateAccountResult> ok, Action<PlayFabError> fail, object customData = null) { Unlink("Kongregate", ok, fail, customData); }
        public static void UnlinkSteamAccount(UnlinkSteamAccountRequest r, Action<UnlinkSteamAccountResult> ok, Action<PlayFabError> fail, object customData = null) { Unlink("Steam", ok, fail, customData); }

        public static void AddUsernamePassword(AddUsernamePasswordRequest r, Action<AddUsernamePasswordResult> ok, Action<PlayFabError> fail, object customData = null)
        {
            Answer(customData, ok, fail, () =>
            {
                PlayFabServer.Account a = Player();
                // Only a clashing username is refused, with NameNotAvailable; PlayFab also refuses
                // an e-mail already in use and reports a taken username as UsernameNotAvailable.
                if (Accounts.Exists(x => x != a && x.Username == r.Username))
                    throw new Refusal(PlayFabErrorCode.NameNotAvailable, "Username not available");
                a.Username = r.Username;
                a.Email = r.Email;
                a.Password = r.Password;
                return new AddUsernamePasswordResult { Username = a.Username };
            });
        }

        public static void SendAccountRecoveryEmail(SendAccountRecoveryEmailRequest r, Action<SendAccountRecoveryEmailResult> ok, Action<PlayFabError> fail, object customData = null)
        {
            // No mail is sent: the call only refuses an address that no account holds.
            Answer(customData, ok, fail, () => { Find(a => a.Email == r.Email); return new SendAccountRecoveryEmailResult(); });
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest r, Action<UpdateUserTitleDisplayNameResult> ok, Action<PlayFabError> fail, object customData = null)
        {
            Answer(customData, ok, fail, () =>
            {
                PlayFabServer.Account a = Player();
                if (Accounts.Exists(x => x != a && x.DisplayName == r.DisplayName))
                    throw new Refusal(PlayFabErrorCode.NameNotAvailable, "Name not available");
                a.DisplayName = r.DisplayName;
                return new UpdateUserTitleDisplayNameResult { DisplayName = a.DisplayName };
            });
        }

        public static void GetAccountInfo(GetAccountInfoRequest r, Action<GetAccountInfoResult> ok, Action<PlayFabError> fail, object customData = null)
        {
            Answer(customData, ok, fail, () => new GetAccountInfoResult { AccountInfo = Info(Player()) });
        }

        public static void GetTime(GetTimeRequest r, Action<GetTimeResult> ok, Action<PlayFabError> fail, object customData = null)
        {
            Answer(customData, ok, fail, () => { Player(); return new GetTimeResult { Time = DateTime.UtcNow + PlayFabServer.ClockAhead }; });
        }

        public static void GetTitleData(GetTitleDataRequest r, Action<GetTitleDataResult> ok, Action<PlayFabError> fail, object customData = null)
        {
            Answer(customData, ok, fail, () =>
            {
                Player();
                return new GetTitleDataResult
                {
                    Data = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "TitleData.tsv")).Select(l => l.Split('\t', 2))
                        .Where(kv => kv.Length == 2 && (r.Keys == null || r.Keys.Contains(kv[0]))).ToDictionary(kv => kv[0], kv => kv[1])
                };
            });
        }

        public static void GetUserInventory(GetUserInventoryRequest r, Action<GetUserInventoryResult> ok, Action<PlayFabError> fail, object customData = null)
        {
            // Only currencies the player has been given or charged appear; PlayFab lists every
            // currency defined for the title with its balance.
            Answer(customData, ok, fail, () => new GetUserInventoryResult { VirtualCurrency = new Dictionary<string, int>(Player().Currency) });
        }

        public static void AddUserVirtualCurrency(AddUserVirtualCurrencyRequest r, Action<ModifyUserVirtualCurrencyResult> ok, Action<PlayFabError> fail, object customData = null)
        {
            Answer(customData, ok, fail, () => Modify(r.VirtualCurrency, r.Amount));
        }

        public static void SubtractUserVirtualCurrency(SubtractUserVirtualCurrencyRequest r, Action<ModifyUserVirtualCurrencyResult> ok, Action<PlayFabError> fail, object customData = null)
        {
            Answer(customData, ok, fail, () => Modify(r.VirtualCurrency, -r.Amount));
        }

        public static void ExecuteCloudScript(ExecuteCloudScriptRequest r, Action<ExecuteCloudScriptResult> ok, Action<PlayFabError> fail, object customData = null)
        {
            Answer(customData, ok, fail, () =>
            {
                Player();
                if (!PlayFabServer.CloudScript.TryGetValue(r.FunctionName, out Func<object, object> function))
                    throw new Refusal(PlayFabErrorCode.CloudScriptNotFound, "No Cloud Script function named " + r.FunctionName);
                try { return new ExecuteCloudScriptResult { FunctionResult = function(r.FunctionParameter) }; }
                catch (Exception e) { return new ExecuteCloudScriptResult { Error = new ScriptExecutionError { Message = e.Message } }; }
            });
        }
    }
}
