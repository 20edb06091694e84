/*
 * Plays blueprint animations one at a time. AddBlueprint queues sprites, and PlayAnim spawns the
 * animated prefab under the GUI root for each sprite, keeping a 1.5-second gap between starts
 * through the animBlock flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlueprintAnimationContainer : MonoBehaviour
{
	public GameObject blueprintPrefab;
	public Queue<Sprite> iconQueue;
	private bool animBlock;

	private void Start()
	{
		iconQueue = new Queue<Sprite>();
		animBlock = false;
	}

	public void AddBlueprint(Sprite sprite)
	{
		iconQueue.Enqueue(sprite);
		if (!animBlock)
		{
			StartCoroutine(PlayAnim());
		}
	}

	private IEnumerator PlayAnim()
	{
		// Waits a frame and then out any running gap; an empty queue ends the run.
		yield return null;

		while (animBlock)
		{
			yield return null;
		}

		if (iconQueue.Count == 0)
		{
			yield break;
		}

		StartCoroutine("AnimBlock");
		Sprite sprite = iconQueue.Dequeue();
		GameObject GO = (GameObject)Instantiate(blueprintPrefab, GUIController.instance.gameObject.transform);
		GO.transform.localPosition = Vector3.zero;
		GO.transform.localScale = Vector3.one;
		BlueprintAnimationController anim = GO.GetComponent<BlueprintAnimationController>();
		anim.SetIcon(sprite);
		anim.Play(true);
		// Chains a run for the remaining sprites, which waits out the new gap.
		if (iconQueue.Count > 0)
		{
			StartCoroutine(PlayAnim());
		}
	}

	private IEnumerator AnimBlock()
	{
		animBlock = true;
		yield return new WaitForSeconds(1.5f);
		animBlock = false;
	}
}
