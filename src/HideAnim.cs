/*
 * Show and Hide only switch this GameObject's active state on or off.
 */
using System;
using UnityEngine;

[Serializable]
public class HideAnim : MonoBehaviour
{
	public void Hide()
	{
		base.gameObject.SetActive(false);
	}

	public void Show()
	{
		base.gameObject.SetActive(true);
	}
}
