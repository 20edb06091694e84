// The start: does the host's part that Unity does for the game, and no more. It registers the
// scenes the code loads, loads "Loader" and runs the frame loop for the game time asked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    // The components each scene holds at its root.
    static readonly string[] LoaderScene = { "ConnectivityManager", "LoaderManager", "MainLoaderSplash", "LoaderController", "LoaderBlend" };
    static readonly string[] TrackScene =
    {
        "TimeSmoother", "GameController", "GUIController", "SpriteHolder", "MenuPanel", "OpponentsController", "NitroPanel",
        "ProgressBarController", "Trophy", "PlayerCarController", "CarSpawner", "TrackController", "MainCam",
        "CarHolder", "GamePrefabHolder", "GlobalRenderTexture", "BasicUpgradeItemsController", "SkillItemsController",
        "CardsMenuController", "AscendTeamMemberItemsController", "PremiumShopItemController", "ModuleTrackController",
        "CameraManager", "SwipeArrowController", "TournamentManager", "AchievmentPaneController", "CardAlbumController", "SkillInfoPane", "AscendPaneController",
        "TutorialGUIControllsr", "CarEngineController", "AmplifyColorEffectController", "ShaderGlobalVariableSetter", "BonusCashAds",
    };

    static readonly string[] IngameGUIScene = { "SceneInitializer" };

    // Arrays a scene file would fill and that the game indexes: "Component.field" and how many
    // blank elements it holds.
    static readonly Dictionary<string, int> SceneArrays = new Dictionary<string, int>
    {
        { "MenuPanel.lockers", 4 }, { "MenuPanel.textButtons", 5 },
        { "DailyController.list", 20 }, { "CameraManager.frames", 2 },
        { "FingerMover.targets", 14 }, { "LeagueListController.tournamentsList", 10 }, { "LeagueTitleController.numberI", 3 }, { "NitroDevidersSeter.gearDividers", 7 }, { "NitroDevidersSeter.gearNumbers", 8 },
        { "SpriteHolder.carIcons", 3 }, { "SpriteHolder.basicUpgradeIcons", 5 }, { "SpriteHolder.skillIcons", 5 },
        { "SpriteHolder.milestoneIcons", 5 }, { "SpriteHolder.ascendIcons", 24 }, { "SpriteHolder.cardBackground", 4 },
        { "SpriteHolder.cardProgressBar", 4 }, { "LocalizedLabel.localizationParams", 1 }, { "CarHolder.carModels", 3 }, { "CarHolder.carModelsGarage", 3 }, { "GarageController.carBonuses", 3 }, { "GamePrefabHolder.trafficCars", 1 }, { "SpriteHolder.diamondPackIcons", 5 }, { "SpriteHolder.dailyIcons", 8 },
        { "GlobalRenderTexture.renderTextures", 3 }, { "AchievmentItem.stars", 10 },
        { "CurrencyPremiumCollectStarterPackWindowController.bonuses", 2 }, { "CarStarterPackWindowController.bonuses", 1 }, { "CarStarterPackWindowController.carBonuses", 3 },
        { "StarterpackCarAnimationController.carPrefabs", 2 }, { "DoubleStarterPackController.mixedCollectStarterPackWindowController", 2 }, { "DoubleStarterPackController.ascendMixedStarterPackWindowController", 2 },
        { "MixedCollectStarterPackWindowController.bonuses", 2 }, { "AscendMixedStarterPackWindowController.bonuses", 2 }, { "CardAlbumController.backgrounds", 4 }, { "CardAlbumController.buttonTexts", 4 },
        { "TournamentProgress.icons", 4 }, { "ActiveTournamentPopup.leaderboardPlayers", 5 },
        { "PlayerPrefsConflictPopup.oldAccount", 3 }, { "PlayerPrefsConflictPopup.currentAccount", 3 }, { "FacebookConflictPopup.progressDescription", 3 },
        { "TournamentRewardView.rewardText", 3 }, { "TournamentRewardView.rewardIcon", 3 }, { "StartTournamentPopup.rewardsView", 3 }, { "RewardsPanePopup.rewardsView", 6 },
        { "BasicUpgradeItem.milestoneIcons", 5 }, { "UpgradeInfoPopup.list", 5 },
    };

    // Prefabs a scene file would point at, "Component.field" (a single field, or an array of
    // prefabs as long as SceneArrays says) and the script at the prefab's root.
    static readonly Dictionary<string, string> ScenePrefabs = new Dictionary<string, string>
    {
        { "CarPool.prefab", "OpponentController" }, { "CarPool.carModelPrefab", "Car" }, { "CarHolder.carModels", "Car" },
        { "AchievmentPaneController.achievmentPrefab", "AchievmentItem" }, { "BasicUpgradeItemsController.prefabBasicUpgradeItem", "BasicUpgradeItem" },
        { "AscendTeamMemberItemsController.ascendTeamMemberItemPrefab", "AscendTeamMemberItem" },
        { "BlueprintAnimationContainer.blueprintPrefab", "BlueprintAnimationController" }, { "CardAlbumController.cardPrefab", "CardItem" },
        { "CardBoxController.boxPrefab", "CardsInstantiate" }, { "CardsInstantiate.cardPrefab", "CardInstantiatePath" },
        { "CardsInstantiate.common", "CardViewer" }, { "CardsInstantiate.rare", "CardViewer" }, { "CardsInstantiate.epic", "CardViewer" }, { "CardsInstantiate.legendary", "CardViewer" },
        { "CompetitionController.template", "LeagueController" }, { "GUIController.loaderBlendPrefab", "LoaderBlend" },
        { "GameController.trophyPrefab", "Trophy" }, { "LeaderboardsController.element", "FriendElement" },
        { "PremiumShopItemController.purchasePrefab", "IAPItem" }, { "PremiumShopItemController.perkPrefab", "PerkViewController" },
        { "SkillItemsController.skillItemPrefab", "SkillItem" }, { "BuyDiamondsPopup.iapSmall", "IAPItem" }, { "BuyDiamondsPopup.iapBig", "IAPItem" },
        { "StarterpackCarAnimationController.carPrefabs", "MenuAnimPrefabCarScript" },
    };

    // The named parts of models that the game looks up by their path, "Component.field": each
    // part's path and the component it carries, if any.
    static readonly Dictionary<string, (string, Type)[]> ModelParts = new Dictionary<string, (string, Type)[]>
    {
        { "MenuAnimPrefabCarScript.carPrefab", new (string, Type)[] { ("body_group/car_body", typeof(Collider)), ("flare/road", null), ("shadow", null), ("wheels/wheel_right", null), ("wheels/wheel_left", null), ("wheels/wheel_back", null) } },
    };

    // Object fields that point at one of the scene's scripts (or its object).
    static readonly Dictionary<string, string> SceneLinks = new Dictionary<string, string>
    {
        { "MenuPanel.premiumShop", "PremiumShopItemController" }, { "GameController.CashMultiplerItem", "BonusCashAds" },
        { "BasicUpgradeItem.controller", "BasicUpgradeItemsController" },
    };

    // Popups, windows and buttons that the code shows itself (scripts with their subclasses, or
    // "Component.field"), and object fields of popups and windows by the end of their names: hidden
    // until shown, as in a scene file.
    static readonly string[] Windows =
    {
        "ActiveTournamentPopup", "AdPopup", "AscendPaneController", "AscendPopup", "AscendRewardPopup", "BuyBoxPopup", "BuyDiamondsPopup",
        "CompetitionController", "DailyController", "ExchangeController", "FacebookConflictPopup", "FailPopup", "FinishTournamentPopup",
        "GarageController", "InfoPopupController", "LeaderboardsController", "NewCrewMemberWindow", "NoInternetPopup", "PlayerPrefsConflictPopup",
        "RaterWindow", "RewardsPanePopup", "SellPopupController", "SharePopup", "SkillInfoPane", "StartTournamentPopup",
        "StarterPackWindowController", "StarterpackButton", "StatisticsPane", "UpgradeInfoPopup", "WrongSessionTicketPopup", "GUIController.tournamentButton",
    };
    static readonly string[] WindowFields = { "Popup", "Window", "Pane" };

    // Components that the scene's objects carry beside a script that looks them up, by the script
    // ("Component") or by the field pointing at the objects ("Component.field"); their own
    // references are filled as the scene's are.
    static readonly Dictionary<string, Type[]> Companions = new Dictionary<string, Type[]>
    {
        { "MenuAnimTournamentRaceScript", new[] { typeof(Animator) } },
        { "MenuAnimPrefabTournamentRaceTunelScript", new[] { typeof(Animator) } }, { "MenuAnimPrefabAscendScript", new[] { typeof(Animator) } },
        { "AscendPaneController", new[] { typeof(Animation) } },
        { "DailyElement", new[] { typeof(Animation) } },
        { "PerkViewController", new[] { typeof(UnityEngine.UI.Image) } }, { "CardItem", new[] { typeof(UnityEngine.UI.Button) } }, { "Image", new[] { typeof(UnityEngine.UI.Button) } },
        { "Car", new[] { Type.GetType("SetRotation, Game") } },
        { "MenuPanel.lockers", new[] { typeof(Animation) } }, { "AchievmentItem.stars", new[] { typeof(Animation) } }, { "SkillTutorial.fullFade", new[] { typeof(UnityEngine.UI.Image) } },
        { "CardTutorial.fullFade", new[] { typeof(UnityEngine.UI.Image) } }, { "CardTutorial.upgradeCardFade", new[] { Type.GetType("MaskPosition, Game") } },
        { "BasicUpgradeItem.milestoneIcons", new[] { typeof(Animation), typeof(AudioSource) } }, { "UpgradeInfo.buyIcon", new[] { typeof(CanvasGroup) } },
    };

    /// <summary>Registers the scenes the game's code loads, as the start does.</summary>
    public static void RegisterScenes()
    {
        Assembly game = Assembly.Load("Game");
        Host.RegisterScene("Loader", Types(game, "Loader", LoaderScene), SetUp);
        Host.RegisterScene("Track_1_A", Types(game, "Track_1_A", TrackScene), SetUp);
        Host.RegisterScene("IngameGUI", Types(game, "IngameGUI", IngameGUIScene), SetUp);
    }

    static void SetUp(List<Component> scene)
    {
        foreach (Component c in scene.ToArray()) SetUp(c, scene);
        // The engine sound's values: the RPM steps a tap adds, its range and times, the sound curve
        // rising and the tap's fading over their time from 0 to 1.
        CarEngineController engine = scene.OfType<CarEngineController>().FirstOrDefault();
        if (engine != null)
        {
            engine.tapAdd = new[] { 100f, 200f, 300f };
            engine.minRPM = 1000f;
            engine.maxRPM = 3000f;
            engine.maxTapRPM = 2000f;
            engine.soundFadeTime = 2f;
            engine.tapTime = 0.5f;
            engine.tapAddResetTime = 1f;
            engine.soundCurve.keys = new[] { new Keyframe(0f, 0f), new Keyframe(1f, 1f) };
            engine.tapFade.keys = new[] { new Keyframe(0f, 1f), new Keyframe(1f, 0f) };
        }
        // The skill bar: a skill in SkillID order, the second a TapSkill, and a button of its own
        // beside each; the game controller runs the same skills.
        SkillButtonsController bar = scene.OfType<SkillButtonsController>().FirstOrDefault();
        if (bar == null) return;
        bar.skills = new SkillBase[5];
        bar.buttons = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            bar.skills[i] = (SkillBase)Blank(i == 1 ? typeof(TapSkill) : typeof(SkillBase), "skill" + i, scene);
            bar.skills[i].skillID = i;
            bar.buttons[i] = new GameObject("button" + i);
            bar.buttons[i].transform.SetParent(bar.transform, false);
        }
        scene.OfType<GameController>().First().skills = bar.skills;
    }

    static void SetUp(Component c, List<Component> scene)
    {
        for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            if (Array.IndexOf(Windows, t.Name) >= 0) c.gameObject.SetActive(false);
        if (Companions.TryGetValue(c.GetType().Name, out Type[] companions))
            foreach (Type t in companions) scene.Add(c.gameObject.AddComponent(t));
        for (Type t = c.GetType(); t != null; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                string key = c.GetType().Name + "." + f.Name;
                Type root = ScenePrefabs.TryGetValue(key, out string script) ? Type.GetType(script + ", Game") : null;
                if (SceneArrays.TryGetValue(key, out int count))
                {
                    bool list = f.FieldType.IsGenericType;
                    Type element = list ? f.FieldType.GetGenericArguments()[0] : f.FieldType.GetElementType();
                    Array items = Array.CreateInstance(element, count);
                    for (int i = 0; i < count; i++) items.SetValue(root != null ? Prefab(root, element, f.Name + i, scene) : Blank(element, f.Name + i, scene), i);
                    // A prefab holds its elements, so that each copy gets its own.
                    if (prefabs.ContainsValue(c))
                        foreach (Component part in items.OfType<Component>()) part.transform.SetParent(c.transform, false);
                    f.SetValue(c, list ? Activator.CreateInstance(f.FieldType, items) : items);
                }
                else if (root != null) f.SetValue(c, Prefab(root, f.FieldType, f.Name, scene));
                else if (SceneLinks.TryGetValue(key, out string target))
                {
                    Component linked = scene.Find(x => x.GetType().Name == target);
                    f.SetValue(c, f.FieldType == typeof(GameObject) ? linked.gameObject : (object)linked);
                }
                if (f.FieldType == typeof(GameObject) && (WindowFields.Any(f.Name.EndsWith) || Windows.Contains(key)) && f.GetValue(c) is GameObject window && window.transform.parent == c.transform)
                    window.SetActive(false);
                if (Companions.TryGetValue(key, out Type[] parts))
                {
                    // A blank element's fields are not filled yet: the field gets its object here.
                    if (f.GetValue(c) == null) f.SetValue(c, Blank(f.FieldType, f.Name, scene));
                    foreach (object o in f.GetValue(c) as Array ?? new[] { f.GetValue(c) })
                        foreach (Type part in parts) scene.Add(((o as GameObject) ?? ((Component)o).gameObject).AddComponent(part));
                }
            }
    }

    // An asset object holding the script, its unset references on children of its own, so
    // that each copy gets its own.
    static readonly Dictionary<string, Component> prefabs = new Dictionary<string, Component>();

    static UnityEngine.Object Prefab(Type root, Type fieldType, string name, List<Component> scene)
    {
        if (!prefabs.TryGetValue(root.Name + name, out Component c) || c == null) c = Host.AsAsset(() => NewPrefab(root, name, scene));
        return fieldType == typeof(GameObject) ? c.gameObject : fieldType == typeof(Transform) ? c.transform : (UnityEngine.Object)c;
    }

    static Component NewPrefab(Type root, string name, List<Component> scene)
    {
        Component c = prefabs[root.Name + name] = new GameObject(name).AddComponent(root);
        SetUp(c, scene);
        FillChildren(c, 0, scene);
        return c;
    }

    static void FillChildren(Component c, int depth, List<Component> scene)
    {
        for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) || f.FieldType.IsAbstract || f.GetValue(c) as UnityEngine.Object != null) continue;
                var child = new GameObject(f.Name);
                child.transform.SetParent(c.transform, false);
                if (ModelParts.TryGetValue(c.GetType().Name + "." + f.Name, out (string, Type)[] parts))
                    foreach ((string path, Type part) in parts)
                    {
                        Transform model = child.transform;
                        foreach (string name in path.Split('/'))
                        {
                            Transform next = model.Find(name) ?? new GameObject(name).transform;
                            next.SetParent(model, false);
                            model = next;
                        }
                        if (part != null) model.gameObject.AddComponent(part);
                    }
                object value = f.FieldType == typeof(GameObject) ? child : f.FieldType == typeof(Transform) || f.FieldType == typeof(RectTransform) ? child.transform : null;
                if (value == null && typeof(Component).IsAssignableFrom(f.FieldType))
                {
                    Component part = child.AddComponent(f.FieldType);
                    SetUp(part, scene);
                    if (depth < 2) FillChildren(part, depth + 1, scene);
                    value = part;
                }
                if (value == null && f.FieldType.GetConstructor(Type.EmptyTypes) != null) value = Activator.CreateInstance(f.FieldType);
                f.SetValue(c, value);
            }
    }

    static object Blank(Type type, string name, List<Component> scene)
    {
        if (type == typeof(GameObject)) return new GameObject(name);
        if (type == typeof(Transform) || type == typeof(RectTransform)) return new GameObject(name).transform;
        if (typeof(Component).IsAssignableFrom(type))
        {
            Component c = new GameObject(name).AddComponent(type);
            scene.Add(c);
            SetUp(c, scene);
            return c;
        }
        if (type == typeof(string)) return "";
        if (typeof(UnityEngine.Object).IsAssignableFrom(type)) return Activator.CreateInstance(type);
        // A serializable record: its object fields blank, its arrays and lists empty.
        object record = Activator.CreateInstance(type);
        foreach (FieldInfo f in type.GetFields())
            f.SetValue(record, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0)
                : f.FieldType.IsGenericType ? Activator.CreateInstance(f.FieldType)
                : typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) ? Blank(f.FieldType, f.Name, scene) : f.GetValue(record));
        return record;
    }

    public static int Main(string[] args)
    {
        float seconds = 30f;
        bool online = true, playTutorial = true, fresh = false, fast = false;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--seconds": seconds = float.Parse(args[++i], System.Globalization.CultureInfo.InvariantCulture); break;
                case "--data": Application.persistentDataPath = Path.GetFullPath(args[++i]); break;
                case "--offline": online = false; break;
                case "--no-taps": playTutorial = false; break;
                case "--fresh": fresh = true; break;
                case "--fast": fast = true; break;
                default:
                    Console.WriteLine("usage: player [--seconds N] [--data DIR] [--fresh] [--offline] [--no-taps] [--fast]");
                    return 2;
            }
        }
        if (fresh) { Directory.CreateDirectory(Application.persistentDataPath); File.Delete(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json")); PlayerPrefs.DeleteAll(); }
        // The stand-in services answer on this machine, so the start counts the network as reachable
        // unless asked not to; it registers the two session ticket functions of the game's server.
        Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        PlayFab.PlayFabServer.KeepSessionTickets();
        RegisterScenes();
        // A device takes a while to load the track in the background; the loader shows its hints
        // meanwhile.
        Host.AsyncLoadSeconds = 7f;
        SceneManager.LoadScene("Loader");
        string shown = null;
        float nextTap = 0f;
        // As on a device, a frame's game time passes in real time, so that the game's clock and
        // the machine's (the server's) agree from one start to the next; --fast runs frames at once.
        var clock = System.Diagnostics.Stopwatch.StartNew();
        // Game time counts on while a popup pauses the game (timeScale 0).
        for (float begin = Time.realtimeSinceStartup, end = begin + seconds; Time.realtimeSinceStartup < end;)
        {
            Host.Step();
            double ahead = Time.realtimeSinceStartup - begin - clock.Elapsed.TotalSeconds;
            if (!fast && ahead > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(ahead));
            // Nothing is drawn: the loader's hint line is printed when it changes.
            LoaderManager loader = UnityEngine.Object.FindObjectOfType<LoaderManager>();
            if (loader != null && loader.infoText.text != shown) Console.WriteLine("[Screen] " + (shown = loader.infoText.text));
            // Nobody taps here, so unless asked not to, the start taps the tutorial's popup when it
            // waits for a tap, as a person would.
            TutorialStep step = TutorialController.GetStep();
            if (playTutorial && GameManager.initDone && Time.realtimeSinceStartup >= nextTap && (step == TutorialStep.PracticeTapping || step == TutorialStep.BeatFirstOpponent))
            {
                Console.WriteLine("[Input] tap the screen at " + step);
                GUIController.instance.Tap();
                nextTap = Time.realtimeSinceStartup + 0.2f;
            }
            // The nickname popup: OK keeps the stored name, then Accept, then a tap on the popup.
            TutorialGUIControllsr nickname = TutorialGUIControllsr.instance;
            if (playTutorial && GameManager.initDone && Time.realtimeSinceStartup >= nextTap && nickname != null && (nickname.nicknamePopup.activeSelf || nickname.acceptPopup.activeSelf))
            {
                Console.WriteLine("[Input] tap the nickname popup");
                if (nickname.nicknamePopup.activeSelf) nickname.CloseNicknamePopup();
                else if (nickname.acceptPopupButtons.activeSelf) nickname.AcceptNickname();
                else nickname.EndNicknameTutorial();
                nextTap = Time.realtimeSinceStartup + 1f;
            }
            if (playTutorial && GameManager.initDone && Time.realtimeSinceStartup >= nextTap)
                foreach (TutorialClass tutorial in UnityEngine.Object.FindObjectsOfType<TutorialClass>())
                    if (tutorial.infoPopup.activeSelf && TutorialController.currentTutorial != TutorialType.None)
                    {
                        Console.WriteLine("[Input] tap the " + TutorialController.currentTutorial + " tutorial at " + TutorialController.GetStep());
                        try { tutorial.CloseInfoPopup(); }
                        catch (Exception e) { Debug.LogException(e); }
                        nextTap = Time.realtimeSinceStartup + 1f;
                    }
        }
        Host.Quit();
        PlayerPrefs.Save();
        Console.WriteLine("[Host] ran " + Time.frameCount + " frames, " + Time.realtimeSinceStartup.ToString("0.##") + " s of game time; saved data in " + Application.persistentDataPath);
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
