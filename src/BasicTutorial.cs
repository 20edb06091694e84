/*
 * Runs the first, basic tutorial and the skip-tutorial popup. `Steps` switches on
 * TutorialController's current step, and for most steps shows a localized info popup, switches on
 * one highlight fade and retargets the finger. The Start step opens the skip popup, which stops
 * game time. `CloseSkipTutorialPopup` then either ends the tutorials or resumes through
 * `ResumeInSek`, which restores time in real seconds. The PracticeTapping step is driven by
 * `MakeAction` and `TapPracticeCoroutine`, which advances the step itself. `DeactiveFades` clears
 * every fade but keeps `menuFade` on for the steps listed in `blockMenus`.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BasicTutorial : TutorialClass
{
    public GameObject skipTutorialPopup;

    public GameObject fullFade;
    public GameObject playerPerfFade;
    public GameObject oponentPerfFade;
    public GameObject progresBar;
    public GameObject performancePanelFade;
    public GameObject nitroFade;
    public GameObject moneyForOpponentFade;
    public GameObject partFade;
    public GameObject upgradeButtonFade;
    public GameObject closePartsFade;
    public GameObject skillFade;
    public GameObject useSkillFade;
    public GameObject ascendInfoFade;
    public GameObject cardsPanelFade;
    public GameObject cardsPackFade;
    public GameObject menuFade;
    public GameObject albumFade;
    public GameObject ascendFade;

    /// <summary>
    /// Steps during which `DeactiveFades` leaves `menuFade` active, so the menus stay covered while
    /// the player practises tapping and races the first opponent.
    /// </summary>
    private List<TutorialStep> blockMenus = new List<TutorialStep>() {  TutorialStep.PracticeTappingPopup , TutorialStep.PracticeTapping , TutorialStep.ActiveNitoPopup ,TutorialStep.NitroInfo, TutorialStep.BeatFirstOpponent , TutorialStep.BeatFirstOpponentEnd , TutorialStep.BeatFirstOpponentPopup};

    private void Start()
    {
        makeStepOnClose = true;
        makeActionOnCLose = true;
        blockTap = false;
    }

    private void OnDestroy()
    {

    }

    private void Update()
    {

    }

    public void Steps()
    {
        switch (TutorialController.GetStep())
        {
            case TutorialStep.Start:
                // Opens the skip-tutorial popup. Advancing past Start happens either in that
                // coroutine or in `CloseSkipTutorialPopup`.
                StartCoroutine(ShowSkipTutorialPopup());
                break;
            case TutorialStep.Nickname:
                break;
            case TutorialStep.LetsStart:
                ShowInfoPopup("tutorial_part_welcome", true);
                fullFade.SetActive(true);
                fingerMover.setTarget(FingerMover.FingerTarget.PopupClick);
                break;
            case TutorialStep.PlayerPerformance:
                // Clears any fades left from earlier steps before this step highlights the
                // player's performance.
                DeactiveFades();
                ShowInfoPopup("tutorial_part1_4", true);
                playerPerfFade.SetActive(true);
                fingerMover.setTarget(FingerMover.FingerTarget.PopupClick);
                break;
            case TutorialStep.OpponentPreformance:
                ShowInfoPopup("tutorial_part1_5", true);
                oponentPerfFade.SetActive(true);
                fingerMover.setTarget(FingerMover.FingerTarget.PopupClick);
                break;
            case TutorialStep.PerformanceDifference:
                ShowInfoPopup("tutorial_part1_6", true);
                fullFade.SetActive(true);
                fingerMover.setTarget(FingerMover.FingerTarget.PopupClick);
                break;
            case TutorialStep.ProgressBar:
                ShowInfoPopup("tutorial_part1_7", true);
                progresBar.SetActive(true);
                fingerMover.setTarget(FingerMover.FingerTarget.PopupClick);
                break;
            case TutorialStep.PerformancePanel:
                ShowInfoPopup("tutorial_part1_8", true);
                performancePanelFade.SetActive(true);
                fingerMover.setTarget(FingerMover.FingerTarget.PopupClick);
                break;
            case TutorialStep.PracticeTappingPopup:
                ShowInfoPopup("tutorial_part1_9", true);
                fullFade.SetActive(true);
                menuFade.SetActive(true);
                fingerMover.setTarget(FingerMover.FingerTarget.PopupClick);
                break;
            // No popup at this step. The timed practice itself starts from `MakeAction`.
            case TutorialStep.PracticeTapping:
                fingerMover.setTarget(FingerMover.FingerTarget.TapTap);
                menuFade.SetActive(true);
                break;
            case TutorialStep.BeatFirstOpponentPopup:
                ShowInfoPopup("tutorial_part1_11", true);
                fullFade.SetActive(true);
                fingerMover.setTarget(FingerMover.FingerTarget.PopupClick);
                break;
            case TutorialStep.BeatFirstOpponent:

                menuFade.SetActive(true);
                // Starts a 20-second timer that forces a nitro tap if the player is still on this
                // step when it ends.
                StartCoroutine("StartNitro");
                fingerMover.setTarget(FingerMover.FingerTarget.TapTap);

                break;
            case TutorialStep.ActiveNitoPopup:
                // Sets `blockTap` to true when the nitro popup opens.
                blockTap = true;
                ShowInfoPopup("tutorial_part1_12", true);
                fullFade.SetActive(true);
                menuFade.SetActive(true);
                fingerMover.setTarget(FingerMover.FingerTarget.PopupClick);

                break;
            case TutorialStep.NitroInfo:
                ShowInfoPopup("tutorial_part1_13", true);
                nitroFade.SetActive(true);
                menuFade.SetActive(true);
                // Progress bar animation stays blocked from here until MoneyToUpgrade sets it back
                // to false.
                ProgressBarController.instance.BlockAnimation = true;
                fingerMover.setTarget(FingerMover.FingerTarget.PopupClick);
                break;
            
            case TutorialStep.BeatFirstOpponentEnd:

                menuFade.SetActive(true);
                fingerMover.setTarget(FingerMover.FingerTarget.PopupClick);
                break;
            case TutorialStep.MoneyForOpponent:
                ShowInfoPopup("tutorial_part1_15", true);
                moneyForOpponentFade.SetActive(true);
                fingerMover.setTarget(FingerMover.FingerTarget.PopupClick);
                break;
            case TutorialStep.MoneyToUpgrade:
                ShowInfoPopup("tutorial_part1_16", true);
                fullFade.SetActive(true);
                ProgressBarController.instance.BlockAnimation = false;
                fingerMover.setTarget(FingerMover.FingerTarget.PopupClick);
                break;
                
            case TutorialStep.BeatMoreOpponentsPopup:
                ShowInfoPopup("tutorial_part1_17", true);
                fullFade.SetActive(true);
                fingerMover.setTarget(FingerMover.FingerTarget.PopupClick);
                break;
            case TutorialStep.BeatMoreOpponents:
                break;
        }
    }

    /// <summary>
    /// The popup shows for one second, then, if it is still open, game time stops and the step advances.
    /// </summary>
    public IEnumerator ShowSkipTutorialPopup()
    {
        skipTutorialPopup.SetActive(true);

        // The wait uses scaled time and runs before time is stopped.
        yield return new WaitForSeconds(1);
        // If the player closed the popup within that second, the step change is left to
        // `CloseSkipTutorialPopup`. This keeps `ChangeStep` from running twice.
        if (!skipTutorialPopup.activeSelf)
        {
            yield break;
        }
        Time.timeScale = 0;
        MIVEFEN.TimeSmoother.instance.ForceStop();
        TutorialController.ChangeStep(TutorialType.Basic);
    }

    /// <summary>
    /// Closes the skip popup. With `skip` true at the Start step, it finishes and skips the
    /// tutorials as a whole. With `skip` true at a later step, it finishes only the tutorial type
    /// now running and closes its popup without triggering actions. Both skip paths resume time
    /// after one real second.
    /// </summary>
    public void CloseSkipTutorialPopup(bool skip)
    {
        skipTutorialPopup.SetActive(false);

        if (skip)
        {
            if (TutorialController.GetStep() == TutorialStep.Start)
            {
                TutorialController.Finish();
                TutorialController.Skip();
                StartCoroutine("ResumeInSek");
            }
            else
            {
                switch (TutorialController.currentTutorial)
                {
                    case TutorialType.Basic:
                        TutorialController.FinishBasic();
                        break;
                    case TutorialType.Upgrade:
                        TutorialController.FinishUpgrade();
                        break;
                    case TutorialType.Skills:
                        TutorialController.FinishSkill();
                        break;
                    case TutorialType.Cards:
                        TutorialController.FinishCard();
                        break;
                    case TutorialType.Ascending:
                        TutorialController.FinishAscend();
                        break;
                }

                ClosePopupWithoutActions();
                StartCoroutine("ResumeInSek");
            }
        }
        else
        {
            // Declining at Start moves on to the next basic step.
            if (TutorialController.GetStep() == TutorialStep.Start)
            {
                TutorialController.ChangeStep(TutorialType.Basic);
            }
            else if(TutorialController.GetStep() == TutorialStep.PracticeTapping || TutorialController.GetStep() == TutorialStep.BeatFirstOpponent) 
            {
                StartCoroutine("ResumeInSek");
            }
        }
    }

    IEnumerator ResumeInSek()
    {
        // `SwitchCamera` is started only when no tutorial is running, as after a skip that ended
        // it.
        if (TutorialController.currentTutorial == TutorialType.None)
        {
            StartCoroutine("SwitchCamera");
        }
        // This uses real time because `Time.timeScale` is 0 at this point, and a scaled wait would
        // never finish.
        yield return new WaitForSecondsRealtime(1);
        MIVEFEN.TimeSmoother.instance.ForceStart();
        Time.timeScale = 1;
    }
    public override void DeactiveFades()
    {
        fullFade.SetActive(false);
        playerPerfFade.SetActive(false);
        oponentPerfFade.SetActive(false);
        progresBar.SetActive(false);
        nitroFade.SetActive(false);
        performancePanelFade.SetActive(false);
        moneyForOpponentFade.SetActive(false);
        partFade.SetActive(false);
        upgradeButtonFade.SetActive(false);
        closePartsFade.SetActive(false);
        skillFade.SetActive(false);
        useSkillFade.SetActive(false);
        ascendInfoFade.SetActive(false);
        cardsPanelFade.SetActive(false);
        cardsPackFade.SetActive(false);
        albumFade.SetActive(false);
        ascendFade.SetActive(false);
        // For the steps in `blockMenus`, the menu cover survives this reset.
        if (!(blockMenus.Contains(TutorialController.GetStep())))
        {
            menuFade.SetActive(false);
        }
    }
    public override void MakeAction()
    {
        if (TutorialController.GetStep() == TutorialStep.PracticeTapping)
        {
            menuFade.SetActive(true);
            StartCoroutine("TapPracticeCoroutine");
        }
    }

    public IEnumerator TapPracticeCoroutine()
    {
        menuFade.SetActive(true);
        bool tapEnd = false;
        // Turned off so that closing the reminder popup during practice neither advances the step
        // nor triggers an action. Both are turned back on at the end.
        makeStepOnClose = false;
        makeActionOnCLose = false;

        // Gives at most three rounds, each `tapPracticeTime` long in scaled time. For example,
        // with 5 the practice lasts at most about 15 seconds.
        for (int i = 0; i <= 2; i++)
        {
            float time = 0;

            while (time < TutorialController.tapPracticeTime)
            {
                // The finger is pointed back at the tap area only after the player dismissed the
                // reminder popup.
                if (fingerMover.clicked && !infoPopup.activeSelf)
                {
                    fingerMover.setTarget(FingerMover.FingerTarget.TapTap);
                }
                // Polled every frame. As soon as the practice reports finished, the current round
                // stops early.
                TutorialController.CheckTapPracticeFinish();
                if (TutorialController.tapPracticeFinished)
                {
                    tapEnd = true;
                    break;
                }
                time += Time.deltaTime;
                yield return null;
            }
            // After round 0 or 1 without success, the reminder popup is shown and the next round
            // starts. Round 2 gets no reminder, and the step advances anyway.
            if (i != 2)
            {
                if (!tapEnd)
                {
                    ShowInfoPopup("tutorial_part1_10", true);
                    fingerMover.clicked = true;
                    fullFade.SetActive(true);
                }
                else
                {
                    break;
                }
            }
        }
        fingerMover.clicked = true;
        makeStepOnClose = true;
        makeActionOnCLose = true;

        // Practice ends by advancing the step here, whether or not the player finished.
        TutorialController.ChangeStep(TutorialType.Basic);
    }

    IEnumerator StartNitro()
    {
        // Twenty one-second waits in scaled time, so pausing time also pauses this timer.
        int t = 0;
        while(t < 20)
        {
            yield return new WaitForSeconds(1);
            t++;
        }

        // The nitro tap is forced only if the player has not moved past this step in the meantime.
        if (TutorialController.GetStep() == TutorialStep.BeatFirstOpponent)
        {
            NitroPanel.instance.NitroTapForce();
        }
    }
}
