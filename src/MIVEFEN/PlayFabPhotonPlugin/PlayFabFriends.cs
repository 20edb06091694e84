using System;
using System.Collections;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    public static class PlayFabFriends
    {
        static NameSortType nameSortType = NameSortType.DisplayName;
        static bool sortAscending = false;
        static string sortLeaderboard = string.Empty;
        static string sortData = string.Empty;
        static bool forceUpdate = false;
        static float time = 0;
        static List<FriendData> friendList = new List<FriendData>();


        //Log text with Friend tag
        static void Log(string text)
        {
            PlayFabHelper.Log(text, ScriptType.PlayFabFriends );
        }

        //Called from the SortByName function to sort lists by name
        static int SortByName(FriendData friend1, FriendData friend2)
        {
            int result = 0;
            switch (nameSortType)
            {
                case NameSortType.Username:
                    // A null name sorts before any set name; the CompareTo on a non-null name
                    // already puts it after a null second name.
                    if (friend1.username != null)
                        result = friend1.username.CompareTo(friend2.username);
                    else
                    if (friend2.username != null)
                        result = -1;
                    else
                        result = 0;
                    break;
                case NameSortType.DisplayName:
                    if (friend1.displayName != null)
                        result = friend1.displayName.CompareTo(friend2.displayName);
                    else
                    if (friend2.displayName != null)
                        result = -1;
                    else
                        result = 0;
                    break;
                case NameSortType.FacebookFullName:
                    // Unlike the other cases, this one has no null check on the full name.
                    result = friend1.facebookData.fullName.CompareTo(friend2.facebookData.fullName);
                    break;
            }
            // Sorting descending just flips the sign of the result, so the same compare serves
            // both orders.
            if (sortAscending == false) result *= -1;
            return result;
        }

		//Called from SortByLearderboard to sort friends based on a learderboard
		static int SortByLeaderboard(FriendData friend1, FriendData friend2)
		{
			int result = 0;
			// If both friends have a score for this leaderboard they are compared on it; one who
			// has no score is placed before one who does.
			if (string.IsNullOrEmpty(sortLeaderboard) == false)
			{
				//Both has the key, compare results
				if (friend1.leaderboards.ContainsKey(sortLeaderboard) && friend2.leaderboards.ContainsKey(sortLeaderboard))
				{
					if (friend1.leaderboards[sortLeaderboard] > friend2.leaderboards[sortLeaderboard])
						result = 1;
					else if (friend1.leaderboards[sortLeaderboard] < friend2.leaderboards[sortLeaderboard])
						result = -1;
					else
						result = 0;
				}
				//Only one of them has the key, place it first
				else if (friend2.leaderboards.ContainsKey(sortLeaderboard))
					result = -1;
				else if (friend1.leaderboards.ContainsKey(sortLeaderboard))
					result = 1;
				else
					result = 0;
			}
			if (sortAscending == false) result *= -1;
			return result;
		}

		//Called every few minutes to update the list with facebook friends
		static IEnumerator UpdateFriends(float updateIntervalInMinutes,  List<string> leaderboardList, List<string> dataKeyList)
        {
            while (true)
            {
                if (time <= 0f || forceUpdate)
                {
                    // Runs in the same frame as the check; the reset below then waits a full
                    // interval, e.g. 5 minutes gives 300 seconds.
                    UpdateFriends(leaderboardList, dataKeyList);
                    // A force request made before the server answers is cleared here, so it only
                    // restarts the countdown.
                    forceUpdate = false;
                    time = updateIntervalInMinutes * 60f;
                }
                else
                {
                    // Counts down only while the game is running frames, so the interval stretches
                    // while the app is paused.
                    time -= Time.deltaTime;
                    // Yields only in this branch: after an update the loop checks again at once,
                    // sees the fresh timer and falls through to the wait.
                    yield return null;
                }
            }
        }

        //Calls a CloudScript to get the facebook friends
        static void UpdateFriends(List<string> leaderboardList, List<string> dataKeyList)
        {
            Log("UpdateFriends");
            var parameters = new Dictionary<string, object>();
            if (leaderboardList != null && leaderboardList.Count > 0)
                parameters.Add("Leaderboards", leaderboardList);
            if (dataKeyList != null && dataKeyList.Count > 0)
                parameters.Add("DataKeys", dataKeyList);
            PlayFabHelper.ExecuteCloudScript(
                "GetFacebookFriends",
                parameters,
                GetFacebookFriendsSuccess,
                GetFacebookFriendsFail,
                new object[2] { leaderboardList, dataKeyList },
                PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabFriends) ? (int?)PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabFriends] : null
                );
        }

        //Used when cloudscript returns successfully
        static void GetFacebookFriendsSuccess(object value, object customData)
        {
            Log("GetFacebookFriendsSuccess - " + (value == null ? string.Empty : value.ToString()));
            // Reads value.ToString() even when the log above allowed for a null value.
            var result = LitJson.JsonMapper.ToObject<FacebookFriendsResult>(value.ToString());
            List<FriendData> newFriendList;
            if (result.friendList != null)
                newFriendList = result.friendList;
            else
                newFriendList = new List<FriendData>();
            object[] customValues = (object[])customData;
            // Only results carrying the two-list custom data go on to fetch more data or avatars;
            // anything else is dropped.
            if( customValues!= null && customValues.Length == 2 )
            {
                List<string> leaderboardList = (List<string>)customValues[0];
                List<string> dataKeyList = (List<string>)customValues[1];
                // One call per friend for each kind of data asked for, e.g. 10 friends with
                // leaderboards and data keys need 20 calls.
                int expectedApiCount = 0;
                if (leaderboardList != null && leaderboardList.Count > 0)
                    expectedApiCount += newFriendList.Count;
                if (dataKeyList != null && dataKeyList.Count > 0)
                    expectedApiCount += newFriendList.Count;
                // When the server has made fewer calls than needed, it is called again with its
                // running count and the partial list, and this same handler takes the reply,
                // looping until the count is reached.
                if (result.apiCallCount < expectedApiCount)
                {
                    var parameters = new Dictionary<string, object>();
                    parameters.Add("ApiCallCount", result.apiCallCount);
                    parameters.Add("FacebookFriends", newFriendList);
                    if (leaderboardList != null && leaderboardList.Count > 0)
                        parameters.Add("Leaderboards", leaderboardList);
                    if (dataKeyList != null && dataKeyList.Count > 0)
                        parameters.Add("DataKeys", dataKeyList);
                    PlayFabHelper.ExecuteCloudScript(
                    "GetFacebookFriendsData",
                    parameters,
                    GetFacebookFriendsSuccess,
                    GetFacebookFriendsFail,
                    new object[2] { leaderboardList, dataKeyList },
                    PlayFabHelper.cloudScriptVersions.ContainsKey(ScriptType.PlayFabFriends) ? (int?)PlayFabHelper.cloudScriptVersions[ScriptType.PlayFabFriends] : null
                    );
                }
                else
                    PlayFabHelper.PlayFabController.StartCoroutine(GetAvatars(newFriendList));
            }
        }
        
        //Goes through the friendlist and downloadsthe avatar from facebook
        static IEnumerator GetAvatars(List<FriendData> list)
        {
            Log("GetAvatars");
            // Pictures are fetched one at a time, each waiting for the last to finish.
            for (int i = 0; i < list.Count; i++)
            {
                string url = "http://graph.facebook.com/" + list[i].facebookData.facebookID + "/picture?type=square";
                WWW www = new WWW(url);
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    // FriendData is copied, changed and written back, so the new avatar stays in
                    // the list.
                    FriendData data = list[i];
                    data.avatar = www.texture;
                    list[i] = data;
                }
            }
            // Swapped in whole, so readers see either the old list or the finished new one.
            friendList  = list;
        }

        //Used when cloudscript returns with a fail
        static void GetFacebookFriendsFail(ErrorType errorType, string msg, object customData)
        {
            // Only logs; the current list stays and the next timed update tries again.
            Log("GetFacebookFriendsFail - " + errorType.ToString() +((string.IsNullOrEmpty(msg) == false) ? ", "+ msg : string.Empty));
        }

        //Starts the periodic update of the friend list
        public static void Init( float updateIntervalInMinutes,   List<string> leaderboardList, List<string> dataKeyList)
        {
            Log("Init: updateIntervalInMinutes - " + updateIntervalInMinutes);
            // Each call starts one more loop, each keeping its own interval against the shared
            // timer and flag.
            PlayFabHelper.PlayFabController.StartCoroutine(UpdateFriends(updateIntervalInMinutes, leaderboardList, dataKeyList));
        }

        /// <summary>
        /// Forces an update of the friend list
        /// </summary>
        public static void ForceUpdate()
        {
            // Read by the update loop on its next frame instead of calling the server here.
            forceUpdate = true;
        }

        //Number of friends in the list
        public static int FirendCount
        {
            get { return friendList.Count; }
        }

        /// <summary>
        /// Gets a friend from the list
        /// </summary>
        /// <param name="index">The index of the friend</param>
        /// <returns>with the index</returns>
        public static FriendData GetFriend(int index)
        {
            Log("GetFriend");
            // An index out of range gives a default FriendData, never an exception.
            if (index >= 0 && index < friendList.Count)
                return friendList[index];
            else
                return new FriendData();
        }


        /// <summary>
        /// Sorts the friend list by the given type and order
        /// </summary>
        /// <param name="type">Sort type: username, display name, full name</param>
        /// <param name="ascending">The list will be sorted based on the type in an ascending order</param>
		public static void SortByName(NameSortType type, bool ascending)
        {
            Log("SortByName: type - " + type);
            sortAscending = ascending;
            nameSortType = type;
            // Sort reads nameSortType and sortAscending, so they must be set before it runs.
            friendList.Sort(SortByName);
        }

		/// <summary>
		/// Sorts the friend list by the given leaderboard and order
		/// </summary>
		/// <param name="leaderboardName">Sorts based on the value of this leaderboard</param>
		/// <param name="ascending">The list will be sort in an ascending order</param>
		public static void SortByLeaderboard(string leaderboardName, bool ascending)
		{
			Log("SortByLeaderboard: leaderboardName - " + leaderboardName);
			sortAscending = ascending;
			sortLeaderboard = leaderboardName;
			// An empty leaderboard name makes every friend compare equal.
			friendList.Sort(SortByLeaderboard);
		}

        /// <summary>
        /// Sorts the list based of data values
        /// </summary>
        /// <param name="dataCompare">The function which compares the data of two friends</param>
        public static void SortByData(Comparison<FriendData> dataCompare)
        {
            Log("SortByData");
            if (dataCompare != null)
                friendList.Sort(dataCompare);
        }


        [System.Serializable]
        struct FacebookFriendsResult
        {
            public List<FriendData> friendList;
            /// <summary>
            /// The server's running count of calls made; it is checked against the expected number
            /// of calls.
            /// </summary>
            public int apiCallCount;
        }
    }
}
