/*
 * Moves a UI finger pointer to one of a set of tutorial target rectangles and keeps it in a tap
 * animation until other code sets clicked. A setTarget overload picks or repositions the shared
 * target, then Move starts the MoveFinger coroutine. That coroutine copies the target's anchors,
 * places the finger at a start position and tweens it over half a second to the target. The
 * target's position is kept in lastPos, so the next move starts where the last one ended, except
 * for targets that SetFingerInCenter sends to a fixed start.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FingerMover : MonoBehaviour
{
	private void Start()
	{
	}

	/// <summary>
	/// For PopupClick the offset is added onto popupTarget itself, so each such call shifts it
	/// again. Example: a screen width of 1080 gives an xOffset of 432, and the x that results is
	/// then halved.
	/// </summary>
	public void setTarget(FingerMover.FingerTarget _target)
	{
		if (_target == FingerMover.FingerTarget.PopupClick)
		{
			this.target = this.popupTarget;
			float xOffset = Screen.width * 0.4f;
			this.target.anchoredPosition += new Vector2(xOffset, -100f);
			if (xOffset == 432f)
			{
				this.target.anchoredPosition = new Vector2(this.target.anchoredPosition.x / 2f, this.target.anchoredPosition.y);
			}
		}
		else
		{
			// Enum values index targets directly, so targets must follow the FingerTarget order
			// and have an entry for each value used.
			this.target = this.targets[(int)_target];
		}
		this.Move();
	}

	/// <summary>
	/// The Vector2 and Vector3 overloads move the current target rather than choosing another, so a
	/// target must already be set.
	/// </summary>
	public void setTarget(Vector2 position)
	{
		this.target.anchoredPosition = position;
		this.Move();
	}

	public void setTarget(Vector3 position)
	{
		this.target.position = position;
		this.Move();
	}

	public void Move()
	{
		if (this.target == null)
		{
			return;
		}
		base.StartCoroutine("MoveFinger");
	}

	private void SetFingerInCenter()
	{
		// Targets 1, 4 and 8 start from the screen centre. Target 12 starts from (-500, -300) and
		// gets an x scale of -50, which mirrors it. Other targets start from lastPos.
		if (this.target == this.targets[1] || this.target == this.targets[4] || this.target == this.targets[8])
		{
			this.lastPos = this.screenCenter;
		}
		if (this.target == this.targets[12])
		{
			this.rectTransform.localScale = new Vector3(-50f, 50f, 1f);
			this.lastPos = new Vector2(-500f, -300f);
		}
		this.rectTransform.anchoredPosition = this.lastPos;
	}

	private IEnumerator MoveFinger()
	{
		// The loop below checks clicked once per frame and waits until other code sets it true;
		// only then does the idle animation play.
		this.clicked = false;
		base.gameObject.SetActive(true);
		if (this.animator != null)
		{
			this.animator.Play("TutorialTapFingerBottom");
		}
		this.rectTransform.anchorMin = this.target.anchorMin;
		this.rectTransform.anchorMax = this.target.anchorMax;
		this.SetFingerInCenter();
		if (this.target == this.targets[12])
		{
			this.rectTransform.DOAnchorPos(new Vector2(-45f, -35f), 0.5f, false);
		}
		else
		{
			this.rectTransform.DOAnchorPos(this.target.anchoredPosition, 0.5f, false);
		}
		// This stores the target's own position, not the tween's end point, so after target 12
		// lastPos is not (-45, -35).
		this.lastPos = this.target.anchoredPosition;
		while (!this.clicked)
		{
			yield return null;
		}
		if (this.animator != null)
		{
			this.animator.Play("TutorialTapFingerIdle");
		}
		yield break;
	}

	public RectTransform rectTransform;

	public RectTransform target;

	public Animator animator;

	public Animation tapAnim;

	public bool clicked;

	public RectTransform[] targets;

	public RectTransform popupTarget;

	private Vector2 screenCenter = new Vector2((float)(Screen.width / 2), (float)(Screen.height / 2));

	private Vector2 lastPos;

	public enum FingerTarget
	{
		TapTap,
		OpenParts,
		UpgradePart,
		CloseParts,
		OpenSkills,
		BuySkill,
		CloseSkills,
		UseSkill,
		OpenBooster,
		BuyPack,
		OpenAlbum,
		UpgradeCard,
		CloseAlbum,
		AscendButton,
		PopupClick
	}
}
