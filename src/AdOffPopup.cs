/// <summary>
/// Offline-earnings popup: SetReward shows the soft currency gathered while away and Collect adds
/// it once. Watching a rewarded video instead grants twice that amount plus three collect through
/// Reward.
/// </summary>
public class AdOffPopup : AdPopup, IClose
{
    public override void ShowAd()
    {
        // Reward is subscribed once, and only when a video will play: with none cached the base
        // ShowAd just closes.
        AdManager.SpecialReward -= Reward;
        if (AdManager.Instance.IsRewardedVideoCached())
            AdManager.SpecialReward += Reward;
        base.ShowAd();
    }

    public void Collect()
    {
        PlayerAmountController.Instance.forceUpdate = true;
        PlayerAmountController.Instance.SoftAmount += AddSoftFromOff.GetOfflineSoft();
        Close();
    }

    protected override void SetReward()
    {
        BigNumber offlineAdd = new BigNumber(AddSoftFromOff.GetOfflineSoft());
        rewardText.SetText("+" + offlineAdd.GetAmount());
    }

    private void Reward()
    {
        AdManager.SpecialReward -= Reward;

        // Unsubscribes first so a later SpecialReward event doesn't pay out again.
        PlayerAmountController.Instance.CollectAmount += 3;
        PlayerAmountController.Instance.forceUpdate = true;
        PlayerAmountController.Instance.SoftAmount += AddSoftFromOff.GetOfflineSoft() * 2;
    }
}
