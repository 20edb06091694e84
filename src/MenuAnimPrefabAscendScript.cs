/*
 * Shows a copy of the player's current car for the ascend animation. Show reserves render texture
 * slot 0, replaces any earlier car instance under playerHolder with a fresh copy, hides the static
 * carModel and turns on wheel rotation. Close deactivates the object and releases slot 0, so the
 * two calls go in pairs. triggerAscend needs Show to have run first, because Show is where the
 * Animator is fetched.
 */
using System;
using UnityEngine;

public class MenuAnimPrefabAscendScript : MonoBehaviour
{
	public void Show()
	{
		GlobalRenderTexture.instance.PrepareRT(0);
		// Car IDs are counted from 1 here: ID 1 maps to carModels[0].
		this.carPrefab = CarHolder.instance.carModels[CarManager.Instance.GetCurrentCarID() - 1];
		base.gameObject.SetActive(true);
		this.myAnimation = base.GetComponent<Animator>();
		this.carModel.SetActive(false);
		if (this.playerPrefab != null)
		{
			UnityEngine.Object.Destroy(this.playerPrefab);
		}
		this.playerPrefab = (UnityEngine.Object.Instantiate(this.carPrefab, base.transform.position, base.transform.rotation, this.playerHolder) as GameObject);
		this.playerPrefab.GetComponent<SetRotation>().AutoDisableAnimOverDistance = false;
		this.playerPrefab.GetComponent<Car>().rotateWeels = true;
		this.playerPrefab.transform.localPosition = Vector3.zero;
	}

	public void Close()
	{
		base.gameObject.SetActive(false);
		GlobalRenderTexture.instance.ReleaseRT(0);
	}

	public void triggerAscend()
	{
		this.myAnimation.SetTrigger("Ascend");
	}

	public Transform playerHolder;

	private GameObject playerPrefab;

	public GameObject carPrefab;

	public GameObject carModel;

	private Animator myAnimation;
}
