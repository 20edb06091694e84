/*
 * Shows the starter-pack button with its own countdown. Init loads the last offered pack, works
 * out its end time from the manager's start time and starts the timer. The timer hides the button
 * once time runs out or once the pack's car is already unlocked. Show opens the offer unless the
 * tutorial is waiting for a turn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StarterpackButton : MonoBehaviour
{
    private StarterPackData currentStarterPack;

    private DateTime starterpackEndTime;

    public Text timeText;

    /// <summary>
    /// Kept so that StartTime can stop a running countdown first, which means repeated Init calls
    /// never run two timers.
    /// </summary>
    private Coroutine timeCoroutine;

    public void Init()
    {
        gameObject.SetActive(true);
        int index = GameController.Instance.starterPackManager.LoadLastStarterPackIndex();
        // If there is no pack, the button stays active but no timer runs.
        if (StarterPackContainer.Instance.GetStarterPack(index) != null)
        {
            currentStarterPack = StarterPackContainer.Instance.GetStarterPack(index);
            int activeTime = currentStarterPack.activeTime;
            starterpackEndTime = GameController.Instance.starterPackManager.starterPackStartTime.AddSeconds(activeTime);
            StartTime();
        }
    }

    public void Show()
    {
        if (TutorialController.GetStep() == TutorialStep.WaitForTurn)
        {
            return;
        }
        GUIController.instance.ShowStarterPackButtonFunction();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void StartTime()
    {
        if (timeCoroutine != null)
        {
            StopCoroutine(timeCoroutine);
        }
        timeCoroutine = StartCoroutine("TimeCoroutine");
    }

    private bool CarBuyed()
    {
        // A starter car pack counts as bought once its car, index 3 or 6, is unlocked; any other
        // id never counts.
        bool car1Buyed = currentStarterPack.iapID == "starter_car_1" && CarManager.Instance.IsCarUnlock(3);
        bool car2Buyed = currentStarterPack.iapID == "starter_car_2" && CarManager.Instance.IsCarUnlock(6);
        if (car1Buyed || car2Buyed)
        {
            return true;
        }
        return false;
    }

    private IEnumerator TimeCoroutine()
    {
        TimeSpan timeLeft = (starterpackEndTime - PlayfabManager.Instance.ServerTime);
        // If the end time has already passed, the loop is skipped and the button hides at once.
        while (timeLeft > TimeSpan.Zero)
        {
            if (CarBuyed())
            {
                break;
            }
            timeLeft = (starterpackEndTime - PlayfabManager.Instance.ServerTime);
            timeText.text = string.Format("{0}:{1}:{2}", timeLeft.Hours.ToString("D2"), timeLeft.Minutes.ToString("D2"), timeLeft.Seconds.ToString("D2"));

            yield return new WaitForSeconds(1);
        }
        // Reached both when time runs out and when the car is found bought.
        Hide();
    }
}
