/*
 * Works out idle earnings. SaveOpponentInfo stores the server time, opponent gear score and soft
 * reward in one prefs string "time|gearScore|soft". GetOfflineSoft later turns the elapsed seconds
 * into soft currency using those values, the player's gear score and bonuses. AddOfflineSoft
 * offers the popup after at least 600 seconds away with tutorials done, and otherwise credits the
 * amount directly.
 */
using System;
using UnityEngine;

public class AddSoftFromOff
{
    private const string prefsKey = "ApplicationOffData";
    /// <summary>
    /// Seconds away (ten minutes) needed before the popup is offered.
    /// </summary>
    private const float timeSinceQuit = 600;

    public static void SaveOpponentInfo() 
    {

        OpponentController oppo = OpponentsController.Instance.opponents[0];
        Opponent o = oppo.opponent;
        // A boss is replaced by the last defeated opponent, so its values drive idle income.
        if (o.type == OpponentType.Boss)
            o = StagesManager.GetLastDefeatedOpponent();
        string gs = o.gearScore.GetSaveFormat();
        BigNumber soft = o.rewardSoft;
        string softText = soft.GetSaveFormat();
        string finalString = string.Format("{0}|{1}|{2}", PlayfabManager.Instance.ServerTime, gs, softText);
        PlayerPrefsController.SetString(prefsKey, finalString);
    }

    public static void AddOfflineSoft()
    {
        float lostTime = GetTimeSinceExit();

        // Below the threshold, or with either tutorial unfinished, the earnings are added at once
        // with no popup.
        if (lostTime >= timeSinceQuit && TutorialController.tutorialFinished&& TutorialController.GetCardTutorialFinish())
        {
            GUIController.instance.adOffPopup.Show();
        }
        else
        {
            PlayerAmountController.Instance.forceUpdate = true;
            PlayerAmountController.Instance.SoftAmount += GetOfflineSoft();
        }
    }

    public static float GetTimeSinceExit()
    {
        string data = PlayerPrefsController.GetString(prefsKey, string.Empty);
        // Without saved data the time away is 0.
        if (!string.IsNullOrEmpty(data))
        {
            string[] parts = data.Split(new char[] { '|' });
            DateTime time = DateTime.Parse(parts[0]);
            return (float)(PlayfabManager.Instance.ServerTime - time).TotalSeconds;
        }
        
        return 0f;
    }

    public static BigNumber GetOfflineSoft()
    {
        string data = PlayerPrefsController.GetString(prefsKey, string.Empty);
        if (!string.IsNullOrEmpty(data))
        {
            string[] parts = data.Split(new char[] { '|' });
            var gearScore = new BigNumber(parts[1]);
            var soft = new BigNumber(parts[2]);

            // Opponent-to-player gear ratio, at least 1.5: one opponent reward is earned per ratio
            // seconds. 600 s at ratio 1.5 gives 400 rewards; at ratio 3 it gives 200.
            float ratio = (float)(gearScore / PlayerGearScoreController.GetTotalGearScore());
            if (ratio < 1.5f)
            {
                ratio = 1.5f;
            }
            float addValue = GetTimeSinceExit();

            float softMultipler = CarManager.Instance.GetBonus(CarBonusType.IdleGold);
            // The car multiplier is floored at 1 so it never lowers earnings.
            if (softMultipler < 1) { softMultipler = 1; }
            
            // The count is truncated before the bonuses apply: 400 × (1 + 0.5) = 600 rewards; the
            // soft bonus fraction is then added on top.
            float sum = (int)(addValue / ratio) * (softMultipler + AscendManager.GetAscendBonusByType(AscendType.BonusWhenIdle));
            BigNumber offlineSoft = soft * sum;
            offlineSoft += offlineSoft * AscendManager.GetSoftBonus();

            return offlineSoft.FloorRoundedValue();
        }
        // No saved data gives zero soft.
        return 0;
    }

    /// <summary>
    /// Preview for a given number of seconds against the current opponent, without the car and
    /// ascend bonuses that GetOfflineSoft applies.
    /// </summary>
    public static string GetOfflineSoftAfterSecounds(float secounds)
    {
        OpponentController oppo = OpponentsController.Instance.opponents[0];
        Opponent o = oppo.opponent;
        if(o.type==OpponentType.Boss)
            o = StagesManager.GetLastDefeatedOpponent();
        BigNumber gearScore = o.gearScore;
        BigNumber soft = o.rewardSoft;

        float ratio = (float)(gearScore / PlayerGearScoreController.GetTotalGearScore());
        if(ratio < 1.5f)
        {
            ratio = 1.5f;
        }

        float sum = (int)(secounds / ratio);
        BigNumber offlineSoft = soft * sum;
        return offlineSoft.GetAmount();
    }
}
