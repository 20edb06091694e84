/*
 * Connects the ad plugin to the game's reward flow. Init reads three ad unit ids from the
 * parameter store and passes them to the base initializer. It then restores the persisted
 * rewarded-view counter and subscribes AfterRewardedVideo to the rewarded-video close event. Each
 * rewarded close grants the current ad reward and advances the counter, and every fifth one also
 * awards a random car blueprint and resets the counter.
 */
using System;

using MIVEFEN.Ads;

using MIVEFEN.ProjectPluginParameters;

public class AdManager : AdManagerBase<AdManager> {
	private const string adCountLabel = "RewardedAdCount";

    //ads count 
    private static int videoAds;

    public static int VideoAds {
        get { return videoAds; }
    }
    public static Action SpecialReward;

	public void Init() {
		string interstitialAdUnityId_entry = ParameterManager.Instance.Get ("ads_admob_fs_entry");
		string interstitialAdUnityId_ingame = ParameterManager.Instance.Get ("ads_admob_fs_ingame");
		string rewardedVideoAdUnitId = ParameterManager.Instance.Get ("ads_admob_fs_video");

		Init (interstitialAdUnityId_entry, interstitialAdUnityId_ingame, rewardedVideoAdUnitId);

        // The counter is stored under adCountLabel, so progress toward the next blueprint survives
        // restarts.
        videoAds = PlayerPrefsController.GetInt(adCountLabel, 0);
        RewardedVideoClosedEvent += AfterRewardedVideo;
	}

	private static void AfterRewardedVideo(bool data) {
        if (data) {
            AdRewardController.Instance.AddReward(AdRewardController.Instance.currentReward,1);
            videoAds++;
            // Example: with the counter at 4, a rewarded close makes it 5, so a blueprint is
            // awarded and 0 is saved.
            if (videoAds >= 5) {

                int carId = CarBlueprintsController.Instance.RandomBlueprintReward();

                videoAds = 0;
                // carIcons is indexed with carId-1, so the returned blueprint id is treated as
                // 1-based.
                GUIController.instance.blueprintAnimation.SetIcon(SpriteHolder.instance.carIcons[carId-1]);
                GUIController.instance.blueprintAnimation.Play();
                
            }
            PlayerPrefsController.SetInt(adCountLabel, videoAds);
        }

        // SpecialReward runs only after a rewarded close; an unrewarded close drops it.
        if(data && SpecialReward != null)
        SpecialReward.Invoke();
        else
        SpecialReward = null;
    }

    public static bool TryShowInGameInterstitial() {
        return AdManager.Instance.TryShowGameInterstitial ();
    }

}
