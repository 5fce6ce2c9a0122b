/*
 * Starts analytics in Awake with a key and channel for each platform, Android or iPhone. On
 * Android, it also subscribes to the promotion events before requesting a promotion, so the loaded
 * handler is in place when the reply arrives. OnDestroy removes those subscriptions. showMsg
 * writes debug details on every fifth call.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UmengStatic : MonoBehaviour {

	public Text msg;

	private int clickCount = 0;

	private string umengid = "UMENG_ANDROID_APP_KEY";

	void Awake()
	{
		if (Application.platform == RuntimePlatform.Android) {
			Umeng.Analytics.StartWithAppKeyAndChannelId (umengid,GameController.getChanel());
			// The handlers are added before getPromotion so that a quick reply is not missed.
			EventService.Instance.GetEvent<Messages.PROMOTION_LOADED>().Subscribe(onPromotionLoaded);
			EventService.Instance.GetEvent<Messages.PROMOTION_CLICK>().Subscribe(onPromotionClick);
			PromotionHttp.instance.getPromotion (true);
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			Umeng.Analytics.StartWithAppKeyAndChannelId ("UMENG_IOS_APP_KEY", "Official");
		}
	}	

	void OnDestroy()
	{
		if (Application.platform == RuntimePlatform.Android) {
			// These match the Android-only subscriptions made in Awake.
			EventService.Instance.GetEvent<Messages.PROMOTION_LOADED>().Unsubscribe(onPromotionLoaded);
			EventService.Instance.GetEvent<Messages.PROMOTION_CLICK>().Unsubscribe(onPromotionClick);
		}
	}

	private void onPromotionLoaded(PromotionHttp.PromotionImageInfo promotion)
	{
		String sprite = null;
		// The promotion image is shown under the object named "Canvas", with a null sprite
		// argument.
		PromotionHttp.instance.showFullScreen (GameObject.Find ("Canvas").GetComponent<Transform>(),promotion.image,sprite);
	}

	private void onPromotionClick(String url)
	{
		
	}

	void Start () {

		Umeng.Analytics.Event("1");

	}

	// Update is called once per frame
	void Update () {
		
	}

	public void  showMsg(){
		clickCount++;
		// The counter resets at five, so the text is written on the 5th, 10th and later fifth
		// calls. getAdsInfo must return at least two entries.
		if (clickCount == 5) {
			clickCount = 0;
			msg.text = "chanel:"+GameController.getChanel()+"\numengid:"+umengid+"\nads:"+GameController.getAdsInfo()[0]+"  "+GameController.getAdsInfo()[1]+"\n";
		}
	}
}
