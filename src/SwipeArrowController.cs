/*
 * Shows one swipe-direction hint at a time, using an animator and a set of arrow objects, and
 * exposes itself through a static instance set in Awake. Each Active call first clears all three
 * flags and animator bools. Then, unless the trophy is activated, it enables the arrows and sets
 * only its own direction.
 */
using System.Collections.Generic;
using UnityEngine;

public class SwipeArrowController : MonoBehaviour 
{
	private const string swipeUp = "swipeUp";
	private const string swipeLeft = "swipeLeft";
	private const string swipeRight = "swipeRight";

	public static SwipeArrowController instance;

	public List<GameObject> arrowGo;

	public Animator	swipeArrowAnimator;

	public bool isUpActive;

	public bool isLeftActive;

	public bool isRightActive;

	void Awake()
	{
		instance = this;
	}

	void Start ()
	{
		DeactiveAll();
	}

	public void ActiveSwipeLeft()
	{
		DeactiveAll();
		if (!Trophy.instance.activated)
		{
			EnableArrows();
			swipeArrowAnimator.SetBool(swipeLeft, true);
			isLeftActive = true;
		}
	}

	public void ActiveSwipeRight()
	{
		DeactiveAll();
		if (!Trophy.instance.activated)
		{
			EnableArrows();
			swipeArrowAnimator.SetBool(swipeRight, true);
			isRightActive = true;
		}
	}

	public void ActiveSwipeUp()
	{
		DeactiveAll();
		if (!Trophy.instance.activated)
		{
			EnableArrows();
			swipeArrowAnimator.SetBool(swipeUp, true);
			isUpActive = true;
		}
	}

	public void DeactiveAll()
	{
		isUpActive = false;
		isLeftActive = false;
		isRightActive = false;

		swipeArrowAnimator.SetBool(swipeUp, false);
		swipeArrowAnimator.SetBool(swipeLeft, false);
		swipeArrowAnimator.SetBool(swipeRight, false);
	}

	/// <summary>
	/// Disable runs 1.5 seconds later. It turns off the animator and the arrows but leaves the
	/// flags and bools unchanged.
	/// </summary>
	public void DisableAnimator()
	{
		Invoke("Disable", 1.5f);
	}

	void EnableArrows()
	{
		var num = arrowGo.Count;
		for (int i = 0; i < num; i++)
		{
			arrowGo[i].SetActive(true);
		}
		swipeArrowAnimator.enabled = true;
	}

	void Disable()
	{
		swipeArrowAnimator.enabled = false;
		var num = arrowGo.Count;
		for (int i = 0; i < num; i++)
		{
			arrowGo[i].SetActive(false);
		}
	}
}
