using UnityEngine;

public class PromotionCs : MonoBehaviour {
	public string url;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// The store link is published only when it is set, but the panel hides in either case.
	/// </summary>
	public void open()
	{
		if(url != null)
		{
			Application.OpenURL(url);
			EventService.Instance.GetEvent<Messages.PROMOTION_CLICK>().Publish(url);
		}
		gameObject.SetActive(false);
	}

	public void close()
	{
		gameObject.SetActive(false);
		// Hides the panel before publishing, so handlers see it already inactive.
		EventService.Instance.GetEvent<Messages.PROMOTION_CLOSE>().Publish();
	}
}
