/*
 * Plays a set clip through a chosen mixer group whenever the Button on this object is clicked.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class SpecialButtonSound : MonoBehaviour
{
	AudioSource audioSource;

	public AudioClip clip;
	public AudioMixerGroup mixer;

	void Start()
	{
		// Reuses an AudioSource on the object or adds one; clip and mixer are read only once,
		// here.
		SetAudioSource();
		Button button = GetComponent<Button>();
		button.onClick.AddListener(PlaySound);
	}

	public void PlaySound()
	{
		audioSource.Play();
	}

	void SetAudioSource()
	{
		audioSource = GetComponent<AudioSource>();
		if (audioSource == null)
		{
			audioSource = gameObject.AddComponent<AudioSource>();
		}
		audioSource.playOnAwake = false;
		audioSource.clip = clip;
		audioSource.outputAudioMixerGroup = mixer;
	}
}
