/*
 * Runs one row of the skills list. It shows the skill's level, bonus, next-upgrade gain, card
 * level and cost, and it handles buying with an animation and a sound. Init sets the id and icon,
 * UpdateValues rewrites every label from SkillsManager, and Refresh restyles only the buy button.
 * BuySkill upgrades at once, then a coroutine refreshes the labels partway into the clip.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SkillItem : MonoBehaviour
{
	const string skillNameLabel = "skills_skill_title_{0}";
	const string skillBonusLabel = "skills_skill_bonus_title_{0}";

	/// <summary>
	/// True while the unlock animation plays: BuySkill ignores clicks and UpgradeAnim leaves the
	/// playing clip alone.
	/// </summary>
	bool animBlock;
	public Image skillImage;
	public Text skillLv;
	public Text bonusValue;
	public Text buyAdd;
	public LocalizedLabel skillName;
	public LocalizedLabel bonusName;
	public TextManager buyCost;
	public int skillId;
	public Button buyButton;
	public SkillInfoPane skillInfo;
	public Text	cardLevelText;

	public CanvasGroup fadeGroup;

	public Animation skillAnim;
	public AudioSource unlockAnimationSound;
	public AudioClip upgradeClip;
	public AudioClip unlockClip;

	public void BuySkill()
	{
		// A purchase needs enough soft currency, a level cap that still allows it, and no unlock
		// in progress.
		if (SkillsManager.CanUpgradeSkillBySoft(skillId) && SkillsManager.CanUpgradeSkillBecauseOfSkillLv(skillId) && !animBlock)
		{
			SkillsManager.UpgradeSkill(skillId);
			// Level 1 right after upgrading means the skill was just unlocked from level 0, so it
			// gets the longer unlock sequence.
			if (SkillsManager.GetSkillLv(skillId) == 1)
			{
				animBlock = true;
				StartCoroutine("UnlockAnim");
			}
			else
			{
				StartCoroutine("UpgradeAnim");
			}
		}
	}


	IEnumerator UpgradeAnim()
	{
		// Rewinding lets quick repeated upgrades replay the clip from its start instead of being
		// swallowed.
		if(skillAnim.isPlaying && !animBlock)
		{
			skillAnim.Stop("Skill_upgrade");
			skillAnim.Rewind("Skill_upgrade");
		}
		skillAnim.Play("Skill_upgrade");
		unlockAnimationSound.clip = upgradeClip;
		unlockAnimationSound.Play();
		yield return new WaitForSeconds(0.25f);
		UpdateValues();
	}


	IEnumerator UnlockAnim()
	{
		unlockAnimationSound.clip = unlockClip;
		unlockAnimationSound.Play();
		skillAnim.Play("Skill_unlock");
		// Labels and the click block wait for the full 1.3-second unlock.
		yield return new WaitForSeconds(1.3f);
		UpdateValues();
		animBlock = false;
	}

	void OnDisable()
	{
		// Coroutines stop when the row is disabled, so the unlock block is released here.
		animBlock = false;
	}

	public void Init(int _skillId)
	{
		skillId = _skillId;
		skillImage.sprite = SpriteHolder.instance.GetSkillIcon((SkillID)skillId);
		UpdateValues();
	}

	public void Refresh()
	{
		// The button is hidden once the level cap stops upgrades; otherwise its sprite and cost
		// icon show whether it is affordable.
		if (SkillsManager.CanUpgradeSkillBecauseOfSkillLv(skillId))
		{
			if (buyButton != null)
			{
				buyButton.gameObject.SetActive(true);
			}
			if (SkillsManager.CanUpgradeSkillBySoft(skillId))
			{
                if (buyButton.image != null)
				    buyButton.image.sprite = SpriteHolder.instance.greenButtonSprite;
				// TextManager swaps {0} for the cash icon with a size change of -5, so a cost of
				// 150 reads as that icon followed by 150.
				buyCost.SetText("{0}" + SkillsManager.GetSkillUpgradeCost(skillId).GetAmount(), IconIndex.Cash, -5);
			}
			else
			{
				if(buyButton.image != null)
				    buyButton.image.sprite = SpriteHolder.instance.grayButtonSprite;
				buyCost.SetText("{0}" + SkillsManager.GetSkillUpgradeCost(skillId).GetAmount(), IconIndex.GrayCash, -5);
			}
		}
		else
		{
			buyButton.gameObject.SetActive(false);
		}
	}

	void SetBonus(Text item, float bonus)
	{
		// Skill_1 and Skill_5 store fractions shown as percents (0.15 becomes 15%), Skill_3 is
		// already a percent, and the rest print as stored.
		if (skillId == (int)SkillID.Skill_1 || 
			skillId == (int)SkillID.Skill_5)
			item.text = string.Format("{0}%",bonus*100);
		else if (skillId == (int)SkillID.Skill_3)
			item.text = string.Format("+{0}%",bonus);
		else
			item.text = bonus.ToString();
	}

	void SetBuyAdd(float value)
	{
		// From level 35 up, the gain text keeps its old value; at level 0 it reads Unlock.
		if (SkillsManager.GetSkillLv(skillId) < 35)
		{
			if (SkillsManager.GetSkillLv(skillId) > 0)
			{
				if (skillId == (int)SkillID.Skill_1 || 
					skillId == (int)SkillID.Skill_5)
					buyAdd.text = string.Format("+{0}%",Mathf.RoundToInt(value*100));
				else if (skillId == 1)
					buyAdd.text = string.Format("+{0} Tap/s",value);
				else if (skillId == (int)SkillID.Skill_3)
					buyAdd.text = string.Format("+{0}%",value);
				else
					buyAdd.text = string.Format("+{0}", value);
			}
			else
			{
				buyAdd.text = "Unlock";
			}
		}
	}

	void SetLevel()
	{
		if (SkillsManager.GetSkillLv(skillId) > 0)
		{
			skillLv.text = SkillsManager.GetSkillLv(skillId).ToString();
		}
		else
		{
			skillLv.text = 1.ToString();
		}
	}

	public void UpdateValues()
	{
		SetLevel();
		// Keys are one-based, so skill id 0 uses skills_skill_title_1.
		skillName.localizationId = string.Format(skillNameLabel, skillId + 1);
		skillName.Refresh();
		bonusName.localizationId = string.Format(skillBonusLabel, skillId + 1);
		bonusName.Refresh();
		// When the current bonus is not positive, as for a locked skill, the level-1 bonus is
		// shown as a preview.
		if (SkillsManager.GetSkillBonus(skillId) > 0)
		{
			SetBonus(bonusValue, SkillsManager.GetSkillBonus(skillId));
		}
		else
		{
			SetBonus(bonusValue, SkillsManager.GetSkillBonus(skillId, 1));
		}

		SetBuyAdd(SkillsManager.Skill_BoostValueUpgradeIncrease(skillId));
		cardLevelText.text = CardManager.Instance.GetLevel(CardType.Legendary, skillId).ToString();

		if (SkillsManager.GetSkillLv (skillId) == 0)
		{
			fadeGroup.alpha = 0.4f;
		}
		else
		{
			fadeGroup.alpha = 1;
		}
	}

	public void ShowInfo()
	{
		if (SkillsManager.GetSkillLv(skillId) > 0)
		{
			skillInfo.Init(skillId);
			skillInfo.Show();
		}
	}
}
