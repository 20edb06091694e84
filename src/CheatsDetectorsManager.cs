/*
 * Records cheat detections as sticky flags. Init loads each flag from PlayerPrefsController. Once
 * a detection sets a flag, it is saved and stays true across sessions, since nothing here clears
 * it. Init starts the anti-cheat library's speed-hack and injection detectors with callbacks into
 * this class. The local date-time flag is set only by calling LocalDateTimeCheaterDetected. Each
 * detection also fires its matching static event if anyone has subscribed.
 */
using CodeStage.AntiCheat.Detectors;
using UnityEngine;
using UnityEngine.Events;

public class CheatsDetectorsManager : MonoBehaviour
{

    private static bool speedCheater;
    public static System.Action OnSpeedCheaterDetected = null;

    private static bool localDateTimeCheater;
    public static System.Action OnLocalDateTimeCheaterDetected;

    private static bool injectionCheater;
    public static System.Action OnInjectionCheaterDetected;

    /// <summary>
    /// The setter is private, so the flags change only through Init and the detection methods.
    /// </summary>
    public static bool SpeedCheater
    {
        get
        {
            return speedCheater;
        }

        private set
        {
            speedCheater = value;
        }
    }

    public static bool LocalDateTimeCheater
    {
        get
        {
            return localDateTimeCheater;
        }

        private set
        {
            localDateTimeCheater = value;
        }
    }

    public static bool InjectionCheater
    {
        get
        {
            return injectionCheater;
        }

        private set
        {
            injectionCheater = value;
        }
    }

    public static void Init()
    {
        // Stored flags are restored before the detectors start, so an earlier detection is visible
        // immediately.
        SpeedCheater = PlayerPrefsController.GetBool("SpeedCheater", false);
        LocalDateTimeCheater = PlayerPrefsController.GetBool("LocalDateTimeCheater", false);
        InjectionCheater = PlayerPrefsController.GetBool("InjectionCheater", false);

        SpeedHackDetector.StartDetection(new UnityAction(SpeedHackCheaterDetected));
        InjectionDetector.StartDetection(new UnityAction(InjectionCheaterDetected));
    }

    public static void SpeedHackCheaterDetected()
    {
        // The flag is set and saved before listeners run, so handlers already see it as true.
        SpeedCheater = true;
        PlayerPrefsController.SetBool("SpeedCheater", true);
        if(OnSpeedCheaterDetected != null)
            OnSpeedCheaterDetected();
    }

    public static void InjectionCheaterDetected()
    {
        InjectionCheater = true;
        PlayerPrefsController.SetBool("InjectionCheater", true);
        if (OnInjectionCheaterDetected != null)
            OnInjectionCheaterDetected();
    }

    public static void LocalDateTimeCheaterDetected()
    {
        LocalDateTimeCheater = true;
        PlayerPrefsController.SetBool("LocalDateTimeCheater", true);
        if (OnLocalDateTimeCheaterDetected != null)
            OnLocalDateTimeCheaterDetected();
    }
}
