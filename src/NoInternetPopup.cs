/*
 * Shows a blurred popup registered in the back queue; Close hides it, removes the blur and pops
 * the back queue.
 */
using UnityEngine;

public class NoInternetPopup : MonoBehaviour,IClose 
{

    public void Show()
    {
        GameController.Instance.addBlurOnWindow();
        gameObject.SetActive(true);
        GUIController.instance.AddToBackQueue(gameObject);
    }

	public void Close ()
    {
        gameObject.SetActive(false);
        GameController.Instance.removeBlurOnWindow();
        GUIController.instance.RemoveFromBakcQueue();
    }
}
