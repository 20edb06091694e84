/*
 * Shows four currency balances. Show activates the bar, writes each label and then subscribes one
 * updater per currency to PlayerAmountController's change events; Hide deactivates the bar and
 * removes those subscriptions. Init simply shows the bar.
 */
using UnityEngine;

public class CashBarController : MonoBehaviour
{
	public TextManager softMoney;

	public TextManager ascendMoney;

	public TextManager premiumMoney;

	public TextManager collectMoney;

	public void Init()
	{
		Show();
	}

	public void Show()
	{
		base.gameObject.SetActive(value: true);
		UpdateSoft();
		UpdateAscend();
		UpdatePremium();
		UpdateCollect();
		// Subscribing after the first round of updates means the labels already show current
		// values before any change event fires.
		PlayerAmountController.Instance.SoftAction += UpdateSoft;
		PlayerAmountController.Instance.AscendAction += UpdateAscend;
		PlayerAmountController.Instance.PremiumAction += UpdatePremium;
		PlayerAmountController.Instance.CollectAction += UpdateCollect;
	}

	public void Hide()
	{
		base.gameObject.SetActive(value: false);
		PlayerAmountController.Instance.SoftAction -= UpdateSoft;
		PlayerAmountController.Instance.AscendAction -= UpdateAscend;
		PlayerAmountController.Instance.PremiumAction -= UpdatePremium;
		PlayerAmountController.Instance.CollectAction -= UpdateCollect;
	}

	private void UpdateSoft()
	{
		softMoney.SetText(FormatText(PlayerAmountController.Instance.SoftAmount.GetAmount()), IconIndex.Cash);
	}

	private void UpdateAscend()
	{
		ascendMoney.SetText(FormatText(PlayerAmountController.Instance.AscendAmount.GetAmount()), IconIndex.Ascend);
	}

	private void UpdatePremium()
	{
		premiumMoney.SetText(FormatText(PlayerAmountController.Instance.PremiumAmount.GetAmount()), IconIndex.Premium);
	}

	private void UpdateCollect()
	{
		collectMoney.SetText(FormatText(PlayerAmountController.Instance.CollectAmount.GetAmount()), IconIndex.Collect);
	}

	private string FormatText(string text)
	{
		// Puts the "{0}" placeholder in front of the amount; for example, "250" becomes "{0}250".
		return $"{"{0}"}{text}";
	}
}
