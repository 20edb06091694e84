/*
 * Runs the basic-upgrade part of the tutorial with the same pattern as the skill part. Steps sets
 * up each step's popup, fade and finger target. MakeAction runs after a popup closes and the step
 * advances; it opens the upgrades menu and places masks over the first upgrade item's buy button.
 * On CloseParts the first upgrade is bought in code before its popup appears, and PartsEnd
 * advances the step at once without showing any popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeTutorial : TutorialClass
{
    public GameObject fullFade;
    public GameObject partFade;
    public GameObject upgradeButtonFade;    
    public GameObject closePartsFade;

    public RectTransform partMask;
    public RectTransform upgradeButton;
    public RectTransform upgradeButtonMask;
    public RectTransform closeButton;
    public RectTransform closeMask;

    public Button mainCloseButton;


    private void Start()
    {
        // Closing a popup advances the step and then runs MakeAction.
        makeStepOnClose = true;
        makeActionOnCLose = true;
        blockTap = false;    
    }

    public void Steps()
    {
        switch (TutorialController.GetStep())
        { 
            case TutorialStep.BuyFirstUpgradePopup:        
                // Setting the flag first makes taps stay blocked until 1.5 s of real time after
                // the opening popup appears, as in the skill part.
                blockTap = true;
                StartCoroutine(UnlockMenuAndStartTut(0, "tutorial_part2_1"));
                fullFade.SetActive(true);
                break;        
            case TutorialStep.PartsPopup:
                ShowInfoPopup("tutorial_part2_2");            
                fingerMover.setTarget(FingerMover.FingerTarget.OpenParts);
                partFade.SetActive(true);            
                break;
            case TutorialStep.BuyUpgrade:
                ShowInfoPopup("tutorial_part2_3");            
                upgradeButtonFade.SetActive(true);            
                break; 
            case TutorialStep.CloseParts:
                var item = BasicUpgradeItemsController.instance.GetBasicUpgradeItem(0);
                // Upgrade item 0 is bought in code before the popup is shown, so the player does
                // not have to buy it.
                item.BuyUpgrade(false);

                ShowInfoPopup("tutorial_part2_4");    
                closePartsFade.SetActive(true);

                partMask.transform.position = item.gameObject.transform.position;
                partMask.sizeDelta = GetRectSize(item.gameObject.transform);

                closeButton.transform.position = mainCloseButton.transform.position;
                closeButton.sizeDelta = GetRectSize(mainCloseButton.transform);

                closeMask.transform.position = mainCloseButton.transform.position;
                // Reuses closeButton's size, which was just computed from mainCloseButton.
                closeMask.sizeDelta = closeButton.sizeDelta; 

                fingerMover.setTarget(FingerMover.FingerTarget.CloseParts);            
                break;
            case TutorialStep.PartsEnd:                
                // Moves straight on to the next step, with no popup for PartsEnd.
                TutorialController.ChangeStep(TutorialController.currentTutorial);
                break;
        }
    }   

    public override void DeactiveFades()
    {    
        base.DeactiveFades();
        fullFade.SetActive(false);
        partFade.SetActive(false);
        upgradeButtonFade.SetActive(false);    
        closePartsFade.SetActive(false);
    }

    public override void MakeAction()
    {
        switch (TutorialController.GetStep())
        { 
            case TutorialStep.BuyUpgrade:         
                MenuPanel.instance.Show(MenuPanelEnum.BasicUpgrades, true, false);

                var bui = BasicUpgradeItemsController.instance.GetBasicUpgradeItem(0);

                // The button and its mask share the position and size of upgrade item 0's buy
                // button once the upgrades menu is open.
                upgradeButton.transform.position = upgradeButtonMask.transform.position = bui.buyButton.transform.position;

                upgradeButton.sizeDelta = upgradeButtonMask.sizeDelta = GetRectSize(bui.buyButton.transform);

                fingerMover.setTarget(FingerMover.FingerTarget.UpgradePart);
                break;
            case TutorialStep.CloseParts:
                break;
            case TutorialStep.Finish:
                // Closes any windows still open when the tutorial reaches Finish.
                GUIController.instance.CloseAllWindows();
                break;
        }
    }       
}
