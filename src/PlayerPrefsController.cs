/*
 * Caches player preferences in five typed dictionaries that are loaded on first access and written
 * back in bulk. Init decrypts one stored blob per type with ObscuredPrefs and parses it as JSON,
 * and every getter and setter runs Init first if needed. Setters change memory only and mark that
 * type dirty. SaveAll encrypts and stores just the dirty dictionaries, then calls SaveKeys once.
 * Each type is stored under a single key, so saving one value rewrites every value of that type.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using MIVEFEN.PlayFabPhotonPlugin;
using LitJson;

public class PlayerPrefsController : MonoBehaviour
{
    /// <summary>
    /// Shared 5000-character buffer reused by each Get*DictionaryJson call; a later call overwrites
    /// the buffer's content, though each string already returned stays intact.
    /// </summary>
    private static StringBuilder stringBuilder;

    /// <summary>
    /// False until Init runs; every accessor checks it so the stores are loaded lazily.
    /// </summary>
    private static bool initialized = false;

    /// <summary>
    /// Plain names of the five stored blobs; they are also the key passed to ObscuredPrefs when
    /// encrypting and decrypting each value.
    /// </summary>
    private readonly static string stringKey = "stringPrefs";
    private readonly static string intKey = "intPrefs";
    private readonly static string longKey = "longPrefs";
    private readonly static string boolKey = "boolPrefs";
    private readonly static string floatKey = "floatPrefs";

    private static Dictionary<string, string> stringList = new Dictionary<string, string>();
    private static Dictionary<string, int> intList = new Dictionary<string, int>();
    private static Dictionary<string, long> longList = new Dictionary<string, long>();
    private static Dictionary<string, bool> boolList = new Dictionary<string, bool>();
    private static Dictionary<string, float> floatList = new Dictionary<string, float>();


    /// <summary>
    /// Encrypted forms of the names above, set by Init and used as the storage keys in
    /// PlayerPrefsManager.
    /// </summary>
    private static string encryptedStringKey;
    private static string encryptedIntKey;
    private static string encryptedLongKey;
    private static string encryptedBoolKey;
    private static string encryptedFloatKey;

    /// <summary>
    /// Dirty flags set by the setters and DeleteKey, and cleared by SaveAll when that type is
    /// written.
    /// </summary>
    private static bool isStringDirty = false;
    private static bool isIntDirty = false;
    private static bool isLongDirty = false;
    private static bool isBoolDirty = false;
    private static bool isFloatDirty = false;

    /// <summary>
    /// Plain and encrypted key names are exposed for code outside this class; the encrypted ones
    /// are null until Init runs.
    /// </summary>
    public static string StringKey
    {
        get { return stringKey; }
    }

    public static string EncryptedStringKey
    {
        get { return encryptedStringKey; }
    }

    public static string IntKey
    {
        get { return intKey; }
    }

    public static string EncryptedIntKey
    {
        get { return encryptedIntKey; }
    }

    /// <summary>
    /// Can be called again: it rereads every blob and replaces the in-memory dictionaries, which
    /// drops any unsaved changes.
    /// </summary>
    public static void Init()
    {
        encryptedIntKey = ObscuredPrefs.EncryptKey(intKey);
        encryptedLongKey = ObscuredPrefs.EncryptKey(longKey);
        encryptedStringKey = ObscuredPrefs.EncryptKey(stringKey);
        encryptedBoolKey = ObscuredPrefs.EncryptKey(boolKey);
        encryptedFloatKey = ObscuredPrefs.EncryptKey(floatKey);
        stringBuilder = new StringBuilder(5000);

        string dictAsJson;
        // Each type follows the same steps: fetch the encrypted blob, decrypt it using the plain
        // name as key, parse the JSON, and use an empty dictionary if parsing gives null.
        dictAsJson = PlayerPrefsManager.Get(encryptedStringKey, string.Empty);
        stringList = JsonMapper.ToObject<Dictionary<string, string>>(ObscuredPrefs.DecryptStringValue(stringKey, dictAsJson, string.Empty));
        if (stringList == null)
        {
            stringList = new Dictionary<string, string>();
        }
        dictAsJson = PlayerPrefsManager.Get(encryptedIntKey, string.Empty);
        intList = JsonMapper.ToObject<Dictionary<string, int>>(ObscuredPrefs.DecryptStringValue(intKey, dictAsJson, string.Empty));
        if (intList == null)
        {
            intList = new Dictionary<string, int>();
        }
        dictAsJson = PlayerPrefsManager.Get(encryptedLongKey, string.Empty);
        longList = JsonMapper.ToObject<Dictionary<string, long>>(ObscuredPrefs.DecryptStringValue(longKey, dictAsJson, string.Empty));
        if (longList == null)
        {
            longList = new Dictionary<string, long>();
        }

        dictAsJson = PlayerPrefsManager.Get(encryptedBoolKey, string.Empty);
        boolList = JsonMapper.ToObject<Dictionary<string, bool>>(ObscuredPrefs.DecryptStringValue(boolKey, dictAsJson, string.Empty));
        if (boolList == null)
        {
            boolList = new Dictionary<string, bool>();
        }

        dictAsJson = PlayerPrefsManager.Get(encryptedFloatKey, string.Empty);
        floatList = JsonMapper.ToObject<Dictionary<string, float>>(ObscuredPrefs.DecryptStringValue(floatKey, dictAsJson, string.Empty));
        if (floatList == null)
        {
            floatList = new Dictionary<string, float>();
        }
        // Set last, after all five dictionaries exist.
        initialized = true;
    }

    /// <summary>
    /// Produces JSON by hand. RemoveLast drops the trailing comma, so an empty dictionary gives {}.
    /// </summary>
    public static string GetIntDictionaryJson()
    {
        var sb = stringBuilder;
        sb.ClearNew();
        sb.Append('{');
        foreach (var pair in intList)
        {
            // Entries with an empty or null key are left out of the output.
            if (string.IsNullOrEmpty(pair.Key)) { continue; }
            sb.Append('\"').Append(pair.Key).Append("\":");
            sb.Concat(pair.Value).Append(',');
        }
        sb.RemoveLast();
        sb.Append('}');
        return sb.ToString();
    }

    public static string GetStringDictionaryJson()
    {
        var sb = stringBuilder;
        sb.ClearNew();
        sb.Append('{');
        foreach (var pair in stringList)
        {
            // Unlike the other types, entries whose value is empty are also skipped.
            if (string.IsNullOrEmpty(pair.Value) || string.IsNullOrEmpty(pair.Key)) { continue; }
            sb.Append('\"').Append(pair.Key).Append("\":");
            sb.Append('\"').Append(pair.Value).Append("\",");
        }
        sb.RemoveLast();
        sb.Append('}');
        return sb.ToString();
    }

    public static string GetLongDictionaryJson()
    {
        var sb = stringBuilder;
        sb.ClearNew();
        sb.Append('{');
        foreach (var pair in longList)
        {
            if (string.IsNullOrEmpty(pair.Key)) { continue; }
            sb.Append('\"').Append(pair.Key).Append("\":");
            sb.Append(pair.Value).Append(',');
        }
        sb.RemoveLast();
        sb.Append('}');
        return sb.ToString();
    }

    public static string GetBoolDictionaryJson()
    {
        var sb = stringBuilder;
        sb.ClearNew();
        sb.Append('{');
        foreach (var pair in boolList)
        {
            if (string.IsNullOrEmpty(pair.Key)) { continue; }
            sb.Append('\"').Append(pair.Key).Append("\":");
            // Written as lowercase JSON literals.
            sb.Append(pair.Value == true ? "true" : "false").Append(',');
        }
        sb.RemoveLast();
        sb.Append('}');
        return sb.ToString();
    }

    public static string GetFloatDictionaryJson()
    {
        var sb = stringBuilder;
        sb.ClearNew();
        sb.Append('{');
        foreach (var pair in floatList)
        {
            if (string.IsNullOrEmpty(pair.Key)) { continue; }
            sb.Append('\"').Append(pair.Key).Append("\":");
            // The invariant culture keeps a dot as the decimal separator, so 1.5 is not written as
            // 1,5 under some locales.
            sb.Append(pair.Value.ToString(CultureInfo.InvariantCulture)).Append(',');
        }
        sb.RemoveLast();
        sb.Append('}');
        return sb.ToString();
    }

    /// <summary>
    /// SaveKeys runs after every dirty blob is set, and only when at least one was written in this
    /// call.
    /// </summary>
    public static void SaveAll()
    {
        if (!initialized)
        {
            Init();
        }
        bool changesSaved = false;
        if (isIntDirty)
        {
            changesSaved = true;
            isIntDirty = false;
            PlayerPrefsManager.Set(encryptedIntKey, ObscuredPrefs.EncryptStringValue(intKey, GetIntDictionaryJson()), false);
        }
        if (isFloatDirty)
        {
            changesSaved = true;
            isFloatDirty = false;
            PlayerPrefsManager.Set(encryptedFloatKey, ObscuredPrefs.EncryptStringValue(floatKey, GetFloatDictionaryJson()), false);
        }
        if (isBoolDirty)
        {
            changesSaved = true;
            isBoolDirty = false;
            PlayerPrefsManager.Set(encryptedBoolKey, ObscuredPrefs.EncryptStringValue(boolKey, GetBoolDictionaryJson()), false);
        }
        if (isStringDirty)
        {
            changesSaved = true;
            isStringDirty = false;
            // Strings and longs are serialized with JsonMapper.ToJson, while the other three types
            // use the hand-built JSON above.
            PlayerPrefsManager.Set(encryptedStringKey, ObscuredPrefs.EncryptStringValue(stringKey, JsonMapper.ToJson(stringList)), false);
        }
        if (isLongDirty)
        {
            changesSaved = true;
            isLongDirty = false;
            PlayerPrefsManager.Set(ObscuredPrefs.EncryptKey(longKey), ObscuredPrefs.EncryptStringValue(longKey, JsonMapper.ToJson(longList)), false);
        }
        if (changesSaved)
        {
            PlayerPrefsManager.SaveKeys();
        }
    }

    /// <summary>
    /// Adds or overwrites in memory only; nothing persists until SaveAll runs.
    /// </summary>
    public static void SetString(string key, string value)
    {
        if (!initialized)
        {
            Init();
        }
        if (stringList.ContainsKey(key))
        {
            stringList[key] = value;
        }
        else
        {
            stringList.Add(key, value);
        }
        isStringDirty = true;
    }
    /// <summary>
    /// Returns defaultValue only when the key is absent; a stored empty string is returned as it
    /// is.
    /// </summary>
    public static string GetString(string key, string defaultValue)
    {
        if (!initialized)
        {
            Init();
        }
        if (stringList.ContainsKey(key))
        {
            return stringList[key];
        }
        return defaultValue;
    }
    /// <summary>
    /// Each typed setter follows the SetString pattern for its own dictionary and dirty flag.
    /// </summary>
    public static void SetInt(string key, int value)
    {
        if (!initialized)
        {
            Init();
        }
        if (intList.ContainsKey(key))
        {
            intList[key] = value;
        }
        else
        {
            intList.Add(key, value);
        }
        isIntDirty = true;
    }

    /// <summary>
    /// Typed getters look only in their own dictionary, e.g. GetInt on a key stored with SetFloat
    /// returns the default.
    /// </summary>
    public static int GetInt(string key, int defaultValue)
    {
        if (!initialized)
        {
            Init();
        }
        if (intList.ContainsKey(key))
        {
            return intList[key];
        }
        return defaultValue;
    }

    public static void SetLong(string key, long value)
    {
        if (!initialized)
        {
            Init();
        }
        if (longList.ContainsKey(key))
        {
            longList[key] = value;
        }
        else
        {
            longList.Add(key, value);
        }
        isLongDirty = true;
    }

    public static long GetLong(string key, long defaultValue)
    {
        if (!initialized)
        {
            Init();
        }
        if (longList.ContainsKey(key))
        {
            return longList[key];
        }
        return defaultValue;
    }

    public static void SetBool(string key, bool value)
    {
        if (!initialized)
        {
            Init();
        }
        if (boolList.ContainsKey(key))
        {
            boolList[key] = value;
        }
        else
        {
            boolList.Add(key, value);
        }
        isBoolDirty = true;
    }
    /// <summary>
    /// A key never set returns defaultValue, e.g. the false that OpponentsController passes for the
    /// card tutorial flag until something sets it.
    /// </summary>
    public static bool GetBool(string key, bool defaultValue)
    {
        if (!initialized)
        {
            Init();
        }
        if (boolList.ContainsKey(key))
        {
            return boolList[key];
        }
        return defaultValue;
    }

    public static void SetFloat(string key, float value)
    {
        if (!initialized)
        {
            Init();
        }
        if (floatList.ContainsKey(key))
        {
            floatList[key] = value;
        }
        else
        {
            floatList.Add(key, value);
        }
        isFloatDirty = true;
    }

    public static float GetFloat(string key, float defaultValue)
    {
        if (!initialized)
        {
            Init();
        }
        if (floatList.ContainsKey(key))
        {
            return floatList[key];
        }
        return defaultValue;
    }

    /// <summary>
    /// A key can exist in several type dictionaries at once; it is removed from each one holding
    /// it, and only those types are marked dirty.
    /// </summary>
    public static void DeleteKey(string key)
    {
        if (!initialized)
        {
            Init();
        }
        if (stringList.ContainsKey(key))
        {
            isStringDirty = true;
            stringList.Remove(key);
        }

        if (intList.ContainsKey(key))
        {
            isIntDirty = true;
            intList.Remove(key);
        }

        if (longList.ContainsKey(key))
        {
            isLongDirty = true;
            longList.Remove(key);
        }

        if (boolList.ContainsKey(key))
        {
            isBoolDirty = true;
            boolList.Remove(key);
        }

        if (floatList.ContainsKey(key))
        {
            isFloatDirty = true;
            floatList.Remove(key);
        }
    }

    /// <summary>
    /// Deletes the five stored blobs, calls Send(null) on PlayerPrefsManager, wipes Unity
    /// PlayerPrefs and empties the dictionaries, so later getters return their defaults.
    /// </summary>
    public static void DeleteAll()
    {
        PlayerPrefsManager.Delete(encryptedStringKey);
        PlayerPrefsManager.Delete(encryptedIntKey);
        PlayerPrefsManager.Delete(encryptedLongKey);
        PlayerPrefsManager.Delete(encryptedBoolKey);
        PlayerPrefsManager.Delete(encryptedFloatKey);
        PlayerPrefsManager.Send(null);

        // This wipes every PlayerPrefs entry of the app, not only the five blobs.
        PlayerPrefs.DeleteAll();

        stringList.Clear();
        intList.Clear();
        longList.Clear();
        boolList.Clear();
        floatList.Clear();
    }
}
