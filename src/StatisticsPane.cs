/*
 * Fills the statistics screen with current bonuses, best progress and lifetime totals each time it
 * is shown. While open, it updates the play-time label once a second. SetBestRideStatistics starts
 * the TimeCount coroutine by name, and Close stops it by that same name. Show and Close also add
 * the pane to the GUI back queue and remove it.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class StatisticsPane : MonoBehaviour, IClose 
{
	public Text carUpgradesText;
	public Text performanceMultiplierText;
	public Text goldMultiplierText;
	public Text criticalBoostText;
	public Text gpText;
	public Text tournamentText;
	public Text raceText;
	public Text highestPerformance;
	public Text highestGoldtext;
	public Text driversBeatenText;
	public Text bossesBeatenText;
	public Text totalAscendsText;
	public Text totalClicksText;
	public Text cardsCollectedText;
	public Text ascendCollection;
	public Text playTimeText;
	public Text totalCriticalBoosText;

	public LocalizedLabel  GPName;

	void SetGPName()
	{
		// Leagues hold fifty races each, so MaxRace 50 gives league 1 and 51 gives league 2.
		// MaxRace 0 also gives league 1, because integer division truncates toward zero.
		int league = (PlayerDataController.MaxRace-1)/50;
		league++;
		string stringFormat = string.Format("main_league{0}_title", league);
		GPName.localizationId = stringFormat;
		GPName.Refresh();
	}

	public void Show()
	{
		gameObject.SetActive(true);
		SetCurrentStatistics();
		SetBestRideStatistics();
		SetLifeTimeStatistics();
		GUIController.instance.AddToBackQueue(gameObject);
		SetGPName();
	}
	
	public void Close()
	{
		StopCoroutine("TimeCount");
		gameObject.SetActive(false);
		GUIController.instance.RemoveFromBakcQueue();
	}

	void SetCurrentStatistics()
	{
		float criticalChance = StartParametersManager.GetCriticalNitroChance() + BasicUpgradeSkillsManager.GetAllBonus(BasicUpgradeSkillBonusType.CriticalNitroChance);
		// Crit chance is shown as stored. Gold and performance are fractions times 100, so a gold
		// bonus of 0.25 shows as 25%.
		criticalBoostText.text = string.Format("{0}%", criticalChance.ToString());

		carUpgradesText.text = BasicUpgradeParametersDataController.GetAllLevelsSum().ToString();

		float goldValue = AscendManager.GetSoftBonus() + BasicUpgradeSkillsManager.GetAllBonus(BasicUpgradeSkillBonusType.GoldDropped);
		goldMultiplierText.text = string.Format("{0}%", (goldValue * 100).ToString());

		float performanceValue = BasicUpgradeSkillsManager.GetAllBonus(BasicUpgradeSkillBonusType.AllPerformance) * 100;
		performanceMultiplierText.text = string.Format("{0}%", performanceValue.ToString());
	}

	void SetBestRideStatistics()
	{
		// Five races make a tournament, cycling through ten. MaxRace 23 gives tournament 23/5%10+1
		// = 5 and race 23%5+1 = 4. Showing the pane can also raise MaxTournament.
		int currenttournament = PlayerDataController.MaxRace / 5 % 10 + 1;
		if (currenttournament > PlayerDataController.MaxTournament)
		{
			PlayerDataController.MaxTournament = currenttournament;
		}
		tournamentText.text = currenttournament.ToString();
		raceText.text = ((PlayerDataController.MaxRace % 5) + 1).ToString();

		DateTime now = PlayfabManager.Instance.ServerTime;
		TimeSpan time = now - PlayerDataController.GetStartTime();
		// Server time minus the stored start, shown as days:hours:minutes:seconds with each part
		// padded to two digits.
		playTimeText.text = string.Format("{0}:{1}:{2}:{3}", time.Days.ToString("D2"), time.Hours.ToString("D2"), time.Minutes.ToString("D2"), time.Seconds.ToString("D2"));
		StartCoroutine("TimeCount");
	}

	void SetLifeTimeStatistics()
	{
		highestGoldtext.text = PlayerAmountController.Instance.SoftAmountMax.GetAmount();
		highestPerformance.text = PlayerGearScoreController.GearScoreAmountMax.GetAmount();
		driversBeatenText.text = PlayerDataController.DefeatedOpponents.ToString();
		bossesBeatenText.text = PlayerDataController.DefeatedBosses.ToString();
		totalAscendsText.text = PlayerDataController.AscendsCount.ToString();
		totalClicksText.text = PlayerDataController.TapCount.ToString();
		cardsCollectedText.text = CardManager.Instance.GetAllCardsCount().ToString();
		ascendCollection.text = PlayerAmountController.Instance.AscendAmountMax.GetAmount();
		totalCriticalBoosText.text = PlayerDataController.TotalBoostCount.ToString();
	}

	IEnumerator TimeCount()
	{
		while (true)
		{			
			DateTime now = PlayfabManager.Instance.ServerTime;
			TimeSpan time = now - PlayerDataController.GetStartTime();
			playTimeText.text = string.Format("{0}:{1}:{2}:{3}", time.Days.ToString("D2"), time.Hours.ToString("D2"), time.Minutes.ToString("D2"), time.Seconds.ToString("D2"));
			// Keeps looping until Close stops it or the object is deactivated.
			yield return new WaitForSeconds(1);
		}
	}
}
