/*
 * Runs the card-box opening sequence. InstantiateBox spawns a textured box prefab, blocks the menu
 * behind it, switches to the box camera and fades in a waiting sound. The first tap on the action
 * button goes to OpenBox, which groups the awarded cards into distinct entries with copy counts
 * and shows the first entry. Later taps go to SpawnNextCard, which shows one entry per tap and
 * calls DestroyBox after the last one. InstantiateBox clears the static isOpen and
 * appearAnimationEnd flags, and OpenBox and SpawnNextCard act only once those flags are true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CardBoxController : MonoBehaviour, IGuiControl
{
	/// <summary>
	/// Box prefab instance spawned for the current opening; DestroyBox and ForceDestroyBox destroy
	/// it.
	/// </summary>
	private GameObject item;

	/// <summary>
	/// Index into cards of the next entry to show; reset to 0 for each box and advanced once per
	/// shown entry.
	/// </summary>
	private int cardIndex;

	public static bool isOpen;

	public static bool appearAnimationEnd;

	public Texture[] boxTextures;

	public GameObject boxPrefab;

	public GameObject skipButton;

	public GameObject boxBlockField;

	public GameObject actionButton;

	public TextMeshPro cardsCounter;

	public Graphic menuBlockField;

	public AudioSource audioSource;

	public AudioSource waitSource;

	public AudioClip flyInSound;

	public AudioClip openSound;

	public Animator cardBoxAnimator;

	public Camera boxCamera;

	public GraphicRaycaster cardMenuRaycaster;

	private CardsInstantiate cardBox;

	/// <summary>
	/// Distinct cards of the current opening, each with its copy count, in the order each card
	/// first appears in the awarded list.
	/// </summary>
	private List<CardsCount> cards;

	/// <summary>
	/// Total shown on the right of the counter; SetCardsCount sets it from the box type.
	/// </summary>
	private int cardsCountMax;

	/// <summary>
	/// Running number of copies shown so far, shown on the left of the counter.
	/// </summary>
	private int cardsCount;

	/// <summary>
	/// Pairs one card with its copies; count starts at 1 because an entry is created on the card's
	/// first copy.
	/// </summary>
	private class CardsCount
	{
		public CardInformations info;

		public int count;

		public CardsCount(CardInformations info)
		{
			this.info = info;
			this.count = 1;
		}
	}

	private void Start()
	{
		// Hiding first turns the box camera off and the main camera on, so the controller starts
		// in its closed state.
		OnHide();
		this.cardBoxAnimator.enabled = false;
	}

	public void OnHide()
	{
		MainCam.instance.EnableCamera();
		// Cancelling the pending HideCam stops a quick show-then-hide from turning the main camera
		// off after it was turned back on.
		base.CancelInvoke("HideCam");
		this.boxCamera.enabled = false;
	}

	private void HideCam()
	{
		MainCam.instance.DisableCamera();
	}

	public void OnShow()
	{
		this.boxCamera.enabled = true;
		// The main camera is turned off 0.6 s later rather than at once; OnHide cancels the call
		// if it runs first.
		base.Invoke("HideCam", 0.6f);
	}

	public void InstantiateBox(BoxType type)
	{
		this.boxBlockField.SetActive(true);
		this.cardMenuRaycaster.enabled = false;
		OnShow();
		GameController.Instance.AddFullScreenWindow();
		this.cardBoxAnimator.enabled = true;
		this.menuBlockField.raycastTarget = true;
		// A box type outside the four handled cases leaves cardsCountMax at its previous value.
		SetCardsCount(type);
		GUIController.instance.tournamentProgress.Hide();
		GUIController.instance.fade.SetActive(true);
		CardBoxController.isOpen = false;
		CardBoxController.appearAnimationEnd = false;
		this.cardIndex = 0;
		this.item = UnityEngine.Object.Instantiate(this.boxPrefab, base.transform);
		this.item.transform.localPosition = new Vector3(0f, 0f, -50f);
		CardsInstantiate cardsInstantiate = this.item.GetComponent<CardsInstantiate>();
		this.cardBox = cardsInstantiate;
		cardsInstantiate.canSpawnNext = true;
		// Every direct child of the box animator that has a Renderer gets the texture indexed by
		// the BoxType value, so boxTextures must follow BoxType order; reading .material gives
		// each renderer its own material instance.
		for (int i = 0; i < cardsInstantiate.boxAnimator.transform.childCount; i++)
		{
			Transform child = cardsInstantiate.boxAnimator.transform.GetChild(i);
			Renderer childRenderer = child.GetComponent<Renderer>();
			if (childRenderer != null)
			{
				childRenderer.material.SetTexture("_MainTex", this.boxTextures[(int)type]);
			}
		}
		this.cardsCounter.text = string.Empty;
		this.actionButton.SetActive(value: true);
		ProgressBarController.instance.BlockAnimation = true;
		StartCoroutine("StartSound");
	}

	private void SetCardsCount(BoxType type)
	{
		switch (type)
		{
		case BoxType.Iron:
			this.cardsCountMax = 5;
			break;
		case BoxType.Steel:
			this.cardsCountMax = 10;
			break;
		case BoxType.Golden:
			this.cardsCountMax = 20;
			break;
		case BoxType.Diamond:
			this.cardsCountMax = 40;
			break;
		}
	}

	private IEnumerator StartSound()
	{
		this.audioSource.clip = this.flyInSound;
		this.audioSource.Play();
		this.waitSource.Play();
		float t = 0f;
		// Fades the waiting sound from 0 to full volume over the length of the fly-in clip; for
		// example, a 2 s clip at 60 fps adds about 0.0083 per frame and reaches 1 after about 120
		// frames.
		while (t <= 1f)
		{
			this.waitSource.volume = t;
			t += Time.deltaTime / this.flyInSound.length;
			yield return null;
		}
	}

	private bool ContainCard(CardInformations info)
	{
		for (int i = 0; i < this.cards.Count; i++)
		{
			if (this.cards[i].info == info)
			{
				return true;
			}
		}
		return false;
	}

	private void AddCard(CardInformations info)
	{
		for (int i = 0; i < this.cards.Count; i++)
		{
			if (this.cards[i].info == info)
			{
				this.cards[i].count++;
				break;
			}
		}
	}

	private void RefreshCards()
	{
		if (this.cards == null)
		{
			this.cards = new List<CardsCount>();
		}
		else
		{
			this.cards.Clear();
		}
	}

	/// <summary>
	/// Rebuilds cards from scratch, merging cards that compare equal with ==; for example, [A, B,
	/// A] becomes [A×2, B×1].
	/// </summary>
	private void SortCards(List<CardInformations> addedCards)
	{
		RefreshCards();
		for (int i = 0; i < addedCards.Count; i++)
		{
			if (ContainCard(addedCards[i]))
			{
				AddCard(addedCards[i]);
			}
			else
			{
				this.cards.Add(new CardsCount(addedCards[i]));
			}
		}
	}

	public void OpenBox(List<CardInformations> addedCards)
	{
		// Both the global permission and the end of the box's appear animation are required, and
		// the permission is consumed so a second tap cannot open the box again.
		if (GameController.Instance.canOpenBox && CardBoxController.appearAnimationEnd)
		{
			this.waitSource.Stop();
			this.audioSource.clip = this.openSound;
			this.audioSource.Play();
			GameController.Instance.canOpenBox = false;
			SortCards(addedCards);
			// isLast is true only when the manager's count for this card exceeds the copies in
			// this opening by exactly one; for example, 3 held with 2 just drawn gives 1.
			int amount = CardManager.Instance.GetCardsCount(this.cards[this.cardIndex].info.type, this.cards[this.cardIndex].info.index) - this.cards[this.cardIndex].count;
			bool isLast = false;
			if (amount == 1)
			{
				isLast = true;
			}
			// The final true argument marks this as the first card shown from the box; later cards
			// go through SpawnNext instead.
			StartCoroutine(this.cardBox.CardInstance(this.cards[this.cardIndex].info.type, this.cards[this.cardIndex].info.index, this.cards[this.cardIndex].count, isLast, true));
			// Assigned rather than added because this starts the running total for the current
			// box.
			this.cardsCount = this.cards[this.cardIndex].count;
			this.cardIndex++;
			this.cardBox.boxAnimator.SetTrigger("open");
			// During the Cards tutorial the skip button and the counter stay hidden.
			if (TutorialController.currentTutorial != TutorialType.Cards)
			{
				this.skipButton.SetActive(value: true);
				this.cardsCounter.gameObject.SetActive(value: true);
				this.cardsCounter.text = string.Format("{0}/{1}", this.cardsCount, this.cardsCountMax);
			}
		}
	}

	private void SpawnNextCard()
	{
		// Taps are ignored until the box is open and the card box reports that it is ready for the
		// next card.
		if (!CardBoxController.isOpen || !this.cardBox.canSpawnNext)
		{
			return;
		}
		// Once every entry has been shown, the next tap closes the box.
		if (this.cardIndex < this.cards.Count)
		{
			int amount = CardManager.Instance.GetCardsCount(this.cards[this.cardIndex].info.type, this.cards[this.cardIndex].info.index) - this.cards[this.cardIndex].count;
			bool isLast = false;
			if (amount == 1)
			{
				isLast = true;
			}
			this.cardBox.SpawnNext(this.cards[this.cardIndex].info.type, this.cards[this.cardIndex].info.index, this.cards[this.cardIndex].count, isLast);
			this.cardsCount += this.cards[this.cardIndex].count;
			this.cardIndex++;
			this.cardsCounter.text = string.Format("{0}/{1}", this.cardsCount, this.cardsCountMax);
		}
		else
		{
			DestroyBox();
		}
	}

	public void MakeActionOnBox()
	{
		if (CardBoxController.isOpen)
		{
			SpawnNextCard();
		}
		else
		{
			OpenBox(GameController.Instance.addedCards);
		}
	}

	public void DestroyBox()
	{
		this.cardMenuRaycaster.enabled = true;
		OnHide();
		this.menuBlockField.raycastTarget = false;
		this.actionButton.SetActive(value: false);
		this.cardBox.DestroyLast(wait: true);
		UnityEngine.Object.Destroy(this.item);
		GUIController.instance.fade.SetActive(value: false);
		this.skipButton.SetActive(value: false);
		this.cardsCounter.gameObject.SetActive(value: false);
		GUIController.instance.tournamentProgress.Show();
		// boxBlockField was turned on by InstantiateBox and stays on for one more second before
		// BlockBoxes turns it off.
		StartCoroutine("BlockBoxes");
		if (TutorialController.currentTutorial == TutorialType.Cards)
		{
			// The tutorial advances its step 1.2 s after the box closes.
			StartCoroutine("WaitForAnimationEnd");
		}
		this.cardBoxAnimator.enabled = false;
		GameController.Instance.RemoveFullScreenWindow();
	}

	/// <summary>
	/// Closes the box at any point. Unlike DestroyBox it stops every coroutine and the waiting
	/// sound, keeps the card box itself, and frees box input at once instead of after the 1 s
	/// block, skipping the tutorial step.
	/// </summary>
	public void ForceDestroyBox()
	{
		this.boxBlockField.SetActive(false);
		this.cardMenuRaycaster.enabled = true;
		OnHide();
		this.waitSource.Stop();
		StopAllCoroutines();
		this.menuBlockField.raycastTarget = false;
		this.actionButton.SetActive(value: false);
		this.cardBox.DestroyLast(wait: false);
		UnityEngine.Object.Destroy(this.item);
		GUIController.instance.fade.SetActive(value: false);
		this.skipButton.SetActive(value: false);
		this.cardsCounter.gameObject.SetActive(value: false);
		GUIController.instance.tournamentProgress.Show();
		this.cardBoxAnimator.enabled = false;
		GameController.Instance.RemoveFullScreenWindow();
	}

	private IEnumerator WaitForAnimationEnd()
	{
		yield return new WaitForSeconds(1.2f);
		TutorialController.ChangeStep(TutorialController.currentTutorial);
	}

	private IEnumerator BlockBoxes()
	{
		this.boxBlockField.SetActive(true);
		yield return new WaitForSeconds(1f);
		this.boxBlockField.SetActive(false);
	}
}
