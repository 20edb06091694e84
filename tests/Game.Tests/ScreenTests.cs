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
            Program.RegisterScenes();
            SceneManager.LoadScene("Loader");
            for (int i = 0; i < 1000 && !GameManager.initDone; i++) Host.Step();
            Frames(50);
        }
    }
}
