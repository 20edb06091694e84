using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DataTests : GameTest
    {
        [Fact]
        public void LocalizationGivesTheLanguageTextFormatsItsParametersAndFallsBackToTheId()
        {
            Assert.Equal("Tap fast to shift gears and fill the nitro gauge!", LocalizationManager.GetText("loader_var1_1"));
            Assert.Equal("Race as Bob?", LocalizationManager.GetText("tutorial_part1_3", "Bob"));
            Assert.Equal("no_such_id", LocalizationManager.GetText("no_such_id"));
        }

        [Fact]
        public void TrophyPeriodsLoadFromTheirTableThroughContentManager()
        {
            TrophyController.Instance.Load();
            Assert.Equal(new Vector2(30f, 60f), TrophyController.Instance.GetMinMaxTime());
            Frames(15001);
            Assert.Equal(new Vector2(60f, 120f), TrophyController.Instance.GetMinMaxTime());
        }
    }
}
