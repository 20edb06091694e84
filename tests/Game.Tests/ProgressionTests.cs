using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class ProgressionTests : GameTest
    {
        // The managers load the save in GameManager.Init's order (the track scene is left out);
        // in a test's own data folder the first call gives a fresh save.
        static void LoadGame()
        {
            PlayerPrefsController.Init();
            PlayerAmountController.Instance.SoftAction = null;
            PlayerAmountController.Clear();
            PlayerGearScoreController.Clear();
            GameManager.gameModeEnum = GameModeEnum.Normal;
            StartParametersManager.Init();
            BasicUpgradeParametersManager.Init();
            BasicUpgradeSkillsManager.Init();
            AscendManager.Init();
            SkillsManager.UpgradeAction = () => { };
            SkillsManager.ActivateSkillAction = null;
            SkillsManager.Init();
            StagesManager.Init();
            BoxManager.Instance.Init();
            CardManager.Instance.Init();
            CardManager.Instance.RefreshAllCards();
            CarManager.Instance.Init();
            AchievmentManager.Instance.Init();
            GarageLevelsContainer.Instance.Load();
            GarageManager.Instance.Load();
            GameController.Instance.enabled = false; // its Start would run GameManager.Init
            OpponentsController.Instance.opponents.Clear();
            BasicUpgradeParametersManager.UpdateTotalGearScoreFromUpgrades();
        }

        // A component in a scene of its own, its references filled as the scene file would.
        static T Built<T>() where T : Component
        {
            Host.RegisterScene(typeof(T).Name, new[] { typeof(T) });
            SceneManager.LoadScene(typeof(T).Name, LoadSceneMode.Additive);
            Frames(1);
            return Object.FindObjectOfType<T>();
        }

        static void OnTrack(Opponent opponent)
        {
            var car = new GameObject().AddComponent<OpponentController>();
            car.opponent = opponent;
            OpponentsController.Instance.opponents.Add(car);
        }

        static double Soft { get { return PlayerAmountController.Instance.SoftAmount.GetValue(); } }

        static void BuyUpgrade(int level)
        {
            if (BasicUpgradeItemsController.instance == null)
                new GameObject().AddComponent<BasicUpgradeItemsController>();
            BasicUpgradeParametersManager.BuyUpgrade(BasicUpgradeParametersManager.GetBasicUpgradeParameterByLv(BasicUpgradeType.SteeringWheel, level));
        }

        [Fact]
        public void FirstStageLoadsAndADefeatedOpponentPaysItsRewardAndAdvances()
        {
            LoadGame();
            Stage stage = StagesManager.LoadCurrentStage();
            Assert.Equal(1, stage.stageNumber);
            Assert.Equal(20, stage.opponents.Count);
            Assert.Equal(OpponentType.Boss, stage.opponents[19].type);

            Opponent first = StagesManager.LoadCurrentOpponent();
            OnTrack(stage.opponents[1]);
            Assert.Equal(3, GameManager.RewardForOpponent(first).GetValue());
            GameManager.OpponentDefeted(first);
            Assert.Equal(53, Soft);
            Assert.Equal(2, StagesManager.LoadCurrentOpponent().id);
            Assert.Equal(1, StagesManager.GetLastDefeatedOpponent().id);
        }

        [Fact]
        public void AFifthStageBossPaysDoubleCollectCurrencyAndEndsTheStage()
        {
            LoadGame();
            StagesManager.Reset(5, 20);
            Opponent boss = StagesManager.LoadCurrentOpponent();
            Assert.Equal(OpponentType.Boss, boss.type);
            // A car is left on the list: the next stage's cars are the track scene's part (InitStage).
            OnTrack(boss);
            GameManager.OpponentDefeted(boss);
            Assert.Equal(50 + 4050, Soft);
            Assert.Equal(2, PlayerAmountController.Instance.CollectAmount.GetValue());
            StagesManager.StageDefeted(StagesManager.LoadCurrentStage());
            Assert.Equal(6, StagesManager.LoadCurrentStage().stageNumber);
            Assert.Equal(101, StagesManager.LoadCurrentOpponent().id);
        }

        [Fact]
        public void UpgradesBoughtByOneAndTenTakeTheirCostAndAreRefusedWithoutCash()
        {
            LoadGame();
            BuyUpgrade(1);
            Assert.Equal(1, BasicUpgradeParametersManager.GetUpgradeLv(BasicUpgradeType.SteeringWheel));
            Assert.Equal(40, Soft);

            var ten = BasicUpgradeParametersManager.GetBasicUpgradeParameterByLv(BasicUpgradeType.SteeringWheel, 11);
            Assert.False(BasicUpgradeParametersManager.CanBuy(ten, 0));
            BuyUpgrade(11);
            Assert.Equal(1, BasicUpgradeParametersManager.GetUpgradeLv(BasicUpgradeType.SteeringWheel));
            Assert.Equal(40, Soft);

            PlayerAmountController.Instance.SoftAmount = 300;
            BuyUpgrade(11);
            Assert.Equal(11, BasicUpgradeParametersManager.GetUpgradeLv(BasicUpgradeType.SteeringWheel));
            Assert.Equal(300 - (243 - 10), Soft);
        }

        [Fact]
        public void UpgradeMilestonesCostCashAndRaiseGearScoreAndRewards()
        {
            LoadGame();
            var type = BasicUpgradeType.SteeringWheel;
            Assert.False(BasicUpgradeSkillsManager.BuyBasicUpgradeSkill(type));
            PlayerAmountController.Instance.SoftAmount = 5510;
            Assert.True(BasicUpgradeSkillsManager.BuyBasicUpgradeSkill(type));
            Assert.True(BasicUpgradeSkillsManager.BuyBasicUpgradeSkill(type));
            Assert.Equal(2, BasicUpgradeSkillsManager.GetLevel(type));
            Assert.Equal(10, Soft);

            BuyUpgrade(1);
            Assert.Equal(2, BasicUpgradeParametersManager.GetTotalGearScoreFromUpgrades().GetValue());
            Assert.Equal(3.3, GameManager.RewardForOpponent(StagesManager.LoadCurrentOpponent()).GetValue(), 4);
        }

        [Fact]
        public void TheCrewHiresForAscendCurrencyAndMembersUpgradeAndAreSold()
        {
            LoadGame();
            var crew = Built<AscendTeamMemberItemsController>();
            Built<SpriteHolder>().ascendIcons = new Sprite[24];
            var item = Built<AscendTeamMemberItem>();
            item.bonusName2.localizationParams = new string[1];
            crew.ascendTeamMemberItemPrefab = item.gameObject;
            PlayerAmountController.Instance.AscendAmount = 4;

            crew.HireNewAscendMember();
            int id = Assert.Single(AscendManager.GetOwnedAscendUpgradesIds());
            Assert.Equal(3, PlayerAmountController.Instance.AscendAmount.GetValue());
            AscendManager.UpgradeAscend(id);
            Assert.Equal(2, AscendManager.GetAscendUpgradeLv(id));
            Assert.Equal(1, PlayerAmountController.Instance.AscendAmount.GetValue());
            AscendManager.UpgradeAscend(id);
            Assert.Equal(2, AscendManager.GetAscendUpgradeLv(id));

            AscendManager.SellAscend((AscendType)id);
            Assert.Empty(AscendManager.GetOwnedAscendUpgradesIds());
            Assert.Equal(0f, AscendManager.GetAscendBonus(id));
        }

        [Fact]
        public void TheLessStagesCrewBonusShortensAStageButKeepsItsBoss()
        {
            LoadGame();
            AscendManager.SetAscendUpgradeLv((int)AscendType.LessStages, 2);
            Stage stage = StagesManager.LoadCurrentStage();
            Assert.Equal(18, stage.opponents.Count);
            Assert.Equal(OpponentType.Boss, stage.opponents[17].type);
        }

        [Fact]
        public void TheCurrentCarsIdAndBonusesComeFromCarManagerAndGrowWithTheGarage()
        {
            LoadGame();
            Assert.Equal(1, CarManager.Instance.GetCurrentCarID());
            Assert.Equal(1.1f, CarManager.Instance.GetBonus(CarBonusType.Performance));
            Assert.Equal(1f, CarManager.Instance.GetBonus(CarBonusType.BonusCollectCurrency));
            Assert.Equal(0f, CarManager.Instance.GetBonus(CarBonusType.IdleGold));
            GarageManager.Instance.AddBlueprints(30);
            Assert.Equal(1.1f * 1.2f, CarManager.Instance.GetBonus(CarBonusType.Performance), 4);
        }

        [Fact]
        public void OfflineEarningsPayTheSavedOpponentsRewardForEachRaceTheTimeAwayAllows()
        {
            LoadGame();
            new GameObject().AddComponent<NitroPanel>().enabled = false;
            OnTrack(StagesManager.LoadCurrentOpponent());
            AddSoftFromOff.SaveOpponentInfo();
            // The session ended 62 s ago: gear score 2 against the player's 1.1 is a race every 1.82 s.
            string[] saved = PlayerPrefsController.GetString("ApplicationOffData", "").Split('|');
            saved[0] = System.DateTime.Now.AddSeconds(-62).ToString();
            PlayerPrefsController.SetString("ApplicationOffData", string.Join("|", saved));
            AddSoftFromOff.AddOfflineSoft();
            Assert.Equal(50 + 3 * 34, Soft);
        }
    }
}
