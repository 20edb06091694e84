using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controller that manipulating data for Premium Shop
/// Initilize perks for Premium Shop
/// Initilize diamond package for Premium Shop
/// </summary>
public class PremiumShopItemController : MenuObject
{
	private List<PerkViewController> perks;
	private List<IAPItem> items;
	public static PremiumShopItemController instance;

	public GameObject purchasePrefab;
	public GameObject perkPrefab;
	public Transform listParent;
	public TextManager cash;

	// is Show?
	private bool visible;

	public override void Show ()
	{
		base.Show ();
		visible = true;
		PerksDescriptionsRefresh ();
		// Store prices are fetched again on every show, since the IAP manager may have been
		// unavailable during Init.
		RefreshIAPPrices ();
		GameController.Instance.CashMultiplerItem.GetComponent<BonusCashAds> ().UpdateAdsToWatch ();

	}

	public override void Close ()
	{
		visible = false;
		base.Close ();
	}

	/// <summary>
	/// Refresh description of all perks
	/// </summary>
	public void PerksDescriptionsRefresh ()
	{
		// Refreshes only while the shop is shown; Show calls this again, so nothing stale appears.
		if (visible) {
			for (int i = 0; i < perks.Count; i++) {
				perks [i].SetDescription ();
				perks [i].RefreshButton ();
			}
		}
	}

	void Awake ()
	{
		instance = this;
		perks = new List<PerkViewController> ();
		items = new List<IAPItem> ();
	}

	void OnDestroy ()
	{
		// Unsubscribes the handler added in Init so a destroyed shop is never called back.
		PlayerAmountController.Instance.PremiumAction -= RefreshCashValue;
	}

	/// <summary>
	/// Refresh premium's value on Premium Shop
	/// </summary>
	public void RefreshCashValue ()
	{
		// The first "{0}" survives formatting as a literal for the premium icon, followed by the
		// amount.
		cash.SetText (string.Format ("{0}  {1}", "{0}", PlayerAmountController.Instance.PremiumAmount.GetAmount ()), IconIndex.Premium);
	}

	/// <summary>
	/// Initialize view, inculing icons, prices and descriptions
	/// </summary>
	public void Init ()
	{
		RefreshCashValue ();
		// Init must run only once, or the handler is subscribed twice and the list items are
		// duplicated.
		PlayerAmountController.Instance.PremiumAction += RefreshCashValue;
		InstantiatePerks ();
		InstantiateIAPs ();
	}

	/// <summary>
	/// Initialize diamond packages with best price for player on premium shop
	/// </summary>
	private void InstantiateIAPs ()
	{
		int count = IAPContainer.Instance.GetNormalIAPSCount ();

		for (int i = 0; i < count; i++) {
			IAPData iapData = IAPContainer.Instance.GetNormalIAP (i);

			GameObject item = (GameObject)Instantiate (purchasePrefab, listParent);

			item.SetActive (true);
			IAPItem iapScript = item.GetComponent<IAPItem> ();
			iapScript.iapID = i;
			// Pack titles are numbered from 1 while indices start at 0.
			iapScript.iapName.localizationId = string.Format ("premium_pack{0}_title", i + 1);
			iapScript.iapName.Refresh ();
			string description = LocalizationManager.GetText (iapData.description);
			description = string.Format (description, iapData.amount [0]);
			iapScript.value.SetText (description, IconIndex.Premium);

			if (IAPManager.instance != null) {
				// The price is left blank when no IAP manager exists; RefreshIAPPrices fills it in
				// later.
				iapScript.cost.SetText (IAPManager.instance.GetPrice (IAPContainer.Instance.GetNormalProductID (iapScript.iapID)));
			}
			// diamondPackIcons needs at least as many entries as there are normal IAPs.
			iapScript.icon.sprite = SpriteHolder.instance.diamondPackIcons [i];
			items.Add (iapScript);
		}
	}

	/// <summary>
	/// Initialize perks for player.
	/// </summary>
	private void InstantiatePerks ()
	{
		// One view is made for each perk the manager tracks, including perks with a count of zero.
		foreach (KeyValuePair<PerkType, int> item in PerkManager.Instance.Perks) {
			GameObject perkItem = Instantiate (perkPrefab, listParent) as GameObject;
			perkItem.SetActive (true);
			PerkViewController script = perkItem.GetComponent<PerkViewController> ();
			script.Init (item.Key, PerkContainer.Instance.GetPerkData (item.Key));
			perks.Add (script);
		}
	}

	private void RefreshIAPPrices ()
	{
		for (int i = 0; i < items.Count; i++) {
			if (IAPManager.instance != null) {
				items [i].cost.SetText (IAPManager.instance.GetPrice (IAPContainer.Instance.GetNormalProductID (items [i].iapID)));
			}
		}
	}
}
