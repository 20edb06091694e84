// Stand-in for Prime31's Facebook and Play Game Services plug-ins (and the P31RestKit namespace):
// init succeeds, nobody is signed in, and a login is answered on the next frame as cancelled.
using System;
using UnityEngine;

namespace Prime31
{
    public class P31Error
    {
        public string message;
    }

    public class FacebookMeResult
    {
        public string id;
        public string name;
    }

    public static class FacebookManager
    {
        /// <summary>
        /// Nothing in this stub raises sessionOpenedEvent, so a Facebook login never succeeds here.
        /// </summary>
        public static event Action sessionOpenedEvent;
        public static event Action<P31Error> loginFailedEvent;
        internal static void LoginFailed(string message) { loginFailedEvent?.Invoke(new P31Error { message = message }); }
    }

    public static class FacebookAndroid
    {
        public static void init(bool printDeviceInfo) { }
        public static string getAccessToken() { return string.Empty; }
        public static void loginWithReadPermissions(string[] permissions) { Host.Later(() => FacebookManager.LoginFailed("cancelled")); }
        public static void logout() { }
    }

    public static class FacebookCombo
    {
        public static void showAppInviteDialog(string appLinkUrl, string previewImageUrl) { }
    }

    public class Facebook
    {
        public static readonly Facebook instance = new Facebook();
        public void checkSessionValidityOnServer(Action<bool> completionHandler) { Host.Later(() => completionHandler(false)); }
        public void getMe(Action<string, FacebookMeResult> completionHandler) { Host.Later(() => completionHandler("no session", null)); }
    }

    public static class GPGManager
    {
        /// <summary>
        /// No code here raises authenticationSucceededEvent or userSignedOutEvent, so a sign-in
        /// never succeeds.
        /// </summary>
        public static event Action<string> authenticationSucceededEvent;
        public static event Action<string> authenticationFailedEvent;
        public static event Action userSignedOutEvent;
        internal static void AuthenticationFailed(string error) { authenticationFailedEvent?.Invoke(error); }
    }

    public static class PlayGameServices
    {
        public static void authenticate() { Host.Later(() => GPGManager.AuthenticationFailed("cancelled")); }
        public static bool isSignedIn() { return false; }
        public static void signOut() { }
        public static void resetLoginFlag() { }
    }
}

namespace P31RestKit
{
    static class Namespace { }
}
