// Stand-in for the Unity Ads SDK (not its code). No ad network is reachable here: Initialize makes
// the default and the rewarded placement ready at once, and they stay ready after a show, as the SDK
// caches the next ad by itself; each ad shown prints a line and reports Finished to the caller's
// callback.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        const string DefaultPlacement = "video";
        internal static readonly HashSet<string> ready = new HashSet<string>();

        public static void Initialize(string gameId)
        {
            ready.Add(DefaultPlacement);
            ready.Add("rewardedVideoZone");
        }

        public static bool IsReady(string placementId = DefaultPlacement) => ready.Contains(placementId);

        public static void Show(string placementId = DefaultPlacement, ShowOptions options = null)
        {
            if (!ready.Contains(placementId)) return;
            Debug.Log("Unity ad shown: " + placementId);
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
