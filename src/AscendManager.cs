/*
 * Keeps the player's ascend upgrades in static state: which types are owned and at what level, the
 * order they were bought in, and a cached gold bonus. Levels and order are persisted through
 * PlayerPrefsController and mirrored in ownedAscends, and writes go to both before softBonus is
 * recomputed. Cost and bonus values come from AscendUpgradeContainer and
 * AscendParametersDataContainer, often at the stored level plus the Epic card level. Init must run
 * first. ASCEND_RESET turns stage progress into an ascend reward, resets run progress and reloads
 * the track scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AscendManager
{
    /// <summary>
    /// PlayerPrefs key under which the buy order is saved as ids joined by ';'.
    /// </summary>
    private const string orderLabel = "AscendOrder";

    /// <summary>
    /// Set by Init; ids 1 through this count are scanned and each is cast to AscendType.
    /// </summary>
    public static int AscendsMaxCount = 0;

    /// <summary>
    /// Reused list returned by GetAscends; each call clears and refills this same instance.
    /// </summary>
    private static List<AscendBase> ascends;
    /// <summary>
    /// Stored level per owned type, without Epic card levels; a type is absent until its level is
    /// above zero.
    /// </summary>
    private static Dictionary<AscendType, int> ownedAscends;
    /// <summary>
    /// Types in the order they were first bought; GetAscends lists ascends in this order.
    /// </summary>
    private static List<AscendType> ascendOrder;
    /// <summary>
    /// Sum of gold bonuses, cached by UpdateSoftBonus and read by GetSoftBonus.
    /// </summary>
    private static float softBonus = 0f;
    private static float costBonus = 0f;

    public static void Init()
    {
        // Must be set before LoadOwnedAscends, which scans ids up to this count.
        AscendsMaxCount = Enum.GetValues(typeof(AscendType)).Length;

        LoadAscendOrder();
        LoadOwnedAscends();
        // The containers load before UpdateSoftBonus because it reads gold bonus values from them.
        AscendParametersDataContainer.Instance.Load();
        AscendUpgradeContainer.Instance.Load();
        UpdateSoftBonus();
    }

    public static void LoadOwnedAscends()
    {
        // Clearing first lets repeat calls rebuild from saved data without Add hitting a duplicate
        // key.
        if (ownedAscends == null)
        {
            ownedAscends = new Dictionary<AscendType, int>();
        }
        else
        {
            ownedAscends.Clear();
        }
        for (int i = 1; i <= AscendsMaxCount; ++i)
        {
            int lv = PlayerPrefsController.GetInt("AscendUpgradeLv" + i, 0);
            // Only levels above zero count as owned, so a missing key, read as 0, leaves the type
            // out.
            if (lv > 0)
            {
                AscendType type = (AscendType) i;
                ownedAscends.Add(type, lv);
            }
        }
    }

    private static void RefreshOwnedAscends()
    {
        // Rebuilds the cache from the ascends list, so owned types missing from ascendOrder drop
        // out; a type repeated in the list would make Add throw.
        ownedAscends.Clear();
        for (int i = 0; i < ascends.Count; ++i)
        {
            ownedAscends.Add(ascends[i].type, ascends[i].upgradelv);
        }
    }

    public static float GetSoftBonus()
    {
        return softBonus;
    }

    private static void UpdateCostBonus()
    {
        costBonus = AscendManager.GetAscendBonus((int)AscendType.LessUpgradeCost);
    }

    internal static float GetAscendCostBonus()
    {
        return AscendManager.GetAscendBonus((int)AscendType.LessUpgradeCost);
    }

    public static void SaveAscendOrder()
    {
        // Each id is followed by ';', so order [3, 1] is saved as 3;1; with a trailing separator.
        string json = string.Empty;
        for (int i = 0; i < ascendOrder.Count; ++i)
        {
            json += ((int)ascendOrder[i]).ToString();
            json += ";";
        }
        PlayerPrefsController.SetString(orderLabel, json);
        PlayerPrefsController.SaveAll();
    }

    private static void LoadAscendOrder()
    {
        ascendOrder = new List<AscendType>();
        string o = PlayerPrefsController.GetString(orderLabel, string.Empty);
        // Splitting 3;1; gives three tokens, the last empty; stopping at Length - 1 skips it, and
        // an empty saved string yields no entries.
        string[] keys = o.Split(';');
        for (int i = 0; i < keys.Length - 1; ++i)
        {
            // Each token must be an integer; int.Parse throws on anything else.
            int key = int.Parse(keys[i]);
            ascendOrder.Add((AscendType)key);
        }
    }

    public static int GetAscendUpgradeLv(int id)
    {
        // Returns 0 both before LoadOwnedAscends has run and for types not owned.
        if (ownedAscends != null && ownedAscends.ContainsKey((AscendType)id))
        {
            return ownedAscends[(AscendType)id];
        }
        else
        {
            return 0;
        }
    }

    public static int GetMaxLevel(int id)
    {
        return AscendUpgradeContainer.Instance.GetMaxLevel(id) + 1;
    }

    /// <summary>
    /// Sums the gold bonus of each owned upgrade at its stored level plus its Epic card level.
    /// </summary>
    public static void UpdateSoftBonus()
    {
        softBonus = 0f;
        foreach(KeyValuePair<AscendType, int> v in ownedAscends)
        {
            // The Epic card level is added to the stored level.
            int lv = v.Value + CardManager.Instance.GetLevel(CardType.Epic, (int)v.Key);
            softBonus += GetAscendUpgradeBonusSoft((int)v.Key, lv);
        }
    }

    public static void SetAscendUpgradeLv(int id, int lv)
    {
        // Level 1 marks a first purchase, so the type is appended to the buy order only then;
        // later upgrades keep its position.
        if (lv == 1)
        {
            ascendOrder.Add((AscendType)id);
            SaveAscendOrder();
        }
        PlayerPrefsController.SetInt("AscendUpgradeLv" + id, lv);
        PlayerPrefsController.SaveAll();
        // The cache and softBonus are updated after the save, so GetAscendUpgradeLv and
        // GetSoftBonus reflect the new level at once.
        UpdateAscends(id, lv);
        UpdateSoftBonus();
    }

    public static void DeleteAscendUpgrade(int id)
    {
        // With the key gone, LoadOwnedAscends reads level 0 and no longer treats the type as
        // owned.
        PlayerPrefsController.DeleteKey("AscendUpgradeLv" + id);
        MIVEFEN.PlayFabPhotonPlugin.PlayerPrefsManager.Send(null);
    }

    public static BigNumber GetAscendCost(int id)
    {
        int lv = GetAscendUpgradeLv(id) - CardManager.Instance.GetLevel(CardType.Epic, id);// Attention on AscendUpgradeLv คือ lv เริ่มจาก 1
        return AscendUpgradeContainer.Instance.GetUpgradeCost(id, lv);
    }

    public static BigNumber GetAscendCost(int id, int lv)// Attention id index
    {
        return AscendUpgradeContainer.Instance.GetUpgradeCost(id, lv);
    }

    public static float GetAscendBonus(AscendType type)
    {
        int lv = GetAscendUpgradeLv((int)type);
        // An unowned type uses the table's level-0 value, with no Epic card levels added.
        if (lv == 0)
        {
            return AscendUpgradeContainer.Instance.GetUpgradeBonusValue((int)type, 0);
        }
        lv = lv + CardManager.Instance.GetLevel(CardType.Epic, (int)type);// Attention on AscendUpgradeLv คือ lv เริ่มจาก 1
        return AscendUpgradeContainer.Instance.GetUpgradeBonusValue((int)type, lv);
    }

    public static float GetAscendBonus(int id)
    {
        int lv = GetAscendUpgradeLv(id);
        if (lv == 0)
        {
            return AscendUpgradeContainer.Instance.GetUpgradeBonusValue(id, 0);
        }
        lv = lv + CardManager.Instance.GetLevel(CardType.Epic, id);// Attention on AscendUpgradeLv คือ lv เริ่มจาก 1
        return AscendUpgradeContainer.Instance.GetUpgradeBonusValue(id, lv);
    }

    public static float GetAscendBonus(int id, int lv)// Attention id index
    {
        return AscendUpgradeContainer.Instance.GetUpgradeBonusValue(id, lv);
    }

    public static float GetAscendUpgradeBonusSoft(int id)
    {
        int lv = GetAscendUpgradeLv(id) + CardManager.Instance.GetLevel(CardType.Epic, id);// Attention on AscendUpgradeLv คือ lv เริ่มจาก 1
        return AscendUpgradeContainer.Instance.GetUpgradeBonusGold(id, lv);
    }

    public static float GetAscendUpgradeBonusSoftForNextLevel(int id)
    {
        int lv = GetAscendUpgradeLv(id) + 1 + CardManager.Instance.GetLevel(CardType.Epic, id);// Attention on AscendUpgradeLv คือ lv เริ่มจาก 1
        return AscendUpgradeContainer.Instance.GetUpgradeBonusGold(id, lv);
    }

    public static float GetAscendUpgradeBonusSoft(int id, int lv)// Attention id index
    {
        return AscendUpgradeContainer.Instance.GetUpgradeBonusGold(id, lv);
    }

    public static bool GetNewAscendCost(out BigNumber ret)
    {
        // The price depends only on how many are owned: with 3 owned, the price at index 3 is
        // asked for. With all AscendsMaxCount owned it returns false and a default BigNumber.
        int id = GetOwnedAscendUpgradesIds().Count;
        if (id >= AscendsMaxCount)
        {
            ret = new BigNumber();
            return false;
        }

        ret = AscendParametersDataContainer.Instance.GetNewAscendCost(id);
        return true;
    }

    public static AscendBase GetAscendBaseById(int id)
    {
        AscendBase upgrade = new AscendBase();
        upgrade.upgradeid = id;
        upgrade.upgradelv = GetAscendUpgradeLv(id);
        // Cost and next values read the raw table at the stored level + 1 without Epic card
        // levels, while the current values include them.
        upgrade.ascendUpgradeCost = GetAscendCost(id, upgrade.upgradelv + 1);
        upgrade.currentBonus = GetAscendBonus(id);
        upgrade.currentSoftMultiplierBonus = AscendManager.GetAscendUpgradeBonusSoft(id);
        upgrade.nextBonus = GetAscendBonus(id, upgrade.upgradelv + 1);
        upgrade.nextSoftMultiplierBonus = GetAscendUpgradeBonusSoft(id, upgrade.upgradelv + 1);
        upgrade.type = (AscendType)id;
        return upgrade;
    }

    public static List<AscendBase> GetAscends()
    {
        if (ascends == null)
        {
            ascends = new List<AscendBase>();
        }
        else
        {
            ascends.Clear();
        }
        // Only types listed in ascendOrder with a level above zero are returned, in buy order;
        // RefreshOwnedAscends then makes the cache match this list.
        for (int i = 0; i < ascendOrder.Count; ++i)
        {
            AscendBase upgrade = AscendManager.GetAscendBaseById((int)ascendOrder[i]);
            if (upgrade.upgradelv > 0)
            {
                ascends.Add(upgrade);
            }
        }
        RefreshOwnedAscends();
        return ascends;
    }

    private static void UpdateAscends(int id, int lv)
    {
        // Adds the type if missing, so a first purchase also enters the cache.
        if (ownedAscends.ContainsKey((AscendType)id))
        {
            ownedAscends[(AscendType)id] = lv;
        }
        else
        {
            ownedAscends.Add((AscendType)id, lv);
        }
    }

    public static List<int> GetOwnedAscendUpgradesIds()
    {
        List<int> ids = new List<int>();

        // Every id from 1 to AscendsMaxCount is checked, so the list's count equals the number of
        // owned types.
        for (int i = 1; i <= AscendsMaxCount; ++i)
        {
            if (GetAscendUpgradeLv(i) != 0)
            {
                ids.Add(i);
            }
        }

        return ids;
    }

    public static List<int> GetNotOwnedAscendUpgradesIds()
    {
        List<int> ids = new List<int>();
        for (int i = 1; i <= AscendsMaxCount; ++i)
        {
            if (GetAscendUpgradeLv(i) == 0)
            {
                // SkipStages is never offered, even when not owned.
                if (i == (int)AscendType.SkipStages)//hardcode remove
                {
                    continue; 
                }
                
                ids.Add(i);
            }
        }
        return ids;
    }

    public static int GetRandomNotOwnedAscendUpgradesId()
    {
        List<int> ids = GetNotOwnedAscendUpgradesIds();
        if (ids.Count > 0)
        {
            // Random.Range with int arguments excludes the upper bound, so every listed id can be
            // picked; 0 is returned when none remain, a value outside the id range.
            return ids[UnityEngine.Random.Range(0, ids.Count)];
        }
        return 0;
    }

    public static bool CanBuyNewAscend()
    {
        // Checks currency against the price of the next slot, indexed by the owned count.
        int id = GetOwnedAscendUpgradesIds().Count;
        BigNumber cost = AscendParametersDataContainer.Instance.GetNewAscendCost(id);
        if (PlayerAmountController.Instance.AscendAmount >= cost)
        {
            return true;
        }
        return false;
    }

    public static int BuyNewAscend()
    {
        int id = GetOwnedAscendUpgradesIds().Count;
        BigNumber cost = AscendParametersDataContainer.Instance.GetNewAscendCost(id);
        List<int> notOwnedAscendUpgradeIds = GetNotOwnedAscendUpgradesIds();
        // Buys only when currency covers the price and a type is left; the type is picked at
        // random from the not-owned list, and 0 is returned when nothing is bought.
        if (PlayerAmountController.Instance.AscendAmount >= cost && notOwnedAscendUpgradeIds.Count > 0)
        {
            PlayerAmountController.Instance.AscendAmount -= cost;
            int random = notOwnedAscendUpgradeIds[UnityEngine.Random.Range(0, notOwnedAscendUpgradeIds.Count)];
            // SetAscendUpgradeLv with level 1 appends the type to the buy order and saves it.
            SetAscendUpgradeLv(random, 1);
            AscendTeamMemberItemsController.instance.AddAscendTeamMemberItem(random);
            SaveAscendOrder();
            return random;
        }
        return 0;
    }

    public static void AddAscend(AscendType type)
    {
        // Grants the type at level 1 without charging currency; an owned type is left unchanged.
        if (!ownedAscends.ContainsKey(type))
        {
            SetAscendUpgradeLv((int)type, 1);
            AscendTeamMemberItemsController.instance.AddAscendTeamMemberItem((int)type);
            SaveAscendOrder();
        }
    }

    public static bool CanUpgradeAscend(int id)
    {
        int lv = GetAscendUpgradeLv(id);
        BigNumber cost = AscendUpgradeContainer.Instance.GetUpgradeCost(id, lv + 1);
        if (PlayerAmountController.Instance.AscendAmount >= cost)
        {
            return true;
        }
        return false;
    }

    public static bool IsMaxUpgradeAscend(int id)
    {
        int lv = GetAscendUpgradeLv(id);
        // A zero cost for the next level is read as the maximum level.
        BigNumber cost = AscendUpgradeContainer.Instance.GetUpgradeCost(id, lv + 1);
        if (cost == 0)
        {
            return true;
        }
        return false;
    }

    public static AscendBase UpgradeAscend(int id)
    {
        int lv = GetAscendUpgradeLv(id);
        BigNumber cost = AscendUpgradeContainer.Instance.GetUpgradeCost(id, lv + 1);

        // The cost != 0 check stops a maxed ascend from being raised for free; either way a fresh
        // AscendBase is returned.
        if (PlayerAmountController.Instance.AscendAmount >= cost && cost != 0)
        {
            PlayerAmountController.Instance.AscendAmount -= cost;
            SetAscendUpgradeLv(id, lv + 1);
        }
        SaveAscendOrder();

        return GetAscendBaseById(id);
    }

    public static BigNumber GetAscendAllCosts(AscendType ascendID)
    {
        if (ownedAscends.ContainsKey(ascendID))
        {
            int lv = ownedAscends[ascendID];
            BigNumber cost = 0;
            // Sums table costs for levels 0 through lv - 1, then adds the new-ascend price at
            // index Count - 1, the price of the latest slot; for lv 2 it adds levels 0 and 1.
            for (int i = 0; i < lv; ++i)
            {
                cost += AscendUpgradeContainer.Instance.GetUpgradeCost((int)ascendID, i);
            }
            cost += AscendParametersDataContainer.Instance.GetNewAscendCost(ownedAscends.Count - 1);
            return cost;
        }
        return 0;
    }

    public static BigNumber GetAscendAllCosts(int ascendID)
    {
        if (ownedAscends.ContainsKey((AscendType)ascendID))
        {
            int lv = ownedAscends[(AscendType)ascendID];
            BigNumber cost = 0;
            // Here the loop includes lv, so lv 2 adds costs for levels 0, 1 and 2, plus the same
            // new-ascend price.
            for (int i = 0; i <= lv; ++i)
            {
                cost += AscendUpgradeContainer.Instance.GetUpgradeCost(ascendID, i);
            }
            cost += AscendParametersDataContainer.Instance.GetNewAscendCost(ownedAscends.Count - 1);

            return cost;
        }
        return 0;
    }

    public static BigNumber GetAscendSellPrice()
    {
        // Priced by the reroll premium cost at the current owned count.
        return AscendParametersDataContainer.Instance.GetRerollAscendPremiumCost(ownedAscends.Count);
    }

    public static void SellAscend(AscendType ascendID)
    {
        // Only the cache, buy order and saved level change here; no currency is given back.
        if (ownedAscends.ContainsKey(ascendID))
        {
            ownedAscends.Remove(ascendID);
        }
        // softBonus is recomputed right after removal so the sold type no longer counts.
        AscendManager.UpdateSoftBonus();
        for(int i = 0; i < ascendOrder.Count; ++i)
        {
            // Removes only the first matching entry.
            if (ascendOrder[i] == ascendID)
            {
                ascendOrder.RemoveAt(i);
                break;
            }
        }
        SaveAscendOrder();
        DeleteAscendUpgrade((int)ascendID);
    }

    public static float GetAscendBonusByType(AscendType type)
    {
        return AscendManager.GetAscendBonus((int)type);
    }

    public static void ShareAscend(int stageNum)
    {
        string message = string.Format("Ascend on stage: {0}", stageNum);
        // Adds cards drawn from an Iron box to the albums.
        BoxManager.Instance.AddCardsToAlbums(BoxManager.Instance.RandCardsFromBox(BoxType.Iron));        
    }

    public static void ASCEND_RESET()
    {
        UnityEngine.Object.Instantiate(GUIController.instance.loaderBlendPrefab);

        PerkManager.Instance.Add(PerkType.CarChange, 1);
        GameManager.gameModeEnum = GameModeEnum.Normal;

        GUIController.instance.skillButtons.ResetSkills();
        GUIController.instance.skillButtons.AscendReset();
        PlayerDataController.AscendsCount++;
        PlayerAmountController.Instance.ResetSoftValue();
        BasicUpgradeParametersManager.ResetBasicUpgradeParameters();
        SkillsManager.ResetSkills();
        BasicUpgradeSkillsManager.AscendReset();

        // The reward uses the stages finished before the current one and is read before
        // StagesManager.Reset runs below.
        BigNumber reward = AscendManager.CalculateAscendRewardByStages(StagesManager.LoadCurrentStage().stageNumber - 1);

        PlayerPrefsController.SetFloat("Ascend_Reward", reward.GetAmountFloat());

        // Best_stage only grows: it is overwritten only when the current stage is higher.
        if (PlayerPrefsController.GetInt("Best_stage", 0) < StagesManager.LoadCurrentStage().stageNumber)
        {
            PlayerPrefsController.SetInt("Best_stage", StagesManager.LoadCurrentStage().stageNumber);
        }
        PlayerPrefsController.SetInt("Stages_to_Ascend", StagesManager.LoadCurrentStage().stageNumber - 1);

        StagesManager.Reset();
        AdRewardController.Instance.BackFromPause();
        PlayerPrefsController.SaveAll();
        GameController.Instance.ascendSplash.gameObject.SetActive(true);

        // The scene is loaded last, after all values are saved.
        SceneManager.LoadScene("Track_1_A");
    }

    public static float GetAscendBonus()
    {
        return GetAscendBonusByType(AscendType.MoreAscendResource);
    }

    public static float GetGrandPrixBonus(int stages)
    {
        // Integer division counts full blocks of 50 stages: 120 stages give 2 ×
        // GrandPrixAscendMultiplier.
        return ((stages / 50) * StartParametersManager.GrandPrixAscendMultiplier());
    }

    public static float GetTournamentBonus(int stages)
    {
        // Counts every fifth stage minus 10 per full block of 50: for 120 stages, 24 − 20 = 4,
        // times TournamentAscendMultiplier.
        return ((stages / 5) - ((stages / 50) * 10f)) * StartParametersManager.TournamentAscendMultiplier();
    }

    public static BigNumber CalculateAscendRewardByStages(int stages)
    {
        BigNumber mockResource = 0;

        // Example: 120 stages, both multipliers 1 and an ascend bonus of 0.5 give (2 + 4) × 120 ×
        // 1.5 = 1080.
        mockResource += (double)((GetGrandPrixBonus(stages) + GetTournamentBonus(stages)) * stages * (1 + GetAscendBonus()));

        return mockResource;
    }
}
