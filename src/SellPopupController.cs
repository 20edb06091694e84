/*
 * A sell confirmation popup. SetInfo shows the premium and ascend amounts and turns the confirm
 * button gray and unclickable when the premium cost is more than the player holds. Close clears
 * yesButtonAction, so the caller has to assign it again each time before the player can confirm.
 */
using UnityEngine;
using UnityEngine.UI;
public class SellPopupController : MonoBehaviour, IClose
{
	public System.Action yesButtonAction;
	public TextManager premiumValue;
	public TextManager ascendValue;

	public Image button;
	

	public void SetInfo(BigNumber premium, BigNumber ascend)
	{
		if(premium > PlayerAmountController.Instance.PremiumAmount)
		{
			button.sprite = SpriteHolder.instance.grayButtonSprite;
			button.raycastTarget = false;
			// Formatting "{0}" into the first slot leaves a literal {0} in front of the amount, so
			// a premium of 50 becomes "{0}50".
			premiumValue.SetText(string.Format("{0}{1}", "{0}",premium.GetAmount()), new Color(255, 0, 0), IconIndex.Premium);
		} 
		else
		{
			button.sprite = SpriteHolder.instance.greenButtonSprite;
			button.raycastTarget = true;
			premiumValue.SetText(string.Format("{0}{1}", "{0}",premium.GetAmount()), new Color(255, 255, 255), IconIndex.Premium);
		}
		ascendValue.SetText(string.Format("{0}{1}", "{0}",ascend.GetAmount()), IconIndex.Ascend);
	}

	/// <summary>
	/// Shows the sell popup.
	/// </summary>
	public void Show()
	{
		gameObject.SetActive(true);
		GUIController.instance.AddToBackQueue(gameObject);
		MenuPanel.instance.HideLockers();
	}

	public void Close()
	{
		yesButtonAction = null;
		gameObject.SetActive(false);
		GUIController.instance.RemoveFromBakcQueue();
		MenuPanel.instance.SetLockers();
	}

	public void YesButtonAction()
	{
		yesButtonAction.Invoke();
	}
}
