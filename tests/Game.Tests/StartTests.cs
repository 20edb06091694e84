using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void TheStartInitsAdsShowsHintsLogsInLoadsTheTrackAndTheRaceBeatsOpponents()
        {
            // A value the loader's PlayerPrefsController.Init drops: it was never saved.
            PlayerPrefsController.Init();
            PlayerPrefsController.SetInt("MaxRace", 90);
            var log = new System.IO.StringWriter();
            System.IO.TextWriter console = System.Console.Out;
            System.Console.SetOut(log);
            try { Assert.Equal(0, Program.Main(new[] { "--seconds", "40", "--data", Application.persistentDataPath, "--fresh" })); }
            finally { System.Console.SetOut(console); }
            Assert.Contains("AdNetwork: initialised", log.ToString());
            Assert.Contains("[Screen] " + LocalizationManager.GetText("loader_var1_2"), log.ToString());
            Assert.Equal("Track_1_A", SceneManager.GetActiveScene().name);
            Assert.True(GameManager.initDone);
            Assert.True(MIVEFEN.PlayFabPhotonPlugin.PlayFabAuthentication.LoggedIn);
            PlayerPrefsController.Init();
            Assert.True(StagesManager.LoadCurrentOpponent().id > 1);
            Assert.True(PlayerPrefsController.GetInt("MaxRace", 0) < 90);
            Assert.True(PlayerPrefsController.GetInt("TapCount", 0) > 0);
        }
    }
}
