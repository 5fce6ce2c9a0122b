/*
 * Sample component that subscribes to promotion and ad events in Awake and requests a portrait
 * promotion. A loaded promotion is shown full-screen on the Canvas with reward text; the other
 * subscribed handlers only log.
 */
using UnityEngine;

public class demo : MonoBehaviour {

	// Use this for initialization
	void Awake () {	
		EventService.Instance.GetEvent<Messages.PROMOTION_LOADED>().Subscribe(onPromotionLoaded);
		EventService.Instance.GetEvent<Messages.PROMOTION_CLICK>().Subscribe(onPromotionClick);
		EventService.Instance.GetEvent<Messages.PROMOTION_CLOSE>().Subscribe(onPromotionClose);		

		EventService.Instance.GetEvent<Messages.ADS_INTERSTITIAL_LOADED>().Subscribe(onInterstitialLoaded);
		EventService.Instance.GetEvent<Messages.ADS_BANNER_LOADED>().Subscribe(onBannerLoaded);		
		// The request follows the subscriptions so the handler is registered before
		// PROMOTION_LOADED can be published.
		PromotionHttp.instance.getPromotion(true);
	}

	void OnDestroy()
	{
		// EventService outlives the scene, so without these calls a destroyed component's handlers
		// would still be called. A new method-group delegate still matches here, because delegates
		// compare by target and method.
		EventService.Instance.GetEvent<Messages.PROMOTION_LOADED>().Unsubscribe(onPromotionLoaded);
		EventService.Instance.GetEvent<Messages.PROMOTION_CLICK>().Unsubscribe(onPromotionClick);
		EventService.Instance.GetEvent<Messages.PROMOTION_CLOSE>().Unsubscribe(onPromotionClose);
		EventService.Instance.GetEvent<Messages.ADS_INTERSTITIAL_LOADED>().Unsubscribe(onInterstitialLoaded);
		EventService.Instance.GetEvent<Messages.ADS_BANNER_LOADED>().Unsubscribe(onBannerLoaded);		
	}

	private void onPromotionLoaded(PromotionHttp.PromotionImageInfo promotion)
	{
		// Needs an active object named Canvas.
		PromotionHttp.instance.showFullScreen(GameObject.Find("Canvas").GetComponent<Transform>(), promotion.image, "download award 200 diamonds");
	}

	private void onPromotionClick(string url){
		Debug.Log("onPromotionClick");
	}

	private void onPromotionClose(){
		Debug.Log("onPromotionClose");
	}

	private void onInterstitialLoaded(){
		Debug.Log("onInterstitialLoaded");
	}

	private void onBannerLoaded(){
		Debug.Log("onBannerLoaded");
	}

	private void onTimerComplete(){
        Debug.Log("onTimerComplete");
    }
    private void onTimerProgress(float p){

    }
}
