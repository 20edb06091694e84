/*
 * Shows one tournament reward: a medal icon or place text for its place range, then a count and
 * icon for each prize.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

using MIVEFEN.PlayFabPhotonPlugin;

public class TournamentRewardView : MonoBehaviour {
    public Text[] rewardText;
    public Image[] rewardIcon;
    public Image positionIcon;
    public Text positionText;

    private static Dictionary<string, int> maxValues;

    public void SetReward(Reward reward) {
        if (positionIcon != null) {
            // Places are zero-based: single places 0, 1 and 2 get the three medal icons and hide
            // the place text.
            if(reward.placeFrom == 0 && reward.placeTo == 0) {
                positionIcon.sprite = GUIController.instance.firstPlaceIcon;
                if (positionText != null)
                    positionText.gameObject.SetActive(false);
            } else if(reward.placeFrom == 1 && reward.placeTo == 1) {
                positionIcon.sprite = GUIController.instance.secondPlaceIcon;
                if (positionText != null)
                    positionText.gameObject.SetActive(false);
            } else if (reward.placeFrom == 2 && reward.placeTo == 2) {
                positionIcon.sprite = GUIController.instance.thirdPlaceIcon;
                if (positionText != null)
                    positionText.gameObject.SetActive(false);
            } else {
                positionIcon.sprite = GUIController.instance.textPlaceIcon;
                if(positionText != null) {
                    // Shown one-based: placeFrom 3 and placeTo 9 give "4-10", and placeFrom 5
                    // alone gives "6".
                    if (reward.placeFrom != reward.placeTo)
                        positionText.text = (reward.placeFrom + 1).ToString() + "-" + (reward.placeTo + 1).ToString();
                    else
                        positionText.text = (reward.placeFrom + 1).ToString();
                }
            }
        } else if (positionText != null)
            positionText.gameObject.SetActive(false);

        // Stops at whichever is shortest of the prizes, texts and icons, so extra prizes go
        // undisplayed.
        for(int i = 0; i < reward.prizes.Count && i < rewardText.Length && i < rewardIcon.Length; i++) {
            rewardText[i].text = "x" + reward.prizes[i].count;
            // A prize name not listed here leaves that icon's existing sprite in place.
            switch (reward.prizes[i].name) {
                case "blueprint":
                    rewardIcon[i].sprite = GUIController.instance.blueprintIcon;
                    break;
                case "currency_premium":
                    rewardIcon[i].sprite = GUIController.instance.currencyPremiumIcon;
                    break;
                case "currency_collect":
                    rewardIcon[i].sprite = GUIController.instance.currencyCollectIcon;
                    break;
                case "cash_case":
                    rewardIcon[i].sprite = GUIController.instance.cashCaseIcon;
                    break;
                case "nitro_burst":
                    rewardIcon[i].sprite = GUIController.instance.nitroBurstIcon;
                    break;
            }
        }
    }
}
