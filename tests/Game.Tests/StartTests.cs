using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void TheStartLogsInLoadsTheTrackAndTheRaceBeatsOpponents()
        {
            Assert.Equal(0, Program.Main(new[] { "--seconds", "40", "--data", Application.persistentDataPath, "--fresh" }));
            Assert.Equal("Track_1_A", SceneManager.GetActiveScene().name);
            Assert.True(GameManager.initDone);
            Assert.True(MIVEFEN.PlayFabPhotonPlugin.PlayFabAuthentication.LoggedIn);
            PlayerPrefsController.Init();
            Assert.True(StagesManager.LoadCurrentOpponent().id > 1);
            Assert.True(PlayerAmountController.Instance.SoftAmount.GetValue() > 50);
        }
    }
}
