/*
 * Starts the ad SDK once, registers its banner and interstitial handlers and queues the first
 * interstitial. After that it shows an interstitial when one is ready, logging an analytics event,
 * and reloads the interstitial after it closes or fails to load.
 */
using UnityEngine;
using admob;

public class Ads
{
    /// <summary>
    /// Set by start once setup is done. Until then showInterstitial and loadInterstitial do
    /// nothing, and repeated start calls cannot add the handlers twice.
    /// </summary>
    private static bool showedAds = false;

    public static void start() {
        if (!showedAds) {
            if (Application.platform == RuntimePlatform.Android) {
                Admob.Instance ().initAdmob (GameController.getAdsInfo () [0], GameController.getAdsInfo () [1]);
            } else {
                Admob.Instance ().initAdmob (string.Empty, "YOUR_ADMOB_INTERSTITIAL_ID");
            }     
            Admob.Instance ().bannerEventHandler += onBannerEvent;
            Admob.Instance ().interstitialEventHandler += onInterstitialEvent;
            Admob.Instance ().loadInterstitial ();
            showedAds = true;
        }
    }	

    public static void showInterstitial() {
        if (showedAds && Admob.Instance().isInterstitialReady()) {
            Admob.Instance().showInterstitial();
            Umeng.Analytics.Event ("showInterstitial");
        }
    }

    public static void loadInterstitial(){
        if (showedAds) {
            Admob.Instance ().loadInterstitial ();
        }
    }

    static void onInterstitialEvent(string eventName, string msg)
    {
        Debug.LogError("handler onAdmobEvent---" + eventName + "   " + msg);
        // Reloading here keeps an interstitial queued for the next showInterstitial call.
        if (eventName.Equals(AdmobEvent.onAdClosed) || eventName.Equals(AdmobEvent.onAdFailedToLoad))
        {          
            Admob.Instance().loadInterstitial();
        }
    }

    static void onBannerEvent(string eventName, string msg)
    {
        Debug.LogError("handler onAdmobBannerEvent---" + eventName + "   " + msg);
    }	
}
