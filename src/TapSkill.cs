/*
 * While the skill is active, repeats the nitro tap action every 1 / skill bonus seconds (a bonus
 * of 4 gives 0.25 s), showing gear-up text when the action returns false.
 */
using System.Collections;
using UnityEngine;

public class TapSkill : SkillBase
{
    protected override IEnumerator ActionCoroutine()
    {
        while (isActive)
        {
            float time = 1 / SkillsManager.GetSkillBonus(SkillID.Skill_2);
            if(!NitroPanel.instance.NitroTapAction())
            {
                string tapText = string.Format("+{0}% Gear Up", 1 + AscendManager.GetAscendBonus(AscendType.FasterGearChange) * 100);
                GUIController.instance.CreateTapTextInRandomPlace(tapText, TapTextType.GearUp);
            }
            yield return new WaitForSeconds(time);
        }
    }
}
