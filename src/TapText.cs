/*
 * Floating tap feedback. Set chooses the text, color and cash icon, activates the object and
 * starts a fade that drifts it upward. When the fade ends, the object is handed to
 * GamePrefabHolder.ReturnTapText and deactivated.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TapText : MonoBehaviour
{
	public float lifeTime;
	public float distance;
	public Text text;
	public Color gearUpColor;
	public Color nitrousColor;
	public AudioSource audioSource;
	public AudioClip tapSound;
	public AudioClip criticalTapSound;

	public GameObject tapCash;

	void OnDisable()
	{
		// Stops a running fade when the object is disabled, so a reused text starts fresh.
		StopAllCoroutines();
	}

	public void Set(string newText, TapTextType type)
	{
		if ((GameController.Instance.skills[4].isActive || SkillsManager.GetSkillAdActive(SkillID.Skill_5)) && !ProgressBarController.instance.BlockAnimation)
		{
			tapCash.SetActive(true);
		}
		else
		{
			tapCash.SetActive(false);
		}

		text.text = newText;
		if (type == TapTextType.GearUp)
		{
			text.color = gearUpColor;
		}
		else
		{
			text.color = nitrousColor;
		}
		gameObject.SetActive(true);
		StartCoroutine("FadeCoroutine");
	}

	public void PlaySound(TapTextType type)
	{
		if (!audioSource.enabled)
		{
			return;
		}

		if (type == TapTextType.GearUp)
		{
			audioSource.clip = tapSound;
		}
		else
		{
			audioSource.clip = criticalTapSound;
		}
		audioSource.Play();
	}
	
	IEnumerator FadeCoroutine()
	{
		Vector3 pos = transform.position;
		float time = 0;
		// time runs from 0 to 1 over lifeTime seconds. The rise per frame grows with time, so the
		// total drift depends on frame rate, while alpha falls linearly to zero.
		while (time <= 1)
		{
			pos.y += distance * time;
			transform.position = pos;
			Color col = text.color;
			col.a = 1 - time;
			text.color = col;

			time += Time.deltaTime / lifeTime;
			yield return null;
		}
		StopAllCoroutines();
		GamePrefabHolder.instance.ReturnTapText(this);
		gameObject.SetActive(false);
	}
}
