/*
 * Drives single engine parts and framework services through scenes built by hand: content loading
 * offline, a trophy and its ad reward, the rater, connectivity events, localized labels and the
 * camera blend. Each test registers a scene of a few root types with Host, has every component
 * outside the roots and GameController disabled, then steps frames and checks what is visible. The
 * constructor starts each test offline with reloaded prefs and no tutorial. The explicit Dispose
 * loads an empty scene and steps once before the base Dispose resets Host.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MIVEFEN;
using MIVEFEN.Ads;
using MIVEFEN.Connectivity.Internal;
using MIVEFEN.PlayFabPhotonPlugin;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class FrameworkTests : GameTest, IDisposable
    {
        public FrameworkTests()
        {
            Online(false);
            PlayerPrefsController.Init();
            TutorialController.currentTutorial = TutorialType.None;
        }

        // Unloads the scene, so its objects drop what they subscribed to.
        void IDisposable.Dispose()
        {
            Online(false);
            Host.RegisterScene("Empty", new Type[0]);
            SceneManager.LoadScene("Empty");
            // One step makes the switch to Empty happen, so the old scene's objects are torn down
            // before Host is reset.
            Host.Step();
            Dispose();
        }

        static void Online(bool on)
        {
            Application.internetReachability = on ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        }

        // A scene of these roots as the start builds one; what they refer to is held still, and so is
        // GameController (its Start is the game start).
        static List<Component> Scene(string name, Action<List<Component>> setup, params Type[] roots)
        {
            List<Component> made = null;
            // Host calls back with every component it built for the scene; made keeps them for the
            // caller.
            Host.RegisterScene(name, roots, c =>
            {
                made = c;
                foreach (Component x in c)
                    if (x is Behaviour b && (!roots.Contains(x.GetType()) || x is GameController)) b.enabled = false;
                // setup runs after the disabling, so it edits components that have not run yet.
                setup?.Invoke(c);
            });
            SceneManager.LoadScene(name);
            // The step loads the scene and runs the callback; without it, made would still be null
            // when returned.
            Host.Step();
            return made;
        }

        /// <summary>
        /// First throws if the scene holds no component of type T.
        /// </summary>
        static T Get<T>(List<Component> scene) { return scene.OfType<T>().First(); }

        static void LoadSkills()
        {
            // A no-op action is set before Init so that, during the test, a call to it reaches
            // nothing left over from an earlier test.
            SkillsManager.UpgradeAction = () => { };
            SkillsManager.Init();
        }

        [Fact]
        public void ContentFailsEachTableOfflineThenMenuSkipsToTrack()
        {
            new GameObject("Connectivity").AddComponent<ConnectivityManager>();
            // With this flag on, the tables are requested from PlayFab, and with no connection
            // each request fails.
            PlayfabManager.Instance.atributes.UpdateTSV_ByPlayfab = true;
            var loader = new GameObject("Loader").AddComponent<LoaderManager>();
            // The loader stays disabled and is driven by calling Content directly.
            loader.enabled = false;
            loader.debug = new GameObject("debug").AddComponent<Text>();
            loader.menuButton = new GameObject("menu");
            loader.menuButton.SetActive(false);
            loader.Content();
            Frames(1);
            // After one frame the button is still hidden; sixty frames later it shows, once the
            // debug text holds a failure line.
            Assert.False(loader.menuButton.activeSelf);
            Frames(60);
            var tables = Directory.GetFiles(Application.dataPath + "/Resources/TSV", "*.tsv").Select(f => "OnFailure " + Path.GetFileNameWithoutExtension(f));
            // Each .tsv file under Resources/TSV must appear exactly once as an OnFailure line;
            // both sides are sorted so the order the failures arrive in does not matter.
            Assert.Equal(tables.OrderBy(t => t), loader.debug.text.Split('\n', StringSplitOptions.RemoveEmptyEntries).OrderBy(t => t));
            Assert.True(loader.menuButton.activeSelf);
            // The target scene is registered first so the load that SkipLoad starts has something
            // to open.
            Host.RegisterScene("Track_1_A", new Type[0]);
            loader.SkipLoad();
            Frames(1);
            Assert.Equal("Track_1_A", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void TrophyComesAfterItsPeriodAndPaysOnceViaAdPopup()
        {
            Online(true);
            FreshAds();
            AdManager.Instance.Init();
            // Resetting AdRewardContainer's static instance to null makes Load start from a new
            // container.
            Fresh(typeof(AdRewardContainer));
            AdRewardContainer.Instance.Load();
            // These prefs and the tutorial state are set before the controllers initialise and the
            // scene starts, so both see them from the first frame.
            PlayerPrefsController.SetInt("Session", 1);
            AdRewardController.Instance.Init();
            PlayerPrefsController.SetBool("CardTutorialFinish", true);
            TutorialController.currentTutorial = TutorialType.None; // an earlier test's scene may have left one running
            TrophyController.Instance.Load();
            Trophy trophy = Get<Trophy>(Scene("Track", c =>
            {
                Get<Trophy>(c).avatar = new GameObject("avatar").transform;
                Get<Trophy>(c).avatar.gameObject.SetActive(false);
                Get<GUIController>(c).adPopup.gameObject.SetActive(false);
            }, typeof(ConnectivityManager), typeof(Trophy), typeof(CarSpawner), typeof(TrackController), typeof(GUIController), typeof(SpriteHolder), typeof(GameController)));
            // The trophy is still hidden at 1450 frames and out by 3000, which brackets the end of
            // its period.
            Frames(1450);
            Assert.False(trophy.avatar.gameObject.activeSelf);
            Frames(1550);
            Assert.True(trophy.avatar.gameObject.activeSelf);
            int count = PlayerDataController.TrophyCount;
            // Hide twice checks the reward is paid once: the trophy count rises by exactly one and
            // the ad popup opens with a Hard reward.
            trophy.Hide();
            trophy.Hide();
            Assert.False(trophy.avatar.gameObject.activeSelf);
            Assert.Equal(count + 1, PlayerDataController.TrophyCount);
            Assert.True(GUIController.instance.adPopup.gameObject.activeSelf);
            Assert.Equal(RewardType.Hard, AdRewardController.Instance.currentReward.type);
        }

        [Fact]
        public void RaterShowsFromItsSessionAfterWinsUntilRated()
        {
            Scene("Track", c => Get<GUIController>(c).rater.gameObject.SetActive(false), typeof(GUIController), typeof(GameController));
            RaterWindow rater = GUIController.instance.rater;
            StandardRater rules = StandardRater.Instance;
            // shown sets the win count, asks the rater to show and reports whether its window came
            // up.
            Func<int, bool> shown = wins =>
            {
                rules.winStages = wins;
                rules.Show("show_apprater_1");
                return rater.gameObject.activeSelf;
            };
            AdRewardController.Instance.Init();
            rules.Init();
            // Before the session number is saved, even ten wins do not show the rater.
            Assert.False(shown(10));
            AdRewardController.Instance.SaveSessionNumber();
            // In the saved session nine wins fall short and ten show it, which raises
            // ShowRaterCount to 1.
            Assert.False(shown(9));
            Assert.True(shown(10));
            Assert.Equal(1, PlayerPrefsController.GetInt("ShowRaterCount", 0));
            // Option 2 rates the game, after which ten wins no longer bring the window up.
            rater.RateOption(2);
            Assert.False(shown(10));
        }

        [Fact]
        public void NetworkChangesAreReportedAndOfflineLoginShowsNoInternetPopup()
        {
            Online(true);
            // The static event is cleared so handlers from earlier tests neither fire nor add
            // entries here.
            Fresh(typeof(ConnectivityBase), "onNetworkStateChangeEvent");
            var changes = new List<bool>();
            ConnectivityBase.onNetworkStateChangeEvent += changes.Add;
            var scene = Scene("Track", c => Get<GUIController>(c).noInternetPopup.gameObject.SetActive(false),
                typeof(ConnectivityManager), typeof(GUIController), typeof(GameController), typeof(OptionsPane));
            // Sixty frames let the connectivity check see each switch; the list must end as false
            // then true, one entry per change.
            Online(false);
            Frames(60);
            Get<OptionsPane>(scene).LoginToGoogle();
            NoInternetPopup popup = GUIController.instance.noInternetPopup;
            Assert.True(popup.gameObject.activeSelf);
            // The popup turns the canvas camera on while it is open, and Close turns it off again.
            Assert.True(GameController.Instance.canvasCamera.enabled);
            popup.Close();
            Assert.False(popup.gameObject.activeSelf);
            Assert.False(GameController.Instance.canvasCamera.enabled);
            Online(true);
            Frames(60);
            Assert.Equal(new[] { false, true }, changes);
        }

        [Fact]
        public void LabelsTakeLanguageFontAndTextAndTextManagerIcons()
        {
            // The TextManager needs a TextMeshPro target, and setup gives it one before the
            // scene's first step.
            var scene = Scene("Labels", c => Get<TextManager>(c).text = new GameObject("tmp").AddComponent<TextMeshPro>(), typeof(LocalizedLabel), typeof(TextManager));
            var label = Get<LocalizedLabel>(scene);
            label.localizationParams = new[] { "Bob" };
            // The parameter fills the id's placeholder, and Refresh also gives the label's Text
            // the current language's font.
            label.Refresh("tutorial_part1_3");
            Assert.Equal("Race as Bob?", label.text);
            Assert.Same(LocalizationManager.CurrentFont, Get<Text>(scene).font);
            var manager = Get<TextManager>(scene);
            // {0} becomes sprite 2 for the Premium icon, wrapped in a size tag of -5, with the
            // rest of the format kept.
            manager.SetText("{0} 250", IconIndex.Premium, -5);
            Assert.Equal("<size=-5><sprite=2></size> 250", manager.text.text);
        }

        [Fact]
        public void BlendCutsCameraFrameAndLightAndCameraZoomsOnTap()
        {
            CarManager.Instance.Init();
            LoadSkills();
            var scene = Scene("Track", c =>
            {
                var camera = Get<CameraManager>(c);
                // Two frames: back sits 6 behind the target and front 6 ahead; front is index 1.
                camera.frames = new[] { new Frame { name = "back", fov = 60f, distance = new Vector3(0f, 2f, -6f) }, new Frame { name = "front", fov = 40f, distance = new Vector3(0f, 2f, 6f) } };
                camera.zoffsetFacetor = 1f;
                camera.zoffsetMax = 2f;
                camera.timeAfterTap = 1f;
                camera.maxFOV = 80f;
                camera.zoffsetCurve.keys = new[] { new Keyframe(0f, 1f) };
                // fovCurve rises straight from 0 to 1 over the curve's time.
                camera.fovCurve.keys = new[] { new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f) };
                var light = Get<LightController>(c);
                light.sun = new GameObject("sun").transform;
                light.rotationsBack = new List<Vector3> { new Vector3(30f, 0f, 0f) };
                light.rotationsFront = new List<Vector3> { new Vector3(30f, 180f, 0f) };
            }, typeof(TimeSmoother), typeof(CameraManager), typeof(CameraPositionController), typeof(BlendController), typeof(LightController));
            var blend = Get<BlendController>(scene);
            CameraManager cam = Get<CameraManager>(scene);
            CameraPositionController follow = cam.positionController;
            Func<float> distance = () => follow.targetCamera.transform.position.z - follow.target.position.z;
            // After 60 frames the blend overlay is off, frame 1 is active, the sun has taken the
            // front rotation's 180 and the camera is 6 ahead.
            blend.ChangeCameraFrame("front");
            Frames(60);
            Assert.False(blend.blend.gameObject.activeSelf);
            Assert.Equal(1, cam.GetActiveFrame());
            Assert.Equal(180f, blend.lightController.sun.localEulerAngles.y, 2);
            Assert.Equal(6f, distance(), 2);
            // Two frames after a tap the distance lies between 5 and 5.1 and the field of view
            // between 55 and 60; 100 frames later, past timeAfterTap, the distance is back at 6.
            cam.AddTapOffset();
            Frames(2);
            Assert.InRange(distance(), 5f, 5.1f);
            Assert.InRange(follow.targetCamera.fieldOfView, 55f, 60f);
            Frames(100);
            Assert.Equal(6f, distance(), 2);
        }
    }
}
