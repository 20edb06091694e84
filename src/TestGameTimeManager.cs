/*
 * Debug component that registers itself as the static instance on Start, records the seconds since
 * the last run by local time, and asks GameTimeController to run ChceckTimeWithServer;
 * GetServerTime repeats that check on demand.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TestGameTimeManager : MonoBehaviour
{
    public static TestGameTimeManager instance;  
    public DateTime terst1;
    public double testGetSecondsFromLastRun;

    public Text ServerTime;

    public void GetServerTime()
    {
       
        GameTimeController.Instance.ChceckTimeWithServer();
    }

    void Start()
    {
        instance = this;
       
        testGetSecondsFromLastRun = GameTimeController.Instance.GetTotalSecondsFromLastRunByLocalTime();
        GameTimeController.Instance.ChceckTimeWithServer();   
    }

    void Update()
    {
        
    }
}
