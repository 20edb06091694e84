/*
 * Lets the player resolve a clash between local progress and progress stored on a Facebook
 * account. Show fills the main window with the account name, play time and race standing read from
 * the account's saved data. The player then either links local progress through OverrideFacebook
 * or, after TryLoginToOldFacebook opens the confirm window, loads the account through
 * LoginToOldFacebook. The optional close callback is kept in onWindowCLose and runs at most once,
 * either from Close or after being handed to the fail popup.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using MIVEFEN;
using LitJson;
using MIVEFEN.PlayFabPhotonPlugin;
using UnityEngine;
using UnityEngine.UI;

public class FacebookConflictPopup : MonoBehaviour {
    public GameObject mainWindow, confirmWindow;
    public Text mainDescription, mainLinkDescription, confirmDescription;
    public Text[] progressDescription;

    private Action onWindowCLose;

    private void OnEnable() {}

    private void OnDisable() {}

    /// <summary>
    /// Wraps the name in double quotes and adds 's before the closing quote, so a name N becomes
    /// "N's" including the quotes.
    /// </summary>
    private string GetName(string name) {
        var a = "\"";
        a += name;
        a += "'s\"";
        return a;
    }

    public void Show(FacebookUserData user, Action onCLose = null) {
        GameController.Instance.addBlurOnWindow();
        onWindowCLose = onCLose;
        mainWindow.SetActive(true);
        confirmWindow.SetActive(false);

        mainDescription.text =
            "Link this local progress to " + GetName(SocialMedia.FacebookName) +
            " facebook or load " + GetName(SocialMedia.FacebookName) + " progress";
        progressDescription[0].text =
            "Load " + GetName(SocialMedia.FacebookName) + " facebook progress";

        var loadTime = TimeSpan.Zero;
        // The account's saved strings are encrypted under EncryptedStringKey. They are decrypted
        // with StringKey and read as a JSON map of string values. If the key is missing, the play
        // time stays zero.
        if (user.data.ContainsKey(PlayerPrefsController.EncryptedStringKey)) {
            var facebookString = user.data[PlayerPrefsController.EncryptedStringKey];
            var decryptedString = ObscuredPrefs.DecryptStringValue(
                PlayerPrefsController.StringKey,
                facebookString,
                string.Empty
            );
            var decodedStrings =
                JsonMapper.ToObject<Dictionary<string, string>>(decryptedString);
            if (decodedStrings.ContainsKey("StartDate")) {
                // Play time is server time minus the saved start date; a start 3 days ago shows 3
                // days, and a malformed date leaves it zero.
                DateTime date;
                if (DateTime.TryParse(decodedStrings["StartDate"], out date)) {
                    loadTime = PlayfabManager.Instance.ServerTime - date;
                }
            }
        }

        progressDescription[1].text = PlayfabManager.GetTime(loadTime);

        var maxRaceValue = 0;
        // Saved integers follow the same path: decrypt with IntKey, parse as a string-to-int map
        // and take MaxRace, which stays 0 when absent.
        if (user.data.ContainsKey(PlayerPrefsController.EncryptedIntKey)) {
            var facebookValue = user.data[PlayerPrefsController.EncryptedIntKey];
            var decryptedValue = ObscuredPrefs.DecryptStringValue(
                PlayerPrefsController.IntKey,
                facebookValue,
                string.Empty
            );
            var savedIntValues =
                JsonMapper.ToObject<Dictionary<string, int>>(decryptedValue);
            if (savedIntValues.ContainsKey("MaxRace")) maxRaceValue = savedIntValues["MaxRace"];
        }

        // Each league spans fifty races. MaxRace 120 gives 119 / 50 + 1 = league 3, and MaxRace 0
        // gives league 1 because -1 / 50 truncates to 0. The tournament cycles through ten slots
        // of five races each, so 120 gives 24 % 10 + 1 = 5.
        var mainLeague = (maxRaceValue - 1) / 50 + 1;
        progressDescription[2].text =
            LocalizationManager.GetText(string.Format("main_league{0}_title", mainLeague));
        progressDescription[2].text += ", ";
        var tournamentValue = (maxRaceValue / 5) % 10 + 1;
        progressDescription[2].text += "Tournament ";
        progressDescription[2].text += tournamentValue;

        confirmDescription.text =
            "Loading " + GetName(SocialMedia.FacebookName) +
            " facebook will delete existing local progress";
        mainLinkDescription.text =
            "Link this progress to " + GetName(SocialMedia.FacebookName) + " facebook account";

        gameObject.SetActive(true);
    }

    public void TryLoginToOldFacebook() {
        mainWindow.SetActive(false);
        confirmWindow.SetActive(true);
    }

    public void CancelLoginToOldFacebook() {
        mainWindow.SetActive(true);
        confirmWindow.SetActive(false);
    }

    /// <summary>
    /// Shows the splash while PlayfabManager reloads into the Facebook account. The callback below
    /// handles only the failure outcome.
    /// </summary>
    public void LoginToOldFacebook() {
        GameController.Instance.ascendSplash.gameObject.SetActive(true);
        PlayfabManager.Instance.ReloadToFacebookAccount(ReloadToFacebookAccountResult);
    }

    /// <summary>
    /// On failure, hides the splash and shows the fail popup. If the PlayFab session is no longer
    /// logged in, it starts a new login.
    /// </summary>
    private void ReloadToFacebookAccountResult(bool obj) {
        if (obj == false) {
            ShowFailPopup("Relaod failed");
            GameController.Instance.ascendSplash.gameObject.SetActive(false);
            if (!PlayFabAuthentication.LoggedIn)
                PlayfabManager.Instance.LogIn();
        }
    }

    /// <summary>
    /// Hands the stored close callback to the fail popup and clears it first, so Close inside
    /// Cancel does not run it a second time. Cancel also logs out of Facebook.
    /// </summary>
    private void ShowFailPopup(string text) {
        GameController.Instance.ascendSplash.gameObject.SetActive(false);
        GUIController.instance.failPopup.Show(text, onWindowCLose);
        onWindowCLose = null;
        Cancel();
    }

    public void OverrideFacebook() {
        PlayfabManager.Instance.OverrideFacebook(
            SocialMedia.FacebookToken,
            OverrideFacebookResult
        );
    }

    public void Cancel() {
        SocialMedia.LogoutFacebook();
        Close();
    }

    /// <summary>
    /// Success closes the popup and runs the close callback. Failure goes through ShowFailPopup,
    /// which logs out of Facebook instead.
    /// </summary>
    private void OverrideFacebookResult(bool obj) {
        if (obj)
            Close();
        if (obj == false) //fail 
            ShowFailPopup("Link facebook failed");
    }

    /// <summary>
    /// The callback is cleared after it runs, so a repeated Close cannot fire it again.
    /// </summary>
    private void Close() {
        gameObject.SetActive(false);
        GameController.Instance.removeBlurOnWindow();
        if (onWindowCLose != null) {
            onWindowCLose();
            onWindowCLose = null;
        }
    }
}
