public class AdOffPopup : AdPopup, IClose
{
    public override void ShowAd()
    {
        // The base ShowAd may close without showing anything when no video is cached. Reward is
        // then still subscribed, and any later special reward would trigger it.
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

    /// <summary>
    /// Unsubscribes itself first so each ad pays out once: the stored offline soft doubled, plus
    /// three collect.
    /// </summary>
    private void Reward()
    {
        AdManager.SpecialReward -= Reward;

        PlayerAmountController.Instance.CollectAmount += 3;
        PlayerAmountController.Instance.forceUpdate = true;
        PlayerAmountController.Instance.SoftAmount += AddSoftFromOff.GetOfflineSoft() * 2;
    }
}
