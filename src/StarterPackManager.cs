/*
 * Decides when to offer a starter pack. Init loads purchased ids and pack data, starts a
 * once-per-second coroutine, restores the last shown index and start time, and re-shows the pack
 * button if that pack was not bought. On each tick, TryShowStarterPack scans packs in index order
 * and skips purchased ones. The first pack that passes every check in CheckConditions is shown,
 * and its index and time are saved. The counters and the purchase list are static, so every
 * instance shares them, and BuyStarterPack updates them from outside.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StarterPackManager : MonoBehaviour {
	/// <summary>
	/// Seconds counted by the coroutine since it started. It is never saved, so session timing
	/// restarts at zero.
	/// </summary>
	private static int timeCount = 0;
    /// <summary>
    /// The timeCount value at the last show. Zero means nothing has been shown in this run.
    /// </summary>
    private static int lastShow = 0;
    private static bool buyed = false;
    private const string lastStarterPackLabel = "LastStarterPack";
	private const string starterpackStartTimeLabel = "StarterPackStartTime";
    private const string buyedStaretrPacksLabel = "BuyedStarterPacks";
	public DateTime starterPackStartTime;
	private static int lastShowIndex;
	/// <summary>
	/// Saved as one string with entries joined by '|'.
	/// </summary>
	private static List<string> buyedStarterPacks = new List<string>();

	private void SaveLastStarterPackIndex(int index) {
		PlayerPrefsController.SetInt(lastStarterPackLabel, index);
	}

	public int LoadLastStarterPackIndex() {
		// Returns -1 when nothing was saved. Init treats a negative value as no pack shown.
		return PlayerPrefsController.GetInt(lastStarterPackLabel, -1);
	}

	public static void ClearBuyedStarterPacks() {
		buyedStarterPacks.Clear();
	}

	public void Init() {
		LoadBuyedStartePacks();
		StarterPackContainer.Instance.Load();

		StartCoroutine("TryShowStarterPackCoroutine");

		lastShowIndex = LoadLastStarterPackIndex();
		// If parsing fails, TryParse leaves starterPackStartTime at DateTime.MinValue. The value
		// was written with ServerTime.ToString.
		DateTime.TryParse(PlayerPrefsController.GetString(starterpackStartTimeLabel, string.Empty), out starterPackStartTime);
		if (lastShowIndex >= 0 && !PlayerPrefsController.GetBool(StarterPackContainer.Instance.GetStarterPack(lastShowIndex).iapID + "_bougth", false)) {
            ShowStarterPack();
        }
    }

	/// <summary>
	/// Appends to the list without clearing it first. An empty saved string splits into a single
	/// empty entry, and that entry is added too.
	/// </summary>
	private static void LoadBuyedStartePacks() {
		var temp = PlayerPrefsController.GetString(buyedStaretrPacksLabel, string.Empty);
		var buyedSp = temp.Split('|');
		for(int i = 0; i < buyedSp.Length; i++) {
			buyedStarterPacks.Add(buyedSp[i]);
		}
	}

	private static void SaveBuyedStarterPacks() {
		var temp = string.Empty;
		// The separator goes only between entries, so ["a","b"] is saved as "a|b".
		for(int i = 0; i < buyedStarterPacks.Count; i++) {
			temp += buyedStarterPacks[i];
			if(i < buyedStarterPacks.Count - 1) {
				temp += "|";
			}
		}
		PlayerPrefsController.SetString(buyedStaretrPacksLabel, temp);
	}

	public static bool StarterPackBuyed(string id) {
		for (int i = 0; i < buyedStarterPacks.Count; i++) {
			if(buyedStarterPacks[i] == id) {
				return true;
			}
		}
		return false;
	}

	private void ShowStarterPack() {
		GUIController.instance.starterPackButton.Init();
	}

	private bool SessionNumberCondition(StarterPackData starterPack, int index) {
		var sessionNumber = AdRewardController.Instance.GetSessionNumber();
		// The pack passes once the session number is reached or the requirement is zero. It must
		// also not be the last shown index, so the same pack is never chosen twice in a row.
		if (sessionNumber >= starterPack.sessionNumber || starterPack.sessionNumber == 0) {
			if (lastShowIndex != index) {
				return true;
			}
		}
		return false;
	}

	private bool SessionTimeCondition(StarterPackData starterPack) {
		// With sessionTime 120, this passes from the 120th tick on.
		if (timeCount >= starterPack.sessionTime || starterPack.sessionTime == 0) {
			return true;
		}
		return false;
	}

	private bool AscendNumberCondition(StarterPackData starterPack) {
		// The count must be exactly equal, not at least, so the pack is eligible only at that
		// ascend count.
		if (PlayerDataController.AscendsCount == starterPack.ascendNumber || starterPack.ascendNumber == 0) {
			return true;
		}
		return false;
	}

	private bool TimeAfterAscendCondition(StarterPackData starterPack) {
		var currTime = PlayfabManager.Instance.ServerTime;
        var ascTime = PlayerDataController.AscendTime;
        // ascendTime is in seconds. An ascend at 10:00 with ascendTime 3600 passes from 11:00
        // server time.
        ascTime += new TimeSpan(0, 0, starterPack.ascendTime);
        if (starterPack.ascendTime == 0 || ascTime <= currTime) {
			return true;
		}
		return false;
	}

	private bool PremiumTresholdCondition(StarterPackData starterPack) {
		// Strict less-than: the pack passes only while the balance is below the threshold.
		if (PlayerAmountController.Instance.PremiumAmount < starterPack.premiumTreshold || starterPack.premiumTreshold == 0) {
			return true;
		}
		return false;
	}

	private bool CollectTresholdCondition(StarterPackData starterPack) {
		if (PlayerAmountController.Instance.CollectAmount < starterPack.collectTreshold || starterPack.collectTreshold == 0) {
			return true;
		}
		return false;
	}

	private bool TimeAfterPurchaseCondition(StarterPackData starterPack) {
		var currTime = PlayfabManager.Instance.ServerTime;
        var purTime = PlayerDataController.purchaseTime;
        purTime += new TimeSpan(0, 0, starterPack.timeAfterPurchase);
        if (starterPack.timeAfterPurchase == 0 || purTime <= currTime) {
			return true;
		}
		return false;
	}

	private bool TimeAfterShowStarterpackCondition(StarterPackData starterPack) {
		// With lastShow 300 and a delay of 600, this passes from timeCount 900. It also passes
		// when nothing has been shown yet.
		var time = lastShow + starterPack.timeAfterShowStarterPack;
		if (starterPack.timeAfterShowStarterPack == 0 || time <= timeCount || lastShow == 0) {
			return true;
		}
		return false;
	}

	private bool LastTimeStarterPackPurchaseCondition(StarterPackData starterPack) {
		var currTime = PlayfabManager.Instance.ServerTime;
        var purTime = PlayerDataController.starterPackPurchaseTime;
        purTime += new TimeSpan(0, 0, starterPack.timeAfterPurchaseStarterPack);
        if (starterPack.timeAfterPurchaseStarterPack == 0 || purTime <= currTime) {
			return true;
		}
		return false;
	}

	private bool PremiumMinCondition(StarterPackData starterPack) {
		// The recent count is negated before the comparison. With a threshold of 100, a count of
		// -150 gives 150 and passes, while -50 gives 50 and fails.
		BigNumber minPremium = PlayerAmountController.Instance.GetLastMinutesPremiumCount()*(-1f);
		BigNumber tempPremium = starterPack.lastTimePremium;

		if(starterPack.lastTimePremium == 0 || tempPremium <= minPremium) {
			return true;
		}
		return false;
	}

	private bool CollectMinCondition(StarterPackData starterPack) {
		BigNumber minCollect = PlayerAmountController.Instance.GetLastMinutesCollectCount()*(-1f);
		BigNumber tempCollect = starterPack.lastTimeCollect;

		if(starterPack.lastTimeCollect == 0 || tempCollect <= minCollect) {
			return true;
		}
		return false;
	}

    /// <summary>
    /// The checks run in order and the first one that fails returns false. The saved bought flag,
    /// an already visible pack button and the car unlock rules are checked last.
    /// </summary>
    private bool CheckConditions(StarterPackData starterPack, int index) {

        if (!SessionNumberCondition(starterPack, index)) {
            return false;
        }

        if (!SessionTimeCondition(starterPack)) {
            return false;
        }

        if (!AscendNumberCondition(starterPack)) {
            return false;
        }

        if (!TimeAfterAscendCondition(starterPack)) {
            return false;
        }

        if (!PremiumTresholdCondition(starterPack)) {
            return false;
        }

		if (!CollectTresholdCondition(starterPack)) {
			return false;
		}

		if (!PremiumMinCondition(starterPack)) {
			return false;
		}

		if (!CollectMinCondition(starterPack)) {
			return false;
		}

		if (!TimeAfterPurchaseCondition(starterPack)) {
            return false;
        }

        if (!LastTimeStarterPackPurchaseCondition(starterPack)) {
            return false;
        }

		if (!TimeAfterShowStarterpackCondition(starterPack)) {
			return false;
		}

		if (PlayerPrefsController.GetBool($"{starterPack.iapID}_bougth", false)) {
            return false;
        }

		if(GUIController.instance.starterPackButton.gameObject.activeSelf) {
			return false;
		}

        //starter cars packs
        if ("starter_car_1" == starterPack.iapID) {
            // starter_car_1 is skipped once car 3 or car 6 is unlocked. starter_car_2 is skipped
            // once car 6 is unlocked.
            if (CarManager.Instance.IsCarUnlock(3) || CarManager.Instance.IsCarUnlock(6)) {
                return false;
            }
        }

        if ("starter_car_2" == starterPack.iapID) {
            if (CarManager.Instance.IsCarUnlock(6)) {
                return false;
            }
        }

        return true;
    }

    private bool TryShowStarterPack() {
        int count = StarterPackContainer.Instance.GetStarterPacksCount();
        // The lowest eligible index wins, so pack order in the container sets priority.
        for (int i = 0; i < count; i++) {
            StarterPackData starterPack = StarterPackContainer.Instance.GetStarterPack(i);

            if (StarterPackBuyed(starterPack.iapID)) {
                continue;
            }

			if (CheckConditions(starterPack, i)) {
				// The start time and index are saved so Init can restore the offer after a
				// restart. lastShow and buyed restart the show timing for this run.
				PlayerPrefsController.SetString(starterpackStartTimeLabel, PlayfabManager.Instance.ServerTime.ToString());
				starterPackStartTime = PlayfabManager.Instance.ServerTime;
				SaveLastStarterPackIndex(i);
				GUIController.instance.ShowStarterPack(i);
				lastShowIndex = i;
				lastShow = timeCount;
				buyed = false;
				return true;
			}
		}
		return false;
	}

    /// <summary>
    /// Marks the last offer as bought and saves the list at once. The id is added even if it is
    /// already in the list.
    /// </summary>
    public static void BuyStarterPack(string id) {
        buyed = true;
        buyedStarterPacks.Add(id);
        StarterPackManager.SaveBuyedStarterPacks();
    }

    private bool CanColectStarterPack() {
		// Example: with lastShow 100 and activeTime 60, this is true up to timeCount 159, as long
		// as nothing was bought.
		if(!buyed && lastShow > 0) {
			var time = timeCount - lastShow;
			if(time < StarterPackContainer.Instance.GetStarterPack(lastShowIndex).activeTime) {
				return true;
			}
		}
		return false;
	}

	private IEnumerator TryShowStarterPackCoroutine() {
		while (true){
            // The counter is increased before the wait, so the first check runs after one second
            // with timeCount at 1. The loop runs as long as the coroutine does.
            timeCount++;
            yield return new WaitForSeconds(1);
			if(TryShowStarterPack()) {
			}
		}
	}
}
