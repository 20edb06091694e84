using UnityEngine;

/// <summary>
/// Manager that shows notification after ascending.
/// </summary>
public class SharePopup : MonoBehaviour
{

	/// <summary>
	/// Shows the popup.
	/// </summary>
	public void Show ()
	{
		gameObject.SetActive (true);
		GUIController.instance.AddToBackQueue (gameObject);
	}

	/// <summary>
	/// Closes the notification popup.
	/// </summary>
	public void Close ()
	{
		gameObject.SetActive (false);
		GUIController.instance.RemoveFromBakcQueue ();
		// Closing always runs the ascend reset, whether or not the player shared first.
		AscendManager.ASCEND_RESET ();
	}

	/// <summary>
	/// Share notification popup.
	/// </summary>
	public void Share ()
	{
		AscendManager.ShareAscend (StagesManager.LoadCurrentStage ().stageNumber);
		// Sharing then closes, which also triggers the reset.
		Close ();
	}
}
