/*
 * Shows one day's cell in the daily reward list. Refresh reads the reward type and amount for the
 * public day field from DailyContainer, writes the day label and reward text, picks the icon
 * through SetIcons and hides the claimed indicator. SetRewarded and SetActive then mark the cell.
 * Refresh rewrites the day text and hides the indicator, so they must run after it to stick.
 */
using MIVEFEN;
using UnityEngine;
using UnityEngine.UI;

public class DailyElement : MonoBehaviour {
    public CanvasGroup group;
    public Image indycator, icon;
    public Text dayText, rewardText;

    public int day;
    /// <summary>
    /// Each reward type maps to a fixed slot in SpriteHolder.dailyIcons, from slot 0 to slot 7.
    /// None leaves whatever sprite the icon already had.
    /// </summary>
    private void SetIcons() {
        var type = DailyContainer.Instance.GetRewardType(day);
        switch (type) {
            case DailyRewardType.None:
                break;
            case DailyRewardType.FirstSoft:
                icon.sprite = SpriteHolder.instance.dailyIcons[0];
                break;
            case DailyRewardType.Hard:
                icon.sprite = SpriteHolder.instance.dailyIcons[1];
                break;
            case DailyRewardType.CardPack1:
                icon.sprite = SpriteHolder.instance.dailyIcons[2];
                break;
            case DailyRewardType.RandomBlueprint:
                icon.sprite = SpriteHolder.instance.dailyIcons[3];
                break;
            case DailyRewardType.Soft:
                icon.sprite = SpriteHolder.instance.dailyIcons[4];
                break;
            case DailyRewardType.CardPack2:
                icon.sprite = SpriteHolder.instance.dailyIcons[5];
                break;
            case DailyRewardType.CardPack3:
                icon.sprite = SpriteHolder.instance.dailyIcons[6];
                break;
            case DailyRewardType.CardPack4:
                icon.sprite = SpriteHolder.instance.dailyIcons[7];
                break;
        }
        icon.preserveAspect = true;
    }
    public void Refresh() {
        var rewarType = DailyContainer.Instance.GetRewardType(day);
        dayText.text = "Day " + day;
        // The FirstSoft amount scales with progress: the reward for the first opponent in
        // OpponentsController is multiplied by the day's base reward, so a base of 2 shows twice
        // the opponent reward, formatted with GetAmount.
        if (rewarType == DailyRewardType.FirstSoft) {
            var opponent =
                PerkRewards.RewardForOpponent(OpponentsController.Instance.opponents[0].opponent);
            var reward = opponent * DailyContainer.Instance.GetReward(day);
            rewardText.text = reward.GetAmount();
        }
        else {
            rewardText.text = DailyContainer.Instance.GetReward(day).ToString();
        }
        SetIcons();
        indycator.gameObject.SetActive(false);
    }
    /// <summary>
    /// Dims the whole cell to half opacity and shows the indicator. A later Refresh hides the
    /// indicator again but leaves the alpha at 0.5.
    /// </summary>
    public void SetRewarded() {
        group.alpha = 0.5f;
        indycator.gameObject.SetActive(true);
    }
    public void SetActive() {
        dayText.text = "Active";
    }

}
