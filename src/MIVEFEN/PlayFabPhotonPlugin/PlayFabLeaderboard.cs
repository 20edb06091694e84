/*
 * Sorts leaderboard entries by score, highest first, and defines serializable archive types. A
 * LeaderboardArchive holds iterations, each holding per-user entries. UserLeaderboardData.Copy
 * duplicates an entry field by field.
 */
using System;
using System.Collections.Generic;

namespace MIVEFEN.PlayFabPhotonPlugin
{
	internal class UserLeaderboardDataComparer : IComparer<UserLeaderboardData>
	{
		/// <summary>
		/// Descending order: values 7 and 3 give -1, so 7 comes first; equal values give 0, and
		/// their relative order is left to the sorting algorithm.
		/// </summary>
		public int Compare(UserLeaderboardData x, UserLeaderboardData y)
		{
			if (x.value > y.value)
			{
				return -1;
			}
			if (x.value < y.value)
			{
				return 1;
			}
			return 0;
		}
	}
}
//------------------------------------------------------------------------
namespace MIVEFEN.PlayFabPhotonPlugin
{
	[Serializable]
	public class LeaderboardArchive
	{
		public string leaderboardId;
		public bool unique;
		public List<IterationArchive> iterationList = new List<IterationArchive> ();
	}

	[Serializable]
	public class IterationArchive
	{
		public ErrorType errorType;
		public int leaderboardeIteration = 0;
		public string playerID;
		public List<UserLeaderboardData> userList = new List<UserLeaderboardData> ();
	}

	[Serializable]
	public struct UserLeaderboardData
	{
		public string playFabId;
		public string displayName;
		public double value;
		public int position;

		public static UserLeaderboardData Copy(UserLeaderboardData data)
		{
			return new UserLeaderboardData ()
			{ 
				playFabId = data.playFabId,
				displayName = data.displayName,
				value = data.value,
				position = data.position
			};
		}
	}
}
