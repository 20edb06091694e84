/*
 * Keeps four currency balances (soft, premium, ascend, collect) on one lazily created instance,
 * along with stored maximums for soft and ascend. Each balance is loaded from UnitsDataController
 * on first read, falling back to a start amount. Each set writes the balance straight back to
 * storage and raises that currency's Action so listeners can refresh. Maximums are kept in
 * PlayerPrefsController and raised whenever a balance goes above them. Decreases of premium and
 * collect are logged with server time so the spending of the last 20 minutes can be summed, and
 * Clear drops every cached value so the next read reloads from storage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One logged balance change: the server time it was recorded and the amount; the shown callers
/// only log negative differences.
/// </summary>
public class TimeAmount
{
    public DateTime time;
    public BigNumber cash;

    public TimeAmount(DateTime date, BigNumber cash)
    {
        this.time = date;
        this.cash = cash;
    }
}

public class PlayerAmountController
{
    /// <summary>
    /// Created on first use of Instance; Clear dereferences it directly, so Instance must have been
    /// read before Clear is called.
    /// </summary>
    private static PlayerAmountController _instance;

    /// <summary>
    /// Seconds, compared against Time.realtimeSinceStartup in the soft notification throttle.
    /// </summary>
    private const float minUpdateTime = 0.5f;

    /// <summary>
    /// Null means not loaded yet: the property getters load on first read, and Clear sets them back
    /// to null to force a reload.
    /// </summary>
    private BigNumber? softAmountMax;
    private BigNumber? premiumAmountMax;
    private BigNumber? ascendAmountMax;
    private BigNumber? collectAmountMax;
    private BigNumber? softAmount;
    private BigNumber? premiumAmount;
    private BigNumber? ascendAmount;
    private BigNumber? collectAmount;

    /// <summary>
    /// Raised after the matching balance is set; SoftAction may be postponed by the throttle in the
    /// SoftAmount setter.
    /// </summary>
    public Action SoftAction;
    public Action CollectAction;
    public Action AscendAction;
    public Action PremiumAction;


    /// <summary>
    /// forceUpdate makes the next soft set notify at once; softDirty records a notification that
    /// was held back for UpdateSoftC to deliver.
    /// </summary>
    public bool forceUpdate = false;
    public float lastSoftUpdate = 0;
    private bool softDirty = false;

    private PlayerAmountController()
    {

    }

    /// <summary>
    /// Static, so they are shared by every instance and emptied only by Clear or trimmed by the Add
    /// methods.
    /// </summary>
    private static List<TimeAmount> premiumList = new List<TimeAmount>();
    private static List<TimeAmount> collectList = new List<TimeAmount>();

    public static void Clear()
    {
        _instance.softAmountMax = null;
        _instance.premiumAmountMax = null;
        _instance.ascendAmountMax = null;
        _instance.collectAmountMax = null;

        _instance.softAmount = null;
        _instance.premiumAmount = null;
        _instance.ascendAmount = null;
        _instance.collectAmount = null;

        premiumList.Clear();
        collectList.Clear();
    }

    public static PlayerAmountController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PlayerAmountController();
            }
            return _instance;
        }
    }

    public BigNumber AscendAmountMax
    {
        get
        {
            // Loads lazily, so the first read after Clear hits PlayerPrefsController; a missing
            // key yields a maximum of "0".
            if (!ascendAmountMax.HasValue)
            {
                LoadAscendMax();
            }
            return ascendAmountMax.Value;
        }
        set
        {
            ascendAmountMax = value;
            SaveAscendMax();
        }
    }

    public void SaveAscendMax()
    {
        // Reads through the getter, so an unloaded maximum is loaded before being written back.
        PlayerPrefsController.SetString("AscendMax", AscendAmountMax.GetSaveFormat());
    }

    public void LoadAscendMax()
    {
        string val = PlayerPrefsController.GetString("AscendMax", "0");
        ascendAmountMax = new BigNumber(val);
    }


    public BigNumber SoftAmountMax
    {
        get
        {
            if (!softAmountMax.HasValue)
            {
                LoadSoftMax();
            }
            return softAmountMax.Value;
        }
        set
        {
            softAmountMax = value;
            SaveSoftMax();
        }
    }

    public void SaveSoftMax()
    {
        PlayerPrefsController.SetString("SoftMax", SoftAmountMax.GetSaveFormat());
    }

    public void LoadSoftMax()
    {
        string val = PlayerPrefsController.GetString("SoftMax", "0");
        softAmountMax = new BigNumber(val);
    }

    public BigNumber SoftAmount
    {
        get
        {
            if (!softAmount.HasValue)
            {
                // The stored key falls back to the default start amount in save format when
                // nothing has been saved yet.
                softAmount = UnitsDataController.LoadBigNumber(UnitType.Soft, GetSoftDefaultAmount().GetSaveFormat());
            }
            return softAmount.Value;
        }
        set
        {
            if (!softAmount.HasValue)
            {
                softAmount = UnitsDataController.LoadBigNumber(UnitType.Soft, GetSoftDefaultAmount().GetSaveFormat());
            }
            // The value loaded just above is replaced here, so the setter's result does not depend
            // on what was stored.
            softAmount = value;
            UnitsDataController.SaveBigNumber(softAmount.Value, UnitType.Soft);
            // Raising the maximum goes through the SoftAmountMax setter, which persists it
            // immediately.
            if (softAmount > SoftAmountMax)
            {
                SoftAmountMax = softAmount.Value;
            }

            // Listeners are notified at once when forceUpdate is set or realtimeSinceStartup has
            // reached twice minUpdateTime (1 second); otherwise the change is only flagged.
            if (forceUpdate || Time.realtimeSinceStartup - minUpdateTime >= minUpdateTime)
            {
                forceUpdate = false;
                softDirty = false;
                lastSoftUpdate = Time.realtimeSinceStartup;
                if (SoftAction != null)
                {
                    SoftAction();
                }
            }
            else
            {
                // A set that was held back is delivered later by UpdateSoftC.
                softDirty = true;
            }
        }
    }

    /// <summary>
    /// Endless coroutine that checks once per frame; it only runs if some MonoBehaviour starts it
    /// with StartCoroutine.
    /// </summary>
    public System.Collections.IEnumerator UpdateSoftC()
    {
        while (true)
        {
            if (softDirty && Time.realtimeSinceStartup - minUpdateTime >= minUpdateTime)
            {
                forceUpdate = false;
                softDirty = false;
                lastSoftUpdate = Time.realtimeSinceStartup;
                if (SoftAction != null)
                {
                    SoftAction();
                }
            }

            yield return null;
        }
    }

    private BigNumber GetSoftDefaultAmount()
    {
        // Default soft balance is the start currency plus the ascend bonus of type maxCritNitro;
        // GetCollectDefaultAmount adds the same bonus.
        BigNumber output = StartParametersManager.GetStartSoftCurrency();
        output += AscendManager.GetAscendBonus(AscendType.maxCritNitro);
        return output;
    }

    public void ResetSoftValue()
    {
        // Rounded down before being stored; SoftAction is then raised again directly so listeners
        // refresh even if the setter held its notification back.
        SoftAmount = GetSoftDefaultAmount().FloorRoundedValue();
        SoftAction();
    }


    private void AddPremiumList(BigNumber cash)
    {
        // Both the logged time and the cutoff come from server time, so the 20-minute window does
        // not follow the device clock.
        DateTime dateTest = PlayfabManager.Instance.ServerTime;
        premiumList.Add(new TimeAmount(PlayfabManager.Instance.ServerTime, cash));
        dateTest = dateTest - new TimeSpan(0, 20, 0);
        // Trims at most one entry, the oldest, per call, and only when that entry is older than 20
        // minutes.
        if (premiumList[0].time < dateTest)
        {
            premiumList.RemoveAt(0);
        }
    }

    /// <summary>
    /// Sums entries whose time is within the last 20 minutes; older entries still in the list are
    /// skipped. Because only decreases are logged, the sum is zero or negative.
    /// </summary>
    public BigNumber GetLastMinutesPremiumCount()
    {
        DateTime dateTest = PlayfabManager.Instance.ServerTime;
        dateTest = dateTest - new TimeSpan(0, 20, 0);
        BigNumber count = 0;
        for (int i = premiumList.Count - 1; i >= 0; i--)
        {
            if (dateTest <= premiumList[i].time)
            {
                count += premiumList[i].cash;
            }
        }
        return count;
    }

    public BigNumber PremiumAmount
    {
        get
        {
            if (!premiumAmount.HasValue)
            {
                premiumAmount = UnitsDataController.LoadBigNumber(UnitType.Premium, GetPremiumDefaultAmount().GetSaveFormat());
            }
            return premiumAmount.Value;
        }
        set
        {
            // Reading PremiumAmount here loads the stored balance first. Example: a balance of 100
            // set to 70 gives dif = -30, which is logged; raising it to 120 logs nothing.
            BigNumber dif = value - PremiumAmount;
            if (dif < 0)
            {
                AddPremiumList(dif);
            }
            premiumAmount = value;
            UnitsDataController.SaveBigNumber(premiumAmount.Value, UnitType.Premium);

            if (PremiumAction != null)
            {
                PremiumAction();
            }
        }
    }

    private BigNumber GetPremiumDefaultAmount()
    {
        BigNumber output = StartParametersManager.GetStartPremiumCurrency();
        return output;
    }



    public BigNumber AscendAmount
    {
        get
        {
            if (!ascendAmount.HasValue)
            {
                ascendAmount = UnitsDataController.LoadBigNumber(UnitType.Ascend, GetAscendDefaultAmount().GetSaveFormat());
            }

            // The maximum is also raised on read, so a stored balance above the stored maximum
            // corrects the maximum the first time it is read.
            if (ascendAmount > AscendAmountMax)
            {
                AscendAmountMax = ascendAmount.Value;
            }

            return ascendAmount.Value;
        }
        set
        {
            ascendAmount = value;
            UnitsDataController.SaveBigNumber(ascendAmount.Value, UnitType.Ascend);

            if (ascendAmount > AscendAmountMax)
            {
                AscendAmountMax = ascendAmount.Value;
            }

            if (AscendAction != null)
            {
                AscendAction();
            }
        }
    }

    private BigNumber GetAscendDefaultAmount()
    {
        BigNumber output = StartParametersManager.GetStartAscendCurrency();
        return output;
    }


    /// <summary>
    /// Same trimming rule as AddPremiumList: one oldest entry at most, removed only if older than
    /// 20 minutes.
    /// </summary>
    private void AddCollectList(BigNumber cash)
    {
        DateTime dateTest = PlayfabManager.Instance.ServerTime;
        collectList.Add(new TimeAmount(PlayfabManager.Instance.ServerTime, cash));
        dateTest = dateTest - new TimeSpan(0, 20, 0);
        if (collectList[0].time < dateTest)
        {
            collectList.RemoveAt(0);
        }
    }

    /// <summary>
    /// Same 20-minute sum as GetLastMinutesPremiumCount, over the collect log.
    /// </summary>
    public BigNumber GetLastMinutesCollectCount()
    {
        DateTime dateTest = PlayfabManager.Instance.ServerTime;
        dateTest = dateTest - new TimeSpan(0, 20, 0);
        BigNumber count = 0;
        for (int i = collectList.Count - 1; i >= 0; i--)
        {
            if (dateTest <= collectList[i].time)
            {
                count += collectList[i].cash;
            }
        }
        return count;
    }

    public BigNumber CollectAmount
    {
        get
        {
            if (!collectAmount.HasValue)
            {
                collectAmount = UnitsDataController.LoadBigNumber(UnitType.Collect, GetCollectDefaultAmount().GetSaveFormat());
            }

            return collectAmount.Value;
        }
        set
        {
            // Only decreases are logged; collect has no stored maximum, unlike soft and ascend.
            BigNumber dif = value - CollectAmount;
            if (dif < 0)
            {
                AddCollectList(dif);
            }
            collectAmount = value;
            UnitsDataController.SaveBigNumber(collectAmount.Value, UnitType.Collect);

            if (CollectAction != null)
            {
                CollectAction();
            }
        }
    }

    private BigNumber GetCollectDefaultAmount()
    {
        BigNumber output = StartParametersManager.GetStartCollectCurrency();
        output += AscendManager.GetAscendBonus(AscendType.maxCritNitro);
        return output;
    }
}
