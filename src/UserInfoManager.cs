/*
 * Keeps the player's persistent state in SecurityPlayerPrefs through typed getters and setters:
 * currencies, volumes, upgrade levels, purchase flags, quest progress and one-time tutorial flags.
 * Every setter writes and saves at once, and every getter supplies its own default for keys that
 * were never written. Many keys are built by appending an index, id or name to a base key, so one
 * base key covers a whole family of values. Booleans are stored as bool.ToString text and parsed
 * back, and initUserData seeds first-run values a single time behind a stored flag.
 */
using UnityEngine;
using System;

public class UserInfoManager : Singleton<UserInfoManager>
{
	public void initUserData()
	{
		// The body runs only while USERINFO_INIT is unset or false, and it sets that flag at the
		// end, so the table wipes and seeding happen once until that key is cleared.
		if(getSecurityBool(Strings.USERINFO_INIT,false) == false)
		{
			Singleton<DBManager>.Instance.deleteTable("DBCan");
			Singleton<DBManager>.Instance.deleteTable("DBBuildStory");
			Singleton<DBManager>.Instance.deleteTable ("DBAdventureLog");
			Singleton<DBManager>.Instance.deleteTable("DBCharecter");
			Singleton<DBManager>.Instance.deleteTable("DBDailyQuest");

			// Seeds incubator types 0, 1, 3 and 4 at level 0; type 2 is not seeded and keeps
			// reading -1 from getIncubatorUpgrade.
			setIncubatorUpgrade(0, 0);
			setIncubatorUpgrade(1, 0);
			setIncubatorUpgrade(3, 0);
			setIncubatorUpgrade(4, 0);

			// On first run, theme 0 is marked as owned and town building 0 is set to level 0.
			setThemaBuy(0, true);

			setTownBuildInfo(0, 0);

			setSecurityBool(Strings.USERINFO_INIT, true);
		}
	}

#region original PlayerPref
	// Int
	public int getSecurityInt(string key, int value) {
		// The second argument is the default returned when the key has never been written.
		return SecurityPlayerPrefs.GetInt(key, value);
	}
	
	// String
	public string getSecurityString(string key, string value) {
		return SecurityPlayerPrefs.GetString(key, value);
	}
	
	// Float
	public float getSecurityFloat(string key, float value) {
		return SecurityPlayerPrefs.GetFloat(key, value);
	}
	
	// Long
	public long getSecurityLong(string key, long value) {
		return SecurityPlayerPrefs.GetLong(key, value);
	}
	
	// Boolean
	public bool getSecurityBool(string key, bool value) {
		// Bools live as "True"/"False" strings; the default goes through the same ToString, so a
		// missing key parses back to the given default.
		return bool.Parse(SecurityPlayerPrefs.GetString(key, value.ToString()));
	}

	// Int
	public void setSecurityInt(string key, int value) {
		// Each setter saves right after writing, so callers do not need a separate Save call.
		SecurityPlayerPrefs.SetInt(key, value);
		SecurityPlayerPrefs.Save();
	}
	
	// String
	public void setSecurityString(string key, string value) {
		SecurityPlayerPrefs.SetString(key, value);
		SecurityPlayerPrefs.Save();
	}
	
	// Float
	public void setSecurityFloat(string key, float value) {
		SecurityPlayerPrefs.SetFloat(key, value);
		SecurityPlayerPrefs.Save();
	}
	
	// Long
	public void setSecurityLong(string key, long value) {
		SecurityPlayerPrefs.SetLong(key, value);
		SecurityPlayerPrefs.Save();
	}
	
	// Boolean
	public void setSecurityBool(string key, bool value) {
		SecurityPlayerPrefs.SetString(key, value.ToString());
		SecurityPlayerPrefs.Save();
	}
#endregion


	/// <summary>
	/// 골드
	/// </summary>
	public int getGold()
	{
		return getSecurityInt(Strings.USERINFO_GOLD, 0);
	}
	
	public void addGold(int value)
	{
		// Read-modify-write: the new total is the stored balance plus value, e.g. 120 + 30 stores
		// 150. The added amount is also reported to the daily gold quest.
		setSecurityInt(Strings.USERINFO_GOLD, getGold() + value);

		//퀘스트
		SceneBase.Instance.setDailyQuestData(Integers.QCODE_GET_GOLD,value);//골드획득
	}
	
	public void minusGold(int value)
	{
		// Unlike addGold, this reports nothing to quests and applies no floor, e.g. 20 - 50 stores
		// -30.
		setSecurityInt(Strings.USERINFO_GOLD, getGold() - value);
	}

	/// <summary>
	/// 젬
	/// </summary>
	public int getGem()
	{
		return getSecurityInt(Strings.USERINFO_GEM, 0);
	}
	
	public void addGem(int value)
	{
		setSecurityInt(Strings.USERINFO_GEM, getGem() + value);
	}
	
	public void minusGem(int value)
	{
		setSecurityInt(Strings.USERINFO_GEM, getGem() - value);
	}

	/// <summary>
	/// 티켓
	/// </summary>
	public int getTicket()
	{
		return getSecurityInt(Strings.USERINFO_TICKET, 0);
	}
	
	public void addTicket(int value)
	{
		setSecurityInt(Strings.USERINFO_TICKET, getTicket() + value);
	}
	
	public void minusTicket(int value)
	{
		setSecurityInt(Strings.USERINFO_TICKET, getTicket() - value);
	}
	/// <summary>
	/// 포인트
	/// </summary>
	public int getPoint()
	{
		return getSecurityInt(Strings.USERINFO_POINT, 0);
	}
	
	public void addPoint(int value)
	{
		setSecurityInt(Strings.USERINFO_POINT, getPoint() + value);
	}
	
	public void minusPoint(int value)
	{
		setSecurityInt(Strings.USERINFO_POINT, getPoint() - value);
	}
	
	/// <summary>
	/// 배경음
	/// </summary>
	public float getBgmVolume()
	{
		// Volume reads as 1 until first set.
		return getSecurityFloat(Strings.USERINFO_BGM_VOLUME, 1);
	}
	
	public void setBgmVolume(float volume)
	{
		setSecurityFloat(Strings.USERINFO_BGM_VOLUME, volume);
	}
	
	/// <summary>
	/// 효과음
	/// </summary>
	public float getSoundVolume()
	{
		return getSecurityFloat(Strings.USERINFO_SOUND_VOLUME, 1);
	}
	
	public void setSoundVolume(float volume)
	{
		setSecurityFloat(Strings.USERINFO_SOUND_VOLUME, volume);
	}
	
	/// <summary>
	/// 오늘 출석한 날짜
	/// </summary>
	public string getTodayCheck()
	{
		// Reads as an empty string until a date has been stored.
		return getSecurityString(Strings.USERINFO_TODAY_CHECK, string.Empty);
	}
	
	public void lastTodayCheck(string date)
	{
		setSecurityString(Strings.USERINFO_TODAY_CHECK, date);
	}
	
	/// <summary>
	/// 부화장 업그레이드
	/// </summary>
	public int getIncubatorUpgrade(int type)
	{
		// The key is the base key followed by the type number, e.g. type 3 reads
		// USERINFO_INCUBATOR_UPGRADE + "3". Types never written read as -1.
		return getSecurityInt(Strings.USERINFO_INCUBATOR_UPGRADE + type, -1);
	}
	
	public void setIncubatorUpgrade(int type, int value)
	{

		setSecurityInt(Strings.USERINFO_INCUBATOR_UPGRADE + type, value);
	}

	public void addIncubatorUpgrade(int type)
	{
		// Builds on the -1 default: an unseeded type goes from -1 to 0, while a type at level 2
		// becomes 3.
		setSecurityInt(Strings.USERINFO_INCUBATOR_UPGRADE + type, getIncubatorUpgrade(type) + 1);
	}

	/// <summary>
	/// 마을 건물 레벨
	/// </summary>
	public int getTownBuildInfo(int index)
	{
		// A never-written building index reads -1, which keeps it apart from one seeded at level
		// 0.
		return getSecurityInt(Strings.USERINFO_TOWN_BUILD + index, -1);
	}
	
	public void setTownBuildInfo(int index, int value)
	{
		setSecurityInt(Strings.USERINFO_TOWN_BUILD + index, value);
	}
	/// <summary>
	/// 쿠폰 시리얼 코드
	/// </summary>
	public void setCouponUserId(string userId) 
	{
		setSecurityString(Strings.USERINFO_COUPON_ID, userId);
	}
	
	public string getCouponUserId() 
	{
		return getSecurityString(Strings.USERINFO_COUPON_ID, string.Empty);
	}
	
	/// <summary>
	/// 보물상자
	/// </summary>
	public void setTreasureBoxCount(int value) 
	{
		setSecurityInt(Strings.USERINFO_TREASURE_BOX_COUNT, value);
	}
	
	public int getTreasureBoxCount() 
	{
		return getSecurityInt(Strings.USERINFO_TREASURE_BOX_COUNT, 0);
	}

	public void setTreasureBoxTime(string time) 
	{
		setSecurityString(Strings.USERINFO_TREASURE_BOX_TIME, time);
	}
	
	public string getTreasureBoxTime() 
	{
		return getSecurityString(Strings.USERINFO_TREASURE_BOX_TIME, string.Empty);
	}

	/// <summary>
	/// 챕터별 스토리 새로운 플래그
	/// </summary>
	public void setChStoryNew(int chIndex, int storyIndex, bool value)
	{
		// The underscore keeps keys distinct: chapter 1 story 12 gives "1_12" after the base key,
		// while chapter 11 story 2 gives "11_2".
		setSecurityBool(Strings.USERINFO_CH_STORY_NEW + chIndex + "_" + storyIndex, value);
	}
	
	public bool getChStoryNew(int chIndex, int storyIndex)
	{
		// Defaults to true, so a story counts as new until it is explicitly set false.
		return getSecurityBool(Strings.USERINFO_CH_STORY_NEW + chIndex + "_" + storyIndex, true);
	}

	/// <summary>
	/// 상점 튜토리얼
	/// </summary>
	public void setShopIntro(bool value)
    {
        setSecurityBool(Strings.USERINFO_SHOP_INTRO, value);
    }

    public bool getShopIntro()  
    {
        return getSecurityBool(Strings.USERINFO_SHOP_INTRO, false);
    }
    
	/// <summary>
	/// 상점 펫 구입여부 
    /// </summary>
    public void setPetBuy(int index, bool value)
    {
        setSecurityBool(Strings.USERINFO_PET_BUY + index, value);
    }

    public bool getPetBuy(int index)
    {
        // Keyed per pet index; reads false until that index is bought.
        return getSecurityBool(Strings.USERINFO_PET_BUY + index, false);
    }

	/// <summary>
	/// 상점 배경 구입여부 
	/// </summary>
	public void setThemaBuy(int index, bool value)
	{
		setSecurityBool(Strings.USERINFO_THEMA_BUY + index, value);
	}
	
	public bool getThemaBuy(int index)
	{
		return getSecurityBool(Strings.USERINFO_THEMA_BUY + index, false);
	}

	/// <summary>
	/// 배경 사용
	/// </summary>
	public void setThemaUse(int index)
	{
		setSecurityInt(Strings.USERINFO_THEMA_USE, index);
	}
	
	public int getThemaUse()
	{
		// Defaults to theme 0, the one initUserData marks as owned.
		return getSecurityInt(Strings.USERINFO_THEMA_USE, 0);
	}

	public void setAdventureSize(int index)
	{
		setSecurityInt(Strings.USERINFO_ADVENTURE_SIZE, index);
	}
	
	public int getAdventureSize()
	{
		return getSecurityInt(Strings.USERINFO_ADVENTURE_SIZE, 0);
	}

	public int getAdventureMax()
	{
		// Capacity is the stored size plus three, e.g. size 2 gives 5, and an unset size gives 3.
		return getAdventureSize() + 3;
	}
	
	public void setMainButtonActive(int index, bool flag)
	{
		setSecurityBool(Strings.USERINFO_MAIN_BUTTON_SHOW + index, flag);
	}
	
	public bool getMainButtonActive(int index)
	{
		// Buttons default to visible until hidden.
		return getSecurityBool(Strings.USERINFO_MAIN_BUTTON_SHOW + index, true);
	}

	public void addCanCount()
	{
		// Increments from the stored count, which starts at 0.
		setSecurityInt(Strings.USERINFO_ADD_CAN_COUNT, getCanCount() + 1);
	}

	public int getCanCount()
	{
		return getSecurityInt(Strings.USERINFO_ADD_CAN_COUNT, 0);
	}

	public void setReviewCount(int value)
	{
		setSecurityInt(Strings.USERINFO_REVIEW_COUNT, value);
	}
	
	public int getReviewCount()
	{
		// Starts from Integers.REVIEW_COUNT until a value is first stored.
		return getSecurityInt(Strings.USERINFO_REVIEW_COUNT, Integers.REVIEW_COUNT);
	}

	public void setReview(bool flag)
	{
		setSecurityBool(Strings.USERINFO_REVIEW,flag);
	}
	
	public bool getReview()
	{
		return getSecurityBool(Strings.USERINFO_REVIEW,false);
	}
	public void setPrologue(bool flag)
	{
		setSecurityBool(Strings.USERINFO_PROLOGUE,flag);
	}

	
	public bool getPrologue()
	{
		return getSecurityBool(Strings.USERINFO_PROLOGUE,false);
	}
	
	/// <summary>
	/// 퀘스트 index
	/// </summary>
	public void setQuestIndex(int value)
	{
		setSecurityInt(Strings.USERINFO_QUEST_INDEX, value);
	}
	
	public int getQuestIndex()
	{
		return getSecurityInt(Strings.USERINFO_QUEST_INDEX, 0);
	}
	/// <summary>
	/// 퀘스트 진행사항
	/// </summary> 
	public void setQuestProcess(int value)
	{
		setSecurityInt(Strings.USERINFO_QUEST_PROCESS, value);
	}
	
	public int getQuestProcess()
	{
		// Progress defaults to 1, not 0.
		return getSecurityInt(Strings.USERINFO_QUEST_PROCESS, 1);
	}
	/// <summary>
	/// 퀘스트 카운트
	/// </summary> 
	public void setQuestCount(int value)
	{
		setSecurityInt(Strings.USERINFO_QUEST_COUNT, value);
	}
	
	public int getQuestCount()
	{
		return getSecurityInt(Strings.USERINFO_QUEST_COUNT, 0);
	}

	/// <summary>
	/// 펫 보상 시간
	/// </summary> 
	public void setPetTime(int index, string time)
	{
		setSecurityString(Strings.USERINFO_PET_TIME + index, time);
	}
	
	public string getPetTime(int index)
	{
		return getSecurityString(Strings.USERINFO_PET_TIME + index, string.Empty);
	}

	/// <summary>
	/// 동영상 광고 보상
	/// </summary> 
	public void setUnityAdCount(int value)
	{
		// The key includes TimeManager's current Date text, so each new day reads a fresh key
		// starting at 0; keys for earlier days stay stored.
		string _day = Singleton<TimeManager>.Instance.Date.ToString();
		setSecurityInt(Strings.USERINFO_UNITY_AD_COUNT+_day, value);
	}
	
	public int getUnityAdCount()
	{
		string _day = Singleton<TimeManager>.Instance.Date.ToString();
		return getSecurityInt(Strings.USERINFO_UNITY_AD_COUNT+_day, 0);
	}

	/// <summary>
	/// 동영상 광고 보상 시간
	/// </summary> 
	public void setUnityAdTime(string time)
	{
		setSecurityString(Strings.USERINFO_UNITY_AD_TIME, time);
	}
	
	public string getUnityAdTime()
	{
		return getSecurityString(Strings.USERINFO_UNITY_AD_TIME, string.Empty);
	}

	/// <summary>
	/// sns 
	/// </summary> 
	public void setSns(int index, bool flag)
	{
		//아규먼트 5 = 로비의 페이스북 버튼임
		if(index == 5)//로비 페이스북 버튼 보이게 하려고 숨기기 기능 북남향 처리
		{
			// Index 5 is redirected to main button 0 with the value inverted, so setSns(5, true)
			// stores false for that button. No USERINFO_SNS + 5 key is ever written.
			setMainButtonActive(0, !flag);
			return;
		}

		setSecurityBool(Strings.USERINFO_SNS + index, flag);
	}
	
	public bool getSns(int index)
	{
		if(index == 5)//5는 로비에 페이스북 버튼임(숨기는 보이는 기능을 북남향으로 반대로 함수 처리함 북남향으로하면 숨겨진게 보이고, 보이는게 가려짐)
		{
			// Mirrors setSns by returning the inverse of main button 0, which defaults to visible,
			// so getSns(5) is false on a fresh install.
			return !getMainButtonActive(0);
		}
		return getSecurityBool(Strings.USERINFO_SNS + index, false);
	}
	
	
	
	public void setInappBuy(string code, bool flag)
	{
		// Keyed by the product code string appended to the base key.
		setSecurityBool(Strings.USERINFO_INAPP_BUY + code, flag);
	}
	
	public bool getInappBuy(string code)
	{
		return getSecurityBool(Strings.USERINFO_INAPP_BUY + code, false);
	}
	
	
	public void setInappPackageEnable(int index, bool flag)
	{
		setSecurityBool(Strings.USERINFO_INAPP_PACKAGE_ENABLE + index, flag);
	}
	
	public bool getInappPackageEnable(int index)
	{
		// Packages count as enabled until explicitly disabled.
		return getSecurityBool(Strings.USERINFO_INAPP_PACKAGE_ENABLE + index, true);
	}

	public void setInappNotVisible(int index, bool flag)
	{
		setSecurityBool(Strings.USERINFO_INAPP_VISIBLE + index, flag);
	}
	
	public bool getInappNotVisible(int index)
	{
		return getSecurityBool(Strings.USERINFO_INAPP_VISIBLE + index, false);
	}

	/// <summary>
	/// 매일밤 12시 시간갱신
	/// </summary> 
	public void setEveryDayEndTime(string value)
	{
		setSecurityString(Strings.USERINFO_EVERYDAY_ENDTIME, value);
	}
	
	public string getEveryDayEndTime()
	{
		return getSecurityString(Strings.USERINFO_EVERYDAY_ENDTIME, string.Empty);
	}

	/// <summary>
	/// 저골드 팝업
	/// </summary> 
	public void setLowGoldPopup(bool flag)
	{
		setSecurityBool(Strings.USERINFO_LOW_GOLD_POPUP, flag);
	}
	
	public bool getLowGoldPopup()
	{
		return getSecurityBool(Strings.USERINFO_LOW_GOLD_POPUP, false);
	}

	/// <summary>
	/// 보너스
	/// </summary> 
	public void setBonusMission(int count)
	{
		setSecurityInt(Strings.USERINFO_BONUS_MISSION, count);
		// A toast appears only for counts of one or more, but the daily quest view is refreshed on
		// every call, including count 0.
		if(count >= 1) SceneBase.Instance.showQuestToast(Localization.Get("STRING_BONUS_MISSON_COMPLETE", true));
		Singleton<EventManager>.Instance.dailyQuestRefresh();
	}
	
	/// <summary>
	/// 보너스
	/// </summary> 
	public void minusBonusMission()
	{
		// Decrements without a toast but still refreshes quests; starting from 0 it stores -1.
		setSecurityInt(Strings.USERINFO_BONUS_MISSION, getBonusMisson()-1);
		Singleton<EventManager>.Instance.dailyQuestRefresh();
	}

	public int getBonusMisson()
	{
		return getSecurityInt(Strings.USERINFO_BONUS_MISSION, 0);
	}

	/// <summary>
	/// 동영상
	/// </summary> 
	public void setVideoMisson(int count)
	{
		setSecurityInt(Strings.USERINFO_VIDEO_MISSION, count);
		// Same toast and refresh rule as setBonusMission.
		if(count >= 1) SceneBase.Instance.showQuestToast(Localization.Get("STRING_BONUS_MISSON_COMPLETE", true));
		Singleton<EventManager>.Instance.dailyQuestRefresh();
	}

	public int getVideoMisson()
	{
		return getSecurityInt(Strings.USERINFO_VIDEO_MISSION, 0);
	}


	public string getUserId()
	{
		// Generated lazily: the first call with no stored id creates a GUID and saves it, and
		// later calls return that same value.
		string userId = getSecurityString(Strings.USERINFO_USER_ID, string.Empty);

		if(string.Empty.Equals(userId))
		{
			userId = Guid.NewGuid().ToString();
			setSecurityString(Strings.USERINFO_USER_ID, userId);
		}

		return userId;
	}


	/// <summary>
	/// 이벤트 체크
	/// </summary>
	public void setCheckEvent(bool flag)
	{
		setSecurityBool(Strings.USERINFO_CHECK_EVENT, flag);
	}
	
	public bool getCheckEvent()
	{
		// Defaults to true until cleared.
		return getSecurityBool(Strings.USERINFO_CHECK_EVENT, true);
	}
	
	//캐릭터 스킨 구입 여부
	public void setBuySkin(int chIndex, int skinIndex, bool flag){
		setSecurityBool(Strings.USERINFO_SKIN_BUY + chIndex + "_" + skinIndex, flag);
	}
	
	public bool getBuySkin(int chIndex, int skinIndex){
        // Skin 0 counts as owned for every character without reading storage.
        if(skinIndex == 0)
        {
            return true;
        }
		return getSecurityBool(Strings.USERINFO_SKIN_BUY + chIndex + "_" + skinIndex, false);
	}
	
	//캐릭터의 현재 스킨
	public void setSkin(int chIndex, int skinIndex){
		setSecurityInt(Strings.USERINFO_SET_SKIN + chIndex, skinIndex);
	}
	
	public int getSkin(int chIndex){
		// Characters with no stored choice use skin 0, which getBuySkin always treats as owned.
		return getSecurityInt(Strings.USERINFO_SET_SKIN + chIndex, 0);
	}
	/// <summary>
	/// 부화장 1회
	/// </summary>
	public void setOnceFlagIncubator(bool flag)
	{
		setSecurityBool(Strings.USERINFO_ONCE_INCUBATOR, flag);
	}
	
	public bool getOnceFlagIncubator()
	{
		return getSecurityBool(Strings.USERINFO_ONCE_INCUBATOR, false);
	}
	/// <summary>
	/// 부화장 돈모아서가기 1회
	/// </summary>
	public void setOnceFlagGoldPopup(bool flag)
	{
		setSecurityBool(Strings.USERINFO_ONCE_GOLDPOPUP, flag);
	}
	
	public bool getOnceFlagGoldPopup()
	{
		return getSecurityBool(Strings.USERINFO_ONCE_GOLDPOPUP, false);
	}
	
	
	/// <summary>
	/// 튜토리얼 다이얼로그
	/// </summary>
	public void setOnceAlert(bool flag)
	{
		setSecurityBool(Strings.USERINFO_ONCE_ALERT, flag);
	}
	
	public bool getOnceAlert()
	{
		return getSecurityBool(Strings.USERINFO_ONCE_ALERT, false);
	}
	
	/// <summary>
	/// db version
	/// </summary>
	public void setDBVersion(int value)
	{
		setSecurityInt(Strings.USERINFO_DB_VERSION, value);
	}
	
	public int getDBVersion()
	{
		// Reads 1 until a version is stored.
		return getSecurityInt(Strings.USERINFO_DB_VERSION, 1);
	}

	/// <summary>
	/// 일러스트 - 트위터
	/// </summary> 
	public void setIllustTwitter(string filename, bool flag)
	{
		setSecurityBool(Strings.USERINFO_ILLUST_TWITTER + filename, flag);
	}
	
	public bool getIllustTwitter(string filename)
	{
		return getSecurityBool(Strings.USERINFO_ILLUST_TWITTER + filename, false);
	}

	/// <summary>
	/// 이벤트 - 포인트
	/// </summary> 
	public void setEventPoint(int groupId, int value)
	{
		// One stored value per event group id.
		setSecurityInt(Strings.USERINFO_EVENT_POINT+groupId, value);
	}

	public int getEventPoint(int groupId)
	{
		return getSecurityInt(Strings.USERINFO_EVENT_POINT+groupId, 0);
	}

	/// <summary>
	/// 루비글로 모두받기
	/// </summary> 
	public void setPackageBuy()
	{
		setSecurityBool(Strings.SaveKeyName.RUBY_GLO, true);
	}
	
	public bool getPackageBuy()
	{
		return getSecurityBool(Strings.SaveKeyName.RUBY_GLO, false);
	}

	public void setViewFalse()
	{
		setSecurityBool(Strings.SaveKeyName.ADD_VIEW_FALSE, true);
	}
	
	public bool getViewFalse()
	{
		return getSecurityBool(Strings.SaveKeyName.ADD_VIEW_FALSE, false);
	}
	
	/// <summary>
	/// 트위터 공유 버튼
	/// </summary> 
	public void setTwitterShare()
	{
		setSecurityBool(Strings.SaveKeyName.TWITTER_SHARE, true);
	}
	
	public bool getTwitterShare()
	{
		return getSecurityBool(Strings.SaveKeyName.TWITTER_SHARE, false);
	}


	public void Save() {
		// Flushes explicitly, even though every setter here already saves after writing.
		SecurityPlayerPrefs.Save();
	}
}
