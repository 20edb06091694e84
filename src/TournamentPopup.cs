/*
 * Base class for tournament popups. Init stores the tournament and the real time of opening, adds
 * the popup to the GUI back queue and restarts the countdown coroutine. The countdown redraws a
 * localized label every frame. When time runs out it calls EntTimeAction, which by default closes
 * the popup and reinitializes TournamentManager.
 */
using System;
using System.Collections.Generic;
using MIVEFEN.PlayFabPhotonPlugin;
using UnityEngine;

public class TournamentPopup : MonoBehaviour, IClose
{
	public LocalizedLabel timeText;
	protected Tournament	tournament;
	private float startTime;
	private Coroutine updateTimeRoutine;

	protected void Init(Tournament tournament, float timeToEnd, bool showTime = true)
	{
		GUIController.instance.AddToBackQueue(gameObject);
		this.tournament = tournament;
		// Real time ignores timeScale, so the countdown keeps running while the game is paused.
		startTime = Time.realtimeSinceStartup;
		if (showTime)
		{
			if (updateTimeRoutine != null)
			{
				StopCoroutine(updateTimeRoutine);
			}
			updateTimeRoutine = StartCoroutine(UpdateTime(timeToEnd));
		}
	}

	protected virtual string TimeTextId
	{
		get
		{
			return string.Empty;
		}
	}

	protected List<Reward> GetRewards(int value)
	{
		return tournament.GetRewards(value);
	}

	protected virtual void EntTimeAction()
	{
		Close();
		TournamentManager.Init();
	}

    public void Close()
	{
		GUIController.instance.RemoveFromBakcQueue();
		StopCoroutine("UpdateTime");
		gameObject.SetActive(false);
	}

	System.Collections.IEnumerator UpdateTime(float timeToEnd)
	{
		float timeDelta = Time.realtimeSinceStartup - startTime;
		while (timeDelta < timeToEnd)
		{
			// Seconds are truncated and hours are totals rather than modulo 24, so 90,061 seconds
			// left shows as 25:01:01.
			TimeSpan time = new TimeSpan(0, 0, (int)(timeToEnd - timeDelta));

			string leftTimeText = " ";
			int hours = (int)time.TotalHours;
			if (hours < 10)
			{
				leftTimeText += "0";
			}
			leftTimeText += hours;
			leftTimeText += ":";
			if (time.Minutes < 10)
			{
				leftTimeText += "0";
			}
			leftTimeText += time.Minutes;
			leftTimeText += ":";
			if (time.Seconds < 10)
			{
				leftTimeText += "0";
			}
			leftTimeText += time.Seconds;
			timeText.Refresh(TimeTextId);
			timeText.text += leftTimeText;
			yield return null;
			timeDelta = Time.realtimeSinceStartup - startTime;
		}
		EntTimeAction();
	}
}
