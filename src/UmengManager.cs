/*
 * Keeps this object alive across scene loads and forwards application pause, resume and quit
 * events to Umeng analytics.
 */
using UnityEngine;

public delegate void CompleteEvent ();
public delegate void UpdateEvent (float t);

public class UmengManager : MonoBehaviour
{
	void Awake ()
	{
		DontDestroyOnLoad(transform.gameObject);
	}

	void OnApplicationPause (bool isPause)
	{
		if (isPause) {
			Umeng.Analytics.onPause ();
		} else {
			Umeng.Analytics.onResume ();
		}
	}

	void OnApplicationQuit(){
		Umeng.Analytics.onKillProcess();
	}
}
