/*
 * Shows a floating label or icon that faces the camera. SetText shows the text mesh and hides the
 * icon, and SetIcon does the reverse. FixedUpdate copies the main camera's forward direction so
 * the object stays turned toward it.
 */
using UnityEngine;

public class PerformanceInfoUIScript : MonoBehaviour
{
	private void Awake()
	{
	}

	public void SetText(string newText)
	{
		this.tm.gameObject.SetActive(true);
		this.icon.enabled = false;
		this.infoText = newText;
		this.tm.text = this.infoText;
	}

	private void Start()
	{
		// If no camera transform is found here, FixedUpdate skips the turning.
		this.camTR = MainCam.GetCamera().transform;
		this.tm.text = this.infoText;
	}

	private void FixedUpdate()
	{
		if (this.camTR != null)
		{
			base.transform.forward = this.camTR.forward;
		}
	}

	internal void SetIcon()
	{
		this.icon.enabled = true;
		this.tm.gameObject.SetActive(false);
	}

	[Header("Text")]
	public TextMesh tm;

	public string infoText;

	private Transform camTR;

	public SpriteRenderer icon;
}
