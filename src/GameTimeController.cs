/*
 * Stores last-run timestamps as ticks in player prefs and measures elapsed seconds against the
 * server time from PlayfabManager. It also fetches a time from a remote endpoint. It reports a
 * local-time cheat when the two clocks differ by more than 25 hours or when a stored local
 * timestamp lies ahead of server time. Instance creates its own host GameObject on first access.
 */
using System.Collections;
using UnityEngine;
using System;


public class GameTimeController : MonoBehaviour
{
	private const string SERVER_URI =
            "https://time-service.example/exec";

	static private GameTimeController instance;
	
	static public  GameTimeController Instance
	{

		get
		{
			if (instance == null)
			{
				GameObject newGameObject = new GameObject("GameTimeController");
				instance = newGameObject.AddComponent<GameTimeController>();
			}
			return instance;
		}
		
		set { instance = value; }
	}

    /// <summary>
    /// Defaults to the current server time, so a missing record gives zero elapsed. A stored value
    /// ahead of server time is reported but still returned.
    /// </summary>
    static private DateTime GetLastRunDateTimeFromLocal()
    {
        long ticks = PlayerPrefsController.GetLong("LastRunDateTimeFromLocal", PlayfabManager.Instance.ServerTime.Ticks);
	    
        if (ticks > PlayfabManager.Instance.ServerTime.Ticks)
        {
	        CheatsDetectorsManager.LocalDateTimeCheaterDetected();
        }
        
        return new DateTime(ticks);
    }
    
    

    static public void SetLastRunDateTimeFromLocal(DateTime _dateTime)
    {
        PlayerPrefsController.SetLong("LastRunDateTimeFromLocal", _dateTime.Ticks);
    }
    
    
    static public void SetLastRunDateTimeFromRemote(DateTime dateTimeFromServer)
    {
        PlayerPrefsController.SetLong("LastRunDateTimeFromRemote", dateTimeFromServer.Ticks);
    }
    
    DateTime LoadLastRunDateTimeFromRemote()
    {
        long ticks = PlayerPrefsController.GetLong("LastRunDateTimeFromRemote", 0);
        return new DateTime(ticks);
    }
    
    
    


    /// <summary>
    /// Negative when the stored local time is ahead of server time.
    /// </summary>
    public double GetTotalSecondsFromLastRunByLocalTime()
    {
        DateTime dateTimeFromLocal = GetLastRunDateTimeFromLocal();
        return PlayfabManager.Instance.ServerTime.Subtract(dateTimeFromLocal).TotalSeconds;
    }
    
    
    /// <summary>
    /// Returns 0 when nothing has been stored, since the stored default is zero ticks.
    /// </summary>
    public double GetTotalSecondsFromLastRunByRemoteTime()
    {
        DateTime dateTimeFromRemote = LoadLastRunDateTimeFromRemote();
        if (dateTimeFromRemote.Ticks == 0)
            return 0d;
        
        return  PlayfabManager.Instance.ServerTime.Subtract(dateTimeFromRemote).TotalSeconds;
    }
    
    
    
    
    
    
    public void ChceckTimeWithServer()
    {
	    StartCoroutine(GetTime(TestCallBack));
    }

    
    /// <summary>
    /// Compares the fetched time with server time in absolute hours, shows the difference on the
    /// test display when present, and reports a cheat above 25 hours.
    /// </summary>
    public   void TestCallBack(DateTime dateTime)
    {
	    double diffTime = Math.Abs(dateTime.Subtract(PlayfabManager.Instance.ServerTime).TotalHours);
	    
	    if(TestGameTimeManager.instance != null && TestGameTimeManager.instance.ServerTime!=null)
		    TestGameTimeManager.instance.ServerTime.text = diffTime.ToString();
	    
	    if (diffTime >25f)
	    {
		    CheatsDetectorsManager.LocalDateTimeCheaterDetected();
	    }

    }


    /// <summary>
    /// Calls back only with a non-empty response, and the request is disposed when the using block
    /// ends.
    /// </summary>
    static IEnumerator GetTime(Action<DateTime> callback)
    {
	    using (WWW request = new WWW(SERVER_URI))
	    {
		    yield return request;
		    if (!string.IsNullOrEmpty(request.text) && callback!=null)
		    {
			    callback(DateTime.Parse(request.text));
		    }
	    }
    }
}
