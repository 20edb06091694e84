using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using MIVEFEN.PlayFabPhotonPlugin;
using PlayFab;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class AccountTests : GameTest
    {
        // An empty server and a new PlayfabManager over this test's empty saved data.
        static PlayfabManager Manager(bool online = true)
        {
            Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
            PlayFabServer.Reset();
            PlayFabServer.KeepSessionTickets();
            PlayerPrefsController.Init();
            PlayerDataController.LoadAscendsCount();
            PlayerDataController.LoadMaxRace();
            new GameObject("net").AddComponent<ConnectivityManager>();
            return PlayfabManager.Instance;
        }

        // The first login creates the account, the second finds it and registers its session ticket.
        static PlayfabManager LoggedIn()
        {
            PlayfabManager manager = Manager();
            manager.LogIn();
            Frames(5);
            manager.LogIn();
            Frames(5);
            return manager;
        }

        static GUIController Gui()
        {
            GUIController gui = new GameObject("gui").AddComponent<GUIController>();
            gui.tournamentButton = new GameObject("tournament");
            return gui;
        }

        static T Hidden<T>() where T : Component
        {
            var go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            return go.AddComponent<T>();
        }

        [Fact]
        public void LoginCreatesAnAccountOnceAndTheNextLoginFindsIt()
        {
            PlayfabManager manager = Manager();
            manager.LogIn();
            Frames(5);
            string id = PlayFabAuthentication.PlayFabId;
            Assert.True(PlayFabAuthentication.LoggedIn);
            Assert.Equal(PlayFabAuthentication.CustomId, PlayerPrefs.GetString("PlayFab_CustomID"));
            manager.LogIn();
            Frames(5);
            Assert.Equal(id, PlayFabAuthentication.PlayFabId);
            Assert.False(string.IsNullOrEmpty(PlayFabAuthentication.SessionTicket));
        }

        [Fact]
        public void OfflineLoginCreatesNoAccountAndSchedulesNoRetry()
        {
            PlayfabManager manager = Manager(false);
            manager.LogIn();
            Frames(5);
            Assert.False(PlayerPrefs.HasKey("PlayFab_CustomID"));
            Assert.False(manager.IsInvoking());
        }

        [Fact]
        public void NicknameBecomesTheDisplayNameKeptByTheServer()
        {
            PlayfabManager manager = LoggedIn();
            PlayerPrefsController.SetString("PlayerNickname", "Racer");
            manager.SetDisplayName();
            Frames(5);
            manager.LogIn();
            Frames(5);
            Assert.Equal("Racer", PlayFabAuthentication.Name);
        }

        [Fact]
        public void LinksAreRefusedWhileHeldAndFacebookWhileNobodyIsSignedIn()
        {
            PlayfabManager manager = LoggedIn();
            bool? facebook = null;
            manager.LinkFacebook((ok, user) => facebook = ok);
            Assert.False(facebook);

            var results = new List<string>();
            void Link(string device)
            {
                PlayFabAuthentication.LinkAccounts(new List<LinkData> { new AndroidDeviceLinkData { deviceId = device } }, (done, failed) => results.Add("linked " + done[0]), (type, msg) => results.Add(msg));
                Frames(2);
            }
            Link("phone-1");
            Link("phone-2");
            PlayFabAuthentication.UnlinkAccounts(new List<AccountType> { AccountType.AndroidDeviceID }, (done, failed) => results.Add("unlinked"), null);
            Frames(2);
            Link("phone-2");
            Assert.Equal(new[] { "linked AndroidDeviceID", "None account link succeeded", "unlinked", "linked AndroidDeviceID" }, results);
        }

        [Fact]
        public void SavedValuesReadBackThroughPlayerPrefsControllerAfterARestart()
        {
            PlayerPrefsController.Init();
            PlayerPrefsController.SetInt("MaxRace", 42);
            PlayerPrefsController.SetFloat("Volume", 0.5f);
            PlayerPrefsController.SetBool("Tutorial", true);
            PlayerPrefsController.SetLong("Soft", 1L << 40);
            PlayerPrefsController.SetString("PlayerNickname", "Bob");
            PlayerPrefsController.SaveAll();
            PlayerPrefs.Save();
            Application.persistentDataPath = Application.persistentDataPath;
            PlayerPrefsController.Init();
            Assert.Equal(42, PlayerPrefsController.GetInt("MaxRace", 0));
            Assert.Equal(0.5f, PlayerPrefsController.GetFloat("Volume", 0f));
            Assert.True(PlayerPrefsController.GetBool("Tutorial", false));
            Assert.Equal(1L << 40, PlayerPrefsController.GetLong("Soft", 0));
            Assert.Equal("Bob", PlayerPrefsController.GetString("PlayerNickname", ""));
        }

        [Fact]
        public void CloudSaveFailsWhileTheServerRefusesAndSendsThePrefsOnceItAnswers()
        {
            LoggedIn();
            PlayerPrefsManager.EnableSend();
            PlayerPrefsController.SetInt("MaxRace", 7);
            PlayerPrefsController.SaveAll();
            bool? sent = null;
            PlayerPrefsManager.Send(ok => sent = ok);
            Frames(2);
            Assert.False(sent);

            var received = new Dictionary<string, string>();
            PlayFabServer.CloudScript["UpdateUserData"] = p => received = (Dictionary<string, string>)((Dictionary<string, object>)p)["PlayerPrefsToSend"];
            PlayerPrefsManager.Send(ok => sent = ok);
            Frames(2);
            Assert.True(sent);
            Assert.Equal(PlayerPrefsManager.Get(PlayerPrefsController.EncryptedIntKey), received[PlayerPrefsController.EncryptedIntKey]);
        }

        [Fact]
        public void AWrongSessionTicketStopsSendingAndShowsItsPopupOnceTheRaterAllowsIt()
        {
            PlayfabManager manager = LoggedIn();
            GUIController gui = Gui();
            gui.wrongSessionTicketPopup = Hidden<WrongSessionTicketPopup>();
            GameObject popup = gui.wrongSessionTicketPopup.gameObject;
            GameController.Instance = Hidden<GameController>();
            GameController.Instance.canvasCamera = Hidden<BlurBehind>();
            // Another device logs in to the same account: the server keeps its ticket.
            PlayFabServer.CloudScript["SetSessionTicket"](new Dictionary<string, object> { ["SessionTicket"] = "another device" });

            ErrorType? error = null;
            PlayFabAuthentication.CheckSessionTicket(null, (type, msg) => error = type);
            Frames(2);
            Assert.Equal(ErrorType.WrongSessionTicket, error);
            bool? sent = null;
            PlayerPrefsManager.Send(ok => sent = ok);
            Assert.Null(sent);
            Frames(30);
            Assert.False(popup.activeSelf);

            PlayerPrefsController.SetInt("ShowRaterCount", 1);
            Frames(30);
            Assert.True(popup.activeSelf);
            Assert.False(manager.CanShowSessionTicketPopup);
        }

        [Fact]
        public void TournamentButtonWaitsForTheServerToAnswerAnActiveTournamentAndScoresAreSent()
        {
            LoggedIn();
            GUIController gui = Gui();
            // A fetch left in flight by an earlier test would make Init ignore this one.
            typeof(TournamentManager).GetField("initializing", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
            TournamentManager.Init();
            Frames(5);
            Assert.False(gui.tournamentButton.activeSelf);

            double sent = 0;
            PlayFabServer.CloudScript["GetAllTournamentsConfiguration"] = p => "[{\"name\":\"Cup\",\"competitionKey\":\"stage\",\"endDate\":\"2030-01-01T00:00:00\",\"timeToEnd\":600.0}]";
            PlayFabServer.CloudScript["SubmitTournamentValue"] = p => sent = (double)((Dictionary<string, object>)p)["Value"];
            Frames(2);
            Assert.True(gui.tournamentButton.activeSelf);
            TournamentManager.SubmitTournamentValue(5, TournamentManager.stageKey, true);
            TournamentManager.SubmitTournamentValue(3, TournamentManager.cardKey, true);
            Frames(160);
            Assert.Equal(5, sent);
        }

        [Fact]
        public void FriendsAreRankedByTheirSavedMaxRaceAndTheGuildStatusIsRead()
        {
            PlayfabManager manager = LoggedIn();
            string saved = ObscuredPrefs.EncryptStringValue(PlayerPrefsController.IntKey, "{\"MaxRace\":123}");
            string friends = "{\"apiCallCount\":1,\"friendList\":[{\"facebookData\":{\"fullName\":\"Ann\"},\"data\":{\"" + PlayerPrefsController.EncryptedIntKey + "\":\"" + saved + "\"}}]}";
            PlayFabServer.CloudScript["GetFacebookFriends"] = p => friends;
            PlayFabFriends.ForceUpdate();
            Frames(5);
            List<PlayfabManager.FacebookFriendData> list = manager.GetFriends();
            Assert.Equal(2, list.Count);
            Assert.Equal(("Ann", 3, 5), (list[0].name, list[0].maxGP, list[0].maxTournament));

            PlayerGuild? guild = null;
            PlayFabServer.CloudScript["GetGuildStatus"] = p => "{\"name\":\"Crew\",\"type\":3}";
            PlayFabGuild.GetGuildStatus(g => guild = g, null);
            Frames(2);
            Assert.Equal("Crew", guild.Value.name);
            Assert.Equal(GuildStatus.Leader, guild.Value.status);
        }

        [Fact]
        public void ServerTimeRunsOnFromTheServerAnswerAndALastRunAheadOfItIsCheating()
        {
            PlayfabManager manager = LoggedIn();
            CheatsDetectorsManager.Init();
            Frames(500);
            Assert.InRange((manager.ServerTime - DateTime.Now).TotalSeconds, 9, 11);
            GameTimeController.SetLastRunDateTimeFromLocal(manager.ServerTime.AddHours(-2));
            Assert.InRange(GameTimeController.Instance.GetTotalSecondsFromLastRunByLocalTime(), 7199, 7201);
            Assert.False(CheatsDetectorsManager.LocalDateTimeCheater);
            GameTimeController.SetLastRunDateTimeFromLocal(manager.ServerTime.AddHours(2));
            GameTimeController.Instance.GetTotalSecondsFromLastRunByLocalTime();
            Assert.True(CheatsDetectorsManager.LocalDateTimeCheater);
        }
    }
}
