/*
 * Popup offering two diamond packs: one sized to the diamonds still needed and the largest pack at
 * index 4. Show maps requiredDiamonds onto a pack index by thresholds, then fills each IAPItem's
 * title, description, price and icon from IAPContainer, LocalizationManager, IAPManager and
 * SpriteHolder.
 */
using UnityEngine;

public class BuyDiamondsPopup : MonoBehaviour, IClose
{
    public IAPItem iapSmall;
    public IAPItem iapBig;

    public void Show(float requiredDiamonds)
    {
        GUIController.instance.AddToBackQueue(gameObject);
        gameObject.SetActive(true);
        GameController.Instance.addBlurOnWindow();

        int normalIndex = -1;
        // Thresholds pick the pack, e.g. 350 needed gives index 1 and title premium_pack2_title;
        // 3200 or more gives 4, so both slots show the same pack.
        if (requiredDiamonds < 200)
        {
            normalIndex = 0;
        }
        else if(requiredDiamonds < 500)
        {
            normalIndex = 1;
        }
        else if (requiredDiamonds < 1200)
        {
            normalIndex = 2;
        }
        else if (requiredDiamonds < 3200)
        {
            normalIndex = 3;
        }
        else
        {
            normalIndex = 4;
        }

        IAPData data = IAPContainer.Instance.GetNormalIAP(normalIndex);
        iapSmall.iapID = normalIndex;
        iapSmall.iapName.localizationId = string.Format("premium_pack{0}_title", normalIndex + 1);
        iapSmall.iapName.Refresh();
        string description = LocalizationManager.GetText(data.description);
        // The localized description takes the pack's first amount as its {0} value.
        description = string.Format(description, data.amount[0]);
        iapSmall.value.SetText(description, IconIndex.Premium);      
        iapSmall.cost.SetText(IAPManager.instance.GetPrice(IAPContainer.Instance.GetNormalProductID(iapSmall.iapID)));
        iapSmall.icon.sprite = SpriteHolder.instance.diamondPackIcons[normalIndex];

        data = IAPContainer.Instance.GetNormalIAP(4);
        iapBig.iapID = 4;
        iapBig.iapName.localizationId = string.Format("premium_pack5_title");
        iapBig.iapName.Refresh();
        description = LocalizationManager.GetText(data.description);
        description = string.Format(description, data.amount[0]);
        iapBig.value.SetText(description, IconIndex.Premium);
        iapBig.cost.SetText(IAPManager.instance.GetPrice(IAPContainer.Instance.GetNormalProductID(iapBig.iapID)));
        iapBig.icon.sprite = SpriteHolder.instance.diamondPackIcons[4];
    }

    public void Close()
    {
        gameObject.SetActive(false);
        GUIController.instance.RemoveFromBakcQueue();
        GameController.Instance.removeBlurOnWindow();
    }
}
