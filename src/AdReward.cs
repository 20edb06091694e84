/*
 * Loads reward tables for collected items and hands out random rewards from them. Load reads two
 * tables once, trying the remote copy first and the bundled copy as fallback. It sends the first
 * table to ParseRewards and the second to ParseRewardsSession, by their position in contentName.
 * ParseRewards sorts rows into a normal pool and an ad pool, while ParseRewardsSession groups rows
 * under session numbers. GetNormalReward and GetRandomReward pick with replacement, whereas
 * GetReward removes the reward it returns from that session's list.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public struct RewardData
{
    public RewardType type;
    public float amount;

    /// <summary>
    /// Maps a table string to a RewardType. An unrecognised string leaves type unchanged, which on
    /// a freshly created RewardData is the enum's default value.
    /// </summary>
    public void ParseType(string type)
    {
        switch (type)
        {
            case "soft":
                this.type = RewardType.Soft;
                break;
            case "hard":
                this.type = RewardType.Hard;
                break;
            case "randomCard":
                this.type = RewardType.RandomCard;
                break;
            case "collect":
                this.type = RewardType.Collect;
                break;
            case "cardPack":
                this.type = RewardType.CardPack;
                break;
            case "skill5":
                this.type = RewardType.Skill5;
                break;
            case "skill1":
                this.type = RewardType.Skill1;
                break;
            case "multipler":
                this.type = RewardType.CashMultipler;
                break;
        }
    }
}

[Serializable]
public class SessionRewardData
{
    public int session;
    public List<RewardData> rewardsList = new List<RewardData>();
}

public class AdRewardContainer
{
    static AdRewardContainer instance;
    /// <summary>
    /// Table names in load order. The index of each name decides which parser ParseData calls.
    /// </summary>
    List<string> contentName;

    /// <summary>
    /// Set once both tables are parsed, so a second Load call does not append duplicate rewards.
    /// </summary>
    bool init = false;

    List<RewardData> forAd;
    List<RewardData> forNormal;
    List<SessionRewardData> forSession;

    AdRewardContainer()
    {
        init = false;
        contentName = new List<string>();
        contentName.Add("collect_item_rewards");
        contentName.Add("collect_item_rewards_session");
        forAd = new List<RewardData>();
        forNormal = new List<RewardData>();
        forSession = new List<SessionRewardData>();
    }

    public static AdRewardContainer Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AdRewardContainer();
            }
            return instance;
        }
    }

    /// <summary>
    /// Column 1 is the type and column 2 the amount. An empty amount stays 0. float.Parse uses the
    /// invariant culture's number format.
    /// </summary>
    RewardData ParseReward(string[] data)
    {
         RewardData result = new RewardData();
         result.ParseType(data[1]);
         if (!String.IsNullOrEmpty(data[2]))
         {
            result.amount = float.Parse(data[2], System.Globalization.CultureInfo.InvariantCulture);
         }
         return result;
    }

    void ParseRewards(string[] data)
    {
        for(int i = 1; i < data.Length; i++)
        {
            string[] rewardData = data[i].Split('\t');
            RewardData reward = ParseReward(rewardData);
            if(rewardData[3] == "0")
            {
                forNormal.Add(reward);
            } else if(rewardData[3] == "1")
            {
                forAd.Add(reward);
            }
        }
    }

    void ParseRewardsSession(string[] data)
    {
        for (int i = 1; i < data.Length; i++)
        {
            string[] rewardData = data[i].Split('\t');
            RewardData reward = ParseReward(rewardData);
            // Column 3 lists session numbers separated by semicolons, so "2;5" files the same
            // reward under sessions 2 and 5. Empty parts, such as one after a trailing semicolon,
            // are skipped, and a non-numeric part makes int.Parse throw.
            string[] sessions = rewardData[3].Split(';');
            for(int s = 0; s < sessions.Length; s++)
            {
                if(!string.IsNullOrEmpty(sessions[s]))
                {
                    int session = int.Parse(sessions[s]);
                    bool found = false;
                    for(int l = 0; l < forSession.Count; l++)
                    {
                        if(forSession[l].session == session)
                        {
                            forSession[l].rewardsList.Add(reward);
                            found = true;
                        }
                    }
                    // A session gets a new entry only when none matches, so each session number
                    // has at most one SessionRewardData.
                    if(!found)
                    {
                        SessionRewardData sessionData = new SessionRewardData();
                        sessionData.session = session;
                        sessionData.rewardsList.Add(reward);
                        forSession.Add(sessionData);
                    }
                }
            }
        }
    }

    void ParseData(int type, string[] data)
    {
        switch(type)
        {
            case 0:
                ParseRewards(data);
                break;
            case 1:
                ParseRewardsSession(data);
                break;
        }
    }

    public void Load()
    {
        if(!init)
        {
            for(int i = 0; i < contentName.Count; i++)
            {
                string[] data = Load(contentName[i]);
                ParseData(i, data);
            }
            init = true;
        }
    }

    string[] Load(string content)
    {
        string data = ContentManager.LoadContentRemote(content);
        if(data == null || data == string.Empty)
        {
            data = ContentManager.LoadContent(content);
        }
        // Splitting on both CR and LF with empty entries removed handles either line ending and
        // drops blank lines.
        string[] lines = data.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
        return lines;
    }

    /// <summary>
    /// Unity's integer Random.Range excludes max, giving an index from 0 to max - 1.
    /// </summary>
    int GetRewardIndex(int max)
    {
        return UnityEngine.Random.Range(0, max);
    }

    /// <summary>
    /// True only when the session has an entry and at least one reward is still in it, since
    /// GetReward removes what it hands out.
    /// </summary>
    public bool SessionRewardAvabile(int session)
    {
        for (int i = 0; i < forSession.Count; i++)
        {
            if (forSession[i].session == session)
            {
                return forSession[i].rewardsList.Count > 0;
            }
        }
        return false;
    }
    
    public RewardData GetRandomReward()
    {
        return forAd[GetRewardIndex(forAd.Count)];
    }

    /// <summary>
    /// Number of distinct session entries, not the highest session number.
    /// </summary>
    public int GetSessions()
    {
        return forSession.Count;
    }

    /// <summary>
    /// Draws a random reward for the session and removes it, so repeated calls draw from what is
    /// left. A session with no entry falls back to a random ad reward.
    /// </summary>
    public RewardData GetReward(int session)
    {
        for(int i = 0; i < forSession.Count; i++)
        {
            if(forSession[i].session == session)
            {
                int rewardIndex = GetRewardIndex(forSession[i].rewardsList.Count);
                RewardData reward = forSession[i].rewardsList[rewardIndex];
                forSession[i].rewardsList.RemoveAt(rewardIndex);
                return reward;
            }
        }
        return forAd[GetRewardIndex(forAd.Count)];
    }

    public RewardData GetNormalReward()
    {
        return forNormal[GetRewardIndex(forNormal.Count)];
    }
}
