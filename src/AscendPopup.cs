/*
 * Ascend confirmation dialog that goes on the back queue; AscendActions starts the car animation,
 * closes this popup and the pane, then resets through AscendManager.
 */
using UnityEngine;

public class AscendPopup : MonoBehaviour, IClose
{
    public AscendPaneController controller;
    public SharePopup sharePopup;

    public void Show()
    {
        gameObject.SetActive(true);
        GUIController.instance.AddToBackQueue(gameObject);
    }

    public void Close()
    {
        gameObject.SetActive(false);
        GUIController.instance.RemoveFromBakcQueue();
    }

    public void AscendActions()
    {
        controller.carAnimation.triggerAscend();

        Close();
        controller.Close();
        // The reset runs last, after both windows are closed.
        AscendManager.ASCEND_RESET();
    }

    public void ShowSharePopup()
    {
        sharePopup.Show();
    }
}
