using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // Cards, achievements, daily, shop, garage, perks and tutorial through the game's managers, on
    // fresh saved data and a scene of the singletons they reach.
    public class MetaTests : GameTest
    {
        public MetaTests()
        {
            PlayerPrefsController.Init();
            PlayerAmountController.Instance.PremiumAction = PlayerAmountController.Instance.CollectAction = null;
            PlayerAmountController.Clear();
            SkillsManager.UpgradeAction = null;
            AchievmentManager.onAchievementsChanged = null;
            CardManager.Instance.RefreshAction = null;
            GameController.Instance = null;
            SpriteHolder.instance = null;
            Scene(typeof(GameController), typeof(GUIController), typeof(SpriteHolder), typeof(CardBoxController),
                typeof(CardsMenuController), typeof(ProgressBarController), typeof(MainCam), typeof(NitroPanel), typeof(SkillItemsController), typeof(ConnectivityManager));
            GUIController.instance.skillButtons.buttons = Enumerable.Range(0, 5).Select(i => new GameObject()).ToArray();
            SpriteHolder.instance.carIcons = new Sprite[3];
            var box = new GameObject();
            box.AddComponent<CardsInstantiate>().boxAnimator = box.AddComponent<Animator>();
            GameController.Instance.boxController.boxPrefab = box;
            StartParametersManager.Init();
            BasicUpgradeParametersManager.Init();
            BasicUpgradeSkillsManager.Init();
            AscendManager.Init();
            SkillsManager.Init();
            BoxManager.Instance.Init();
            CardManager.Instance.Init();
            CardManager.Instance.RefreshAllCards();
            CarManager.Instance.Init();
            GarageManager.Instance.Load();
            PerkContainer.Instance.Load();
            PerkManager.Instance.Load();
            AchievmentManager.Instance.Init();
        }

        // Builds the scene with the references its file would set; only Awake runs, as the
        // behaviours stay disabled.
        static void Scene(params Type[] roots)
        {
            Host.RegisterScene("Meta", roots, all => all.ForEach(c => { if (c is Behaviour b) b.enabled = false; }));
            SceneManager.LoadScene("Meta");
            Host.Step();
        }

        static BigNumber Premium
        {
            get { return PlayerAmountController.Instance.PremiumAmount; }
            set { PlayerAmountController.Instance.PremiumAmount = value; }
        }

        [Fact]
        public void BoughtBoxIsPaidInCollectAndAddsItsCardsWithTheGuaranteedRarities()
        {
            int cards = PlayerDataController.MaxCards;
            PlayerAmountController.Instance.CollectAmount = 1600;

            GameController.Instance.RotateCarsds(BoxType.Diamond);

            Assert.Equal(100, PlayerAmountController.Instance.CollectAmount);
            var added = GameController.Instance.addedCards;
            Assert.Equal(40, added.Count);
            var guaranteed = new[] { CardType.Rare, CardType.Rare, CardType.Rare, CardType.Rare, CardType.Rare, CardType.Epic, CardType.Epic, CardType.Legendary };
            Assert.Equal(guaranteed, added.Take(8).Select(c => c.type));
            Assert.Equal(cards + 40, PlayerDataController.MaxCards);
        }

        [Fact]
        public void BoxWithTooLittleCollectIsRefusedAndTheDailyBoxIsFree()
        {
            int cards = PlayerDataController.MaxCards;
            PlayerAmountController.Instance.CollectAmount = 599;
            GameController.Instance.RotateCarsds(BoxType.Golden);
            Assert.Equal(cards, PlayerDataController.MaxCards);

            GameController.Instance.RotateCarsds(BoxType.Golden, true);
            Assert.Equal(599, PlayerAmountController.Instance.CollectAmount);
            Assert.Equal(cards + 20, PlayerDataController.MaxCards);
        }

        [Fact]
        public void CardLevelsUpOnItsCountAndSellsForItsTierPrice()
        {
            int id = (int)BasicUpgradeType.Tires;
            CardManager.Instance.AddCard(CardType.Normal, id);
            Assert.Equal(2, CardManager.Instance.GetCardsCount(CardType.Normal, id));
            Assert.Equal(1, CardManager.Instance.GetLevel(CardType.Normal, id));
            Assert.False(CardManager.Instance.CanUpgradeCard(CardType.Normal, id));
            for (int i = 0; i < 4; i++) CardManager.Instance.AddCard(CardType.Normal, id);
            Assert.True(CardManager.Instance.CanUpgradeCard(CardType.Normal, id));
            CardManager.Instance.UpgradeCard(CardType.Normal, id);
            Assert.Equal(2, CardManager.Instance.GetLevel(CardType.Normal, id));

            PlayerAmountController.Instance.CollectAmount = 0;
            CardManager.Instance.SellCards(CardType.Normal, id, 2);
            Assert.Equal(10, PlayerAmountController.Instance.CollectAmount);
            Assert.Equal(4, CardManager.Instance.GetCardsCount(CardType.Normal, id));
        }

        [Fact]
        public void TapAchievementReachesItsLevelAndItsRewardIsClaimedOnce()
        {
            var tap = new TapAchevment();
            PlayerDataController.TapCount = 99;
            Assert.False(tap.CanUpgrade());
            PlayerDataController.TapCount = 100;
            Assert.True(tap.CanUpgrade());
            Premium = 0;

            AchievmentManager.Instance.UpgradeAchievment((int)AchievmentType.Tap);

            Assert.Equal(5, Premium);
            Assert.Equal(1, AchievmentManager.Instance.GetLevel((int)AchievmentType.Tap));
            Assert.False(tap.CanUpgrade());
        }

        [Fact]
        public void AchievementStopsPayingAtItsLastLevel()
        {
            int id = (int)AchievmentType.Tap;
            Premium = 0;
            for (int i = 0; i < 12; i++) AchievmentManager.Instance.UpgradeAchievment(id);
            Assert.Equal(10, AchievmentManager.Instance.GetLevel(id));
            Assert.Equal(150, Premium);
            AchievmentManager.Instance.LoadCollected();
            Assert.Equal(10, AchievmentManager.Instance.GetLevel(id));
        }

        [Fact]
        public void DailyRewardOfTheDayIsTakenOnceAndRefusedAgainTheSameDay()
        {
            TutorialController.tutorialFinished = true;
            PlayerPrefsController.SetInt("LastDaily", 1);
            DailyManager.Instance.Init();
            Assert.Equal(2, DailyManager.Instance.GetActiveDaily());
            Premium = 0;

            DailyManager.Instance.CollectDaily();
            DailyManager.Instance.CollectDaily();

            Assert.Equal(10, Premium);
            Assert.Equal(2, DailyManager.Instance.GetLastDaily());
            Assert.False(DailyManager.Instance.CanCollectDaily());
            Assert.Equal(0, DailyManager.Instance.GetActiveDaily());
        }

        [Fact]
        public void PurchaseRefusedByTheStoreLeavesPremiumUnchangedAndAPaidOneGivesIt()
        {
            IAPContainer.Instance.Load();
            IAPBundleContainer.Instance.Load();
            Premium = 0;
            IAPManager.instance.BuyProduct("premium_pack1");
            Frames(1);
            Assert.Equal(0, Premium);

            Store.Billing.Pays = true;
            try
            {
                IAPManager.instance.BuyProduct("premium_pack1");
                Frames(1);
            }
            finally { Store.Billing.Pays = false; }
            Assert.Equal(200, Premium);
        }

        [Fact]
        public void CarWithItsBlueprintsIsUnlockedAndBecomesTheCurrentCar()
        {
            int need = CarManager.Instance.GetMissingBlueprints(2);
            Assert.False(CarManager.Instance.SetCurrentCar(2));
            CarManager.Instance.AddBlueprints(2, need);
            CarManager.Instance.UnlockCar(2);

            Assert.True(CarManager.Instance.SetCurrentCar(2));
            Assert.Equal(2, CarManager.Instance.GetCurrentCarID());
            Assert.True(CarManager.Instance.IsCarUnlock(2));
            CarManager.Instance.Init();
            Assert.Equal(2, CarManager.Instance.GetCurrentCarID());
        }

        [Fact]
        public void BlueprintsBeyondACarsNeedGoToTheGarage()
        {
            int garage = GarageManager.Instance.GrageBlueprints;
            CarManager.Instance.AddBlueprints(2, 7);
            CarManager.Instance.AddBlueprints(2, 5);
            Assert.Equal(10, CarManager.Instance.GetBlueprints(2));
            Assert.Equal(garage + 2, GarageManager.Instance.GrageBlueprints);
        }

        [Fact]
        public void TutorialMovesFromItsFirstStepToTheNext()
        {
            TutorialType made = TutorialType.None;
            TutorialController.MakeStep = t => made = t;
            TutorialController.Init();
            Assert.Equal(TutorialType.Basic, TutorialController.currentTutorial);
            Assert.Equal(TutorialStep.LetsStart, TutorialController.GetStep());

            TutorialController.ChangeStep(TutorialType.Basic);

            Assert.Equal(TutorialStep.PlayerPerformance, TutorialController.GetStep());
            Assert.Equal(TutorialType.Basic, made);
        }
    }
}