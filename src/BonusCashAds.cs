/*
 * Keeps a rewarded-video cash multiplier panel in step with values stored through
 * PlayerPrefsController and with server time from PlayfabManager. Awake loads the remaining view
 * count, reads the stored multiplier end time and colours the button. It then starts a coroutine
 * that every frame compares that end time with server time to drive the countdown label and the
 * GameController active flag. ShowAd spends one view and waits for the video-closed event, after
 * which the stored end time is read again. ResetMultiplerTime clears the stored state and reruns
 * the same loading steps.
 */
using System;
using System.Collections;
using System.Text;
using MIVEFEN.Ads;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the cash-multiplier video panel: shows the remaining multiplier time and how many
/// rewarded videos are left today, capped at 12 and refilled once noon has passed since the last
/// view.
/// </summary>
public class BonusCashAds : MonoBehaviour
{
    /// <summary>
    /// Localization ids for the time label: inactive when no multiplier runs, timeToEnd when one
    /// does, taking the formatted remaining time as its first parameter.
    /// </summary>
    const string inactive = "premium_cash_video_description_inactive";
    const string timeToEnd = "premium_cash_video_time";

    public LocalizedLabel timeLeft;
    public LocalizedLabel adsLeft;
    public Button button;
    private int adsToWatch;
    /// <summary>
    /// Multiplier end in server time; when nothing is stored it is set to the server time at load,
    /// which the coroutine treats as inactive.
    /// </summary>
    private DateTime endTime;

    private void Awake()
    {
        UpdateAdsToWatch();
        UpdateTimer();
        RefreshButton();
        // Started by name, so it can also be stopped by the same string; it loops until the object
        // is disabled or destroyed.
        StartCoroutine("TimerCoroutine");
    }

    IEnumerator TimerCoroutine()
    {
        while (true)
        {
            if (endTime > PlayfabManager.Instance.ServerTime)
            {
                GameController.Instance.bonuCashIsActive = true;
                TimeSpan t = endTime - PlayfabManager.Instance.ServerTime;
                // Days are not shown, so a remaining span of 1 day 2:03:04 displays as 02:03:04.
                string s = t.Hours.ToString("D2") + ":" + t.Minutes.ToString("D2") + ":" + t.Seconds.ToString("D2");
                timeLeft.localizationId = timeToEnd;
                timeLeft.localizationParams[0] = s;
                timeLeft.Refresh();
            }
            else
            {
                timeLeft.localizationId = inactive;
                timeLeft.Refresh();
                GameController.Instance.bonuCashIsActive = false;
            }
            // Waits one frame, so the label and the active flag are updated every frame.
            yield return null;
        }
    }

    public void ShowAd()
    {
        if (!ConnectivityManager.Instance.IsInternetConnected())
        {
            GUIController.instance.noInternetPopup.Show();
            return;
        }

        // With no views left, no reward is selected and nothing is counted.
        if (adsToWatch <= 0)
        {
            return;
        }

        AdRewardController.Instance.currentReward = AdRewardController.Instance.CashMutiplerReward();

        if (AdManager.Instance.IsRewardedVideoCached())
        {
            // AfterRewardedVideo removes itself, so each shown video leaves at most one handler
            // attached.
            AdManager.RewardedVideoClosedEvent += AfterRewardedVideo;
            AdManager.Instance.TryShowRewardedVideo();
            // The view is counted as soon as the show is requested, and the spend time is stored
            // as the stamp that UpdateAdsToWatch compares against noon.
            adsToWatch--;
            PlayerPrefsController.SetInt("adsToWatch", adsToWatch);
            PlayerPrefsController.SetString("lastAdsToWatchUpdate", PlayfabManager.Instance.ServerTime.ToString());
            adsLeft.localizationParams[0] = adsToWatch.ToString();
            adsLeft.Refresh();
            RefreshButton();
        }
    }

    private void AfterRewardedVideo(bool data)
    {
        // Unsubscribes first so a later close event does not run this handler again.
        AdManager.RewardedVideoClosedEvent -= AfterRewardedVideo;
        UpdateTimer();
    }

    public void UpdateTimer()
    {
        string multiplerEndTime = PlayerPrefsController.GetString("CashMultiplerTime", string.Empty);
        if (string.IsNullOrEmpty(multiplerEndTime))
        {
            endTime = PlayfabManager.Instance.ServerTime;
        }
        else
        {
            // Parsed with the current culture; a stored value in another format throws here.
            endTime = DateTime.Parse(multiplerEndTime);
        }
    }

    public void UpdateAdsToWatch()
    {
        // Defaults to the daily cap of 12 when nothing is stored yet.
        adsToWatch = PlayerPrefsController.GetInt("adsToWatch", 12);
        // With no stored stamp the default is one day before now, so a first check may refill.
        DateTime lastReset = DateTime.Parse(PlayerPrefsController.GetString("lastAdsToWatchUpdate", PlayfabManager.Instance.ServerTime.Subtract(TimeSpan.FromDays(1)).ToString()));
        DateTime now = PlayfabManager.Instance.ServerTime;

        // The day is split at noon. A reset stamped on an earlier day restores the 12 views once a
        // noon lies between the stamp and now. For example, 09:00 yesterday followed by 08:00
        // today gives 12 again, and so does 15:00 yesterday followed by 13:00 today.
        if (lastReset.Date < now.Date)
        {
            // The third test covers gaps of two or more calendar days, which always contain a
            // noon, e.g. 15:00 three days ago and 10:00 now.
            if (lastReset.Hour < 12 || now.Hour >= 12 || lastReset.Date < now.Date.AddDays(-1))
            {
                adsToWatch = 12;
            }
        }
        else if (lastReset.Date == now.Date)
        {
            // Same day: only a stamp before noon and a current time after it cross noon, e.g.
            // 11:00 then 12:30.
            if (lastReset.Hour < 12 && now.Hour >= 12)
            {
                adsToWatch = 12;
            }
        }

        adsLeft.localizationParams[0] = adsToWatch.ToString();
        adsLeft.Refresh();
    }

    void RefreshButton()
    {
        // Only the sprite changes; the button stays clickable and ShowAd itself guards the zero
        // case.
        if(adsToWatch > 0)
        {
            button.image.sprite = SpriteHolder.instance.orangeButtonSprite;
        }
        else
        {
            button.image.sprite = SpriteHolder.instance.grayButtonSprite;
        }
    }

    public void ResetMultiplerTime()
    {
        PlayerPrefsController.SetString("CashMultiplerTime", string.Empty);
        // Stamp and count are set so that the following UpdateAdsToWatch starts from the full 12.
        PlayerPrefsController.SetString("lastAdsToWatchUpdate", PlayfabManager.Instance.ServerTime.Subtract(TimeSpan.FromDays(1)).ToString());
        PlayerPrefsController.SetInt("adsToWatch", 12);
        // Order matters: UpdateAdsToWatch must run before RefreshButton, which reads the count it
        // loads.
        UpdateTimer();
        UpdateAdsToWatch();
        RefreshButton();
    }
}
