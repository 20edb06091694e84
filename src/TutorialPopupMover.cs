/*
 * Bobs a tutorial popup up and down by moveRange (3) units around its anchored position while it
 * is enabled. refreshPos works out the two end points from the current position. OnEnable calls it
 * before starting the loop, which tweens to the upper point and then to the lower one with
 * DOTween.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class TutorialPopupMover : MonoBehaviour
{
	private void Awake()
	{
		this.rectTransform = base.gameObject.GetComponent<RectTransform>();
		this.pos1 = this.rectTransform.anchoredPosition + new Vector2(0f, (float)this.moveRange);
		this.pos2 = this.rectTransform.anchoredPosition - new Vector2(0f, (float)this.moveRange);
	}

	private void OnEnable()
	{
		this.refreshPos();
		base.StartCoroutine("TutorialPopupAnim");
	}

	private void OnDisable()
	{
		// Stopping by name matches the coroutine started by name; a tween already running is not
		// killed here.
		base.StopCoroutine("TutorialPopupAnim");
	}

	public void refreshPos()
	{
		this.pos1 = this.rectTransform.anchoredPosition + new Vector2(0f, (float)this.moveRange);
		this.pos2 = this.rectTransform.anchoredPosition - new Vector2(0f, (float)this.moveRange);
	}

	private IEnumerator TutorialPopupAnim()
	{
		for (;;)
		{
			this.rectTransform.DOAnchorPos(this.pos1, this.moveTime, false);
			// Each wait is 0.1 seconds shorter than the 0.5-second tween, so the next tween starts
			// while the last still runs, and each half cycle lasts 0.4 seconds.
			yield return new WaitForSeconds(this.moveTime - 0.1f);
			this.rectTransform.DOAnchorPos(this.pos2, this.moveTime, false);
			yield return new WaitForSeconds(this.moveTime - 0.1f);
		}
	}

	private RectTransform rectTransform;

	private Vector2 pos1;

	private Vector2 pos2;

	private int moveRange = 3;

	private float moveTime = 0.5f;
}
