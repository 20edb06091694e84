/*
 * A popup describing one skill. Init fills in the localized title, description and boost label
 * using the 1-based skill number. It also fills the current and next-level bonus, level, duration,
 * cooldown, icon and legendary card level. Show and Close add or remove the blur, the back-queue
 * entry and the lockers together.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillInfoPane : MonoBehaviour, IClose
{
	public Text levelValue;
	public Text bonusName;

	public LocalizedLabel skillName;
	public LocalizedLabel description;
	public LocalizedLabel bonusLabel;
	public Text cardLevel;

	public Image icon;

	public Text durationValue;
	public Text cooldownValue;
	public Text bonusNameNext;


	private const string skillNameLabel = "skills_skill_title_{0}";
	private const string skillBonusLabel = "skills_skill_bonus_title_{0}";
	private const string skillDescriptionLabel = "skills_skill_popup_description_{0}";
	private const string skillBoostTitleLabel = "skills_skill_popup_boost_title_{0}";

	public void Show ()
	{
		GameController.Instance.addBlurOnWindow ();
		gameObject.SetActive (true);
		GUIController.instance.AddToBackQueue (gameObject);
		MenuPanel.instance.HideLockers ();
	}

	public void Close ()
	{
		GameController.Instance.removeBlurOnWindow ();
		gameObject.SetActive (false);
		GUIController.instance.RemoveFromBakcQueue ();
		MenuPanel.instance.SetLockers ();
	}

	public void Init (int skillId)
	{
		// The labels use skillId + 1, so skill 0 reads "skills_skill_title_1".
		skillName.localizationId = string.Format (skillNameLabel, skillId + 1);
		skillName.Refresh ();

		description.localizationId = string.Format (skillDescriptionLabel, skillId + 1);
		description.Refresh ();

		bonusLabel.localizationId = string.Format (skillBoostTitleLabel, skillId + 1);
		bonusLabel.Refresh ();

		SetBonus (bonusName, SkillsManager.GetSkillBonus (skillId), skillId);

		// At level 35 or higher there is no next-level bonus, so MAX is shown in its place.
		if (SkillsManager.GetSkillLv (skillId) < 35) {
			SetBonus (bonusNameNext, SkillsManager.GetSkillBonusForNextLevel (skillId), skillId);
		} else {
			SetMaxBonus (bonusNameNext);
		}

		levelValue.text = SkillsManager.GetSkillLv (skillId).ToString ();

		skillName.localizationId = string.Format (skillNameLabel, skillId + 1);
		skillName.Refresh ();
		DurationDisplay (skillId);
		CooldownDisplay (skillId);

		icon.sprite = SpriteHolder.instance.skillIcons [skillId];
		cardLevel.text = CardManager.Instance.GetLevel (CardType.Legendary, skillId).ToString ();

	}

	private void DurationDisplay (int skillId)
	{
		// Duration uses the even ascend sphere ids and cooldown the odd ones. Skill 0 maps to
		// spheres 2 and 1, and skill 1 maps to spheres 4 and 3.
		int sphereId = 2 + 2 * skillId;
		float ascendBonus = AscendManager.GetAscendBonus (sphereId);
		// The ascend bonus is added before the car multiplier is applied. A duration of 10, bonus
		// 2 and multiplier 1.5 give 18, shown as "18s [+2]".
		float durationValue = (SkillsManager.GetSkillDuration (skillId)) + ascendBonus;
		durationValue *= CarManager.Instance.GetBonus (CarBonusType.LongerSkillDuration);
		this.durationValue.text = string.Format ("{0}s [+{1}]", durationValue, ascendBonus);
	}

	private void CooldownDisplay (int skillId)
	{
		int sphereId = 1 + 2 * skillId;
		float ascendBonus = AscendManager.GetAscendBonus (sphereId);
		// Cooldown adds the sphere bonus with no car multiplier and shows the bonus without a plus
		// sign.
		float cooldownValue = SkillsManager.GetSkillCooldown (skillId) + AscendManager.GetAscendBonus (sphereId);
		this.cooldownValue.text = string.Format ("{0}s [{1}]", cooldownValue, ascendBonus);
	}

	private void SetBonus (Text item, float bonus, int skillId)
	{
		// Skills 0 and 4 hold a fraction, so 0.25 shows as "25%". Skills 2 and 3 show the value
		// with a plus sign, such as "+5%". Any other skill shows the bare number.
		if (skillId == 0 || skillId == 4) 
			item.text = string.Format ("{0}%", 100 * bonus);
		else if (skillId == 2 || skillId == 3)
			item.text = string.Format ("+{0}%", bonus);
		else
			item.text = "" + bonus;
	}

	private void SetMaxBonus (Text item)
	{
		item.text = "MAX";

	}

}
