/*
 * Rewarded-video offer popup. Show adds it to the back queue, blurs the background, and draws the
 * watched-video count out of five and the current reward. ShowAd plays a cached video at most once
 * per Show, subscribing AfterRewardedVideo, which unsubscribes itself and closes the popup.
 * Subclasses override ShowAd and SetReward.
 */
using MIVEFEN.Ads;
using UnityEngine;
using UnityEngine.UI;

public class AdPopup : MonoBehaviour, IClose
{
    public float progressBarMaxSize;
    public RectTransform progressBar;
    public Text progressBarText;
    public Image skillIcon;
    public Image cashIcon;
    public TextManager rewardText;
    public GameObject loadingBlend;

    /// <summary>
    /// Reset by Show and cleared when a video starts, so a second tap during playback does nothing.
    /// </summary>
    private bool canTap = true;

    public void Show()
    {
        GUIController.instance.AddToBackQueue(gameObject);
        GameController.Instance.addBlurOnWindow();
        gameObject.SetActive(true);
        SetProgressBar();
        SetReward();
        canTap = true;
    }

    public void Close()
    {
        GUIController.instance.RemoveFromBakcQueue();
        GameController.Instance.removeBlurOnWindow();
        gameObject.SetActive(false);
    }
   
    public virtual void ShowAd()
    {
        if (canTap)
        {
            if (AdManager.Instance.IsRewardedVideoCached())
            {
                AdManager.RewardedVideoClosedEvent += AfterRewardedVideo;
                canTap = false;
                AdManager.Instance.TryShowRewardedVideo();
                loadingBlend.SetActive(true);
            }
            else
            {
                // With no cached video the popup just closes.
                Close();
            }
        }
    }

    private void AfterRewardedVideo(bool data)
    {
        AdManager.RewardedVideoClosedEvent -= AfterRewardedVideo;
        loadingBlend.SetActive(false);

        // Skips Close if the popup is already hidden, so the back queue and blur aren't removed
        // twice.
        if (gameObject.activeSelf)
        {
            Close();
        }
    }

    private void SetProgressBar()
    {
        // Three watched videos give 0.6, a bar 60% of the max width, and the text "3/5".
        float percent = AdManager.VideoAds / 5f;
        progressBar.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, progressBarMaxSize * percent);
        progressBarText.text = string.Format("{0}/5", AdManager.VideoAds);
    }

    protected virtual void SetReward()
    {
        skillIcon.gameObject.SetActive(false);

        RewardData reward = AdRewardController.Instance.currentReward;
        switch (reward.type)
        {
            case RewardType.Soft:
                // A soft reward is the first opponent's reward multiplied by the reward amount.
                OpponentController oppo = OpponentsController.Instance.opponents[0];
                var softValue = GameManager.RewardForOpponent(oppo.opponent) * reward.amount;
                rewardText.SetText(softValue.GetAmount(), IconIndex.Cash);
                cashIcon.sprite = SpriteHolder.instance.iconCash;
                break;
            case RewardType.Hard:
                rewardText.SetText(reward.amount.ToString(), IconIndex.Premium);
                cashIcon.sprite = SpriteHolder.instance.iconPremium;
                break;
            // RandomCard and CardPack leave the text and icon unchanged.
            case RewardType.RandomCard:
                break;
            case RewardType.Collect:
                rewardText.SetText(reward.amount.ToString(), IconIndex.Collect);
                cashIcon.sprite = SpriteHolder.instance.iconCollect;
                break;
            case RewardType.CardPack:
                break;
            case RewardType.Skill5:
                cashIcon.sprite = SpriteHolder.instance.skillIcons[(int)SkillType.Gold];
                rewardText.SetText(LocalizationManager.GetText("skills_skill_bonus_title_5"));
                break;
            case RewardType.Skill1:
                cashIcon.sprite = SpriteHolder.instance.skillIcons[(int)SkillType.Nitro];
                rewardText.SetText(LocalizationManager.GetText("skills_skill_bonus_title_1"));
                break;
        }
    }
}
