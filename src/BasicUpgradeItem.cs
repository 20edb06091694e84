/*
 * Drives one row of the basic-upgrade list. The row shows the level, the gear score and the gain
 * from the next purchase, and its single buy button works in two ways: a cash upgrade while the
 * level is below the milestone's required level, and a milestone unlock once that level is
 * reached. BasicUpgradeItemsController creates each row, calls Init, then repeatedly calls
 * UpdateValues and RefreshBuyButton with the parameter for the target level; BuyUpgrade performs a
 * purchase and routes the cash case back into the controller. Cost and gain use multipliers cached
 * by UpdateBonuses and UpdateCardBonuses, so those must run before the shown values are current.
 * Two nullable button states let RefreshBuyButton skip redrawing when affordability has not
 * changed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BasicUpgradeItem : MonoBehaviour, IGuiControl
{
	private bool buySkill;
	/// <summary>
	/// Target from the last UpdateValues; the purchase paths pass it back into UpdateValues to
	/// redraw after buying.
	/// </summary>
	private BasicUpgradeParameter toBuy;
	/// <summary>
	/// Set on each enable; the first UpdateValues that finds this upgrade at level 0 scrolls the
	/// list and clears the flag.
	/// </summary>
	private bool shouldScroll;
	public BasicUpgradeItemsController controller;
	public LocalizedLabel name;
	public Text gearScore;
	public Text lvText;
	public LocalizedLabel gearScoreToUpgrade;
	public TextManager priceToUpgrade;
	public Button buyButton;
	public BasicUpgradeType basicUpgradeType;
	public BasicUpgradeParameter basicUpgradeParameter;
	/// <summary>
	/// Replaced only when a candidate is valid, so an invalid candidate leaves the previous target
	/// in place.
	/// </summary>
	public BasicUpgradeParameter basicUpgradeParameterToBuy;
	public Image[] milestoneIcons;
	public Image icon;
	public Text commonLevel;
	public Text rareLevel;
	public CanvasGroup fadeElement;
	public Color milestoneColor;
	public Color milestoneGray;
	public Animation milestoneButtonAnimation;
	public AudioSource upgradeButtonSound;
	private string commonLevelString;
	private string rareLevelString;
	/// <summary>
	/// Multipliers start at 1, meaning no effect, until UpdateBonuses runs; cardCostBonus instead
	/// is a fraction taken off the cost factor.
	/// </summary>
	private float bonusPerformance = 1f;
	private float bonusFromCards = 1f;
	private float globalBonus = 1f;
	private float cardCostBonus = 0f;
	public Animation upgradeAnimation;
	/// <summary>
	/// Tri-state: null forces the next RefreshBuyButton to redraw, while true or false records the
	/// last drawn affordability so an unchanged state is skipped.
	/// </summary>
	private bool? normalButtonState;
	private bool? milestoneButtonState;

	public void ShowInfo()
	{
		GUIController.instance.ShowUpgradeInfo(basicUpgradeType);
	}

	public void UpdateCardBonuses()
	{
		// Rare cards lower the cost; normal cards add to the gear score multiplier, stored as 1
		// plus the bonus.
		cardCostBonus = CardManager.Instance.GetBonus(CardType.Rare, (int)basicUpgradeParameter.basicUpgradeType);
		commonLevelString = CardManager.Instance.GetLevel(CardType.Normal, (int)basicUpgradeType).ToString();
		rareLevelString = CardManager.Instance.GetLevel(CardType.Rare, (int)basicUpgradeType).ToString();
		bonusFromCards = 1f + CardManager.Instance.GetBonus(CardType.Normal, (int)basicUpgradeParameter.basicUpgradeType);

		// Bonuses change both price and gain, so the cached button look must be redrawn.
		ResetButtonState();
	}

	public void ResetButtonState()
	{
		normalButtonState = null;
		milestoneButtonState = null;
	}

	public void UpdateBonuses()
	{
		UpdateCardBonuses();
		bonusPerformance = 1f + BasicUpgradeSkillsManager.GetAllBonus(BasicUpgradeSkillBonusType.Performance, basicUpgradeParameter.basicUpgradeType);
		// Example: a performance bonus of 0.2 and a card bonus of 0.5 give 1.2 * 1.5 = 1.8, the
		// factor used for the shown gear score and gain.
		globalBonus = bonusPerformance * bonusFromCards;
	}

	public void Init(BasicUpgradeParameter _basicUpgradeParameter, BasicUpgradeParameter _basicUpgradeParameterToBuy)
	{
		basicUpgradeType = _basicUpgradeParameter.basicUpgradeType;
		// Titles are 1-based: enum value 0 reads basicupgrades_upgrade_title_1.
		int titleNumber = (int)(basicUpgradeType + 1);
		name.localizationId = string.Format("basicupgrades_upgrade_title_{0}", titleNumber);
		name.Refresh();
		// Sets basicUpgradeParameter, which RefreshMilestoneIcons reads next.
		UpdateBasicUpgradeItem(_basicUpgradeParameter, _basicUpgradeParameterToBuy);
		RefreshMilestoneIcons();
		icon.sprite = SpriteHolder.instance.GetBasicUpgradeIcon(basicUpgradeType);
		icon.SetNativeSize();
		UpgradeSkillData skill = BasicUpgradeSkillsContainer.Instance.GetSkill(basicUpgradeType);
		// Icon i-1 shows the bonus type of milestone i-1; the array length sets how many
		// milestones appear.
		for (int i = 1; i <= milestoneIcons.Length; i++)
		{
			milestoneIcons[i - 1].sprite = SpriteHolder.instance.GetMilestoneIcon(skill.GetBonusType(i - 1));
		}
	}

	public void UpdateValues(BasicUpgradeParameter _basicUpgradeParameterToBuy)
	{
		toBuy = _basicUpgradeParameterToBuy;
		int reqLevel = BasicUpgradeSkillsManager.GetReqLevel(basicUpgradeParameter.basicUpgradeType);
		// The gain line is rewritten only below the milestone's required level and for a valid
		// target; otherwise RefreshBuyButton's milestone branch owns that text.
		if (reqLevel > BasicUpgradeParametersManager.GetUpgradeLv(basicUpgradeType) && _basicUpgradeParameterToBuy.valid)
		{
			basicUpgradeParameterToBuy = _basicUpgradeParameterToBuy;
			// Gain is the target's gear score minus the current one, scaled by globalBonus: (500 -
			// 200) * 1.8 shows 540.
			BigNumber gearScoreGain = basicUpgradeParameterToBuy.gearScore - basicUpgradeParameter.gearScore;
			gearScoreGain *= globalBonus;
			string text = LocalizationManager.GetText("basicupgrades_upgrade_add_Pr");
			gearScoreToUpgrade.text = string.Format(text, gearScoreGain.GetAmount());
		}

		// A milestone cost of zero hides the buy button and its highlight; any other cost makes
		// the button visible again.
		if (BasicUpgradeSkillsManager.GetCost(basicUpgradeParameter.basicUpgradeType) == 0.0)
		{
			milestoneButtonAnimation.Stop();
			milestoneButtonAnimation.gameObject.SetActive(false);
			buyButton.gameObject.SetActive(false);
		}
		else if (!buyButton.gameObject.activeSelf)
		{
			buyButton.gameObject.SetActive(true);
		}

		// The total comes from the data controller's current parameter for this type, not from
		// basicUpgradeParameter.
		BigNumber gearScore = BasicUpgradeParametersDataController.GetBasicUpgradeParameter(basicUpgradeParameter.basicUpgradeType).gearScore;
		gearScore *= globalBonus;
		this.gearScore.text = gearScore.GetAmount();
		commonLevel.text = commonLevelString;
		rareLevel.text = rareLevelString;
		// Unbought upgrades are dimmed to 40% opacity.
		if (BasicUpgradeParametersManager.GetUpgradeLv(basicUpgradeType) == 0)
		{
			fadeElement.alpha = 0.4f;
			if (shouldScroll)
			{
				// A normalized position of 0 is the bottom end of a vertical ScrollRect.
				controller.scroll.verticalNormalizedPosition = 0f;
				shouldScroll = false;
			}
		}
		else
		{
			fadeElement.alpha = 1f;
		}
	}

	private string MilestoneName()
	{
		// Name keys are not in enum order: GoldDropped uses name_3 and the two nitro types use
		// name_4 and name_5; any other type gives an empty name.
		switch (BasicUpgradeSkillsManager.GetBonusTypeForNextLevel(basicUpgradeParameter.basicUpgradeType))
		{
		case BasicUpgradeSkillBonusType.Performance:
			return LocalizationManager.GetText("basicupgrades_milestones_name_1");
		case BasicUpgradeSkillBonusType.AllPerformance:
			return LocalizationManager.GetText("basicupgrades_milestones_name_2");
		case BasicUpgradeSkillBonusType.CriticalNitroChance:
			return LocalizationManager.GetText("basicupgrades_milestones_name_4");
		case BasicUpgradeSkillBonusType.CriticalNitroBonus:
			return LocalizationManager.GetText("basicupgrades_milestones_name_5");
		case BasicUpgradeSkillBonusType.GoldDropped:
			return LocalizationManager.GetText("basicupgrades_milestones_name_3");
		default:
			return string.Empty;
		}
	}

	private string MilestoneValue()
	{
		// Formatting depends on the bonus type. CriticalNitroBonus prints the raw value,
		// CriticalNitroChance adds % to the value as it is, and every other type is a fraction
		// shown as a percentage, so 0.25 becomes 25%.
		float bonusForNextLevel = BasicUpgradeSkillsManager.GetBonusForNextLevel(basicUpgradeParameter.basicUpgradeType);
		if (BasicUpgradeSkillsManager.GetBonusTypeForNextLevel(basicUpgradeParameter.basicUpgradeType) == BasicUpgradeSkillBonusType.CriticalNitroBonus)
		{
			return bonusForNextLevel.ToString ();
		}
		if (BasicUpgradeSkillsManager.GetBonusTypeForNextLevel(basicUpgradeParameter.basicUpgradeType) == BasicUpgradeSkillBonusType.CriticalNitroChance)
		{
			return string.Format("{0}%", bonusForNextLevel);
		}
		return string.Format("{0}%", bonusForNextLevel * 100f);
	}

	public bool CanBuyLevel(BigNumber softAmount, BasicUpgradeParameter _basicUpgradeParameterToBuy)
	{
		// An invalid target is never affordable. A valid one is stored as
		// basicUpgradeParameterToBuy, so a caller that probes several levels leaves the last valid
		// probe stored.
		if (_basicUpgradeParameterToBuy.valid)
		{
			basicUpgradeParameterToBuy = _basicUpgradeParameterToBuy;
			// Price is the difference in cumulative cost between the target and current levels,
			// reduced by the ascend and rare-card fractions: 1000 * (1 - 0.1 - 0.05) = 850.
			BigNumber cost = basicUpgradeParameterToBuy.totalCost - basicUpgradeParameter.totalCost;
			cost *= 1f - AscendManager.GetAscendCostBonus() - cardCostBonus;
			if (softAmount >= cost)
			{
				return true;
			}
		}
		return false;
	}

	public void UpdateBasicUpgradeItem(BasicUpgradeParameter _basicUpgradeParameter, BasicUpgradeParameter _basicUpgradeParameterToBuy)
	{
		// For an invalid target nothing is updated, not even the current parameter.
		if (_basicUpgradeParameterToBuy.valid)
		{
			basicUpgradeParameter = _basicUpgradeParameter;
			lvText.text = basicUpgradeParameter.lv.ToString();
			// gs * bonus + gs equals gs * (1 + bonus): 200 with a bonus of 0.5 shows 300.
			// UpdateValues below then writes gearScore.text again from its own calculation.
			BigNumber shownGearScore = basicUpgradeParameter.gearScore;
			shownGearScore *= BasicUpgradeSkillsManager.GetBonus(basicUpgradeParameter.basicUpgradeType);
			shownGearScore += basicUpgradeParameter.gearScore;
			gearScore.text = shownGearScore.GetAmount();
			UpdateValues(_basicUpgradeParameterToBuy);
		}
	}

	private void RefreshMilestoneIcons()
	{
		// Milestones below the skill level are colored and the rest gray: level 2 colors icons 0
		// and 1.
		int level = BasicUpgradeSkillsManager.GetLevel(basicUpgradeParameter.basicUpgradeType);
		for (int i = 0; i < milestoneIcons.Length; i++)
		{
			if (i < level)
			{
				milestoneIcons[i].color = milestoneColor;
			}
			else
			{
				milestoneIcons[i].color = milestoneGray;
			}
		}
	}

	private IEnumerator UpgradePart()
	{
		// Restarting from the first frame lets rapid presses replay the press animation.
		if (upgradeAnimation.isPlaying)
		{
			upgradeAnimation.Rewind();
			upgradeAnimation.Stop();
		}
		upgradeAnimation.Play ("Unlock_Ugrade_Press");
		upgradeButtonSound.Play ();
		// The purchase waits 0.3 s so the press animation and sound play first; the refresh steps
		// that follow match ForceUpgrade.
		yield return new WaitForSeconds(0.3f);
		BasicUpgradeItemsController.instance.BuyUpgrade(this);
		buySkill = true;
		UpdateValues(toBuy);
		RefreshMilestoneIcons();
		RefreshBuyButton();
		BasicUpgradeItemsController.instance.RefreshUpgradeButtons();
	}

	private IEnumerator UnlockMilestone()
	{
		if (upgradeAnimation.isPlaying)
		{
			// Setting the clip time to 0 and sampling resets the pose before stopping.
			upgradeAnimation[upgradeAnimation.clip.name].time = 0f;
			upgradeAnimation.Sample();
			upgradeAnimation.Stop();
		}
		upgradeAnimation.Play ("Unlock_Milestone_Press");
		// StartCoroutine runs this part at once, before BuyUpgrade calls BuyBasicUpgradeSkill. The
		// index is therefore the first gray icon, the milestone being unlocked.
		this.milestoneIcons[BasicUpgradeSkillsManager.GetLevel(basicUpgradeParameter.basicUpgradeType)].GetComponentInParent<Animation>().Play();
		this.milestoneIcons[BasicUpgradeSkillsManager.GetLevel(basicUpgradeParameter.basicUpgradeType)].GetComponentInParent<AudioSource>().Play();
		yield return null;
		// BuyUpgrade disabled the button; it is re-enabled one frame later.
		buyButton.interactable = true;
	}

	/// <summary>
	/// Same steps as UpgradePart, without the animation or the delay.
	/// </summary>
	private void ForceUpgrade()
	{
		BasicUpgradeItemsController.instance.BuyUpgrade(this);
		buySkill = true;
		UpdateValues(toBuy);
		RefreshMilestoneIcons();
		RefreshBuyButton();
		BasicUpgradeItemsController.instance.RefreshUpgradeButtons();
	}

	public void BuyUpgrade(bool force = false)
	{
		int reqLevel = BasicUpgradeSkillsManager.GetReqLevel(basicUpgradeParameter.basicUpgradeType);
		// The cash path needs a level below the milestone's required level and a bought skill.
		// Otherwise the press unlocks a milestone if one can be bought; if neither applies, only
		// the refresh at the end runs.
		if (reqLevel > BasicUpgradeParametersManager.GetUpgradeLv(basicUpgradeType) && BasicUpgradeSkillsManager.BasicUpgradeSkillIsBought(basicUpgradeParameter.basicUpgradeType))
		{
			if (CanBuyLevel(PlayerAmountController.Instance.SoftAmount, basicUpgradeParameterToBuy))
			{
				// Clears the cached button states so the refresh after buying redraws.
				ResetButtonState();
				if (force)
				{
					ForceUpgrade();
				}
				else
				{
					StartCoroutine("UpgradePart");
				}
			}
		}
		else if (BasicUpgradeSkillsManager.CanBuyBasicUpgradeSkill(basicUpgradeType))
		{
			// Stays disabled until UnlockMilestone re-enables it a frame later.
			buyButton.interactable = false;
			StartCoroutine("UnlockMilestone");
			BasicUpgradeSkillsManager.BuyBasicUpgradeSkill(basicUpgradeType);
			// Total gear score is recomputed once the skill is bought.
			BasicUpgradeParametersManager.UpdateTotalGearScoreFromUpgrades();
			buySkill = false;
		}
		// These refreshes run at once; on the coroutine path UpgradePart runs them again after the
		// delayed purchase.
		UpdateValues(toBuy);
		BasicUpgradeItemsController.instance.RefreshUpgradeButtons();
		RefreshMilestoneIcons();
		RefreshBuyButton();
	}

	public void RefreshBuyButton()
	{
		// Cancels any pending CancelAnimations from OnHide, so it cannot stop a highlight started
		// below.
		OnShow();
		float ascendCostBonus = AscendManager.GetAscendCostBonus();
		int reqLevel = BasicUpgradeSkillsManager.GetReqLevel(basicUpgradeParameter.basicUpgradeType);
		if (reqLevel > BasicUpgradeParametersManager.GetUpgradeLv(basicUpgradeType))
		{
			BigNumber cost = basicUpgradeParameterToBuy.totalCost - basicUpgradeParameter.totalCost;
			// Same price formula as CanBuyLevel, with the ascend bonus read once above.
			cost *= 1f - ascendCostBonus - cardCostBonus;
			// Leaving milestone mode clears its cached state, so coming back to it redraws.
			milestoneButtonState = null;
			if (PlayerAmountController.Instance.SoftAmount >= cost)
			{
				// Redraws only on the first draw or when the state switches to affordable.
				if (normalButtonState == null || !normalButtonState.Value)
				{
					normalButtonState = true;
					buyButton.image.sprite = SpriteHolder.instance.greenButtonSprite;
					// string.Format passes the literal {0} through ahead of the amount; SetText
					// receives it along with the cash icon index.
					priceToUpgrade.SetText(string.Format("{0}{1}", "{0}", cost.GetAmount()), IconIndex.Cash, -5);
					milestoneButtonAnimation.gameObject.SetActive(false);
					milestoneButtonAnimation.Stop();
				}
			}
			else if (normalButtonState == null || normalButtonState.Value)
			{
				normalButtonState = false;
				buyButton.image.sprite = SpriteHolder.instance.grayButtonSprite;
				priceToUpgrade.SetText(string.Format("{0}{1}", "{0}", cost.GetAmount()), IconIndex.GrayCash, -5);
				milestoneButtonAnimation.gameObject.SetActive(false);
				milestoneButtonAnimation.Stop();
			}
		}
		else
		{
			normalButtonState = null;
			if (BasicUpgradeSkillsManager.CanBuyBasicUpgradeSkill(basicUpgradeType))
			{
				if (milestoneButtonState == null || !milestoneButtonState.Value)
				{
					milestoneButtonState = true;
					gearScoreToUpgrade.text = string.Format("+{0} {1}", MilestoneValue(), MilestoneName());
					buyButton.image.sprite = SpriteHolder.instance.orangeButtonSprite;
					priceToUpgrade.SetText(string.Format("{0}{1}", "{0}", BasicUpgradeSkillsManager.GetCost(basicUpgradeParameter.basicUpgradeType).GetAmount()), IconIndex.Cash, -5);
					// The milestone highlight plays only while the buy button is visible;
					// UpdateValues hides the button for a zero cost.
					if (buyButton.gameObject.activeSelf)
					{
						milestoneButtonAnimation.gameObject.SetActive(true);
						milestoneButtonAnimation.Play();
					}
				}
			}
			else if (milestoneButtonState == null || milestoneButtonState.Value)
			{
				milestoneButtonState = false;
				gearScoreToUpgrade.text = string.Format("+{0} {1}", MilestoneValue(), MilestoneName());
				buyButton.image.sprite = SpriteHolder.instance.grayButtonSprite;
				priceToUpgrade.SetText(string.Format("{0}{1}", "{0}", BasicUpgradeSkillsManager.GetCost(basicUpgradeParameter.basicUpgradeType).GetAmount()), IconIndex.GrayCash, -5);
				milestoneButtonAnimation.gameObject.SetActive(false);
				milestoneButtonAnimation.Stop();
			}
		}
	}

	private void OnEnable()
	{
		// Each re-enable allows one more scroll from UpdateValues.
		shouldScroll = true;
	}

	private void OnDisable()
	{
		CancelAnimations();
	}

	public void OnHide()
	{
		// Stopping is delayed 0.5 s; OnShow, which RefreshBuyButton also calls, cancels it if the
		// row is shown again first.
		Invoke("CancelAnimations", 0.5f);
	}

	private void CancelAnimations()
	{
		milestoneButtonAnimation.gameObject.SetActive(false);
		milestoneButtonAnimation.Stop();
	}

	public void OnShow()
	{
		CancelInvoke("CancelAnimations");
	}
}
