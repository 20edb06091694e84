/*
 * Base for the tutorial parts. It holds the shared info popup, the finger pointer and the
 * tap-blocking flag, and runs the popup lifecycle. ShowInfoPopup pauses play, fills and places the
 * popup for the current step, and blocks taps for a moment. CloseInfoPopup does nothing while
 * blockTap is set; otherwise it undoes the pause, hides fades through the overridable
 * DeactiveFades, then, if the flags allow, advances the step and calls the overridable MakeAction
 * in that order. Coroutine helpers chain window closing, menu unlocking and popup display with
 * timed waits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialClass : MonoBehaviour
{
    /// <summary>
    /// When true, CloseInfoPopup ignores taps; BlockTap and subclasses set and clear it.
    /// </summary>
    protected bool blockTap;
    protected bool makeStepOnClose;
    protected bool makeActionOnCLose;

    public FingerMover fingerMover;

    /// <summary>
    /// The shared popup: infoText resolves the localized string, and textManager displays the
    /// resolved text.
    /// </summary>
    public GameObject infoPopup;
    public LocalizedLabel infoText;
    public TextManager textManager;

    /// <summary>
    /// When stop is false, the game is not stopped, but TimeSmoother is still force-stopped.
    /// </summary>
    public void ShowInfoPopup(string textID, bool stop = true)
    {   
        if(stop)
            GameController.Instance.StopGame();     
        MIVEFEN.TimeSmoother.instance.ForceStop();

        StartCoroutine("BlockTap");
        switchPopupPosition();
        
        if(TutorialController.GetStep() == TutorialStep.CollectInfo)
            infoText.localizationParams = new string[]{string.Format("<sprite={0}>", 1)};

        // The id must be set before Refresh so that infoText.text holds the new string when it is
        // handed to textManager.
        infoText.localizationId = textID; 
        infoText.Refresh();
        textManager.SetText(infoText.text);
        infoPopup.SetActive(true);

        // Except on OpenAlbum, the player car's distance-driven animation and wheel rotation are
        // switched off while the popup is up; CloseInfoPopup turns them back on.
        if(TutorialController.GetStep() != TutorialStep.OpenAlbum)
        {
            PlayerCarController.instance.carBody.GetComponentInParent<SetRotation>().AutoDisableAnimOverDistance = false;
            PlayerCarController.instance.carBody.GetComponentInParent<Car>().rotateWeels = false;
        }
    }

    /// <summary>
    /// Runs when the popup is dismissed and reverses what ShowInfoPopup set up.
    /// </summary>
    public void CloseInfoPopup()
    {   
        if(!blockTap)
        {       
            fingerMover.clicked = true;
            GameController.Instance.globalButtonSource.Play();
            DeactiveFades();
            MIVEFEN.TimeSmoother.instance.ForceStart();
            infoPopup.SetActive(false);    
            GameController.Instance.StartGame();  

            PlayerCarController.instance.carBody.GetComponentInParent<SetRotation>().AutoDisableAnimOverDistance = true;
            PlayerCarController.instance.carBody.GetComponentInParent<Car>().rotateWeels = true;

            // The step changes before MakeAction runs, so overrides switch on the new step.
            if(makeStepOnClose)
                TutorialController.ChangeStep(TutorialController.currentTutorial);        

            if(makeActionOnCLose)
                MakeAction();        
        }
    }

    /// <summary>
    /// Hides the popup and fades without a step change, MakeAction or StartGame, and sets
    /// Time.timeScale to 1 directly; the car flags are not restored.
    /// </summary>
    public void ClosePopupWithoutActions()
    {   
        DeactiveFades();
        MIVEFEN.TimeSmoother.instance.ForceStart();
        infoPopup.SetActive(false);    
        Time.timeScale = 1;   
    }

    /// <summary>
    /// Blocks taps for three seconds of scaled time.
    /// </summary>
    IEnumerator WatForAnim()
    {    
        blockTap = true;
        yield return new WaitForSeconds(3.0f);
        blockTap = false;
    }
    
    /// <summary>
    /// Steps listed with 300 put the popup above centre, steps with -320 put it below centre, and
    /// every other step centres it.
    /// </summary>
    void switchPopupPosition()
    {    
        switch(TutorialController.GetStep())
        {         
            case TutorialStep.PlayerPerformance:
                infoPopup.transform.localPosition = new Vector3(0.0f, 300.0f, 0.0f);
                break;
            case TutorialStep.BuyUpgrade:
                infoPopup.transform.localPosition = new Vector3(0.0f, 300.0f, 0.0f);
                break;
            case TutorialStep.CloseParts:
                infoPopup.transform.localPosition = new Vector3(0.0f, 300.0f, 0.0f);
                break;
            case TutorialStep.UnlockSkill:
                infoPopup.transform.localPosition = new Vector3(0.0f, 300.0f, 0.0f);
                break;
            case TutorialStep.CloseSkill:
                infoPopup.transform.localPosition = new Vector3(0.0f, 300.0f, 0.0f);
                break;
            case TutorialStep.CardPacks:
                infoPopup.transform.localPosition = new Vector3(0.0f, 300.0f, 0.0f);
                break;
            case TutorialStep.IronPack:
                infoPopup.transform.localPosition = new Vector3(0.0f, 300.0f, 0.0f);
                break;            
            case TutorialStep.OpenAlbum:
                infoPopup.transform.localPosition = new Vector3(0.0f, 300.0f, 0.0f);
                break;
            case TutorialStep.UpgradeCard:
                infoPopup.transform.localPosition = new Vector3(0.0f, -320.0f, 0.0f);
                break;
            case TutorialStep.CloseAlbum:
                infoPopup.transform.localPosition = new Vector3(0.0f, -320.0f, 0.0f);
                break;
            case TutorialStep.AscendAction:
                infoPopup.transform.localPosition = new Vector3(0.0f, 300.0f, 0.0f);
                break;
            case TutorialStep.AscendInfoPopup:
                infoPopup.transform.localPosition = new Vector3(0.0f, 300.0f, 0.0f);
                break;
            case TutorialStep.AscendLeagueInfo:
                infoPopup.transform.localPosition = new Vector3(0.0f, 300.0f, 0.0f);
                break;
            case TutorialStep.Turn:
                infoPopup.transform.localPosition = new Vector3(0.0f, -320.0f, 0.0f);
                break;
            case TutorialStep.AdsSwipe:
                infoPopup.transform.localPosition = new Vector3(0.0f, -320.0f, 0.0f);
                break;
            default:
                infoPopup.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                break;
        }
    }

    /// <summary>
    /// If taps were free, they are blocked for 1.5 s of real time on the two BeatFirstOpponent
    /// steps and 0.5 s otherwise. If a caller had already set the flag, it is cleared after 1.5 s.
    /// Realtime waits ignore Time.timeScale.
    /// </summary>
    protected IEnumerator BlockTap()
    {
        if(!blockTap)
        {
            blockTap = true;

            if(TutorialController.GetStep() == TutorialStep.BeatFirstOpponentPopup || TutorialController.GetStep() == TutorialStep.BeatFirstOpponentEnd)
                yield return new WaitForSecondsRealtime(1.5f);
            else
                yield return new WaitForSecondsRealtime(0.5f);
            blockTap = false;
        }
        else
        {
            yield return new WaitForSecondsRealtime(1.5f);
            blockTap = false;
        }
    }

    /// <summary>
    /// Hook for subclasses to turn off their own fade overlays.
    /// </summary>
    public virtual void DeactiveFades()
    {    

    }
    /// <summary>
    /// Hook for subclasses to act on the step just entered after a popup closes.
    /// </summary>
    public virtual void MakeAction()
    {    

    }

    /// <summary>
    /// Takes 1.5 s of scaled time in all: 0.5 s after closing windows, then 1 s after unlocking the
    /// menu locker before the popup shows.
    /// </summary>
    protected IEnumerator UnlockMenuAndStartTut(int lockerID, string textID)
    {        
        GUIController.instance.CloseAllWindows();
        yield return new WaitForSeconds(0.5f);

        MenuPanel.instance.UnlockMenu(lockerID);
        yield return new WaitForSeconds(1.0f);
        ShowInfoPopup(textID);
        fingerMover.setTarget(FingerMover.FingerTarget.PopupClick);
    }

    /// <summary>
    /// SkillTutorial starts this coroutine by its string name, so renaming it breaks that call
    /// without any compile error.
    /// </summary>
    protected IEnumerator CloseWindowsAndShowPopup(string textID)
    {    
        GUIController.instance.CloseAllWindows();    
        GUIController.instance.CloseAllWindows();
        yield return new WaitForSeconds(0.5f);
        ShowInfoPopup(textID);
        fingerMover.setTarget(FingerMover.FingerTarget.PopupClick);
    }

    /// <summary>
    /// Returns the laid-out rect size rather than sizeDelta, so stretched targets report their true
    /// size. Assigned to a mask's sizeDelta, this equals the mask's size only when the mask's
    /// anchors meet at one point.
    /// </summary>
    protected Vector2 GetRectSize(Transform t)
    {    
        RectTransform rt = t.GetComponent<RectTransform>();
        return new Vector2(rt.rect.width, rt.rect.height);
    }

    /// <summary>
    /// Waits 0.25 s of scaled time before switching to the "GamePlayCamera" frame.
    /// </summary>
    protected IEnumerator SwitchCamera()
    {
        yield return new WaitForSeconds(0.25f);
        GameController.Instance.blend.ChangeCameraFrame("GamePlayCamera");
    }
}
