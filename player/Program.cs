// The start: does the host's part that Unity does for the game, and no more. It registers the
// two scenes the code loads, loads "Loader" and runs the frame loop for the game time asked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    // The components each scene holds at its root.
    static readonly string[] LoaderScene = { "ConnectivityManager", "LoaderManager", "MainLoaderSplash", "LoaderController", "LoaderBlend" };
    static readonly string[] TrackScene =
    {
        "GameController", "GUIController", "SpriteHolder", "MenuPanel", "OpponentsController", "NitroPanel",
        "ProgressBarController", "Trophy", "PlayerCarController", "CarSpawner", "TrackController", "MainCam",
        "CarHolder", "GamePrefabHolder", "GlobalRenderTexture", "BasicUpgradeItemsController", "SkillItemsController",
        "CardsMenuController", "AscendTeamMemberItemsController", "PremiumShopItemController", "ModuleTrackController",
        "CameraManager", "TimeSmoother", "SwipeArrowController", "SceneInitializer", "TournamentManager",
        "TutorialGUIControllsr", "CarEngineController", "AmplifyColorEffectController", "ShaderGlobalVariableSetter",
    };

    static int Main(string[] args)
    {
        float seconds = 30f;
        bool online = true;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--seconds": seconds = float.Parse(args[++i], System.Globalization.CultureInfo.InvariantCulture); break;
                case "--data": Application.persistentDataPath = Path.GetFullPath(args[++i]); break;
                case "--offline": online = false; break;
                case "--fresh": Directory.CreateDirectory(Application.persistentDataPath); File.Delete(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json")); PlayerPrefs.DeleteAll(); break;
                default:
                    Console.WriteLine("usage: player [--seconds N] [--data DIR] [--fresh] [--offline]");
                    return 2;
            }
        }
        // The stand-in services answer on this machine, so the start counts the network as reachable
        // unless asked not to; it registers the two session ticket functions of the game's server.
        Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        PlayFab.PlayFabServer.KeepSessionTickets();
        Assembly game = Assembly.Load("Game");
        Host.RegisterScene("Loader", Types(game, "Loader", LoaderScene));
        Host.RegisterScene("Track_1_A", Types(game, "Track_1_A", TrackScene));
        SceneManager.LoadScene("Loader");
        string shown = null;
        Type loaderType = game.GetType("LoaderManager");
        for (float end = Time.time + seconds; Time.time < end;)
        {
            Host.Step();
            // Nothing is drawn: the loader's hint line is printed when it changes.
            var loader = loaderType == null ? null : UnityEngine.Object.FindObjectOfType(loaderType);
            var hint = loader == null ? null : loaderType.GetField("infoText").GetValue(loader) as LocalizedLabel;
            if (hint != null && hint.text != shown) Console.WriteLine("[Screen] " + (shown = hint.text));
        }
        PlayerPrefs.Save();
        Console.WriteLine("[Host] ran " + Time.frameCount + " frames, " + Time.time.ToString("0.##") + " s of game time; saved data in " + Application.persistentDataPath);
        return 0;
    }

    static Type[] Types(Assembly game, string scene, string[] names)
    {
        var types = new List<Type>();
        foreach (string name in names)
        {
            Type t = game.GetTypes().FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
            if (t == null) Console.WriteLine("[Host] scene " + scene + ": " + name + " is not in the build yet");
            else types.Add(t);
        }
        return types.ToArray();
    }
}
