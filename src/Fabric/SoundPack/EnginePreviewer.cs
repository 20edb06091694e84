/*
 * Drives an engine sound through Fabric's EventManager. The static Engine helpers post play, stop,
 * volume and pitch actions, or set the rpm and load parameters, and EnginePreviewer feeds them.
 * Start launches a looping coroutine that sweeps the rpm parameter between minRPM and maxRPM along
 * soundCurve, adding tapRPM. TapCoroutine ramps tapRPM along tapFade whenever TapAction is called.
 * DoMyWindow is an IMGUI window body: its toggle starts or stops the event, and its sliders edit
 * minRPM, maxRPM and soundFadeTime, which the sweep reads each frame.
 */
using UnityEngine;
using System.Collections;
using Fabric;

namespace Fabric.SoundPack
{
	/// <summary>
	/// Each helper forwards to the EventManager singleton, handing the optional gameObject on with
	/// the event name as given.
	/// </summary>
	static class Engine
	{
		/// <summary>
		/// Start engine sound.
		/// </summary>
		/// <param name="eventName">Event name.</param>
		/// <param name="gameObject">Game object.</param>
		public static void Start (string eventName, GameObject gameObject = null)
		{
			EventManager.Instance.PostEvent (eventName, EventAction.PlaySound, gameObject);
		}

		/// <summary>
		/// Stop engine sound.
		/// </summary>
		/// <param name="eventName">Event name.</param>
		/// <param name="gameObject">Game object.</param>
		public static void Stop (string eventName, GameObject gameObject = null)
		{
			EventManager.Instance.PostEvent (eventName, EventAction.StopSound, gameObject);
		}

		/// <summary>
		/// Set sound volume.
		/// </summary>
		/// <param name="eventName">Event name.</param>
		/// <param name="volume">Volume.</param>
		/// <param name="gameObject">Game object.</param>
		public static void SetVolume (string eventName, float volume, GameObject gameObject = null)
		{
			EventManager.Instance.PostEvent (eventName, EventAction.SetVolume, volume, gameObject);
		}

		/// <summary>
		/// Set sound pitch.
		/// </summary>
		/// <param name="eventName">Event name.</param>
		/// <param name="pitch">Pitch.</param>
		/// <param name="gameObject">Game object.</param>
		public static void SetPitch (string eventName, float pitch, GameObject gameObject = null)
		{
			EventManager.Instance.PostEvent (eventName, EventAction.SetPitch, pitch, gameObject);
		}

		/// <summary>
		/// Stop all sounds with the specified event.
		/// </summary>
		/// <param name="eventName">Event name.</param>
		public static void StopAll (string eventName)
		{
			EventManager.Instance.PostEvent (eventName, EventAction.StopAll);
		}

		/// <summary>
		/// Sets engine RPM.
		/// </summary>
		/// <param name="eventName">Event name.</param>
		/// <param name="rpm">RPM value.</param>
		/// <param name="gameObject">Game object.</param>
		public static void SetRPM (string eventName, float rpm, GameObject gameObject = null)
		{
			// RPM is written as the named parameter "rpm" on the event rather than posted as an
			// action; SetLoad does the same with "load".
			EventManager.Instance.SetParameter (eventName, "rpm", rpm, gameObject);
		}

		/// <summary>
		/// Sets engine load (acceleration / deceleration).
		/// </summary>
		/// <param name="eventName">Event name.</param>
		/// <param name="load">Load value.</param>
		/// <param name="gameObject">Game object.</param>
		public static void SetLoad (string eventName, float load, GameObject gameObject = null)
		{
			EventManager.Instance.SetParameter (eventName, "load", load, gameObject);
		}
	}
}

public class EnginePreviewer : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so with several instances it refers to whichever one woke last.
    /// </summary>
    public static EnginePreviewer instance;

    public string eventName = string.Empty;
    public float _minRpm = 0;
    public float _maxRpm = 6000;
    public float _minLoad = 0;
    public float _maxLoad = 1.0f;
    public float rpmSmooth = 0.1f;
    public float loadSmooth = 0.1f;
    public float targetRpm = 1000;
    public float targetLoad = 0;
    public bool simpleEngineModel = false;

    private float currentRpm = 0;
    private float currentload = 0;

    private bool isPlaying = true;
    private bool prevIsPlaying;

	/// <summary>
	/// soundCurve maps sweep progress from 0 to 1 onto a blend between minRPM and maxRPM; tapFade
	/// likewise maps tap progress onto a blend between 0 and maxTapRPM.
	/// </summary>
	public AnimationCurve soundCurve;
	public float minRPM;
	public float maxRPM;
	public float soundFadeTime;
	public float tapRPM;
	public float maxTapRPM;
	public float tapTime;
	public AnimationCurve tapFade;
	/// <summary>
	/// Handle of the running tap ramp, kept so TapAction can stop it before starting another.
	/// </summary>
	private Coroutine tapCoroutine;

    void Awake()
    {
        instance = this;
    }

    void DoMyWindow(int windowID)
    {
        GUILayout.Space(20);

        GUILayout.BeginHorizontal();
        {
            isPlaying = GUILayout.Toggle(isPlaying, isPlaying ? "Stop Engine" : "Start Engine", "Button");

            // prevIsPlaying starts false while isPlaying starts true, so the first pass posts
            // Start; after that, events are posted only when the toggle actually changes, not on
            // every GUI call.
            if (isPlaying != prevIsPlaying)
            {
                if (isPlaying)
                {
                    Fabric.SoundPack.Engine.Start(eventName);
                    currentRpm = 0;
                    currentload = 0;
                }
                else
                {
                    Fabric.SoundPack.Engine.Stop(eventName);
                }
                prevIsPlaying = isPlaying;
            }
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal("Box");
        {
            GUILayout.Label("RPM min: ", GUILayout.MaxWidth(100));
            minRPM = GUILayout.HorizontalSlider(minRPM, _minRpm, _maxRpm);
            GUILayout.Label(minRPM.ToString("F2"), GUILayout.MaxWidth(64));
        }
        GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal("Box");
		{
			GUILayout.Label("RPM max: ", GUILayout.MaxWidth(100));
			maxRPM = GUILayout.HorizontalSlider(maxRPM, _minRpm, _maxRpm);
			GUILayout.Label(maxRPM.ToString("F2"), GUILayout.MaxWidth(64));
		}
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal("Box");
		{
			GUILayout.Label("Time: ", GUILayout.MaxWidth(100));
			// The lower bound of 0.01 keeps the sweep's per-frame step, Time.deltaTime /
			// soundFadeTime, finite.
			soundFadeTime = GUILayout.HorizontalSlider(soundFadeTime, 0.01f,60f);
			GUILayout.Label(soundFadeTime.ToString("F2"), GUILayout.MaxWidth(64));
		}
		GUILayout.EndHorizontal();
    }

    void Start()
    {
        isPlaying = true;
		StartCoroutine ("SoundControl");
    }

    void OnGUI()
    {
    }

	private IEnumerator SoundControl()
	{
		// Never exits; each run of the inner loop is one sweep, after which t restarts at 0 and
		// the curve is evaluated from its start again.
		while (true)
		{
			// t advances by the share of soundFadeTime that elapsed this frame, so one sweep lasts
			// about soundFadeTime seconds: with soundFadeTime 2 and a 0.02 s frame, t grows by
			// 0.01 and a sweep takes about 100 frames.
			for (float t = 0; t <= 1.0f; t += Time.deltaTime / soundFadeTime)
			{
				float curveValue = soundCurve.Evaluate (t);
				float valueRPM = Mathf.Lerp (minRPM, maxRPM, curveValue);
				// tapRPM is read every frame, so a running tap ramp adds on top of the swept
				// value.
				Fabric.SoundPack.Engine.SetRPM (eventName, valueRPM + tapRPM);
                yield return null;
			}
        }
	}

	public void TapAction()
	{
		if (tapCoroutine != null) 
		{
			StopCoroutine (tapCoroutine);
		}

		// Unity does not run coroutines on an inactive object, so the ramp is started only while
		// this object is active.
		if (this.gameObject.activeSelf) 
		{
			tapCoroutine = StartCoroutine ("TapCoroutine");
		}
	}

	private IEnumerator TapCoroutine()
	{
		// Uses the same timing as the sweep and lasts about tapTime seconds; when it ends, tapRPM
		// keeps the last value set, near the curve's value at t = 1, and is not cleared.
		for (float t = 0; t <= 1.0f; t += Time.deltaTime / tapTime)
		{
			float tapCurveValue = tapFade.Evaluate (t);
			tapRPM = Mathf.Lerp (0, maxTapRPM, tapCurveValue);
			yield return null;
		}
	}
}
