/*
 * Shows the end-of-tournament result and pays out its reward. Show pushes the popup onto the back
 * queue, starts both menu animations, stores the zero-based position and the reward, and draws
 * them. ClaimReward credits each prize, tells TournamentManager the player was rewarded and then
 * closes, which pops the back queue and stops the animations.
 */
using MIVEFEN;
using MIVEFEN.PlayFabPhotonPlugin;
using UnityEngine;
using UnityEngine.UI;

public class FinishTournamentPopup : MonoBehaviour, IClose {
    public TournamentRewardView rewardView;
    public Image positionImage;
    public Text positionText;
    public MenuAnimPrefabTournamentRaceTunelScript tunelAnim;
    public MenuAnimTournamentRaceScript raceAnim;
    private int position;
    private Reward reward;
    
    public void Show(int position, Reward reward) {
        GUIController.instance.AddToBackQueue(gameObject);
        tunelAnim.activateAnim(true);
        raceAnim.activateAnim(true);
        gameObject.SetActive(true);
        this.position = position;
        this.reward = reward;
        UpdateWindow();
    }

    private void UpdateWindow() {
        // Positions are zero-based. Positions 0 to 2 get the medal sprites with the text hidden,
        // and any other position gets the plain icon with position plus one followed by th, so
        // position 3 shows 4th.
        switch (position) {
            case 0:
                positionImage.sprite = GUIController.instance.firstPlaceIcon;
                positionText.gameObject.SetActive(false);
                break;
            case 1:
                positionImage.sprite = GUIController.instance.secondPlaceIcon;
                positionText.gameObject.SetActive(false);
                break;
            case 2:
                positionImage.sprite = GUIController.instance.thirdPlaceIcon;
                positionText.gameObject.SetActive(false);
                break;
            default:
                positionImage.sprite = GUIController.instance.textPlaceIcon;
                positionText.gameObject.SetActive(true);
                var text = (position + 1).ToString();
                text += "th";
                positionText.text = text;
                break;
        }
        
        rewardView.SetReward(reward);
    }

    public void Close() {
        GUIController.instance.RemoveFromBakcQueue();
        raceAnim.deactivateAnim();
        tunelAnim.deactivateAnim();
        gameObject.SetActive(false);
    }

    public void ClaimReward() {
        // Prizes are matched by name, and a name not listed here is skipped. Perk counts are cast
        // to int for PerkManager.
        for (int i = 0; i < reward.prizes.Count; i++) {
            switch (reward.prizes[i].name) {
                case "blueprint":
                    SetBlueprints(reward.prizes[i].count);
                    break;
                case "premium":
                    PlayerAmountController.Instance.PremiumAmount += reward.prizes[i].count;
                    break;
                case "collect":
                    PlayerAmountController.Instance.CollectAmount += reward.prizes[i].count;
                    break;
                case "cash_case":
                    PerkManager.Instance.Add(PerkType.Soft,(int)reward.prizes[i].count);
                    break;
                case "nitro_burst":
                    PerkManager.Instance.Add(PerkType.CriticalNitro, (int)reward.prizes[i].count);
                    break;
            }
        }

        TournamentManager.PlayerRewarded();

        Close();
    }


    /// <summary>
    /// Each blueprint is rolled separately, so a count of 3 makes three RandomBlueprintReward
    /// calls, and zero or a negative count makes none.
    /// </summary>
    private void SetBlueprints(int count) {
        for (int i = 0; i < count; i++) CarBlueprintsController.Instance.RandomBlueprintReward();
    }
}
