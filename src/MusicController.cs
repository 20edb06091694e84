/*
 * Plays an intro clip once and then a looping clip on two AudioSources it creates in Start. Both
 * sources use the inspector volume and route to one mixer group.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MusicController : MonoBehaviour {
    //audio source
    private AudioSource musicSource;
    private AudioSource loopSource;
    public AudioMixerGroup mixer;

    public AudioClip startClip;
    public AudioClip loopClip;

    [Range(0, 1)]
    public float volume;

    void Start() {
        //add audioSources
        musicSource = gameObject.AddComponent<AudioSource>();
        musicSource.playOnAwake = false;

        //first clip - it will not loop
        musicSource.clip = startClip;
        musicSource.volume = volume;
        musicSource.outputAudioMixerGroup = mixer;


        //second clip - loops all the time
        loopSource = gameObject.AddComponent<AudioSource>();
        loopSource.playOnAwake = false;
        loopSource.clip = loopClip;
        loopSource.loop = true;
        loopSource.volume = volume;
        loopSource.outputAudioMixerGroup = mixer;

        //start playing
        musicSource.Play();
        // Delaying the loop by the intro's length makes it start as the intro ends.
        loopSource.PlayDelayed(startClip.length);
    }
}
