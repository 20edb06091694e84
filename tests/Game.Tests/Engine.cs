using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // Each test starts the engine stand-in afresh, with its saved data in a folder of its own.
    public abstract class GameTest : IDisposable
    {
        protected GameTest()
        {
            Host.Reset();
            Application.internetReachability = NetworkReachability.NotReachable;
            // The nickname prompt's time is kept in a static, as for one run of the game.
            TutorialController.nicknameStart = -1f;
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        }

        protected static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Host.Step();
        }

        public void Dispose()
        {
            Host.Reset();
        }
    }
}
