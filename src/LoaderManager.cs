/*
 * Runs the loading screen. Start sets up ads, keeps the screen awake, starts social init and
 * cycles hint texts. When Facebook init reports back, player prefs and the PlayFab login start,
 * and Track_1_A loads asynchronously while loadingBar's X scale follows progress. Content
 * separately downloads TSV files when a PlayFab attribute allows it, then shows the menu button.
 * Each downloaded file is encrypted with SimpleAes into Resources/Data/Secure, and its hash goes
 * into an encrypted HashList in that folder, which is loaded and saved again on every encode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using MIVEFEN.GoogleDriveAccess;
using MIVEFEN.PlayFabPhotonPlugin;
using LitJson;
using System.IO;
using MIVEFEN.Ads;

public class LoaderManager : MonoBehaviour
{
    public Text debug;
    public GameObject menuButton;
    public LocalizedLabel infoText;

    public RectTransform loadingBar;

    private int counter;

    public LoaderManager()
    { 
    }

    private void Log(string text)
    {
    }
    
    void Start()
    {
        AdManager.Instance.Init();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;        
        SocialMedia.Init(FacebookInitResult);
        StartCoroutine("InfoTextCoroutine");
        // A missing CanAutoLogGPS value defaults to 1, so Google sign-in runs on first launch and
        // is skipped only when another value is stored.
        if(PlayerPrefsController.GetInt("CanAutoLogGPS", 1) == 1)
        {
            SocialMedia.LoginToGoogle();
        }
    }

    public void Content()
    {
        Log("Content");
        StartCoroutine(UpdateAllTSV());
    }
    
    private void FacebookInitResult(bool logged)
    {     
        Log("FacebookInitResult: logged - " + logged.ToString());
        // Prefs init, PlayFab login and the scene load all wait for the Facebook init callback,
        // whatever its logged result.
        PlayerPrefsController.Init();
        PlayfabManager.Instance.LogIn();
        StartCoroutine("LoadingCoroutine");
    }

    private IEnumerator LoadingCoroutine()
    {
        // The ad manager is told from the sceneLoaded handler, since nothing after the loop runs.
        SceneManager.sceneLoaded += OnTrackLoaded;
        AsyncOperation loading = SceneManager.LoadSceneAsync("Track_1_A");
        while (loading.progress <= 1f)
        {
            Vector3 scale = loadingBar.localScale;
            // The bar's X scale equals progress, so at progress 0.5 the bar is drawn at half
            // width.
            scale.x = loading.progress;
            loadingBar.localScale = scale;
            yield return null;
        }
    }

    private static void OnTrackLoaded(Scene scene, LoadSceneMode mode)
    {
        // The handler unsubscribes first, so it reacts only to the first scene load after
        // LoadingCoroutine subscribes.
        SceneManager.sceneLoaded -= OnTrackLoaded;
        AdManager.Instance.MarkLoaderFinished();
    }

    private IEnumerator UpdateAllTSV()
    {
        TSVFileList tsvList = new TSVFileList();
        // When UpdateTSV_ByPlayfab is false nothing is downloaded and the menu button appears at
        // once.
        if (PlayfabManager.Instance.atributes.UpdateTSV_ByPlayfab)
        {
            foreach (KeyValuePair<string, TSVFile> item in tsvList.items)
            {
                // Files download one at a time, each waiting for the one before. Each callback
                // captures its own item, so it reports that file's internalName.
                yield return StartCoroutine(tsvList.DownloadFile(item.Key, (n) => { OnSuccess(item.Value.internalName); }, (n) => { OnFailure(item.Value.internalName); }));
            }
        }
        menuButton.SetActive(true);
    }

    public void OnSuccess(string internalName)
    {
        // Loads the TSV asset of that name from Resources and encrypts it with the single-asset
        // overload, which returns early when no asset is found.
        EncodeTextAssetsLocal(Resources.Load<TextAsset>("TSV/" + internalName));
        debug.text += "OnSuccess " + internalName + "\n";
        counter--;
    }

    public void OnFailure(string internalName)
    {
        counter--;
        debug.text += "OnFailure " + internalName + "\n"; 
    }

    public void SkipLoad()
	{
        SceneManager.LoadScene("Track_1_A");
	}

    public void EncodeTextAssetsLocal(TextAsset[] toEncode)
    {
        // Each non-null asset is encrypted to Data/Secure/<name>.txt under Application.dataPath,
        // and the hash of the encrypted text replaces any older entry of the same name. The hash
        // list is saved after each asset.
        Dictionary<string, object> hashList = LoadHashList();
        for (int i = 0; i < toEncode.Length; i++)
        {            
            if (toEncode[i] != null)
            {
                SimpleAes simpleAes = new SimpleAes();
                string encryptedString = simpleAes.Encrypt(toEncode[i].text);
                File.WriteAllText((Application.dataPath + "/Resources/Data/Secure/" + toEncode[i].name + ".txt"), encryptedString);
                if (!hashList.ContainsKey(toEncode[i].name))
                {
                    hashList.Add(toEncode[i].name, SHA256Encryption.SHA256HashString(encryptedString));
                }
                else
                {
                    hashList[toEncode[i].name] = SHA256Encryption.SHA256HashString(encryptedString);
                }
                SaveHashList(hashList);
            }
        }
    }
    public void EncodeTextAssetsLocal(TextAsset toEncode)
    {

        if (toEncode == null)
            return;
        Dictionary<string, object> hashList = LoadHashList();
        SimpleAes simpleAes = new SimpleAes();
        string encryptedString = simpleAes.Encrypt(toEncode.text);
        File.WriteAllText((Application.dataPath + "/Resources/Data/Secure/" + toEncode.name + ".txt"), encryptedString);
        if (!hashList.ContainsKey(toEncode.name))
        {
            hashList.Add(toEncode.name, SHA256Encryption.SHA256HashString(encryptedString));
        }
        else
        {
            hashList[toEncode.name] = SHA256Encryption.SHA256HashString(encryptedString);
            debug.text += "HasKey " + toEncode.name + "\n";
        }
        debug.text += "hashList.Count " + hashList.Count.ToString() + "\n";
        SaveHashList(hashList);
    }

    public void EncodeTextAssetsLocal(string name, string toEncode)
    {
        Dictionary<string, object> hashList = LoadHashList();
        SimpleAes simpleAes = new SimpleAes();
        string encryptedString = simpleAes.Encrypt(toEncode);
        // Unlike the TextAsset overloads, this one writes under Application.persistentDataPath.
        File.WriteAllText((Application.persistentDataPath + "/Resources/Data/Secure/" + name + ".txt"), encryptedString);
        if (!hashList.ContainsKey(name))
        {
            hashList.Add(name, SHA256Encryption.SHA256HashString(encryptedString));
        }
        else
        {
            hashList[name] = SHA256Encryption.SHA256HashString(encryptedString);
        }
        SaveHashList(hashList);
    }

    /// <summary>
    /// With no HashList asset an empty map is returned. Otherwise the asset text is decrypted and
    /// parsed as JSON into a name-to-hash map.
    /// </summary>
    private Dictionary<string, object> LoadHashList()
    {
        string tmp = null;
        TextAsset hashList = Resources.Load<TextAsset>("Data/Secure/HashList");
        if (hashList != null)
        {            
            try
            {
                SimpleAes simpleAes = new SimpleAes();
                tmp = simpleAes.Decrypt(hashList.text);

            }
            catch
            {
            }
            return JsonMapper.ToObject<Dictionary<string, object>>(tmp);
        }
        else
        {
            return new Dictionary<string, object>();
        }
    }

    private void SaveHashList(Dictionary<string, object> hashList)
    {
        // Serialises the map to JSON, encrypts it and overwrites HashList.txt at the path
        // LoadHashList loads through Resources.
        string tmp = JsonMapper.ToJson(hashList);
        SimpleAes simpleAes = new SimpleAes();
        string encryptedString = simpleAes.Encrypt(tmp);
        File.WriteAllText((Application.dataPath + "/Resources/Data/Secure/" + "HashList" + ".txt"), encryptedString);
    }
    private IEnumerator InfoTextCoroutine()
    {
        // Shows each of the five hint IDs for 3 real-time seconds, 15 seconds in all, then stays
        // on the last one.
        string[] infoTexts = new string[] { "loader_var1_1", "loader_var1_2", "loader_var1_3", "loader_var2_1", "loader_var2_2"};
        for (int i = 0; i < infoTexts.Length; i++)
        {
            infoText.Refresh(infoTexts[i]);
            yield return new WaitForSecondsRealtime(3f);
        }
    }
}
