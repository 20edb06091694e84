/*
 * Shows a perk bonus as a "+count" text, a localized perk name and an icon for the perk type.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarterPackPerkBonusView : MonoBehaviour {
	public Image icon;
	public Text bonusText;
	public LocalizedLabel labelText;

	public void Init(PerkType type, int count) {
		SetTexts(type, count);
		SetIcon(type);
	}

	private void SetTexts(PerkType type, int count) {
		PerkData perk = PerkContainer.Instance.GetPerkData(type);
		bonusText.text = string.Format("+{0}", count);
		// The label text is set straight from the perk's description key plus "_name", not through
		// a localization id.
		labelText.text = LocalizationManager.GetText(perk.description + "_name");
	}

	private void SetIcon(PerkType type) {
		// Only Soft, CriticalNitro and RandomBlueprint set an icon. Other types keep the current
		// sprite.
		switch (type) {
			case PerkType.Soft:
				icon.sprite = SpriteHolder.instance.perkCash;
				break;
			case PerkType.CriticalNitro:
				icon.sprite = SpriteHolder.instance.skillIcons[3];
				break;
			case PerkType.RandomBlueprint:
				icon.sprite = SpriteHolder.instance.blueprintSprite;
				break;
			case PerkType.CarChange:
				break;
			case PerkType.None:
				break;
		}
	}
}
