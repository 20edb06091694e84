/*
 * Holds player statistics and settings as static fields backed by PlayerPrefsController keys. Each
 * counter property loads lazily: its getter reads storage when the cached value is zero, and its
 * setter stores the new value and writes it back at once. Load preloads eight of these counters,
 * and the rest are read on first access. Any write to AscendsCount also stamps the ascend time
 * with the server time, which AscendTime later returns. The start date is written once from the
 * server time and afterwards only shifted by SubtractStartTime.
 */
using UnityEngine;
using System;

public class PlayerDataController
{
    /// <summary>
    /// Storage key for the notifications toggle, which reads as on when never set.
    /// </summary>
    private const string notifKey = "NotificationsOnOff";

    private static int trophyCount;

    public static int TrophyCount
    {
        get
        {
            // Zero doubles as "not loaded", so a stored count of 0 is read from storage again on
            // every access, while any nonzero value stays cached.
            if (trophyCount == 0)
            {
                trophyCount = PlayerPrefsController.GetInt("TrophyCount", 0);
            }
            return trophyCount;
        }
        set
        {
            trophyCount = value;
            // The setter persists immediately, so callers need no separate save step.
            PlayerPrefsController.SetInt("TrophyCount", trophyCount);
        }
    }

    private static int defeatedOpponents;
    private static int defeatedBosses;
    private static int tapCount = 0;
    private static int skillUsedCount;
    private static int maxCards;
    private static int maxUniqueCards;
    private static int ascendsCount;
    private static int maxGP;
    private static int maxTournament;
    private static int maxRace;
    private static float nitroTimeCount;
    /// <summary>
    /// Filled by SetStartTime. SubtractStartTime shifts this cached value, so it must be set first.
    /// </summary>
    private static DateTime startTime;
    private static int totalBoostCount;

    private const string ascendTimeLabel = "LastTimeAscend";
    private static DateTime ascendTime;
    /// <summary>
    /// A flag is used here instead of a zero check because an empty key loads as DateTime.MinValue,
    /// so the value alone cannot show whether loading happened.
    /// </summary>
    private static bool ascendTimeLoad;

    public static DateTime AscendTime
    {
        get
        {
            // Reads storage once per session. Later writes through AscendsCount update the field
            // directly, so the cached value stays current.
            if(!ascendTimeLoad)
            {
                string temp = PlayerPrefsController.GetString(ascendTimeLabel, string.Empty);
                if (string.IsNullOrEmpty(temp))
                {
                    ascendTime = DateTime.MinValue;
                }
                else
                {
                    // Parses the text written with DateTime.ToString in the AscendsCount setter;
                    // both use the current culture's format.
                    ascendTime = DateTime.Parse(temp);
                }
                ascendTimeLoad = true;
            }
            return ascendTime;
        }
    }

    public static int TotalBoostCount
    {
        get
        {
            if (totalBoostCount == 0)
            {
                LoadtotalBoostCount();
            }
            return totalBoostCount;
        }
        set
        {
            totalBoostCount = value;
            SaveTotalBoostCount();
        }
    }

    public static void SaveTotalBoostCount()
    {
        PlayerPrefsController.SetInt("TotalBoostCount", totalBoostCount);
    }

    public static void LoadtotalBoostCount()
    {
        totalBoostCount = PlayerPrefsController.GetInt("TotalBoostCount", 0);
    }

    /// <summary>
    /// On the first call with no saved date, the server time becomes the start date and is saved.
    /// Later calls parse the saved date, so the start date changes only through SubtractStartTime.
    /// </summary>
    public static void SetStartTime()
    {
        string temp = PlayerPrefsController.GetString("StartDate", string.Empty);
        if (string.IsNullOrEmpty(temp))
        {
            // PlayfabManager.Instance must be ready the first time this runs, because it supplies
            // the start date.
            startTime = PlayfabManager.Instance.ServerTime;
            PlayerPrefsController.SetString("StartDate", startTime.ToString());
        }
        else
        {
            startTime = DateTime.Parse(temp);
        }
    }

    /// <summary>
    /// Moves the start date earlier by timeInSec and saves it; for example, 3600 shifts it back one
    /// hour, which lengthens any elapsed time measured from it.
    /// </summary>
    public static void SubtractStartTime(float timeInSec)
    {
        startTime = startTime.AddSeconds(-timeInSec);
        PlayerPrefsController.SetString("StartDate", startTime.ToString());
    }

    public static DateTime GetStartTime()
    {
        // Reloads from storage on every call, so the result reflects any earlier SubtractStartTime
        // save.
        SetStartTime();
        return startTime;
    }

    public static int DefeatedBosses
    {
        get
        {
            // Same zero-means-unloaded rule as the other counters; a real count of 0 triggers a
            // storage read each time.
            if (defeatedBosses == 0)
            {
                LoadDefeatedBosses();
            }
            return defeatedBosses;
        }
        set
        {
            defeatedBosses = value;
            SaveDefeatedBosses();
        }
    }

    public static void SaveDefeatedBosses()
    {
        PlayerPrefsController.SetInt("DefeatedBosses", defeatedBosses);
    }

    public static void LoadDefeatedBosses()
    {
        defeatedBosses = PlayerPrefsController.GetInt("DefeatedBosses", 0);
    }

    public static int MaxTournament
    {
        get
        {
            if (maxTournament == 0)
            {
                LoadMaxTournament();
            }
            return maxTournament;
        }
        set
        {
            maxTournament = value;
            SaveMaxTournament();
        }
    }

    public static void SaveMaxTournament()
    {
        PlayerPrefsController.SetInt("MaxTournament", maxTournament);
    }

    public static void LoadMaxTournament()
    {
        maxTournament = PlayerPrefsController.GetInt("MaxTournament", 0);
    }

    public static int MaxRace
    {
        get
        {
            if (maxRace == 0)
            {
                LoadMaxRace();
            }
            return maxRace;
        }
        set
        {
            maxRace = value;
            SaveMaxRace();
        }
    }

    public static void SaveMaxRace()
    {
        PlayerPrefsController.SetInt("MaxRace", maxRace);
    }

    public static void LoadMaxRace()
    {
        maxRace = PlayerPrefsController.GetInt("MaxRace", 0);
    }

    public static int TapCount
    {
        get
        {
            if (tapCount == 0)
            {
                LoadTapCount();
            }
            return tapCount;
        }
        set
        {
            tapCount = value;
            SaveTapCount();
        }
    }

    public static int DefeatedOpponents
    {
        get
        {
            if (defeatedOpponents == 0)
            {
                LoadDefeatedOpponents();
            }
            return defeatedOpponents;
        }
        set
        {
            defeatedOpponents = value;
            SaveDefeatedOpponents();
        }
    }

    public static int SkillUsedCount
    {
        get
        {
            if (skillUsedCount == 0)
            {
                LoadSkillUsedCount();
            }
            return skillUsedCount;
        }
        set
        {
            skillUsedCount = value;
            SaveSkillUsedCount();
        }
    }

    public static int MaxCards
    {
        get
        {
            if (maxCards == 0)
            {
                LoadMaxCards();
            }
            return maxCards;
        }
        set
        {
            maxCards = value;
            SaveMaxCards();
        }
    }

    public static int MaxUniqueCards
    {
        get
        {
            if (maxUniqueCards == 0)
            {
                LoadMaxUniqueCards();
            }
            return maxUniqueCards;
        }
        set
        {
            maxUniqueCards = value;
            SaveMaxUniqueCards();
        }
    }

    public static int AscendsCount
    {
        get
        {
            if (ascendsCount == 0)
            {
                LoadAscendsCount();
            }
            return ascendsCount;
        }
        set
        {
            ascendsCount = value;
            SaveAscendsCount();
            // Every write, not only an increase, records the current server time as the last
            // ascend. It then saves that time in the same text format that AscendTime parses.
            PlayerDataController.ascendTime = PlayfabManager.Instance.ServerTime;
            PlayerPrefsController.SetString(ascendTimeLabel, PlayerDataController.ascendTime.ToString());
        }
    }

    public static float NitroTimeCount
    {
        get
        {
            // Float counterpart of the zero check; a saved 0f is re-read from storage on each
            // access.
            if (nitroTimeCount == 0f)
            {
                LoadNitroTimeCount();
            }
            return nitroTimeCount;
        }
        set
        {
            nitroTimeCount = value;
            SaveNitroTimeCount();
        }
    }

    public static int MaxGP
    {
        get
        {
            if (maxGP == 0)
            {
                LoadMaxGP();
            }
            return maxGP;
        }
        set
        {
            maxGP = value;
            SaveMaxGP();
        }
    }

    public static void SaveMaxGP()
    {
        PlayerPrefsController.SetInt("MaxGP", maxGP);
    }

    public static void LoadMaxGP()
    {
        maxGP = PlayerPrefsController.GetInt("MaxGP", 0);
    }

    public static void SaveNitroTimeCount()
    {
        PlayerPrefsController.SetFloat("NitroTimeCount", nitroTimeCount);
    }

    public static void LoadNitroTimeCount()
    {
        // Stored as a float, unlike the other counters, so fractional seconds are kept.
        nitroTimeCount = PlayerPrefsController.GetFloat("NitroTimeCount", 0);
    }

    public static void SaveAscendsCount()
    {
        PlayerPrefsController.SetInt("AscendsCount", ascendsCount);
    }

    public static void LoadAscendsCount()
    {
        ascendsCount = PlayerPrefsController.GetInt("AscendsCount", 0);
    }

    public static void SaveMaxUniqueCards()
    {
        PlayerPrefsController.SetInt("MaxUniqueCards", maxUniqueCards);
    }

    public static void LoadMaxUniqueCards()
    {
        maxUniqueCards = PlayerPrefsController.GetInt("MaxUniqueCards", 0);
    }

    public static void SaveMaxCards()
    {
        PlayerPrefsController.SetInt("MaxCards", maxCards);
    }

    public static void LoadMaxCards()
    {
        maxCards = PlayerPrefsController.GetInt("MaxCards", 0);
    }

    public static void SaveTapCount()
    {
        PlayerPrefsController.SetInt("TapCount", tapCount);
    }

    public static void LoadTapCount()
    {
        tapCount = PlayerPrefsController.GetInt("TapCount", 0);
    }

    public static void SaveDefeatedOpponents()
    {
        PlayerPrefsController.SetInt("DefeatedOpponents", defeatedOpponents);
    }

    public static void LoadDefeatedOpponents()
    {
        defeatedOpponents = PlayerPrefsController.GetInt("DefeatedOpponents", 0);
    }

    public static void SaveSkillUsedCount()
    {
        PlayerPrefsController.SetInt("SkillUsedCount", skillUsedCount);
    }

    public static void LoadSkillUsedCount()
    {
        skillUsedCount = PlayerPrefsController.GetInt("SkillUsedCount", 0);
    }

    public static void SaveGameModeEnum(GameModeEnum gameModeEnum)
    {
        // Stored as the enum's underlying int, so a saved value maps back to whichever member has
        // that number.
        PlayerPrefsController.SetInt("PlayerDataController.GameModeEnum", (int)gameModeEnum);
    }

    public static GameModeEnum LoadGameModeEnum(GameModeEnum defaultgameModeEnum)
    {
        // The caller's default is returned when no mode has been saved yet.
        return (GameModeEnum)PlayerPrefsController.GetInt("PlayerDataController.GameModeEnum", (int)defaultgameModeEnum);
    }

    public static bool IsNotificationsOn()
    {
        // Notifications count as on until the player turns them off.
        return PlayerPrefsController.GetBool(notifKey, true);
    }

    public static void SetNotificationsStatus(bool value)
    {
        PlayerPrefsController.SetBool(notifKey, value);
    }

    /// <summary>
    /// Preloads eight counters; DefeatedBosses, MaxTournament, MaxRace, TotalBoostCount and
    /// TrophyCount still load on their first read.
    /// </summary>
    public static void Load()
    {
        LoadMaxGP();
        LoadNitroTimeCount();
        LoadAscendsCount();
        LoadMaxUniqueCards();
        LoadMaxCards();
        LoadTapCount();
        LoadDefeatedOpponents();
        LoadSkillUsedCount();
    }

    /// <summary>
    /// Both start as a default DateTime and are held in memory only; this class never saves them.
    /// </summary>
    public static DateTime purchaseTime = new DateTime();
    public static DateTime starterPackPurchaseTime = new DateTime();
}
