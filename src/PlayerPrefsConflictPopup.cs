/*
 * Lets the player choose between the running account and an uploaded set of saved prefs when the
 * two conflict. Show stores the incoming PlayerPrefsData, turns off prefs sending and fills two
 * columns: device, account age, and league with tournament for each side. Show must run first,
 * because both choices read the stored data. LocalPlayerPrefs sends the stored prefs to the server
 * through SendLocalPrefsToServer. ServerPlayerPrefs writes them locally with SetLocalPrefs and
 * reloads. Both choices clear the stored data, remove the blur, hide the popup and turn sending
 * back on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using MIVEFEN.PlayFabPhotonPlugin;

public class PlayerPrefsConflictPopup : MonoBehaviour
{
    public Text[] oldAccount;
    public Text[] currentAccount;

    private PlayerPrefsData playerPrefsData;

    public void Show(PlayerPrefsData data)
    {
        GameController.Instance.addBlurOnWindow();
        PlayerPrefsManager.DisableSend();
        playerPrefsData = data;
        // The running account's age is server time minus its recorded start time.
        TimeSpan timeAccount1 = PlayfabManager.Instance.ServerTime - PlayerDataController.GetStartTime();
        // The stored account's age stays at zero unless a StartDate entry is found and parses.
        TimeSpan timeAccount2 = new TimeSpan();
        if (data.playerPrefs.ContainsKey(PlayerPrefsController.EncryptedStringKey))
        {
            string stringEnc = data.playerPrefs[PlayerPrefsController.EncryptedStringKey];
            string stringDec = ObscuredPrefs.DecryptStringValue(PlayerPrefsController.StringKey, stringEnc, "");

            // The encrypted string table is decrypted and parsed as JSON. A null result becomes an
            // empty dictionary, so the key lookup below still works.
            Dictionary<string, string> stringData = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(ObscuredPrefs.DecryptStringValue(PlayerPrefsController.StringKey, data.playerPrefs[PlayerPrefsController.EncryptedStringKey], ""));
            if (stringData == null)
            {
                stringData = new Dictionary<string, string>();
            }

            if (stringData.ContainsKey("StartDate"))
            {
                // A malformed stored date leaves the uploaded account's age at zero.
                DateTime dataLoaded;
                if (DateTime.TryParse(stringData["StartDate"], out dataLoaded))
                {
                    timeAccount2 = PlayfabManager.Instance.ServerTime - dataLoaded;
                }
            }
        }
        // If there is no MaxRace entry, maxRace stays at 0, which gives league 1 and tournament 1.
        int maxRace = 0;
        if (data.playerPrefs.ContainsKey(PlayerPrefsController.EncryptedIntKey))
        {
            Dictionary<string, int> intData = LitJson.JsonMapper.ToObject<Dictionary<string, int>>(ObscuredPrefs.DecryptStringValue(PlayerPrefsController.IntKey, data.playerPrefs[PlayerPrefsController.EncryptedIntKey], ""));
            if (intData == null)
            {
                intData = new Dictionary<string, int>();
            }
            if (intData.ContainsKey("MaxRace"))
            {
                maxRace = intData["MaxRace"];
            }
        }
        oldAccount[0].text = data.revisionData.deviceModel;
        oldAccount[1].text = PlayfabManager.GetTime(timeAccount2);
        // Integer division puts 50 races in each league. maxRace 120 gives (119/50)+1 = 3, and
        // maxRace 0 gives (-1/50)+1 = 1, because division truncates toward zero.
        int league = ((maxRace - 1) / 50) + 1;
        oldAccount[2].text = LocalizationManager.GetText("main_league" + league + "_title");
        oldAccount[2].text += ", ";
        // The tournament number cycles from 1 to 10, advancing every 5 races. maxRace 120 gives
        // (24 % 10)+1 = 5.
        int tour = ((maxRace / 5) % 10) + 1;
        oldAccount[2].text += "Tournament " + tour;

        currentAccount[0].text = SystemInfo.deviceModel;
        currentAccount[1].text = PlayfabManager.GetTime(timeAccount1);
        league = (((PlayerDataController.MaxRace - 1) / 50) + 1);
        currentAccount[2].text = LocalizationManager.GetText("main_league" + league + "_title");
        currentAccount[2].text += ", ";
        tour = ((PlayerDataController.MaxRace / 5) % 10) + 1;
        currentAccount[2].text += "Tournament " + tour;

        gameObject.SetActive(true);
    }

    public void LocalPlayerPrefs()
    {
        if (playerPrefsData != null)
        {
            PlayerPrefsManager.SendLocalPrefsToServer(playerPrefsData.playerPrefs);
            playerPrefsData = null;
        }
        GameController.Instance.removeBlurOnWindow();
        gameObject.SetActive(false);
        // Sending is turned back on only after the chosen prefs have been handed off.
        PlayerPrefsManager.EnableSend();
    }

    public void ServerPlayerPrefs()
    {
        if (playerPrefsData != null)
        {
            PlayerPrefsManager.SetLocalPrefs(playerPrefsData.playerPrefs);
            playerPrefsData = null;
        }
        GameController.Instance.removeBlurOnWindow();
        gameObject.SetActive(false);
        PlayerPrefsManager.EnableSend();
        // The reload follows the write, so the game picks up the prefs that were just written
        // locally.
        PlayfabManager.Instance.Reload();
    }
}
