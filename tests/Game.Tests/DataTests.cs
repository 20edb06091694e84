/*
 * Checks that game data reaches the code as the game reads it: localized text by id with the id
 * itself as fallback, trophy time ranges that change as frames pass, and saved values of every
 * kind that survive a save, a restart and a reload under a culture whose decimals take a comma.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DataTests : GameTest
    {
        [Fact]
        public void LocalizationGivesTheLanguageTextAndFallsBackToTheId()
        {
            Assert.Equal("Tap fast to shift gears and fill the nitro gauge!", LocalizationManager.GetText("loader_var1_1"));
            // An unknown id comes back as the id itself, not null or empty, so a label still shows
            // something readable.
            Assert.Equal("no_such_id", LocalizationManager.GetText("no_such_id"));
        }

        [Fact]
        public void TrophyPeriodsLoadFromTheirTableThroughContentManager()
        {
            // Load has to run before GetMinMaxTime; the first range is 30 to 60, and after
            // stepping 15001 frames the later range of 60 to 120 applies.
            TrophyController.Instance.Load();
            Assert.Equal(new Vector2(30f, 60f), TrophyController.Instance.GetMinMaxTime());
            Frames(15001);
            Assert.Equal(new Vector2(60f, 120f), TrophyController.Instance.GetMinMaxTime());
        }

        [Fact]
        public void SavedValuesReadBackThroughPlayerPrefsControllerAfterARestart()
        {
            // On a device whose decimals take a comma.
            CultureInfo culture = CultureInfo.CurrentCulture;
            // Under de-DE, 0.5 formats as "0,5", so SetFloat then GetFloat only returns 0.5 if
            // saving and reading agree whatever the culture; finally puts the old culture back for
            // later tests.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                PlayerPrefsController.Init();
                PlayerPrefsController.SetInt("MaxRace", 42);
                PlayerPrefsController.SetFloat("Volume", 0.5f);
                PlayerPrefsController.SetBool("Tutorial", true);
                PlayerPrefsController.SetLong("Soft", 1L << 40);
                PlayerPrefsController.SetString("PlayerNickname", "Bob");
                PlayerDataController.MaxUniqueCards = 9;
                PlayerPrefsController.SaveAll();
                PlayerPrefs.Save();
                // Reassigning the data path and calling Init again is the restart: from here on,
                // values can only come from what SaveAll and PlayerPrefs.Save wrote.
                Application.persistentDataPath = Application.persistentDataPath;
                PlayerPrefsController.Init();
                // Zeroing the cached static makes MaxUniqueCards read its stored 9 instead of the
                // 9 still held in memory.
                Fresh(typeof(PlayerDataController), "maxUniqueCards", 0);
                Assert.Equal(9, PlayerDataController.MaxUniqueCards);
                Assert.Equal(42, PlayerPrefsController.GetInt("MaxRace", 0));
                Assert.Equal(0.5f, PlayerPrefsController.GetFloat("Volume", 0f));
                Assert.True(PlayerPrefsController.GetBool("Tutorial", false));
                // 1L << 40 is past the int range, so this checks that a long comes back whole.
                Assert.Equal(1L << 40, PlayerPrefsController.GetLong("Soft", 0));
                Assert.Equal("Bob", PlayerPrefsController.GetString("PlayerNickname", ""));
            }
            finally { CultureInfo.CurrentCulture = culture; }
        }
    }
}
