// Stand-in for the AdMob plugin (namespace admob), an ad service that can't be had here: it keeps
// the ids, makes an interstitial ready when asked, and prints what it would show. No ad is fetched.
namespace admob
{
    public delegate void AdmobEventHandler(string eventName, string msg);

    public class AdmobEvent
    {
        public const string onAdLoaded = "onAdLoaded";
        public const string onAdFailedToLoad = "onAdFailedToLoad";
        public const string onAdClosed = "onAdClosed";
    }

    public class Admob
    {
        static Admob instance;
        bool ready;
        public AdmobEventHandler bannerEventHandler;
        public AdmobEventHandler interstitialEventHandler;

        public static Admob Instance() { return instance ?? (instance = new Admob()); }
        internal static void Reset() { instance = null; }

        public void initAdmob(string bannerID, string fullID) { UnityEngine.Player.Print("[admob] init banner " + bannerID + " interstitial " + fullID); }

        public void loadInterstitial()
        {
            ready = true;
            UnityEngine.Player.Print("[admob] interstitial loaded");
            if (interstitialEventHandler != null) interstitialEventHandler(AdmobEvent.onAdLoaded, "");
        }

        public bool isInterstitialReady() { return ready; }

        public void showInterstitial()
        {
            if (!ready) return;
            ready = false;
            UnityEngine.Player.Print("[admob] interstitial shown");
            if (interstitialEventHandler != null) interstitialEventHandler(AdmobEvent.onAdClosed, "");
        }
    }
}
