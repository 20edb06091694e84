/*
 * Drives the nitro gauge. nitroAmount, from 0 to 100, selects a gear multiplier. nitroCritAmount
 * is a critical-nitro reserve that holds the gauge full while it drains. Each tap goes to
 * NitroTapAction, which rolls a critical chance: a hit adds to the capped reserve, and a miss
 * raises the gauge a little. Init builds seven gears from StartParametersManager, places the dial
 * markers through NitroDevidersSeter and starts AnimateGears, which switches markers whenever the
 * multiplier changes. Update turns the reserve needle and the arrow, toggles fire and sound, and
 * applies the per-second decay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One gear: its number, its score multiplier and the nitroAmount (0 to 100) needed to reach it.
/// </summary>
public class CarGear
{
    public int gear;
    public float nitroMultiplier;
    public float percentRequire;
}

public class NitroPanel : MonoBehaviour, IGuiControl
{
	public static NitroPanel instance;

	/// <summary>
	/// Gauge fill from 0 to 100, compared against each gear's percentRequire to pick the
	/// multiplier.
	/// </summary>
	public float nitroAmount;
	/// <summary>
	/// Critical nitro reserve. While it is above 0, it holds nitroAmount at 100 and drains each
	/// frame. NitroTapAction caps it at the maximum plus the ascend bonus.
	/// </summary>
	public float nitroCritAmount;
    public List<CarGear> carGears;
    public GameObject nitroValueCenter;
    public Text nitroText;

    public ArrowController arrowController;
    public NitroDevidersSeter nitroDevider;
    public Animation flareAnimation;
    public Animation nitroAnimation;

    public GameObject nitroParticle;
    public GameObject fire;
    /// <summary>
    /// MenuPanel and OptionsPane set this while they are open. It suppresses the fire effect and
    /// the tap animation.
    /// </summary>
    public bool animationBlock;

    public CanvasGroup group;

    public AudioFade nitroSound;
    private bool soundActive;

    /// <summary>
    /// Cached size of carGears, read by AnimateGears and GetNitroGrearScoreMultiplier.
    /// </summary>
    int gearCount;

    void Awake()
    {
        instance = this;
    }

    public void OnHide()
    {
        // The hide is delayed through Invoke so that OnShow can cancel it while it is pending.
        Invoke("Hide", 0.5f);
    }

    void Hide()
    {
        group.alpha = 0;
        group.interactable = false;
        group.blocksRaycasts = false;
    }

    public void OnShow()
    {
        CancelInvoke("Hide");
        group.alpha = 1;
        group.interactable = true;
        group.blocksRaycasts = true;
    }

    public void Init()
    {
        carGears = new List<CarGear>();
        // Gears 1 to 7 are built in order, and SetDeviers relies on this order when it lerps
        // between neighbouring gears.
        for (int i = 1; i <= 7; i++)
        {
            var gear = new CarGear();
            gear.gear = i;
            gear.nitroMultiplier = StartParametersManager.GetGearSpeedMultiplier(gear.gear);
            gear.percentRequire = StartParametersManager.GetGearPercentRequire(gear.gear);
            carGears.Add(gear);
        }

        fire.SetActive(false);
        soundActive = false;
        gearCount = carGears.Count;
        nitroDevider.SetDeviers(carGears);
        StartCoroutine("AnimateGears");
    }

    IEnumerator AnimateGears()
    {
        // Starting at 0 makes the first frame count as a change, because the multiplier is never
        // below 1, so the markers get their first state.
        var lastmultipler = 0f;
        GearNumberAnimData nitroAnim = nitroDevider.GetNitroNumber();

        while (true)
        {
            var multiplier = GetNitroGrearScoreMultiplier();
            // Work is done only on frames where the multiplier changed. Each gear whose multiplier
            // equals the current one is played, and each other gear is stopped and hidden.
            if (lastmultipler != multiplier)
            {
                for (int i = 0; i < gearCount; i++)
                {
                    var carGear = carGears[i];
                    if (carGear.nitroMultiplier == multiplier)
                    {
                        // Gear 6 uses the nitro marker and divider 5. Gears below 6 use the
                        // divider and number at their own gear index. Gear 7 matches neither
                        // branch.
                        if (carGear.gear == 6 && !nitroAnim.animation.isPlaying)
                        {
                            nitroAnim.animation.Play();
                            nitroAnim.Show();

                            var fdivider = nitroDevider.gearDividers[5];
                            fdivider.animation.Play();
                            fdivider.Show();
                        }

                        if(carGear.gear < 6)
                        {
                            var fdivider = nitroDevider.gearDividers[carGear.gear];
                            var fnumber = nitroDevider.gearNumbers[carGear.gear];
                            // Markers that are already playing are left alone so their animation
                            // does not restart.
                            if (!fnumber.animation.isPlaying)
                            {
                                fdivider.animation.Play();
                                fdivider.Show();

                                fnumber.animation.Play();
                                fnumber.Show();
                            }
                        }
                    }
                    else
                    {
                        if (carGear.gear == 6)
                        {
                            nitroAnim.animation.Stop();
                            nitroAnim.Hide();

                            var fdivider = nitroDevider.gearDividers[5];
                            fdivider.animation.Stop();
                            fdivider.Hide();
                        }
                        if (carGear.gear < 6)
                        {
                            var fdivider = nitroDevider.gearDividers[carGear.gear];
                            var fnumber = nitroDevider.gearNumbers[carGear.gear];

                            fdivider.animation.Stop();
                            fdivider.Hide();

                            fnumber.animation.Stop();
                            fnumber.Hide();
                        }
                    }
                }

                // The index 0 markers stand for the base multiplier of 1 and are handled apart
                // from the gear loop.
                if (multiplier == 1f)
                {
                    var fdivider = nitroDevider.gearDividers[0];

                    var fnumber = nitroDevider.gearNumbers[0];

                    fdivider.animation.Play();

                    fdivider.Show();

                    fnumber.animation.Play();

                    fnumber.Show();
                }
                else
                {

                    var fdivider = nitroDevider.gearDividers[0];

                    var fnumber = nitroDevider.gearNumbers[0];

                    fdivider.animation.Stop();

                    fdivider.Hide();

                    fnumber.animation.Stop();

                    fnumber.Hide();
                }
            }
            lastmultipler = multiplier;
            yield return null;
        }

        
    }

    void Update()
    {
        // The needle angle runs from 180 with no critical nitro to 0 at the cap. A cap of 50 with
        // 25 in reserve gives 180 - 90 = 90.
        nitroValueCenter.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180 - 180 * nitroCritAmount / (StartParametersManager.GetCriticalNitroValueMax() + AscendManager.GetAscendBonus(AscendType.maxCritNitro))));

        arrowController.UpdateArrow(nitroAmount);

        SetFire();
        SetNitroSound();

        // The visuals above keep updating while the game is stopped; only the draining below
        // pauses.
        if (GameController.Instance.GameStop)
        {
            return;
        }

        if (nitroCritAmount > 0)
        {
            nitroCritAmount -= (StartParametersManager.GetCriticalNitroValueLossPerSecond() * Time.deltaTime);
            PlayerDataController.NitroTimeCount += Time.deltaTime;
            // Holds the gauge full while critical nitro remains.
            nitroAmount = 100;
        }
        else if ( nitroAmount > 0)
        {
            // Without critical nitro, the gauge decays at a fixed rate per second and is clamped
            // at 0.
            nitroAmount -= (StartParametersManager.GetGearChangeDownPerSecond() * Time.deltaTime);
            if(nitroAmount < 0)
            {
                nitroAmount = 0;
            }
        }
    }

    private void PlayeFlareAnimation()
    {
        if (nitroCritAmount >= StartParametersManager.GetCriticalNitroValueMax() + AscendManager.GetAscendBonus(AscendType.maxCritNitro))
        {
            flareAnimation.Play();
        }
    }

    void SetFire()
    {
        // Fire shows only when there is critical nitro, the menu is closed and nothing blocks it.
        // SetActive is called only when the state actually changes.
        if (nitroCritAmount > 0 && !fire.activeSelf && !MenuPanel.instance.isShow && !animationBlock)
        {
            fire.SetActive(true);
        }
        else if(nitroCritAmount <= 0 || MenuPanel.instance.isShow || animationBlock)
        {
            if (fire.activeSelf)
            {
                fire.SetActive(false);
            }  
        }
    }

    void SetNitroSound()
    {
        // soundActive makes StartPlay and EndPlay run once per transition instead of every frame.
        if (nitroCritAmount > 0 && !soundActive)
        {
            nitroSound.StartPlay();
            soundActive = true;
        }
        else if (nitroCritAmount <= 0 && soundActive)
        {
            soundActive = false;
            nitroSound.EndPlay();
        }
    }

    float GetCriticNitroChance()
    {
        // Returns a percentage that NitroTapAction compares against Random.Range(0, 100f).
        float result = 0;

        if (TutorialController.tutorialFinished)
        {
            result = StartParametersManager.GetCriticalNitroChance() + BasicUpgradeSkillsManager.GetAllBonus(BasicUpgradeSkillBonusType.CriticalNitroChance);
        }
        else
        {
            TutorialStep step = TutorialController.GetStep();

            // Before the OpenTapToEarnPanel tutorial step, no tap can be a critical hit.
            if (step < TutorialStep.OpenTapToEarnPanel)
            {
                result = 0;
            }
            else if (step == TutorialStep.BeatFirstOpponent)
            {
                // Each call counts a tap. Only the tap that brings nitroTaps to maxNitroTaps gets
                // 100, which always passes the roll; every other tap in this step gets 0.
                TutorialController.nitroTaps ++;
                if(TutorialController.nitroTaps == TutorialController.maxNitroTaps)
                {
                    result = 100;
                }
                else
                {
                    result = 0;
                }
                
            }
            else
            {
                result = StartParametersManager.GetCriticalNitroChance() + BasicUpgradeSkillsManager.GetAllBonus(BasicUpgradeSkillBonusType.CriticalNitroChance);
            }
        }

        return result;
    }


    public void NitroTapForce()
    {
        if (!nitroAnimation.isPlaying && !animationBlock)
        {
            nitroAnimation.Play();
        }

        // Grants a critical boost without rolling a chance, adds it to the reserve with no cap
        // check, and advances the tutorial from BeatFirstOpponent the same way a critical tap
        // does.
        float cash = StartParametersManager.GetCriticalNitroValue() + BasicUpgradeSkillsManager.GetAllBonus(BasicUpgradeSkillBonusType.CriticalNitroBonus);
        nitroCritAmount += cash;
        GUIController.instance.CreateTapText(string.Format("+{0} Nitrous", cash), TapTextType.Nitrous);

        nitroAmount = 100;
        TutorialStep step = TutorialController.GetStep();
        if (step == TutorialStep.BeatFirstOpponent)
        {
            TutorialController.ChangeStep(TutorialType.Basic);
        }
    }

	public bool NitroTapAction()
	{
		bool action = false;

        float chance = GetCriticNitroChance();
        // On a hit, the critical value is added and clamped to the cap, and then any Skill_4 bonus
        // is added. The cap is applied again further down, so the amount kept stays within it even
        // though the tap text shows the full sum.
        if ( chance >= UnityEngine.Random.Range(0,100f) )
		{
            if (!nitroAnimation.isPlaying && !animationBlock)
            {
                nitroAnimation.Play();
            }
            PlayerDataController.TotalBoostCount++;
            float cash = StartParametersManager.GetCriticalNitroValue() + BasicUpgradeSkillsManager.GetAllBonus(BasicUpgradeSkillBonusType.CriticalNitroBonus);
            nitroCritAmount += cash;
            action = true;
            if (nitroCritAmount > StartParametersManager.GetCriticalNitroValueMax() + AscendManager.GetAscendBonus(AscendType.maxCritNitro))
            {
                nitroCritAmount = StartParametersManager.GetCriticalNitroValueMax() + AscendManager.GetAscendBonus(AscendType.maxCritNitro);
            }

            if (SkillsManager.GetSkillActive(SkillID.Skill_4))
            {
                nitroCritAmount += SkillsManager.GetSkillBonus(SkillID.Skill_4);
                cash += SkillsManager.GetSkillBonus(SkillID.Skill_4);
            }
            GUIController.instance.CreateTapText(string.Format("+{0} Nitrous", cash), TapTextType.Nitrous);

            nitroAmount = 100;
            TutorialStep step = TutorialController.GetStep();
            if(step == TutorialStep.BeatFirstOpponent)
            {
                TutorialController.ChangeStep(TutorialType.Basic);
            }
        }
		else
		{
            // On a miss, the gauge rises by a per-tap amount but stops at 99.9, so only critical
            // nitro holds it at a full 100.
            if(nitroAmount < 100)
            {
                nitroAmount += StartParametersManager.GetGearChangeUpPerTap();
                if (nitroAmount >= 100)
                {
                    nitroAmount = 99.9f;
                }
            }      
		}


        if (nitroCritAmount > StartParametersManager.GetCriticalNitroValueMax() + AscendManager.GetAscendBonus(AscendType.maxCritNitro))
        {
            nitroCritAmount = StartParametersManager.GetCriticalNitroValueMax() + AscendManager.GetAscendBonus(AscendType.maxCritNitro);
        }

        // With Skill_5 active, each tap pays soft cash equal to the skill bonus times the reward
        // for the first opponent, doubled while bonus cash is active. For example, a reward of
        // 1000, a bonus of 0.05 and bonus cash on give 100, rounded down.
        if(SkillsManager.GetSkillActive(SkillID.Skill_5) || SkillsManager.GetSkillAdActive(SkillID.Skill_5))
        {
            if(OpponentsController.Instance.opponents != null && OpponentsController.Instance.opponents.Count >= 1)
            {
                OpponentController currentOpponent = OpponentsController.Instance.opponents[0];

                BigNumber result = GameManager.RewardForOpponent(currentOpponent.opponent);
                if (GameController.Instance.bonuCashIsActive)
                {
                    result *= 2f;
                }
                var award = result * SkillsManager.GetSkillBonus(SkillID.Skill_5);
                PlayerAmountController.Instance.SoftAmount += award.FloorRoundedValue();
            }
        }

        // True only when the tap was a critical hit.
        return action;
	}

    public float GetNitroGrearScoreMultiplier()
    {
        // Picks the highest multiplier among gears whose percentRequire is at or below
        // nitroAmount, and never returns less than 1. Thresholds of 0, 20 and 40 with multipliers
        // 1, 1.5 and 2 and a nitroAmount of 30 give 1.5. Before Init, carGears is null and the
        // result is 1.
        float result = 1;
        if(carGears != null)
        {
            for (int i = 0; i < gearCount; i++)
            {
                var carGear = carGears[i];
                if (nitroAmount >= carGear.percentRequire
                    && result < carGear.nitroMultiplier)
                {
                    result = (carGear.nitroMultiplier);
                }
            }
        }
        

        return result;
    }
}
