/*
 * Plays an intro clip that crossfades into a looping clip, and later an outro clip that crossfades
 * out of the loop. It uses two AudioSources that route to one mixer group. Awake creates both
 * sources, so StartPlay, EndPlay and Stop depend on it having run. StartPlay and EndPlay share the
 * one-shot source by swapping its clip. Stop halts any running fade and both sources.
 */
using UnityEngine;

using System.Collections;

using UnityEngine.Audio;

public class AudioFade : MonoBehaviour {
    
    //ref 
    private AudioSource firstSource;
    private AudioSource loopSource;

    //variables
    [Range(0, 1)]
    public float volume;

    //clips
    public AudioClip startClip;
    public AudioClip loopClip;
    public AudioClip endClip;

    //mixer
    public AudioMixerGroup mixer;

    //fade times
    public float startFadeTimeOffset;
    public float endFadeTimeOffset;

    void Awake() {
        //add audio sources
        loopSource = gameObject.AddComponent<AudioSource>();
        loopSource.playOnAwake = false;
        loopSource.loop = true;
        loopSource.clip = loopClip;
        loopSource.volume = volume;

        firstSource = gameObject.AddComponent<AudioSource>();

        firstSource.playOnAwake = false;
        firstSource.volume = volume;
        firstSource.outputAudioMixerGroup = mixer;

        loopSource.outputAudioMixerGroup = mixer; 
    }

    public void StartPlay() {
        firstSource.clip = startClip;
        StartCoroutine("StartCoroutine");
    }

    public void EndPlay() {
        firstSource.clip = endClip;
        StartCoroutine("EndCoroutine");
    }

    public void Stop() {
        StopAllCoroutines();
        firstSource.Stop();
        loopSource.Stop();
    }
     
    IEnumerator StartCoroutine() {
        firstSource.Play(); //play firstClip
        // The loop starts startFadeTimeOffset seconds into the intro, and the fade then spans the
        // rest of the intro's length.
        yield return new WaitForSeconds(startFadeTimeOffset); //delay
        loopSource.Play(); //start playing loop
        float timeToEnd = startClip.length - startFadeTimeOffset; //time to fade
        float t = 0;
        while (t <= volume) { //fade
            firstSource.volume = volume - t;
            loopSource.volume = t;
            // Dividing by timeToEnd scales t per second, and the fade ends once t passes volume.
            // Example: volume 0.5 with timeToEnd 2 finishes after about 1 s.
            t += Time.deltaTime / timeToEnd;
            yield return null;
        }
    }

    IEnumerator EndCoroutine() {
        firstSource.Play(); //play endClip
        // The fade length is derived from the loop clip's length minus endFadeTimeOffset, not from
        // the end clip.
        float timeToEnd = loopClip.length - endFadeTimeOffset;
        float t = 0;
        while (t <= volume) {
            firstSource.volume = t;
            loopSource.volume = volume - t;
            t += Time.deltaTime / timeToEnd;
            yield return null;
        }
        // When the crossfade finishes, the loop is stopped while the end clip keeps playing on
        // firstSource.
        loopSource.Stop();
    }
}
