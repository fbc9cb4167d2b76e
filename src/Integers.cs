using UnityEngine;

public class Integers {

	public const int BONUS_MISSION_COUNT = 1;
	public const int BONUS_MISSION_REWARD = 1000;

	public const int VIDEO_MISSION_COUNT = 1;
	public const int VIDEO_MISSION_REWARD = 300;

	public static readonly int[] GEM_ADVENTURE_SIZE = {100, 200, 300, 400, 500};
	/// <summary>
	/// Has five entries, the same as GEM_ADVENTURE_SIZE.
	/// </summary>
	public static readonly int[] GEM_ADVENTURE_POTION = {2, 5, 10, 20, 25};

	public static readonly int[] ILLUST_LEVEL = { 15, 12, 9, 7, 5 };

	public const int INAPP_LOW_LEVEL = 0; // db상에 저장된 InAppType 참조.
	public const int INAPP_LEVEL_PACKAGE = 1;
	public const int INAPP_EVERY_DAY = 2;
	public const int INAPP_BLESS_PACKAGE = 3;
	public const int INAPP_ADVENTURE = 4;
	public const int INAPP_INCUBATOR = 5;
	
	public const int CHTYPE_ALL = -1;
	public const int CHTYPE_NORMAL = 0;
	public const int CHTYPE_EVENT = 1;

	public static readonly int[] GOLD_SHERE = {0, 300, 300, 300, 300, 300, 300, 300};
	
	public const int PET_CHICK = 0;
	public const int PET_RABBIT = 1;
	public const int PET_CAT = 2;
	public const int PET_HAMSTER = 3;
	public const int PET_RACCOON = 4;
	public const int PET_DOG = 5;

	// 총 펫 수(video)
	public const int PET_MAX = 6;
	
	// QCode. 이벤트를 발생시키기 위한 기능 1차 코드
	public const int QCODE_CAN_OPENNER = 1003; // 사냥기 업그레이드
	// From InventPop
	public const int QCODE_CAN_OPEN = 1011;
	/// <summary>
	/// Numbered codes follow the base one by one, so QCODE_CAN_OPEN + 3 gives 1014.
	/// </summary>
	public const int QCODE_CAN_OPEN1 = 1012;
	public const int QCODE_CAN_OPEN2 = 1013;
	public const int QCODE_CAN_OPEN3 = 1014;
	public const int QCODE_CAN_OPEN4 = 1015;
	public const int QCODE_CAN_OPEN5 = 1016;
	public const int QCODE_READ_STORY_CAN = 1101;
	public const int QCODE_READ_STORY_BUILD = 1102;

	// Unity에서 코드로, 부화장. 씬의 코드. 생성, 업그레이드 항목 전부
	public const int QCODE_INCUBATOR_UPGRADE_MIN = 2001;
	/// <summary>
	/// Keep incubator codes at or below this, since 3001 begins the adventure block.
	/// </summary>
	public const int QCODE_INCUBATOR_UPGRADE_MAX = 3000;

	// 모험 쪽
	public const int QCODE_ADVENTURE_START = 3001;
	// From InventPop
	public const int QCODE_ADVENTURE_START1 = 3002;
	/// <summary>
	/// Same pattern: QCODE_ADVENTURE_START + n, so START3 is 3004.
	/// </summary>
	public const int QCODE_ADVENTURE_START2 = 3003;
	public const int QCODE_ADVENTURE_START3 = 3004;
	public const int QCODE_ADVENTURE_START4 = 3005;
	public const int QCODE_ADVENTURE_START5 = 3006;
	public const int QCODE_ADVENTURE_START_POTION = 3011;
	public const int QCODE_ADVENTURE_USE_QUICK = 3031; // 단축키 획득.
	public const int QCODE_ADVENTURE_GET_ITEM = 3101;
	

	// Unity에서 코드로, 마을건설 항목, 건설 업그레이드
	public const int QCODE_TOWN_UPGRADE_MIN = 4001;
	/// <summary>
	/// Town codes end here, and 5001 begins the purchase block.
	/// </summary>
	public const int QCODE_TOWN_UPGRADE_MAX = 5000;

	// 구매처
	public const int QCODE_BUY_POINT = 5001;
	/// <summary>
	/// Purchase point n is QCODE_BUY_POINT + n, so POINT2 is 5003.
	/// </summary>
	public const int QCODE_BUY_POINT1 = 5002;
	public const int QCODE_BUY_POINT2 = 5003;
	public const int QCODE_BUY_POINT3 = 5004;
	public const int QCODE_BUY_POINT4 = 5005;
	public const int QCODE_BUY_POINT5 = 5006;

	// 사냥(모험)
	public const int QCODE_GET_CAN = 5101;
	/// <summary>
	/// Can source n is QCODE_GET_CAN + n, so CAN4 is 5105.
	/// </summary>
	public const int QCODE_GET_CAN1 = 5102;
	public const int QCODE_GET_CAN2 = 5103;
	public const int QCODE_GET_CAN3 = 5104;
	public const int QCODE_GET_CAN4 = 5105;
	public const int QCODE_GET_CAN5 = 5106;

	public const int QCODE_TREASURE_OPEN = 6001; // 상자 따기.
	public const int QCODE_ILLUST_GET = 6101; // 도감을 완성하면 보상받기.

	public const int QCODE_GET_GOLD = 7001; // 골드 받기
	public const int QCODE_DAILY_QUEST = 7101; // 일일 퀘스트 획득.

	public const int QUEST_READY = 0;
	public const int QUEST_ING = 1;
	public const int QUEST_COMPLETE = 2;
	public const int QUEST_NONE = 3;
	
	// 동영상 횟수 관련.
	public const int UNITY_AD_DAILY_MAX = 5; // 일일 광고 시청 회수.

	public const int ASSETBUNDLE_STORY_BG = 0;
	public const int ASSETBUNDLE_STORY_CH = 1;
	public const int ASSETBUNDLE_INCUBATOR = 2;
	public const int ASSETBUNDLE_ADVENTURE = 3;
	// 마을 배경. 0 ~ x까지 아이템들.
	public const int ASSETBUNDLE_THEMA0 = 4;

	/// <summary>
	/// Theme n sits at ASSETBUNDLE_THEMA0 + n, so theme 3 is bundle 7.
	/// </summary>
	public const int ASSETBUNDLE_THEMA1 = 5;
	public const int ASSETBUNDLE_THEMA2 = 6;
	public const int ASSETBUNDLE_THEMA3 = 7;
	public const int ASSETBUNDLE_THEMA4 = 8;
	public const int ASSETBUNDLE_THEMA5 = 9;

	/// <summary>
	/// Follows THEMA5 directly, so a theme added after it would share this value.
	/// </summary>
	public const int ASSETBUNDLE_PROLOGUE = 10;
	public const int ASSETBUNDLE_INAPP = 11;
	
	public const int ASSETBUNDLE_VERSION = 1; // 번들의 버전 변경시 올릴 것.

	public const int REVIEW_COUNT = 10;

	// SNS 공유하기로 획득하는 보상 포인트
	public const int POINT_TWITTER = 5;

	// 별점 주기시 획득 골드
	public const int GOLD_REVIEW = 250;

	public const int GOLD_TODAY_CHECK = 1000;

	// 옐로우 아이디 추가보상
	public const int GOLD_YELLOW_ID = 200;

	public const int TREASURE_BOX_MAX = 8;

	public const int TREASURE_BOX_TIME_MIN = 20;
	public const int TREASURE_BOX_TIME_MAX = 80;

	// 게임에서 사용하는 그룹 리스트

	public const int EVENT_GROUP_ID = 3; // 리스트의 개수와 같다.

	// 이밴트 로그의 형태 리스트

	public const int LOG_NORMAL = 0; // db상에 저장된 eventType 참조.
	public const int LOG_TICKET = 1;
	public const int LOG_CAN = 2;
	public const int LOG_GOLD = 3;

	// 현재 상태. 최초 타입을 참조한다.

	public const int CH_NONE = 0; // db상에 저장된 chType 참조.
	public const int CH_ADVENTURE_ING = 10;
	public const int CH_ADVENTURE_END = 11;
	public const int CH_ADVENTURE_QUICK = 12;

	public const int ADVENTURE_READY = 0;
	public const int ADVENTURE_ING = 1;
	public const int ADVENTURE_END = 2;

	// resource의 언어파일의 Tips 폴더 밑에 있는 항목 순서.
	public const int TIP_INCUBATOR_TOP = 0;
	public const int TIP_INCUBATOR_BUY = 1;
	public const int TIP_SHOP_BOTTOM = 2;
	public const int TIP_TOWN_TOP = 3;
	public const int TIP_LIBRARY_TOP = 4;
	public const int TIP_LIBRARY_BOTTOM = 5;
	public const int TIP_ADOPTION = 6;
	public const int TIP_TOWN_UPGRADE_TOP = 7;
	public const int TIP_TOWN_UPGRADE_BOTTOM = 8;
	public const int TIP_ADVENTURE_TOP = 9;
	public const int TIP_ADVENTURE_BOTTOM = 10;
	public const int TIP_EVENT_BOTTOM = 11;
	
	/// <summary>
	/// Each row is an x, y pair, and the row index picks the spot, 14 in all.
	/// </summary>
	public static readonly int[,] ADVENTURE_MAP_LOCATION = {
		{ -500, 15 }, // 숲 autumn
		{ -145, 180 }, // 집 winter
		{220, 95}, // 농장 spring
		{510, 100}, // 시장 spring
		{635, -135}, // 마시장 summer
		{710, 10}, // 우물 summer
		{260, -10}, // 교회 autumn
		{275, -120}, // 묘지 autumn
		{-100, -130}, // 택시 winter
		{-450, -190}, // 공원 winter
		{-480, -90}, // 개울 winter
		{-690, -155}, // 폐가 autumn
		{-510, 150}, // 명옥헌 winter
		{-690, 145} // 박물관 autumn
	};

	public const int ADVENTURE_BASE = 3;
	public const int ADVENTURE_INAPP_MAX = 5;
	/// <summary>
	/// Equals ADVENTURE_BASE plus ADVENTURE_INAPP_MAX: 3 + 5 = 8.
	/// </summary>
	public const int ADVENTURE_MAX = 8;

// 화면 기준

	public const float GAME_WIDTH = 720;
	public const float GAME_HEIGHT = 1280;

	public static Vector3 getMousePosition()
	{
		// Maps the pointer from pixels to a 720x1280 space centred on zero, stretching with no
		// regard for aspect ratio. On a 1080x1920 screen, (1080, 1920) gives (360, 640) and (540,
		// 960) gives (0, 0).
		float tempW = (1f/Screen.width) * Input.mousePosition.x;
		float tempH = (1f/Screen.height) * Input.mousePosition.y;
		// Subtracting half the width moves the origin to the centre, so the left edge maps to
		// -360.
		float originX = (GAME_WIDTH * tempW) - (GAME_WIDTH/2);
		float originY = (GAME_HEIGHT * tempH) - (GAME_HEIGHT/2);

		return new Vector3(originX, originY, 0);
	}

	public const int XML_TYPE_TALK = 0;
	public const int XML_TYPE_TALK_LEFT = 1;
	public const int XML_TYPE_TALK_CENTER = 2;
	public const int XML_TYPE_TALK_RIGHT = 3;
	public const int XML_TYPE_CHOICE = 4;
	
	public const int INCUBATOR_ROOM = 0;
	public const int INCUBATOR_BUCKET = 1;
	public const int INCUBATOR_WORKER = 2;
	public const int INCUBATOR_TOUCH = 3;
	public const int INCUBATOR_SIZEUP = 4;

	public const int INCUBATOR_MAX = 5;


	public const int CURRENCY_GOLD 		= 1;
	public const int CURRENCY_GEM 		= 2;
	public const int CURRENCY_TICKET 	= 3;
	public const int CURRENCY_POINT 	= 4;

	/// <summary>
	/// Set well apart from the 1 to 4 currency codes above, so it matches none of them.
	/// </summary>
	public const int CURRENCY_VIDEO		= 99; // video를 보는데에 qcode를 맡길 수 없으므로, 이렇게 처리함.


	public const int SHOP_TAB_PREMIUM	= 0;
	public const int SHOP_TAB_CAN 		= 1;
	public const int SHOP_TAB_PET		= 2;
	public const int SHOP_TAB_THEME		= 3;
	public const int SHOP_TAB_SKIN		= 4;

	public const float MIN_PER_CATEGORY = 51.42f;
	public const float MIN_PER_KM = 0.1f;
}
