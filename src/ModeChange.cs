/*
 * Shows the current game mode on a label. Each press cycles the mode ENDLESS, TIME_LIMIT,
 * FREE_STYLE and back to ENDLESS, then saves the new mode and reports it to analytics.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModeChange : MonoBehaviour {
	public SoundManager sound;
	public Text txt;
	
	void Start () {
		// Any mode outside the three shows the endless label.
		string tip = Constants.String.MODE_ENDLESS;
		if (GameController.gameMode == GameController.GameMode.ENDLESS) {
			tip = Constants.String.MODE_ENDLESS;
		} else if (GameController.gameMode == GameController.GameMode.FREE_STYLE) {
			tip = Constants.String.MODE_FREE_STYLE;
		} else if (GameController.gameMode == GameController.GameMode.TIME_LIMIT) {
			tip = Constants.String.MODE_TIME_LIMIT;
		}

		txt.text = tip;
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}

	public void changeGameMode(){
		sound.playClick ();
		// An unknown mode matches no branch, so the mode and the label stay as they are.
		if (GameController.gameMode == GameController.GameMode.ENDLESS) {
			GameController.gameMode = GameController.GameMode.TIME_LIMIT;
			txt.text = Constants.String.MODE_TIME_LIMIT;
		} else if (GameController.gameMode == GameController.GameMode.TIME_LIMIT) {
			GameController.gameMode = GameController.GameMode.FREE_STYLE;
			txt.text = Constants.String.MODE_FREE_STYLE;
		} else if (GameController.gameMode == GameController.GameMode.FREE_STYLE) {
			GameController.gameMode = GameController.GameMode.ENDLESS;
			txt.text = Constants.String.MODE_ENDLESS;
		}

		// Saving makes Data.getGameMode return the new mode.
		Data.saveGameMode (GameController.gameMode);

		// The analytics labels differ from the display text: endless, timeLimit and free.
		string mod = "endless";
		if (GameController.gameMode == GameController.GameMode.ENDLESS) {
			mod = "endless";
		} else if (GameController.gameMode == GameController.GameMode.FREE_STYLE) {
			mod = "free";
		} else if (GameController.gameMode == GameController.GameMode.TIME_LIMIT) {
			mod = "timeLimit";
		}
		
		Umeng.Analytics.Event("gameMode", mod);
	}
}
