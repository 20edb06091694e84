using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using MIVEFEN.PlayFabPhotonPlugin;
using PlayFab;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The accounts, save and social parts on the track scene as the start builds it, after the
    // loader's login has created the account.
    public class AccountTests : ScreenTest
    {
        /// <summary>
        /// Read through the getter on every access, so it always gives the instance the current
        /// scene holds.
        /// </summary>
        static PlayfabManager Manager { get { return PlayfabManager.Instance; } }

        // A second login finds the account and registers its session ticket.
        static void LogInAgain()
        {
            Manager.LogIn();
            // Callers assert right after this call, so these five frames are all the time the
            // login's answers get to arrive.
            Frames(5);
        }

        [Fact]
        public void TheLoaderCreatesTheAccountAndTheNextLoginFindsIt()
        {
            // The id from the constructor's first login is taken before the second login, so the
            // test can check that the same account is found rather than a new one being made.
            string id = PlayFabAuthentication.PlayFabId;
            Assert.True(PlayFabAuthentication.LoggedIn);
            // The custom id is expected to be kept under this key, which is what lets a later
            // login find the same account.
            Assert.Equal(PlayFabAuthentication.CustomId, PlayerPrefs.GetString("PlayFab_CustomID"));
            LogInAgain();
            Assert.Equal(id, PlayFabAuthentication.PlayFabId);
            Assert.False(string.IsNullOrEmpty(PlayFabAuthentication.SessionTicket));
        }

        [Fact]
        public void NicknameBecomesTheDisplayNameKeptByTheServer()
        {
            PlayerPrefsController.SetString("PlayerNickname", "Racer");
            Manager.SetDisplayName();
            Frames(5);
            // Reading the name after a fresh login checks what the server returns, not a copy kept
            // on the device.
            LogInAgain();
            Assert.Equal("Racer", PlayFabAuthentication.Name);

            // A new phone's account (made, then logged in) asks for the name another account holds:
            // not again and again.
            int asks = 0;
            // The current handler is kept and wrapped, so each call still gets the server's own
            // answer while asks counts how often it was asked.
            Func<object, object> check = PlayFabServer.CloudScript["CheckSessionTicket"];
            PlayFabServer.CloudScript["CheckSessionTicket"] = p => { asks++; return check(p); };
            // With the stored custom id gone, the next login acts as a new phone and makes another
            // account.
            PlayerPrefs.DeleteKey("PlayFab_CustomID");
            LogInAgain();
            LogInAgain();
            // The 100 frames give any repeated asks time to pile up; the range accepts a few but
            // fails on a loop that keeps asking.
            Frames(100);
            Assert.InRange(asks, 1, 3);
        }

        [Fact]
        public void LinksAreRefusedWhileHeldAndFacebookWhileNobodyIsSignedIn()
        {
            // Nullable, so that a callback that never ran (null) differs from a refusal (false);
            // Assert.False also fails on null, so the refusal must arrive at once.
            bool? facebook = null;
            Manager.LinkFacebook((ok, user) => facebook = ok);
            Assert.False(facebook);

            var results = new List<string>();
            // Links one Android device id and records either "linked " plus the first linked
            // account type, or the error callback's message, then waits two frames.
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
            // Only the first and last links succeed: the second entry comes from the error
            // callback, because a device is already held, and unlinking frees the slot for
            // phone-2.
            Assert.Equal(new[] { "linked AndroidDeviceID", "None account link succeeded", "unlinked", "linked AndroidDeviceID" }, results);
        }

        [Fact]
        public void CloudSaveFailsWhileTheServerRefusesAndSendsThePrefsOnceItAnswers()
        {
            LogInAgain();
            // At this point the server's default UpdateUserData is expected to refuse, so the
            // first Send reports false.
            PlayerPrefsManager.EnableSend();
            PlayerPrefsController.SetInt("MaxRace", 7);
            PlayerPrefsController.SaveAll();
            bool? sent = null;
            PlayerPrefsManager.Send(ok => sent = ok);
            Frames(2);
            Assert.False(sent);

            var received = new Dictionary<string, string>();
            // This handler accepts the payload and keeps its PlayerPrefsToSend dictionary; the
            // casts spell out the payload's expected shape.
            PlayFabServer.CloudScript["UpdateUserData"] = p => received = (Dictionary<string, string>)((Dictionary<string, object>)p)["PlayerPrefsToSend"];
            PlayerPrefsManager.Send(ok => sent = ok);
            Frames(2);
            Assert.True(sent);
            // The saved MaxRace goes out as the encrypted int-prefs entry that PlayerPrefsManager
            // holds.
            Assert.Equal(PlayerPrefsManager.Get(PlayerPrefsController.EncryptedIntKey), received[PlayerPrefsController.EncryptedIntKey]);

            // A change goes once with the next pass, and again after sending is paused and resumed (as
            // around the conflict popup).
            int sends = 0;
            // This adds the number of entries in each payload, not the number of calls, so a total
            // of 1 means only the changed key went, and it went once.
            PlayFabServer.CloudScript["UpdateUserData"] = p => sends += (received = (Dictionary<string, string>)((Dictionary<string, object>)p)["PlayerPrefsToSend"]).Count;
            PlayerPrefsController.SetInt("MaxRace", 8);
            PlayerPrefsController.SaveAll();
            Frames(1500);
            Assert.Equal(1, sends);
            PlayerPrefsController.SetInt("MaxRace", 9);
            PlayerPrefsController.SaveAll();
            // Pausing and resuming at once, with a change pending, must still let that change go
            // within 400 frames, which brings the total to 2.
            PlayerPrefsManager.DisableSend();
            PlayerPrefsManager.EnableSend();
            Frames(400);
            Assert.Equal(2, sends);
            Assert.Equal(PlayerPrefsManager.Get(PlayerPrefsController.EncryptedIntKey), received[PlayerPrefsController.EncryptedIntKey]);
        }

        [Fact]
        public void ASaveFromAnotherDeviceAsksWhichToKeepWithEachOnesProgress()
        {
            // A new program's first login syncs the save; the server holds another phone's.
            Fresh(typeof(PlayerPrefsManager), "initialized", false);
            // The server's save is encrypted under the int-prefs key, as the game stores it, so
            // the popup has to decrypt it to describe the progress.
            var save = new Dictionary<string, string> { [PlayerPrefsController.EncryptedIntKey] = ObscuredPrefs.EncryptStringValue(PlayerPrefsController.IntKey, "{\"MaxRace\":123}") };
            PlayFabServer.CloudScript["GetAllPlayerPrefs"] = p => LitJson.JsonMapper.ToJson(new PlayerPrefsData { revisionData = new RevisionData { deviceId = "phone-2", deviceModel = "Phone" }, playerPrefs = save });
            LogInAgain();
            PlayerPrefsConflictPopup popup = Gui.playerPrefsConflictPopup;
            Assert.True(popup.gameObject.activeSelf);
            // The other device's model, no play time, and the league and tournament that MaxRace
            // 123 is expected to map to.
            Assert.Equal(new[] { "Phone", "00d 00h 00m", "Gold league, Tournament 5" }, popup.oldAccount.Select(t => t.text));
            // A Facebook account found with that progress reads the same.
            Gui.facebookConflictPopup.Show(new FacebookUserData { data = save });
            Assert.Equal("Gold league, Tournament 5", Gui.facebookConflictPopup.progressDescription[2].text);
        }

        [Fact]
        public void AWrongSessionTicketStopsSendingAndShowsItsPopupOnceTheRaterAllowsIt()
        {
            LogInAgain();
            GameObject popup = Gui.wrongSessionTicketPopup.gameObject;
            // Another device logs in to the same account: the server keeps its ticket.
            PlayFabServer.CloudScript["SetSessionTicket"](new Dictionary<string, object> { ["SessionTicket"] = "another device" });

            ErrorType? error = null;
            PlayFabAuthentication.CheckSessionTicket(null, (type, msg) => error = type);
            Frames(2);
            Assert.Equal(ErrorType.WrongSessionTicket, error);
            bool? sent = null;
            PlayerPrefsManager.Send(ok => sent = ok);
            Frames(30);
            // With a wrong ticket, Send's callback is expected never to run, and the popup stays
            // hidden until the rater condition below is met.
            Assert.Null(sent);
            Assert.False(popup.activeSelf);

            PlayerPrefsController.SetInt("ShowRaterCount", 1);
            Frames(30);
            Assert.True(popup.activeSelf);
            // The flag is cleared once the popup has been shown, so it appears only once.
            Assert.False(Manager.CanShowSessionTicketPopup);
        }

        [Fact]
        public void TournamentButtonWaitsForTheServerToAnswerAnActiveTournamentAndScoresAreSent()
        {
            // After a first ascend, a login asks the server for the tournaments.
            PlayerDataController.AscendsCount = 1;
            LogInAgain();
            // Until the server answers with an active tournament, the button stays hidden.
            Assert.False(Gui.tournamentButton.activeSelf);

            double sent = 0;
            // Places 1, 2, 3 and 4-10 get five cash cases and ten blueprints, three, two and one case.
            string Prize(int from, int to, string prizes) => "{\"rangeFrom\":0,\"rangeTo\":1000,\"placeFrom\":" + from + ",\"placeTo\":" + to + ",\"prizes\":[" + prizes + "]}";
            // Places are 0-based in the JSON: place 0 gets five cash cases and ten blueprints,
            // then Select on {3,2,1} gives (1,1,3 cases), (2,2,2 cases) and, for i == 2, (3,9,1
            // case).
            string Cup(string dates) => "[{\"name\":\"Cup\",\"competitionKey\":\"stage\"," + dates + ",\"rewards\":[" + Prize(0, 0, "{\"name\":\"cash_case\",\"count\":5},{\"name\":\"blueprint\",\"count\":10}")
                + "," + string.Join(",", new[] { 3, 2, 1 }.Select((n, i) => Prize(i + 1, i == 2 ? 9 : i + 1, "{\"name\":\"cash_case\",\"count\":" + n + "}"))) + "]}]";
            PlayFabServer.CloudScript["GetAllTournamentsConfiguration"] = p => Cup("\"endDate\":\"2030-01-01T00:00:00\",\"timeToEnd\":600.0");
            PlayFabServer.CloudScript["SubmitTournamentValue"] = p => sent = (double)((Dictionary<string, object>)p)["Value"];
            Frames(2);
            Assert.True(Gui.tournamentButton.activeSelf);
            TournamentManager.SubmitTournamentValue(5, TournamentManager.stageKey, true);
            TournamentManager.SubmitTournamentValue(3, TournamentManager.cardKey, true);
            Frames(160);
            // Each call overwrites sent, so this checks that the last value to arrive within 160
            // frames is the stage score.
            Assert.Equal(5, sent);

            // The running tournament's popup: the top three, then the two after them.
            string Row(int i) => "{\"playFabId\":\"" + (i == 2 ? PlayFabAuthentication.PlayFabId : "p" + i) + "\",\"displayName\":\"N" + i + "\",\"value\":" + (9 - i) + ",\"position\":" + i + "}";
            PlayFabServer.CloudScript["GetTournament"] = p => "[" + string.Join(",", Enumerable.Range(0, 7).Select(Row)) + "]";
            Gui.OpenTournament();
            Frames(2);
            Assert.Equal(new[] { "N0", "N1", "N2", "N3", "N4" }, Gui.activeTournamentPopup.leaderboardPlayers.Select(f => f.friendName.text));
            // The player's position 2 falls in the range (2,2), which gives two cash cases.
            Assert.Equal("x2", Gui.activeTournamentPopup.reward.rewardText[0].text);
            Gui.activeTournamentPopup.Close();
            // A score of 10 passes the 9 and 8 above the player's: every row keeps a place of its own.
            TournamentManager.SubmitTournamentValue(5, TournamentManager.stageKey, true);
            Frames(160);
            Gui.OpenTournament();
            Frames(2);
            // The displayed numbers are 1-based, and each row shows a place of its own after the
            // player's row moves up.
            Assert.Equal(new[] { "1", "2", "3", "4", "5" }, Gui.activeTournamentPopup.leaderboardPlayers.Select(f => f.number.text));
            Gui.activeTournamentPopup.Close();

            // A tournament open to join shows the first three places' prizes.
            PlayFabServer.CloudScript["GetAllTournamentsConfiguration"] = p => Cup("\"joinEndDate\":\"2030-01-01T00:00:00\",\"timeToJoinEnd\":600.0");
            // Init fetches the configuration again, now with join fields, so opening the
            // tournament shows the start popup, whose first reward is place 0's five cases.
            TournamentManager.Init();
            Frames(2);
            Gui.OpenTournament();
            Assert.Equal("x5", Gui.startTournamentPopup.rewardsView[0].rewardText[0].text);
        }

        [Fact]
        public void FriendsAreRankedByTheirSavedMaxRaceListedOnTheLeaderboardAndTheGuildStatusIsRead()
        {
            // This is encrypted as the game's int prefs are, so the friend's data reads like a
            // save with MaxRace 123.
            string saved = ObscuredPrefs.EncryptStringValue(PlayerPrefsController.IntKey, "{\"MaxRace\":123}");
            string friends = "{\"apiCallCount\":1,\"friendList\":[{\"facebookData\":{\"fullName\":\"Ann\"},\"data\":{\"" + PlayerPrefsController.EncryptedIntKey + "\":\"" + saved + "\"}}]}";
            PlayFabServer.CloudScript["GetFacebookFriends"] = p => friends;
            PlayFabFriends.ForceUpdate();
            Frames(5);
            List<PlayfabManager.FacebookFriendData> list = Manager.GetFriends();
            // The list is expected to hold one entry besides Ann; the leaderboard below shows it
            // with an empty name.
            Assert.Equal(2, list.Count);
            Assert.Equal(("Ann", 3, 5), (list[0].name, list[0].maxGP, list[0].maxTournament));
            Gui.leaderbords.CreateList();
            // Building the list twice must not duplicate its elements, so there are still exactly
            // two.
            Gui.leaderbords.CreateList();
            Frames(1);
            Assert.Equal(new[] { "Ann", "" }, Gui.leaderbords.listParent.GetComponentsInChildren<FriendElement>(true).Select(f => f.friendName.text));

            PlayerGuild? guild = null;
            // Type 3 is expected to read as GuildStatus.Leader.
            PlayFabServer.CloudScript["GetGuildStatus"] = p => "{\"name\":\"Crew\",\"type\":3}";
            PlayFabGuild.GetGuildStatus(g => guild = g, null);
            Frames(2);
            Assert.Equal("Crew", guild.Value.name);
            Assert.Equal(GuildStatus.Leader, guild.Value.status);
        }

        [Fact]
        public void ServerTimeRunsOnFromTheServerAnswerAndALastRunAheadOfItIsCheating()
        {
            LogInAgain();
            CheatsDetectorsManager.Init();
            Frames(500);
            // After 500 frames the server time is expected to be about ten seconds ahead of the
            // local clock; the range allows for a second either way.
            Assert.InRange((Manager.ServerTime - DateTime.Now).TotalSeconds, 9, 11);
            GameTimeController.SetLastRunDateTimeFromLocal(Manager.ServerTime.AddHours(-2));
            Assert.InRange(GameTimeController.Instance.GetTotalSecondsFromLastRunByLocalTime(), 7199, 7201);
            Assert.False(CheatsDetectorsManager.LocalDateTimeCheater);
            GameTimeController.SetLastRunDateTimeFromLocal(Manager.ServerTime.AddHours(2));
            // The return value is ignored; the call is made for its side effect of flagging a last
            // run that lies after the server time.
            GameTimeController.Instance.GetTotalSecondsFromLastRunByLocalTime();
            Assert.True(CheatsDetectorsManager.LocalDateTimeCheater);
        }
    }

    // The start with the network not reachable.
    public class OfflineStartTests : ScreenTest
    {
        /// <summary>
        /// Passing false keeps the NotReachable setting from GameTest.
        /// </summary>
        public OfflineStartTests() : base(false) { }

        [Fact]
        public void AnOfflineStartCreatesNoAccountAndSchedulesNoRetry()
        {
            Assert.Equal("Track_1_A", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.False(PlayerPrefs.HasKey("PlayFab_CustomID"));
            // IsInvoking without arguments checks for any pending Invoke on the manager, so no
            // login retry may be scheduled.
            Assert.False(PlayfabManager.Instance.IsInvoking());
        }
    }
}
