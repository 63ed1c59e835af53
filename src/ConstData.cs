/*
 * Holds the game's shared settings: tuning numbers, object tags, currency and item codes, and
 * lookup tables that other scripts read, such as DeviceData taking TARGET_FPS. The class has no
 * methods, so all its data lives in const or static members. The static fields and arrays are not
 * readonly, so any script that changes them changes them for every reader.
 */
using UnityEngine;
using System.Collections.Generic;


[ExecuteInEditMode]
public sealed class ConstData : MonoBehaviour
{
	public static class Errors
	{
		public static string WRONG_CLIENT_VERSION = "client_version_is_invalid";

	}

	/// <summary>
	/// Being const, this value is compiled into every caller, so changing it needs a rebuild of all
	/// code that reads it.
	/// </summary>
	public const TournamentNames currentTournament = TournamentNames.daily;

	public const int INITIALIZE_BACKEND_TIMEOUT = 10;

 	public const string PLAYSTORE_URL =  "market://details?id=com.example.unstoppableRex";
    public const string APPSTORE_URL = "https://itunes.apple.com/us/app/unstoppable-rex/id0000000000?ls=1&mt=8";
    public const string SANDBOXPLAY_URL = "https://shop.example/password";
    public const string REX_FB_FANPAGE = "https://www.facebook.com/unstoppablerex/";

    public const string WELNEVEL_URL = "https://vendor.example";
    public const string SUPPORT_URL = "https://vendor.example/contact/";

    public const int SHOW_RATEUS_POPUP_AFTER = 20;

	public const int TARGET_FPS = 60;

	public const float ROCKET_MODE_WIND_RATE = 40f;
	public const float DEFAULT_GRAVITY = -55f;

	/// <summary>
	/// An obstacle block is half the size of an environment block, 60 against 120.
	/// </summary>
	public const int BLOCK_SIZE_OBSTACLE = 60;
	public const int BLOCK_SIZE_ENVIRO = 120;

	/// <summary>
	/// The enabled magnet size of 3.5 is about 2.7 times the disabled size of 1.3.
	/// </summary>
	public const float MAGNET_SIZE_DISABLED = 1.3f;
	public const float MAGNET_SIZE_ENABLED = 3.5f;

	public const float UI_SCORE_ANIMATION_TIME = 0.8f;

	public const string TAG_PLAYER_CONTAINER = "PlayerContainer";
	public const string TAG_INTERACTIVE = "Interactive";
	public const string TAG_MAIN = "Main";

	public const string COIN_SHORT_CODE = "_COINS";
	public const string TOKEN_SHORT_CODE = "_TOKENS";

	/// <summary>
	/// The first two entries reuse COIN_SHORT_CODE and TOKEN_SHORT_CODE, so renaming those
	/// constants updates this list too. The other five are the egg codes that appear as values in
	/// EGG_SKINS.
	/// </summary>
	public static string[] CURRENCIES = {COIN_SHORT_CODE, TOKEN_SHORT_CODE, "_EGG_FROSTBITE", "_EGG_KRAZY_BONEZ", "_EGG_BLARNEY", "_EGG_OEYSTER","_EGG_PROTOTYPE"};

	/// <summary>
	/// Maps a skin code to its egg currency code. The initializer calls Add, so a duplicate key
	/// would throw while the type initializes.
	/// </summary>
	public static Dictionary<string, string> EGG_SKINS = new Dictionary<string, string>()
	{
		{"_SKIN_REX_06","_EGG_FROSTBITE"}, // Frostbite
		{"_SKIN_REX_07","_EGG_KRAZY_BONEZ"}, // Krazy Bonez
		{"_SKIN_REX_03","_EGG_BLARNEY"}, // Blarney
		{"_SKIN_REX_02","_EGG_OEYSTER"}, // Oyester
		{"_SKIN_REX_10","_EGG_PROTOTYPE"}, // Prototype
	};
	/// <summary>
	/// Reading the indexer with an InventoryItem that has no entry here throws
	/// KeyNotFoundException.
	/// </summary>
	public static Dictionary<InventoryItem, string> ITEM_CODES = new Dictionary<InventoryItem, string>()
	{
		{InventoryItem.Shield, "_SHIELD"}, 
		{InventoryItem.x2score, "_2xSCORE"}, 
		{InventoryItem.Magnet, "_MAGNET"}, 
		{InventoryItem.Laser, "_LASER"}, 
		{InventoryItem.Rocket, "_ROCKET"}, 
		{InventoryItem.RoboRex, "_ROBOREX"}
	};

	/// <summary>
	/// Six rising durations, valid indexes 0 to 5.
	/// </summary>
	public static float[] POWERUP_UPGRADE_DURATIONS = {5f, 9f, 12f, 16f, 19f, 24f};

	public const string BONUS_ID_FB_LIKE 			= "FacebookLikeBonusClaimed";
    public const string BONUS_ID_FB_LOGIN 			= "bonus_FBLogin";
    public const string BONUS_FB_FRIENDS_INFO 		= "bonus_fbFriendsInfo";
    public const string BONUS_FB_1_FRIENDS 			= "bonus_1_friends";
    public const string BONUS_FB_5_FRIENDS 			= "bonus_5_friends";
    public const string BONUS_FB_10_FRIENDS 		= "bonus_10_friends";
    public const string BONUS_FB_20_FRIENDS 		= "bonus_20_friends";
    public const string BONUS_FB_50_FRIENDS 		= "bonus_50_friends";
    public const string BONUS_FB_100_FRIENDS 		= "bonus_100_friends";

	/// <summary>
	/// The friend counts of the BONUS_FB_*_FRIENDS keys, in the same order.
	/// </summary>
	public static int[] BONUS_FB_FRIENDS = {1, 5, 10, 20, 50, 100};

}
