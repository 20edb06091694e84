/*
 * A lazily created singleton that wraps AdNetwork for three ad units: an entry interstitial, an
 * in-game interstitial and a rewarded video. Init stores their ids and passes them to AdNetwork;
 * the show methods rely on those ids. Calling MarkLoaderFinished shows the entry interstitial and
 * permits in-game ones from then on. Rewarded video results reach listeners through a static
 * event.
 */
using System;

namespace MIVEFEN.Ads
{
    /// <summary>
    /// T is the derived class itself, so Instance returns that type.
    /// </summary>
    public class AdManagerBase<T> where T : AdManagerBase<T>, new()
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    // Built on first access with T's parameterless constructor.
                    instance = new T();
                }
                return instance;
            }
        }

        // true when the video was watched to the end.
        public static event Action<bool> RewardedVideoClosedEvent;

        private string entryInterstitialId;
        private string inGameInterstitialId;
        private string rewardedVideoId;
        /// <summary>
        /// False until MarkLoaderFinished is called; nothing sets it back.
        /// </summary>
        private bool loaderFinished;

        public void Init(string entryInterstitialId, string inGameInterstitialId, string rewardedVideoId)
        {
            this.entryInterstitialId = entryInterstitialId;
            this.inGameInterstitialId = inGameInterstitialId;
            this.rewardedVideoId = rewardedVideoId;
            AdNetwork.Init(entryInterstitialId, inGameInterstitialId, rewardedVideoId);
        }

        public bool IsRewardedVideoCached()
        {
            return AdNetwork.IsLoaded(rewardedVideoId);
        }

        public void TryShowRewardedVideo()
        {
            // Without a loaded video nothing is shown and the event does not fire.
            if (IsRewardedVideoCached())
            {
                AdNetwork.ShowRewardedVideo(rewardedVideoId, watched =>
                {
                    if (RewardedVideoClosedEvent != null)
                    {
                        RewardedVideoClosedEvent(watched);
                    }
                });
            }
        }

        // In-game interstitials wait until the loader has shown the entry one.
        public bool TryShowGameInterstitial()
        {
            // The && short-circuits, so AdNetwork is not asked before the loader has finished.
            return loaderFinished && AdNetwork.ShowInterstitial(inGameInterstitialId);
        }

        public void MarkLoaderFinished()
        {
            loaderFinished = true;
            AdNetwork.ShowInterstitial(entryInterstitialId);
        }
    }
}
