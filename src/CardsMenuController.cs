/*
 * Runs the box shop menu, which shows each box type's collect cost and the player's collect
 * balance. Init writes the labels and subscribes SetCollectAmount to the collect-balance event,
 * and OnDestroy removes that subscription. Show and every change to the balance run
 * RefreshBuyButtons, which shows each box button as gray or green depending on whether the balance
 * covers that box's cost. Each label passes a "{0}" placeholder to TextManager together with an
 * icon index.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardsMenuController : MenuObject
{
	/// <summary>
	/// Set in Awake, so it refers to the most recently awakened instance.
	/// </summary>
	public static CardsMenuController instance;

	public TextManager ironButtonText;

	public TextManager steelButtonText;

	public TextManager goldenButtonText;

	public TextManager diamondButtonText;

	public TextManager collectText;

	public Image ironButton;

	public Image steelButton;

	public Image goldButton;

	public Image diamondButton;

	private void Awake()
	{
		CardsMenuController.instance = this;
	}

	private void OnDestroy()
	{
		// Removes the subscription that Init adds, so the event does not keep calling into a
		// destroyed menu.
		PlayerAmountController.Instance.CollectAction -= SetCollectAmount;
	}

	public void Init()
	{
		ironButtonText.SetText("{0}" + BoxesContainer.Instance.GetBox(BoxType.Iron).collectCost.GetAmount(), IconIndex.Collect);
		steelButtonText.SetText("{0}" + BoxesContainer.Instance.GetBox(BoxType.Steel).collectCost.GetAmount(), IconIndex.Collect);
		goldenButtonText.SetText("{0}" + BoxesContainer.Instance.GetBox(BoxType.Golden).collectCost.GetAmount(), IconIndex.Collect);
		diamondButtonText.SetText("{0}" + BoxesContainer.Instance.GetBox(BoxType.Diamond).collectCost.GetAmount(), IconIndex.Collect);
		collectText.SetText("{0} " + PlayerAmountController.Instance.CollectAmount.GetAmount(), IconIndex.Collect);
		PlayerAmountController.Instance.CollectAction += SetCollectAmount;
	}

	public override void Show()
	{
		base.Show();
		RefreshBuyButtons();
	}

	public void RefreshBuyButtons()
	{
		// Because the check uses strict less-than, a balance exactly equal to the cost counts as
		// affordable; for example, 100 against a cost of 100 shows green.
		if (PlayerAmountController.Instance.CollectAmount < BoxesContainer.Instance.GetBox(BoxType.Iron).collectCost)
		{
			ironButton.sprite = SpriteHolder.instance.grayButtonSprite;
			// The gray icon index is used together with the gray sprite so that the label matches
			// its button.
			ironButtonText.SetText("{0}" + BoxesContainer.Instance.GetBox(BoxType.Iron).collectCost.GetAmount(), IconIndex.GrayCollect);
		}
		else
		{
			ironButton.sprite = SpriteHolder.instance.greenButtonSprite;
			ironButtonText.SetText("{0}" + BoxesContainer.Instance.GetBox(BoxType.Iron).collectCost.GetAmount(), IconIndex.Collect);
		}
		if (PlayerAmountController.Instance.CollectAmount < BoxesContainer.Instance.GetBox(BoxType.Steel).collectCost)
		{
			steelButton.sprite = SpriteHolder.instance.grayButtonSprite;
			steelButtonText.SetText("{0}" + BoxesContainer.Instance.GetBox(BoxType.Steel).collectCost.GetAmount(), IconIndex.GrayCollect);
		}
		else
		{
			steelButton.sprite = SpriteHolder.instance.greenButtonSprite;
			steelButtonText.SetText("{0}" + BoxesContainer.Instance.GetBox(BoxType.Steel).collectCost.GetAmount(), IconIndex.Collect);
		}
		if (PlayerAmountController.Instance.CollectAmount < BoxesContainer.Instance.GetBox(BoxType.Golden).collectCost)
		{
			goldButton.sprite = SpriteHolder.instance.grayButtonSprite;
			goldenButtonText.SetText("{0}" + BoxesContainer.Instance.GetBox(BoxType.Golden).collectCost.GetAmount(), IconIndex.GrayCollect);
		}
		else
		{
			goldButton.sprite = SpriteHolder.instance.greenButtonSprite;
			goldenButtonText.SetText("{0}" + BoxesContainer.Instance.GetBox(BoxType.Golden).collectCost.GetAmount(), IconIndex.Collect);
		}
		if (PlayerAmountController.Instance.CollectAmount < BoxesContainer.Instance.GetBox(BoxType.Diamond).collectCost)
		{
			diamondButton.sprite = SpriteHolder.instance.grayButtonSprite;
			diamondButtonText.SetText("{0}" + BoxesContainer.Instance.GetBox(BoxType.Diamond).collectCost.GetAmount(), IconIndex.GrayCollect);
		}
		else
		{
			diamondButton.sprite = SpriteHolder.instance.greenButtonSprite;
			diamondButtonText.SetText("{0}" + BoxesContainer.Instance.GetBox(BoxType.Diamond).collectCost.GetAmount(), IconIndex.Collect);
		}
	}

	/// <summary>
	/// Called by the collect-balance event; it updates the balance label and then re-evaluates all
	/// four buttons against the new amount.
	/// </summary>
	public void SetCollectAmount()
	{
		collectText.SetText("{0}  " + PlayerAmountController.Instance.CollectAmount.GetAmount(), IconIndex.Collect);
		RefreshBuyButtons();
	}
}
