using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // A screen of the track scene as the start builds it: from a fresh save, the Loader scene loads
    // the track and GameManager.Init runs to its end.
    public abstract class ScreenTest : GameTest, IDisposable
    {
        protected ScreenTest(bool online = true)
        {
            NewProgram();
            // Online, as the start counts the network unless asked not to.
            if (online) Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            PlayFab.PlayFabServer.Reset();
            PlayFab.PlayFabServer.KeepSessionTickets();
            Program.RegisterScenes();
            SceneManager.LoadScene("Loader");
            for (int i = 0; i < 1000 && !GameManager.initDone; i++) Host.Step();
            BasicUpgradeParametersManager.UpdateTotalGearScoreFromUpgrades();
            Frames(50);
        }

        protected static GUIController Gui { get { return GUIController.instance; } }

        protected static double Soft { get { return PlayerAmountController.Instance.SoftAmount.GetValue(); } }

        protected static BigNumber Premium
        {
            get { return PlayerAmountController.Instance.PremiumAmount; }
            set { PlayerAmountController.Instance.PremiumAmount = value; }
        }

        // Unloads the scene, so its objects drop what they subscribed to.
        void IDisposable.Dispose()
        {
            Host.RegisterScene("Empty", new Type[0]);
            SceneManager.LoadScene("Empty");
            Host.Step();
            Dispose();
        }
    }
}
