using System;
using System.IO;
using System.Reflection;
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
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        }

        // Cached balances, cards, listeners, gear score, the ads' singleton, a tournament fetch left
        // in flight, the session's first stage and a nickname prompt's time would carry over from
        // an earlier run in this process; a new program starts without them.
        protected static void NewProgram()
        {
            GameManager.initDone = false;
            GameManager.firstStageInSession = true;
            TutorialController.nicknameStart = -1f;
            PlayerPrefsController.Init();
            PlayerAmountController.Instance.SoftAction = null;
            PlayerAmountController.Clear();
            PlayerGearScoreController.Clear();
            CardManager.Instance.RefreshAction = null;
            CardManager.Instance.Init();
            CardManager.Instance.RefreshAllCards();
            FreshAds();
            Fresh(typeof(TournamentManager), "initializing", false);
        }

        // A static of the game's as a new program has it.
        protected static void Fresh(Type type, string field = "instance", object value = null)
        {
            type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
        }

        protected static void FreshAds()
        {
            Fresh(typeof(MIVEFEN.Ads.AdManagerBase<AdManager>));
            Fresh(typeof(MIVEFEN.Ads.AdManagerBase<AdManager>), "RewardedVideoClosedEvent");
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
