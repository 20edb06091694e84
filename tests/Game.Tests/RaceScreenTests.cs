/*
 * Drives the track scene from ScreenTest's fresh save, calling screen methods and stepping frames
 * the way a player's taps would, then checks the resulting cash, levels, stage and opponent ids,
 * and tutorial and skill state. Most tests that race call EndTutorial first. Cash assertions count
 * from the 50 soft currency the fresh save holds, so each expected value is that 50 plus rewards
 * or minus prices.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The race, upgrades, skills and ascend screens of the track scene, used as a person would.
    public class RaceScreenTests : ScreenTest
    {
        static void EndTutorial()
        {
            // Marks the tutorial finished and skipped before StartGame, so the race then runs with
            // no tutorial step waiting on input.
            TutorialController.Finish();
            TutorialController.Skip();
            GameController.Instance.StartGame();
        }

        [Fact]
        public void NitroTapsShiftUpAndTheCarBeatsTheFirstOpponentSoonerForItsReward()
        {
            EndTutorial();
            Stage stage = StagesManager.LoadCurrentStage();
            // A fresh stage holds 20 opponents, and the twentieth (index 19) is the boss.
            Assert.Equal(20, stage.opponents.Count);
            Assert.Equal(OpponentType.Boss, stage.opponents[19].type);
            int taps = PlayerDataController.TapCount;
            // The screen's tap area; taps within one frame count as one.
            for (int i = 0; i < 10; i++) { GUIController.instance.Tap(); Host.Step(); }
            // Each tap falls on its own frame, so all ten are counted.
            Assert.Equal(taps + 10, PlayerDataController.TapCount);
            // The taps have raised the nitro gear above its base multiplier of 1.
            Assert.True(NitroPanel.instance.GetNitroGrearScoreMultiplier() > 1f);
            // In first gear the opponent takes 1.82 s; a higher gear reaches the 1.5 s floor.
            int frames = 10;
            // The counter starts at 10 to include the ten tap frames. The loop steps until the
            // front opponent is no longer id 1, with a cap of 200 frames so a car that never wins
            // still ends the loop.
            while (OpponentsController.Instance.opponents[0].opponent.id == 1 && frames < 200) { Host.Step(); frames++; }
            Assert.InRange(frames, 70, 80);
            // 53 is the starting 50 plus the reward for opponent 1, which has become the last
            // defeated opponent.
            Assert.Equal(53, Soft);
            Assert.Equal(2, StagesManager.LoadCurrentOpponent().id);
            Assert.Equal(1, StagesManager.GetLastDefeatedOpponent().id);
        }

        [Fact]
        public void AFifthStageBossPaysDoubleCollectCurrencyAndEndsTheStage()
        {
            // Moves to stage 5 at its twentieth opponent, which is the boss.
            StagesManager.Reset(5, 20);
            Opponent boss = StagesManager.LoadCurrentOpponent();
            Assert.Equal(OpponentType.Boss, boss.type);
            GameManager.OpponentDefeted(boss);
            // The starting 50 plus the 4050 paid for this boss, and the collect currency rises to
            // 2.
            Assert.Equal(50 + 4050, Soft);
            Assert.Equal(2, PlayerAmountController.Instance.CollectAmount.GetValue());
            StagesManager.StageDefeted(StagesManager.LoadCurrentStage());
            Assert.Equal(6, StagesManager.LoadCurrentStage().stageNumber);
            // Opponent ids continue across stages, so stage 6 begins at id 101 and its twentieth
            // opponent, checked below, is 120.
            Assert.Equal(101, StagesManager.LoadCurrentOpponent().id);
            StagesManager.Reset(6, 20);
            Opponent last = StagesManager.LoadCurrentOpponent();
            Assert.Equal((120, OpponentType.Boss), (last.id, last.type));
        }

        [Fact]
        public void ACarBackWithinSightTurnsItsReflectionsAndWheelsOnAgain()
        {
            EndTutorial();
            SetRotation car = PlayerCarController.instance.carBody.GetComponentInParent<SetRotation>();
            car.AutoDisableAnimOverDistance = true; // as closing the tutorial's last hint leaves it
            Vector3 near = car.transform.position;
            // Moves the car maxAnimDistance + 1 ahead of the camera on z, just out of animation
            // range, so one frame turns its reflections off.
            car.transform.position = MainCam.GetCamera().transform.position + new Vector3(0f, 0f, car.maxAnimDistance + 1f);
            Frames(1);
            Assert.False(car.rotateReflections);
            car.transform.position = near;
            Frames(1);
            Assert.True(car.rotateReflections);
            Assert.True(car.carScript.rotateWeels);
        }

        [Fact]
        public void TheTutorialStartsAtItsFirstStepAndATapOnItsPopupMovesItOn()
        {
            // A fresh save starts in the basic tutorial at LetsStart with its info popup open.
            Assert.Equal(TutorialType.Basic, TutorialController.currentTutorial);
            Assert.Equal(TutorialStep.LetsStart, TutorialController.GetStep());
            BasicTutorial basic = GameController.Instance.tutorialGUI.basic;
            Assert.True(basic.infoPopup.activeSelf);
            basic.CloseInfoPopup();
            Frames(5);
            Assert.Equal(TutorialStep.PlayerPerformance, TutorialController.GetStep());
        }

        [Fact]
        public void TheUpgradeRowBuysOneLevelThenTenWithTheMultiplierWhenCashAllows()
        {
            MenuPanel.instance.Show(MenuPanelEnum.BasicUpgrades);
            BasicUpgradeItem row = BasicUpgradeItemsController.instance.GetBasicUpgradeItem(0);
            // The first level of row 0 (SteeringWheel) costs 10, which takes the 50 down to 40.
            row.BuyUpgrade();
            Frames(20);
            Assert.Equal(1, BasicUpgradeParametersManager.GetUpgradeLv(BasicUpgradeType.SteeringWheel));
            Assert.Equal(40, Soft);

            // With the multiplier on, one buy asks for ten levels at once. The 40 left is not
            // enough, so the level stays at 1.
            BasicUpgradeItemsController.instance.SwitchUpgradeMultiplier();
            row.BuyUpgrade();
            Frames(20);
            Assert.Equal(1, BasicUpgradeParametersManager.GetUpgradeLv(BasicUpgradeType.SteeringWheel));
            PlayerAmountController.Instance.SoftAmount = 300;
            row.BuyUpgrade();
            Frames(20);
            // With 300, the ten levels go through and take the row from 1 to 11. The row's label
            // shows the new level, and the cash ends at 300 minus 233.
            Assert.Equal(11, BasicUpgradeParametersManager.GetUpgradeLv(BasicUpgradeType.SteeringWheel));
            Assert.Equal("11", row.lvText.text);
            Assert.Equal(300 - (243 - 10), Soft);
        }

        [Fact]
        public void UpgradeMilestonesCostCashAndRaiseGearScoreAndRewards()
        {
            var type = BasicUpgradeType.SteeringWheel;
            BasicUpgradeItem row = BasicUpgradeItemsController.instance.GetBasicUpgradeItem(0);
            // Ten levels reach the first milestone; the row's button unlocks it once cash allows.
            PlayerAmountController.Instance.SoftAmount = 700;
            BasicUpgradeItemsController.instance.SwitchUpgradeMultiplier();
            // 700 buys the first ten levels, and the gear score is recorded at that point as the
            // baseline.
            row.BuyUpgrade();
            Frames(20);
            double gearScore = BasicUpgradeParametersManager.GetTotalGearScoreFromUpgrades().GetValue();
            row.BuyUpgrade();
            // A buy at level 10 with the remaining cash unlocks nothing: the level stays at 10 and
            // the milestone level at 0.
            Assert.Equal((10, 0), (BasicUpgradeParametersManager.GetUpgradeLv(type), BasicUpgradeSkillsManager.GetLevel(type)));
            PlayerAmountController.Instance.SoftAmount = 600;
            row.BuyUpgrade();
            Frames(2);
            // With 600, the milestone costs 500 and leaves 100. The button stays usable, and the
            // upgrades' gear score doubles.
            Assert.Equal((1, 100), (BasicUpgradeSkillsManager.GetLevel(type), Soft));
            Assert.True(row.buyButton.interactable);
            Assert.Equal(2 * gearScore, BasicUpgradeParametersManager.GetTotalGearScoreFromUpgrades().GetValue());
            // The info popup hides the level of the milestone reached and shows the next one's.
            Gui.upgradeInfo.Show(type);
            Assert.Equal(("10", false, "25"), (Gui.upgradeInfo.list[0].level.text, Gui.upgradeInfo.list[0].level.gameObject.activeSelf, Gui.upgradeInfo.list[1].level.text));
            // The second milestone, bought directly, adds a tenth to each opponent's reward.
            PlayerAmountController.Instance.SoftAmount = 5000;
            Assert.True(BasicUpgradeSkillsManager.BuyBasicUpgradeSkill(type));
            // Checked to 4 decimal places, because the reward is a double.
            Assert.Equal(3.3, GameManager.RewardForOpponent(StagesManager.LoadCurrentOpponent()).GetValue(), 4);
        }

        [Fact]
        public void ABoughtSkillsButtonRunsItForItsDurationThenCoolsDown()
        {
            MenuPanel.instance.Show(MenuPanelEnum.SkillsMenu);
            // Buying item 1 first leaves its skill at level 0. Item 0 then costs 30 of the 50,
            // leaving 20.
            SkillItemsController.instance.GetSkillItem(1).BuySkill();
            SkillItemsController.instance.GetSkillItem(0).BuySkill();
            Assert.Equal(new[] { 1, 0 }, new[] { SkillsManager.GetSkillLv(0), SkillsManager.GetSkillLv(1) });
            Assert.Equal(20, Soft);
            SkillButtonsController buttons = GUIController.instance.skillButtons;
            // Only the bought skill's race button is shown.
            Assert.True(buttons.buttons[0].activeSelf);
            Assert.False(buttons.buttons[1].activeSelf);

            EndTutorial();
            MenuPanel.instance.Close();
            double gearScore = PlayerGearScoreController.GetTotalGearScore().GetValue();
            SkillBase skill = buttons.skills[0];
            skill.Run();
            Assert.True(SkillsManager.GetSkillActive(SkillID.Skill_1));
            // While the skill runs, the total gear score doubles.
            Assert.Equal(2 * gearScore, PlayerGearScoreController.GetTotalGearScore().GetValue(), 4);
            Assert.Equal(10f, skill.duration);
            Assert.Equal(110f, skill.cooldown);
            // 520 frames go past the 10 s duration, so the skill is no longer active.
            Frames(520);
            Assert.False(SkillsManager.GetSkillActive(SkillID.Skill_1));
            // A Run during the 110 s cooldown does not activate the skill. 5500 frames later it
            // can run again.
            skill.Run();
            Assert.False(skill.isActive);
            Frames(5500);
            Assert.True(skill.canRun);
        }

        [Fact]
        public void AnAscendFromStageSixResetsProgressReloadsTheTrackAndPaysItsReward()
        {
            BasicUpgradeItemsController.instance.GetBasicUpgradeItem(0).BuyUpgrade();
            SkillItemsController.instance.GetSkillItem(0).BuySkill();
            Frames(20);
            // The upgrade (10) and the skill (30) leave 10 of the 50.
            Assert.Equal(50 - 10 - 30, Soft);
            // Stage 6 meets the ascend condition. AscendReset clears the progress before the popup
            // is opened.
            StagesManager.Reset(6, 5);
            SkillItemsController.instance.AscendReset();
            AscendPaneController pane = SkillItemsController.instance.ascendPane;
            pane.ShowAscendPopup();
            // Cleared so the loop below waits for the reload's own Init to finish, with a cap of
            // 1000 steps.
            GameManager.initDone = false;
            int cards = PlayerDataController.MaxCards;
            pane.ascendPopup.ShowSharePopup();
            Assert.True(pane.ascendPopup.sharePopup.gameObject.activeSelf);
            pane.ascendPopup.sharePopup.Share();
            for (int i = 0; i < 1000 && !GameManager.initDone; i++) Host.Step();
            Frames(5);

            // After the reload the pending ascend reward of 5 is stored under the Ascend_Reward
            // key. Stage, opponent, upgrade and skill are back at their start, and the cash is
            // back at 50.
            Assert.Equal(5f, PlayerPrefsController.GetFloat("Ascend_Reward", 0));
            Assert.Equal(1, StagesManager.LoadCurrentStage().stageNumber);
            Assert.Equal(1, StagesManager.LoadCurrentOpponent().id);
            Assert.Equal(0, BasicUpgradeParametersManager.GetUpgradeLv(BasicUpgradeType.SteeringWheel));
            Assert.Equal(0, SkillsManager.GetSkillLv(0));
            Assert.Equal(50, Soft);
            // Collecting the reward adds 5 to the ascend currency and to MaxCards, and leaves -10
            // in the key.
            GameController.Instance.ascendReward.GetReward();
            Assert.Equal(5, PlayerAmountController.Instance.AscendAmount.GetValue());
            Assert.Equal(-10f, PlayerPrefsController.GetFloat("Ascend_Reward", 0));
            Assert.Equal(cards + 5, PlayerDataController.MaxCards);
        }

        [Fact]
        public void TheCrewHiresForAscendCurrencyAndMembersUpgradeAreSoldAndShortenStages()
        {
            PlayerAmountController.Instance.AscendAmount = 4;
            // With 4 ascend currency, a hire costs 1 and the first upgrade, to level 2, costs 2.
            AscendTeamMemberItemsController.instance.HireNewAscendMember();
            int id = Assert.Single(AscendManager.GetOwnedAscendUpgradesIds());
            Assert.Equal(3, PlayerAmountController.Instance.AscendAmount.GetValue());
            AscendManager.UpgradeAscend(id);
            Assert.Equal(2, AscendManager.GetAscendUpgradeLv(id));
            Assert.Equal(1, PlayerAmountController.Instance.AscendAmount.GetValue());
            // Only 1 is left, so this upgrade fails and the level stays at 2.
            AscendManager.UpgradeAscend(id);
            Assert.Equal(2, AscendManager.GetAscendUpgradeLv(id));
            // Selling removes the member, and its bonus returns to 0.
            AscendManager.SellAscend((AscendType)id);
            Assert.Empty(AscendManager.GetOwnedAscendUpgradesIds());
            Assert.Equal(0f, AscendManager.GetAscendBonus(id));

            // LessStages at level 2 cuts a stage from 20 opponents to 18, and the boss is still
            // last (index 17).
            AscendManager.SetAscendUpgradeLv((int)AscendType.LessStages, 2);
            Stage stage = StagesManager.LoadCurrentStage();
            Assert.Equal(18, stage.opponents.Count);
            Assert.Equal(OpponentType.Boss, stage.opponents[17].type);
        }
    }
}
