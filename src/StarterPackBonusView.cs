/*
 * Shows one currency bonus as a "+amount" text, with an icon and localized label chosen by unit
 * type. Init sets the text before the icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarterPackBonusView : MonoBehaviour {
	public Image icon;
	public Text bonusText;
	public LocalizedLabel labelText;

	public void Init(UnitType type, float amount) {
		SetText(amount);
		SetIcon(type);
	}

	private void SetText(float amount) {
		// The float's default ToString is used, so an amount of 500 shows as "+500".
		bonusText.text = string.Format("+{0}", amount.ToString());
	}

	private void SetIcon(UnitType type) {
		switch(type) {
			// Soft changes only the icon and leaves the label as it was. The other listed types
			// also set a localization id and call Refresh. Unlisted types change nothing.
			case UnitType.Soft:
				icon.sprite = SpriteHolder.instance.iconCash;
				break;
			case UnitType.Ascend:
				icon.sprite = SpriteHolder.instance.iconAscend;
				labelText.localizationId = "pack_credits_desc";
				labelText.Refresh();
				break;
			case UnitType.Premium:
				icon.sprite = SpriteHolder.instance.diamondPackIcons[0];
				labelText.localizationId = "pack_diamond_desc";
				labelText.Refresh();
				break;
			case UnitType.Collect:
				icon.sprite = SpriteHolder.instance.iconCollect;
				labelText.localizationId = "pack_coins_desc";
				labelText.Refresh();
				break;
		}
	}
}
