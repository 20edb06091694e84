using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // A screen of the track scene as the start builds it: from a fresh save, the Loader scene loads
    // the track and GameManager.Init runs to its end.
    public abstract class ScreenTest : GameTest
    {
        protected ScreenTest()
        {
            GameManager.initDone = false;
            // Cached balances, cards, listeners and gear score would carry over from an earlier test.
            PlayerPrefsController.Init();
            PlayerAmountController.Instance.SoftAction = null;
            PlayerAmountController.Clear();
            PlayerGearScoreController.Clear();
            CardManager.Instance.Init();
            CardManager.Instance.RefreshAllCards();
            // Online, as the start counts the network.
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            PlayFab.PlayFabServer.Reset();
            PlayFab.PlayFabServer.KeepSessionTickets();
            Program.RegisterScenes();
            SceneManager.LoadScene("Loader");
            for (int i = 0; i < 1000 && !GameManager.initDone; i++) Host.Step();
            BasicUpgradeParametersManager.UpdateTotalGearScoreFromUpgrades();
            Frames(50);
        }
    }
}
