/*
 * Runs the options screen, which slides down to y 0 over the game and slides back up above it.
 * Show blocks the nitro and progress animations, hides the tournament progress, hides MenuPanel's
 * lockers after 0.35 s, turns the main camera off after 0.6 s and refreshes the volume sliders and
 * button labels. Close reverses this, restores the lockers through SetLockers and sets alpha to 0
 * once the 0.5 s slide is done. Facebook login pauses time until one of its callbacks reaches
 * OnFacebookClose. Google login toggles between login and logout, and its button is refreshed
 * again after 5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class OptionsPane : MonoBehaviour, IGuiControl,IClose 
{
    public GraphicRaycaster canvasParent;
    public CanvasGroup group;
    public StatisticsPane statisticsPane;
    public GameObject helpPane;

    public Slider music;
    public Slider sound;

    public LocalizedLabel notificationButtonText;
    public LocalizedLabel facebookButtonText;
    public LocalizedLabel googleButtonText;

    public Image facebookButton;

    private RectTransform rectTransform;

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    

    void RefreshNotificationButton()
    {
        // The label offers the opposite action: turn off while notifications are on, and turn on
        // while they are off.
        if (PlayerDataController.IsNotificationsOn())
        {
            notificationButtonText.localizationId = "gameoptions_turnoff_text";
            notificationButtonText.Refresh();
        }
        else
        {
            notificationButtonText.localizationId = "gameoptions_turnon_text";
            notificationButtonText.Refresh();
        }

    }

    void RefreshFacebookButton()
    {
        if (!SocialMedia.Logged)
        {
            facebookButtonText.localizationId = "gameoptions_login_text";
            facebookButtonText.Refresh();
        }
        else
        {
            facebookButtonText.localizationId = "gameoptions_google_logout";
            facebookButtonText.Refresh();
        }
    }




    public void ShowHelp()
    {
        helpPane.SetActive(true);
        GUIController.instance.AddToBackQueue(helpPane);
    }

    public void ShowStatistics()
    {
        statisticsPane.Show();
    }

    public void LoginToGoogle()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // With no network, only the no-internet popup is shown and the login state is left
            // unchanged.
            GUIController.instance.noInternetPopup.Show();
            return;
        }

        if (SocialMedia.IsLoggedToGoogle())
        {
            SocialMedia.LogoutFromGoogle();
            // After logout, the button is set again 5 seconds later so it picks up the state if it
            // changes after this call returns; the SetGoogleButton below updates it right away.
            GoogleLogOutCheck();
           
        }
        else
        {
            SocialMedia.LoginToGoogle();
        }
        SetGoogleButton();
    }

    public void LoginToFacebook()
    {
        if (!SocialMedia.Logged)
        {
            // Time is frozen for the whole login flow, and OnFacebookClose sets it back to 1. That
            // callback is called or passed to a popup in every branch of LoginFacebookResult and
            // LinkFacebookResult. If the player is already logged in, nothing happens.
            Time.timeScale = 0;
            SocialMedia.LoginFacebook(LoginFacebookResult);
        }
    }
    

    void LoginFacebookResult(bool success)
    {
        if (success)
        {
            PlayfabManager.Instance.LinkFacebook(LinkFacebookResult);
        }
        else
        {
            GUIController.instance.failPopup.Show("Login to facebook failed.", OnFacebookClose);
        }
        SetFacebookButton();
    }

    void LinkFacebookResult(bool success, MIVEFEN.PlayFabPhotonPlugin.FacebookUserData? user)
    {
        if (!success)
        {
            // A failed link that carries user data opens the conflict popup. Without user data,
            // the Facebook session is logged out.
            if (user.HasValue)
            {
                GUIController.instance.facebookConflictPopup.Show(user.Value, OnFacebookClose);
            }
            else
            {
                SocialMedia.LogoutFacebook();
                GUIController.instance.failPopup.Show("Link Facebook failed", OnFacebookClose);
            }
        }
        else
        {
            OnFacebookClose();
        }
    }

    void OnFacebookClose()
    {
       
        Time.timeScale = 1;
    }

    public void OnHide()
    {
        MainCam.instance.EnableCamera();
        // Turns the main camera back on and cancels any HideCam that OnShow scheduled.
        CancelInvoke("HideCam");
    }

    void HideCam()
    {
        MainCam.instance.DisableCamera();
    }

    public void OnShow()
    {
        // Turns the main camera off 0.6 s after opening, once the 0.5 s slide to y 0 has finished.
        Invoke("HideCam", 0.6f);
    }

    public void Show()
    {
        OnShow();

        NitroPanel.instance.nitroParticle.SetActive(false);
        ProgressBarController.instance.cashSoft.gameObject.SetActive(false);
        ProgressBarController.instance.cashCollect.gameObject.SetActive(false);

        canvasParent.enabled = true;
        group.alpha = 1;
        group.interactable = true;
        group.blocksRaycasts = true;

        music.value = AudioController.Instance.MusicVolume;
        sound.value = AudioController.Instance.SoundVolume;

        GameController.Instance.AddFullScreenWindow();
        rectTransform.DOKill();
        rectTransform.DOLocalMoveY(0, 0.5f);

        RefreshFacebookButton();
        RefreshNotificationButton();

        ProgressBarController.instance.BlockAnimation = true;
        NitroPanel.instance.animationBlock = true;

        GUIController.instance.tournamentProgress.Hide();

        // Cancels an alphaTo0 pending from an earlier Close, so a quick reopen is not faded out;
        // it also cancels any pending Google recheck.
        StopAllCoroutines();
        StartCoroutine("HideLockers");

        // This runs after RefreshFacebookButton and sets the same label, so its text is the one
        // that stays.
        SetFacebookButton();
        SetGoogleButton();
    }

    /// <summary>
    /// Waits 0.35 s into the slide before hiding MenuPanel's lockers.
    /// </summary>
    IEnumerator HideLockers()
    {
        yield return new WaitForSeconds(0.35f);
        MenuPanel.instance.HideLockers();
    }

    public void Close()
    {
        OnHide();

        canvasParent.enabled = false;
        // Alpha stays at 1 here so the panel stays visible while it slides out.
        group.interactable = false;
        group.blocksRaycasts = false;
        GUIController.instance.RemoveFromBakcQueue();

        ProgressBarController.instance.BlockAnimation = false;
        NitroPanel.instance.animationBlock = false;

        rectTransform.DOKill();
        // Moves the panel up by one canvas height, out of view. Alpha drops to 0 only after the
        // 0.5 s slide, in alphaTo0.
        rectTransform.DOLocalMoveY(GUIController.instance.mainCanvas.rect.height, 0.5f);

        StartCoroutine("alphaTo0");

        NitroPanel.instance.nitroParticle.SetActive(true);


        MenuPanel.instance.SetLockers();

        GameController.Instance.RemoveFullScreenWindow();
    }

    IEnumerator alphaTo0()
    {
        yield return new WaitForSeconds(0.5f);
        group.alpha = 0;

        GUIController.instance.tournamentProgress.Show();
    }

    public void SetSoundVolume()
    {
        AudioController.Instance.SoundVolume = sound.value;
    }

    public void SetMusicVolume()
    {
        AudioController.Instance.MusicVolume = music.value;
    }

    public void ChangeNotificationStatus()
    {
        // Turning notifications off also deletes every scheduled notification. Turning them on
        // only saves the flag.
        if (PlayerDataController.IsNotificationsOn())
        {
            NotificationManager.Instance.DeleteAllNotifications();
            PlayerDataController.SetNotificationsStatus(false);
        }
        else
        {
            PlayerDataController.SetNotificationsStatus(true);
        }

        RefreshNotificationButton();
    }

    public void SetFacebookButton()
    {
        if (SocialMedia.Logged)
        {
            facebookButton.sprite = SpriteHolder.instance.grayButtonSprite;
            facebookButtonText.Refresh("gameoptions_buttons_loggedin");
        }
        else
        {
            facebookButton.sprite = SpriteHolder.instance.greenButtonSprite;
            facebookButtonText.Refresh("gameoptions_login_text");
        }
    }
    public void SetGoogleButton()
    {
        if (SocialMedia.IsLoggedToGoogle())
        {
            googleButtonText.Refresh("gameoptions_google_logout");
        }
        else
        {
            googleButtonText.Refresh("gameoptions_login_text");
        }
    }

    public void GoogleLogOutCheck()
    {
        StartCoroutine("GoogleLogOutCheckCoroutine");
    }

    IEnumerator GoogleLogOutCheckCoroutine()
    {
        yield return new WaitForSeconds(5f);
        SetGoogleButton();
    }
}
