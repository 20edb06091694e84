/*
 * Static wrapper around the Facebook and Google Play Games plugins. Facebook login is a chain of
 * callbacks. CheckLogged checks an existing token on the server and falls back to LoginFacebook. A
 * good session then fetches the profile, stores the name and downloads the avatar before
 * reporting. A single pending callback, loginResult, receives true or false once and is then
 * cleared, so a later attempt must pass a new one. Init subscribes the event handlers; Google
 * events only refresh the options button and the CanAutoLogGPS pref.
 */
using System;
using LitJson;
using UnityEngine;

public static class SocialMedia
{
    private static Action<bool> loginResult;
    private static bool logged = false;
    private static string facebookName;
    private static Texture2D avatar;
    private static bool firstSilent = true;
    private static bool logOnStart = true;

    public static string FacebookName
    {
        // Before a name is fetched this returns an empty string, not null.
        get { return facebookName ?? string.Empty; }
    }
    public static bool Logged
    {
        get { return logged; }
    }
    public static Texture2D Avatar
    {
        get { return avatar; }
    }
    public static bool LogOnStart
    {
        get { return logOnStart; }
        set { logOnStart = value; }
    }

    public static string FacebookToken
    {
        get
        {
            // Read from the plugin on every access, not cached.
            return Prime31.FacebookAndroid.getAccessToken();
        }
    }

    private static void Log(string text)
    {
    }

    public static void Init(Action<bool> result)
    {
        Log("Init");
        loginResult = result;
        Prime31.FacebookManager.sessionOpenedEvent += LoginSuccess;
        Prime31.FacebookManager.loginFailedEvent += LoginFailed;
        // Handlers are attached before any login request, so events from a later login reach
        // LoginSuccess and LoginFailed.
        Prime31.FacebookAndroid.init(true);
        if (LogOnStart)
        {
            CheckLogged();
        }

        //Google init
        Prime31.GPGManager.authenticationSucceededEvent += GoogleAuthSuccessfull;
        Prime31.GPGManager.authenticationFailedEvent += GoogleAuthFailed;
        Prime31.GPGManager.userSignedOutEvent += OnGoogleSignOut;
    }

    public static void InviteFacebookFriends()
    {
        Prime31.FacebookCombo.showAppInviteDialog("https://fb.me/YOUR_APP_LINK_ID", "https://social.example/images/fb_nitro_racing_go.jpg");
    }

    static void OnGoogleSignOut()
    {
        GUIController.instance.optionsPane.SetGoogleButton();
    }

    static void GoogleAuthSuccessfull(string val)
    {
        // Resetting firstSilent re-enables the single retry in GoogleAuthFailed for the next
        // attempt.
        firstSilent = true;
        Prime31.PlayGameServices.resetLoginFlag();
        if (GUIController.instance != null)
        {
            GUIController.instance.optionsPane.SetGoogleButton();
        }
        PlayerPrefsController.SetInt("CanAutoLogGPS", 1);

        // The store is initialised again only once game setup is done.
        if (GameManager.initDone)
        {
            GameController.Instance.iapStore.Init();
        }
    }

    static void GoogleAuthFailed(string error)
    {
        // One automatic retry: the first "Unknown error" triggers authenticate again.
        // CanAutoLogGPS is cleared either way and set back to 1 if the retry succeeds.
        if (error == "Unknown error" && firstSilent)
        {
            firstSilent = false;
            Prime31.PlayGameServices.authenticate();

        }
        PlayerPrefsController.SetInt("CanAutoLogGPS", 0);
    }


    private static void CheckValidity(bool obj)
    {
        Log("CheckValidity: obj - " + obj);
        // A token the server rejects leads to a full login with read permissions; a valid one goes
        // straight to fetching the profile.
        if (!obj)
        {
            LoginFacebook();
        }
        else
        {
            LoginSuccess();
        }
    }

    /// <summary>
    /// Connect to Google.
    /// </summary>
    public static void LoginToGoogle()
    {
        // Does nothing when offline or already signed in.
        if(ConnectivityManager.Instance.IsInternetConnected() && !Prime31.PlayGameServices.isSignedIn())
        {
            firstSilent = true;
            Prime31.PlayGameServices.authenticate();
        }
    }

    public static void LogoutFromGoogle()
    {
        Prime31.PlayGameServices.signOut();
        PlayerPrefsController.SetInt("CanAutoLogGPS", 0);
    }

    public static bool IsLoggedToGoogle()
    {
        return Prime31.PlayGameServices.isSignedIn();
    }

    /// <summary>
    /// Login to FB.
    /// </summary>
    public static void LoginFacebook(Action<bool> result = null)
    {
        Log("LoginToFacebook");
        // A null result keeps any callback already pending, such as the one from Init.
        if (result != null)
        {
            loginResult = result;
        }
        var permissions = new string[] { "email", "user_friends" };
        Prime31.FacebookAndroid.loginWithReadPermissions(permissions);
    }

    /// <summary>
    /// Check log session.
    /// </summary>
    public static void CheckLogged(Action<bool> result = null)
    {
        Log("CheckLogged");
        if (result != null)
        {
            loginResult = result;
        }
        // With no stored token, the callback gets false at once and no login dialog opens.
        if (!string.IsNullOrEmpty(Prime31.FacebookAndroid.getAccessToken()))
        {
            Prime31.Facebook.instance.checkSessionValidityOnServer(CheckValidity);
        }
        else
        {
            if (loginResult != null)
            {
                loginResult(false);
                loginResult = null;
            }
        }
    }

    public static void LogoutFacebook()
    {
        Log("LogoutFacebook");
        Prime31.FacebookAndroid.logout();
        // Only logged is cleared; FacebookName and Avatar keep their last values.
        logged = false;
    }

    private static void LoginSuccess()
    {
        Log("LoginSuccess");
        Prime31.Facebook.instance.getMe(GetMeResult);
    }

    private static void GetMeResult(string arg1, Prime31.FacebookMeResult arg2)
    {
        // A missing profile is reported the same way as a failed login.
        if (arg2 == null)
        {
            LoginFailed(null);
            return;
        }
        Log("GetMeResult: arg1 - " + arg1 + ", arg2 - " + JsonMapper.ToJson(arg2));
        facebookName = arg2.name;
        logged = true;

        // A static class cannot run coroutines itself, so the download runs on PlayFabController.
        MIVEFEN.PlayFabPhotonPlugin.PlayFabHelper.PlayFabController.StartCoroutine(GetAvatar(arg2.id));
    }

    private static System.Collections.IEnumerator GetAvatar(string facebookID)
    {
        string url = "http://graph.facebook.com/" + facebookID + "/picture?type=square";
        WWW www = new WWW(url);
        yield return www;
        // A failed download keeps the previous avatar, but the callback still gets true because
        // the profile was already read.
        if (string.IsNullOrEmpty(www.error))
        {
            avatar = www.texture;
        }
        if (loginResult != null)
        {
            loginResult(true);
            loginResult = null;
        }
    }

    private static void LoginFailed(Prime31.P31Error obj)
    {
        Log("LoginFailed");
        logged = false;
        if (loginResult != null)
        {
            loginResult(false);
            loginResult = null;
        }
    }
}
