/*
 * Acts as the central hub for the game screen's UI. Awake publishes the singleton instance and
 * creates backQueue, a stack of open windows. Popups push themselves when shown and pop through
 * RemoveFromBakcQueue when closed, while Escape outside tutorials and CloseAllWindows call the top
 * window's IClose.Close. Update applies held turn buttons every frame, and Tap drives the engine,
 * camera and tap texts. The remaining handlers toggle MenuPanel sections or open popups, and the
 * public sprites are read by other windows.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using I2.Loc;
using MIVEFEN;
using MIVEFEN.PlayFabPhotonPlugin;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;


public class GUIController : MonoBehaviour {
    /// <summary>
    /// Holds the server time of the previous tap, which Tap uses to drop taps that arrive closer
    /// than 5 ms apart.
    /// </summary>
    private DateTime lastTapTime;
    public static GUIController instance;
    [HideInInspector] public RectTransform mainCanvas;
    public AchievmentPaneController achievmentsPane;
    public RectTransform menuPanel;
    public OptionsPane optionsPane;
    public GarageController garage;
    public SkillInfoPane skillInfo;
    public AscendPaneController ascendPane;
    public LeaderboardsController leaderbords;
    public AdPopup adPopup;
    public UpgradeInfoPopup upgradeInfo;
    public DailyController daily;
    public GameObject dailyButton;
    public MenuCompetitionController competitionMenuView;
    public TournamentProgress tournamentProgress;
    public RaterWindow rater;
    public GameObject thanksPopup;
    public StarterPackControler starterPackController;
    public GameObject achievementsNotification, garageNotification;
    public GameObject tapBonusText;
    public RectTransform tapTextParent;

    public CompetitionController competition;
    public SkillButtonsController skillButtons;
    public GameObject fade;

    public Canvas canvasCamera;
    public BuyBoxPopup buyBoxPopup;
    public CashBarController cashBarController;
    public StarterpackButton starterPackButton;
    public SwipeArrowController swipeArrowController;
    public AudioSource tapSource;

    public BuyDiamondsPopup buyDiamondsPopup;

    public NoInternetPopup noInternetPopup;

    public Animation trophyRewardAnim;
    public TextMesh trophyRewardText;

    public Animation trophyHardCashAnimation;

    public GameObject loaderBlendPrefab;

    public GarageButtonView garageButtonView;
    public BlueprintAnimationController blueprintAnimation;
    public BlueprintAnimationContainer blueprintContainer;
    /// <summary>
    /// While true, both popping the back queue and the back action are ignored, which freezes the
    /// window stack.
    /// </summary>
    public bool crewHiring = false;


    public PlayerPrefsConflictPopup playerPrefsConflictPopup;
    public FailPopup failPopup;
    public FacebookConflictPopup facebookConflictPopup;
    public WrongSessionTicketPopup wrongSessionTicketPopup;
    public GameObject tournamentButton;
    public StartTournamentPopup startTournamentPopup;
    public RewardsPanePopup rewardsPanePopup;
    public ActiveTournamentPopup activeTournamentPopup;
    public FinishTournamentPopup finishTournamentPopup;
    public Sprite blueprintIcon;
    public Sprite currencyPremiumIcon;
    public Sprite currencyCollectIcon;
    public Sprite cashCaseIcon;
    public Sprite nitroBurstIcon;
    public Sprite firstPlaceIcon;
    public Sprite secondPlaceIcon;
    public Sprite thirdPlaceIcon;
    public Sprite textPlaceIcon;
    public AdOffPopup adOffPopup;

    /// <summary>
    /// The down handlers set these flags and the up handlers clear them. Update turns the car every
    /// frame while a flag is set, so holding a button turns continuously.
    /// </summary>
    private bool turnRight = false;
    private bool turnLeft = false;

    private List<GameObject> backQueue;

    /// <summary>
    /// The static instance is assigned here, so the static Init and any class reading
    /// GUIController.instance must run after this Awake.
    /// </summary>
    void Awake() {
        crewHiring = false;
        backQueue = new List<GameObject>();
        mainCanvas = GetComponent<RectTransform>();
        instance = this;
    }

    void Update() {
        if (turnRight)
            TurnRight();
        if (turnLeft)
            TurnLeft();
        // Escape does nothing while any tutorial is running.
        if (Input.GetKeyDown(KeyCode.Escape) && TutorialController.currentTutorial == TutorialType.None)
            BackAction();

    }

    public void TrophyRewardAnimation(string rewardText) {
        trophyRewardText.text = rewardText;
        trophyRewardAnim.Play();
    }

    /// <summary>
    /// Each top window's Close is expected to remove it from the queue through RemoveFromBakcQueue.
    /// The loop ends only when the queue is empty.
    /// </summary>
    public void CloseAllWindows() {
        while (backQueue.Count > 0)
            BackAction();
    }

    public bool IsBackQueueEmpty() {
        if (backQueue.Count > 0)
            return false;
        return true;
    }

    public void AddToBackQueue(GameObject item) {
        backQueue.Add(item);
    }

    /// <summary>
    /// Pops the newest entry rather than a specific object, so windows must close in the order they
    /// were pushed. An empty queue or a true crewHiring makes this a no-op.
    /// </summary>
    public void RemoveFromBakcQueue() {
        if (crewHiring)
            return;
        if (backQueue.Count > 0)
            backQueue.RemoveAt(backQueue.Count - 1);
    }

    /// <summary>
    /// A top window without an IClose component is left open.
    /// </summary>
    void BackAction() {
        if (crewHiring)
            return;
        if (backQueue.Count > 0) {
            var c = backQueue[backQueue.Count - 1].GetComponent<IClose>();
            if (c != null)
                c.Close();
        }
    }

    /// <summary>
    /// Initializes the menu, nitro panel, cash bar and competition, and refreshes the skill
    /// buttons. It depends on instance already being set.
    /// </summary>
    public static void Init() {
        MenuPanel.instance.Init();
        NitroPanel.instance.Init();
        instance.cashBarController.Init();
        instance.competition.Init();
        instance.skillButtons.RefreshButtons();
    }

    /// <summary>
    /// Taps are ignored during the Turn tutorial step. Otherwise lastTapTime updates on every call,
    /// so a tap less than 5 ms after the previous one does nothing.
    /// </summary>
    public void Tap() {
        if (TutorialController.GetStep() == TutorialStep.Turn)
            return;

        var timespan = PlayfabManager.Instance.ServerTime - lastTapTime;
        lastTapTime = PlayfabManager.Instance.ServerTime;
        if (timespan.TotalMilliseconds >= 5) {
            CameraManager.instance.ResetTapTime();
            CameraManager.instance.AddTapOffset();

            CarEngineController.instance.TapAction();
            PlayerDataController.TapCount++;
            // The gear-up percentage is 1 plus the ascend bonus times 100, so a bonus of 0.25
            // shows "+26% Gear Up". The text appears only when the nitro panel did not consume the
            // tap.
            var text = string.Format(
                "+{0}% Gear Up",
                1f + AscendManager.GetAscendBonus(AscendType.FasterGearChange) * 100f
            );
            if (!NitroPanel.instance.NitroTapAction())
                CreateTapText(text, TapTextType.GearUp);

            // The tap sound plays when Skill_5 is active, either normally or through an ad.
            if (SkillsManager.GetSkillActive(SkillID.Skill_5) || SkillsManager.GetSkillAdActive(SkillID.Skill_5))
                tapSource.Play();
        }
    }

    public void TurnRightDown() {
        turnRight = true;
    }

    public void TurnRightUp() {
        turnRight = false;
    }

    public void TurnLeftDown() {
        turnLeft = true;
    }

    public void TurnLeftUp() {
        turnLeft = false;
    }

    public void ShowUpSwipeInfo() {
        swipeArrowController.ActiveSwipeUp();
    }

    public void ShowLeftSwipeInfo() {
        swipeArrowController.ActiveSwipeLeft();
    }

    public void ShowRightSwipeInfo() {
        swipeArrowController.ActiveSwipeRight();
    }

    public void HideUpSwipeInfo() {
        if (swipeArrowController.isUpActive)
            swipeArrowController.DeactiveAll();
    }

    public void HideSwipeInfo() {
        if (swipeArrowController.isUpActive || swipeArrowController.isLeftActive || swipeArrowController.isRightActive)
            swipeArrowController.DeactiveAll();
    }

    public void ShowAdPopup() {
        // The reward is chosen and stored on AdRewardController before the popup shows.
        AdRewardController.Instance.currentReward = AdRewardController.Instance.GetReward();
        adPopup.Show();
    }

    public void TurnRight() {
        PlayerCarController.instance.TurnRight();
    }

    public void TurnLeft() {
        PlayerCarController.instance.TurnLeft();
    }

    public void BasicUpgradesButton() {
        // Locker 0 guards basic upgrades, 1 skills, 2 ascend and 3 cards. Each button opens its
        // section, or closes the panel when that section is already showing.
        if (MenuPanel.instance.lockers[0].activeSelf) {
            return;
        }

        if (MenuPanel.instance.menuPanelEnum != MenuPanelEnum.BasicUpgrades)
            MenuPanel.instance.Show(MenuPanelEnum.BasicUpgrades, false, true);
        else
            MenuPanel.instance.Close();
    }

    public void AscendUpgradesButton() {
        if (MenuPanel.instance.lockers[2].activeSelf) {
            return;
        }

        if (MenuPanel.instance.menuPanelEnum != MenuPanelEnum.AscendUpgrades)
            MenuPanel.instance.Show(MenuPanelEnum.AscendUpgrades, false, true);
        else
            MenuPanel.instance.Close();
    }

    public void SkillsMenuButton() {
        if (MenuPanel.instance.lockers[1].activeSelf) {
            return;
        }

        if (MenuPanel.instance.menuPanelEnum != MenuPanelEnum.SkillsMenu)
            MenuPanel.instance.Show(MenuPanelEnum.SkillsMenu, false, true);
        else
            MenuPanel.instance.Close();
    }

    public void CardsMenuButton() {
        if (MenuPanel.instance.lockers[3].activeSelf) {
            return;
        }

        if (MenuPanel.instance.menuPanelEnum != MenuPanelEnum.CardsMenu)
            MenuPanel.instance.Show(MenuPanelEnum.CardsMenu, false, true);
        else
            MenuPanel.instance.Close();
    }

    public void PremiumShopButton() {
        if (MenuPanel.instance.menuPanelEnum != MenuPanelEnum.PremiumShop)
            MenuPanel.instance.Show(MenuPanelEnum.PremiumShop, false, true);
        else
            MenuPanel.instance.Close();
    }

    /// <summary>
    /// Wipes every saved preference through PlayerPrefsController.
    /// </summary>
    public void DebugResetPlayerPrefs() {
        PlayerPrefsController.DeleteAll();
    }


    /// <summary>
    /// Pushes the options pane onto the back queue after showing it, so Escape can reach it.
    /// </summary>
    public void ShowOptions() {
        MenuPanel.instance.Close();
        optionsPane.Show();
        AddToBackQueue(optionsPane.gameObject);
    }


    public void ShowAchievments() {
        MenuPanel.instance.Close();
        AddToBackQueue(achievmentsPane.gameObject);
        achievmentsPane.Show();
    }

    public void ShowGarage() {
        MenuPanel.instance.Close();
        garage.Show();
    }

    public void ShowLeaderboards() {
        MenuPanel.instance.Close();
        leaderbords.Show();
    }

    public void ShowUpgradeInfo(BasicUpgradeType type) {
        upgradeInfo.Show(type);
    }

    /// <summary>
    /// Shows the daily window only when DailyManager allows it or when forced, and closes the
    /// garage if it is open.
    /// </summary>
    public void ShowDaily(bool force = false) {
        if (DailyManager.Instance.canShowDaily || force) {
            daily.Show();
            if (garage.gameObject.activeSelf)
                garage.Close();
        }
    }

    public void ShowRater() {
        rater.Show();
    }

    public void ShowThanksPopup() {
    }

    public void CloseThanksPopup() {
        thanksPopup.SetActive(false);
    }

    public void ShowStarterPackButtonFunction() {
        var index = GameController.Instance.starterPackManager.LoadLastStarterPackIndex();
        starterPackController.ShowStarterPack(index);
    }

    /// <summary>
    /// Skipped while the daily window is open.
    /// </summary>
    public void ShowStarterPack(int index) {
        if (!daily.gameObject.activeSelf) {
            starterPackController.ShowStarterPack(index);
            starterPackButton.Init();
        }
    }

    public void CreateTapText(string text, TapTextType type) {
        // Needs an active touch. The first touch's screen point is converted into the camera
        // canvas's local space, and with no touch no text is created.
        if (Input.touchCount > 0) {
            var localPos = Vector2.zero;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                canvasCamera.transform as RectTransform,
                Input.touches[0].position,
                canvasCamera.worldCamera,
                out localPos
            );
            CreateTapText(text, type, localPos);
        }
    }

    /// <summary>
    /// Picks a random screen point with x from 0 to width minus 1 and y from 100 to height minus 1,
    /// because integer Random.Range excludes the upper bound. It then converts the point the same
    /// way as the touch version.
    /// </summary>
    public void CreateTapTextInRandomPlace(string text, TapTextType type) {
        var width = Screen.width;
        var height = Screen.height;
        var posInScreen = new Vector3(
            Random.Range(0, width),
            Random.Range(100, height),
            0
        );
        var localPos = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            canvasCamera.transform as RectTransform,
            posInScreen,
            canvasCamera.worldCamera,
            out localPos
        );
        CreateTapText(text, type, localPos);
    }

    private void CreateTapText(string text, TapTextType tapTextType, Vector2 pos) {
        var tapText = GamePrefabHolder.instance.GetTapText();
        // Passing false to SetParent keeps local values, and position and scale are then set
        // explicitly in the tap text parent's space.
        tapText.transform.SetParent(tapTextParent, false);
        tapText.transform.localPosition = pos;
        tapText.transform.localScale = Vector3.one;
        tapText.Set(text, tapTextType);
        tapText.PlaySound(tapTextType);
    }

    public void ShowCompetition() {
        MenuPanel.instance.Close();
        competition.Show();
    }

    /// <summary>
    /// Takes an int and casts it to BoxType before initializing the popup.
    /// </summary>
    public void ShowBuyBoxPopup(int type) {
        buyBoxPopup.Init((BoxType)type);
        buyBoxPopup.Show();
    }

    /// <summary>
    /// Car IDs are one-based, so ID 1 uses carIcons[0].
    /// </summary>
    public void PlayBlueprintPerkAnim(int[] id) {
        foreach (var item in id) {
            blueprintContainer.AddBlueprint(SpriteHolder.instance.carIcons[item - 1]);
        }
    }

    public void OpenTournament() {
        TournamentManager.OpenTournamentPopup();
    }
}
