/*
 * Plays the music clip once, scaled by the music volume setting, survives scene loads, and
 * destroys itself after the clip's length in unscaled time.
 */
using UnityEngine;

public class StartMusicController : MonoBehaviour
{
    public AudioSource music;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        StartCoroutine("WaitForEnd");
    }

    System.Collections.IEnumerator WaitForEnd()
    {
        var time = music.clip.length;
        music.volume *= AudioController.Instance.MusicVolume;
        music.Play();
        yield return new WaitForSecondsRealtime(time);
        Destroy(gameObject);
    }
}
