// Stand-in for the StartApp SDK (not its code). No ad network is reachable here: an ad loads at
// once, a shown one is used up until loaded again, each ad or splash shown prints a line, and
// onBackPressed shows a loaded ad and answers true, else false.
using UnityEngine;

namespace StartApp
{
    public static class StartAppWrapper
    {
        internal static bool loaded;
        static SplashConfig splash = new SplashConfig();

        public static void init() { }

        public static void loadAd() => loaded = true;

        public static bool showAd()
        {
            if (!loaded) return false;
            loaded = false;
            Debug.Log("StartApp ad shown");
            return true;
        }

        public static bool onBackPressed(string gameObjectName) => showAd();

        public static void showSplash(SplashConfig config) => splash = config;

        public static void showSplash() => Debug.Log($"StartApp splash shown: {splash.theme} {splash.orientation}");

        public class SplashConfig
        {
            public enum Theme { BLAZE }
            public enum Orientation { LANDSCAPE }

            internal Theme theme;
            internal Orientation orientation;

            public SplashConfig setTheme(Theme value) { theme = value; return this; }
            public SplashConfig setAppName(string value) => this;
            public SplashConfig setLogo(string value) => this;
            public SplashConfig setOrientation(Orientation value) { orientation = value; return this; }
        }
    }
}
