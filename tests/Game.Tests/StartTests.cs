/*
 * Runs Program.Main with command-line options as a whole new program, capturing the console
 * output, then checks the scene, the login, the saved prefs and the progress it leaves behind. The
 * second test starts twice, with the server clock an hour ahead for the second run, to check that
 * progress goes on from the save and that offline earnings are paid.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class StartTests : GameTest
    {
        // One run of the start as a new program, its log returned.
        static string Start(params string[] args)
        {
            NewProgram();
            var log = new StringWriter();
            TextWriter console = Console.Out;
            // The finally restores the console even when the exit-code assertion throws, so later
            // tests still write to the real console.
            Console.SetOut(log);
            try { Assert.Equal(0, Program.Main(args)); }
            finally { Console.SetOut(console); }
            return log.ToString();
        }

        [Fact]
        public void TheStartInitsAdsShowsHintsLogsInLoadsTheTrackAndTheRaceBeatsOpponents()
        {
            // A value the loader's PlayerPrefsController.Init drops: it was never saved.
            PlayerPrefsController.Init();
            // This 90 is never saved, so finding MaxRace below 90 after the run shows the start
            // loaded its prefs from storage.
            PlayerPrefsController.SetInt("MaxRace", 90);
            string log = Start("--seconds", "40", "--fast", "--data", Application.persistentDataPath, "--fresh");
            Assert.Contains("AdNetwork: initialised", log);
            Assert.Contains("[Screen] " + LocalizationManager.GetText("loader_var1_2"), log);
            Assert.Equal("Track_1_A", SceneManager.GetActiveScene().name);
            Assert.True(GameManager.initDone);
            Assert.True(MIVEFEN.PlayFabPhotonPlugin.PlayFabAuthentication.LoggedIn);
            // The prefs are read from storage again, so the assertions see what the run saved.
            PlayerPrefsController.Init();
            Assert.True(StagesManager.LoadCurrentOpponent().id > 1);
            Assert.True(PlayerPrefsController.GetInt("MaxRace", 0) < 90);
            Assert.True(PlayerPrefsController.GetInt("TapCount", 0) > 0);
        }

        [Fact]
        public void AQuitSavesTheRaceAndAStartAnHourLaterGoesOnFromItAndPaysTheOfflineEarnings()
        {
            Start("--seconds", "30", "--fast", "--data", Application.persistentDataPath, "--fresh");
            int opponent = StagesManager.LoadCurrentOpponent().id;
            double soft = PlayerAmountController.Instance.SoftAmount.GetValue();
            // The quit is expected to save three '|'-separated parts; the third is used below as
            // the earnings amount.
            string[] saved = PlayerPrefsController.GetString("ApplicationOffData", "").Split('|');
            Assert.Equal(3, saved.Length);

            // The program ends; the player comes back an hour later.
            Host.Reset();
            // Only the server's clock moves; the finally sets it back so that later tests see no
            // offset.
            PlayFab.PlayFabServer.ClockAhead = TimeSpan.FromHours(1);
            try { Start("--seconds", "10", "--fast", "--data", Application.persistentDataPath); }
            finally { PlayFab.PlayFabServer.ClockAhead = TimeSpan.Zero; }
            Assert.True(GameManager.initDone);
            Assert.True(StagesManager.LoadCurrentOpponent().id >= opponent);
            // After an hour away, soft cash must have grown by at least 100 times the saved third
            // part.
            Assert.True(PlayerAmountController.Instance.SoftAmount.GetValue() >= soft + 100 * new BigNumber(saved[2]).GetValue());
        }
    }
}
