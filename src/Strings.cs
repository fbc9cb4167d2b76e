/*
 * Holds the program's fixed strings and numbers in one static class. These are service endpoints
 * and request field names, the asset-bundle base path with the bundle list, package prices, pet
 * asset names, scene names and saved-data key names. Three helpers join the base path and the
 * bundle list into download URLs. Key names ending in an underscore are prefixes, and the nested
 * SaveKeyName class lists many of them already joined to numeric suffixes, alongside plain keys
 * copied from the top level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class  Strings {
    /// <summary>
    /// The same literal is repeated inside SERVER_URL_PACKAGE and SERVER_URL_BOUNUS, so changing it
    /// here does not change those queries.
    /// </summary>
    public const string PAKAGE_NAME = "com.welnebex.littlecannedboyglobal";
    /// <summary>
    /// Unlike URL_ASSETBUNDLE_PATH, these endpoints are const and cannot be reassigned at runtime.
    /// </summary>
    public const string URL_EVENT = "http://event.gameservice.example/becomeEventNew/evt/excuteGetEvt.ctv";
    public const string URL_EVENT_CONF_ONE = "http://event.gameservice.example/becomeEventNew/evt/excuteConfEvtOne.ctv";
    /// <summary>
    /// This field is not readonly, so any code may reassign it. Every getAssetBundleFile overload
    /// and getAssetBundleFiles read it at call time, so a change affects only URLs built
    /// afterwards. It must end with a slash, because bundle names are appended with no separator.
    /// </summary>
    public static string URL_ASSETBUNDLE_PATH = "https://cdn.gameservice.example/CannedBoy_global/Android/";

    /// <summary>
    /// Order matters here. getAssetBundleFile(int) indexes this array, and the Inapp popups load
    /// their art from the entry at Length - 1, currently inapp_new, so appending a bundle changes
    /// which file they open. The array has twelve entries, indices 0 to 11.
    /// </summary>
    public static readonly string[] ASSETBUNDLE_FILES = new string[]{"story_bg_0512", "story_ch_1026", "incubator_0512", "adventure", "thema_0", "thema_1", "thema_2", "thema_3", "thema_4", "thema_5", "prologue","inapp_new"};
    /// <summary>
    /// Holds the same six thema_ names as ASSETBUNDLE_FILES indices 4 to 9, in a different order.
    /// readonly stops reassignment of these arrays, not edits to their elements.
    /// </summary>
    public static readonly string[] ASSETBUNDLE_THEMAS = new string[]{"thema_0", "thema_3", "thema_5", "thema_1", "thema_2","thema_4"};

    /// <summary>
    /// These guide pages and the social links below are static but neither const nor readonly, so
    /// any code can overwrite them.
    /// </summary>
    public static string GREATION_GUIDE_EN = "http://news.gameservice.example/becomeNews_v1.0/api/notice/regView.ctv?appPackage=alsavio&noticeId=d1db671cce96f958b24b613b26577451";
    public static string GREATION_GUIDE_TW = "http://news.gameservice.example/becomeNews_v1.0/api/notice/regView.ctv?appPackage=alsavio&noticeId=b34442304af04631faa2644947a9fd48";
    public static string FACE_BOOK_EN = "https://www.facebook.com/ExampleStudioUS/";
    public static string FACE_BOOK_TW = "https://www.facebook.com/ExampleStudioTW/";

    public static string TWITTER_SHARE = "https://twitter.com/ExampleStudioUS";

    public static string TOUTUBE_SHARE_TW = "https://www.youtube.com/channel/EXAMPLE_CHANNEL_TW";
    public static string TOUTUBE_SHARE_EN = "https://www.youtube.com/channel/EXAMPLE_CHANNEL_EN";

    public static string INSTAR_SHARE = "https://www.instagram.com/examplestudio_tw";

    /// <summary>
    /// In these format strings, {0}, {1} and {2} fill today, isTest and lang in that order. The
    /// package name in the query is the same literal as PAKAGE_NAME.
    /// </summary>
    public static string SERVER_URL_PACKAGE = "http://api.gameservice.example/products/excuteGetPackage.ctv?packageNm=com.welnebex.littlecannedboyglobal&today={0}&isTest={1}&lang={2}";
    public static string SERVER_URL_BOUNUS = "http://api.gameservice.example/products/excuteGetBounus.ctv?packageNm=com.welnebex.littlecannedboyglobal&today={0}&isTest={1}&lang={2}";
    /// <summary>
    /// Takes only two arguments: {0} for today and {1} for isTest. String.Format ignores a third
    /// argument, but passing fewer than two throws FormatException.
    /// </summary>
    public static string SERVER_URL_CAN = "http://api.gameservice.example/products/canned/excuteGetCan.ctv?today={0}&isTest={1}";

    public const string URL_GENERATEUSER = "http://coupon.gameservice.example/becomeCoupon/init/excuteGenerateUser.ctv";
    public const string URL_CHECKCOUPON = "http://coupon.gameservice.example/becomeCoupon/couponUs/excuteChkCoupon.ctv";
    public const string URL_USECOUPON = "http://coupon.gameservice.example/becomeCoupon/couponUs/excuteUseCoupon.ctv";
    public const string URL_USECOUPON_CONF = "http://coupon.gameservice.example/becomeCoupon/couponUs/excuteUseCouponConf.ctv";

    /// <summary>
    /// Prices are plain ints, and the code gives no unit for them.
    /// </summary>
    public const int SLOT_PACKAGE_PRICE = 1000;

    public const int ADVENTURE_PACKAGE_PRICE = 1000;

	public const int PET_PACKAGE_PRICE = 2000;


    /// <summary>
    /// Six entries, the same count as the pet_buy_ and pet_time_ keys in SaveKeyName (suffixes 0 to
    /// 5).
    /// </summary>
    public static readonly string[] PET_NAMES = new string[]{"pet_chick_SkeletonData", "pet_rabbit_SkeletonData", "pet_cat_SkeletonData", "pet_hamster_SkeletonData", "pet_raccoondog_SkeletonData", "pet_dog_SkeletonData"};

	/// <summary>
	/// PARAM_EVENT_USERID and PARAM_USERID are both userId, so either constant yields the same
	/// field name.
	/// </summary>
	public const string PARAM_EVENT_USERID = "userId";
	public const string PARAM_EVENT_PACKAGE = "appPackage";
	public const string PARAM_EVENT_APPID = "appId";
	public const string PARAM_EVENT_ID = "evtId";

	public const string PARAM_USERID = "userId";
	public const string PARAM_PACKAGENM = "packageNm";
	public const string PARAM_COUPONNUM = "couponNum";
	public const string PARAM_CERTFLAG = "certFlag";
	/// <summary>
	/// Builds a full bundle URL from an array index. An index outside 0 to ASSETBUNDLE_FILES.Length
	/// - 1 throws IndexOutOfRangeException. Index 11 gives URL_ASSETBUNDLE_PATH followed by
	/// inapp_new.
	/// </summary>
	public static string getAssetBundleFile(int index)
	{
		return URL_ASSETBUNDLE_PATH + ASSETBUNDLE_FILES[index];
	}

	/// <summary>
	/// Appends any name to the path without checking it against ASSETBUNDLE_FILES, so names outside
	/// the list also work. C# concatenation treats a null name as empty text, which yields the bare
	/// path.
	/// </summary>
	public static string getAssetBundleFile(string lastFileName)
	{
		return URL_ASSETBUNDLE_PATH + lastFileName;
	}

	/// <summary>
	/// Returns a new array on each call, one URL per ASSETBUNDLE_FILES entry in the same order, so
	/// callers can modify it without touching the source list.
	/// </summary>
	public static string[] getAssetBundleFiles()
	{
		string[] files = new string[ASSETBUNDLE_FILES.Length];
		for(int i = 0 ; i < ASSETBUNDLE_FILES.Length; i++)
		{
			files[i] = URL_ASSETBUNDLE_PATH + ASSETBUNDLE_FILES[i];
		}
		return files;
	}

	#region RESPONSE_INFO
	public const string RETURN_CODE = "code";
	public const string RETURN_DESC = "desc";
	#endregion RESPONSE_INFO

	#region DATA_INDEX
	/// <summary>
	/// TAB_SCENES at the end repeats five of these scene names as literals rather than referencing
	/// them, so a rename here must also be made there.
	/// </summary>
	public const string SCENE_MAIN = "Main";
	public const string SCENE_INCUBATOR = "Incubator";
	public const string SCENE_SHOP = "Shop";
	public const string SCENE_TOWN = "Town";
	public const string SCENE_ADVENTURE = "Adventure";
    public const string SCENE_EVENT = "Event";
    public const string SCENE_LIBRARY = "Library";
	public const string SCENE_TALK = "Talk";
	public const string SCENE_PROLOGUE = "Prologue";
	public const string KEY_FILEPATH = "filepath";
	public const string DATA_INDEX = "index";
	#endregion DATA_INDEX

	#region During_DB
	/// <summary>
	/// This value holds non-ASCII text, so the file must be saved in an encoding such as UTF-8 that
	/// preserves it.
	/// </summary>
	public const string STRING_NOTIFICATION_TITLE = "통조림 소년";

	/// <summary>
	/// Among these top-level key names, those ending in an underscore are prefixes. SaveKeyName
	/// shows their full forms as prefix plus a number; for example, pet_buy_ with 3 gives
	/// pet_buy_3.
	/// </summary>
	public static readonly string USERINFO_INIT = "init";
	public static readonly string USERINFO_GOLD = "gold";
	public static readonly string USERINFO_GEM = "gem";
	public static readonly string USERINFO_TICKET = "ticket";
	public static readonly string USERINFO_POINT = "point";
	public static readonly string USERINFO_BGM_VOLUME = "bgm_volume";
	public static readonly string USERINFO_SOUND_VOLUME = "sound_volume";
    public static readonly string USERINFO_TODAY_CHECK = "today_check";
	/// <summary>
	/// SaveKeyName expands this prefix for suffixes 0 to 6, seven keys.
	/// </summary>
	public static readonly string USERINFO_INCUBATOR_UPGRADE = "incubator_upgrade_";
	/// <summary>
	/// Expanded for 0 to 7 in SaveKeyName. town_build_thema_ below also starts with town_build_, so
	/// any match on that prefix also catches the thema keys.
	/// </summary>
	public static readonly string USERINFO_TOWN_BUILD = "town_build_";
	public static readonly string USERINFO_TOWN_BUILD_THEMA = "town_build_thema_";
	public static readonly string USERINFO_COUPON_ID = "coupon_id";
	public static readonly string USERINFO_TREASURE_BOX_TIME = "treasure_box_time";
	public static readonly string USERINFO_TREASURE_BOX_COUNT = "treasure_box_count";
    public static readonly string USERINFO_CH_STORY_NEW = "ch_story_new";
	public static readonly string USERINFO_SHOP_INTRO = "shop_intro";
	/// <summary>
	/// pet_buy_ and pet_time_ each expand for 0 to 5 in SaveKeyName, matching the six PET_NAMES.
	/// </summary>
	public static readonly string USERINFO_PET_BUY = "pet_buy_";
	/// <summary>
	/// Expanded for suffixes 0 to 11 in SaveKeyName.
	/// </summary>
	public static readonly string USERINFO_THEMA_BUY = "thema_buy_";
	public static readonly string USERINFO_THEMA_USE = "thema_use";
	/// <summary>
	/// Expanded for suffixes 0 to 2 in SaveKeyName.
	/// </summary>
	public static readonly string USERINFO_MAIN_BUTTON_SHOW = "main_button_show_";
	public static readonly string USERINFO_ADVENTURE_SIZE = "adventure_size";
	public static readonly string USERINFO_ADD_CAN_COUNT = "add_can_count";
	public static readonly string USERINFO_REVIEW_COUNT = "review_count";
	public static readonly string USERINFO_REVIEW = "review";
	public static readonly string USERINFO_PROLOGUE = "prologue";
	public static readonly string USERINFO_QUEST_INDEX = "quest_index";
	public static readonly string USERINFO_QUEST_PROCESS = "quest_process";
	public static readonly string USERINFO_QUEST_COUNT = "quest_count";
	public static readonly string USERINFO_PET_TIME = "pet_time_";
	public static readonly string USERINFO_UNITY_AD_COUNT = "unity_ad_count";
	public static readonly string USERINFO_UNITY_AD_TIME = "unity_ad_time";

    public static readonly string USERINFO_INAPP_BUY = "inapp_buy_";
    public static readonly string USERINFO_INAPP_PACKAGE_ENABLE = "inapp_package_enable_";
    public static readonly string USERINFO_INAPP_VISIBLE = "inapp_visible_";

    /// <summary>
    /// Expanded for suffixes 0 to 4 in SaveKeyName.
    /// </summary>
    public static readonly string USERINFO_SNS = "sns_";
    public static readonly string USERINFO_EVERYDAY_ENDTIME = "everyday_endtime";
    public static readonly string USERINFO_LOW_GOLD_POPUP = "low_gold_popup";

    public static readonly string USERINFO_BONUS_MISSION = "bonus_misson";

    public static readonly string USERINFO_VIDEO_MISSION = "video_misson";

    public static readonly string USERINFO_USER_ID = "user_id";

    public static readonly string USERINFO_CHECK_EVENT = "check_event";

    public static readonly string USERINFO_SKIN_BUY = "skin_buy_";
    public static readonly string USERINFO_SET_SKIN = "set_skin_";

    public static readonly string USERINFO_ONCE_INCUBATOR = "once_incubator";
    public static readonly string USERINFO_ONCE_GOLDPOPUP = "once_goldpopup";
    public static readonly string USERINFO_ONCE_ALERT = "once_alert0328";

    public static readonly string USERINFO_DB_VERSION = "db_version";

    public static readonly string USERINFO_ILLUST_TWITTER = "illust_twitter_";


    /// <summary>
    /// SaveKeyName.USERINFO_EVENT_POINT is this prefix already joined with 3, not the bare prefix,
    /// even though both members share a name.
    /// </summary>
    public static readonly string USERINFO_EVENT_POINT = "event_point_";

    /// <summary>
    /// Lists key names spelled out in full. Many values repeat top-level ones verbatim, so each
    /// copy must be edited separately. Inside this class an unqualified name such as TWITTER_SHARE
    /// resolves to the nested member, not to Strings.TWITTER_SHARE.
    /// </summary>
    public class SaveKeyName
    {
        public static readonly string USERINFO_GOLD = "gold";
        public static readonly string USERINFO_GEM = "gem";
        public static readonly string USERINFO_TICKET = "ticket";
        public static readonly string USERINFO_POINT = "point";
        public static readonly string USERINFO_TODAY_CHECK = "today_check";
        public static readonly string USERINFO_COUPON_ID = "coupon_id";
        public static readonly string USERINFO_TREASURE_BOX_TIME = "treasure_box_time";
        public static readonly string USERINFO_TREASURE_BOX_COUNT = "treasure_box_count";
        public static readonly string USERINFO_CH_STORY_NEW = "ch_story_new";
        public static readonly string USERINFO_SHOP_INTRO = "shop_intro";
        public static readonly string USERINFO_THEMA_USE = "thema_use";
        public static readonly string USERINFO_ADVENTURE_SIZE = "adventure_size";
        public static readonly string USERINFO_ADD_CAN_COUNT = "add_can_count";
        public static readonly string USERINFO_REVIEW_COUNT = "review_count";
        public static readonly string USERINFO_REVIEW = "review";
        public static readonly string USERINFO_PROLOGUE = "prologue";
        public static readonly string USERINFO_QUEST_INDEX = "quest_index";
        public static readonly string USERINFO_QUEST_PROCESS = "quest_process";
        public static readonly string USERINFO_QUEST_COUNT = "quest_count";
        public static readonly string USERINFO_UNITY_AD_COUNT = "unity_ad_count";
        public static readonly string USERINFO_UNITY_AD_TIME = "unity_ad_time";
        public static readonly string USERINFO_EVERYDAY_ENDTIME = "everyday_endtime";
        public static readonly string USERINFO_LOW_GOLD_POPUP = "low_gold_popup";
        public static readonly string USERINFO_BONUS_MISSION = "bonus_misson";
        public static readonly string USERINFO_VIDEO_MISSION = "video_misson";
        public static readonly string USERINFO_USER_ID = "user_id";
        public static readonly string USERINFO_CHECK_EVENT = "check_event";
        public static readonly string USERINFO_ONCE_INCUBATOR = "once_incubator";
        public static readonly string USERINFO_ONCE_GOLDPOPUP = "once_goldpopup";
        public static readonly string USERINFO_ONCE_ALERT = "once_alert0328";
        public static readonly string USERINFO_DB_VERSION = "db_version";

        /// <summary>
        /// Covers only suffix 3 of the event_point_ prefix.
        /// </summary>
        public static readonly string USERINFO_EVENT_POINT = "event_point_3";

        /// <summary>
        /// Each numbered block from here on joins one top-level prefix to contiguous suffixes
        /// starting at 0; here that is five keys, 0 to 4.
        /// </summary>
        public static readonly string USERINFO_SNS_0 = "sns_0";
        public static readonly string USERINFO_SNS_1 = "sns_1";
        public static readonly string USERINFO_SNS_2 = "sns_2";
        public static readonly string USERINFO_SNS_3 = "sns_3";
        public static readonly string USERINFO_SNS_4 = "sns_4";

        public static readonly string USERINFO_PET_TIME_0 = "pet_time_0";
        public static readonly string USERINFO_PET_TIME_1 = "pet_time_1";
        public static readonly string USERINFO_PET_TIME_2 = "pet_time_2";
        public static readonly string USERINFO_PET_TIME_3 = "pet_time_3";
        public static readonly string USERINFO_PET_TIME_4 = "pet_time_4";
        public static readonly string USERINFO_PET_TIME_5 = "pet_time_5";

        public static readonly string USERINFO_MAIN_BUTTON_SHOW_0 = "main_button_show_0";
        public static readonly string USERINFO_MAIN_BUTTON_SHOW_1 = "main_button_show_1";
        public static readonly string USERINFO_MAIN_BUTTON_SHOW_2 = "main_button_show_2";

        public static readonly string USERINFO_PET_BUY_0 = "pet_buy_0";
        public static readonly string USERINFO_PET_BUY_1 = "pet_buy_1";
        public static readonly string USERINFO_PET_BUY_2 = "pet_buy_2";
        public static readonly string USERINFO_PET_BUY_3 = "pet_buy_3";
        public static readonly string USERINFO_PET_BUY_4 = "pet_buy_4";
        public static readonly string USERINFO_PET_BUY_5 = "pet_buy_5";

        /// <summary>
        /// Twelve keys, suffixes 0 to 11.
        /// </summary>
        public static readonly string USERINFO_THEMA_BUY_0 = "thema_buy_0";
        public static readonly string USERINFO_THEMA_BUY_1 = "thema_buy_1";
        public static readonly string USERINFO_THEMA_BUY_2 = "thema_buy_2";
        public static readonly string USERINFO_THEMA_BUY_3 = "thema_buy_3";
        public static readonly string USERINFO_THEMA_BUY_4 = "thema_buy_4";
        public static readonly string USERINFO_THEMA_BUY_5 = "thema_buy_5";
        public static readonly string USERINFO_THEMA_BUY_6 = "thema_buy_6";
        public static readonly string USERINFO_THEMA_BUY_7 = "thema_buy_7";
        public static readonly string USERINFO_THEMA_BUY_8 = "thema_buy_8";
        public static readonly string USERINFO_THEMA_BUY_9 = "thema_buy_9";
        public static readonly string USERINFO_THEMA_BUY_10 = "thema_buy_10";
        public static readonly string USERINFO_THEMA_BUY_11 = "thema_buy_11";

        /// <summary>
        /// Seven keys, suffixes 0 to 6.
        /// </summary>
        public static readonly string USERINFO_INCUBATOR_UPGRADE_0 = "incubator_upgrade_0";
        public static readonly string USERINFO_INCUBATOR_UPGRADE_1 = "incubator_upgrade_1";
        public static readonly string USERINFO_INCUBATOR_UPGRADE_2 = "incubator_upgrade_2";
        public static readonly string USERINFO_INCUBATOR_UPGRADE_3 = "incubator_upgrade_3";
        public static readonly string USERINFO_INCUBATOR_UPGRADE_4 = "incubator_upgrade_4";
        public static readonly string USERINFO_INCUBATOR_UPGRADE_5 = "incubator_upgrade_5";
        public static readonly string USERINFO_INCUBATOR_UPGRADE_6 = "incubator_upgrade_6";

        /// <summary>
        /// Eight keys, 0 to 7, while town_build_thema_ below has six, 0 to 5.
        /// </summary>
        public static readonly string USERINFO_TOWN_BUILD_0 = "town_build_0";
        public static readonly string USERINFO_TOWN_BUILD_1 = "town_build_1";
        public static readonly string USERINFO_TOWN_BUILD_2 = "town_build_2";
        public static readonly string USERINFO_TOWN_BUILD_3 = "town_build_3";
        public static readonly string USERINFO_TOWN_BUILD_4 = "town_build_4";
        public static readonly string USERINFO_TOWN_BUILD_5 = "town_build_5";
        public static readonly string USERINFO_TOWN_BUILD_6 = "town_build_6";
        public static readonly string USERINFO_TOWN_BUILD_7 = "town_build_7";

        public static readonly string USERINFO_TOWN_BUILD_THEMA_0 = "town_build_thema_0";
        public static readonly string USERINFO_TOWN_BUILD_THEMA_1 = "town_build_thema_1";
        public static readonly string USERINFO_TOWN_BUILD_THEMA_2 = "town_build_thema_2";
        public static readonly string USERINFO_TOWN_BUILD_THEMA_3 = "town_build_thema_3";
        public static readonly string USERINFO_TOWN_BUILD_THEMA_4 = "town_build_thema_4";
        public static readonly string USERINFO_TOWN_BUILD_THEMA_5 = "town_build_thema_5";

        /// <summary>
        /// set_skin_ and skin_buy_ below each run from 0 to 35, thirty-six keys apiece.
        /// </summary>
        public static readonly string USERINFO_SET_SKIN_0 = "set_skin_0";
        public static readonly string USERINFO_SET_SKIN_1 = "set_skin_1";
        public static readonly string USERINFO_SET_SKIN_2 = "set_skin_2";
        public static readonly string USERINFO_SET_SKIN_3 = "set_skin_3";
        public static readonly string USERINFO_SET_SKIN_4 = "set_skin_4";
        public static readonly string USERINFO_SET_SKIN_5 = "set_skin_5";
        public static readonly string USERINFO_SET_SKIN_6 = "set_skin_6";
        public static readonly string USERINFO_SET_SKIN_7 = "set_skin_7";
        public static readonly string USERINFO_SET_SKIN_8 = "set_skin_8";
        public static readonly string USERINFO_SET_SKIN_9 = "set_skin_9";
        public static readonly string USERINFO_SET_SKIN_10 = "set_skin_10";
        public static readonly string USERINFO_SET_SKIN_11 = "set_skin_11";
        public static readonly string USERINFO_SET_SKIN_12 = "set_skin_12";
        public static readonly string USERINFO_SET_SKIN_13 = "set_skin_13";
        public static readonly string USERINFO_SET_SKIN_14 = "set_skin_14";
        public static readonly string USERINFO_SET_SKIN_15 = "set_skin_15";
        public static readonly string USERINFO_SET_SKIN_16 = "set_skin_16";
        public static readonly string USERINFO_SET_SKIN_17 = "set_skin_17";
        public static readonly string USERINFO_SET_SKIN_18 = "set_skin_18";
        public static readonly string USERINFO_SET_SKIN_19 = "set_skin_19";
        public static readonly string USERINFO_SET_SKIN_20 = "set_skin_20";
        public static readonly string USERINFO_SET_SKIN_21 = "set_skin_21";
        public static readonly string USERINFO_SET_SKIN_22 = "set_skin_22";
        public static readonly string USERINFO_SET_SKIN_23 = "set_skin_23";
        public static readonly string USERINFO_SET_SKIN_24 = "set_skin_24";
        public static readonly string USERINFO_SET_SKIN_25 = "set_skin_25";
        public static readonly string USERINFO_SET_SKIN_26 = "set_skin_26";
        public static readonly string USERINFO_SET_SKIN_27 = "set_skin_27";
        public static readonly string USERINFO_SET_SKIN_28 = "set_skin_28";
        public static readonly string USERINFO_SET_SKIN_29 = "set_skin_29";
        public static readonly string USERINFO_SET_SKIN_30 = "set_skin_30";
        public static readonly string USERINFO_SET_SKIN_31 = "set_skin_31";
        public static readonly string USERINFO_SET_SKIN_32 = "set_skin_32";
        public static readonly string USERINFO_SET_SKIN_33 = "set_skin_33";
        public static readonly string USERINFO_SET_SKIN_34 = "set_skin_34";
        public static readonly string USERINFO_SET_SKIN_35 = "set_skin_35";

        public static readonly string USERINFO_SKIN_BUY_0 = "skin_buy_0";
        public static readonly string USERINFO_SKIN_BUY_1 = "skin_buy_1";
        public static readonly string USERINFO_SKIN_BUY_2 = "skin_buy_2";
        public static readonly string USERINFO_SKIN_BUY_3 = "skin_buy_3";
        public static readonly string USERINFO_SKIN_BUY_4 = "skin_buy_4";
        public static readonly string USERINFO_SKIN_BUY_5 = "skin_buy_5";
        public static readonly string USERINFO_SKIN_BUY_6 = "skin_buy_6";
        public static readonly string USERINFO_SKIN_BUY_7 = "skin_buy_7";
        public static readonly string USERINFO_SKIN_BUY_8 = "skin_buy_8";
        public static readonly string USERINFO_SKIN_BUY_9 = "skin_buy_9";
        public static readonly string USERINFO_SKIN_BUY_10 = "skin_buy_10";
        public static readonly string USERINFO_SKIN_BUY_11 = "skin_buy_11";
        public static readonly string USERINFO_SKIN_BUY_12 = "skin_buy_12";
        public static readonly string USERINFO_SKIN_BUY_13 = "skin_buy_13";
        public static readonly string USERINFO_SKIN_BUY_14 = "skin_buy_14";
        public static readonly string USERINFO_SKIN_BUY_15 = "skin_buy_15";
        public static readonly string USERINFO_SKIN_BUY_16 = "skin_buy_16";
        public static readonly string USERINFO_SKIN_BUY_17 = "skin_buy_17";
        public static readonly string USERINFO_SKIN_BUY_18 = "skin_buy_18";
        public static readonly string USERINFO_SKIN_BUY_19 = "skin_buy_19";
        public static readonly string USERINFO_SKIN_BUY_20 = "skin_buy_20";
        public static readonly string USERINFO_SKIN_BUY_21 = "skin_buy_21";
        public static readonly string USERINFO_SKIN_BUY_22 = "skin_buy_22";
        public static readonly string USERINFO_SKIN_BUY_23 = "skin_buy_23";
        public static readonly string USERINFO_SKIN_BUY_24 = "skin_buy_24";
        public static readonly string USERINFO_SKIN_BUY_25 = "skin_buy_25";
        public static readonly string USERINFO_SKIN_BUY_26 = "skin_buy_26";
        public static readonly string USERINFO_SKIN_BUY_27 = "skin_buy_27";
        public static readonly string USERINFO_SKIN_BUY_28 = "skin_buy_28";
        public static readonly string USERINFO_SKIN_BUY_29 = "skin_buy_29";
        public static readonly string USERINFO_SKIN_BUY_30 = "skin_buy_30";
        public static readonly string USERINFO_SKIN_BUY_31 = "skin_buy_31";
        public static readonly string USERINFO_SKIN_BUY_32 = "skin_buy_32";
        public static readonly string USERINFO_SKIN_BUY_33 = "skin_buy_33";
        public static readonly string USERINFO_SKIN_BUY_34 = "skin_buy_34";
        public static readonly string USERINFO_SKIN_BUY_35 = "skin_buy_35";

        /// <summary>
        /// These three keys exist only in SaveKeyName. TWITTER_SHARE here is a key name, separate
        /// from the link with the same name in Strings.
        /// </summary>
        public static readonly string RUBY_GLO = "ruby_glo";
        public static readonly string ADD_VIEW_FALSE = "adview_false";

        public static readonly string TWITTER_SHARE = "twitter_share";

    }
    #endregion During_DB
    /// <summary>
    /// Equal, in order, to SCENE_INCUBATOR, SCENE_SHOP, SCENE_TOWN, SCENE_ADVENTURE and
    /// SCENE_EVENT, but written as separate literals.
    /// </summary>
    public static readonly string[] TAB_SCENES = new string[]{"Incubator", "Shop", "Town", "Adventure", "Event"};
}
