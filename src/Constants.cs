/*
 * Holds the game's shared literals, grouped into nested static classes: object names and child
 * paths, extension-less asset paths for sprites, ground images and sounds, a scene name and an
 * animation clip, numeric tuning values, ad channel identifiers and display text. All of these
 * except the two static readonly members in Value are compile-time consts, which C# copies into
 * each caller, so changing one means rebuilding the callers.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Constants
{
	/// <summary>
	/// CHANEL holds the same text as CHANEL_GP and ChanelGP.CHANEL_NAME as its own literal rather
	/// than referring to them, so editing one leaves the others unchanged.
	/// </summary>
	public const string CHANEL = "GP"; 
	public const string CHANEL_GP = "GP";
	public const string CHANEL_CORP_VELNEFEN = "Corp_Velnefen";

	public static class UmengAppkey {
		public const string BOTTLE = "YOUR_UMENG_APPKEY_BOTTLE";
		public const string BOTTLE_EXTREME = "YOUR_UMENG_APPKEY_BOTTLE_EXTREME";		
	}

	public static class GameOject {
		public const string GROUND = "ground";
		public const string PLANE_LEFT = "plane_left";
		public const string PLANE_RIGHT = "plane_right";
		public const string SCORE = "score";
		/// <summary>
		/// The name SCORE_1 maps to the object name record.
		/// </summary>
		public const string SCORE_1 = "record";
		public const string SCORE_TITLE = "score_title";
		public const string TIME = "time";
		public const string TIME_TITLE = "time_title";
		public const string RESULT_SCORE = "result_score";
		public const string BEST_SCORE = "best_score";
		public const string DIAMOND = "diamond";
		public const string GOOD = "good";
		public const string MISS = "miss";
		public const string MOVE = "move";
		public const string BOTTLE_CHANGE = "bottle_change";
		/// <summary>
		/// These contain slashes, so they are hierarchy paths rather than single object names.
		/// </summary>
		public const string BOTTLE_CHANGE_PATH = "scroller/Content";
		public const string BOTTLE_CHANGE_PATH_SUB = "Panel/Panel";
		public const string BOTTLE_CHANGE_IMAGE = "Image";
		public const string BOTTLE_CHANGE_SELECT = "select";	
		public const string BOTTLE_CHANGE_STAR = "star";	
		public const string BOTTLE_CHANGE_MASK = "mask";	
		public const string BOTTLE_CHANGE_LOCK = "lock";	
	}

	public static class BottleSprite {
		public const string WATER = "Images/bottle/water_bottle";
		public const string BEER = "Images/bottle/beer";
		public const string COLA = "Images/bottle/cola";
		public const string REDWINE = "Images/bottle/redwine";
		public const string VODKA = "Images/bottle/vodka";
		public const string ONE = "Images/bottle/bottle6";
		public const string TWO = "Images/bottle/bottle7";
		public const string THREE = "Images/bottle/bottle8";
	}		
	
	public static class Ground {
		public const string GREEN = "Images/scene02/ground/50_230_67";
		public const string PURPLE = "Images/scene02/ground/99_55_177";
		public const string BLUE = "Images/scene02/ground/101_128_232";
		public const string RED = "Images/scene02/ground/236_84_105";
		public const string YELLOW = "Images/scene02/ground/246_181_54";
	}

	public static class Music {
		public const string BUTTON = "Musics/button";
		public const string FAIL = "Musics/fail";
		public const string FLY = "Musics/fly";
		public const string START = "Musics/start";
		public const string SUCCESS = "Musics/success";
		public const string COUNTDOWN = "Musics/countdown";			
		public const string BUY_SUCCESS = "Musics/buys";			
		public const string BUY_FAIL = "Musics/buyf";
	}

	public static class Scene {
		public const string SCENE_02= "Scene02";
	}

	public static class AnimationClip {
		public const string DIAMOND = "deductDiamond";
	}

	public static class  Value {
		public const float TIME_LIMIT= 90.0f;
		public const float MOVE_SPEED= 5.0f;

		/// <summary>
		/// Four entries in descending order; ROTATE_STEP_FREE equals the second entry, 9.
		/// </summary>
		public static readonly int[] ROTATE_STEP = {11, 9, 7, 5};

		public static readonly int ROTATE_STEP_FREE = 9;


		public const float PLANE_INIT_SIZE = 0.25f;

		/// <summary>
		/// From PLANE_INIT_SIZE 0.25 to PLANE_ENDLESS_MIN_SIZE 0.15 is a gap of 0.10, about 14.3
		/// steps of 0.007; the slide threshold 0.22 sits about 4.3 steps below the start size.
		/// </summary>
		public const float PLANE_DECREASE_STEP = 0.007f;

		public const float PLANE_ENDLESS_MIN_SIZE = 0.15f;
        
		public const float PLANE_ENDLESS_SIZE_TO_START_SLIDE = 0.22f;

		public const float PLANE_ENDLESS_SLIDE_INIT_SPEED = 1.0f;

		public const float PLANE_ENDLESS_SLIDE_SPEED_INSCREASE = 0.1f;

		public const float BOTTLE_MAX_FORCE = 0.175f;

		public const float BOTTLE_FORCE = 8f;

		public const int BOTTLE_PRICE = 200;

		public const int ENDLESS_CONTINUE_PRICE = 3;
	}

	/// <summary>
	/// Both channel classes declare the same three member names with different values.
	/// </summary>
	public static class ChanelGP {
		public const string CHANEL_NAME = "GP"; 
		public const string BANNER_ID = "YOUR_ADMOB_BANNER_ID_GP";
		public const string INTERSTITAL_ID = "YOUR_ADMOB_INTERSTITIAL_ID_GP";		
	}

	public static class ChanelCorpVelnefen {
		public const string CHANEL_NAME = "Corp_Velnefen"; 
		public const string BANNER_ID = "YOUR_ADMOB_BANNER_ID_CORP";
		public const string INTERSTITAL_ID = "YOUR_ADMOB_INTERSTITIAL_ID_CORP";		
	}

	public static class String {
		public const string SCORE = "SCORE:";
		public const string SCORE_BEST= "BEST:";
		public const string UMENG_LEVEL = "level";
		public const string MODE_TIME_LIMIT = "TIMING MODE";
		public const string MODE_ENDLESS = "ENDLESS MODE";
		public const string MODE_FREE_STYLE = "FREE MODE";

		/// <summary>
		/// Each _EXT string holds the same text as the plain string above it.
		/// </summary>
		public const string MODE_TIME_LIMIT_EXT = "TIMING MODE";
		public const string MODE_ENDLESS_EXT = "ENDLESS MODE";
		public const string MODE_FREE_STYLE_EXT = "FREE MODE";		
	}
}
