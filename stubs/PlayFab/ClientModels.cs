// Stands in for the PlayFab client SDK's request and result models (PlayFab.ClientModels):
// the fields the plug-in sets and reads.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    /// <summary>
    /// Results carry only CustomData here; the SDK's results also carry the Request they answer.
    /// </summary>
    public class PlayFabResultCommon { public object CustomData; }

    public class GetPlayerCombinedInfoRequestParams { public bool GetUserAccountInfo; }
    /// <summary>
    /// All the login requests share CreateAccount here, but the SDK's e-mail and PlayFab username
    /// requests have no such field; the server stub never reads it for those two.
    /// </summary>
    public class LoginRequest { public string TitleId; public bool CreateAccount; public GetPlayerCombinedInfoRequestParams InfoRequestParameters; }
    public class LoginWithCustomIDRequest : LoginRequest { public string CustomId; }
    public class LoginWithAndroidDeviceIDRequest : LoginRequest { public string AndroidDeviceId; }
    public class LoginWithEmailAddressRequest : LoginRequest { public string Email, Password; }
    public class LoginWithFacebookRequest : LoginRequest { public string AccessToken; }
    public class LoginWithGameCenterRequest : LoginRequest { public string PlayerId; }
    public class LoginWithGoogleAccountRequest : LoginRequest { public string ServerAuthCode; }
    public class LoginWithIOSDeviceIDRequest : LoginRequest { public string DeviceId; }
    public class LoginWithKongregateRequest : LoginRequest { public string KongregateId, AuthTicket; }
    public class LoginWithPlayFabRequest : LoginRequest { public string Username, Password; }
    public class LoginWithSteamRequest : LoginRequest { public string SteamTicket; }

    public class LoginResult : PlayFabResultCommon
    {
        public string PlayFabId, SessionTicket;
        public bool NewlyCreated;
        public GetPlayerCombinedInfoResultPayload InfoResultPayload;
    }
    public class GetPlayerCombinedInfoResultPayload { public UserAccountInfo AccountInfo; }

    public class UserAccountInfo
    {
        public string PlayFabId, Username;
        public UserTitleInfo TitleInfo;
        public UserPrivateAccountInfo PrivateInfo;
        public UserCustomIdInfo CustomIdInfo;
        public UserAndroidDeviceInfo AndroidDeviceInfo;
        public UserFacebookInfo FacebookInfo;
        public UserGameCenterInfo GameCenterInfo;
        public UserGoogleInfo GoogleInfo;
        public UserIosDeviceInfo IosDeviceInfo;
        public UserKongregateInfo KongregateInfo;
        public UserSteamInfo SteamInfo;
    }
    public class UserTitleInfo { public string DisplayName; }
    public class UserPrivateAccountInfo { public string Email; }
    public class UserCustomIdInfo { public string CustomId; }
    public class UserAndroidDeviceInfo { public string AndroidDeviceId; }
    public class UserFacebookInfo { public string FacebookId, FullName; }
    public class UserGameCenterInfo { public string GameCenterId; }
    public class UserGoogleInfo { public string GoogleId, GoogleEmail; }
    public class UserIosDeviceInfo { public string IosDeviceId; }
    public class UserKongregateInfo { public string KongregateId, KongregateName; }
    public class UserSteamInfo { public string SteamId; }

    public class LinkAndroidDeviceIDRequest { public string AndroidDeviceId; }
    public class LinkFacebookAccountRequest { public string AccessToken; }
    public class LinkGameCenterAccountRequest { public string GameCenterId; }
    public class LinkGoogleAccountRequest { public string ServerAuthCode; }
    public class LinkIOSDeviceIDRequest { public string DeviceId; }
    public class LinkKongregateAccountRequest { public string KongregateId, AuthTicket; }
    public class LinkSteamAccountRequest { public string SteamTicket; }
    public class LinkAndroidDeviceIDResult : PlayFabResultCommon { }
    public class LinkCustomIDResult : PlayFabResultCommon { }
    public class LinkFacebookAccountResult : PlayFabResultCommon { }
    public class LinkGameCenterAccountResult : PlayFabResultCommon { }
    public class LinkGoogleAccountResult : PlayFabResultCommon { }
    public class LinkIOSDeviceIDResult : PlayFabResultCommon { }
    public class LinkKongregateAccountResult : PlayFabResultCommon { }
    public class LinkSteamAccountResult : PlayFabResultCommon { }

    public class UnlinkAndroidDeviceIDRequest { }
    public class UnlinkFacebookAccountRequest { }
    public class UnlinkGameCenterAccountRequest { }
    public class UnlinkGoogleAccountRequest { }
    public class UnlinkIOSDeviceIDRequest { }
    public class UnlinkKongregateAccountRequest { }
    public class UnlinkSteamAccountRequest { }
    public class UnlinkAndroidDeviceIDResult : PlayFabResultCommon { }
    public class UnlinkFacebookAccountResult : PlayFabResultCommon { }
    public class UnlinkGameCenterAccountResult : PlayFabResultCommon { }
    public class UnlinkGoogleAccountResult : PlayFabResultCommon { }
    public class UnlinkIOSDeviceIDResult : PlayFabResultCommon { }
    public class UnlinkKongregateAccountResult : PlayFabResultCommon { }
    public class UnlinkSteamAccountResult : PlayFabResultCommon { }

    public class AddUsernamePasswordRequest { public string Username, Email, Password; }
    public class AddUsernamePasswordResult : PlayFabResultCommon { public string Username; }
    public class SendAccountRecoveryEmailRequest { public string Email, TitleId; }
    public class SendAccountRecoveryEmailResult : PlayFabResultCommon { }
    public class UpdateUserTitleDisplayNameRequest { public string DisplayName; }
    public class UpdateUserTitleDisplayNameResult : PlayFabResultCommon { public string DisplayName; }
    public class GetAccountInfoRequest { }
    public class GetAccountInfoResult : PlayFabResultCommon { public UserAccountInfo AccountInfo; }
    public class GetTimeRequest { }
    public class GetTimeResult : PlayFabResultCommon { public DateTime Time; }
    public class GetTitleDataRequest { public List<string> Keys; }
    public class GetTitleDataResult : PlayFabResultCommon { public Dictionary<string, string> Data; }

    public class GetUserInventoryRequest { }
    /// <summary>
    /// Only the balances are modelled; the SDK's result also lists the items held (Inventory) and
    /// the currencies' recharge times.
    /// </summary>
    public class GetUserInventoryResult : PlayFabResultCommon { public Dictionary<string, int> VirtualCurrency; }
    public class AddUserVirtualCurrencyRequest { public string VirtualCurrency; public int Amount; }
    public class SubtractUserVirtualCurrencyRequest { public string VirtualCurrency; public int Amount; }
    public class ModifyUserVirtualCurrencyResult : PlayFabResultCommon { public string VirtualCurrency; public int Balance, BalanceChange; }

    public class ExecuteCloudScriptRequest { public string FunctionName; public object FunctionParameter; public int? SpecificRevision; }
    public class ExecuteCloudScriptResult : PlayFabResultCommon { public object FunctionResult; public ScriptExecutionError Error; }
    /// <summary>
    /// Only Message is kept; the SDK's error also has Error and StackTrace.
    /// </summary>
    public class ScriptExecutionError { public string Message; }
}
