/*
 * Data shapes shared by the plug-in's scripts: login, account and link details tagged with an
 * AccountType, friend and Facebook records, tournaments with their reward tables, and guild
 * entries. Each link data struct reports a fixed AccountType through Type, so code that holds a
 * LinkData can branch on it. Tournament is the only type with logic: it picks rewards by range
 * first and then by place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    /// <summary>
    /// Implementations report which account kind they describe; AccountInfo and LinkData follow the
    /// same pattern.
    /// </summary>
    public interface LoginData
    {
        AccountType Type { get; }
    }

    public interface AccountInfo
    {
        AccountType Type { get; }
    }

    public interface LinkData
    {
        AccountType Type { get; }
    }

    public struct GameCenterLinkData : LinkData
    {
        public string gameCenterId;

        public AccountType Type { get { return AccountType.GameCenter; } }
    }

    public struct GoogleAccountLinkData : LinkData
    {
        public string accessToken;

        public AccountType Type { get { return AccountType.GoogleAccount; } }
    }

    public struct IOSDeviceLinkData : LinkData
    {
        public string deviceId;

        public AccountType Type { get { return AccountType.IOSDeviceID; } }
    }

    public struct KongregateLinkData : LinkData
    {
        /// <summary>
        /// Linking this account kind takes both the id and its auth ticket.
        /// </summary>
        public string kongregateID, authTicket;

        public AccountType Type { get { return AccountType.Kongregate; } }
    }

    public struct SteamLinkData : LinkData
    {
        public string steamTicket;

        public AccountType Type { get { return AccountType.Steam; } }
    }

    public class UserData
    {
        public string displayName;
        public List<AccountInfo> accountInfoList;
    }

    public struct FacebookUserData
    {
        public string facebookID;
        public string fullName;
        public Dictionary<string, string> data;
    }

    [Serializable]
    public struct FacebookUserPokerData
    {
        public string facebookID;
        public string playfabID;
        public string avatarId;
        public string bestTrophie;
        public string soft;
        public int lv;
    }

    [Serializable]
    public class FacebookUserPokerDataList
    {
        public List<FacebookUserPokerData> userList;
        public List<string> userWithoutDataList;
    }

    public struct FriendData
    {
        public string username;
        public string displayName;
        public FacebookUserData facebookData;
        public Dictionary<string, int> leaderboards;
        public Dictionary<string, string> data;
        public Texture2D avatar;
    }

    [Serializable]
    public struct Prize
    {
        public string name;
        public int count;
    }

    // The prizes for places placeFrom to placeTo (zero-based) among players of range rangeFrom to rangeTo.
    [Serializable]
    public struct Reward
    {
        public int rangeFrom, rangeTo;
        public int placeFrom, placeTo;
        public List<Prize> prizes;
    }

    public class Tournament
    {
        public string name;
        public string competitionKey;
        public bool rewarded;
        public double value;
        public float rangeValue;
        public DateTime? joinEndDate, endDate;
        public float? timeToJoinEnd, timeToEnd;
        public float timeToNextTournament;
        public List<Reward> rewards;

        /// <summary>
        /// The int parameter hides the float field of the same name, and only the argument is
        /// compared. Both bounds are inclusive: a row with rangeFrom 0 and rangeTo 10 matches
        /// rangeValue 0 through 10. The matches keep their list order.
        /// </summary>
        public List<Reward> GetRewards(int rangeValue)
        {
            return rewards.FindAll(x => rangeValue >= x.rangeFrom && rangeValue <= x.rangeTo);
        }

        public Reward? GetReward(int rangeValue, int position)
        {
            // The place bounds are inclusive too. Example: if rows for places 0–0 and 0–2 both
            // match position 0, the first in list order is returned.
            List<Reward> placeRewards = GetRewards(rangeValue).FindAll(x => position >= x.placeFrom && position <= x.placeTo);
            // Returns null when no row covers that position in that range.
            return placeRewards.Count > 0 ? placeRewards[0] : (Reward?)null;
        }
    }

    public struct RandomRange
    {
        public int from, to;
    }

    public struct PlayerGuild
    {
        public string name;
        public GuildStatus status;
    }

    [Serializable]
    public struct PlayerGuildData
    {
        public string name;
    }

    public struct GuildShortdData
    {
        public string name;
        public int lv;
        public int exp;
        public bool isOpen;
    }
}
