/*
 * Runs the skill part of the tutorial. Steps reads TutorialController's current step and shows
 * that step's info popup, fade overlay and finger target. MakeAction, which the base class calls
 * after a popup closes and the step advances, carries out the follow-up: opening the skills menu,
 * pressing the first skill's buy button, or resuming play. Highlight masks are moved and resized
 * over live UI elements so the cut-outs line up with them. The blockTap flag, shared with the base
 * class, holds taps back during the opening unlock sequence and the transition after SkillEnd.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkillTutorial : TutorialClass
{
    /// <summary>
    /// Fade overlays, one per step that dims the screen; DeactiveFades turns all five off together.
    /// </summary>
    public GameObject fullFade;
    public GameObject skillFade;
    public GameObject skillButtonFade;
    public GameObject closeSkillsFade;
    public GameObject useSkillFade;

    /// <summary>
    /// Highlight rectangles whose position and size are copied at run time from the real UI
    /// elements they frame.
    /// </summary>
    public RectTransform skillMask;
    public RectTransform closeButton;
    public RectTransform closeMask;
    public RectTransform skillButton;
    public RectTransform skillButtonMask;

    /// <summary>
    /// The skills menu's real close button, whose position and laid-out size are copied onto
    /// closeButton and closeMask.
    /// </summary>
    public Button mainCloseButton;
    
    private void Start()
    {    
        // With both flags set, closing a popup first advances the step and then runs MakeAction
        // for the new step.
        makeStepOnClose = true;
        makeActionOnCLose = true;
        blockTap = false;    
    }

    public void Steps()
    {
        switch(TutorialController.GetStep())
        {
            case TutorialStep.UnlockSkillPopup:        
                // Setting the flag before ShowInfoPopup runs sends BlockTap into its
                // already-blocked branch, so taps stay off through the 1.5 s of scaled waits and
                // for 1.5 s of real time after the popup appears.
                blockTap = true;        
                StartCoroutine(UnlockMenuAndStartTut(1, "tutorial_part3_1"));
                fullFade.SetActive(true);
                break;
            case TutorialStep.OpenSkillMenu:            
                fingerMover.setTarget(FingerMover.FingerTarget.OpenSkills);
                
                ShowInfoPopup("tutorial_part3_2");            
                skillFade.SetActive(true);            
                break;
            case TutorialStep.UnlockSkill: 
                ShowInfoPopup("tutorial_part3_3");            
                skillButtonFade.SetActive(true);            
                break;
            case TutorialStep.CloseSkill:
                ShowInfoPopup("tutorial_part3_4");    
                closeSkillsFade.SetActive(true);

                // Skill item 0 is framed: skillMask takes its position and its laid-out rect size.
                var skillItem = SkillItemsController.instance.GetSkillItem(0);    

                skillMask.transform.position = skillItem.gameObject.transform.position;
                skillMask.sizeDelta = GetRectSize(skillItem.gameObject.transform);

                // The chained assignment puts closeMask and closeButton on the same spot and gives
                // them the same size, both taken from mainCloseButton.
                closeMask.transform.position = closeButton.transform.position = mainCloseButton.transform.position;
                closeButton.sizeDelta = closeMask.sizeDelta = GetRectSize(mainCloseButton.transform);
                
                fingerMover.setTarget(FingerMover.FingerTarget.CloseSkills);            
                break;
            // No popup here; the SkillEnd work happens in MakeAction when the previous popup
            // closes.
            case TutorialStep.SkillEnd:
                break;
            
            case TutorialStep.UseSkill:            
                fullFade.SetActive(false);
                // Alpha goes back to 0.7 because SkillEnd left this fade fully transparent.
                fullFade.GetComponent<Image>().color = new Color(0.0f, 0.0f, 0.0f, 0.7f);

                // Cleared so the BlockTap started by ShowInfoPopup takes its 0.5 s branch instead
                // of the 1.5 s one.
                blockTap = false;

                ShowInfoPopup("tutorial_part3_5");        
                fingerMover.setTarget(FingerMover.FingerTarget.UseSkill);
                useSkillFade.SetActive(true);            
                break;    
            case TutorialStep.EndPopup:
                ShowInfoPopup("tutorial_part3_6");            
                fullFade.SetActive(true);
                // Skill 0 is run while the closing popup is shown.
                GameController.Instance.skills[0].Run();
                fingerMover.setTarget(FingerMover.FingerTarget.PopupClick);            
                break;        
            case TutorialStep.Finish:
                break;
        }    
    }

    /// <summary>
    /// Unlocks menu locker 1, waits one second of scaled time, then starts CloseWindowsAndShowPopup
    /// by its string name with the opening text.
    /// </summary>
    IEnumerator UnlockMenuAndStartTut()
    {    
        MenuPanel.instance.UnlockMenu(1);
        yield return new WaitForSeconds(1.0f);
        StartCoroutine("CloseWindowsAndShowPopup", "tutorial_part3_1");
    }

    /// <summary>
    /// Because CloseInfoPopup calls ChangeStep first, each case here handles the step that has just
    /// been entered.
    /// </summary>
    public override void MakeAction()
    {    
        switch (TutorialController.GetStep())
        { 
            case TutorialStep.UnlockSkill:         
                MenuPanel.instance.Show(MenuPanelEnum.SkillsMenu, true, false);

                var skillItem = SkillItemsController.instance.GetSkillItem(0);

                // The button and its mask are placed over skill item 0's buy button after the
                // skills menu opens, so they frame that button.
                skillButton.transform.position = skillItem.buyButton.transform.position;
                skillButton.sizeDelta = GetRectSize(skillItem.buyButton.transform);

                skillButtonMask.transform.position = skillItem.buyButton.transform.position;
                skillButtonMask.sizeDelta = GetRectSize(skillItem.buyButton.transform);

                fingerMover.setTarget(FingerMover.FingerTarget.BuySkill);
                break;
            case TutorialStep.CloseSkill:
                // The finish flag is saved to PlayerPrefs before the buy button's listeners run.
                PlayerPrefsController.SetBool("SkillTutorialFinish", true);

                var si = SkillItemsController.instance.GetSkillItem(0);
                // Invoking onClick runs the buy button's listeners just as a tap would.
                si.buyButton.onClick.Invoke();
                break;
            case TutorialStep.SkillEnd:
                GameController.Instance.StartGame();            
                // Play resumes behind a fully transparent full fade while taps are blocked; after
                // 0.7 s WaitForTutorial moves to the next step.
                fullFade.GetComponent<Image>().color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
                blockTap = true;            
                fullFade.SetActive(true);                        
                GUIController.instance.CloseAllWindows();                
                StartCoroutine("WaitForTutorial");
                break;        
        }
    }

    IEnumerator WaitForTutorial()
    {    
        // WaitForSeconds uses scaled time, so the delay only counts down while Time.timeScale is
        // above zero.
        yield return new WaitForSeconds(0.7f);
        TutorialController.ChangeStep(TutorialController.currentTutorial);
    }

    public override void DeactiveFades()
    {    
        fullFade.SetActive(false);
        skillFade.SetActive(false);
        useSkillFade.SetActive(false);
        closeSkillsFade.SetActive(false);
        skillButtonFade.SetActive(false);
    }    
}
