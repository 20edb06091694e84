/*
 * A plain-class singleton that keeps sound and music volumes in the 0..1 range. It persists them
 * through PlayerPrefsController and pushes them to an AudioMixer as decibels. The constructor
 * loads the saved values, defaulting to 1. Init must then supply the mixer before either setter is
 * used, because every setter writes to both storage and the mixer.
 */
using System.Xml.Serialization;

using UnityEngine;
using UnityEngine.Audio;

public class AudioController     
{
    /// <summary>
    /// These are the mixer level bounds in dB: 0 is the top of the range and -80 is the bottom.
    /// </summary>
    const float maxVolumeValue = 0f;
    const float minVolumeValue = -80f;

    static AudioController instance;

    float soundVolume;
    float musicVolume;

    AudioMixer masterMixer;


    AudioController () {
        LoadSoundVolume ();
        LoadMusicVolume ();
    }

    public static AudioController Instance {
        get {
            if (instance == null) {
                instance = new AudioController ();
            }
            return instance;
        }
    }

    /// <summary>
    /// Applies the already loaded volumes immediately, so the mixer matches the saved settings.
    /// </summary>
    public void Init (AudioMixer newMasterMixer) {
        masterMixer = newMasterMixer;
        SetMusicVolumeOnMixer ();
        SetSoundVolumeOnMixer ();
    }



    public float SoundVolume {
        get { return soundVolume; }
        set {
            soundVolume = value;
            SaveSoundVolume ();
            SetSoundVolumeOnMixer ();
        }
    }
    public float MusicVolume {
        get { return musicVolume; }
        set {
            musicVolume = value;
            SaveMusicVolume ();
            SetMusicVolumeOnMixer ();
        }
    }
    void SaveSoundVolume () {
        PlayerPrefsController.SetFloat ("SoundVolume", soundVolume);
    }
    void LoadSoundVolume () {
        soundVolume = PlayerPrefsController.GetFloat ("SoundVolume", 1);
    }


    void SaveMusicVolume () {
        PlayerPrefsController.SetFloat ("MusicVolume", musicVolume);
    }
    void LoadMusicVolume () {
        musicVolume = PlayerPrefsController.GetFloat ("MusicVolume", 1);
    }

    /// <summary>
    /// Converting the volume value from 0 to 1 to dB, then use Mathf.sqrt to gradually decrease the value to reach a logarithmically decreasing volume
    /// </summary>
    void SetMusicVolumeOnMixer () {
        // Example: a volume of 0.25 gives a square root of 0.5, and Lerp(-80, 0, 0.5) gives -40
        // dB. Lerp clamps its factor, so volumes above 1 still give 0 dB.
        float musicVolumeForAudioMixer = Mathf.Lerp (minVolumeValue, maxVolumeValue, Mathf.Sqrt (musicVolume));
        masterMixer.SetFloat ("MusicVolume", musicVolumeForAudioMixer);
    }

    void SetSoundVolumeOnMixer () {
        float soundVolumeForAudioMixer = Mathf.Lerp (minVolumeValue, maxVolumeValue, Mathf.Sqrt (soundVolume));
        masterMixer.SetFloat ("SoundVolume", soundVolumeForAudioMixer);
    }
}
