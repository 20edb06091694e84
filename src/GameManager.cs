/*
 * Runs the static game flow for stages and opponents. Init loads the saved containers and
 * managers. It then starts either the current stage or, in Farming mode, opponents from the last
 * defeated one, and a saved boss opponent forces Farming first. OpponentDefeted pays the reward
 * and updates counters. Once no opponents remain it advances the stage or refills Farming
 * opponents. OnQuitNotifications schedules local reminders about offline earnings at growing
 * intervals.
 */
using System;
using UnityEngine;

/// <summary>
///     Управляющий процессом всей игры.
/// </summary>
/// <remarks>
///     Синглажд отвечает за запуск главных скриптов игры
///     и связь их с объектами внутри игровой сцены.
/// </remarks>
public class GameManager : MonoBehaviour
{
    static private GameModeEnum _gameModeEnum;
    /// <summary>
    /// None means not yet loaded: the first read loads the saved mode, defaulting to Normal, and
    /// every set also saves it.
    /// </summary>
    static public GameModeEnum gameModeEnum
    {
        get
        {
            if (_gameModeEnum == GameModeEnum.None)
            {
                _gameModeEnum = PlayerDataController.LoadGameModeEnum(GameModeEnum.Normal);
            }
            return _gameModeEnum;
        }
        set
        {
            _gameModeEnum = value;
            PlayerDataController.SaveGameModeEnum(_gameModeEnum);
        }
    }
    public static bool initDone;
    static public Stage currentStage;
    static public Opponent currentOpponent;

    const string label6H = "Last6H";

    const string opponentsInLastSessionLabel = "opponentsInLastSession";
    /// <summary>
    /// Loaded in Init from the value SaveOpponentsInLastSession stored.
    /// </summary>
    static public int opponentsInLastSession ;
    
    /// <summary>
    /// Stores the first remaining opponent's numberInStage minus one, so 3 is saved as 2; nothing
    /// is stored when the list is empty.
    /// </summary>
    static public void SaveOpponentsInLastSession()
    {
        if(OpponentsController.Instance.opponents.Count>0)
            PlayerPrefsController.SetInt(opponentsInLastSessionLabel, OpponentsController.Instance.opponents[0].opponent.numberInStage-1);
    }

    static void LoadOpponentsInLastSession()
    {
        opponentsInLastSession = PlayerPrefsController.GetInt(opponentsInLastSessionLabel, 0);
    }
    
    
    static public bool firstStageInSession = true;
    
    
    /// <summary>
    /// Init the whole game process from zero.
    /// </summary>
    static public void Init()
    {
        IAPContainer.Instance.Load();
        IAPBundleContainer.Instance.Load();

        LoadOpponentsInLastSession();

        StartParametersManager.Init();
        BasicUpgradeParametersManager.Init();
        BasicUpgradeSkillsManager.Init();
        AscendManager.Init();
        SkillsManager.Init();
        StagesManager.Init();

        BoxManager.Instance.Init();
        CardManager.Instance.Init();
        CarManager.Instance.Init();


        CarBlueprintsController.Instance.Load();

        AchievmentManager.Instance.Init();
        
        
        BossCarContainer.GetInstance.Load();
        
        CurvedWorldDataContainer.Instance.Load();
        
        EnvirnomentContainer.Instance.Load();
        
        
        TrophyController.Instance.Load();
        
        
        PlayerDataController.SetStartTime();

        DailyManager.Instance.Init();
        
        AdRewardContainer.Instance.Load();
        AdRewardController.Instance.Init();
            
        TutorialController.Init();

        PerkContainer.Instance.Load();
        FixedPerksContainer.Instance.Load();
        
        CarGearsDataController.Initialize();
        
        LeagueReward.Instance.Load();
        
        GarageLevelsContainer.Instance.Load();
        
        ExternalAchievementsContainer.Instance.Load();
        
        // The cast truncates the ascend bonus, and it is set before the switch below initialises a
        // stage.
        GameController.Instance.lessStages =
            (int)AscendManager.GetAscendBonus(AscendType.LessStages);
        
        MIVEFEN.Rater.Standard.StandardRaterBase<StandardRater>.Instance.Init();
        
        // A saved boss opponent switches the mode to Farming, and the setter saves that mode.
        if (StagesManager.LoadCurrentOpponent().type == OpponentType.Boss)
        {
            gameModeEnum = GameModeEnum.Farming;
        }

        
        // Modes other than Normal and Farming start nothing here.
        switch (gameModeEnum)
        {
            case GameModeEnum.Normal:
                currentStage = StagesManager.LoadCurrentStage();
                GameController.Instance.InitStage(currentStage);

                break;
            case GameModeEnum.Farming:
                GameController.Instance.InitOpponents(StagesManager.GetLastDefeatedOpponent());
                break;
        }
            
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        
        GUIController.Init();
        
        // Set last, after the GUI, so it signals that every step above has run.
        initDone = true;
    }

    /// <summary>
    /// Reward for the certain opponent defeted.
    /// </summary>
    /// <param name="opponent">Certain opponent.</param>
    static public BigNumber RewardForOpponent(Opponent opponent)
    {
        // Enemy and boss rewards become rewardSoft * (1 + gold bonus + ascend soft bonus) * (1 +
        // type bonus). For example, 100 with bonuses 0.2, 0.3 and 0.5 gives 100 * 1.5 * 1.5 = 225.
        // Other types keep rewardSoft unchanged.
        var amount = opponent.rewardSoft;

        var bonus = BasicUpgradeSkillsManager.GetAllBonus(BasicUpgradeSkillBonusType.GoldDropped);
        var ascendBonus = AscendManager.GetSoftBonus();
        
        if (opponent.type == OpponentType.Enemy)
        {
            var enemyBonus = AscendManager.GetAscendBonusByType(
                AscendType.SoftForOpponent);
            amount = amount * (1 + bonus + ascendBonus) * (1f + enemyBonus);
        }
        else if (opponent.type == OpponentType.Boss)
        {
            var bossBonus = AscendManager.GetAscendBonusByType(AscendType.SoftForBoss);

            amount = amount * (1 + bonus + ascendBonus) * (1f + bossBonus);
        }
        return amount;
    }
    static public UnitType RewardTypeForOpponent(Opponent opponent)
    {
        return opponent.rewardType;
    }

    /// <summary>
    /// Special logic for one particular opponent.
    /// </summary>
    /// <param name="opponent">Certain opponent.</param>
    static public void OpponentDefeted(Opponent opponent)
    {
        // StagesManager is told first, so later reads of the stage number come after its update.
        StagesManager.OpponentDefeted(opponent);

        var reward = RewardForOpponent(opponent);
        // The bonus-cash doubling applies to both enemies and bosses, before flooring.
        if (GameController.Instance.bonuCashIsActive)
        {
            reward *= 2;
        }

        PlayerAmountController.Instance.forceUpdate = true;
        
        if (opponent.type == OpponentType.Enemy)
        {
            PlayerAmountController.Instance.SoftAmount += reward.FloorRoundedValue();
            
            PlayerDataController.DefeatedOpponents++;
            
        }
        else if (opponent.type == OpponentType.Boss)
        {
            PlayerAmountController.Instance.SoftAmount += reward.FloorRoundedValue();
            
            float collectRewardMult;
            // Every fifth stage doubles the collect reward before the car bonus multiplies it, so
            // stage 10 with a 1.5 bonus adds 3.
            if (opponent.stageNumber % 5 == 0)
                collectRewardMult = 2;
            else
                collectRewardMult = 1;
            
            
            collectRewardMult *= CarManager.Instance.GetBonus(CarBonusType.BonusCollectCurrency);
            
            PlayerAmountController.Instance.CollectAmount += collectRewardMult;

            PlayerDataController.DefeatedBosses++;
            
            // MaxRace only ever rises.
            int curStage = StagesDataController.LoadCurrentStageNumber();
                if (curStage > PlayerDataController.MaxRace)
                    PlayerDataController.MaxRace = curStage;
            
            
        }

        // OpponentController.Lose removes the first list entry before calling here, so an empty
        // list means the last opponent was just defeated.
        if (OpponentsController.Instance.opponents.Count == 0)
        {
            switch (gameModeEnum)
            {
                case GameModeEnum.Normal:
                    StageDefeted(currentStage);
                    break;
                case GameModeEnum.Farming:
                    Opponent lastOpponent = StagesManager.GetLastDefeatedOpponent();
                    GameController.Instance.InitOpponents(lastOpponent);
                    break;
            }
        }
    }


    /// <summary>
    /// Marks the stage defeated, reloads the current stage from StagesManager and starts it, then
    /// counts the win for the rater.
    /// </summary>
    static public void StageDefeted(Stage stage)
    {
        StagesManager.StageDefeted(stage);

        currentStage = StagesManager.LoadCurrentStage();

        GameController.Instance.InitStage(currentStage);
        
        MIVEFEN.Rater.Standard.StandardRaterBase<StandardRater>.Instance.winStages++;
    }

    static public void BossBattle()
    {
        currentStage = StagesManager.LoadCurrentStage();

        GameController.Instance.InitBossBattle(currentStage);
    }

    /// <summary>
    /// Returns the straight-line distance from the player car to position.
    /// </summary>
    static public float DistanceToPlayer(Vector3 position, float offset = 0)
    {
        var distance = Vector3.Distance(PlayerCarController.instance.transform.position, position);

        return distance;
    }
    /// <summary>
    /// Schedules the 6-hour reminder at time unless one was recorded recently. With no record it
    /// always schedules. Otherwise it schedules only when server time is before the recorded time
    /// or more than 18 hours past it: with recorded time T, server time T+10h skips and T+20h
    /// schedules. Each scheduled time is stored as text.
    /// </summary>
    static private void Set6HNotification(DateTime time)
    {
        const string Notif6hId = "notifications_6hours";
        const string NotifTitle6hId = "notifications_title_6hours";
        
        
        string dateTimeTxt = PlayerPrefsController.GetString(label6H, String.Empty);
        // The text shows offline earnings for 6 hours, which is 21600 seconds.
        string amountTxt = AddSoftFromOff.GetOfflineSoftAfterSecounds(3600*6);
        string text = LocalizationManager.GetText(Notif6hId, amountTxt);
        string title = LocalizationManager.GetText(NotifTitle6hId, amountTxt);
        TimeSpan timeToSend6H = new TimeSpan(18,0,0);
        
        if (string.IsNullOrEmpty(dateTimeTxt))
        {
            NotificationManager.Instance.CreateNotification(time, title,text, 5);
            PlayerPrefsController.SetString(label6H, time.ToString());
            
        }
        else
        {
            DateTime lastNotification = DateTime.Parse(dateTimeTxt);
            DateTime cannotSend6H = lastNotification + timeToSend6H;

            if (PlayfabManager.Instance.ServerTime < lastNotification
                || PlayfabManager.Instance.ServerTime > cannotSend6H)
            {
                NotificationManager.Instance.CreateNotification(time, title, text, 5);
                PlayerPrefsController.SetString(label6H, time.ToString());
            }
        } 
    }


    /// <summary>
    /// Schedules a chain of reminders from local time: +6h through Set6HNotification, then +24h, +2
    /// days, +5 days and +12 days. Each reminder announces the offline amount for that elapsed
    /// time.
    /// </summary>
    public static void OnQuitNotifications()
    {
        float secondsInDay = 24 * 60 * 60;
        string amountTxt, text, title;
        
        
        DateTime currentTime = DateTime.Now;
        currentTime += new TimeSpan(6,0,0);
        
        Set6HNotification(currentTime);//6H
       // 6h plus 18h puts the next reminder a full day out.
       currentTime += new TimeSpan(18,0,0);

        const string Notif24hId_1 = "notifications_24hours";
        const string NotifTitle24hId_1 = "notifications_title_24hours";
        amountTxt = AddSoftFromOff.GetOfflineSoftAfterSecounds(secondsInDay);
        text = LocalizationManager.GetText(Notif24hId_1, amountTxt);
        title = LocalizationManager.GetText(NotifTitle24hId_1, amountTxt);
        NotificationManager.Instance.CreateNotification(currentTime,
            title, text, 5);
        
        
        
        
        currentTime += new TimeSpan(1,0,0,0);//1D
        const string Notif24hId_2 = "notifications_24hours_2";
        const string NotifTitle24hId_2 = "notifications_title_24hours_2";
        amountTxt = AddSoftFromOff.GetOfflineSoftAfterSecounds(secondsInDay*2);
        // Only the title receives the amount here.
        text = LocalizationManager.GetText(Notif24hId_2);
        title = LocalizationManager.GetText(NotifTitle24hId_2, amountTxt);
        NotificationManager.Instance.CreateNotification(currentTime,
            title, text, 5);
        
        
        
        currentTime += new TimeSpan(3,0,0,0);//3D
        amountTxt = AddSoftFromOff.GetOfflineSoftAfterSecounds(secondsInDay*5);
        text = LocalizationManager.GetText(Notif24hId_1, amountTxt);
        title = LocalizationManager.GetText(NotifTitle24hId_1, amountTxt);
        // The last two reminders omit the fifth argument passed to the earlier ones.
        NotificationManager.Instance.CreateNotification(currentTime,
            title, text);
        
        
        
        
        currentTime += new TimeSpan(7,0,0,0);//7D
        amountTxt = AddSoftFromOff.GetOfflineSoftAfterSecounds(secondsInDay*12);
        text = LocalizationManager.GetText(Notif24hId_2);
        title = LocalizationManager.GetText(NotifTitle24hId_2, amountTxt);
        NotificationManager.Instance.CreateNotification(currentTime,
            title, text);
    }
}
