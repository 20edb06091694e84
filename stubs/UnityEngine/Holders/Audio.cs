// Stand-in for Unity's audio (AudioSource, AudioClip, UnityEngine.Audio mixers), plain holders; nothing is heard.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        float end = float.MinValue;
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public AudioMixerGroup outputAudioMixerGroup;

        public bool isPlaying { get { return end > float.MinValue && (loop || Time.time <= end); } }

        public void Play() { PlayDelayed(0f); }

        public void PlayDelayed(float delay)
        {
            if (clip == null) return;
            end = Time.time + delay + clip.length;
        }

        public void Stop() { end = float.MinValue; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    public class AudioMixerSnapshot : Object
    {
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which blends the mixer to this snapshot.
        /// </summary>
        public void TransitionTo(float timeToReach) { }
    }

    public class AudioMixer : Object
    {
        public readonly Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>
        /// Always true in this stub, unlike Unity, which returns false when no exposed parameter
        /// has that name.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
    }
}
