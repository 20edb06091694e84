/*
 * Enables the ascend button once the ascend tutorial is done and the stage number exceeds 50;
 * otherwise it dims the button to 0.3 alpha, blocks its input and shows the locked text.
 */
using UnityEngine;
using UnityEngine.UI;

public class AscendButtonController : MonoBehaviour
{
    public CanvasGroup fadeGroup;
    public Text infoText;

    public void Refresh()
    {
        if(TutorialController.AscendTutorialEnd()
            && StagesDataController.LoadCurrentStageNumber() > 50)
        {
            UnableButton();
        }
        else
        {
            DisableButton();
        }
    }

    public void UnableButton()
    {
        infoText.text = LocalizationManager.GetText("skills_resetgame_text");
        fadeGroup.alpha = 1f;
        fadeGroup.blocksRaycasts = true;
        fadeGroup.interactable = true;
    }

    void DisableButton()
    {
        infoText.text = LocalizationManager.GetText("skills_resetgame_button_locked_text"); 
        fadeGroup.alpha = 0.3f;
        fadeGroup.blocksRaycasts = false;
        fadeGroup.interactable = false;
    }
}
