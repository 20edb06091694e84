// Stand-in for Unity's animation (Animation, Animator, StateMachineBehaviour), plain holders; a played clip runs for its length on the game clock.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public float time;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        [SerializeField] AnimationClip m_Clip;
        AnimationState playing;
        float started;

        public AnimationClip clip { get { return m_Clip ?? (m_Clip = this[""].clip); } set { m_Clip = value; } }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!states.TryGetValue(name, out s))
                    states[name] = s = new AnimationState { clip = m_Clip != null && m_Clip.name == name ? m_Clip : new AnimationClip { name = name } };
                return s;
            }
        }

        public bool isPlaying { get { return playing != null && Time.time <= started + playing.clip.length; } }

        public AnimationClip GetClip(string name) { return this[name].clip; }
        public void Play() { Play(clip.name); }
        public void Play(string name) { playing = this[name]; Rewind(); }
        public void Blend(string name) { Play(name); }
        public void Stop() { playing = null; }
        public void Stop(string name) { if (playing == this[name]) Stop(); }
        public void Rewind() { started = Time.time; if (playing != null) playing.time = 0f; }
        public void Rewind(string name) { if (playing == this[name]) Rewind(); }
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which applies the current state's pose at once.
        /// </summary>
        public void Sample() { }
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public string state;
        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void Play(string stateName) { state = stateName; }
    }

    public struct AnimatorStateInfo { }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
