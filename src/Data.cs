/*
 * Stores the game's persistent settings and progress in PlayerPrefs: the selected mode, best and
 * last scores, diamonds, the sound flag, the current and unlocked bottles, and which promotion
 * links have been recorded. Score keys are chosen from the static GameController.gameMode at call
 * time, so the mode must be set before a score is saved or read. Lists are kept as dot-separated
 * strings, and promotion links are stored as hashes from stableHash.
 */
using UnityEngine;
using System;

public class Data
{
	private const string BEST_SCORE = "best_score";
	private const string LAST_SCORE = "last_score";
	private const string BEST_SCORE_ENDLESS = "best_score_endless";
	private const string LAST_SCORE_ENDLESS = "last_score_endless";
	private const string BEST_SCORE_FREE = "best_score_free";
	private const string LAST_SCORE_FREE = "last_score_free";
	private const string VOICE = "voice";
	private const string DIAMOND = "diamond";
	private const string BOTTLE_CUR = "bottle_cur";
	private const string BOTTLE_UNLOCKED = "bottle_unlocked";
	private const string GAME_MODE = "game_mode";
	private const string PROMOTIONED = "promotioned";

	/// <summary>
	/// These numbers are what PlayerPrefs holds for the mode; changing them makes existing saves
	/// read as other modes or fall back to ENDLESS.
	/// </summary>
	private const int GAME_MODE_ENDLESS = 1;
	private const int GAME_MODE_TIME_LIMIT = 2;
	private const int GAME_MODE_FREE = 3;


	public static void saveGameMode(GameController.GameMode gameMode)
	{		
		if (gameMode == GameController.GameMode.ENDLESS) {
			PlayerPrefs.SetInt (GAME_MODE, GAME_MODE_ENDLESS);
		} else if (gameMode == GameController.GameMode.TIME_LIMIT) {
			PlayerPrefs.SetInt (GAME_MODE, GAME_MODE_TIME_LIMIT);
		} else if (gameMode == GameController.GameMode.FREE_STYLE) {
			PlayerPrefs.SetInt (GAME_MODE, GAME_MODE_FREE);
		}
	}

	public static GameController.GameMode getGameMode(){
		// A missing or unknown stored value reads as ENDLESS.
		int mode = PlayerPrefs.GetInt (GAME_MODE, GAME_MODE_ENDLESS);
		if (mode == GAME_MODE_ENDLESS) {
			return GameController.GameMode.ENDLESS;
		} else if (mode == GAME_MODE_TIME_LIMIT) {
			return GameController.GameMode.TIME_LIMIT;
		} else if (mode == GAME_MODE_FREE) {
			return GameController.GameMode.FREE_STYLE;
		}
		
		return GameController.GameMode.ENDLESS;
	}

	public static void saveBestScore(int score)
	{
		string key = getBestScoreKey();
		int obj = PlayerPrefs.GetInt (key, 0);
		// Writes only on a strictly higher score. With 12 stored, a score of 12 leaves 12; on a
		// fresh key, which reads as 0, scores of 0 or less write nothing.
		if (obj < score) {
			PlayerPrefs.SetInt (key, score);
		}
	}

	public static int getBestScore()
	{
		return PlayerPrefs.GetInt (getBestScoreKey(), 0);
	}

	static string getBestScoreKey()
	{
		// TIME_LIMIT and any other value share the plain best_score key; the two other modes get
		// suffixed keys.
		if (GameController.gameMode == GameController.GameMode.TIME_LIMIT) {
			return BEST_SCORE;
		} else if (GameController.gameMode == GameController.GameMode.ENDLESS) {
			return BEST_SCORE_ENDLESS;
		} else if (GameController.gameMode == GameController.GameMode.FREE_STYLE) {
			return BEST_SCORE_FREE;
		}

		return BEST_SCORE;
	}

	public static void saveLastScore(int score)
	{
		PlayerPrefs.SetInt (getLastScoreKey(), score);
	}
	
	public static int getLastScore()
	{
		return PlayerPrefs.GetInt (getLastScoreKey(), 0);
	}

	static string getLastScoreKey()
	{
		if (GameController.gameMode == GameController.GameMode.TIME_LIMIT) {
			return LAST_SCORE;
		} else if (GameController.gameMode == GameController.GameMode.ENDLESS) {
			return LAST_SCORE_ENDLESS;
		} else if (GameController.gameMode == GameController.GameMode.FREE_STYLE) {
			return LAST_SCORE_FREE;
		}
		
		return LAST_SCORE;
	}	

	public static void saveDiamond(int score)
	{
		PlayerPrefs.SetInt (DIAMOND, score);
	}

	public static int getDiamond()
	{
		return PlayerPrefs.GetInt (DIAMOND, 100);
	}

	public static void saveVoice(bool play)
	{
		// Stored inverted: true becomes 0, so the default 0 in getVoice reads as sound on.
		PlayerPrefs.SetInt (VOICE, play? 0:1);
	}

	public static bool getVoice()
	{
		int voice = PlayerPrefs.GetInt(VOICE, 0);
		return voice == 0;
	}

	public static int getCurBottle()
	{
		return PlayerPrefs.GetInt(BOTTLE_CUR, 0);
	}

	public static void saveCurBottle(int bottleIndex)
	{
		PlayerPrefs.SetInt(BOTTLE_CUR, bottleIndex);
	}

	public static void unlockBottle(int bottleIndex)
	{
		string unlocked = PlayerPrefs.GetString(BOTTLE_UNLOCKED, "0");
		// A fresh list is "0", so bottle 0 counts as unlocked, and unlocking 3 gives "0.3".
		// Duplicates are not checked, so unlocking 3 again gives "0.3.3".
		unlocked = unlocked + "." + bottleIndex;
		PlayerPrefs.SetString(BOTTLE_UNLOCKED, unlocked);
	}

	public static int[] getUnlockedBottle()
	{
		string unlocked = PlayerPrefs.GetString(BOTTLE_UNLOCKED, "0");
		string[] numIndex = unlocked.Split('.');
        int[] ret = new int[numIndex.Length];
        for(int i = 0; i < numIndex.Length; i++)
        {
            // int.Parse throws a FormatException on any segment that is not a number.
            ret[i] = int.Parse(numIndex[i]);
        }

        return ret;
	}

	public static void savePromotion(string url)
	{
		if(url == null || url == string.Empty){
			return;
		}
		// The string's stableHash is used as the key. Two URLs with the same hash count as one.
		string code = stableHash(url) + string.Empty;
		string promotioned = PlayerPrefs.GetString(PROMOTIONED, string.Empty);
		if(promotioned == string.Empty)
		{
			// The first code is stored alone so the list has no leading dot: "97", then "97.3105".
			promotioned = code;
		}else
		{
			promotioned = promotioned + "." + code;
		}
		PlayerPrefs.SetString(PROMOTIONED, promotioned);
	}

	public static bool isPromotioned(string url)
	{
		if(url == null || url == string.Empty){
			// Null or empty input reports true, the same as an already recorded link.
			return true;
		}

		string code = stableHash(url) + string.Empty;
		string promotioned = PlayerPrefs.GetString(PROMOTIONED, string.Empty);
		string[] numIndex = promotioned.Split('.');
		foreach(string _url in numIndex){
			if(_url == code)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Hash of the string's characters (h = 31 * h + c), the same in every process and on every
	/// machine, unlike string.GetHashCode.
	/// </summary>
	public static int stableHash(string text)
	{
		int hash = 0;
		foreach(char c in text)
		{
			// Example: "ab" gives 0 × 31 + 97 = 97, then 97 × 31 + 98 = 3105. unchecked lets large
			// values wrap instead of throwing.
			hash = unchecked(hash * 31 + c);
		}

		return hash;
	}
}
