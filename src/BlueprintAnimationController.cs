/*
 * Shows one icon on two images and plays the animation, optionally destroying the object five
 * seconds later.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BlueprintAnimationController : MonoBehaviour
{
	public Animation blueprintAnimation;
	public Image icon;
	public Image icon2;
	
	public void SetIcon(Sprite newIcon)
	{
		icon.sprite = newIcon;
		icon2.sprite = newIcon;

	}

	public void Play(bool destroy = false)
	{
		blueprintAnimation.Play();
		if (destroy)
		{
			Invoke("Destroy", 5);
		}
	}

	private void Destroy()
	{
		Destroy(gameObject);
	}
}
