/*
 * Picks a min and max time for the current session from a table of session-time thresholds:
 * LoadContent fills showData from tab-separated rows, and GetMinMaxTime scans them against
 * Time.time.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public struct TrophyShowData
{
	public float sessionTime;
	public float minTime;
	public float maxTime;
}

public class TrophyController : ContentContainer
{
	#region Singletone

	private static TrophyController instance = null;

	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	public static TrophyController Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new TrophyController ();
			}
			return instance;
		}
	}

	private TrophyController()
	{
		contentName = "collect_item_periods";
		showData = new List<TrophyShowData>();
	}

	#endregion

	private List<TrophyShowData> showData;

	/// <summary>
	/// Loads the content.
	/// </summary>
	/// <param name="count">Count.</param>
	/// <param name="lines">Lines.</param>
	protected override void LoadContent (string[] count, string[] lines)
	{
		// Row 0 is skipped as a header; column 1 is the threshold and column 2 reads "min;max".
		for (int i = 1; i < lines.Length; i++)
		{
			string[] line = lines [i].Split ('\t');
			string[] time = line [2].Split (';');
			TrophyShowData data;
			data.sessionTime = float.Parse (line [1]);
			data.minTime = float.Parse (time[0]);
			data.maxTime = float.Parse (time[1]);
			showData.Add (data);
		}
	}

	public Vector2 GetMinMaxTime()
	{
		Vector2 result;
		result = new Vector2 ();
		float time = Time.time;
		for (int i = 0; i < showData.Count; i++)
		{
			// Each reached threshold overwrites the result, so the last matching row wins; with
			// none, both stay 0.
			if (time >= showData [i].sessionTime)
			{
				result.x = showData [i].minTime;
				result.y = showData [i].maxTime;
			}
		}
		return result;
	}

}
