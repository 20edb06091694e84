/*
 * Shows one car bonus as a localized label and a percentage that grows with the garage level. Init
 * sets both texts from a BonusData, while SetBonusActive separately hides the view for
 * CarBonusType.None.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarBonusView : MonoBehaviour
{
    public Text bonusValue;
    public Text bonusLabel;

    public void Init(BonusData data)
    {
        SetBonusLabel(data.type);
        SetBonusValue(data);
    }

    public void SetBonusActive(CarBonusType type)
    {
        if (type == CarBonusType.None)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }

    private void SetBonusLabel(CarBonusType type)
    {
        string str = string.Empty;

        // A type with no case leaves the key empty, and an empty key is looked up.
        switch (type)
        {
            case CarBonusType.None:
                str = "garage_bonus_NA_left";
                break;
            case CarBonusType.Performance:
                str = "garage_bonus_performance";
                break;
            case CarBonusType.IdleGold:
                str = "garage_bonus_offline_gold";
                break;
            case CarBonusType.LongerSkillDuration:
                str = "garage_bonus_skill_duration";
                break;
            case CarBonusType.BonusCollectCurrency:
                str = "garage_bonus_collect_current";
                break;
            case CarBonusType.GuildPoints:
                str = "garage_bonus_guild_points";
                break;
            case CarBonusType.TournamentPerformance:
                str = "garage_bonus_tournament_performance";
                break;
        }
        bonusLabel.text = LocalizationManager.GetText(str);
    }

    private void SetBonusValue(BonusData data)
    {
        // Level 1 adds nothing; each further level adds a tenth of the base value, e.g. level 4
        // with value 0.05 gives 0.1 × 3 × 0.05 = 0.015.
        int carLevel = GarageManager.Instance.GetLevel() - 1;
        float extraBonus = 0.1f * carLevel * data.value;

        if (data.type == CarBonusType.None)
        {
            bonusValue.text = LocalizationManager.GetText("garage_bonus_NA_right");
        }
        else
        {
            string bonusExtraValue;
            // Zero extra is written as "0" because the #.# pattern turns zero into an empty
            // string.
            if (extraBonus == 0f)
            {
                bonusExtraValue = "0";
            }
            else
            {
                bonusExtraValue = (extraBonus * 100).ToString("#.#");
            }
            // With the example above, the extra part reads "+1.5%" and the total is 0.065 × 100.
            bonusValue.text = string.Format("{0}% (+{1}%)", (data.value + extraBonus) * 100, bonusExtraValue);
        }
    }
}
