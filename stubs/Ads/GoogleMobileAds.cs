// Stand-in for the Google Mobile Ads SDK (not its code); the event-args classes live in src/.
// No ad network is reachable here: an ad loads at once when asked to, a shown interstitial is
// used up until loaded again, and each banner shown or destroyed and each ad shown prints a line.
using UnityEngine;

namespace GoogleMobileAds.Common
{
    /// <summary>Where the Google stand-in reports what it shows.</summary>
    public static class AdReport
    {
        public static void Print(string what) => Debug.Log("Google " + what);
    }
}

namespace GoogleMobileAds.Api
{
    using GoogleMobileAds.Common;

    public static class MobileAds
    {
        /// <summary>Nothing to reach here: the ads load when asked.</summary>
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public enum AdSize { Banner, MediumRectangle }

    public enum AdPosition { TopLeft, TopRight, BottomLeft, BottomRight }

    /// <summary>A banner shows as soon as it has loaded.</summary>
    public class BannerView
    {
        readonly AdSize size;
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition adPosition) { size = adSize; position = adPosition; }

        public void LoadAd(AdRequest request) => AdReport.Print($"banner shown: {position} {size}");

        public void Destroy() => AdReport.Print($"banner destroyed: {position}");
    }

    public class InterstitialAd
    {
        bool loaded;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) => loaded = true;

        public bool IsLoaded() => loaded;

        public void Destroy() => loaded = false;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            AdReport.Print("interstitial shown");
        }
    }

    public class CustomNativeTemplateAd { }
}
