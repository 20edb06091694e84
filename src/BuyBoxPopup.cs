/*
 * Confirmation popup for buying a card box of one of four types. Init stores the type, sets the
 * matching icon and fills the prompt with the box name and collect cost. BuyBox then calls the
 * GameController rotate method for that type and closes the popup. Show and Close toggle blur,
 * visibility, the back queue and the menu lockers as a pair.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyBoxPopup : MonoBehaviour, IClose
{
    BoxType boxType;

    public TextManager text;
    public Image boxIcon;
    public Sprite bronseIcon;
    public Sprite silverIcon;
    public Sprite goldIcon;
    public Sprite diamondIcon;

    public void Show()
    {
        GameController.Instance.addBlurOnWindow();
        gameObject.SetActive(true);
        GUIController.instance.AddToBackQueue(gameObject);
        MenuPanel.instance.HideLockers();
    }

    public void Close()
    {
        GameController.Instance.removeBlurOnWindow();
        gameObject.SetActive(false);
        GUIController.instance.RemoveFromBakcQueue();
        MenuPanel.instance.SetLockers();
    }

    /// <summary>
    /// Also sets boxIcon as a side effect; a type with no case returns an empty name and leaves the
    /// icon as it was.
    /// </summary>
    string GetBoxTranslation()
    {
        string txt = string.Empty;
        switch (boxType)
        {
            case BoxType.Iron:
                txt = LocalizationManager.GetText("cards_pack1_name");
                boxIcon.sprite = bronseIcon;
                break;
            case BoxType.Steel:
                txt = LocalizationManager.GetText("cards_pack2_name");
                boxIcon.sprite = silverIcon;
                break;
            case BoxType.Golden:
                txt = LocalizationManager.GetText("cards_pack3_name");
                boxIcon.sprite = goldIcon;
                break;
            case BoxType.Diamond:
                txt = LocalizationManager.GetText("cards_pack4_name");
                boxIcon.sprite = diamondIcon;
                break;
        }
        return txt;
    }

    public void Init(BoxType type)
    {
        boxType = type;

        string desc = LocalizationManager.GetText("cards_pack_yesno_text");
        string boxName = GetBoxTranslation();
        // Produces a literal "{0}" followed by the cost, e.g. cost 50 gives "{0}50"; because it is
        // passed as an argument, the braces survive the next Format and reach SetText together
        // with IconIndex.Collect.
        string amount = string.Format("{0}{1}", "{0}", BoxesContainer.Instance.GetBox(boxType).collectCost.GetAmount());
        string fullText = string.Format(desc, boxName, amount);
        text.SetText(fullText, IconIndex.Collect);
    }

    public void BuyBox()
    {
        switch (boxType)
        {
            case BoxType.Iron:
                GameController.Instance.RotateIron();
                break;
            case BoxType.Steel:
                GameController.Instance.RotateSteel();
                break;
            case BoxType.Golden:
                GameController.Instance.RotateGolden();
                break;
            case BoxType.Diamond:
                GameController.Instance.RotateDiamond();
                break;
        }
       
        // Closes for any type, including one that no case matches.
        Close();
    }
}
