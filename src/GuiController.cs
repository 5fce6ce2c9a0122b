/*
 * Handles the menu's buttons. Awake starts ads, and each action plays a click and records an
 * analytics event before loading the play scene, sharing a score or opening the store page.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GuiController : MonoBehaviour
{
	public SoundManager sound;

	void Awake () {	
		Ads.start();	
	}
	
	public void startGame () {
		sound.playClick();
		SceneManager.LoadScene(Constants.Scene.SCENE_02);
	}

	public void share()
	{
		sound.playClick();
		Umeng.Analytics.Event("share");
		string text = "I have got "+ Data.getLastScore() +" scores in Flippy Bottle, wanna challenge me now? Free download from: https://play.google.com/store/apps/details?id=" + AndroidAPI.getPackageName();
		string url = Application.persistentDataPath + "/Screenshot.png";
		Texture2D texture = ScreenCapture.CaptureScreenshot2 (new Rect (Screen.width * 0, Screen.height * 0, Screen.width * 1, Screen.height * 1));
		
		// The share call runs only if the full-screen capture returned a texture; the text uses
		// the last score of the current mode.
		if (texture != null) {
			AndroidAPI.Share (text, url);
		}
	}

	public void rate()
	{
		sound.playClick();
		Umeng.Analytics.Event("rate");
		Application.OpenURL("https://play.google.com/store/apps/details?id=" + AndroidAPI.getPackageName());
	}
}
