/*
 * Opens the starter pack window that matches a pack's IAP type, but only after the tutorial is
 * finished. ShowStarterPack looks up the pack by index, then its IAP, picks a window controller
 * and calls Show with the same index. While the tutorial is running it starts a coroutine instead,
 * which checks every two seconds and then calls ShowStarterPack again.
 */
using System.Collections;
using UnityEngine;

public class StarterPackControler : MonoBehaviour {
	public CarStarterPackWindowController carStarterPackWindowController;
	public CurrencyPremiumCollectStarterPackWindowController currencyPremiumCollectStarterPackWindowController;
    public DoubleStarterPackController doubleStarterPackController;
    public Sprite ascendSprite;
    public Sprite cardSprite;
    public Sprite gamgSprite;
    public Sprite premiumSprite;


	public void ShowStarterPack(int index) {
		if(TutorialController.GetStep() != TutorialStep.Finish) {
			// The index is passed through the string form of StartCoroutine. Each call made during
			// the tutorial starts its own polling coroutine.
			StartCoroutine("WaitForTutorialEnd", index);
			return;
		}

			StarterPackData starterPack = StarterPackContainer.Instance.GetStarterPack(index);

			// If the pack index is unknown or its type has no window, nothing is shown.
			if(starterPack != null) {
				IAPData data = IAPContainer.Instance.GetIAP(starterPack.iapID);
				StarterPackWindowController selectedController = SelestStarterPackWindow(data);
				if(selectedController != null) {
					selectedController.Show(index);
				}
			}
	}

	private IEnumerator WaitForTutorialEnd(int index) {
		while(TutorialController.GetStep() != TutorialStep.Finish) {
			yield return new WaitForSeconds(2f);
		}
		ShowStarterPack(index);
	}

	private StarterPackWindowController SelestStarterPackWindow(IAPData data) {
		StarterPackWindowController selectedController = null;
		// Only MixedCar, CurrencyPremiumCollect and DoublePack yield a window.
		// CurrencyPremiumCollect also gets the premium header sprite.
		switch (data.type) {
			case IAPType.None:
				break;
			case IAPType.CurrencyPremium:
				break;
			case IAPType.MixedCar:
				selectedController = carStarterPackWindowController;
				break;
			case IAPType.CurrencyPremiumCollect:
				selectedController = currencyPremiumCollectStarterPackWindowController;
                selectedController.headerImage.sprite = premiumSprite;
                break;
			case IAPType.MixedGuild:
                break;
            case IAPType.DoublePack:
                selectedController = doubleStarterPackController;
                break;
			default:
				break;
		}
		return selectedController;
	}
}
