/*
 * Runs the ascend tutorial. `Steps` switches on TutorialController's current step to open info
 * popups, activate fades and point the finger at the next control. The first step waits for the
 * GUI fade to go away before showing its popup. The AscendAction step opens the skills menu and,
 * after a short delay, highlights the ascend button. The fades activated here are the ones
 * `DeactiveFades` turns off.
 */
using System.Collections;
using UnityEngine;

public class AscendTutorial : TutorialClass
{
    public GameObject fullFade;
    public GameObject menuFade;
    public GameObject buttonFade;
    public GameObject ascendInfoFade;

    void Start()
    {
        makeStepOnClose = true;
        makeActionOnCLose = true;
        blockTap = false;
    }

    public void Steps()
    {
        switch (TutorialController.GetStep())
        {
            case TutorialStep.StartAscending:
                // `WaitingForBox` delays the first popup while `GUIController`'s fade is still
                // showing.
                StartCoroutine("WaitingForBox");
                break;

            case TutorialStep.AscendInfo:
                ShowInfoPopup("tutorial_part5_2", true);
                fullFade.SetActive(true);
                fingerMover.setTarget(FingerMover.FingerTarget.PopupClick);
                break;

            case TutorialStep.OpenAscendPanel:
                ShowInfoPopup("tutorial_part3_2", true);
                menuFade.SetActive(true);
                fingerMover.setTarget(FingerMover.FingerTarget.OpenSkills);
                break;

            case TutorialStep.AscendAction:
                MenuPanel.instance.Show(MenuPanelEnum.SkillsMenu, true, false);
                // In a Unity ScrollRect, a vertical normalized position of 1 is the top, so the
                // list starts scrolled up.
                SkillItemsController.instance.ScrollView.verticalNormalizedPosition = 1;
                SkillItemsController.instance.ascendButton.UnableButton();
                // The menu and button changes above happen at once. `waitSec` then holds input for
                // a moment before showing the popup.
                StartCoroutine(waitSec());
                break;

                case TutorialStep.AscendInfoPopup:
                ShowInfoPopup("tutorial_part5_4", true);
                // Passes true to `SkillItemsController.AscendReset` before the ascend info fade is
                // shown.
                SkillItemsController.instance.AscendReset(true);
                ascendInfoFade.SetActive(true);
                fingerMover.setTarget(FingerMover.FingerTarget.PopupClick);
                break;
                case TutorialStep.AscendLeagueInfo:
                ShowInfoPopup("tutorial_part5_5", true);
                ascendInfoFade.SetActive(true);
                fingerMover.setTarget(FingerMover.FingerTarget.PopupClick);
                break;
                case TutorialStep.Finish:
                GUIController.instance.CloseAllWindows();
                break;
        }

    }

    private IEnumerator WaitingForBox()
    {
        // Checks only every 2 seconds of scaled time, so the popup can appear up to 2 seconds
        // after the fade closes.
        while (GUIController.instance.fade.activeSelf)
        {
            yield return new WaitForSeconds(2);
        }

            blockTap = true;
            StartCoroutine("CloseWindowsAndShowPopup", "tutorial_part5_1");

            fullFade.SetActive(true);
        
    }

    public override void DeactiveFades()
    {
        fullFade.SetActive(false);
        menuFade.SetActive(false);
        buttonFade.SetActive(false);
        ascendInfoFade.SetActive(false);

    }

    /// <summary>
    /// Blocks taps behind the full fade for 0.45 seconds of scaled time. Then it swaps the full
    /// fade for the button fade, shows the popup and points the finger at the ascend button.
    /// </summary>
    IEnumerator waitSec()
    {
        blockTap = true;
        fullFade.SetActive(true);
        yield return new WaitForSeconds(0.45f);
        blockTap = false;
        ShowInfoPopup("tutorial_part5_3", true);
        fullFade.SetActive(false);
        buttonFade.SetActive(true);
        fingerMover.setTarget(FingerMover.FingerTarget.AscendButton);
    }
}
