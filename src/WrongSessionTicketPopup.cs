/*
 * Popup shown when the session ticket is rejected. Show blurs the screen and turns off further
 * popups of this kind. Restart asks for a new ticket: on success it reloads Track_1_A behind the
 * ascend splash. On failure it shows an error whose close reopens this popup, so retries repeat
 * until success or Continue.
 */
using MIVEFEN.PlayFabPhotonPlugin;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WrongSessionTicketPopup : MonoBehaviour
{
    public WrongSessionTicketPopup()
    { 
    }

    public void Show()
    {
        GameController.Instance.addBlurOnWindow();
        gameObject.SetActive(true);
        PlayfabManager.Instance.CanShowSessionTicketPopup = false;
    }

    public void Restart()
    {
        PlayFabAuthentication.SetSessionTicket(SetSessionTicketSuccess, SetSessionTicketFail);
    }

    private void SetSessionTicketFail(ErrorType errorType, string msg)
    {
        GameController.Instance.removeBlurOnWindow();
        GUIController.instance.failPopup.Show("Login to Cloud Script fail.", OnFailPopupClose);
        gameObject.SetActive(false);
    }

    private void OnFailPopupClose()
    {
        Show();
    }

    private void SetSessionTicketSuccess()
    {
        // Turns back on the flag that Show cleared, before the scene reloads.
        PlayfabManager.Instance.CanShowSessionTicketPopup = true;
        GameController.Instance.ascendSplash.gameObject.SetActive(true);
        SceneManager.LoadScene("Track_1_A");
    }

    public void Continue()
    {
        GameController.Instance.removeBlurOnWindow();
        gameObject.SetActive(false);
    }
}
