/*
 * Shows a blurred modal message with an optional close callback. While it is open, it hides the
 * tutorial nickname popup if that was showing and records this in nickNameActive so Close can
 * restore it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FailPopup : MonoBehaviour {
    public Text popupText;
    private bool nickNameActive;

    private Action onWindowCLose;

    public void Show(string text, Action onCLose = null) {
        GameController.Instance.addBlurOnWindow();
        onWindowCLose = onCLose;
        popupText.text = text;
        gameObject.SetActive(true);
        if (GameController.Instance.tutorialGUI.nicknamePopup.activeSelf) {
            nickNameActive = true;
            GameController.Instance.tutorialGUI.nicknamePopup.SetActive(false);
        }
        else {
            nickNameActive = false;
        }
    }

    public void Close() {
        GameController.Instance.removeBlurOnWindow();
        gameObject.SetActive(false);
        // Restoring the nickname popup also calls the tutorial raycast blocker's Block with 3f.
        // The close callback then runs once and is cleared.
        if (nickNameActive) {
            GameController.Instance.tutorialGUI.nicknamePopup.SetActive(true);
            TutorialGUIControllsr.instance.raycastBlocker.Block(3f);
        }
        if (onWindowCLose != null) {
            onWindowCLose();
            onWindowCLose = null;
        }
    }
}
