/*
 * Defines per-provider value types in three groups: credentials for signing in (LoginData),
 * details of a linked account (AccountInfo) and credentials for linking (LinkData). Each struct's
 * Type property returns one fixed AccountType constant. A value held only as the interface can
 * therefore be matched to its provider and cast back to read its fields. Because these are
 * structs, assigning one to an interface variable boxes a copy, so later changes to the original
 * are not seen through the interface.
 */
namespace MIVEFEN.PlayFabPhotonPlugin
{
	public struct AndroidDeviceLoginData : LoginData
	{
		public string deviceID;

		/// <summary>
		/// The constant does not depend on the fields, so default(AndroidDeviceLoginData) still
		/// reports AndroidDeviceID while its deviceID is null.
		/// </summary>
		public AccountType Type { get { return AccountType.AndroidDeviceID; } }
	}

    public struct CustomIDLoginData : LoginData
    {
        public string customID;

        public AccountType Type { get { return AccountType.CustomID; } }
    }
    
    public struct EmailAddressLoginData : LoginData
    {
        /// <summary>
        /// Both credentials sit in one struct; a default value has both null.
        /// </summary>
        public string email, password;

        public AccountType Type { get { return AccountType.EmailAddress; } }
    }
    
    public struct FacebookLoginData : LoginData
    {
        public string accessToken;

        public AccountType Type { get { return AccountType.Facebook; } }
    }

    public struct GameCenterLoginData : LoginData
    {
        public string playerID;

        public AccountType Type { get { return AccountType.GameCenter; } }
    }

    public struct GoogleAccountLoginData : LoginData
    {
        public string accessToken;

        public AccountType Type { get { return AccountType.GoogleAccount; } }
    }

    public struct IOSDeviceLoginData : LoginData
    {
        public string deviceID;

        public AccountType Type { get { return AccountType.IOSDeviceID; } }
    }

    public struct KongregateLoginData : LoginData
    {
        /// <summary>
        /// Sign-in with this provider needs both an ID and an auth ticket.
        /// </summary>
        public string kongregateID, authTicket;

        public AccountType Type { get { return AccountType.Kongregate; } }
    }

    public struct PlayFabLoginData : LoginData
    {
        public string userName, password;

        public AccountType Type { get { return AccountType.PlayFab; } }
    }

    public struct SteamLoginData : LoginData
    {
        public string steamTicket;

        public AccountType Type { get { return AccountType.Steam; } }
    }

    public struct TwitchLoginData : LoginData
    {
        public string accessToken;

        public AccountType Type { get { return AccountType.Twitch; } }
    }
    //------------------------------------------------------------------------
    public struct AndroidDeviceInfo : AccountInfo
	{
        public string deviceID;

        public AccountType Type { get { return AccountType.AndroidDeviceID; } }
	}

	public struct CustomIdInfo : AccountInfo
	{
		public string customID;

		public AccountType Type { get { return AccountType.CustomID; } }
	}

	public struct FacebookInfo : AccountInfo
	{
        /// <summary>
        /// Unlike FacebookLoginData, which carries an access token, this holds the account's ID and
        /// full name.
        /// </summary>
        public string facebookID;
        public string facebookFullName;

        public AccountType Type { get { return AccountType.Facebook; } }
    }

    public struct GameCenterInfo : AccountInfo
	{
        public string gameCenterID;

        public AccountType Type { get { return AccountType.GameCenter; } }
    }

    public struct GoogleInfo : AccountInfo
    {
        public string googleID;
        public string mail;

        public AccountType Type { get { return AccountType.GoogleAccount; } }
    }

    public struct IosDeviceInfo : AccountInfo
	{
        public string iosDeviceInfoID;

        public AccountType Type { get { return AccountType.IOSDeviceID; } }
    }

    public struct KongregateInfo : AccountInfo
    {
        public string iosDeviceInfoID;
        public string name;

        public AccountType Type { get { return AccountType.Kongregate; } }
    }

    public struct PlayfabInfo : AccountInfo
	{
        public string username;

        public AccountType Type { get { return AccountType.PlayFab; } }
    }

    public struct EmailInfo : AccountInfo
	{
        public string email;

        public AccountType Type { get { return AccountType.EmailAddress; } }
    }

    public struct SteamInfo : AccountInfo
    {
        public string steamId;

        public AccountType Type { get { return AccountType.Steam; } }
    }

    //------------------------------------------------------------------------
    public struct PlayFabLinkData : LinkData
	{
		/// <summary>
		/// Linking a PlayFab account carries user name, email and password together, while
		/// PlayFabLoginData has no email field.
		/// </summary>
		public string userName, email, password;

        public AccountType Type { get { return AccountType.PlayFab; } }
    }

    public struct AndroidDeviceLinkData : LinkData
    {
        public string deviceId;

        public AccountType Type { get { return AccountType.AndroidDeviceID; } }
    }

    public struct FacebookLinkData : LinkData
	{
		/// <summary>
		/// Linking Facebook uses an access token, the same credential FacebookLoginData carries for
		/// sign-in.
		/// </summary>
		public string accessToken;

        public AccountType Type { get { return AccountType.Facebook; } }
    }
}
