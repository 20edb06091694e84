/*
 * Runs the trophy-and-ad tutorial. `Steps` and the `MakeAction` override both branch on
 * TutorialController's current step. At StartAds a coroutine waits for the player's car to
 * approach the trophy, then blocks taps, opens the first popup and shows the full fade. At Turn,
 * once the car has reached the trophy, it shows an up, left or right hint based on the trophy's
 * lane compared with the car's. `blockMenus` is the state shared with `Update`, which copies it
 * onto `menuFade` every frame until the AdTutorialFinish preference is set.
 */
using System.Collections;
using UnityEngine;


public class AdTutorial : TutorialClass
{
    public GameObject fullFade;
    public GameObject turnFade;
    public GameObject swipeFade;
    public GameObject menuFade;
    public GameObject swipeText;
    public GameObject upArrow;
    public GameObject leftArrow;
    public GameObject rightArrow;

    /// <summary>
    /// Holds the wanted state of `menuFade`. Code sets this flag instead of the object, and
    /// `Update` applies it on the next frame.
    /// </summary>
    private bool blockMenus;
    /// <summary>
    /// 0 means the trophy's lane is already under the car (up arrow), 1 means the trophy sits at a
    /// lower path offset (left arrow), and 2 means it sits at an equal or higher one (right arrow).
    /// </summary>
    private int turnDirection;

    private bool waitForSwipe;

    // Use this for initialization

    private void Start()
    {
        makeStepOnClose = true;
        makeActionOnCLose = true;
        blockTap = false;
        blockMenus = false;
    }

    private void Update()
    {
        // Once the AdTutorialFinish preference is true, `menuFade` is no longer synced and keeps
        // whatever state it had.
        if (!PlayerPrefsController.GetBool("AdTutorialFinish", false))
            if (blockMenus != menuFade.activeSelf)
            {
                menuFade.SetActive(blockMenus);
            }
    }

    public void Steps()
    {
        switch (TutorialController.GetStep())
        {
            case TutorialStep.StartAds:
                StartCoroutine("WaitForStartAds");
                break;
            case TutorialStep.WaitForTurn:
                break;
            case TutorialStep.Turn:
            {
                ShowInfoPopup("tutorial_part4_2", true);
                swipeText.SetActive(true);

                // `GetDistance` returns exactly 0 while the car is inside the trophy's length, so
                // this reads as "the car has reached the trophy". Otherwise the step only shows
                // the popup and the swipe text.
                if (Trophy.instance.GetDistance(PlayerCarController.instance.transform.position) <= 0.1f)
                {

                    // `PokeLine` is true when the offsets differ by less than 1. For example, car
                    // 2.5 and trophy 2 give 0.5, so only the swipe-up hint is needed.
                    if (Trophy.instance.PokeLine(PlayerCarController.instance.pathOffset))
                    {
                        swipeFade.SetActive(true);
                        upArrow.SetActive(true);
                        turnDirection = 0;
                    }
                    else
                    {
                        turnFade.SetActive(true);
                        // For example, trophy 2 and car 3.5 give -1.5. That is not within 1, so
                        // this branch runs, and the negative result selects the left arrow.
                        float dif = Trophy.instance.pathOffset - PlayerCarController.instance.pathOffset;
                        if (dif < 0)
                        {
                            turnDirection = 1;
                            leftArrow.SetActive(true);
                        }
                        else
                        {
                            turnDirection = 2;
                            rightArrow.SetActive(true);
                        }
                    }

                    blockMenus = false;
                    waitForSwipe = true;
                }

                break;
            }
            case TutorialStep.Finish:
                break;
        }
    }

    public override void DeactiveFades()
    {
        fullFade.SetActive(false);
        turnFade.SetActive(false);
        swipeFade.SetActive(false);
    }

    public override void MakeAction()
    {
        switch (TutorialController.GetStep())
        {
            
            case TutorialStep.WaitForTurn:
                {
                    StartCoroutine("WaitForAdsCloser");
                }
                break;
            case TutorialStep.Finish:
                swipeText.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Polls each frame until the trophy is within 100 units. If it comes under 110 while the rate
    /// popup is open or the step has moved on, the trophy is respawned ahead and checked again on
    /// the next frame.
    /// </summary>
    private IEnumerator WaitForStartAds()
    {
        // Starting above 100 makes the loop run at least once. Any reading under 110 is then
        // checked against the rater popup and the current step.
        float distance = 110;

        while (distance > 100)
        {
            distance  = Trophy.instance.GetDistance(PlayerCarController.instance.transform.position);

            if (distance < 110)
            {
                if (GUIController.instance.rater.gameObject.activeSelf)
                {
                    Trophy.instance.Show();
                    distance = 110;
                    yield return null;
                    continue;
                }

                if (TutorialController.GetStep() != TutorialStep.StartAds)
                {
                    Trophy.instance.Show();
                    distance = 110;
                    yield return null;
                    continue;
                }
            }

            yield return null;
        }
        
        // The loop only ends when the car came within 100 units while the rater was closed and the
        // step was still StartAds.
        blockTap = true;
        
        // The string overload of `StartCoroutine` passes the popup key as the coroutine's single
        // argument.
        StartCoroutine("CloseWindowsAndShowPopup" , "tutorial_part4_1");

        blockMenus = true;
        fullFade.SetActive(true);


        
    }

    private IEnumerator WaitForAdsCloser()
    {
        // The starting value only enters the loop. It then polls every frame until the car is
        // inside the trophy's span, where `GetDistance` is 0.
        float distance = 100;

        while (distance > 0)
        {
            distance = Trophy.instance.GetDistance(PlayerCarController.instance.transform.position);
            yield return null;
        }
    }
}
