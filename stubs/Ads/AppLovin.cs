// Stand-in for the AppLovin SDK (not its code). No ad network is reachable here: an interstitial
// preloads at once, a shown one is used up until preloaded again, and each shown prints a line.
using UnityEngine;

public static class AppLovin
{
    internal static bool preloaded;

    public static void PreloadInterstitial() => preloaded = true;

    public static bool HasPreloadedInterstitial() => preloaded;

    public static void ShowInterstitial()
    {
        if (!preloaded) return;
        preloaded = false;
        Debug.Log("AppLovin interstitial shown");
    }
}
