using System.Linq;
using System.Reflection;
using Heyzap;
using StartApp;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>ADManager on the ad stand-ins; "RemoveAD" stays unset, so ads are on throughout.</summary>
public class AdTests : EngineTest
{
    /// <summary>
    /// Reset comes before the manager is added, so no earlier test's objects or ad state remain.
    /// The single Step lets the manager start up, which logs the banners and splash that A1
    /// expects.
    /// </summary>
    static ADManager Manager()
    {
        EngineHost.Reset();
        ADManager manager = Add<ADManager>(Obj("ADManager"));
        EngineHost.Step();
        return manager;
    }

    /// <summary>
    /// The log is counted first so that only lines added by the action are returned. Empty lines
    /// are dropped so they don't break the exact comparisons.
    /// </summary>
    static string[] LinesOf(System.Action action)
    {
        int before = EngineHost.Log.Count;
        action();
        return EngineHost.Log.Skip(before).Where(line => line != "").ToArray();
    }

    [Fact]
    public void A1_StartUp()
    {
        ADManager manager = Manager();
        // Start-up shows two Google banners and then the StartApp splash, in that order, with
        // nothing else logged.
        Assert.Equal(new[] { "Google banner shown: TopLeft Banner", "Google banner shown: TopRight Banner", "StartApp splash shown: BLAZE LANDSCAPE" }, EngineHost.Log.Where(line => line != ""));
        Assert.True(Advertisement.IsReady() && HZVideoAd.IsAvailable() && HZInterstitialAd.IsAvailable());
        Assert.Equal(new[] { "StartApp ad shown" }, LinesOf(() => StartAppWrapper.showAd()));
        Assert.Equal(new[] { "Google interstitial shown" }, LinesOf(ADManager.ShowInterstitial));

        // Scene 1 builds an object named "level". LoadLevel takes effect at the end of the frame,
        // so one Step is enough to find it.
        EngineHost.RegisterScene(1, () => Obj("level"));
        Application.LoadLevel(1);
        EngineHost.Step();
        Assert.True(manager && GameObject.Find("level"));
        // A second manager is added in the new scene. After a short run, exactly the first manager
        // is found, so the manager survived the load and the duplicate did not stay.
        Add<ADManager>(Obj("ADManager"));
        Run(0.1f);
        Assert.Equal(new[] { manager }, Object.FindObjectsOfType(typeof(ADManager)));
    }

    [Fact]
    public void A2_Banners()
    {
        Manager();
        foreach (var (place, shown) in new[] { ("Top_Left", "TopLeft Banner"), ("Top_Right", "TopRight Banner"), ("Large_Right", "BottomRight MediumRectangle"),
            ("Large_Left", "BottomLeft MediumRectangle"), ("Bottom_Left", "BottomLeft Banner"), ("Bottom_Right", "BottomRight Banner") })
        {
            // Method names come from the place, e.g. "Top_Left" gives ShowBannerTop_Left and
            // HideBannerTop_Left, both called as statics. The destroy line keeps only the first
            // word of the shown text, so "TopLeft Banner" expects "Google banner destroyed:
            // TopLeft".
            Assert.Equal(new[] { "Google banner shown: " + shown }, LinesOf(() => typeof(ADManager).GetMethod("ShowBanner" + place).Invoke(null, null)));
            Assert.Equal(new[] { "Google banner destroyed: " + shown.Split(' ')[0] }, LinesOf(() => typeof(ADManager).GetMethod("HideBanner" + place).Invoke(null, null)));
        }
    }

    [Fact]
    public void A3_GoogleInterstitial()
    {
        Manager();
        Assert.Equal(new[] { "Google interstitial shown" }, LinesOf(ADManager.ShowInterstitial));
        // The first show used up the loaded interstitial, and the next is only requested on a
        // later frame. A second call in the same frame therefore reports not ready, while one
        // after a Step succeeds.
        Assert.Equal(new[] { "Ad is not ready to show yet." }, LinesOf(ADManager.ShowInterstitial));
        EngineHost.Step();
        Assert.Equal(new[] { "Google interstitial shown" }, LinesOf(ADManager.ShowInterstitial));
    }

    /// <summary>
    /// Each step of a handler's order: with the networks cleared after the manager started (and
    /// requested the next interstitial), the ones from that step on are readied and the Google
    /// interstitial used up before its step, and the handler shows that step's ad.
    /// </summary>
    [Theory]
    [InlineData("BackPress", "H=Heyzap interstitial shown|A=AppLovin interstitial shown|S=StartApp ad shown")]
    [InlineData("Failed", "H=Heyzap interstitial shown|U=Unity ad shown: video|A=AppLovin interstitial shown|S=StartApp ad shown")]
    [InlineData("Cleared_VelvoZo", "H=Heyzap interstitial shown|U=Unity ad shown: video|A=AppLovin interstitial shown|S=StartApp ad shown")]
    [InlineData("Cleared_SoltaNo", "U=Unity ad shown: video|H=Heyzap interstitial shown|A=AppLovin interstitial shown|S=StartApp ad shown")]
    [InlineData("Paused", "U=Unity ad shown: video|H=Heyzap interstitial shown|A=AppLovin interstitial shown|S=StartApp ad shown")]
    [InlineData("GameplayAd", "U=Unity ad shown: video|H=Heyzap interstitial shown|A=AppLovin interstitial shown|G=Google interstitial shown|S=StartApp ad shown")]
    [InlineData("UnityAD", "U=Unity ad shown: video")]
    [InlineData("startappad", "S=StartApp ad shown")]
    [InlineData("HeyzAppVideo", "H=Heyzap video shown")]
    public void A4_FallbackAds(string handler, string order)
    {
        // Each entry is a network letter, '=', and the expected line. For example, "H=Heyzap
        // interstitial shown" gives ('H', "Heyzap interstitial shown").
        var steps = order.Split('|').Select(s => (network: s[0], line: s.Substring(2))).ToArray();
        for (int k = 0; k < steps.Length; k++)
        {
            ADManager manager = Manager();
            ADManager.ShowInterstitial();
            EngineHost.Step();
            EngineHost.Reset();
            // The networks from step k onward are the ready ones. For example, "Failed" with k = 2
            // readies "AS", so the handler must get past Heyzap and Unity and show AppLovin.
            string ready = new string(steps.Skip(k).Select(s => s.network).ToArray());
            // Unless Google is among the ready networks, this call spends the Google interstitial,
            // so the handler can't fall back to it.
            if (!ready.Contains('G')) ADManager.ShowInterstitial();
            if (ready.Contains('U')) Advertisement.Initialize("game");
            if (ready.Contains('H')) { HeyzapAds.Start("publisher", HeyzapAds.FLAG_NO_OPTIONS); HZVideoAd.Fetch(); }
            if (ready.Contains('A')) AppLovin.PreloadInterstitial();
            if (ready.Contains('S')) StartAppWrapper.loadAd();
            var method = typeof(ADManager).GetMethod(handler);
            // Exactly one line is expected: the networks before step k must stay silent and those
            // after it must not be reached. The handler is called on the manager, or on null when
            // it is static.
            Assert.Equal(new[] { steps[k].line }, LinesOf(() => method.Invoke(method.IsStatic ? null : manager, null)));
            // A Google show marks the interstitial shown, which Update reads to request the next one.
            if (steps[k].network == 'G') Assert.True((bool)typeof(ADManager).GetField("shown", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
        }
    }

    [Fact]
    public void A5_RewardedAd()
    {
        ADManager manager = Manager();
        // A rewarded ad first uses Unity's "rewardedVideoZone". After Reset, Unity isn't ready and
        // the same call falls to Heyzap's incentivized ad.
        Assert.Equal(new[] { "Unity ad shown: rewardedVideoZone" }, LinesOf(manager.ShowRewardedAd));
        EngineHost.Reset();
        Assert.Equal(new[] { "Heyzap incentivized shown" }, LinesOf(manager.ShowRewardedAd));
    }

    [Fact]
    public void A6_AudienceNetwork()
    {
        ADManager manager = Manager();
        // With no Audience Network interstitial loaded, ShowInterstitialMain shows Google's.
        Assert.Equal(new[] { "Google interstitial shown" }, LinesOf(manager.ShowInterstitialMain));
        Assert.Equal(new[] { "Ad view loaded.", "Audience Network banner TOP shown" }, LinesOf(manager.bannerloadFB));
        // Showing again shows the current banner, then disposes it and loads and shows a fresh
        // one.
        Assert.Equal(new[] { "Audience Network banner TOP shown", "Audience Network banner disposed", "Ad view loaded.", "Audience Network banner TOP shown" }, LinesOf(manager.ShowBannerFB));
        Assert.Equal(new[] { "Audience Network banner disposed" }, LinesOf(manager.DestroyBannerFB));
        // A second destroy after the banner is gone logs nothing.
        Assert.Empty(LinesOf(manager.DestroyBannerFB));

        Assert.Equal(new[] { "Interstitial ad loaded." }, LinesOf(manager.LoadInterstitialFB));
        // Once an Audience Network interstitial is loaded, ShowInterstitialMain shows it instead
        // of Google's and loads the next.
        Assert.Equal(new[] { "Audience Network interstitial shown", "Interstitial ad loaded." }, LinesOf(manager.ShowInterstitialMain));
        Assert.Equal(new[] { "InterstitialAdTest was destroyed!" }, LinesOf(manager.InterstitialOnDestroyFB));

        // Showing a rewarded video before one is loaded logs nothing.
        Assert.Empty(LinesOf(manager.ShowRewardedVideoFB));
        Assert.Equal(new[] { "RewardedVideo ad loaded." }, LinesOf(manager.LoadRewardedVideoFB));
        Assert.Equal(new[] { "Audience Network rewarded video shown", "RewardedVideo ad loaded." }, LinesOf(manager.ShowRewardedVideoFB));
        Assert.Equal(new[] { "RewardedVideoAdTest was destroyed!" }, LinesOf(manager.VideoOnDestroy));
    }
}
