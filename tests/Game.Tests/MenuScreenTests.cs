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
    public class MenuScreenTests : ScreenTest, IDisposable
    {
        // Runs before the base loads the scene: drops handlers of objects an earlier reset ended.
        readonly bool cleared = Clear();

        static bool Clear()
        {
            CardManager.Instance.RefreshAction = null;
            return true;
        }

        // Unloads the scene, so its objects drop what they subscribed to.
        void IDisposable.Dispose()
        {
            Host.RegisterScene("Empty", new Type[0]);
            SceneManager.LoadScene("Empty");
            Host.Step();
            Application.internetReachability = NetworkReachability.NotReachable;
            Dispose();
        }

        static GUIController Gui { get { return GUIController.instance; } }

        static BigNumber Premium
        {
            get { return PlayerAmountController.Instance.PremiumAmount; }
            set { PlayerAmountController.Instance.PremiumAmount = value; }
        }

        // The shop's row of a perk, found by the name it shows.
        static PerkViewController PerkRow(PerkType type)
        {
            string name = PerkContainer.Instance.GetPerkData(type).description + "_name";
            return PremiumShopItemController.instance.listParent.GetComponentsInChildren<PerkViewController>().Single(p => p.nameText.localizationId == name);
        }

        [Fact]
        public void BoughtBoxOpensCardByCardAndItsCardsAreInTheAlbum()
        {
            PlayerAmountController.Instance.CollectAmount = 150;
            int cards = PlayerDataController.MaxCards;
            Gui.ShowBuyBoxPopup((int)BoxType.Iron);
            Gui.buyBoxPopup.BuyBox();
            Assert.Equal(50, PlayerAmountController.Instance.CollectAmount);
            Assert.Equal(cards + 5, PlayerDataController.MaxCards);
            Assert.All(GameController.Instance.addedCards, c => Assert.True(CardManager.Instance.GetCardsCount(c.type, c.index) > 0));

            // The box animator's states report the box landed, then opened.
            CardBoxController box = GameController.Instance.boxController;
            ScriptableObject.CreateInstance<CardAppearBehaviour>().OnStateExit(null, default, 0);
            box.MakeActionOnBox();
            Frames(100);
            ScriptableObject.CreateInstance<CardOpenBehaviour>().OnStateEnter(null, default, 0);
            for (int i = 0; i < 5 && box.cardsCounter.text != "5/5"; i++)
            {
                box.MakeActionOnBox();
                Frames(30);
            }
            Assert.Equal("5/5", box.cardsCounter.text);
        }

        [Fact]
        public void AchievementsPaneShowsItsRowsAndAClaimPaysOnce()
        {
            PlayerDataController.TapCount = 100;
            Gui.ShowAchievments();
            AchievmentItem[] rows = Gui.achievmentsPane.achievmentsParent.GetComponentsInChildren<AchievmentItem>();
            Assert.Equal(Enumerable.Range(0, 12), rows.Select(r => r.id));
            AchievmentItem tap = rows[(int)AchievmentType.Tap];
            Assert.Equal("COMPLETED", tap.progressText.text);
            Premium = 0;
            tap.Click();
            tap.Click();
            Frames(20);
            Assert.Equal(5, Premium);
            Assert.Equal("100/500", tap.progressText.text);
        }

        [Fact]
        public void DailyWaitsForTheTutorialThenItsWindowCollectsTheDayOnce()
        {
            PlayerPrefsController.SetInt("LastDaily", 0);
            DailyManager.Instance.Init();
            DailyController daily = Gui.daily;
            daily.CollectDaily();
            Assert.Equal(0, DailyManager.Instance.GetLastDaily());
            TutorialController.Finish(); // as the tutorial's last step does
            Frames(100);
            Gui.ShowDaily(true);
            Assert.True(daily.gameObject.activeSelf);
            BigNumber soft = PlayerAmountController.Instance.SoftAmount;
            daily.CollectDaily();
            Assert.True(PlayerAmountController.Instance.SoftAmount > soft);
            Assert.Equal(1, DailyManager.Instance.GetLastDaily());
            Frames(100);
            Assert.False(daily.gameObject.activeSelf);
            Gui.ShowDaily(true);
            Assert.False(daily.gameObject.activeSelf);
        }

        [Fact]
        public void ShortPremiumOffersDiamondsWhoseRefusedPurchaseLeavesPremiumUnchanged()
        {
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            PerkManager.Instance.Load();
            Premium = 20;
            Gui.PremiumShopButton();
            PerkRow(PerkType.CriticalNitro).ButtonAction();
            BuyDiamondsPopup popup = Gui.buyDiamondsPopup;
            Assert.True(popup.gameObject.activeSelf);
            Assert.Equal(0, popup.iapSmall.iapID);
            // Not signed in to Google, the button asks for a sign-in (refused) instead of buying.
            popup.iapSmall.Buy();
            Frames(2);
            IAPManager.instance.BuyProduct(IAPContainer.Instance.GetNormalProductID(popup.iapSmall.iapID));
            Frames(2);
            Assert.Equal(20, Premium);
        }

        [Fact]
        public void GarageBuysTheBlueprintsUnlocksTheCarAndChangesToIt()
        {
            PerkManager.Instance.Load();
            PerkManager.Instance.Add(PerkType.CarChange, 1);
            Premium = 100;
            GarageController garage = Gui.garage;
            Gui.ShowGarage();
            garage.NextCar();
            garage.ChangeCar();
            Assert.Equal(1, CarManager.Instance.GetCurrentCarID());
            garage.BuyBlueprints();
            Assert.Equal(50, Premium);
            Assert.Equal(10, CarManager.Instance.GetBlueprints(2));
            garage.BuyBlueprints();
            Frames(130);
            garage.ChangeCar();
            Assert.Equal(2, CarManager.Instance.GetCurrentCarID());
            Assert.Equal(0, PerkManager.Instance.GetCount(PerkType.CarChange));
        }

        [Fact]
        public void PerkIsBoughtForPremiumThenUsedFillingTheNitro()
        {
            PerkManager.Instance.Load();
            Premium = 30;
            Gui.PremiumShopButton();
            PerkViewController row = PerkRow(PerkType.CriticalNitro);
            row.ButtonAction();
            Assert.Equal(0, Premium);
            Assert.Equal(1, PerkManager.Instance.GetCount(PerkType.CriticalNitro));
            Assert.Equal("perk_button_use", row.buttonName.localizationId);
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
            Assert.Equal(-40f, GameController.Instance.masterMixer.values["SoundVolume"], 3);
            Assert.Equal(-80f, GameController.Instance.masterMixer.values["MusicVolume"], 3);
            Assert.Equal(0.25f, PlayerPrefsController.GetFloat("SoundVolume", 1f));
            NotificationManager.Instance.CreateNotification(DateTime.Now, "", "first");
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
            Console.SetOut(log);
            NotificationManager.Instance.SetNotifications();
            Console.SetOut(output);
            Assert.DoesNotContain("first", log.ToString());
            Assert.Contains("second", log.ToString());
        }

        [Fact]
        public void AClearedLeaguePaysOnceAndTheLeaderboardListsEachFriend()
        {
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
            Assert.Equal(LeagueReward.Instance.GetLeaguedata(0).amount, Premium);
            Assert.True(first.completeButton.activeSelf);

            PlayFab.PlayFabServer.CloudScript["GetFacebookFriends"] = p => "{\"apiCallCount\":1,\"friendList\":[{\"facebookData\":{\"fullName\":\"Ann\"},\"data\":{}}]}";
            MIVEFEN.PlayFabPhotonPlugin.PlayFabFriends.ForceUpdate();
            Frames(5);
            Gui.leaderbords.CreateList();
            Gui.leaderbords.CreateList();
            Frames(1);
            Assert.Equal(new[] { "Ann", "" }, Gui.leaderbords.listParent.GetComponentsInChildren<FriendElement>(true).Select(f => f.friendName.text).OrderBy(n => n.Length == 0));
        }

        [Fact]
        public void StatisticsShowLeagueTournamentRaceAndTickingPlayTime()
        {
            StatisticsPane pane = Gui.optionsPane.statisticsPane;
            PlayerDataController.MaxRace = 57;
            PlayerDataController.MaxTournament = 1;
            PlayerDataController.TapCount = 7;
            PlayerPrefsController.SetString("StartDate", DateTime.Now.AddDays(-1).AddHours(-2).AddMinutes(-3).ToString());
            Gui.ShowOptions();
            Gui.optionsPane.ShowStatistics();
            Assert.Equal("Silver league", pane.GPName.text);
            Assert.Equal("2", pane.tournamentText.text);
            Assert.Equal("3", pane.raceText.text);
            Assert.Equal("7", pane.totalClicksText.text);
            Assert.StartsWith("01:02:03:", pane.playTimeText.text);
            pane.playTimeText.text = "";
            Frames(51);
            Assert.StartsWith("01:02:03:", pane.playTimeText.text);
        }
    }
}
