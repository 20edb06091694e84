/*
 * Plays a tunnel animation for a tournament race or finish. activateAnim reserves render texture
 * slot 2, records which trigger to use and activates the object. OnEnable then fires Race or
 * Finish, rebuilds four tunnel copies 400 units apart along z at double scale, and sets
 * tunelHolder's descendants to layer 13 down to five levels. deactivateAnim releases slot 2.
 */
using System;
using UnityEngine;

public class MenuAnimPrefabTournamentRaceTunelScript : MonoBehaviour
{
	public void activateAnim(bool tournamentFinish)
	{
		GlobalRenderTexture.instance.PrepareRT(2);
		this.finish = tournamentFinish;
		base.gameObject.SetActive(true);
	}

	public void deactivateAnim()
	{
		GlobalRenderTexture.instance.ReleaseRT(2);
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Every enable destroys the earlier tunnels and instantiates four new ones, so repeated
	/// activation keeps the same number of children.
	/// </summary>
	private void OnEnable()
	{
		this.animator = base.GetComponent<Animator>();
		// OnEnable reads finish, so it has to be set before the object is activated; activateAnim
		// sets it first.
		if (!this.finish)
		{
			this.animator.SetTrigger("Race");
		}
		else
		{
			this.animator.SetTrigger("Finish");
		}
		for (int i = 0; i < this.go.Length; i++)
		{
			if (this.go[i] != null)
			{
				UnityEngine.Object.Destroy(this.go[i]);
			}
			this.go[i] = (UnityEngine.Object.Instantiate(this.tunelPrefab, base.transform.position, base.transform.rotation, this.tunelHolder) as GameObject);
			// Example: i running from 0 to 3 gives z positions of 0, -400, -800 and -1200.
			this.go[i].transform.localPosition = new Vector3(0f, 0f, 0f + (float)i * -400f);
			this.go[i].transform.localScale = new Vector3(2f, 2f, 2f);
			this.go[i].layer = this.showLayer;
		}
		// Each level walks one generation further below tunelHolder, down to five; the holder
		// itself keeps its layer.
		foreach (Transform depth1 in this.tunelHolder.GetComponentInChildren<Transform>(true))
		{
			depth1.gameObject.layer = this.showLayer;
			foreach (Transform depth2 in depth1.GetComponentInChildren<Transform>(true))
			{
				depth2.gameObject.layer = this.showLayer;
				foreach (Transform depth3 in depth2.GetComponentInChildren<Transform>(true))
				{
					depth3.gameObject.layer = this.showLayer;
					foreach (Transform depth4 in depth3.GetComponentInChildren<Transform>(true))
					{
						depth4.gameObject.layer = this.showLayer;
						foreach (Transform depth5 in depth4.GetComponentInChildren<Transform>(true))
						{
							depth5.gameObject.layer = this.showLayer;
						}
					}
				}
			}
		}
	}

	public Transform tunelHolder;

	public GameObject tunelPrefab;

	public Transform carHolder;

	public bool finish;

	private Animator animator;

	private GameObject playerPrefab;

	private int showLayer = 13;

	private GameObject[] go = new GameObject[4];
}
