/*
 * Drives a scrolling arrow texture on the assigned material. Start spawns fxElements copies of
 * fx_prefab spaced arrowShift apart along local z, then hides the object. StartArrowAnim and
 * ArrowAll show it again and restart the scroll; ArrowAll scrolls faster and uses a much smaller x
 * texture scale. Because each start stops all coroutines first, only one scroll runs at a time.
 */
using System;
using System.Collections;
using UnityEngine;

public class TrophyAnims : MonoBehaviour
{
	private void Start()
	{
		this.material.color = new Color(1f, 1f, 1f, 0f);
		this.fxPrefab = new GameObject[this.fxElements];
		for (int i = 0; i < this.fxElements; i++)
		{
			this.fxPrefab[i] = (UnityEngine.Object.Instantiate(this.fx_prefab, base.transform.position, base.transform.rotation, base.gameObject.transform) as GameObject);
			// Example: with the defaults of 3 elements and 3.75, the copies sit at z 0, 3.75 and
			// 7.5.
			this.fxPrefab[i].transform.localPosition = new Vector3(0f, 0f, (float)i * this.arrowShift);
		}
		this.StopAnimation();
	}

	internal void StopAnimation()
	{
		this.material.color = new Color(1f, 1f, 1f, 1f);
		// Stopping the coroutines before deactivating leaves offsetX where it was, so the next
		// start continues from that offset.
		base.StopAllCoroutines();
		base.gameObject.SetActive(false);
	}

	public void StartArrowAnim()
	{
		base.gameObject.SetActive(true);
		this.material.color = new Color(1f, 1f, 1f, 1f);
		base.StopAllCoroutines();
		base.StartCoroutine("MaterialOffset");
	}

	public void ArrowAll()
	{
		base.gameObject.SetActive(true);
		this.material.color = new Color(1f, 1f, 1f, 1f);
		base.StopAllCoroutines();
		base.StartCoroutine("MaterialOffsetQuick");
	}

	private IEnumerator MaterialOffset()
	{
		// offsetY comes from the world x position, so arrows at different x get different vertical
		// offsets. Example: x = 120 gives 120 % 50 = 20, then 20 / 50 = 0.4, so offsetY is 0.6.
		this.offsetY = 1f - base.gameObject.transform.position.x % 50f / 50f;
		this.material.SetTextureScale("_MainTex", new Vector2(-0.01f, 0.02f));
		for (;;)
		{
			// offsetX gains 1.5 per second and goes back to 0 once it reaches 1, so a cycle takes
			// about 0.67 seconds.
			this.offsetX += Time.deltaTime * 1.5f;
			this.material.SetTextureOffset("_MainTex", new Vector2(this.offsetX, this.offsetY));
			if (this.offsetX >= 1f)
			{
				this.offsetX = 0f;
			}
			yield return null;
		}
	}

	private IEnumerator MaterialOffsetQuick()
	{
		this.offsetY = 1f - base.gameObject.transform.position.x % 50f / 50f;
		this.material.SetTextureScale("_MainTex", new Vector2(-0.0001f, 0.02f));
		for (;;)
		{
			// Twice the speed, so a cycle takes about a third of a second.
			this.offsetX += Time.deltaTime * 3f;
			this.material.SetTextureOffset("_MainTex", new Vector2(this.offsetX, this.offsetY));
			if (this.offsetX >= 1f)
			{
				this.offsetX = 0f;
			}
			yield return null;
		}
	}

	public float tGlobalPosition;

	private float offsetY;

	public bool offsetType = true;

	public Material material;

	public int fxElements = 3;

	public GameObject box;

	public GameObject fx_prefab;

	private GameObject fxPrefabGet;

	private GameObject[] fxPrefab;

	public float offsetX;

	public GameObject particleBoom;

	public float arrowShift = 3.75f;
}
