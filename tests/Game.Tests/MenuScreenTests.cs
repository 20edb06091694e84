/*
 * Exercises the track scene's menu screens by pressing their buttons and stepping frames, then
 * checking balances, saved progress and what each screen shows. Each test first sets the balances
 * or prefs it depends on, acts through Gui or the managers' singletons, and reads results back:
 * counts from managers, text from labels and visibility from activeSelf. Purchases are tried with
 * Store.Billing.Pays off to show they give nothing, then with it on inside try/finally, so later
 * tests still start with it off.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The menu screens of the track scene as the start builds it, pressed as a person would.
    public class MenuScreenTests : ScreenTest
    {
        // The shop's row of a perk, found by the name it shows.
        static PerkViewController PerkRow(PerkType type)
        {
            // The row is matched by its name label's localization id, the perk's description plus
            // _name; Single throws if no row, or more than one row, matches.
            string name = PerkContainer.Instance.GetPerkData(type).description + "_name";
            return PremiumShopItemController.instance.listParent.GetComponentsInChildren<PerkViewController>().Single(p => p.nameText.localizationId == name);
        }

        [Fact]
        public void BoughtBoxOpensCardByCardAndItsCardsAreInTheAlbum()
        {
            // 150 collect covers an Iron box: the buy leaves 50 and adds 5 cards.
            PlayerAmountController.Instance.CollectAmount = 150;
            int cards = PlayerDataController.MaxCards;
            Gui.ShowBuyBoxPopup((int)BoxType.Iron);
            Gui.buyBoxPopup.BuyBox();
            Assert.Equal(50, PlayerAmountController.Instance.CollectAmount);
            Assert.Equal(cards + 5, PlayerDataController.MaxCards);
            // Every card the box added must have at least one copy in CardManager.
            Assert.All(GameController.Instance.addedCards, c => Assert.True(CardManager.Instance.GetCardsCount(c.type, c.index) > 0));

            // The box animator's states report the box landed, then opened.
            CardBoxController box = GameController.Instance.boxController;
            ScriptableObject.CreateInstance<CardAppearBehaviour>().OnStateExit(null, default, 0);
            // The tap and 100 frames let the box react to landing before the open state is
            // reported.
            box.MakeActionOnBox();
            Frames(100);
            ScriptableObject.CreateInstance<CardOpenBehaviour>().OnStateEnter(null, default, 0);
            // Each tap reveals one card; the loop stops at 5/5 and is capped at five taps, so a
            // stuck counter fails the assert instead of looping forever.
            for (int i = 0; i < 5 && box.cardsCounter.text != "5/5"; i++)
            {
                box.MakeActionOnBox();
                Frames(30);
            }
            Assert.Equal("5/5", box.cardsCounter.text);

            CardAlbumController album = GameController.Instance.cardAlbum;
            album.Show();
            // The album's counter begins with the unique card count, and its first tab is
            // selected: background on, label white.
            Assert.StartsWith(CardManager.Instance.GetUniqueCardsCount() + "/", album.cardsCount.text);
            Assert.True(album.backgrounds[0].activeSelf);
            Assert.Equal(Color.white, album.buttonTexts[0].color);
        }

        [Fact]
        public void ABoxForceClosedBeforeItOpensFreesTheBoxInput()
        {
            // 100 is exactly one Iron box, so the buy goes through and the block field comes up.
            PlayerAmountController.Instance.CollectAmount = 100;
            Gui.ShowBuyBoxPopup((int)BoxType.Iron);
            Gui.buyBoxPopup.BuyBox();
            CardBoxController box = GameController.Instance.boxController;
            Assert.True(box.boxBlockField.activeSelf);
            // Destroying the box before it opens must drop the block field and turn the card
            // menu's raycaster back on, so the menu takes input again.
            box.ForceDestroyBox();
            Assert.False(box.boxBlockField.activeSelf);
            Assert.True(box.cardMenuRaycaster.enabled);
        }

        [Fact]
        public void BoxesAreRefusedWithoutCollectTheDailyOneIsFreeAndADiamondOneGuaranteesItsRarities()
        {
            int cards = PlayerDataController.MaxCards;
            PlayerAmountController.Instance.CollectAmount = 599;
            // 599 collect is short of a Golden box, so no cards are added; with true, the daily
            // path charges nothing and adds 20 cards.
            GameController.Instance.RotateCarsds(BoxType.Golden);
            Assert.Equal(cards, PlayerDataController.MaxCards);
            GameController.Instance.RotateCarsds(BoxType.Golden, true);
            Assert.Equal(599, PlayerAmountController.Instance.CollectAmount);
            Assert.Equal(cards + 20, PlayerDataController.MaxCards);

            PlayerAmountController.Instance.CollectAmount = 1600;
            // A Diamond box takes 1600 down to 100 and adds 40 cards, bringing the total to 60
            // over the starting count.
            GameController.Instance.RotateCarsds(BoxType.Diamond);
            Assert.Equal(100, PlayerAmountController.Instance.CollectAmount);
            var added = GameController.Instance.addedCards;
            Assert.Equal(40, added.Count);
            var guaranteed = new[] { CardType.Rare, CardType.Rare, CardType.Rare, CardType.Rare, CardType.Rare, CardType.Epic, CardType.Epic, CardType.Legendary };
            // The first eight added are the guaranteed rarities in order: five Rare, two Epic, one
            // Legendary.
            Assert.Equal(guaranteed, added.Take(8).Select(c => c.type));
            Assert.Equal(cards + 60, PlayerDataController.MaxCards);
        }

        [Fact]
        public void CardLevelsUpOnItsCountAndSellsForItsTierPrice()
        {
            int id = (int)BasicUpgradeType.Tires;
            CardManager.Instance.AddCard(CardType.Normal, id);
            // Adding one card gives a count of 2 at level 1, too few to upgrade; four more make 6,
            // which is enough.
            Assert.Equal(2, CardManager.Instance.GetCardsCount(CardType.Normal, id));
            Assert.Equal(1, CardManager.Instance.GetLevel(CardType.Normal, id));
            Assert.False(CardManager.Instance.CanUpgradeCard(CardType.Normal, id));
            for (int i = 0; i < 4; i++) CardManager.Instance.AddCard(CardType.Normal, id);
            Assert.True(CardManager.Instance.CanUpgradeCard(CardType.Normal, id));
            CardManager.Instance.UpgradeCard(CardType.Normal, id);
            Assert.Equal(2, CardManager.Instance.GetLevel(CardType.Normal, id));

            PlayerAmountController.Instance.CollectAmount = 0;
            // The upgrade keeps all 6 cards; selling 2 pays 5 collect each, 10 in all, and leaves
            // 4.
            CardManager.Instance.SellCards(CardType.Normal, id, 2);
            Assert.Equal(10, PlayerAmountController.Instance.CollectAmount);
            Assert.Equal(4, CardManager.Instance.GetCardsCount(CardType.Normal, id));
        }

        [Fact]
        public void AchievementsPaneShowsItsRowsAndAClaimPaysOnce()
        {
            // 100 taps complete the first level of the Tap achievement.
            PlayerDataController.TapCount = 100;
            Gui.ShowAchievments();
            AchievmentItem[] rows = Gui.achievmentsPane.achievmentsParent.GetComponentsInChildren<AchievmentItem>();
            // Twelve rows with ids 0 to 11 in order, so a row's index is its achievement type.
            Assert.Equal(Enumerable.Range(0, 12), rows.Select(r => r.id));
            AchievmentItem tap = rows[(int)AchievmentType.Tap];
            Assert.Equal("COMPLETED", tap.progressText.text);
            Premium = 0;
            // Two clicks pay 5 premium once, and the row moves on to its next goal of 500.
            tap.Click();
            tap.Click();
            Frames(20);
            Assert.Equal(5, Premium);
            Assert.Equal("100/500", tap.progressText.text);
            // The pane goes on refreshing once a second after it was shown: more taps notify again.
            Gui.achievementsNotification.SetActive(false);
            PlayerDataController.TapCount = 500;
            Frames(60);
            Assert.True(Gui.achievementsNotification.activeSelf);
            // It stops paying at its last level, which is kept.
            for (int i = 0; i < 12; i++) AchievmentManager.Instance.UpgradeAchievment((int)AchievmentType.Tap);
            Assert.Equal(10, AchievmentManager.Instance.GetLevel((int)AchievmentType.Tap));
            Assert.Equal(150, Premium);
            AchievmentManager.Instance.LoadCollected();
            Assert.Equal(10, AchievmentManager.Instance.GetLevel((int)AchievmentType.Tap));
            // Closing it shows the tournament bar again: full at a fifth stage.
            PlayerPrefsController.SetInt("CurrentStageNumber", 5);
            Gui.achievmentsPane.Close();
            // Forty frames let the close finish before the bar's icons are read.
            Frames(40);
            Assert.Equal(new[] { true, true, true, true }, Gui.tournamentProgress.icons.Select(icon => icon.activeSelf));
        }

        [Fact]
        public void DailyWaitsForTheTutorialThenItsWindowCollectsTheDayOnce()
        {
            // With LastDaily at 0, no day has been collected; collecting before the tutorial ends
            // is refused and leaves it at 0.
            PlayerPrefsController.SetInt("LastDaily", 0);
            DailyManager.Instance.Init();
            DailyController daily = Gui.daily;
            daily.CollectDaily();
            Assert.Equal(0, DailyManager.Instance.GetLastDaily());
            TutorialController.Finish(); // as the tutorial's last step does
            Frames(100);
            // Once the tutorial is finished, the window opens and one collect adds soft currency
            // and sets LastDaily to 1.
            Gui.ShowDaily(true);
            Assert.True(daily.gameObject.activeSelf);
            BigNumber soft = PlayerAmountController.Instance.SoftAmount;
            daily.CollectDaily();
            Assert.True(PlayerAmountController.Instance.SoftAmount > soft);
            Assert.Equal(1, DailyManager.Instance.GetLastDaily());
            Frames(100);
            // The window closes within 100 frames and does not open again after the day has been
            // collected.
            Assert.False(daily.gameObject.activeSelf);
            Gui.ShowDaily(true);
            Assert.False(daily.gameObject.activeSelf);
        }

        [Fact]
        public void CashVideosUsedUpInAnAfternoonComeBackAfterANoon()
        {
            PlayerPrefsController.SetInt("adsToWatch", 0);
            // No videos are left, and the last refill was at 15:00 two days before server time, so
            // a noon has passed since then and the count is back at 12.
            PlayerPrefsController.SetString("lastAdsToWatchUpdate", PlayfabManager.Instance.ServerTime.Date.AddDays(-2).AddHours(15).ToString());
            Gui.PremiumShopButton();
            BonusCashAds ads = GameController.Instance.CashMultiplerItem.GetComponent<BonusCashAds>();
            Assert.Equal("12", ads.adsLeft.localizationParams[0]);
        }

        [Fact]
        public void ShortPremiumOffersTheSmallestCoveringPackThatOnlyAPaidStorePurchaseGives()
        {
            PerkManager.Instance.Load();
            // 20 premium is short of the perk, so the press opens the diamonds popup, with pack 1
            // as the small offer and product 4 as the big one.
            Premium = 20;
            Gui.PremiumShopButton();
            PerkRow(PerkType.CriticalNitro).ButtonAction();
            BuyDiamondsPopup popup = Gui.buyDiamondsPopup;
            Assert.True(popup.gameObject.activeSelf);
            Assert.Equal("premium_pack1_title", popup.iapSmall.iapName.localizationId);
            Assert.Equal(4, popup.iapBig.iapID);
            // Not signed in to Google, the button asks for a sign-in (refused) instead of buying.
            Store.Billing.Pays = true;
            try
            {
                popup.iapSmall.Buy();
                Frames(2);
                Assert.Equal(20, Premium);
                // Buying the same product directly, with Pays on, adds 200 premium and takes the
                // balance to 220.
                IAPManager.instance.BuyProduct(IAPContainer.Instance.GetNormalProductID(popup.iapSmall.iapID));
                Frames(2);
            }
            finally { Store.Billing.Pays = false; }
            Assert.Equal(220, Premium);
        }

        [Fact]
        public void AStarterPackIsOfferedInItsSessionAfterItsTimeAndOnlyAPaidPurchaseGivesIt()
        {
            TutorialController.FinishSkill(); // as the tutorial's last step does
            Gui.daily.Close();
            AdRewardController.Instance.SaveSessionNumber();
            CurrencyPremiumCollectStarterPackWindowController window = Gui.starterPackController.currencyPremiumCollectStarterPackWindowController;
            // The session is advanced and frames are stepped, up to 7000, until the window shows;
            // FinishSkill and closing the daily come first.
            for (int i = 0; i < 7000 && !window.gameObject.activeSelf; i++) Host.Step();
            Assert.True(window.gameObject.activeSelf);
            Assert.True(Gui.starterPackButton.gameObject.activeSelf);
            Frames(60);
            // After 60 more frames the countdown shows less than a day left.
            Assert.StartsWith("23:59:", window.timeText.text);
            Premium = 0;
            // Without Pays, Buy gives nothing; with it, one Buy adds 500 premium and records
            // starter_pack_1 as bought.
            window.Buy();
            Frames(2);
            Assert.Equal(0, Premium);
            Store.Billing.Pays = true;
            try
            {
                window.Buy();
                Frames(2);
            }
            finally { Store.Billing.Pays = false; }
            Assert.Equal(500, Premium);
            Assert.True(StarterPackManager.StarterPackBuyed("starter_pack_1"));
            window.Close();

            // The car pack: its diamonds and a preview of the car, built from its model.
            CarStarterPackWindowController car = Gui.starterPackController.carStarterPackWindowController;
            Gui.ShowStarterPack(1);
            Frames(2);
            Assert.Equal("+300", car.bonuses[0].bonusText.text);
            // The preview builds exactly one model under the car body.
            Assert.Equal(1, car.carAnimation.GetComponentInChildren<MenuAnimPrefabCarScript>().carBody.childCount);
            car.Close();
            // The double pack: the collect pack above, the ascend pack below.
            DoubleStarterPackController both = Gui.starterPackController.doubleStarterPackController;
            Gui.ShowStarterPack(2);
            Assert.True(both.gameObject.activeSelf);
            Assert.Equal(new[] { "+300", "+300" }, both.mixedCollectStarterPackWindowController[0].bonuses.Select(b => b.bonusText.text));
            Assert.Equal(new[] { "+50", "+300" }, both.ascendMixedStarterPackWindowController[1].bonuses.Select(b => b.bonusText.text));
        }

        [Fact]
        public void WatchedVideoPaysRewardAndEveryFifthABlueprint()
        {
            // Every video pays the current reward of 2 Hard, so five videos add 10 premium.
            AdRewardController.Instance.currentReward = new RewardData { type = RewardType.Hard, amount = 2 };
            BigNumber premium = Premium;
            Func<int> blueprints = () => CarManager.Instance.GetBlueprints(2) + CarManager.Instance.GetBlueprints(3);
            for (int i = 0; i < 4; i++)
            {
                AdManager.Instance.TryShowRewardedVideo();
                Frames(1);
            }
            Assert.Equal(4, AdManager.VideoAds);
            // Four videos count 4 and give no blueprint; the fifth resets RewardedAdCount to 0 and
            // gives one blueprint for car 2 or 3.
            Assert.Equal(0, blueprints());
            AdManager.Instance.TryShowRewardedVideo();
            Frames(1);
            Assert.Equal(0, PlayerPrefsController.GetInt("RewardedAdCount", -1));
            Assert.Equal(1, blueprints());
            Assert.Equal(premium + 10, Premium);
            // The offline popup's ad pays its 3 collect once, tapped twice.
            PlayerAmountController.Instance.CollectAmount = 0;
            Gui.adOffPopup.Show();
            Gui.adOffPopup.ShowAd();
            Gui.adOffPopup.ShowAd();
            Frames(1);
            Assert.Equal(3, PlayerAmountController.Instance.CollectAmount);
            // A video paying collect plays its animation; with the cash sound off, silently.
            ProgressBarController bar = ProgressBarController.instance;
            // With cashSound off, a collect reward of 1 raises collect to 4 and plays the cash
            // animation, while collectSound stays silent.
            bar.cashSound.enabled = false;
            AdRewardController.Instance.currentReward = new RewardData { type = RewardType.Collect, amount = 1 };
            AdManager.Instance.TryShowRewardedVideo();
            Frames(1);
            Assert.Equal(4, PlayerAmountController.Instance.CollectAmount);
            Assert.Equal((true, false), (bar.cashCollect.isPlaying, bar.collectSound.isPlaying));
        }

        [Fact]
        public void GarageBuysTheBlueprintsUnlocksTheCarAndChangesToIt()
        {
            PerkManager.Instance.Load();
            // A CarChange perk is held first, because the final switch spends it and leaves 0.
            PerkManager.Instance.Add(PerkType.CarChange, 1);
            Premium = 100;
            GarageController garage = Gui.garage;
            Gui.ShowGarage();
            // The next car is still locked, so ChangeCar leaves car 1 current.
            garage.NextCar();
            garage.ChangeCar();
            Assert.Equal(1, CarManager.Instance.GetCurrentCarID());
            // The first buy costs 50 and gives car 2 ten blueprints; the second buy and 130 frames
            // complete the unlock before ChangeCar, and Init reads car 2 back.
            garage.BuyBlueprints();
            Assert.Equal(50, Premium);
            Assert.Equal(10, CarManager.Instance.GetBlueprints(2));
            garage.BuyBlueprints();
            Frames(130);
            garage.ChangeCar();
            Assert.Equal(2, CarManager.Instance.GetCurrentCarID());
            Assert.Equal(0, PerkManager.Instance.GetCount(PerkType.CarChange));
            CarManager.Instance.Init();
            Assert.Equal(2, CarManager.Instance.GetCurrentCarID());
        }

        [Fact]
        public void BlueprintsBeyondACarsNeedGoToTheGarageWhoseLevelRaisesTheCarsBonus()
        {
            // The starting car gives 1.1 performance, 1 on collect currency and no idle gold.
            Assert.Equal(1.1f, CarManager.Instance.GetBonus(CarBonusType.Performance));
            Assert.Equal(1f, CarManager.Instance.GetBonus(CarBonusType.BonusCollectCurrency));
            Assert.Equal(0f, CarManager.Instance.GetBonus(CarBonusType.IdleGold));
            int garage = GarageManager.Instance.GrageBlueprints;
            // Car 2 needs 10: adding 7 and then 5 keeps it at 10 and sends the 2 extra to the
            // garage, and Init reads the 10 back.
            CarManager.Instance.AddBlueprints(2, 7);
            CarManager.Instance.AddBlueprints(2, 5);
            Assert.Equal(10, CarManager.Instance.GetBlueprints(2));
            Assert.Equal(garage + 2, GarageManager.Instance.GrageBlueprints);
            CarManager.Instance.Init();
            Assert.Equal(10, CarManager.Instance.GetBlueprints(2));
            GarageManager.Instance.AddBlueprints(30);
            // 30 garage blueprints raise the garage level, and performance becomes 1.1 times 1.2.
            Assert.Equal(1.1f * 1.2f, CarManager.Instance.GetBonus(CarBonusType.Performance), 4);
        }

        [Fact]
        public void PerkIsBoughtForPremiumThenUsedFillingTheNitro()
        {
            PerkManager.Instance.Load();
            // 30 premium buys exactly one CriticalNitro perk, after which the button reads use.
            Premium = 30;
            Gui.PremiumShopButton();
            PerkViewController row = PerkRow(PerkType.CriticalNitro);
            row.ButtonAction();
            Assert.Equal(0, Premium);
            Assert.Equal(1, PerkManager.Instance.GetCount(PerkType.CriticalNitro));
            Assert.Equal("perk_button_use", row.buttonName.localizationId);
            // Using the perk fills nitro to 100 and the critical gauge to its maximum plus the
            // ascend bonus, then the button reads buy again.
            row.ButtonAction();
            Assert.Equal(0, PerkManager.Instance.GetCount(PerkType.CriticalNitro));
            Assert.Equal(100f, NitroPanel.instance.nitroAmount);
            Assert.Equal(StartParametersManager.GetCriticalNitroValueMax() + AscendManager.GetAscendBonus(AscendType.maxCritNitro), NitroPanel.instance.nitroCritAmount);
            Assert.Equal("perk_button_buy", row.buttonName.localizationId);
        }

        [Fact]
        public void OptionsSetVolumesAndTurnNotificationsOff()
        {
            OptionsPane pane = Gui.optionsPane;
            Gui.ShowOptions();
            pane.sound.value = 0.25f;
            pane.SetSoundVolume();
            pane.music.value = 0f;
            pane.SetMusicVolume();
            // A sound value of 0.25 gives the mixer -40, music at 0 gives -80, and the slider's
            // 0.25 is saved as SoundVolume.
            Assert.Equal(-40f, GameController.Instance.masterMixer.values["SoundVolume"], 3);
            Assert.Equal(-80f, GameController.Instance.masterMixer.values["MusicVolume"], 3);
            Assert.Equal(0.25f, PlayerPrefsController.GetFloat("SoundVolume", 1f));
            NotificationManager.Instance.CreateNotification(DateTime.Now, "", "first");
            // The notification made before this switch is dropped; only the one made afterwards
            // reaches the log.
            pane.ChangeNotificationStatus();
            Assert.False(PlayerDataController.IsNotificationsOn());
            Assert.Equal("Turn on", pane.notificationButtonText.text);
            // Nobody is signed in to Facebook: the login fails and says so.
            pane.LoginToFacebook();
            Frames(2);
            Assert.True(Gui.failPopup.gameObject.activeSelf);
            Assert.Equal("Login to facebook failed.", Gui.failPopup.popupText.text);
            NotificationManager.Instance.CreateNotification(DateTime.Now, "", "second");
            var log = new StringWriter();
            TextWriter output = Console.Out;
            // Console output is captured and restored right after, so later output goes back to
            // the real console.
            Console.SetOut(log);
            NotificationManager.Instance.SetNotifications();
            Console.SetOut(output);
            Assert.DoesNotContain("first", log.ToString());
            Assert.Contains("second", log.ToString());
        }

        [Fact]
        public void AClearedLeaguePaysItsRewardOnce()
        {
            // Best_stage 51 clears league 0 but not league 1, so only the first collect button is
            // enabled.
            PlayerPrefsController.SetInt("Best_stage", 51);
            Gui.ShowCompetition();
            LeagueController first = Gui.competition.content.GetComponentsInChildren<LeagueController>().First(l => l.leagueIndex == 0);
            LeagueController second = Gui.competition.content.GetComponentsInChildren<LeagueController>().First(l => l.leagueIndex == 1);
            Assert.True(first.collectButton.interactable);
            Assert.False(second.collectButton.interactable);
            Premium = 0;
            first.CollectReward();
            second.CollectReward();
            first.Refresh();
            first.CollectReward();
            // Collecting twice, and again after Refresh, pays league 0's amount once and then
            // shows its complete button.
            Assert.Equal(LeagueReward.Instance.GetLeaguedata(0).amount, Premium);
            Assert.True(first.completeButton.activeSelf);

        }

        [Fact]
        public void StatisticsShowLeagueTournamentRaceAndTickingPlayTime()
        {
            StatisticsPane pane = Gui.optionsPane.statisticsPane;
            PlayerDataController.MaxRace = 57;
            PlayerDataController.MaxTournament = 1;
            PlayerDataController.TapCount = 7;
            // A start one day, two hours and three minutes ago makes play time begin with
            // 01:02:03:.
            PlayerPrefsController.SetString("StartDate", DateTime.Now.AddDays(-1).AddHours(-2).AddMinutes(-3).ToString());
            Gui.ShowOptions();
            Gui.optionsPane.ShowStatistics();
            // League and race are both derived from MaxRace 57, and the tournament shows one above
            // the stored 1.
            Assert.Equal("Silver league", pane.GPName.text);
            Assert.Equal("2", pane.tournamentText.text);
            Assert.Equal("3", pane.raceText.text);
            Assert.Equal("7", pane.totalClicksText.text);
            Assert.StartsWith("01:02:03:", pane.playTimeText.text);
            // Clearing the text and stepping 51 frames shows that the pane rewrites the play time
            // while it is open.
            pane.playTimeText.text = "";
            Frames(51);
            Assert.StartsWith("01:02:03:", pane.playTimeText.text);
        }
    }
}
