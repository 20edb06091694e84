/*
 * Drives the engine sound. Start launches the engine event through the sound pack and then runs
 * SoundControl indefinitely. That coroutine sweeps RPM along soundCurve between minRPM and maxRPM
 * once every soundFadeTime seconds, adding the nitro panel's amount times ten. TapAction raises
 * tapRPM in steps taken from tapAdd, capped at maxTapRPM, and restarts the decay timer that
 * TapCoroutine reads.
 */
using UnityEngine;
using System.Collections;
using Fabric;
using SoundPack = Fabric.SoundPack;

public class CarEngineController : MonoBehaviour
{
    public static CarEngineController instance;
    public AnimationCurve soundCurve;
    public float minRPM;
    public float maxRPM;
    public float soundFadeTime;
    public float tapRPM;
    public float[] tapAdd;
    public float maxTapRPM;
    public float tapTime;
    public float tapAddResetTime;
    public AnimationCurve tapFade;
    private float tapTimer = 0f;

    private int tapAddIndex = 0;
    private float tapAddTime = 0f;

    public string eventName = string.Empty;

    void Awake()
    {
        // The most recent Awake sets the static instance.
        instance = this;
        tapAddIndex = 0;
        tapAddTime = 0f;
    }

    void Start()
    {
        SoundPack.Engine.Start(eventName, null);
        StartCoroutine("SoundControl");
        tapTimer = 2f;
    }

    IEnumerator SoundControl()
    {
        while (true)
        {
            float t = 0f;
            while (t <= 1f)
            {
                // After tapAddResetTime seconds with no tap, the step index resets, so the next
                // tap starts again from tapAdd[0].
                if (tapAddTime > tapAddResetTime)
                {
                    tapAddTime = 0f;
                    tapAddIndex = 0;
                }
                float curveValue = soundCurve.Evaluate(t);
                float valueRPM = Mathf.Lerp(minRPM, maxRPM, curveValue);

                // For example, a curve value of 3000 RPM with nitro amount 5 sends 3050.
                SoundPack.Engine.SetRPM(eventName, valueRPM + NitroPanel.instance.nitroAmount * 10f, null);
                tapAddTime += Time.deltaTime;
                t += Time.deltaTime / soundFadeTime;
                yield return null;
            }
        }
    }

    public void TapAction()
    {
        tapAddTime = 0;
        // Each tap adds the current step and then advances. The index stops at the last element,
        // so later taps keep adding the final value. tapAdd must not be empty.
        tapRPM += tapAdd[tapAddIndex];
        tapAddIndex++;
        if (tapAddIndex >= tapAdd.Length)
        {
            tapAddIndex = tapAdd.Length - 1;
        }
        if (tapRPM > maxTapRPM)
        {
            tapRPM = maxTapRPM;
        }
        tapTimer = 0f;
    }

    /// <summary>
    /// Decays tapRPM along tapFade over tapTime seconds after the last tap. Because each frame
    /// lerps from 0 toward the already-reduced value, the decay compounds.
    /// </summary>
    IEnumerator TapCoroutine()
    {
        while (true)
        {
            if (tapTimer <= 1f)
            {
                float tapCurveValue = tapFade.Evaluate(tapTimer);
                tapRPM = Mathf.Lerp(0f, tapRPM, tapCurveValue);
                tapTimer += Time.deltaTime / tapTime;
            }
            yield return null;
        }
    }
}
