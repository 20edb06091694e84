/// <summary>
/// Shows two starter packs in one window. Data amount[0] and amount[1] hold the indices of two
/// starter pack IAPs. Each index picks a child window of matching type, which gets its own data,
/// bonuses and price. BuyUp and BuyDown buy the first or second child's product.
/// </summary>
public class DoubleStarterPackController : StarterPackWindowController, IClose {
    private StarterPackWindowController[] starterPacks;
    public StarterPackControler controller;
    public MixedCollectStarterPackWindowController[] mixedCollectStarterPackWindowController;
    public AscendMixedStarterPackWindowController[] ascendMixedStarterPackWindowController;

    public override void Show(int index) {
        
        // SetBonuses writes into this array, so it has to exist before anything calls SetBonuses.
        // It is created anew on every Show.
        starterPacks = new StarterPackWindowController[2];
        
        base.Show(index);
    }

    public override void SetBonuses() {
        // The float amount is truncated to an int index, so 1.0 selects starter pack IAP 1. Each
        // child's data is assigned before its SetBonuses and SetPrice run, because both read it.
        IAPData iapData = IAPContainer.Instance.GetStarterPackIAP((int)data.amount[0]);
        starterPacks[0] = SelestStarterPackWindow(iapData, 0);
        starterPacks[0].data = iapData;
        starterPacks[0].SetBonuses();
        starterPacks[0].SetPrice(iapData.iapID);

        iapData = IAPContainer.Instance.GetStarterPackIAP((int)data.amount[1]);
        starterPacks[1] = SelestStarterPackWindow(iapData, 1);
        starterPacks[1].data = iapData;
        starterPacks[1].SetBonuses();
        starterPacks[1].SetPrice(iapData.iapID);
    }

    public void BuyUp() {
        // A purchase is started only when there is a connection. Otherwise the no-internet popup
        // is shown and nothing is bought.
        if(ConnectivityManager.Instance.IsInternetConnected()) {
        IAPManager.instance.BuyProduct(starterPacks[0].data.iapID);
        }else {
            GUIController.instance.noInternetPopup.Show();
        }
    }

    public void BuyDown() {
        if(ConnectivityManager.Instance.IsInternetConnected()) {
        IAPManager.instance.BuyProduct(starterPacks[1].data.iapID);
        }else {
            GUIController.instance.noInternetPopup.Show();
        }
    }

    /// <summary>
    /// The index selects the top or bottom view from the array that matches the IAP type, and the
    /// header sprite is taken from the shared controller. None and all other types return null.
    /// </summary>
    private StarterPackWindowController SelestStarterPackWindow(IAPData data, int index) {
        StarterPackWindowController selectedController = null;
        switch (data.type) {
            case IAPType.None:
                break;
            case IAPType.MixedCollect:
                selectedController = mixedCollectStarterPackWindowController[index];
                selectedController.headerImage.sprite = controller.premiumSprite;
                break;
            case IAPType.MixedAscend:
                selectedController = ascendMixedStarterPackWindowController[index];
                selectedController.headerImage.sprite = controller.ascendSprite;
                break;

            default:
                break;
        }
        return selectedController;
    }
}
