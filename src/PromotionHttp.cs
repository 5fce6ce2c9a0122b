/*
 * Fetches a cross-promotion description and image and publishes them as PROMOTION_LOADED.
 * getPromotion downloads the JSON once and keeps it in a static field. onPromotionInfo picks the
 * portrait or landscape image and switches to the backup entry when this app is the promoted one.
 * onImageFinish caches the image on disk, puts it on the promotion prefab with the platform's
 * store link and publishes the result. showFullScreen then places a copy of that prefab under a
 * given parent.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.UI;
using System;

public class PromotionHttp : MonoBehaviour {
	private static string url = Environment.GetEnvironmentVariable("PROMOTION_URL") ?? "https://api.promo.example/ads/data/crossads.json";

	public static PromotionHttp instance;

	[Serializable]
	private class PromotionInfo {
		public string imageurls;
		public string imageurlh;
		public string gpurl;
		public string iosurl;
		public string androidpackagename;
		public string iosid;
	}

	[Serializable]
	private class PromotionInfos {		
		public PromotionInfo orignal;
		public PromotionInfo backup;
	}

	/// <summary>
	/// Runs on first use of the type, so PromotionHttp.instance is ready when read;
	/// DontDestroyOnLoad keeps the object across scene loads.
	/// </summary>
	static PromotionHttp(){
		GameObject me = new GameObject("PromotionHttp");
		DontDestroyOnLoad(me);
		instance = me.AddComponent<PromotionHttp>();
	}

  	private bool portrait;
	private static PromotionInfos infos;

	public void getPromotion(bool portrait){
		this.portrait = portrait;

		if(infos == null)
		{
			StartCoroutine(GET(url, onPromotionInfo));
		}
		else
		{
			// With the JSON already cached, the null request is never read, because request.text
			// is used only while infos is null.
			onPromotionInfo(null);
		}
	}

	IEnumerator GET(string requestUrl, Action<WWW> action)
    {
        WWW request = new WWW(requestUrl);
        yield return request;
        
        // On error the callback is skipped, so nothing is published; the request is disposed
        // either way.
        if (request.error != null)
        {            
			Debug.Log("http error:"+request.error);
        }
        else
        {
			action(request);
        }        
        request.Dispose();
    }
	
	private void onPromotionInfo(WWW request){
		try {
			if(infos == null)
			{
				// JsonUtility fills fields by name, so the JSON needs objects named orignal and
				// backup. A parse failure or a missing entry throws and is logged below.
				infos = JsonUtility.FromJson<PromotionInfos>(request.text);
			}

			string imgUrl = portrait? infos.orignal.imageurls: infos.orignal.imageurlh;

			if(Application.platform == RuntimePlatform.Android && Application.bundleIdentifier == infos.orignal.androidpackagename)
			{
				imgUrl = portrait? infos.backup.imageurls: infos.backup.imageurlh;
			}

			if(Application.platform == RuntimePlatform.IPhonePlayer && Application.bundleIdentifier == infos.orignal.iosid){
				imgUrl = portrait? infos.backup.imageurls: infos.backup.imageurlh;
			}

			// The cache file is named after Data.stableHash of the remote URL. This has to match
			// the name onImageFinish writes, which hashes request.url.
			string path = Application.persistentDataPath + "/" + Data.stableHash(imgUrl) + ".png";
			if(File.Exists(path)){
				imgUrl =  "file:///"+path;						
			}

			StartCoroutine(GET(imgUrl, onImageFinish));
		}catch(Exception ex){
			Debug.Log("http json parse error :"+ex.Message );
		}		
	}

	private void onImageFinish(WWW request){
		try {
			Texture2D texture = request.texture;
			string path = Application.persistentDataPath + "/" + Data.stableHash(request.url) + ".png";

			if(!File.Exists(path)){
				byte[] bytes= texture.EncodeToPNG();
				File.WriteAllBytes(path, bytes);
			}

			// Resources.Load returns the prefab asset, so the sprite and link are set on it and
			// carried into each copy that showFullScreen makes.
			Image promotionImage = Resources.Load<Image>("Prefabs/ImagePromotion");
			Rect rect = new Rect(0, 0, texture.width, texture.height);
			Sprite toSet= Sprite.Create(texture, rect, new Vector2(0.5f, 0.5f));
			promotionImage.sprite = toSet;

			// Outside Android and iOS the link stays the original's gpurl.
			string url = infos.orignal.gpurl;
			if(Application.platform == RuntimePlatform.Android){
				if(Application.bundleIdentifier != infos.orignal.androidpackagename){
					url = infos.orignal.gpurl;
				}else
				{
					url = infos.backup.gpurl;
				}
			}else if(Application.platform == RuntimePlatform.IPhonePlayer){
				if(Application.bundleIdentifier != infos.orignal.iosid){
					url = infos.orignal.iosurl;
				}else
				{
					url = infos.backup.iosurl;
				}
			}
			
			promotionImage.GetComponent<PromotionCs>().url = url;

			PromotionImageInfo info = new PromotionImageInfo();
			info.image = promotionImage;
			info.url = url;

			EventService.Instance.GetEvent<Messages.PROMOTION_LOADED>().Publish(info);
			
			Debug.Log("load image finish");
		}catch(Exception ex) {
			Debug.Log("http deal image fail:" + ex.Message);
		}		
	}

	public class PromotionImageInfo {
		public Image image;
		public string url;
	}


	public void showFullScreen(Transform parent, Image promotionImage, string rewardTxt = null){
		if(rewardTxt == null || rewardTxt == string.Empty){
			// Reward is set on the prefab before cloning so the copy inherits it. The prefab needs
			// a child Reward, and under it a Reward_txt with a Text component.
			promotionImage.transform.Find("Reward").gameObject.SetActive(false);
		}else
		{
			promotionImage.transform.Find("Reward").gameObject.SetActive(true);
			promotionImage.transform.Find("Reward").Find("Reward_txt").gameObject.GetComponent<Text>().text = rewardTxt;
		}

		Image image = Instantiate(promotionImage);
		image.GetComponent<Transform>().SetParent(parent, true);
		RectTransform rt = image.GetComponent<RectTransform>();
		// Puts the lower-left corner 5 units left of and below its anchor, and the upper-right
		// corner 5 units right of and above its anchor.
		rt.offsetMin = new Vector2 (-5, -5);
		rt.offsetMax = new Vector2(5, 5);
		rt.localScale = Vector3.one;	
	}
}
