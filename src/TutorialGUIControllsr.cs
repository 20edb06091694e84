/*
 * Routes tutorial steps and runs the nickname popup flow. Awake hooks MakeStep to
 * TutorialController.MakeStep, which hands each step to the tutorial component for its type, and
 * subscribes to the on-screen keyboard; OnDestroy removes both. Update starts the ads tutorial and
 * the nickname popup once their TutorialController start times pass and their finish flags are
 * unset. The nickname flow pauses the game and moves from an entry popup to an accept popup.
 * EndNicknameTutorial then saves the name, resumes time and updates PlayFab. blockTap is held for
 * two real-time seconds after each popup change so taps in between are dropped.
 */
using System.Collections;
using System.Collections.Generic;
using MIVEFEN;
using MIVEFEN.Ads;
using MIVEFEN.PlayFabPhotonPlugin;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TutorialGUIControllsr : TutorialClass
{

    public static TutorialGUIControllsr instance;
    public GameObject fullFade;

    public GameObject acceptPopup;
    public LocalizedLabel acceptText;
    public GameObject acceptPopupButtons;

    public GameObject nicknamePopup;
    public LocalizedLabel nicknamePopupText;
    public OnScreenKeyboardField screenKeyboard;
    public Text nickname;
    public Button okButton;
    public Image okButtonImg;
    public Image changeButton;

    private bool canEndNickname;
    private string nicknameString;

    public BasicTutorial basic;
    public UpgradeTutorial upgrade;
    public SkillTutorial skill;
    public CardTutorial card;
    public AscendTutorial ascend;

    public BlockRaycaster raycastBlocker;

    /// <summary>
    /// After the first launch canShowPopup stays false, so Update starts the nickname coroutine at
    /// most once per instance.
    /// </summary>
    private bool canShowPopup = true;
    // Use this for initialization
    void Awake()
    {
        instance = this;
        TutorialController.MakeStep += MakeStep;
        screenKeyboard.AddDoneCallback(OnKeyboardDone);
    }

    private void OnDestroy()
    {
        screenKeyboard.RemoveDoneCallback(OnKeyboardDone);
        TutorialController.MakeStep -= MakeStep;
    }

    // Update is called once per frame
    void Update()
    {
        // The ads tutorial starts only once the main tutorial is at Finish and a positive adsStart
        // time has passed. A zero or negative adsStart never triggers it.
        if (!PlayerPrefsController.GetBool("AdTutorialFinish", false) && TutorialController.adsStart > 0 && TutorialController.adsStart < Time.time && TutorialController.GetStep() == TutorialStep.Finish)
        {
            TutorialController.StartAdsTutorial(false);
        }

        if (!PlayerPrefsController.GetBool("NicknameFinish", false) && canShowPopup)
        {
            if (TutorialController.nicknameStart > 0 && TutorialController.nicknameStart < Time.time)
            {
                StartCoroutine("NicknamePopupCoroutine");
                canShowPopup = false;
            }
        }
    }

    public void MakeStep(TutorialType type)
    {
        switch (type)
        {
            case TutorialType.Basic:
                basic.Steps();
                break;
            case TutorialType.Upgrade:
                upgrade.Steps();
                break;
            case TutorialType.Skills:
                skill.Steps();
                break;
            case TutorialType.Ascending:
                ascend.Steps();
                break;
            case TutorialType.Cards:
                card.Steps();
                break;
            default:
                break;
        }
    }
    #region NicknamePopup
    private IEnumerator NicknamePopupCoroutine()
    {
        // Waits in one-second steps while the rater window is open, then closes all windows and
        // waits half a second before showing the popup.
        while(GUIController.instance.rater.gameObject.activeSelf)
        {
            yield return new WaitForSeconds(1f);
        }
        GUIController.instance.CloseAllWindows();
        yield return new WaitForSeconds(0.5f);
        ShowNicknamePopup();        
    }

    public void ShowNicknamePopup()
    {
        okButtonImg.sprite = SpriteHolder.instance.greenButtonSprite;
        changeButton.sprite = SpriteHolder.instance.orangeButtonSprite;
        canEndNickname = false;
        blockTap = true;
        StartCoroutine("BlockTapNickname");
        nicknamePopup.SetActive(true);
        // timeScale 0 pauses gameplay. BlockTapNickname waits in real time, so the two-second tap
        // lock still ends while the game is paused.
        Time.timeScale = 0f;
        TimeSmoother.instance.ForceStop();
    }

    private void OnKeyboardDone()
    {
        // Empty input leaves the popup unchanged. Any text switches the prompt to tutorial_part1_2
        // and enables the OK button.
        if(!string.IsNullOrEmpty(screenKeyboard.text))
        {
            nicknamePopupText.localizationId = "tutorial_part1_2";
            nicknamePopupText.Refresh();
            okButtonImg.sprite = SpriteHolder.instance.greenButtonSprite;
            okButton.interactable = true;
            changeButton.sprite = SpriteHolder.instance.orangeButtonSprite;
        }
    }

    public void CloseNicknamePopup()
    {
        if (blockTap)
            return;
        // An empty field keeps whatever nicknameString already holds; on the first pass that may
        // be null, which AcceptNickname replaces with a stored or default name.
        if(!string.IsNullOrEmpty(screenKeyboard.text))
        {
            nicknameString = screenKeyboard.text;
        }
        nicknamePopup.SetActive(false);
        StartCoroutine("BlockTapNickname");
        acceptPopup.SetActive(true);
        acceptText.Refresh();
    }

    public void AcceptNickname()
    {
        if (blockTap)
            return;
        // Hiding the buttons and setting canEndNickname leaves EndNicknameTutorial as the only way
        // forward, and only once the two-second lock ends.
        acceptPopupButtons.SetActive(false);
        canEndNickname = true;
        StartCoroutine("BlockTapNickname");
        string[] buff = new string[1];
        acceptText.localizationId = "tutorial_part1_3";
        if (!string.IsNullOrEmpty(nicknameString))
        {
            buff[0] = nicknameString;            
        }
        else
        {
            // With no choice made, the stored nickname is used, or "Jalrefen" when none is stored,
            // and is kept so EndNicknameTutorial saves the same value.
            buff[0] = nicknameString = PlayerPrefsController.GetString("PlayerNickname", "Jalrefen");
        }
        // The chosen name fills the single parameter of the tutorial_part1_3 text.
        acceptText.localizationParams = buff;
            acceptText.Refresh();
    }

    public void ChooseAgainNickname()
    {
        if (blockTap)
            return;
        acceptPopup.SetActive(false);
        nicknamePopup.SetActive(true);
    }

    public void EndNicknameTutorial()
    {
        if (!canEndNickname || blockTap)
            return;
        acceptPopup.SetActive(false);
        // Undoes the pause from ShowNicknamePopup. Setting NicknameFinish stops Update from
        // reopening the popup, and the stored name is read back for the on-screen label before the
        // PlayFab display name is set.
        Time.timeScale = 1f;
        TimeSmoother.instance.ForceStart();
        PlayerPrefsController.SetString("PlayerNickname", nicknameString);
        PlayerPrefsController.SetBool("NicknameFinish", true);
        GameController.Instance.nicknameText.text = PlayerPrefsController.GetString("PlayerNickname", string.Empty);
        PlayfabManager.Instance.SetDisplayName();
    }
    IEnumerator BlockTapNickname()
    {
        blockTap = true;
        yield return new WaitForSecondsRealtime(2f);
        blockTap = false;
    }

    public void LoginFacebook()
    {
        if (blockTap)
            return;

        // If already logged into Facebook, the Facebook name goes straight into the field.
        // Otherwise login runs, then a PlayFab link, and only a successful link fills the field.
        if (SocialMedia.Logged)
        {
            screenKeyboard.SetText(SocialMedia.FacebookName);
        }
        else
        {
            SocialMedia.LoginFacebook(LoginFacebookResult);
        }
    }

    private void LoginFacebookResult(bool obj)
    {
        if(obj)
        {
            PlayfabManager.Instance.LinkFacebook(LinkFacebookResult);
        }
        else
        {
            GUIController.instance.failPopup.Show("Login to facebook failed.", null);
        }
    }

    private void LinkFacebookResult(bool success, FacebookUserData? user)
    {
        // A failed link that returns user data is shown as an account conflict, and the field is
        // filled on close only if still logged in. A failed link without data logs out of Facebook
        // and shows an error.
        if (!success)
        {
            if (user != null)
            {
                GUIController.instance.facebookConflictPopup.Show(user.Value, OnFacebookConflictPopupClose);
            }
            else
            {
                SocialMedia.LogoutFacebook();
                GUIController.instance.failPopup.Show("Link Facebook failed", null);
            }
        }
        else
        {
            screenKeyboard.SetText(SocialMedia.FacebookName);
        }
    }

    private void OnFacebookConflictPopupClose()
    {
        if (SocialMedia.Logged)
        {
            screenKeyboard.SetText(SocialMedia.FacebookName);
        }
    }
    #endregion

    public void BeatOpponentPopup()
    {
        TutorialController.Beat1stOpponent();
        basic.ShowInfoPopup("tutorial_part1_14", true);
        fullFade.SetActive(true);
    }

    private Vector2 GetRectSize(Transform t)
    {
        RectTransform rt = t.GetComponent<RectTransform>();
        return new Vector2(rt.rect.width, rt.rect.height);
    }
}
