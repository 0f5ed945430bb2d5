// Stand-in for the Audience Network SDK (not its code). No ad network is reachable here: LoadAd
// loads at once and calls the load callback the game set, a shown interstitial or video is used
// up until loaded again, and each banner shown or disposed and each ad shown prints a line.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public enum AdSize { BANNER_HEIGHT_50 }

    public enum AdPosition { TOP }

    /// <summary>What the three ad kinds share: the object they report to and their load state.</summary>
    public abstract class AudienceAd : IDisposable
    {
        protected bool loaded, disposed;

        /// <summary>The game's delegates are called directly, so the object needs no keeping.</summary>
        public void Register(GameObject gameObject) { }

        protected void Load(Action didLoad)
        {
            loaded = true;
            didLoad?.Invoke();
        }

        protected bool Show(string what, bool usedUp)
        {
            if (!loaded || disposed) return false;
            loaded = !usedUp;
            Debug.Log("Audience Network " + what + " shown");
            return true;
        }

        public virtual void Dispose() => disposed = true;
    }

    public class AdView : AudienceAd
    {
        public Action AdViewDidLoad, AdViewWillLogImpression, AdViewDidClick;
        public Action<string> AdViewDidFailWithError;

        public AdView(string placementId, AdSize size) { }

        public static implicit operator bool(AdView view) => !ReferenceEquals(view, null) && !view.disposed;

        public void LoadAd() => Load(AdViewDidLoad);

        public bool Show(AdPosition position) => Show("banner " + position, false);

        public override void Dispose()
        {
            base.Dispose();
            Debug.Log("Audience Network banner disposed");
        }
    }

    public class InterstitialAd : AudienceAd
    {
        public Action InterstitialAdDidLoad, InterstitialAdWillLogImpression, InterstitialAdDidClick;
        public Action<string> InterstitialAdDidFailWithError;

        public InterstitialAd(string placementId) { }

        public void LoadAd() => Load(InterstitialAdDidLoad);

        public bool Show() => Show("interstitial", true);
    }

    public class RewardedVideoAd : AudienceAd
    {
        public Action RewardedVideoAdDidLoad, RewardedVideoAdWillLogImpression, RewardedVideoAdDidClick;
        public Action<string> RewardedVideoAdDidFailWithError;

        public RewardedVideoAd(string placementId) { }

        public void LoadAd() => Load(RewardedVideoAdDidLoad);

        public bool Show() => Show("rewarded video", true);
    }
}
