/*
 * Fills an ascend upgrade popup from the ascend entry found for the given ID. Init writes the
 * soft-currency bonus for the current and next level, the card level, icon, max level, title and
 * level text. It then calls SetDescription to wrap the description, SetBonus to compute and format
 * the main bonus, and LabelBonus1Name to title that bonus. The main bonus depends on the entry's
 * upgrade level plus the epic card level for its type. SetBonus stores both of its results back on
 * the entry.
 */
using System;
using UnityEngine;

public class NewCrewMemberWindow : MonoBehaviour
{
	public void Init(int ID)
	{
		this.ascendBase = AscendManager.GetAscendBaseById(ID);
		this.bonusName2.text = LocalizationManager.GetText("ascend_upgrade_bonus2_title");
		// The bonus fraction is shown as a rounded percent: 0.254 gives "+25%".
		this.bonusValue2.text = string.Format("+{0}%", Mathf.RoundToInt(AscendManager.GetAscendUpgradeBonusSoft(this.ascendBase.upgradeid) * 100f));
		this.bonusNext2.text = string.Format("+{0}%", Mathf.RoundToInt(AscendManager.GetAscendUpgradeBonusSoftForNextLevel(this.ascendBase.upgradeid) * 100f));
		this.cardLevel.text = CardManager.Instance.GetLevel(CardType.Epic, (int)this.ascendBase.type).ToString();
		this.portait.sprite = SpriteHolder.instance.GetAscendIcon(this.ascendBase.type);
		this.maxLevel.text = LocalizationManager.GetText("ascend_popup_maxlvl") + " " + AscendManager.GetMaxLevel(this.ascendBase.upgradeid).ToString();
		this.SetDescription();
		this.name.text = LocalizationManager.GetText(string.Format("ascend_upgrade_title_{0}", (int)this.ascendBase.type));
		// The level line is the upgrade level followed by an epic card level in brackets: upgrade
		// level 3 with card level 2 reads "3 (+2)".
		this.level.text = string.Concat(new object[]
		{
			this.ascendBase.upgradelv,
			" (+",
			CardManager.Instance.GetLevel(CardType.Epic, ID),
			")"
		});
		this.SetBonus();
		this.LabelBonus1Name();
	}

	private void SetDescription()
	{
		string descriptionText = LocalizationManager.GetText(string.Format("ascend_popup_description_{0}", (int)this.ascendBase.type));
		int breaks = 1;
		// Inserting a newline lengthens the text, so later positions shift; breaks counts those made
		// so each 50-character band gets at most one.
		for (int i = 50; i < descriptionText.Length; i++)
		{
			// Example: with spaces at 48, 53 and 104, the space at 48 is skipped because the loop
			// starts at 50. A break goes after the space at 53; the space at 104, now moved on by
			// the inserted newline, is still in band 2, so it gets the second break.
			if (i / 50 >= breaks && descriptionText[i].Equals(' '))
			{
				descriptionText = descriptionText.Insert(i + 1, Environment.NewLine);
				breaks++;
			}
		}
		this.description.text = descriptionText;
	}

	private void SetBonus()
	{
		string currentBonusText = string.Empty;
		string nextBonusText = string.Empty;
		// The bonus is looked up at the upgrade level plus the epic card level, and the next bonus
		// one level higher. Example: upgrade level 4 with card level 2 looks up level 6 for the
		// current bonus and 7 for the next.
		this.ascendBase.nextBonus = AscendManager.GetAscendBonus((int)this.ascendBase.type, this.ascendBase.upgradelv + CardManager.Instance.GetLevel(CardType.Epic, (int)this.ascendBase.type) + 1);
		this.ascendBase.currentBonus = AscendManager.GetAscendBonus((int)this.ascendBase.type, this.ascendBase.upgradelv + CardManager.Instance.GetLevel(CardType.Epic, (int)this.ascendBase.type));
		if (this.ascendBase.type == AscendType.CritChance || this.ascendBase.type == AscendType.SlowerCritNitroLoss || this.ascendBase.type == AscendType.FasterGearChange || this.ascendBase.type == AscendType.LongerGearDowngrade)
		{
			// These types show the fraction times 100 without rounding, so 0.125 gives "+12.5%".
			currentBonusText = string.Format("+{0}%", this.ascendBase.currentBonus * 100f);
			nextBonusText = string.Format("+{0}%", this.ascendBase.nextBonus * 100f);
		}
		else if (this.ascendBase.type == AscendType.SoftForOpponent || this.ascendBase.type == AscendType.SoftForBoss || this.ascendBase.type == AscendType.MoreAscendResource || this.ascendBase.type == AscendType.BonusWhenIdle)
		{
			// These types round the percent to a whole number.
			currentBonusText = string.Format("+{0}%", Mathf.RoundToInt(this.ascendBase.currentBonus * 100f));
			nextBonusText = string.Format("+{0}%", Mathf.RoundToInt(this.ascendBase.nextBonus * 100f));
		}
		else if (this.ascendBase.type == AscendType.Skill1Duration || this.ascendBase.type == AscendType.Skill2Duration || this.ascendBase.type == AscendType.Skill3Duration || this.ascendBase.type == AscendType.Skill4Duration || this.ascendBase.type == AscendType.Skill5Duration || this.ascendBase.type == AscendType.BossTime || this.ascendBase.type == AscendType.maxCritNitro)
		{
			// These types show the raw value with a plus sign.
			currentBonusText = string.Format("+{0}", this.ascendBase.currentBonus);
			nextBonusText = string.Format("+{0}", this.ascendBase.nextBonus);
		}
		else if (this.ascendBase.type == AscendType.LessUpgradeCost)
		{
			// The cost bonus is shown as a reduction: 0.1 gives "-10%".
			currentBonusText = string.Format("-{0}%", this.ascendBase.currentBonus * 100f);
			nextBonusText = string.Format("-{0}%", this.ascendBase.nextBonus * 100f);
		}
		else if (this.ascendBase.type == AscendType.SoftForOpponentMultiplier)
		{
			// The multiplier is shown as a percent with no sign.
			currentBonusText = string.Format("{0}%", this.ascendBase.currentBonus * 100f);
			nextBonusText = string.Format("{0}%", this.ascendBase.nextBonus * 100f);
		}
		else
		{
			// Any other type shows the raw value with no sign.
			currentBonusText = string.Format("{0}", this.ascendBase.currentBonus);
			nextBonusText = string.Format("{0}", this.ascendBase.nextBonus);
		}
		// The localized text for the type is itself a format string, and the formatted value fills
		// its {0}.
		string bonusFormat = LocalizationManager.GetText(string.Format("ascend_upgrade_bonus1_number_{0}", (int)this.ascendBase.type));
		this.bonusValue1.text = string.Format(bonusFormat, currentBonusText);
		this.bonusNext1.text = string.Format(bonusFormat, nextBonusText);
	}

	private void LabelBonus1Name()
	{
		string key = string.Format("ascend_upgrade_bonus1_title_{0}", (int)this.ascendBase.type);
		// The single argument stays null unless the type is a skill cooldown or duration, in which
		// case it holds that skill's localized title.
		string[] array = new string[1];
		switch (this.ascendBase.type)
		{
		case AscendType.Skill1Cooldown:
		case AscendType.Skill1Duration:
			array[0] = LocalizationManager.GetText("skills_skill_title_1");
			break;
		case AscendType.Skill2Cooldown:
		case AscendType.Skill2Duration:
			array[0] = LocalizationManager.GetText("skills_skill_title_2");
			break;
		case AscendType.Skill3Cooldown:
		case AscendType.Skill3Duration:
			array[0] = LocalizationManager.GetText("skills_skill_title_3");
			break;
		case AscendType.Skill4Cooldown:
		case AscendType.Skill4Duration:
			array[0] = LocalizationManager.GetText("skills_skill_title_4");
			break;
		case AscendType.Skill5Cooldown:
		case AscendType.Skill5Duration:
			array[0] = LocalizationManager.GetText("skills_skill_title_5");
			break;
		}
		this.bonusName1.text = LocalizationManager.GetText(key, array);
	}

	public TextMesh level;

	public TextMesh bonusValue1;

	public TextMesh bonusNext1;

	public TextMesh bonusValue2;

	public TextMesh bonusNext2;

	public TextMesh cardLevel;

	public TextMesh name;

	public TextMesh description;

	public TextMesh bonusName1;

	public TextMesh bonusName2;

	public TextMesh maxLevel;

	public SpriteRenderer portait;

	private AscendBase ascendBase;
}
