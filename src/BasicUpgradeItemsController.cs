/*
 * Builds and manages the list of basic-upgrade rows. Init creates one row per BasicUpgradeType in
 * enum order, so list index i matches the type cast from i, and only rows up to the first unbought
 * upgrade are shown. A multiplier (x1, x10, x100, max) sets how many levels a purchase targets:
 * UpdateBasicUpgradeCost gives each row the parameter for that target, and MaxLevel
 * binary-searches the largest affordable count for max. Show subscribes refresh handlers to
 * currency, skill, card and achievement events and Close removes the same ones, so the two must
 * stay paired.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BasicUpgradeItemsController : MenuObject
{
	public static BasicUpgradeItemsController instance;
	public LocalizedLabel UpgradeMultiplierInfo;
	public GameObject prefabBasicUpgradeItem;
	public VerticalLayoutGroup verticalLayoutGroup;
	public TextManager softValue;
	public ScrollRect scroll;
	private UpgradeMultiplierEnum upgradeMultiplierEnum = UpgradeMultiplierEnum.x1;
	/// <summary>
	/// Index i holds the row for (BasicUpgradeType)i, as Init builds it.
	/// </summary>
	private List<BasicUpgradeItem> BasicUpgradeItemsList = new List<BasicUpgradeItem>();

	public BasicUpgradeItem GetBasicUpgradeItem(int index)
	{
		// An index outside the list throws ArgumentOutOfRangeException.
		return BasicUpgradeItemsList[index];
	}

	private void Awake()
	{
		instance = this;
	}

	public override void Close()
	{
		base.Close();
		// New delegates for the same methods remove the handlers added in Show.
		PlayerAmountController.Instance.SoftAction -= new System.Action(RefreshUpgradeButtons);
		PlayerAmountController.Instance.SoftAction -= new System.Action(RefreshSoftValue);
		BasicUpgradeSkillsManager.onSkillChanged -= new System.Action(UpdateGearScoreBonus);
		CardManager.Instance.RefreshAction -= new System.Action<bool>(OnCardRefresh);
		AchievmentManager.onAchievementsChanged -= new System.Action(UpdateGearScoreBonus);
		DisableButtonEffects();
	}

	private void OnCardRefresh(bool obj)
	{
		foreach (BasicUpgradeItem current in BasicUpgradeItemsList)
		{
			current.UpdateCardBonuses();
		}
	}

	private void DisableButtonEffects()
	{
		for (int i = 0; i < BasicUpgradeItemsList.Count; i++)
		{
			// Shown rows form a prefix of the list, so the first inactive row ends the loop.
			if (!BasicUpgradeItemsList[i].gameObject.activeInHierarchy)
			{
				break;
			}
			BasicUpgradeItemsList[i].OnHide();
		}
	}

	public void RefreshUpgradeButtons()
	{
		// Costs are updated first, so each button compares against the new target.
		UpdateBasicUpgradeCost();
		for (int i = 0; i < BasicUpgradeItemsList.Count; i++)
		{
			BasicUpgradeItemsList[i].RefreshBuyButton();
			// A row above level 0 reveals the next row, and the loop stops at the first unbought
			// row. With levels 3, 1, 0, 0, rows 0 to 2 are refreshed and shown and row 3 stays
			// hidden.
			if (BasicUpgradeParametersManager.GetUpgradeLv((BasicUpgradeType)i) > 0 && i + 1 < BasicUpgradeItemsList.Count)
			{
				if (!BasicUpgradeItemsList[i + 1].gameObject.activeSelf)
				{
					BasicUpgradeItemsList[i + 1].gameObject.SetActive(true);
				}
			}
			else
				break;
		}
	}

	public void RefreshSoftValue()
	{
		softValue.SetText(string.Format("{0}  {1}", "{0}", PlayerAmountController.Instance.SoftAmount.GetAmount()), IconIndex.Cash);
	}

	public void Init()
	{
		// Reserves transform capacity for the rows added as children below.
		verticalLayoutGroup.transform.hierarchyCapacity = 400;
		bool firstUnboughtShown = false;
		for (int i = 0; i < System.Enum.GetNames(typeof(BasicUpgradeType)).Length; i++)
		{
			GameObject itemObject = Instantiate<GameObject>(prefabBasicUpgradeItem);
			RectTransform itemRect = itemObject.GetComponent<RectTransform>();
			itemRect.SetParent(verticalLayoutGroup.transform);
			itemObject.transform.localScale = new Vector3(1f, 1f, 1f);
			BasicUpgradeItem item = itemObject.GetComponent<BasicUpgradeItem>();
			item.controller = this;
			BasicUpgradeItemsList.Add(item);
			int upgradeLv = BasicUpgradeParametersManager.GetUpgradeLv((BasicUpgradeType)i);
			// Each row starts with its current level and the level the multiplier points to.
			item.Init(BasicUpgradeParametersManager.GetBasicUpgradeParameterByLv((BasicUpgradeType)i, upgradeLv), BasicUpgradeParametersManager.GetBasicUpgradeParameterByLv((BasicUpgradeType)i, upgradeLv + (int)upgradeMultiplierEnum));
			// Only the first unbought upgrade is shown; later unbought rows start hidden until
			// RefreshUpgradeButtons reveals them.
			if (BasicUpgradeParametersManager.GetUpgradeLv((BasicUpgradeType)i) == 0)
			{
				if (firstUnboughtShown)
				{
					item.gameObject.SetActive(false);
				}
				else
				{
					firstUnboughtShown = true;
				}
			}
		}
		RefreshUpgradeButtons();
		RefreshSoftValue();
	}

	public void UpdateGearScoreBonus()
	{
		foreach (BasicUpgradeItem current in BasicUpgradeItemsList)
		{
			current.UpdateBonuses();
		}
	}

	public void SwitchUpgradeMultiplier()
	{
		// Cycles x1, x10, x100, max, then back to x1.
		switch (upgradeMultiplierEnum)
		{
		case UpgradeMultiplierEnum.x1:
			upgradeMultiplierEnum = UpgradeMultiplierEnum.x10;
			break;
		case UpgradeMultiplierEnum.x10:
			upgradeMultiplierEnum = UpgradeMultiplierEnum.x100;
			break;
		case UpgradeMultiplierEnum.x100:
			upgradeMultiplierEnum = UpgradeMultiplierEnum.max;
			break;
		case UpgradeMultiplierEnum.max:
			upgradeMultiplierEnum = UpgradeMultiplierEnum.x1;
			break;
		}
		// The key uses the enum name, for example basicupgrades_multiplier_x10.
		UpgradeMultiplierInfo.localizationId = string.Format("basicupgrades_multiplier_{0}", upgradeMultiplierEnum.ToString());
		UpgradeMultiplierInfo.Refresh();
		RefreshUpgradeButtons();
	}

	private int MaxLevel(BasicUpgradeItem basicUpgrade)
	{
		// Finds the largest number of levels ahead, up to about 1000, that CanBuyLevel accepts. It
		// assumes every smaller count is also affordable.
		int maxLevels = 1000;
		int step = maxLevels;
		int levels = maxLevels;
		int result = 1;
		bool searching = true;
		bool lastStep = false;
		int stepsLeft = 1;
		float range = maxLevels;
		// Halving 1000 down to at most 1 leaves stepsLeft at 11, then 12 after the +1; this caps
		// the loop.
		while (range > 1f)
		{
			range /= 2f;
			stepsLeft++;
		}
		stepsLeft += 1;
		BigNumber softAmount = PlayerAmountController.Instance.SoftAmount;
		while (searching && stepsLeft > 0)
		{
			// Steps run 500, 250, 125, 63, 32, 16, 8, 4, 2, 1, and one more probe follows once
			// step 1 is reached. With 300 affordable, the probes are 1000 no, 500 no, 250 yes, 375
			// no, 312 no, 280 yes, 296 yes, 304 no, 300 yes, 302 no and 301 no, which returns 300.
			step = Mathf.Clamp(Mathf.CeilToInt(step / 2f), 1, maxLevels);
			// CanBuyLevel stores each valid probed parameter on the row.
			if (basicUpgrade.CanBuyLevel(softAmount, BasicUpgradeParametersManager.GetBasicUpgradeParameterByLv(basicUpgrade.basicUpgradeType, basicUpgrade.basicUpgradeParameter.lv + levels)))
			{
				result = levels;
				levels += step;
			}
			else
			{
				levels -= step;
			}
			if (lastStep)
			{
				searching = false;
			}
			if (step == 1)
			{
				lastStep = true;
			}
			stepsLeft--;
		}
		// The result is at least 1 and stays 1 when nothing is affordable.
		if (result == 0)
			return 1;
		else
			return result;
	}

	public void UpdateBasicUpgradeCost()
	{
		// The enum value is the level count; under max it is recomputed for each row.
		int levelsToBuy = (int)upgradeMultiplierEnum;
		foreach (BasicUpgradeItem current in BasicUpgradeItemsList)
		{
			if (upgradeMultiplierEnum == UpgradeMultiplierEnum.max)
			{
				levelsToBuy = MaxLevel(current);
			}
			// Clears the cached button states so RefreshBuyButton redraws with the new price.
			current.ResetButtonState();
			current.UpdateValues(BasicUpgradeParametersManager.GetBasicUpgradeParameterByLv(current.basicUpgradeType, current.basicUpgradeParameter.lv + levelsToBuy));
			// Stops after the first unbought upgrade, matching the rows that are shown.
			if (BasicUpgradeParametersManager.GetUpgradeLv(current.basicUpgradeType) == 0)
			{
				break;
			}
		}
	}

	public UpgradeMultiplierEnum GetUpgradeMultiplierEnum()
	{
		return upgradeMultiplierEnum;
	}

	public void BuyUpgrade(BasicUpgradeItem basicUpgradeItem)
	{
		// Buys the target stored on the row, then builds the next target from the new level with
		// the current multiplier.
		BasicUpgradeParametersManager.BuyUpgrade(basicUpgradeItem.basicUpgradeParameterToBuy);
		BasicUpgradeType basicUpgradeType = basicUpgradeItem.basicUpgradeType;
		int levelsToBuy = (int)upgradeMultiplierEnum;
		if (upgradeMultiplierEnum == UpgradeMultiplierEnum.max)
		{
			levelsToBuy = MaxLevel(basicUpgradeItem);
		}
		int upgradeLv = BasicUpgradeParametersManager.GetUpgradeLv(basicUpgradeType);
		BasicUpgradeParameter currentParameter = BasicUpgradeParametersManager.GetBasicUpgradeParameterByLv(basicUpgradeType, upgradeLv);
		BasicUpgradeParameter parameterToBuy = BasicUpgradeParametersManager.GetBasicUpgradeParameterByLv(basicUpgradeType, upgradeLv + levelsToBuy);
		basicUpgradeItem.UpdateBasicUpgradeItem(currentParameter, parameterToBuy);
	}

	private BasicUpgradeItem GetBasicUpgradeItemByBasicUpgradeType(BasicUpgradeType basicUpgradeType)
	{
		foreach (BasicUpgradeItem current in BasicUpgradeItemsList)
		{
			if (current.basicUpgradeType == basicUpgradeType)
			{
				return current;
			}
		}
		// Returns null when no row has the type.
		return null;
	}

	public void BoughtBasicUpgradeItem(BasicUpgradeType type)
	{
	}

	public override void Show()
	{
		base.Show();
		// Bonuses are recomputed before the buttons, so prices and gains use current multipliers.
		UpdateGearScoreBonus();
		RefreshUpgradeButtons();
		RefreshSoftValue();
		// The matching removals are in Close.
		PlayerAmountController.Instance.SoftAction += new System.Action(RefreshUpgradeButtons);
		PlayerAmountController.Instance.SoftAction += new System.Action(RefreshSoftValue);
		BasicUpgradeSkillsManager.onSkillChanged += new System.Action(UpdateGearScoreBonus);
		CardManager.Instance.RefreshAction += new System.Action<bool>(OnCardRefresh);
		AchievmentManager.onAchievementsChanged += new System.Action(UpdateGearScoreBonus);
	}
}
