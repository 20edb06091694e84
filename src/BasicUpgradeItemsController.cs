using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds and drives the list of upgrade rows and the shared ×1/×10/×100/max multiplier.
/// </summary>
public class BasicUpgradeItemsController : MenuObject
{
	public static BasicUpgradeItemsController instance;
	public LocalizedLabel UpgradeMultiplierInfo;
	public GameObject prefabBasicUpgradeItem;
	public VerticalLayoutGroup verticalLayoutGroup;
	public TextManager softValue;
	public ScrollRect scroll;
	private UpgradeMultiplierEnum upgradeMultiplierEnum = UpgradeMultiplierEnum.x1;
	private List<BasicUpgradeItem> BasicUpgradeItemsList = new List<BasicUpgradeItem>();

	public BasicUpgradeItem GetBasicUpgradeItem(int index)
	{
		return BasicUpgradeItemsList[index];
	}

	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Unsubscribes everything Show subscribed, so events do not pile up over repeated opens.
	/// </summary>
	public override void Close()
	{
		base.Close();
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

	/// <summary>
	/// Rows are revealed in order, so the first inactive row ends the loop.
	/// </summary>
	private void DisableButtonEffects()
	{
		for (int i = 0; i < BasicUpgradeItemsList.Count; i++)
		{
			if (!BasicUpgradeItemsList[i].gameObject.activeInHierarchy)
			{
				break;
			}
			BasicUpgradeItemsList[i].OnHide();
		}
	}

	/// <summary>
	/// Each row with level above 0 reveals the next one; the loop stops at the first level-0 row,
	/// leaving later rows hidden.
	/// </summary>
	public void RefreshUpgradeButtons()
	{
		UpdateBasicUpgradeCost();
		for (int i = 0; i < BasicUpgradeItemsList.Count; i++)
		{
			BasicUpgradeItemsList[i].RefreshBuyButton();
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
		// Reserves hierarchy space for all rows at once, to avoid growing while they are added.
		verticalLayoutGroup.transform.hierarchyCapacity = 400;
		bool flag = false;
		for (int i = 0; i < System.Enum.GetNames(typeof(BasicUpgradeType)).Length; i++)
		{
			GameObject gameObject = Instantiate<GameObject>(prefabBasicUpgradeItem);
			RectTransform component = gameObject.GetComponent<RectTransform>();
			component.SetParent(verticalLayoutGroup.transform);
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			BasicUpgradeItem component2 = gameObject.GetComponent<BasicUpgradeItem>();
			component2.controller = this;
			BasicUpgradeItemsList.Add(component2);
			int upgradeLv = BasicUpgradeParametersManager.GetUpgradeLv((BasicUpgradeType)i);
			// The target level is the current level plus the multiplier's numeric value.
			component2.Init(BasicUpgradeParametersManager.GetBasicUpgradeParameterByLv((BasicUpgradeType)i, upgradeLv), BasicUpgradeParametersManager.GetBasicUpgradeParameterByLv((BasicUpgradeType)i, upgradeLv + (int)upgradeMultiplierEnum));
			// Only the first unbought upgrade is shown; further level-0 rows start hidden.
			if (BasicUpgradeParametersManager.GetUpgradeLv((BasicUpgradeType)i) == 0)
			{
				if (flag)
				{
					component2.gameObject.SetActive(false);
				}
				else
				{
					flag = true;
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
		UpgradeMultiplierInfo.localizationId = string.Format("basicupgrades_multiplier_{0}", upgradeMultiplierEnum.ToString());
		UpgradeMultiplierInfo.Refresh();
		RefreshUpgradeButtons();
	}

	/// <summary>
	/// Binary search for the largest count of levels affordable now, in 1..1000, stepping by
	/// halves: 500, 250, ... down to 1.
	/// </summary>
	private int MaxLevel(BasicUpgradeItem basicUpgrade)
	{
		int num = 1000;
		int num2 = num;
		int num3 = num;
		int result = 1;
		bool flag = true;
		bool flag2 = false;
		int num4 = 1;
		float num5 = (float)num;
		// Counts about log2(1000) steps, plus margin, as the search's iteration limit.
		while (num5 > 1f)
		{
			num5 /= 2f;
			num4++;
		}
		num4 += 1;
		BigNumber softAmount = PlayerAmountController.Instance.SoftAmount;
		while (flag && num4 > 0)
		{
			num2 = Mathf.Clamp(Mathf.CeilToInt((float)num2 / 2f), 1, num);
			if (basicUpgrade.CanBuyLevel(softAmount, BasicUpgradeParametersManager.GetBasicUpgradeParameterByLv(basicUpgrade.basicUpgradeType, basicUpgrade.basicUpgradeParameter.lv + num3)))
			{
				result = num3;
				num3 += num2;
			}
			else
			{
				num3 -= num2;
			}
			// Once the step reaches 1, one more probe is made and then the search ends.
			if (flag2)
			{
				flag = false;
			}
			if (num2 == 1)
			{
				flag2 = true;
			}
			num4--;
		}
		// At least one level is always returned, even when none is affordable.
		if (result == 0)
			return 1;
		else
			return result;
	}

	public void UpdateBasicUpgradeCost()
	{
		int num = (int)upgradeMultiplierEnum;
		foreach (BasicUpgradeItem current in BasicUpgradeItemsList)
		{
			if (upgradeMultiplierEnum == UpgradeMultiplierEnum.max)
			{
				num = MaxLevel(current);
			}
			current.ResetButtonState();
			current.UpdateValues(BasicUpgradeParametersManager.GetBasicUpgradeParameterByLv(current.basicUpgradeType, current.basicUpgradeParameter.lv + num));
			// Rows after the first unbought upgrade are skipped, matching which rows are visible.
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
		// The purchase is made first, so the new level below is read after it.
		BasicUpgradeParametersManager.BuyUpgrade(basicUpgradeItem.basicUpgradeParameterToBuy);
		BasicUpgradeType basicUpgradeType = basicUpgradeItem.basicUpgradeType;
		int num = (int)upgradeMultiplierEnum;
		if (upgradeMultiplierEnum == UpgradeMultiplierEnum.max)
		{
			num = MaxLevel(basicUpgradeItem);
		}
		int upgradeLv = BasicUpgradeParametersManager.GetUpgradeLv(basicUpgradeType);
		BasicUpgradeParameter basicUpgradeParameterByLv = BasicUpgradeParametersManager.GetBasicUpgradeParameterByLv(basicUpgradeType, upgradeLv);
		BasicUpgradeParameter basicUpgradeParameterByLv2 = BasicUpgradeParametersManager.GetBasicUpgradeParameterByLv(basicUpgradeType, upgradeLv + num);
		basicUpgradeItem.UpdateBasicUpgradeItem(basicUpgradeParameterByLv, basicUpgradeParameterByLv2);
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
		return null;
	}

	public void BoughtBasicUpgradeItem(BasicUpgradeType type)
	{
	}

	public override void Show()
	{
		base.Show();
		UpdateGearScoreBonus();
		RefreshUpgradeButtons();
		RefreshSoftValue();
		// Subscriptions come after the first refresh, and Close removes them.
		PlayerAmountController.Instance.SoftAction += new System.Action(RefreshUpgradeButtons);
		PlayerAmountController.Instance.SoftAction += new System.Action(RefreshSoftValue);
		BasicUpgradeSkillsManager.onSkillChanged += new System.Action(UpdateGearScoreBonus);
		CardManager.Instance.RefreshAction += new System.Action<bool>(OnCardRefresh);
		AchievmentManager.onAchievementsChanged += new System.Action(UpdateGearScoreBonus);
	}
}
