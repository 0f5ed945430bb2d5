// Stand-in for the Heyzap SDK (not its code). No ad network is reachable here: Start makes an
// interstitial available, Fetch makes a video or incentivized ad available at once, a shown ad is
// used up until fetched again, and each ad shown prints a line.
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        public static void Start(string publisherId, int options) => HZInterstitialAd.available = true;

        internal static bool Show(ref bool available, string kind)
        {
            if (!available) return false;
            available = false;
            Debug.Log("Heyzap " + kind + " shown");
            return true;
        }
    }

    public static class HZInterstitialAd
    {
        internal static bool available;
        public static bool IsAvailable() => available;
        public static void Show() => HeyzapAds.Show(ref available, "interstitial");
    }

    public static class HZVideoAd
    {
        internal static bool available;
        public static void Fetch() => available = true;
        public static bool IsAvailable() => available;
        public static void Show() => HeyzapAds.Show(ref available, "video");
    }

    public static class HZIncentivizedAd
    {
        internal static bool available;
        public static void Fetch() => available = true;
        public static bool IsAvailable() => available;
        public static void Show() => HeyzapAds.Show(ref available, "incentivized");
    }
}
