/*
 * Scene-wide holder of UI sprites assigned in the inspector; Awake keeps the first instance as the
 * static one. The getters index arrays directly by enum value, so each array must follow its
 * enum's order and cover every value used.
 */
using UnityEngine;


/// <summary>
/// Класс для подгрузки спрайтов для улучшений
/// </summary>
public class SpriteHolder : MonoBehaviour
{

    /// <summary>
    /// Set only when empty, so a second SpriteHolder does not replace the first.
    /// </summary>
    public static SpriteHolder instance;

    public Sprite grayButtonSprite;
    public Sprite greenButtonSprite;
    public Sprite orangeButtonSprite;

    public Sprite blueBackground;
    public Sprite greenBackground;

    public Sprite checkWheel;

    public Sprite perkCash;

    public Sprite iconCash;
    public Sprite iconPremium;
    public Sprite iconAscend;

    public Sprite iconCollect;

    public Sprite blueprintSprite;
    public Sprite perkKey;

    public Sprite[] basicUpgradeIcons;
    public Sprite[] skillIcons;
    public Sprite[] milestoneIcons;
    public Sprite[] ascendIcons;

    public Sprite[] cardBackground;
    public Sprite[] cardProgressBar;

    public Sprite[] diamondPackIcons;

    public Sprite[] dailyIcons;

    public Sprite[] carIcons;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public Sprite GetBasicUpgradeIcon(BasicUpgradeType type)
    {
        return basicUpgradeIcons[(int)type];
    }

    public Sprite GetSkillIcon(SkillID id)
    {
        return skillIcons[(int)id];
    }

    public Sprite GetMilestoneIcon(BasicUpgradeSkillBonusType type)
    {
        return milestoneIcons[(int)type];
    }

    public Sprite GetAscendIcon(AscendType type)
    {
        // AscendType values are shifted by one here: value 1 maps to ascendIcons[0], so the array
        // has no entry for value 0.
        return ascendIcons[(int)type - 1];
    }

    public Sprite GetCardBackground(CardType type)
    {
        return cardBackground[(int)type];
    }

    public Sprite GetCardProgressBar(CardType type)
    {
        return cardProgressBar[(int)type];
    }
}
