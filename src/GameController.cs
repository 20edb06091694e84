/*
 * Runs the main race loop and ties it to the game's menus, saving and audio state. Each frame,
 * Update drains the leading opponent's remaining gear score at a rate tied to the player's total
 * and refreshes the progress bars. A beaten opponent goes to LoosOpponent, which spawns the next
 * car and refreshes the reward and stage display. UpdateOpponents then sets car speeds so the
 * leading car closes on the player as its score runs out. InitStage, InitBossBattle and
 * InitOpponents rebuild the field for a normal stage, a lone boss or farming, and share the
 * spawnedOpponent and maxOpponents counters that SpawnNewOpponent checks. Pause and quit handlers
 * save opponent progress and schedule notifications.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Audio;
using MIVEFEN.Rater.Standard;


public class GameController : MonoBehaviour {
    /// <summary>
    /// Number of cars InitOpponents spawns when it fills the track for farming.
    /// </summary>
    const int maxSpawnedOpponent = 7;
    static GameController instance;
    public bool GameStop{
        get{
            return gameStop;
        }
    }

    /// <summary>
    /// Lazily creates a bare GameController on a new GameObject if none is registered yet, so
    /// callers never get null; that object has none of the inspector references set.
    /// </summary>
    public static GameController Instance {
        get {
            if (instance == null)
            {
                GameObject go = new GameObject("GameController");                     
                instance = go.AddComponent<GameController>();
            }
            return instance;
        }
        set {
            instance = value;
        }
    }

    /// <summary>
    /// Estimated seconds until the leading opponent's gear score reaches zero. UpdateOpponents
    /// writes it each frame, and the progress bars and the debug helper read it.
    /// </summary>
    private float timeToDefeat;
    /// <summary>
    /// Count of cars spawned for the current setup; SpawnNewOpponent stops adding cars once it
    /// reaches maxOpponents.
    /// </summary>
    private int spawnedOpponent;

    private BigNumber reward;
    private bool blockSkillTap = false;
    public List<CardInformations> addedCards;
    private bool afterStart;
    public bool canOpenBox;
    public PlayerCarController playerCar;
    public BlendController blend;
    private bool gameStop = false;

    public CardAlbumController cardAlbum;
    public CardsMenuController cardMenu;
    public AchievmentPaneController achievmentPane;

    public SkillBase[] skills;

    public GameObject trophyPrefab;
    public IAPManager iapStore;

    public float saveTime = 0f;

    public ModuleTrackController trackController;

    public StarterPackManager starterPackManager;

    public TutorialGUIControllsr tutorialGUI;

    public CardBoxController boxController;

    public Transform playerCamera;

    public BlurBehind canvasCamera;
    /// <summary>
    /// Reference count of open windows that want the blur; the blur camera stays enabled while it
    /// is at least one.
    /// </summary>
    private int blurActiveWindows = 0;

    public AscendRewardPopup ascendReward;

    public Text nicknameText;

    public AudioSource globalButtonSource;
    public AudioMixer masterMixer;
    public AudioMixerGroup carMixer;
    public EventSystem eventSystem;

    public Image ascendSplash;

    public AudioMixerSnapshot gameSnapshot;
    public AudioMixerSnapshot fullScreenWindowSnapshot;
    public AudioMixerSnapshot menuSnapshot;
    public Transform player;
    /// <summary>
    /// Reference count of open full-screen windows, used to pick the audio snapshot.
    /// </summary>
    private int fullScreenWindowOpen;

    private int maxopponentBoss = 1;
    /// <summary>
    /// Spawn cap checked by SpawnNewOpponent; each Init method overwrites it for its mode.
    /// </summary>
    private int maxOpponents = 20;


    /// <summary>
    /// Extra positions added to the stage count shown on the progress bar; set from the ascend
    /// bonus after a boss falls.
    /// </summary>
    public int lessStages = 0;

    public bool turnamentFirstAnim = true;

    /// <summary>
    /// Spacing, in world units along the track, that the spawner advances before each new car.
    /// </summary>
    public float distanceValue = 15f;

    public float carsSpeed = 40f;

    public bool bonuCashIsActive = false;
    public GameObject CashMultiplerItem;

    /// <summary>
    /// Track and loader setup runs before the singleton check, so a duplicate controller still
    /// initialises the track before its GameObject is destroyed.
    /// </summary>
    private void Awake () {
        if (ModuleTrackController.instance != null) {
            trackController = ModuleTrackController.instance;
            trackController.Init(player, this);
        }
        if (MainLoaderSplash.instance != null) {
            MainLoaderSplash.instance.DestroyLoader();
        }
        gameStop = false;
        
        blurActiveWindows = 0;
        NotificationManager.Instance.Init();
        spawnedOpponent = 0;
        if (instance == null || instance == this) {
            instance = this;
        } else {
            Destroy (gameObject);
        }
    }

    void Start () {
        GameManager.Init ();
        fullScreenWindowOpen = 0;
        // Screen.dpi is per inch; dividing by 2.54 gives pixels per centimetre, so the drag
        // threshold is half a centimetre. For example, 326 dpi gives 0.5*326/2.54 ≈ 64 pixels.
        eventSystem.pixelDragThreshold = (int)((0.5f) * Screen.dpi / 2.54f);

        if (Trophy.instance == null) {
            Instantiate (trophyPrefab);
        }
        if (SocialMedia.IsLoggedToGoogle ()) {
            iapStore.Init ();
        }
        cardAlbum.Init ();
        cardMenu.Init ();
        achievmentPane.Init ();

        playerCar.speed = carsSpeed;

        int idCar = CarManager.Instance.GetCurrentCarID ();
        // Car IDs are one-based here while the colour table and spawn index are zero-based, hence
        // the minus one.
        playerCar.SpawnCar (OpponentCarContainer.Instance.GetCarColor (idCar - 1), idCar - 1);
        if (PlayerPrefsController.GetBool ("SkillTutorialFinish", false))
            starterPackManager.Init ();
        TutorialStart ();

        SetDaily ();

        StaticCoroutineAnchor.StartCoro (PlayerAmountController.Instance.UpdateSoftC ());

        if (trackController != null) {
            blend.lightController.Init (trackController.sun);
        }
        if (PlayerPrefsController.GetFloat ("Ascend_Reward", 0) > 0) {
            ascendReward.Show ();
            TournamentManager.Init ();
        }

        // Generates a nickname only when none is stored, so an existing player keeps theirs across
        // launches.
        if (PlayerPrefsController.GetString ("PlayerNickname", string.Empty) == string.Empty) {
            SetPlayerNickname ();
        }
        nicknameText.text = PlayerPrefsController.GetString ("PlayerNickname", string.Empty);

        PlayfabManager.Instance.playerPrefstDifferentDevices += OnPlayerPrefstDifferentDevices;

        AudioController.Instance.Init (masterMixer);
        AddSoftFromOff.AddOfflineSoft ();
        TournamentManager.TryInit ();
    }

    /// <summary>
    /// Raised when saved preferences differ between devices; the player resolves it in a popup.
    /// </summary>
    private void OnPlayerPrefstDifferentDevices (MIVEFEN.PlayFabPhotonPlugin.PlayerPrefsData playerPrefsData) {
        GUIController.instance.playerPrefsConflictPopup.Show (playerPrefsData);
    }

    public void LinkFacebookToPlayfab () {
        // Cancels any pending retry first so repeated failures never stack several scheduled
        // calls.
        CancelInvoke ("LinkFacebookToPlayfab");
        PlayfabManager.Instance.LinkFacebook (LinkFacebookResult);
    }

    /// <summary>
    /// On failure with user data the accounts conflict, so the conflict popup is shown. On failure
    /// without data the link is retried by name after 5 seconds. Success needs no action here.
    /// </summary>
    private void LinkFacebookResult (bool success, MIVEFEN.PlayFabPhotonPlugin.FacebookUserData? user) {

        if (!success) {
            if (user != null) {
                GUIController.instance.facebookConflictPopup.Show ((MIVEFEN.PlayFabPhotonPlugin.FacebookUserData)user, null);
            } else {
                Invoke ("LinkFacebookToPlayfab", 5f);
            }
        }
    }

    private void SetPlayerNickname () {
        System.Random rnd = new System.Random ();
        // Picks a number from 0 to 99999 and zero-pads it to five digits; 42 becomes
        // "Player00042".
        string nickname = "Player" + rnd.Next (0, 100000).ToString ("D5");
        PlayerPrefsController.SetString ("PlayerNickname", nickname);
    }

    private void LateUpdate () {
        // Flushes preferences every frame after all Update work, so changes made during the frame
        // are stored.
        PlayerPrefsController.SaveAll ();
    }

    /// <summary>
    /// Does nothing until the skill tutorial is finished. After that, the daily window opens only
    /// at the final tutorial step, and the daily button is shown exactly when a daily reward can be
    /// collected.
    /// </summary>
    private void SetDaily () {
        if (PlayerPrefsController.GetBool ("SkillTutorialFinish", false)) {
            if (TutorialController.GetStep () == TutorialStep.Finish) {
                GUIController.instance.ShowDaily (false);
            }
            if (!DailyManager.Instance.CanCollectDaily ()) {
                GUIController.instance.dailyButton.SetActive (false);
            } else {
                GUIController.instance.dailyButton.SetActive (true);
            }
        }
    }

    private void TutorialStart () {
        if (!TutorialController.tutorialFinished) {
            tutorialGUI.MakeStep (TutorialType.Basic);
            blend.HideBlend ();
        }
    }

    /// <summary>
    /// Each call must be matched by RemoveFullScreenWindow; the count decides when audio returns to
    /// the game snapshot, with a 1-second transition.
    /// </summary>
    public void AddFullScreenWindow () {
        fullScreenWindowOpen++;
        if (fullScreenWindowOpen > 0) {
            fullScreenWindowSnapshot.TransitionTo (1f);
        }
    }

    public void RemoveFullScreenWindow () {
        fullScreenWindowOpen--;
        if (fullScreenWindowOpen < 1) {
            gameSnapshot.TransitionTo (1f);
        }
    }

    /// <summary>
    /// Paired with removeBlurOnWindow; nested windows keep the blur until the last one closes.
    /// </summary>
    public void addBlurOnWindow () {
        blurActiveWindows++;
        if (!canvasCamera.enabled) {
            canvasCamera.enabled = true;
        }
    }

    public void removeBlurOnWindow () {
        blurActiveWindows--;
        if (blurActiveWindows < 1 && canvasCamera.enabled) {
            canvasCamera.enabled = false;
        }
    }

    /// <summary>
    /// The skills array is indexed by the SkillID value, so its inspector order must follow the
    /// enum order.
    /// </summary>
    public void ActivateSkill (SkillID id) {
        skills[(int)id].Run ();
    }

    public void ActivateSkillFromAd (SkillID id) {
        skills[(int)id].AdRun ();
    }

    /// <summary>
    /// Opens a box if the player can pay its collect cost, or for free when daily is true. A daily
    /// box bypasses both the affordability check and the deduction. The box is shown first, then
    /// cards are rolled and added to the album.
    /// </summary>
    public void RotateCarsds (BoxType type, bool daily = false) {
        if (PlayerAmountController.Instance.CollectAmount >= BoxesContainer.Instance.GetBox (type).collectCost || daily) {
            boxController.InstantiateBox (type);

            if (!daily)
                PlayerAmountController.Instance.CollectAmount -= BoxesContainer.Instance.GetBox (type).collectCost;

            cardMenu.RefreshBuyButtons ();

            List<int> addedCard = BoxManager.Instance.RandCardsFromBox (type);
            BoxManager.Instance.AddCardsToAlbumsCoroutine (addedCard);

            string rollLog = string.Format ("{0} Cards: ", type.ToString ());
            for (int i = 0; i < addedCard.Count; i++) {
                rollLog += addedCard[i].ToString ();
            }
        }
    }

    public void RotateIron () {
        RotateCarsds (BoxType.Iron);
    }
    public void RotateSteel () {
        RotateCarsds (BoxType.Steel);
    }
    public void RotateGolden () {
        RotateCarsds (BoxType.Golden);
    }
    public void RotateDiamond () {
        RotateCarsds (BoxType.Diamond);
    }

    /// <summary>
    /// A boss is displayed as the last position of the stage, so its index is replaced by the stage
    /// total, which includes the lessStages bonus.
    /// </summary>
    private void SetEnemyInStage (OpponentController currentOpponent) {
        int currentOpponentStage = currentOpponent.opponent.numberInStage;
        int opponentsInStage = OpponentsController.Instance.opponentsInStage + lessStages;

        if (currentOpponent.opponent.type == OpponentType.Boss) {
            currentOpponentStage = opponentsInStage;
        }

        ProgressBarController.instance.SetEnnemyInStage (currentOpponentStage, opponentsInStage);
    }

    /// <summary>
    /// Runs only once the opponent's remaining gear score drops below zero. The next car is spawned
    /// before the beaten one's Lose call, so SpawnNewOpponent can still place it after lastOnStage.
    /// </summary>
    private void LoosOpponent (OpponentController currentOpponent) {
        if (currentOpponent._gearScore < 0) {
            // A boss on every 50th stage opens the new-league screen after the ascend tutorial;
            // stage 100 reports league 2 as finished.
            if ((currentOpponent.opponent.stageNumber % 50 == 0) && (currentOpponent.opponent.type == OpponentType.Boss) && PlayerPrefsController.GetBool ("AscendTutorialFinish", false)) {
                NewLeagueInit (currentOpponent.opponent.stageNumber / 50);
            }
            if (currentOpponent.opponent.type == OpponentType.Boss) {
                lessStages = (int)AscendManager.GetAscendBonus (AscendType.LessStages);
            }
            SpawnNewOpponent ();
            currentOpponent.Lose (10f);
            // The front of the list is read again and treated as the new current opponent for
            // reward and stage display.
            currentOpponent = OpponentsController.Instance.opponents[0];

            reward = GameManager.RewardForOpponent (currentOpponent.opponent);
            if (currentOpponent.opponent.type == OpponentType.Boss) {
                InitReward (currentOpponent.opponent.stageNumber);
            }
            else
                InitReward();
            SetEnemyInStage (currentOpponent);
            if (currentOpponent.opponent.type == OpponentType.Boss) {
                blend.PlayBossAnim ();
            }
            if (TutorialController.GetStep () == TutorialStep.BeatFirstOpponentEnd)
                tutorialGUI.BeatOpponentPopup ();
            achievmentPane.Refresh ();
        }
    }

    /// <summary>
    /// In farming mode the cap is lifted, so cars keep coming indefinitely; otherwise at most
    /// maxOpponents are spawned.
    /// </summary>
    private void SpawnNewOpponent () {
        int opponentCount = maxOpponents;
        if (GameManager.gameModeEnum == GameModeEnum.Farming) {
            opponentCount = int.MaxValue;           
        }

        if (spawnedOpponent < opponentCount) {
            CarSpawner.instance.ResetPos (OpponentsController.Instance.lastOnStage.transform);
            
            CarSpawner.instance.MoveSpawner (distanceValue);
            OpponentController spawnedEnemy;
            if (GameManager.gameModeEnum == GameModeEnum.Farming) {
                // Farming repeats the last defeated opponent. Stage mode takes the stage's
                // opponent at index spawnedOpponent, so spawn order follows the stage list and
                // resets to 0 in each Init method.
                spawnedEnemy = CarSpawner.instance.SpawnCar (StagesManager.GetLastDefeatedOpponent ());
                spawnedEnemy.SetPositionIcon ();
            } else {
                Stage stage = StagesManager.LoadCurrentStage ();
                spawnedEnemy = CarSpawner.instance.SpawnCar (stage.opponents[spawnedOpponent]);
                StagesManager.SaveOpponentProgress (stage.opponents[spawnedOpponent], 0);
            }

            spawnedOpponent++;
            OpponentsController.Instance.lastOnStage = spawnedEnemy;
            // A random lateral offset spreads cars across the track's width.
            spawnedEnemy.SetPathOffset (UnityEngine.Random.Range (0f, TrackController.instance.GetMaxOffset ()));
        }
        PremiumShopItemController.instance.PerksDescriptionsRefresh();
    }


    //DEBUG ONLY!!!
    public void DebugDefeatOpponent () {
        OpponentsController.Instance.opponents[0]._gearScore = 1.0;
        OpponentsController.Instance.opponents[0]._gearScore = 1;
        PlayerDataController.SubtractStartTime (timeToDefeat);
    }

    public void NewLeagueInit (int finishedLeague) {
        GUIController.instance.ShowCompetition ();
        GUIController.instance.competition.NewLeagueAnimation (finishedLeague);
    }

    /// <summary>
    /// Moves every opponent, the player, the camera and the trophy back along z by the track's
    /// travelled distance, then resets the track. Positions stay near the origin while their
    /// relative layout is kept.
    /// </summary>
    private void Reset () {
        Vector3 moveVector = new Vector3 (0f, 0, trackController.distance);
        for (int i = 0; i < OpponentsController.Instance.opponents.Count; i++) {
            OpponentsController.Instance.opponents[i].transform.position -= moveVector;
        }
        playerCar.transform.position -= moveVector;
        playerCamera.position -= moveVector;
        Trophy.instance.transform.position -= moveVector;
        trackController.Reset ();

    }

    /// <summary>
    /// The argument is the per-second drain rate, so timeToDefeat is the remaining score divided by
    /// it. The leading car slows by distance/timeToDefeat, clamped at zero. With player speed 40, a
    /// 30-unit gap and 2 seconds left, it moves at 40 - 15 = 25. Every following car copies the
    /// speed of the car ahead.
    /// </summary>
    private void UpdateOpponents (BigNumber totalPlayerGearScore) {
        for (int i = 0; i < OpponentsController.Instance.opponents.Count; i++) {
            float speed = 0f;
            if (i == 0) {
                timeToDefeat = (float)(OpponentsController.Instance.opponents[i]._gearScore / totalPlayerGearScore);
                float distance = OpponentsController.Instance.opponents[i].DistanceToPlayer;
                float distanceSpeed = distance / timeToDefeat;
                speed = playerCar.speed - distanceSpeed;
                if (speed < 0) {
                    speed = 0;
                }
            } else {
                speed = OpponentsController.Instance.opponents[i - 1].speed;
            }

            OpponentsController.Instance.opponents[i].speed = speed;
        }
    }

    private void TapAction () {
    }


    void Update () {
        TapAction ();
        if (OpponentsController.Instance.opponents.Count > 0 && !gameStop) {
            OpponentController currentOpponent = OpponentsController.Instance.opponents[0];
            BigNumber totalPlayerGearScore = PlayerGearScoreController.GetTotalGearScore ();
            // The multiplier is the opponent's full score over the player's total, clamped to at
            // least 1.5 and defaulting to 1.5 when the total is zero.
            float gearScoreMultiplier = 0;
            if (totalPlayerGearScore != 0) {
                gearScoreMultiplier = (float)(currentOpponent.opponent.gearScore / totalPlayerGearScore);
            }
            if (gearScoreMultiplier < 1.5f) {
                gearScoreMultiplier = 1.5f;
            }
            // Full score divided by the multiplier equals the player's total when the multiplier
            // is at least 1.5, and otherwise caps the drain. An opponent worth 300 against a
            // player at 100 drains at 100 per second, taking 3 seconds. Against a player at 1000
            // it drains at 300/1.5 = 200 per second, so no opponent falls in under 1.5 seconds.
            BigNumber gearScoreForTime = (currentOpponent.opponent.gearScore) / gearScoreMultiplier;


            currentOpponent._gearScore -= gearScoreForTime * Time.deltaTime;
            // Fraction of the score still left, starting at 1 and reaching zero or below at
            // defeat.
            currentOpponent.progress = (float)(currentOpponent._gearScore / currentOpponent.opponent.gearScore);

            if (currentOpponent.opponent.type == OpponentType.Boss) {
                currentOpponent._timeLimit -= Time.deltaTime;
                float timeLimitProgressBar = currentOpponent._timeLimit / currentOpponent.opponent.timeLimit;
                ProgressBarController.instance.UpdateProgressBarBoss (currentOpponent.progress, timeLimitProgressBar, currentOpponent.opponent.timeLimit,timeToDefeat);
                // When the boss clock runs out, the field is replaced by farming cars and the
                // frame ends early, skipping the defeat check and speed update.
                if (currentOpponent._timeLimit <= 0) {
                    OpponentsController.Instance.ClearOpponents ();
                    GameManager.gameModeEnum = GameModeEnum.Farming;
                    InitOpponents (StagesManager.GetLastDefeatedOpponent ());
                    return;
                }
            } else {
                ProgressBarController.instance.UpdateProgressBar (currentOpponent.progress, timeToDefeat);
            }

            LoosOpponent (currentOpponent);
            UpdateOpponents (gearScoreForTime);
        }

        // Once the track has advanced more than ten module lengths, the world is shifted back to
        // keep coordinates small.
        if(trackController.distance > trackController.moduleLength*10f )
               Reset();
               
    }

    /// <summary>
    /// Every 5 stages form a tournament, 10 tournaments cycle within a league, and a league spans
    /// 50 stages. Stage 73 gives tournament (72/5)%10 = 4, league 72/50+1 = 2 and in-tournament
    /// progress 72%5 = 2.
    /// </summary>
    private void SetTournamentAndGP (int stageNumber, bool tournamentAnim = true) {
        int tournament = ((stageNumber - 1) / 5) % 10;
        int league = (int)((stageNumber - 1) / 50);
        league++;

		GUIController.instance.competitionMenuView.SetLeague (league);
        GUIController.instance.competitionMenuView.TournamentAnimation (tournament);
        if (tournamentAnim)
            GUIController.instance.tournamentProgress.SetProgress ((stageNumber - 1) % 5);
    }

    /// <summary>
    /// Maps a reward currency to the sprite index used in the reward text; unlisted types fall back
    /// to 0.
    /// </summary>
    int RewardIcon (UnitType rewardType) {
        switch (rewardType) {
            case UnitType.Soft:
                return 0;
            case UnitType.Ascend:
                return 3;
            case UnitType.Premium:
                return 2;
            case UnitType.Collect:
                return 1;
        }
        return 0;
    }

    /// <summary>
    /// Recomputes the reward for the front opponent and doubles the shown amount while the cash
    /// bonus is active. For bosses it also shows the collect-currency bonus, doubled when
    /// stageNumber is a multiple of 5. The default of 1 is never a multiple of 5, so callers
    /// without a stage number get the single bonus.
    /// </summary>
    void InitReward (int stageNumber = 1) {
        OpponentController currentOpponent = OpponentsController.Instance.opponents[0];
        reward = GameManager.RewardForOpponent (currentOpponent.opponent);
        int bonusModif = 1;
        if (bonuCashIsActive) {
            bonusModif = 2;
        }
        UnitType rewardType = GameManager.RewardTypeForOpponent (currentOpponent.opponent);

        if (currentOpponent.opponent.type == OpponentType.Opponent) {
            ProgressBarController.instance.SetReward (string.Format ("<sprite={0}> {1}", RewardIcon (rewardType), (reward * bonusModif).GetAmount ()));
        } else {
            if (stageNumber % 5 == 0)
                ProgressBarController.instance.SetReward (string.Format ("<sprite={0}> {1} <sprite={2}> {3}", RewardIcon (rewardType), (reward * bonusModif).GetAmount (), 1, 2f * CarManager.Instance.GetBonus (CarBonusType.BonusCollectCurrency)));
            else
                ProgressBarController.instance.SetReward (string.Format ("<sprite={0}> {1} <sprite={2}> {3}", RewardIcon (rewardType), (reward * bonusModif).GetAmount (), 1, 1f * CarManager.Instance.GetBonus (CarBonusType.BonusCollectCurrency)));
        }
    }

    /// <summary>
    /// Spawns only the stage's last opponent, treated as the boss, with a spawn cap of one. Its
    /// saved progress is set to 1 before spawning, and the tournament progress bar is left
    /// unchanged.
    /// </summary>
    public void InitBossBattle (Stage stageToInit) {
        blend.ShowBlend ();
        StopAllCoroutines ();


        spawnedOpponent = 0;
        maxOpponents = maxopponentBoss;
        int bossIndex = stageToInit.opponents.Count - 1;
        CarSpawner.instance.ResetPos ();
        CarSpawner.instance.MoveSpawner (distanceValue);
        StagesManager.SaveOpponentProgress (stageToInit.opponents[bossIndex], 1);
        OpponentController spawnedEnemy = CarSpawner.instance.SpawnCar (stageToInit.opponents[bossIndex]);
        spawnedEnemy.SetPositionText (0);
        spawnedOpponent++;
        OpponentsController.Instance.lastOnStage = spawnedEnemy;

        OpponentsController.Instance.opponentsInStage = 20;
        SetTournamentAndGP (stageToInit.stageNumber, false);

        InitReward (stageToInit.stageNumber);
        SetEnemyInStage (OpponentsController.Instance.opponents[0]);
        GameManager.firstStageInSession = false;
    }
    /// <summary>
    /// Spawns the whole stage ahead of the player. On the first stage of a session it resumes from
    /// the saved index and lowers the cap to match: a 20-car stage with 6 cars from the last
    /// session starts at index 6 with maxOpponents 14.
    /// </summary>
    public void InitStage (Stage stageToInit) {
        Time.timeScale = 1;
        blend.ShowBlend ();
        StopAllCoroutines ();
        CarSpawner.instance.ResetPos ();

        maxOpponents = stageToInit.opponents.Count;

        spawnedOpponent = 0;
        int opponentIndex = 0;

        if (GameManager.firstStageInSession) {
            opponentIndex = GameManager.opponentsInLastSession;
            maxOpponents -= GameManager.opponentsInLastSession;
        }

        for (; opponentIndex < stageToInit.opponents.Count; opponentIndex++) {
            CarSpawner.instance.MoveSpawner (distanceValue);
            OpponentController spawnedEnemy = CarSpawner.instance.SpawnCar (stageToInit.opponents[opponentIndex]);
            spawnedOpponent++;
            OpponentsController.Instance.lastOnStage = spawnedEnemy;
            spawnedEnemy.SetPathOffset (UnityEngine.Random.Range (0, TrackController.instance.GetMaxOffset ()));
            // Position labels count down toward the end of the list; with 20 cars, index 6 gets 13
            // and the last car gets 0.
            spawnedEnemy.SetPositionText (stageToInit.opponents.Count - opponentIndex - 1);
        }
        OpponentsController.Instance.opponentsInStage = stageToInit.opponentsInStage;
        SetTournamentAndGP (stageToInit.stageNumber);
        InitReward ();
        SetEnemyInStage (OpponentsController.Instance.opponents[0]);
        TutorialController.StartCardTutorial ();
        TutorialController.StartAscendTutorial ();
        PremiumShopItemController.instance.PerksDescriptionsRefresh();

        GameManager.firstStageInSession = false;

        if (TutorialController.currentTutorial == TutorialType.None) {
            // The rating prompt is requested only when no tutorial is running.
            StandardRater.Instance.Show("show_apprater_1");
        }
    }

    /// <summary>
    /// Fills the track with seven copies of one opponent for farming; a null opponent is replaced
    /// by a default one.
    /// </summary>
    public void InitOpponents (Opponent opponent) {
        if (opponent == null) {
            opponent = new Opponent ();
        }
        blend.ShowBlend ();
        StopAllCoroutines ();
        CarSpawner.instance.ResetPos ();
        spawnedOpponent = 0;
        for (int opponentIndex = 0; opponentIndex < maxSpawnedOpponent; opponentIndex++) {
            // The same opponent object is reused for every car, so a bonus opponent's soft reward
            // is halved once on the first pass and the flag stops further halving.
            if (opponent.bonusOpponent) {
                opponent.rewardSoft /= 2;
                opponent.bonusOpponent = false;
            }
            CarSpawner.instance.MoveSpawner (distanceValue);
            StagesManager.SaveOpponentProgress (opponent, 0);
            OpponentController spawnedEnemy = CarSpawner.instance.SpawnCar (opponent);
            spawnedEnemy.SetPathOffset (UnityEngine.Random.Range (0, TrackController.instance.GetMaxOffset ()));
            // A car spawned within 80 units of the player is moved 5 units sideways, toward the
            // wider side of the track, away from the player's lane.
            if (Vector3.Distance (playerCar.transform.position, spawnedEnemy.transform.position) < 80f) {
                if (playerCar.pathOffset > TrackController.instance.GetMaxOffset () / 2) {
                    spawnedEnemy.SetPathOffset (playerCar.pathOffset - 5f);
                } else {
                    spawnedEnemy.SetPathOffset (playerCar.pathOffset + 5f);
                }
            }
            spawnedOpponent++;
            // Only the final car becomes lastOnStage, so later spawns are placed behind the whole
            // group.
            if (opponentIndex == maxSpawnedOpponent - 1) {
                OpponentsController.Instance.lastOnStage = spawnedEnemy;
            }
            spawnedEnemy.SetPositionIcon ();
        }
        InitReward ();
        SetEnemyInStage (OpponentsController.Instance.opponents[0]);
        SetTournamentAndGP (StagesManager.LoadCurrentStage ().stageNumber);
        GameManager.firstStageInSession = false;
    }

    public void CloseMenu () {
        MenuPanel.instance.Close ();
    }

    /// <summary>
    /// On pausing, this saves offline-earning data and the front opponent's progress, then
    /// schedules notifications. On resuming, it clears notifications, except on the first call when
    /// afterStart is still false. Offline soft currency is granted on resume only after the game
    /// manager has finished initialising.
    /// </summary>
    void OnApplicationPause (bool pauseStatus) {
        NitroPanel.instance.nitroAmount = 0;
        if (pauseStatus) {
            AddSoftFromOff.SaveOpponentInfo ();
            if (OpponentsController.Instance.opponents.Count > 0) {
                StagesManager.SaveOpponentProgress (OpponentsController.Instance.opponents[0].opponent, OpponentsController.Instance.opponents[0].progress);
            }
            SetNotifications ();
        } else if (!pauseStatus && afterStart) {
            NotificationManager.Instance.DeleteAllNotifications ();
        }
        GameManager.SaveOpponentsInLastSession ();

        if (!pauseStatus && GameManager.initDone) {
            AddSoftFromOff.AddOfflineSoft ();
        }
        afterStart = true;
        PlayerPrefsController.SaveAll ();
    }

    /// <summary>
    /// Same save sequence as pausing, but notifications are always scheduled since there is no
    /// resume.
    /// </summary>
    void OnApplicationQuit () {
        AddSoftFromOff.SaveOpponentInfo ();
        if (OpponentsController.Instance.opponents.Count > 0) {
            StagesManager.SaveOpponentProgress (OpponentsController.Instance.opponents[0].opponent, OpponentsController.Instance.opponents[0].progress);
        }
        GameManager.SaveOpponentsInLastSession ();
        SetNotifications ();
        PlayerPrefsController.SaveAll ();
    }

    /// <summary>
    /// Builds one text line listing each factor that feeds the player's gear score, with its
    /// current value.
    /// </summary>
    string LogGearScore () {
        string log = "BasicUpgradeParametersManager.GetTotalGearScoreFromUpgrades - " + BasicUpgradeParametersManager.GetTotalGearScoreFromUpgrades ().GetSaveFormat ();
        log += ", SkillsManager.GetSkillBonus (SkillID.Skill_1) - " + SkillsManager.GetSkillBonus (SkillID.Skill_1);
        log += ", NitroPanel.instance.GetNitroGrearScoreMultiplier () - " + NitroPanel.instance.GetNitroGrearScoreMultiplier ();
        log += ", CarManager.Instance.GetBonus(CarBonusType.Performance) - " + CarManager.Instance.GetBonus (CarBonusType.Performance);
        log += ", AchievmentManager.Instance.GetLevelsSum () - " + AchievmentManager.Instance.GetLevelsSum ();
        log += ", StartParametersDataController.AchievementPreformancebonus - " + StartParametersDataController.AchievementPreformancebonus;
        return log;
    }

    /// <summary>
    /// Setting gameStop halts all of Update's opponent logic, while the track-reset check keeps
    /// running.
    /// </summary>
    public void StopGame()
    {
        gameStop = true;
        
        if (playerCar.car != null)
        {
            playerCar.car.GetComponentInParent<SetRotation>().rotateReflections = false;
        }
    }

    public void StartGame()
    {
        gameStop = false;
        playerCar.car.GetComponentInParent<SetRotation>().rotateReflections = true;
    }

    /// <summary>
    /// Schedules all reminder notifications, but only when the player has them switched on.
    /// </summary>
    void SetNotifications () {
        if (PlayerDataController.IsNotificationsOn ()) {
            DailyManager.Instance.SetNotification ();
            TournamentManager.SetNotifications ();
            GameManager.OnQuitNotifications ();
            NotificationManager.Instance.SetNotifications ();
        }
    }

}
