/*
 * Grants ad rewards: it picks either a session-specific reward or a random one, then applies it to
 * currencies, skills, cards or the cash multiplier. A session counter is stored in
 * PlayerPrefsController. Loading the counter also increments and saves it, so each Init counts as
 * a new session, and BackFromPause takes one step back. GetReward prefers a session reward from
 * AdRewardContainer for the current counter and otherwise draws a random one, redrawing skill
 * rewards the player cannot use. AddReward switches on the reward type and plays the matching GUI
 * animation.
 */
using UnityEngine;

public class AdRewardController
{
    private const string sessionNumberLabel = "Session";

    private static AdRewardController instance;
    private int sessionNumber;

    /// <summary>
    /// A public slot for a chosen reward. Nothing in this class assigns it.
    /// </summary>
    public RewardData currentReward;

    private AdRewardController()
    {
    }

    public static AdRewardController Instance
    {
        get
        {
            if (instance == null)
                instance = new AdRewardController();
            return instance;
        }
    }

    public void Init()
    {
        LoadSessionNumber();
    }

    public int GetSessionNumber()
    {
        return sessionNumber;
    }

    /// <summary>
    /// Reads the stored count, or 0 if none exists, then increments and saves it at once. A first
    /// launch therefore ends at session 1.
    /// </summary>
    public void LoadSessionNumber()
    {
        sessionNumber = PlayerPrefsController.GetInt(sessionNumberLabel, 0);
        SaveSessionNumber();
    }

    /// <summary>
    /// Undoes exactly one SaveSessionNumber increment and saves the result.
    /// </summary>
    public void BackFromPause()
    {
        sessionNumber--;
        PlayerPrefsController.SetInt(sessionNumberLabel, sessionNumber);
    }

    public void SaveSessionNumber()
    {
        sessionNumber++;
        PlayerPrefsController.SetInt(sessionNumberLabel, sessionNumber);
    }

    /// <summary>
    /// softMulti scales only Soft rewards; every other type ignores it.
    /// </summary>
    public void AddReward(RewardData reward, int softMulti = 1)
    {
        switch (reward.type)
        {
            case RewardType.Soft:{
                    // The soft amount is the first opponent's reward times reward.amount times
                    // softMulti, floored before it is added. For example, an opponent reward of
                    // 500 with amount 2 and multiplier 2 adds 2000.
                    PlayerAmountController.Instance.forceUpdate = true;
                    OpponentController opponent = OpponentsController.Instance.opponents[0];
                    BigNumber amnt = GameManager.RewardForOpponent(opponent.opponent) * reward.amount * softMulti;
                    PlayerAmountController.Instance.SoftAmount += amnt.FloorRoundedValue();
                    ProgressBarController.instance.PlayCash();
                    GUIController.instance.TrophyRewardAnimation("Soft reward");
                }
                break;
            case RewardType.Collect:
                PlayerAmountController.Instance.CollectAmount += reward.amount;
                ProgressBarController.instance.PlayCollect();
                GUIController.instance.TrophyRewardAnimation("Collect reward");
                break;
            case RewardType.Hard:
                PlayerAmountController.Instance.PremiumAmount += reward.amount;
                GUIController.instance.TrophyRewardAnimation("Hard reward");                
                GUIController.instance.trophyHardCashAnimation.Play();
                break;
            case RewardType.Skill1:
                GameController.Instance.ActivateSkillFromAd(SkillID.Skill_1);
                GUIController.instance.TrophyRewardAnimation("Skill activated");
                break;
            case RewardType.Skill5:
                GameController.Instance.ActivateSkillFromAd(SkillID.Skill_5);
                GUIController.instance.TrophyRewardAnimation("Skill activated");
                break;
            case RewardType.RandomCard:
                CardManager.Instance.AddRandomCard();
                break;
            case RewardType.CardPack:
                // For card packs, amount holds a box type encoded as a number, not a quantity.
                int boxType = (int)reward.amount;
                GameController.Instance.RotateCarsds((BoxType)boxType, false);
                break;
            case RewardType.CashMultipler:
                // The multiplier's end time is stored as a DateTime string. An empty string means
                // no end time is stored yet.
                string multiTill = PlayerPrefsController.GetString("CashMultiplerTime", string.Empty);
                if (string.IsNullOrEmpty(multiTill))
                {
                    // With no stored end time, the end is set to two hours after the current
                    // server time.
                    PlayerPrefsController.SetString("CashMultiplerTime", PlayfabManager.Instance.ServerTime.AddHours(2).ToString());
                }
                else
                {
                    // An existing end time is pushed out two hours but capped at 24 hours past
                    // server time. An end 23 hours ahead becomes 25 hours ahead and is clamped
                    // back to 24.
                    System.DateTime date = System.DateTime.Parse(multiTill);
                    date = date.AddHours(2);
                    if (date > PlayfabManager.Instance.ServerTime.AddHours(24))
                    {
                        date = PlayfabManager.Instance.ServerTime.AddHours(24);
                    }
                    PlayerPrefsController.SetString("CashMultiplerTime", date.ToString());
                }
                break;
        }
    }

    private RewardData SessionReward()
    {
        RewardData reward = AdRewardContainer.Instance.GetReward(sessionNumber);
        return reward;
    }

    private RewardData RandomAdReward()
    {
        RewardData reward = AdRewardContainer.Instance.GetRandomReward();
        // Redraws while the pick is a skill reward whose skill is below level 1 (index 0 for
        // Skill1, index 4 for Skill5). The loop only ends when a usable reward is drawn.
        while ((reward.type == RewardType.Skill1 && SkillsManager.GetSkillLv(0) < 1) || (reward.type == RewardType.Skill5 && SkillsManager.GetSkillLv(4) < 1))
        {
            reward = AdRewardContainer.Instance.GetRandomReward();
        }
        return reward;
    }

    public RewardData GetReward()
    {
        if (AdRewardContainer.Instance.SessionRewardAvabile(sessionNumber))
            {
            return SessionReward();
        }
        return RandomAdReward();
    }

    public void NormalReward()
    {
        RewardData reward = AdRewardContainer.Instance.GetNormalReward();
        while ((reward.type == RewardType.Skill1 && SkillsManager.GetSkillLv(0) < 1) || (reward.type == RewardType.Skill5 && SkillsManager.GetSkillLv(4) < 1))
        {
            reward = AdRewardContainer.Instance.GetNormalReward();
        }

        // While bonus cash is active, soft rewards from this path are doubled.
        if (GameController.Instance.bonuCashIsActive)
            AddReward(reward, 2);
        else
            AddReward(reward);
    }

    /// <summary>
    /// Returns a multiplier reward with amount 4. AddReward's multiplier branch does not read
    /// amount and always extends the end time by two hours.
    /// </summary>
    public RewardData CashMutiplerReward()
    {
        return new RewardData()
        {
            type = RewardType.CashMultipler,
            amount = 4
        };
    }
}
