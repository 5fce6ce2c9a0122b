/*
 * Holds state shared across the game as statics: the touch flag, the current mode read from Data
 * when the class is first used, pausing through Time.timeScale, and fixed channel and ad-unit
 * strings.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    public static bool bottleTouch = true;

    private static GameMode gameModeValue = Data.getGameMode();

	public static void Pause()
    {
        Time.timeScale = 0f;
    }

    public static void UnPause()
    {
        Time.timeScale = 1f;
    }
    public static GameMode gameMode
    {
        set{
            gameModeValue = value;
        }
        get{
            return gameModeValue;
        }
    }

    /// <summary>
    /// Controller compares modes with &lt;, so the numeric order matters.
    /// </summary>
    public enum GameMode { ENDLESS=0,TIME_LIMIT = 1, FREE_STYLE = 2};

    public static string getChanel()
    {
        return "GP";
    }

    public static string[] getAdsInfo()
    {
        string[] ids = { "ca-app-pub-0000000000000000/0000000000", "ca-app-pub-0000000000000000/1111111111" };
        return ids;
    }
}
