/*
 * Runs a bottom-anchored menu panel that slides up to show one of five submenus (basic upgrades,
 * ascend, skills, cards, premium shop) and slides back down to its buttons bar. Awake sets the
 * static instance, activates every submenu object and applies the tutorial lockers; Init must run
 * after it to initialise the item controllers and close all submenus. Show enables input, joins
 * the back queue and changes camera only on first open, picks the submenu through SwichMenu and
 * suspends the nitro and progress bar visuals. Close and ForceClose reverse this, one animated and
 * one immediate. NitroPanel reads isShow to decide whether to show its fire effect.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MenuPanel : MonoBehaviour,IClose 
{
    /// <summary>
    /// Set in Awake; NitroPanel reads isShow through it, and OptionsPane calls HideLockers and
    /// SetLockers through it.
    /// </summary>
    public static MenuPanel instance;
    public RectTransform buttonsBar;
    public RectTransform basicUpgradesContent;

    public GameObject basicUpgrades;
    public GameObject ascendUpgrades;
    public GameObject skillsMenu;
    public GameObject cardsMenu;
    public GameObject premiumShop;
    private RectTransform rectTransform;
    /// <summary>
    /// Parallel by index with textButtons; SetIcons walks icons.Length, so textButtons needs at
    /// least as many entries. Indices 0 to 4 follow the submenu order used in SwichMenu.
    /// </summary>
    public GameObject[] icons;
    public Text[] textButtons;
    /// <summary>
    /// Four padlock overlays. Locker 0 covers textButtons[0], locker 1 covers textButtons[2],
    /// locker 2 covers textButtons[1] and locker 3 covers textButtons[3]; SetLockers and
    /// UnlockMenuCoroutine use the same pairing.
    /// </summary>
    public GameObject[] lockers;

    public GameObject closeButton;
    /// <summary>
    /// Enabled in Show and disabled in both close paths, so the panel takes clicks only while open.
    /// </summary>
    [SerializeField] public List<GraphicRaycaster> canvasParent;

    /// <summary>
    /// Holds the submenu that is open and is reset to None by both close paths.
    /// </summary>
    public MenuPanelEnum menuPanelEnum = MenuPanelEnum.None;
    public bool isShow;

    public AudioSource openSound;
    public AudioSource slideSound;

    public GameObject unlockCrewFade;

    void Awake ()
    {
        instance = this;
        rectTransform = GetComponent<RectTransform>();
        // Every submenu object is activated up front. Hiding them is left to each controller's
        // Close, which CloseAllMenus calls from Init.
        basicUpgrades.SetActive(true);
        ascendUpgrades.SetActive(true);
        skillsMenu.SetActive(true);
        cardsMenu.SetActive(true);
        premiumShop.SetActive(true);
        SetLockers();
    }

    public void Init()
    {
        // CloseAllMenus at the end reaches each controller through its static instance, so those
        // instances must exist before Init runs.
        BasicUpgradeItemsController.instance.Init();
        AscendTeamMemberItemsController.instance.Init();
        SkillItemsController.instance.Init();
        PremiumShopItemController premShopCont = premiumShop.GetComponent<PremiumShopItemController>();
        premShopCont.Init();
        SetIcons(-1);
        CloseAllMenus();
    }

    /// <summary>
    /// Highlights only the button at index num, with its icon on and white text, and resets every
    /// other button to black text with no icon. Passing -1 matches no index, so all buttons are
    /// reset. For example, SetIcons(2) for SkillsMenu lights only the third icon.
    /// </summary>
    void SetIcons(int num)
    {
        for (int i = 0; i < icons.Length; i++)
        {
            if (i == num)
            {
                icons[i].SetActive(true);
                textButtons[i].color = Color.white;
            }
            else 
            {
                icons[i].SetActive(false);
                textButtons[i].color = Color.black;
            }
        }
    }





    public void UnlockMenu(int id)
    {
        // The coroutine is started by its string name. Ids outside 0 to 3 match no case and do
        // nothing.
        StartCoroutine("UnlockMenuCoroutine", id);
    }

    IEnumerator UnlockMenuCoroutine(int id)
    {
        // Each case plays the locker's Animation, waits one second for it, then hides the locker
        // and shows the label it covered.
        switch (id)
        {
            case 0:
                lockers[0].GetComponent<Animation>().Play();
                yield return new WaitForSeconds(1f);
                lockers[0].SetActive(false);
                textButtons[0].gameObject.SetActive(true);
                break;
            case 1:
                lockers[1].GetComponent<Animation>().Play();
                yield return new WaitForSeconds(1f);
                lockers[1].SetActive(false);
                textButtons[2].gameObject.SetActive(true);
                break;
            case 2:
                lockers[2].GetComponent<Animation>().Play();
                yield return new WaitForSeconds(1f);
                lockers[2].SetActive(false);
                textButtons[1].gameObject.SetActive(true);
                break;
            case 3:
                lockers[3].GetComponent<Animation>().Play();
                yield return new WaitForSeconds(1f);
                lockers[3].SetActive(false);
                textButtons[3].gameObject.SetActive(true);
                break;
        }

        yield return null;
        
    }


    public void SetLockers()
    {
        // Each flag is read with a default of false. An unfinished tutorial shows its locker and
        // hides its label. A finished one only shows the label and leaves the locker's state
        // unchanged.
        if (PlayerPrefsController.GetBool("UpgradeTutorialFinish", false) == false)
        {
            lockers[0].SetActive(true);
            textButtons[0].gameObject.SetActive(false);
        }
        else
        {
            textButtons[0].gameObject.SetActive(true);
        }

        if (PlayerPrefsController.GetBool("SkillTutorialFinish", false) == false)
        {
            lockers[1].SetActive(true);
            textButtons[2].gameObject.SetActive(false);
        }
        else
        {
            textButtons[2].gameObject.SetActive(true);
        }

        if (PlayerPrefsController.GetBool("AscendTutorialFinish", false) == false)
        {
            lockers[2].SetActive(true);
            textButtons[1].gameObject.SetActive(false);
        }
        else
        {
            textButtons[1].gameObject.SetActive(true);
        }

        if (PlayerPrefsController.GetBool("CardTutorialFinish", false) == false)
        {
            lockers[3].SetActive(true);
            textButtons[3].gameObject.SetActive(false);
        }
        else
        {
            textButtons[3].gameObject.SetActive(true);
        }


    }

    public void HideLockers()
    {
        foreach (GameObject item in lockers)
        {
            item.SetActive(false);
        }
    }







    void Show()
    {
        isShow = true;

        rectTransform.DOKill();
        // The target Y puts the panel's bottom edge on the canvas's bottom edge when the pivot is
        // centred. With a canvas 1920 high and a panel 1200 high, the target is -960 + 600 = -360.
        // DOKill first stops any slide still running.
        rectTransform.DOLocalMoveY((-GUIController.instance.mainCanvas.rect.height / 2) + (rectTransform.rect.height / 2), 0.5f);
    }

    void ForceShow()
    {
        isShow = true;
        rectTransform.localPosition = new Vector3(rectTransform.localPosition.x, (-GUIController.instance.mainCanvas.rect.height / 2) + (rectTransform.rect.height / 2), rectTransform.localPosition.z);
    }

    public void Show(MenuPanelEnum menuPanelEnum, bool force = false,bool cameraChange = true)
    {
        // Raycasters are re-enabled on every call, including a switch between submenus while the
        // panel is already open.
        foreach (GraphicRaycaster item in canvasParent)
        {
            item.enabled = true;
        }
        // The sound, the back-queue entry and the camera change happen only when the panel goes
        // from closed to open. A second Show while open only switches the submenu, so each open
        // adds one back-queue entry.
        if (!isShow)
        {
            slideSound.Play();
            GUIController.instance.AddToBackQueue(gameObject);
            if (cameraChange)
            {
                GameController.Instance.blend.ChangeCameraFrame("MenuCamera");
            }
        }

        this.menuPanelEnum = menuPanelEnum;
        SwichMenu(menuPanelEnum);

        if (force)
        {
            ForceShow();
        }
        else
        {
            Show();
        }

        closeButton.SetActive(true);

        // While the menu is up, the cash bar, nitro particles and the soft and collect cash
        // displays are hidden, and nitro and progress bar animations are blocked. Close and
        // ForceClose undo this.
        GUIController.instance.cashBarController.Hide();

        NitroPanel.instance.nitroParticle.SetActive(false);
        ProgressBarController.instance.cashSoft.gameObject.SetActive(false);
        ProgressBarController.instance.cashCollect.gameObject.SetActive(false);
        NitroPanel.instance.animationBlock = true;
        ProgressBarController.instance.BlockAnimation = true;

        // Schedules the nitro panel's fade-out 0.5 s later, which matches the length of the slide.
        NitroPanel.instance.OnHide();
    }


    public void ForceClose()
    {
        foreach (GraphicRaycaster item in canvasParent)
        {
            item.enabled = false;
        }

        GameController.Instance.blend.ChangeCameraFrame("GamePlayCamera");
        isShow = false;
        // The closed Y leaves the panel's top edge half a buttons-bar height above the canvas
        // bottom. With a canvas of 1920, a panel of 1200 and a bar of 200, this gives -960 - 600 +
        // 100 = -1460, with the top edge at -860.
        rectTransform.localPosition = new Vector3(rectTransform.localPosition.x, -GUIController.instance.mainCanvas.rect.height / 2 - rectTransform.rect.height / 2 + buttonsBar.rect.height / 2, rectTransform.localPosition.z);
        SetIcons(-1);
        GUIController.instance.RemoveFromBakcQueue();
        
        closeButton.SetActive(false);

        GUIController.instance.cashBarController.Show();

        menuPanelEnum = MenuPanelEnum.None;
        NitroPanel.instance.animationBlock = false;
        ProgressBarController.instance.BlockAnimation = false;
        // Unlike Close, this leaves the nitro particles off and schedules the nitro panel to hide.
        NitroPanel.instance.OnHide();
        CloseAllMenus();
    }

    public void Close()
    {
        openSound.Play();
        foreach (GraphicRaycaster item in canvasParent)
        {
            item.enabled = false;
        }

        slideSound.Play();

        GameController.Instance.blend.ChangeCameraFrame("GamePlayCamera");
        isShow = false;
        rectTransform.DOKill();
        // This is the same closed position as in ForceClose, reached through a 0.5 s tween.
        rectTransform.DOLocalMoveY((-GUIController.instance.mainCanvas.rect.height / 2) - (rectTransform.rect.height / 2) + (buttonsBar.rect.height / 2), 0.5f);
        SetIcons(-1);
        GUIController.instance.RemoveFromBakcQueue();
        closeButton.SetActive(false);

        GUIController.instance.cashBarController.Show();

        menuPanelEnum = MenuPanelEnum.None;
        NitroPanel.instance.animationBlock = false;
        ProgressBarController.instance.BlockAnimation = false;
        NitroPanel.instance.nitroParticle.SetActive(true);

        // Cancels the hide that Show scheduled and makes the nitro panel visible again.
        NitroPanel.instance.OnShow();
        CloseAllMenus();
    }

    void SwichMenu(MenuPanelEnum menuPanelEnum)
    {
        openSound.Play();
        // Every submenu is closed first, so only the chosen one ends up open. None matches no
        // case, which leaves all submenus closed and the icons unchanged.
        CloseAllMenus();
        switch (menuPanelEnum)
        {
            case MenuPanelEnum.BasicUpgrades:

                BasicUpgradeItemsController.instance.Show();
                SetIcons(0);
                break;
            case MenuPanelEnum.AscendUpgrades:
                AscendTeamMemberItemsController.instance.Show();
                SetIcons(1);
                break;
            case MenuPanelEnum.SkillsMenu:
                SkillItemsController.instance.Show();
                SetIcons(2);
                break;
            case MenuPanelEnum.CardsMenu:
                CardsMenuController.instance.Show();
                SetIcons(3);
                break;
            case MenuPanelEnum.PremiumShop:
                PremiumShopItemController.instance.Show();
                SetIcons(4);
                break;
        }
    }

    /// <summary>
    /// Also hides unlockCrewFade. Init, SwichMenu and both close paths call this method.
    /// </summary>
    void CloseAllMenus()
    {
        unlockCrewFade.SetActive(false);
        BasicUpgradeItemsController.instance.Close();
        AscendTeamMemberItemsController.instance.Close();
        SkillItemsController.instance.Close();
        CardsMenuController.instance.Close();
        PremiumShopItemController.instance.Close();
    }
}
