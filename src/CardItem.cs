/*
 * Shows one card in the album. SetId and SetType store the id and type that every other method
 * reads, so they must be called first. The type-driven setters then pick the icon, name key, text
 * colour and performance label, and the value setters fill in level, quantity and stats. The id
 * means something different for each type: a basic upgrade for Normal and Rare, an ascend type for
 * Epic and a skill for Legendary. UpgradeCard and Exchange pass the card on to CardManager and to
 * the attached exchange controller.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CardItem : MonoBehaviour
{
	/// <summary>
	/// Set through AttachExchange; Exchange needs it to be set first.
	/// </summary>
	private ExchangeController exchangeController;

	public int id;

	public CardType type;

	public Image background;

	public Image barImage;

	public Image icon;

	public CanvasGroup group;

	public Text levelText;

	public Text quantityData;

	public Text performanceData;

	public Text nextLevelData;

	public Text nameText;

	public RectTransform progressBar;

	public Transform upgradeButton;

	public LocalizedLabel performanceText;

	public GameObject glowParticles;

	public Animation animations;

	public Color normalColor;

	public Color rareColor;

	public Color epicColor;

	public Color legendaryColor;

	public Image upgradeImage;

	public Image exchangeImage;

	public AudioSource upgradeSource;

	public void AttachExchange(ExchangeController controller)
	{
		this.exchangeController = controller;
	}

	public void SetButtons()
	{
		if (!CardManager.Instance.CanUpgradeCard(this.type, this.id))
		{
			this.upgradeImage.sprite = SpriteHolder.instance.grayButtonSprite;
			this.upgradeImage.GetComponentInParent<Button>().interactable = false;
		}
		else
		{
			this.upgradeImage.sprite = SpriteHolder.instance.greenButtonSprite;
			this.upgradeImage.GetComponentInParent<Button>().interactable = true;
		}
		// Exchange is enabled whenever the manager reports any cards on this card's level.
		int cardsOnLevel = CardManager.Instance.GetCardsOnLevel(this.type, this.id);
		if (cardsOnLevel == 0)
		{
			this.exchangeImage.sprite = SpriteHolder.instance.grayButtonSprite;
			this.exchangeImage.GetComponentInParent<Button>().interactable = false;
		}
		else
		{
			this.exchangeImage.sprite = SpriteHolder.instance.orangeButtonSprite;
			this.exchangeImage.GetComponentInParent<Button>().interactable = true;
		}
	}

	public void SetId(int id)
	{
		this.id = id;
	}

	public void SetType(CardType type)
	{
		this.type = type;
	}

	/// <summary>
	/// Normal has no case here, so its label keeps whatever localizationId it already has and is
	/// only refreshed.
	/// </summary>
	public void SetPerformanceText()
	{
		switch (this.type)
		{
		case CardType.Rare:
			this.performanceText.localizationId = "cards_albummenu_lesscost_text";
			break;
		case CardType.Epic:
			this.performanceText.localizationId = "cards_albummenu_bonuslevel_text";
			break;
		case CardType.Legendary:
			this.performanceText.localizationId = "cards_albummenu_bonuslevel_text";
			break;
		}
		this.performanceText.Refresh();
	}

	private void SetTextColor(Color color)
	{
		this.quantityData.color = color;
		this.performanceData.color = color;
		this.nextLevelData.color = color;
	}

	public void SetTextColor()
	{
		switch (this.type)
		{
		case CardType.Normal:
			SetTextColor(this.normalColor);
			break;
		case CardType.Rare:
			SetTextColor(this.rareColor);
			break;
		case CardType.Epic:
			SetTextColor(this.epicColor);
			break;
		case CardType.Legendary:
			SetTextColor(this.legendaryColor);
			break;
		}
	}

	public void SetIcon()
	{
		switch (this.type)
		{
		case CardType.Normal:
			// The id is cast straight to the type's icon enum, so ids must match that enum's
			// values.
			this.icon.sprite = SpriteHolder.instance.GetBasicUpgradeIcon((BasicUpgradeType)this.id);
			break;
		case CardType.Rare:
			this.icon.sprite = SpriteHolder.instance.GetBasicUpgradeIcon((BasicUpgradeType)this.id);
			break;
		case CardType.Epic:
			this.icon.sprite = SpriteHolder.instance.GetAscendIcon((AscendType)this.id);
			break;
		case CardType.Legendary:
			this.icon.sprite = SpriteHolder.instance.GetSkillIcon((SkillID)this.id);
			break;
		}
		// The icon is reset to its sprite's native size and then shrunk to 65%, so icons of
		// different sizes keep their proportions.
		this.icon.SetNativeSize();
		this.icon.transform.localScale = Vector3.one * 0.65f;
	}

	public void SetName()
	{
		switch (this.type)
		{
		case CardType.Normal:
			// Normal, Rare and Legendary keys use id + 1 and Epic uses the id itself; for example,
			// id 0 gives basicupgrades_upgrade_title_1 for Normal but ascend_upgrade_title_0 for
			// Epic.
			this.nameText.text = LocalizationManager.GetText($"basicupgrades_upgrade_title_{this.id + 1}");
			break;
		case CardType.Rare:
			this.nameText.text = LocalizationManager.GetText($"basicupgrades_upgrade_title_{this.id + 1}");
			break;
		case CardType.Epic:
			this.nameText.text = LocalizationManager.GetText($"ascend_upgrade_title_{this.id}");
			break;
		case CardType.Legendary:
			this.nameText.text = LocalizationManager.GetText($"skills_skill_title_{this.id + 1}");
			break;
		}
	}

	public void SetLevel(int t)
	{
		this.levelText.text = t.ToString();
		// Level 0 dims the card to 35% opacity and makes it non-interactive; any other level
		// restores it.
		if (t == 0)
		{
			DeactiveCard();
		}
		else
		{
			ActiveCard();
		}
	}

	public void SetQuantity(int current, int max)
	{
		this.quantityData.text = $"{current}/{max}";
		Vector3 localScale = this.progressBar.localScale;
		// With no maximum the label shows only the current count and the bar is drawn full.
		if (max == 0)
		{
			this.quantityData.text = current.ToString();
			localScale.x = 1f;
			this.progressBar.localScale = localScale;
			return;
		}
		// The bar's x scale is the fill fraction: 3 of 10 gives 0.3, and 12 of 10 is clamped to 1.
		localScale.x = (float)current * 1f / (float)max;
		if (localScale.x > 1f)
		{
			localScale.x = 1f;
		}
		this.progressBar.localScale = localScale;
	}

	public void SetPerformance(string t)
	{
		this.performanceData.text = t;
	}

	public void SetNextLevel(string t)
	{
		this.nextLevelData.text = t;
	}

	private void ActiveCard()
	{
		this.group.alpha = 1f;
		this.group.interactable = true;
	}

	private void DeactiveCard()
	{
		this.group.alpha = 0.35f;
		this.group.interactable = false;
	}

	public void UpgradeCard()
	{
		CardManager.Instance.UpgradeCard(this.type, this.id);
		// A running animation is rewound and stopped so that the upgrade animation restarts from
		// its first frame.
		if (this.animations.isPlaying)
		{
			this.animations.Rewind();
			this.animations.Stop();
		}
		this.animations.Play("Card_upgrade");
		// The glow is checked after the upgrade, so it shows only if the card can still be
		// upgraded again.
		SetPrticlesGlowActive(value: true);
		this.upgradeSource.Play();
	}

	public void Exchange()
	{
		this.exchangeController.Show(this.type, this.id);
	}

	public void SetPrticlesGlowActive(bool value)
	{
		// Glow turns on only when it is requested and the card can currently be upgraded; in every
		// other case it turns off.
		if (CardManager.Instance.CanUpgradeCard(this.type, this.id) && value)
		{
			this.glowParticles.SetActive(value: true);
		}
		else
		{
			this.glowParticles.SetActive(value: false);
		}
	}
}
