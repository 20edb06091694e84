/*
 * Builds up to twelve achievement rows from a prefab and gives each a tracker object picked by its
 * index. Init starts a coroutine that refreshes the panel once a second, and Show restarts it. A
 * non-forced Refresh updates one row per frame, while a forced Refresh updates every row at once.
 * Either kind of Refresh sets the collect-all button and notification badge from whether any
 * tracker can upgrade, and reports external unlocks. Show and Close slide the panel with DOTween,
 * switch raycasts, input and the main camera, and block animations elsewhere. Init must run before
 * Show, because Show uses rectTransform and items.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class AchievmentPaneController : MonoBehaviour, IGuiControl, IClose
{
    [HideInInspector]
    private List<AchievmentItem> items;
    public GraphicRaycaster canvasParent;
    public CanvasGroup group;
    public ScrollRect scrollRect;
    public GameObject achievmentPrefab;
    public Transform achievmentsParent;

    public Text	complited;

    public LocalizedLabel performanceBonus;
    public Text bonusValueText;
    private RectTransform rectTransform;

    public LocalizedLabel descriptionText;

    public Button collectAllButton;

    /// <summary>
    /// Set by Init and cleared by the first HideLockers run, which records startPosY at that
    /// moment.
    /// </summary>
    bool firstShow = false;
    /// <summary>
    /// Local Y of the list parent captured 0.35 s after the first Show; HidingParticles measures
    /// scrolling from it.
    /// </summary>
    float startPosY;

    /// <summary>
    /// True between Show and Close; Refresh updates the completed count and bonus text only while
    /// it is set.
    /// </summary>
    bool visible = false;

    void InstantiateAchievment(int id)
    {
        GameObject g = (GameObject)Instantiate(achievmentPrefab, achievmentsParent);
        g.SetActive(true);
        AchievmentItem item = g.GetComponent<AchievmentItem>();
        item.SetID(id);
        item.controller = this;
        // Refreshed before it is added to items; RefreshItem does nothing unless the group is
        // interactable.
        RefreshItem(item, id);
        items.Add(item);
    }

    /// <summary>
    /// Turns off the full-bar glow on every row; Close calls it.
    /// </summary>
    void DeactiveGlow()
    {
        for (int i = 0; i < items.Count; i++)
        {
            items[i].fullBarAnim.SetActive(false);
        }
    }

    /// <summary>
    /// Fills one row from AchievmentManager data, but only while the group is interactable (Show
    /// sets this, Close clears it), so ticks while hidden skip row updates.
    /// </summary>
    void RefreshItem(AchievmentItem it, int id)
    {
        if (group.interactable)
        {
            it.SetStarts(AchievmentManager.Instance.GetLevel(id));
            it.description.localizationId = AchievmentManager.Instance.GetDescription(id);
            // For id 3 the description parameter is a league title looked up by key: a required
            // amount of 2 gives the key main_league2_title. For other ids it is the amount itself.
            if (id == 3)
            {
                it.description.localizationParams[0] = LocalizationManager.GetText(string.Format("main_league{0}_title", AchievmentManager.Instance.GetAmountReq(id).GetAmount()));
            }
            else
            {
                it.description.localizationParams[0] = AchievmentManager.Instance.GetAmountReq(id).GetAmount();
            }
            it.description.Refresh();
            it.RefreshButton();
            it.UpdateProgressBar();
            it.UpdateButton();
        }
    }

    /// <summary>
    /// Writes to items[(int)id], so the row for that index must already exist; Init guarantees this
    /// by calling it right after InstantiateAchievment. Enum values without a case leave achieType
    /// null, and Refresh and CollectAll skip those rows.
    /// </summary>
    void SetEvent(AchievmentType id)
    {
        switch (id)
        {
            case AchievmentType.Performance:
                items[(int)id].achieType = new PerformanceAchievment();
                break;
            case AchievmentType.CollectSoft:
                items[(int)id].achieType = new CashAchievment();
                break;
            case AchievmentType.NormalOpponent:
                items[(int)id].achieType = new NormalOpponentAchievment();
                break;
            case AchievmentType.Tap:
                items[(int)id].achieType = new TapAchevment();
                break;
            case AchievmentType.Skill:
                items[(int)id].achieType = new SkillAchievment();
                break;
            case AchievmentType.Cards:
                items[(int)id].achieType = new CardAchievment();
                break;
            case AchievmentType.UniqueCard:
                items[(int)id].achieType = new UniqueCardAchievment();
                break;
            case AchievmentType.Ascend:
                items[(int)id].achieType = new AscendAchievment();
                break;
            case AchievmentType.Nitro:
                items[(int)id].achieType = new NitroAchievment();
                break;
            case AchievmentType.GrandPrix:
                items[(int)id].achieType = new GrandPrixAchievment();
                break;
            case AchievmentType.Trophy:
                items[(int)id].achieType = new TrophyAchievement();
                break;
            case AchievmentType.Cars:
                items[(int)id].achieType = new CarAchievement();
                break;
        }
    }

    /// <summary>
    /// Runs until StopAllCoroutines; started by Init and started again by Show after it stops it.
    /// </summary>
    IEnumerator UpdateAchievments()
    {
        while (true)
        {
            Refresh(false);
            yield return new WaitForSeconds(1);
        }
    }

    public void Init()
    {
        items = new List<AchievmentItem>();
        int count = AchievmentsContainer.Instance.GetAchievmentsCount();
        // SetEvent has twelve cases, and rows past the twelfth are never created.
        if(count>12)
        {
            count = 12;
        }
        for (int i = 0; i < count; i++)
        {
            InstantiateAchievment(i);
            // Casts the row index to the enum, so container ids and AchievmentType values must
            // line up.
            SetEvent((AchievmentType)i);
        }
        rectTransform = this.GetComponent<RectTransform>();
        StartCoroutine("UpdateAchievments");

        // The bonus fraction becomes a percent: 0.05 gives 5 and the text "5%".
        float bonusValue = StartParametersDataController.AchievementPreformancebonus * 100;
        descriptionText.localizationParams[0] = string.Format("{0}%", bonusValue);
        descriptionText.Refresh();

        firstShow = true;
    }
    
    /// <summary>
    /// Re-enables the main camera and cancels a pending HideCam, so a close within 0.6 s of Show
    /// doesn't leave the camera off.
    /// </summary>
    public void OnHide()
    {
        MainCam.instance.EnableCamera();
        CancelInvoke("HideCam");
    }

    void HideCam()
    {
        MainCam.instance.DisableCamera();
    }

    public void OnShow()
    {
        // Disables the camera 0.6 s after showing, just after the 0.5 s slide-in ends.
        Invoke("HideCam", 0.6f);
    }

    public void Show()
    {
        visible = true;
        OnShow();
        canvasParent.enabled = true;
        ProgressBarController.instance.BlockAnimation = true;
        NitroPanel.instance.nitroParticle.SetActive(false);
        ProgressBarController.instance.cashSoft.gameObject.SetActive(false);
        ProgressBarController.instance.cashCollect.gameObject.SetActive(false);
        NitroPanel.instance.animationBlock = true;
        group.alpha = 1f;
        group.interactable = true;
        group.blocksRaycasts = true;
        // Stops a running Close slide so the two tweens don't fight over Y.
        rectTransform.DOKill();
        rectTransform.DOLocalMoveY(0, 0.5f);
        // Runs after interactable is set, so RefreshItem actually updates every row here.
        Refresh(true);
        GUIController.instance.tournamentProgress.Hide();
        // This also ends any pending alphaTo0 from an earlier Close; the once-a-second refresh
        // loop is started again right after.
        StopAllCoroutines();
        StartCoroutine("UpdateAchievments");
        if (scrollRect != null)
        {
            scrollRect.enabled = true;
        }
        StartCoroutine("HideLockers");
        GameController.Instance.AddFullScreenWindow();
    }

    /// <summary>
    /// Waits 0.35 s before hiding the menu lockers; on the first show it also records where the
    /// list starts.
    /// </summary>
    IEnumerator HideLockers()
    {
        yield return new WaitForSeconds(0.35f);
        MenuPanel.instance.HideLockers();
        if (firstShow)
        {
            firstShow = false;
            startPosY = achievmentsParent.localPosition.y;
        }
    }

    public void Close()
    {
      
        visible = false;
        OnHide();
        canvasParent.enabled = false;
        ProgressBarController.instance.BlockAnimation = false;
        NitroPanel.instance.animationBlock = false;
        // From here on RefreshItem stops updating rows, although the refresh loop keeps running.
        group.interactable = false;
        group.blocksRaycasts = false;
        GUIController.instance.RemoveFromBakcQueue();
        rectTransform.DOKill();
        // Slides the panel up by the full canvas height, out of view.
        rectTransform.DOLocalMoveY(GUIController.instance.mainCanvas.rect.height, 0.5f);
        // Drops alpha only after 0.5 s, the length of the slide; a Show before then cancels this
        // through StopAllCoroutines.
        StartCoroutine("alphaTo0");
        DeactiveGlow();
        if (scrollRect != null)
        {
            scrollRect.enabled = false;
        }
        NitroPanel.instance.nitroParticle.SetActive(true);
        MenuPanel.instance.SetLockers();
        GameController.Instance.RemoveFullScreenWindow();
    }

    IEnumerator alphaTo0()
    {
        yield return new WaitForSeconds(0.5f);
        group.alpha = 0f;
        // Shows tournament progress again, which Show hid.
        GUIController.instance.tournamentProgress.Show();
    }
    /// <summary>
    /// Updates one row per frame instead of all rows in a single frame.
    /// </summary>
    IEnumerator RefreshCoroutine()
    {
        for(int i=0; i<items.Count; i++)
        {
            RefreshItem(items[i], i);
            yield return null;
        }
    }
    /// <summary>
    /// Every call checks the upgrade state of all rows; only the row visuals are either staggered
    /// (false) or immediate (true). Each non-forced call starts another RefreshCoroutine.
    /// </summary>
    public void Refresh(bool forceRefresh = false)
    {
        if (!forceRefresh)
        {
            StartCoroutine("RefreshCoroutine");
        }
        bool collect = false;
        for (int i = 0; i < items.Count; i++)
        {
            if (forceRefresh)
            {
                RefreshItem(items[i], i);
            }
            if (items[i].achieType != null)
            {
                if (items[i].achieType.CanUpgrade())
                {
                    collect = true;
                }
                if (items[i].achieType.CanUpgradeExternal())
                {
                    // Called on every refresh for as long as CanUpgradeExternal stays true.
                    ExternalAchievementsManager.Instance.UnlockAchievement((AchievmentType)i);
                }
            }
        }

        if (collect)
        {
            collectAllButton.interactable = true;
            collectAllButton.image.sprite = SpriteHolder.instance.orangeButtonSprite;
            GUIController.instance.achievementsNotification.SetActive(true);
        }
        else
        {
            collectAllButton.interactable = false;
            collectAllButton.image.sprite = SpriteHolder.instance.grayButtonSprite;
            GUIController.instance.achievementsNotification.SetActive(false);
        }

        if (visible)
        {
            // Percent bonus is the per-level fraction × 100 × the levels sum: 0.01 with 7 levels
            // gives 7, shown as "+7%".
            float bonusValue = StartParametersDataController.AchievementPreformancebonus * 100 * AchievmentManager.Instance.GetLevelsSum();
            complited.text = string.Format("{0}/{1}", AchievmentManager.Instance.GetLevelsSum(), AchievmentManager.Instance.GetMaxLevelSum());
            performanceBonus.localizationId = "achievments_bonus_name";
            performanceBonus.localizationParams[0] = string.Format("");
            bonusValueText.text = string.Format("+{0}%", bonusValue.ToString());
            performanceBonus.Refresh();
        }
    }
    /// <summary>
    /// For each row, upgrades repeatedly while its tracker allows it, then refreshes everything in
    /// one forced pass.
    /// </summary>
    public void CollectAll()
    {
        for (int i = 0; i < items.Count; i++)
        {
            bool collect = true;
            int loopCount = 0;
            int max = AchievmentsContainer.Instance.GetMaxLevel(items[i].id);
            while (collect)
            {
                if (items[i].achieType != null)
                {
                    loopCount++;
                    // Caps the upgrades at the row's max level: with a max of 3, at most three
                    // upgrades happen and the fourth pass breaks.
                    if(loopCount>max)
                    {
                        break;
                    }
                    if (items[i].achieType.CanUpgrade())
                    {
                        items[i].PlayAnimCoroutine();
                        AchievmentManager.Instance.UpgradeAchievment(items[i].id);
                    }
                    else collect = false;
                }
                else break;
            }
           
        }
        Refresh(true);
    }


    
    /// <summary>
    /// Hides the glow on rows scrolled past the top, treating each row as 130 units tall with a
    /// 50-unit margin.
    /// </summary>
    public void HidingParticles()
    {
        float part = (startPosY - achievmentsParent.localPosition.y);
        part += 50f;
        // True while the list sits less than 50 units above startPosY; then every row is
        // unblocked.
        if (-part < 0)
        {
            foreach(AchievmentItem ai in items)
            {
                ai.animBlock = false;
            }  
            return;
        }          
        // Only the first ten rows are checked, so items must hold at least ten. Example: the list
        // at startPosY + 310 gives -part = 260 and 260/130 = 2, so rows 0 to 2 lose their glow and
        // rows 3 to 9 redraw their bars.
        for(int i = 0; i < 10; i++)
        {
            if((-part / 130f >= i))
            {
                if (items[i].fullBarAnim.activeSelf)
                {
                    items[i].animBlock = true;
                    items[i].fullBarAnim.SetActive(false);
                }
            }
            else
            {
                items[i].animBlock = false;
                items[i].UpdateProgressBar();
            }
        }
    }
}
