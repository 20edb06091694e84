/*
 * Shows a button for each skill only while that skill's level is above zero. The buttons are
 * refreshed on Start and whenever SkillsManager raises its upgrade or activate events. The
 * handlers are attached in Awake and detached in OnDestroy. Start also gives every skill its
 * colors before calling Init, and the reset methods pass each call on to the skills.
 */
using UnityEngine;

public class SkillButtonsController : MonoBehaviour
{
    public GameObject[] buttons;
    public SkillBase[] skills;
    public Color workColor;
    public Color fadeColor;

    private void Awake()
    {
        SkillsManager.UpgradeAction += RefreshButtons;
        SkillsManager.ActivateSkillAction += RefreshButtons;
    }

    private void Start()
    {
        RefreshButtons();
        InitSkillColors();
    }

    private void OnDestroy()
    {
        SkillsManager.UpgradeAction -= RefreshButtons;
        SkillsManager.ActivateSkillAction -= RefreshButtons;
    }

    public void ResetSkills()
    {
        for (int i = 0; i < skills.Length; i++)
        {
            skills[i].ResetDuration();
            skills[i].ResetCooldown();
        }
    }

    public void RefreshButtons()
    {
        // The loop runs to the container's skill count, not to buttons.Length, so buttons needs at
        // least that many entries.
        int count = SkillsDataContainer.Instance.GetSkillsCount();
        for (int i = 0; i < count; i++)
        {
            if (SkillsManager.GetSkillLv(i) > 0)
            {
                buttons[i].SetActive(true);
            }
            else
            {
                buttons[i].SetActive(false);
            }
        }
    }

    public void AscendReset()
    {
        for (int i = 0; i < skills.Length; i++)
        {
            skills[i].AscendReset();
        }
    }

    private void InitSkillColors()
    {
        for (int i = 0; i < skills.Length; i++)
        {
            // Colors are set before Init, so they are in place when Init runs.
            skills[i].WorkColor = workColor;
            skills[i].FadeColor = fadeColor;
            skills[i].Init();
        }
    }
}
