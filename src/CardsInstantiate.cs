/*
 * Spawns card reveal objects one at a time. SpawnNext retires the previous card and starts
 * CardInstance. CardInstance clones the card prefab, puts a rarity-specific visual under its
 * cardHolder, initialises that visual's CardViewer and plays the matching sound. canSpawnNext
 * gates spawning: it is cleared when a card is made and set again half a second later by
 * UnlockSpawning. A request that arrives in that window is dropped, not queued. The animator field
 * keeps the newest card for DestroyLast.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.Analytics;

public class CardsInstantiate : MonoBehaviour {
	private CardInstantiatePath animator;

	public bool canSpawnNext;

	public Transform parentObject;
	public Transform cardPrefab;

	public Animator boxAnimator;

	public GameObject[] turnOnOffObj;
	public GameObject common;
	public GameObject rare;
	public GameObject epic;
	public GameObject legendary;

	public AudioSource audioSource;
	public AudioClip commonSound;
	public AudioClip rareSound;
	public AudioClip epicSound;
	public AudioClip legendarySound;

	public float cardDelay = 1f;

	public IEnumerator CardInstance (CardType type, int index, int count, bool newCard, bool delay = false) { 
		yield return null;
		if (canSpawnNext) {
			canSpawnNext = false;
			if (delay) {
				yield return new WaitForSeconds (cardDelay);
			}

			// The scale is reset on the prefab reference itself before cloning, so the clone
			// starts at unit scale.
			cardPrefab.transform.localScale = new Vector3 (1, 1, 1);

			// The card is spawned at this spawner's position with no rotation.
			GameObject card_go = Instantiate (cardPrefab.gameObject, transform.position, Quaternion.identity) as GameObject;

			animator = card_go.GetComponent<CardInstantiatePath> ();

			CardInstantiatePath card = card_go.GetComponent<CardInstantiatePath> ();

			GameObject cardItem = null;

			switch (type) {
				case CardType.Normal:
					cardItem = Instantiate (common, card.cardHolder) as GameObject;
					break;
				case CardType.Rare:
					cardItem = Instantiate (rare, card.cardHolder) as GameObject;
					break;
				case CardType.Epic:
					cardItem = Instantiate (epic, card.cardHolder) as GameObject;
					break;
				case CardType.Legendary:
					cardItem = Instantiate (legendary, card.cardHolder) as GameObject;
					break;
			}

			cardItem.transform.localPosition = Vector3.zero;
			CardViewer viewer = cardItem.GetComponent<CardViewer> ();
			viewer.Init (type, index, count, newCard);
			// The sound follows the same rarity switch, so the clip matches the visual.
			PlayCardSound (type);

			// UnlockSpawning reopens the gate after 0.5 s, which ignores cardDelay and the
			// animation length.
			StartCoroutine ("UnlockSpawning");

			

		}


	}

    private void PlayCardSound(CardType type) {
        switch(type) {
            case CardType.Normal:
                audioSource.clip = commonSound;
                break;
            case CardType.Rare:
                audioSource.clip = rareSound;
                break;
            case CardType.Epic:
                audioSource.clip = epicSound;
                break;
            case CardType.Legendary:
                audioSource.clip = legendarySound;
                break;

        }
        audioSource.Play();
    }

    IEnumerator UnlockSpawning () {
        yield return new WaitForSeconds(0.5f);
        canSpawnNext = true;
    }

	public void SpawnNext (CardType type, int index, int count, bool newCard) {
		DestroyLast ();
		// The optional delay is not passed here, so cards spawned through SpawnNext appear without
		// waiting cardDelay.
		StartCoroutine (CardInstance (type, index, count, newCard));
	}

	public void DestroyLast (bool wait = true) {
		if (animator != null) {
            // Triggers the card's exit animation. With wait, the object is destroyed 1.2 s later
            // so the animation has time to play.
            animator.animatorComponent.SetTrigger("next");
			if (wait)
				Destroy (animator.gameObject, 1.2f);
			else
				Destroy (animator.gameObject);
			
		}
	}
		
}
