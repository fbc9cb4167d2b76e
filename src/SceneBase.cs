/*
 * Boots the game and then stays as a shared hub for the rest of it. Awake and Start set frame,
 * sleep and language settings, hook this object's fade, exit and scene-change handlers into the
 * scene manager, and prepare user data, the database and character skeleton assets. Startup then
 * runs as a chain of callbacks: intro animation, asset-bundle check or download, ad-library init,
 * app version check, then cloud login. Other code reaches the static Instance for popups, toasts,
 * quest and daily-quest progress, purchase rewards, random character grants and ad counters.
 * Purchase, video-ad and offerwall results arrive through events subscribed in OnEnable and
 * removed in OnDisable.
 */
using UnityEngine;
using System.Collections;
using SA.Common.Pattern;
using System.Collections.Generic;

public class SceneBase : Scene
{
    /// <summary>
    /// Plays the intro animation at startup. The first scene change destroys it together with
    /// mAssetBundleDownload.
    /// </summary>
    public GameObject mIntro;
    
    /// <summary>
    /// Full-screen overlay whose alpha fadeIn and fadeOut tween between 0 and 1.
    /// </summary>
    public GameObject mFadeInOut;
    
    /// <summary>
    /// Used both as the tween length and as the time the fade coroutines wait, so a caller that
    /// waits on them sees the fade finish.
    /// </summary>
    const float FADE_DURATION = 0.25f;

    /// <summary>
    /// Shared OK popup for the asset-bundle prompt, the update prompt and the ad-init failure
    /// message; its callback runs when the player confirms.
    /// </summary>
    public PopupOk popupOk;

    public PopupOkCancel popupOKCancel;

    public PopupTodayCheck popupTodayCheck;

    public PopupGetCharecter popupGetCharecter;

    public PopupGold popupGold;

    public PopupPointBuy popupPointBuy;

    public PopupItemBuy popupItemBuy;

    public PopupIllust popupIllust;

    public PopupIllustGet popupIllustGet;

    public PopupNews popupNews;

    public PopupInapp popupInapp;

    public PopupGemParty popupGemParty;

    public PopupLowGold popupGuide;

    public PopupServerEvent popupServerEvent;

    public Capture TwitterCapture;

    public QuestIngToast questIngToast;

    /// <summary>
    /// Shown and hidden only through showLoading.
    /// </summary>
    public GameObject mLodaingBar;

    public GameObject popupEventPackage;

    public GameObject mAssetBundleDownload;

    /// <summary>
    /// Filled by assetBundleDownloadProgress with the fraction it receives.
    /// </summary>
    public UIProgressBar mProgressBarAssetBundle;

    /// <summary>
    /// Shows "done/total" bundle counts, starting at "0/N" in assetBundleDownload.
    /// </summary>
    public UILabel mLabelAssetBundle;

    public UILabel mLabelAssetTip;

    /// <summary>
    /// Instantiated under this object each time showQuestPopup runs.
    /// </summary>
    public GameObject mPrefabQuest;

    public GameObject mLabel_Test;

    public bool AdView = true;

    public PopupEventCan popupEventCan;

    public popupEventBonus mPopupEventBonus;

    public GameObject mPermissionPage;

    public bool PackagePopupOFF = false;
    public bool PopupEventBonusOFF = false;
    public bool PopupEventCanOFF = false;

    public int mTwitterIndex;

    public bool Test = false;


    /// <summary>
    /// Callback stored by PackageInApp and run by inappReward once one of the package products has
    /// been granted.
    /// </summary>
    private System.Action mActionOK;

    /// <summary>
    /// Awake sets these three to English values, and Start may replace them from the device
    /// language. SERVER_LANG can differ from LANGUAGE_TYPE (TW versus ZH-CHT).
    /// </summary>
    public static string SERVER_LANG = "EN";
    public static string LANGUAGE_TYPE = "EN";
    public static int LANGUAGE_NUM = 1;

    /// <summary>
    /// Assigned in Start, not Awake, so it stays null until this object's Start has run.
    /// </summary>
    public static SceneBase Instance { get; set; }

    public void TestCode(int type = 1)
    {

        Test = false;
        // Keeps the test label's visibility in step with the Test flag.
        mLabel_Test.SetActive(Test);
        if (Test)
        {
            if (type == 0)
            {
            }
            else
            {
            }
        }
    }

    void Awake()
    {
        // Unity ignores targetFrameRate while vSyncCount is non-zero, so vSync is turned off first
        // to make the 60 fps cap take effect.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;
        // Keeps the device screen from dimming while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // English defaults are in place before any other Start runs. The device-language switch in
        // Start only overrides them.
        Localization.language = "EN";


        LANGUAGE_TYPE = "EN";
        SERVER_LANG = "EN";
        LANGUAGE_NUM = 1;
    }

    void Start()
    {

        // Only English and Traditional Chinese are handled. Every other system language falls to
        // default and keeps the English values set in Awake.
        SystemLanguage mLang = Application.systemLanguage;

        switch (mLang)
        {

            case SystemLanguage.English:
                Localization.language = "EN";


                LANGUAGE_TYPE = "EN";
                SERVER_LANG = "EN";
                LANGUAGE_NUM = 1;
                break;
            case SystemLanguage.ChineseTraditional:

                Localization.language = "TW";

                LANGUAGE_TYPE = "TW";
                SERVER_LANG = "ZH-CHT";
                LANGUAGE_NUM = 2;
                break;
            default:
                break;
        }


        // From here on, other scripts and the callbacks below can reach this scene object through
        // Instance.
        Instance = this;

        // The scene manager calls these handlers during transitions: the two fade coroutines,
        // exit, and sceneChanged with the new scene's name.
        Singleton<SceneManager>.Instance.onFadeIn = fadeIn;
        Singleton<SceneManager>.Instance.onFadeOut = fadeOut;
        Singleton<SceneManager>.Instance.onExit = exit;
        Singleton<SceneManager>.Instance.onSceneChanged = sceneChanged;
        Singleton<SceneManager>.Instance.resourceAutoUnLoad = true;

        Singleton<TimeManager>.Instance.startGetServerTime();

        Singleton<UserInfoManager>.Instance.initUserData();

        Singleton<DBManager>.Instance.initDB();

        // Preloads 24 skeleton assets. The {0:D} format adds no padding, so i = 0 loads
        // "Spine/ch1_SkeletonData" and i = 23 loads "Spine/ch24_SkeletonData".
        for (int i = 0; i < 24; i++)
        {
            Singleton<ResourcesManager>.Instance.load(string.Format("Spine/ch{0:D}_SkeletonData", i + 1));
        }


        Singleton<AudioManager>.Instance.PlayMusic("0_bgm_intro_main");

        // Resets per-session flags on launch. setCheckEvent(true) is also repeated when the app
        // returns from the background.
        Singleton<UserInfoManager>.Instance.setShopIntro(false);
        Singleton<UserInfoManager>.Instance.setCheckEvent(true);
        Singleton<UserInfoManager>.Instance.setOnceFlagIncubator(false);
        Singleton<UserInfoManager>.Instance.setOnceFlagGoldPopup(false);



        // 押し通知
        UTNotifications.Manager.Instance.Initialize(false, 0, false);

        // Ani add

        StartCoroutine(VideoAni());


        SA.Common.Pattern.Singleton<SPTwitter>.Instance.Init();


        // With the permission already granted, the intro starts at once. Otherwise the permission
        // page is shown. intro() hides that page, so IntroStart can be called later from the page.
        if (Day7AdPlugin.AndroidInterface.checkPermission())
        {
            IntroStart();
        }
        else
        {
            mPermissionPage.SetActive(true);
        }
    }

    // 2017-02-09 動画が終了した時に
    void OnEnable()
    {
        // Each subscription here has a matching removal in OnDisable, so an enable/disable cycle
        // never leaves the same handler attached twice.
        Singleton<Day7VideoAdManager>.Instance.Day7VideoAdFinished += showUnityAd;
        Day7InappManager.PurchaseSucceedEvent += inappReward;
        Day7OfferwallAds.Event_OfferwallSuccess += OfferwallSuccess;
    }

    void OnDisable()
    {
        Singleton<Day7VideoAdManager>.Instance.Day7VideoAdFinished -= showUnityAd;
        Day7InappManager.PurchaseSucceedEvent -= inappReward;
        Day7OfferwallAds.Event_OfferwallSuccess -= OfferwallSuccess;
    }

    // Game return from Background
    void OnApplicationPause(bool pause)
    {
        // Its background
        if (pause)
        {

        }
        else
        {
            // Returning to the foreground re-arms the event check, just as Start does on launch.
            Singleton<UserInfoManager>.Instance.setCheckEvent(true);
        }
    }

    /// <summary>
    /// Used as the OK action of the update popup in initAdComplete: it opens the store page and
    /// then quits the app.
    /// </summary>
    void moveStore()
    {
        Application.OpenURL("http://play.google.com/store/apps/details?id=com.welnebex.littlecannedboyglobal");
        Application.Quit();
    }




    /// <summary>
    /// AssetBundleManager calls this during a download. For example, index 3 and totalSize 10 show
    /// "3/10".
    /// </summary>
    void assetBundleDownloadProgress(float f, int index, int totalSize)
    {
        mProgressBarAssetBundle.value = f;

        mLabelAssetBundle.text = string.Format("{0:D}/{1:D}", index, totalSize);
    }

    /// <summary>
    /// Last step of the bundle phase: it hides the progress UI and starts the ad library.
    /// initAdComplete is subscribed first, then Init is called with Traditional Chinese for that
    /// system language and English for all others.
    /// </summary>
    void assetBundleDownloadComplete(bool isSuccess)
    {
        mProgressBarAssetBundle.gameObject.SetActive(false);
        mLabelAssetTip.gameObject.SetActive(false);

        Day7ADLib.InitAdComplete += initAdComplete;

        SystemLanguage language = Application.systemLanguage;

        if (language == SystemLanguage.ChineseTraditional)
        {
            Day7ADLib.Instance.Init(Day7ADLib.Brand._ALSAVIO, Day7ADLib.Orientation.Portrait, new Vector2(Integers.GAME_WIDTH, Integers.GAME_HEIGHT), SystemLanguage.ChineseTraditional);
        }
        else
        {
            Day7ADLib.Instance.Init(Day7ADLib.Brand._ALSAVIO, Day7ADLib.Orientation.Portrait, new Vector2(Integers.GAME_WIDTH, Integers.GAME_HEIGHT), SystemLanguage.English);
        }

    }

    /// <summary>
    /// The version the ad library reports is cut to major.minor and compared with 1.2. "1.3.0"
    /// becomes 1.3, which is greater, so the update popup appears. "1.2.5" becomes 1.2, which is
    /// not greater, so startup continues: cloud login if flag is true, otherwise an error popup
    /// whose OK quits.
    /// </summary>
    void initAdComplete(bool flag)
    {

        System.Version ver = new System.Version(1, 2);
        // System.Version throws on text that lacks at least a major and a minor part, for example
        // "1".
        System.Version test = new System.Version(Day7ADLib.Instance.getAppVersion());

        // Game Version Update: major and minor are compared as numbers, whatever the locale.
        if (new System.Version(test.Major, test.Minor) > ver)
        {
            popupOk.popupAnimation(Localization.Get("TITLE_ALERT", true), Localization.Get("MENT_UPDATE", true), moveStore);
        }
        else
        {

            if (flag)
            {
                Singleton<CloudDataManager>.Instance.CloudLogin();
            }
            else
            {
                // The localized text holds a literal backslash followed by n. Replace turns each
                // such pair into a real line break before display.
                Instance.popupOk.popupAnimation(Localization.Get("TEXT_NAME_15", true),
                    Localization.Get("TEXT_NAME_16", true).Replace("\\n", "\n"), AppExit);
            }
        }
    }

    public void IntroStart()
    {
        StartCoroutine(intro());
    }

    /// <summary>
    /// Hides the permission page, plays the intro, and after 5 seconds hands control to the
    /// asset-bundle manager. From there, assetBundleDownloadComplete continues the startup chain.
    /// </summary>
    IEnumerator intro()
    {
        mPermissionPage.SetActive(false);

        mIntro.SetActive(true);
        mIntro.GetComponent<Animation>().Play("intro");

        yield return new WaitForSeconds(5f);

        // Assigned before any request is made, so progress and completion of either branch below
        // reach this object.
        Singleton<AssetBundleManager>.Instance.downloadProgress = assetBundleDownloadProgress;
        Singleton<AssetBundleManager>.Instance.downloadComplete = assetBundleDownloadComplete;

        string[] downloadFiles = Strings.getAssetBundleFiles();

        // If any bundle is not cached at ASSETBUNDLE_VERSION, the player is asked first and OK
        // runs assetBundleDownload. If all are cached, they are requested directly with no prompt.
        if (!Singleton<AssetBundleManager>.Instance.isCashedFileArray(downloadFiles, Integers.ASSETBUNDLE_VERSION))
        {
            popupOk.popupAnimation(Localization.Get("STRING_ASSETBUNDLE_TITLE", true),
                                   Localization.Get("MENT_ASSETBUNDLE_DOWNLOAD", true), assetBundleDownload);
        }
        else
        {
            Singleton<AssetBundleManager>.Instance.assetBundleRequestArray(downloadFiles, Integers.ASSETBUNDLE_VERSION);
        }


    }

    /// <summary>
    /// Swaps the intro for the download panel and starts the request that feeds the progress and
    /// completion callbacks.
    /// </summary>
    void assetBundleDownload()
    {
        mIntro.SetActive(false);
        mAssetBundleDownload.SetActive(true);

        string[] downloadFiles = Strings.getAssetBundleFiles();

        mLabelAssetBundle.text = string.Format("{0:D}/{1:D}", 0, downloadFiles.Length);

        Singleton<AssetBundleManager>.Instance.assetBundleRequestArray(downloadFiles, Integers.ASSETBUNDLE_VERSION);
    }

    public void AppExit()
    {
        Application.Quit();
    }

    #region Scene Manager Callbacks
    /// <summary>
    /// getViewFalse is set by the larger gem purchases in inappReward. For those players, back/exit
    /// quits at once; everyone else sees the end ad.
    /// </summary>
    void exit()
    {
        if (Singleton<UserInfoManager>.Instance.getViewFalse())
        {
            Application.Quit();
        }
        else
        {
            Day7ADLib.Instance.ShowADEnd();
        }
    }

    IEnumerator fadeIn()
    {		

        // The tween starts at alpha 0 before the overlay is activated, so it never flashes fully
        // opaque. The wait lets the scene manager hold the scene switch until the screen is
        // covered.
        TweenAlpha tweenAlpha = TweenAlpha.Begin(mFadeInOut, FADE_DURATION, 1f);
        tweenAlpha.from = 0f;
        mFadeInOut.SetActive(true);
        yield return new WaitForSeconds(FADE_DURATION);
    }

    IEnumerator fadeOut()
    {
        // The overlay is deactivated only after the wait, once it has faded fully out.
        TweenAlpha tweenAlpha = TweenAlpha.Begin(mFadeInOut, FADE_DURATION, 0f);
        tweenAlpha.from = 1f;
        yield return new WaitForSeconds(FADE_DURATION);
        mFadeInOut.SetActive(false);
    }
    #endregion

    /// <summary>
    /// Runs on every scene change. The mIntro null check makes the intro and download panels get
    /// destroyed only on the first change.
    /// </summary>
    void sceneChanged(string newSceneName)
    {
        if (mIntro != null)
        {
            Destroy(mIntro);
            mIntro = null;

            Destroy(mAssetBundleDownload);
            mAssetBundleDownload = null;
        }

        // Incubator and Shop share one track, and Town and Library share another. Talk silences
        // music. Any unlisted scene keeps the current track playing.
        switch (newSceneName)
        {
            case "Main":
                Singleton<AudioManager>.Instance.PlayMusic("0_bgm_intro_main");

                break;
            case "Incubator":
                Singleton<AudioManager>.Instance.PlayMusic("1_bgm_incu_shop");
                break;
            case "Shop":
                Singleton<AudioManager>.Instance.PlayMusic("1_bgm_incu_shop");
                break;
            case "Town":
                Singleton<AudioManager>.Instance.PlayMusic("2_bgm_town");
                break;
            case "Adventure":
                Singleton<AudioManager>.Instance.PlayMusic("3_bgm_trip");
                break;
            case "Library":
                Singleton<AudioManager>.Instance.PlayMusic("2_bgm_town");
                break;
            case "Talk":
                Singleton<AudioManager>.Instance.StopMusic();
                break;
            case "Prologue":

                Singleton<AudioManager>.Instance.PlayMusic("8_bgm_prologue_2");
                break;
            case "Event":

                Singleton<AudioManager>.Instance.PlayMusic("9_bgm_altar");
                break;
            default:
                break;
        }
    }


    // 캐릭터 습득시 마을건물 빌드와 캐릭터관련 스토리가 열렸는 지 체크
    public void newCharecter(DBCharecter chData)
    {

        StartCoroutine(newCharecterProcess(chData));
    }

    /// <summary>
    /// Runs in two passes after a character is gained. The first unlocks town buildings whose
    /// character-count threshold is now met. The second opens build stories whose required
    /// characters are all owned. Both passes add their results to the news popup queue, and each
    /// loop step yields a frame.
    /// </summary>
    IEnumerator newCharecterProcess(DBCharecter chData)
    {

        // Counted once before the loop, so every building is tested against the same total.
        int chCount = Singleton<DBManager>.Instance.selectCharecters().Count;
        ArrayList builds = Singleton<JsonDataManager>.Instance.getBuildInfo();

        for (int i = 0; i < builds.Count; i++)
        {

            // -1 marks a building that is still locked. Only level entry 0 of the build info holds
            // the appear threshold. For example, appear = 5 and 5 owned characters set the
            // building to level 0.
            if (Singleton<UserInfoManager>.Instance.getTownBuildInfo(i) == -1)
            {

                DataBuildInfo buildInfo = ((ArrayList)builds[i])[0] as DataBuildInfo;



                if (chCount >= buildInfo.appear)
                {

                    Singleton<UserInfoManager>.Instance.setTownBuildInfo(i, 0);
                    popupNews.addQueueNews(buildInfo);
                }
            }

            yield return new WaitForEndOfFrame();
        }


        // A story opens only if both characters are owned. The newly gained character counts as
        // owned without a lookup, and any other index must already exist in the database.
        List<DBBuildStory> newStory = new List<DBBuildStory>();
        List<DBBuildStory> buildStorys = Singleton<DBManager>.Instance.findNewStory(chData.chIndex);

        for (int i = 0; i < buildStorys.Count; i++)
        {

            if (buildStorys[i].chIndexOne != chData.chIndex)
            {
                if (Singleton<DBManager>.Instance.selectCharecter(buildStorys[i].chIndexOne) == null)
                {
                    continue;
                }
            }

            if (buildStorys[i].chIndexTwo != chData.chIndex)
            {
                if (Singleton<DBManager>.Instance.selectCharecter(buildStorys[i].chIndexTwo) == null)
                {
                    continue;
                }
            }

            // Marked new and open, then saved. The news is queued only after the whole list has
            // been checked.
            buildStorys[i].isNew = true;
            buildStorys[i].isOpen = true;
            Singleton<DBManager>.Instance.update(buildStorys[i]);
            newStory.Add(buildStorys[i]);
            yield return new WaitForEndOfFrame();
        }

        if (newStory.Count > 0)
        {
            for (int i = 0; i < newStory.Count; i++)
            {
                popupNews.addQueueNews(newStory[i]);
            }
        }

    }

    public void showLoading(bool visible)
    {
        mLodaingBar.SetActive(visible);
    }

    /// <summary>
    /// Rebuilds the table with one fresh row per daily-quest JSON entry. questIndex is the entry's
    /// position, and setDailyQuestData uses it to find the row's JSON data again.
    /// </summary>
    public void initDailyQuest()
    {

        Singleton<DBManager>.Instance.deleteTable("DBDailyQuest");

        ArrayList dailyQuests = Singleton<JsonDataManager>.Instance.getDailyQuestInfo();

        for (int i = 0; i < dailyQuests.Count; i++)
        {
            DBManager instance = Singleton<DBManager>.Instance;
            DBDailyQuest dailyQuest = new DBDailyQuest();
            dailyQuest.questIndex = i;

            dailyQuest.currentCount = 0;
            dailyQuest.isComplete = false;
            dailyQuest.isReward = false;

            instance.insert(dailyQuest);
        }
    }

    /// <summary>
    /// Advances the first unfinished daily quest whose JSON type equals code, adding value, and
    /// stops after that one row. If no such row exists, nothing is saved or refreshed.
    /// </summary>
    public void setDailyQuestData(int code, int value = 1)
    {

        List<DBDailyQuest> dailyQuests = Singleton<DBManager>.Instance.selectDailyQuest();
        ArrayList mDatas = Singleton<JsonDataManager>.Instance.getDailyQuestInfo();

        for (int i = 0; i < dailyQuests.Count; i++)
        {

            if (!dailyQuests[i].isComplete)
            {

                DataDailyQuest dataQuest = mDatas[dailyQuests[i].questIndex] as DataDailyQuest;

                if (dataQuest.type == code)
                {

                    dailyQuests[i].currentCount += value;

                    // For example, count 3, currentCount 2 and value 1 gives 3 >= 3, so the quest
                    // completes. Below the target, a progress toast shows title and
                    // current/needed.
                    if (dailyQuests[i].currentCount >= dataQuest.count)
                    {
                        dailyQuests[i].isComplete = true;

                        // Finishing any other daily quest counts as one step of the quest with
                        // code QCODE_DAILY_QUEST. The nested call uses that code, so it never
                        // recurses again.
                        if (code != Integers.QCODE_DAILY_QUEST)
                        {
                            Instance.showQuestToast(Localization.Get("STRING_MISSON_COMPLETE", true));
                            setDailyQuestData(Integers.QCODE_DAILY_QUEST);
                        }
                    }
                    else
                    {

                        string toast = string.Format(Localization.Get("STRING_QUEST_ING_TOAST", true), dataQuest.title, dailyQuests[i].currentCount, dataQuest.count);
                        questIngToast.showText(toast);
                    }

                    Singleton<DBManager>.Instance.update(dailyQuests[i]);
                    Singleton<EventManager>.Instance.dailyQuestRefresh();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Advances the single main quest by one when its type matches code. Nothing happens unless the
    /// quest is in progress and its index is within the JSON quest list.
    /// </summary>
    public void setQuestData(int code)
    {
        // 퀘스트 진행 중이 아니면 리턴
        if (Singleton<UserInfoManager>.Instance.getQuestProcess() != Integers.QUEST_ING)
        {
            return;
        }

        try
        {
            // 초기 퀘스트 체크 시 죽음방지
            int questIndex = Singleton<UserInfoManager>.Instance.getQuestIndex();
            if (questIndex >= Singleton<JsonDataManager>.Instance.getQuestCount())
            {
                return;
            }

            DataQuest dataQuest = Singleton<JsonDataManager>.Instance.getQuestInfo(questIndex);

            if (dataQuest.type == code)
            {

                int questCount = Singleton<UserInfoManager>.Instance.getQuestCount() + 1;
                Singleton<UserInfoManager>.Instance.setQuestCount(questCount);

                // On reaching the target, the quest is marked complete, listeners refresh, and the
                // quest popup reopens after 0.5 s. Below the target, only the progress toast
                // appears.
                if (questCount >= dataQuest.count)
                {
                    Singleton<UserInfoManager>.Instance.setQuestProcess(Integers.QUEST_COMPLETE);

                    Singleton<EventManager>.Instance.questRefresh();


                    StartCoroutine(waitShowAgainQuestPopup());
                }
                else
                {

                    string toast = string.Format(Localization.Get("STRING_QUEST_ING_TOAST", true), dataQuest.title, questCount, dataQuest.count);
                    questIngToast.showText(toast);
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Checks quests whose goal is a state rather than an event: incubator levels, town building
    /// levels or the number of open illustrations. It returns true only when an incubator or town
    /// upgrade completes the quest. Any exception leads to false.
    /// </summary>
    public bool checkQuest(bool showPopup = true)
    {
        // 퀘스트 진행 중이 아니면 리턴
        if (Singleton<UserInfoManager>.Instance.getQuestProcess() != Integers.QUEST_ING)
        {
            return false;
        }

        try
        {

            int questIndex = Singleton<UserInfoManager>.Instance.getQuestIndex();
            if (questIndex >= Singleton<JsonDataManager>.Instance.getQuestCount())
            {
                return false;
            }

            DataQuest dataQuest = Singleton<JsonDataManager>.Instance.getQuestInfo(questIndex);

            if (dataQuest.type >= Integers.QCODE_INCUBATOR_UPGRADE_MIN && dataQuest.type <= Integers.QCODE_INCUBATOR_UPGRADE_MAX)
            {

                ArrayList incubatorInfos = Singleton<JsonDataManager>.Instance.getIncubatorInfo();

                for (int i = 0; i < incubatorInfos.Count; i++)
                {
                    ArrayList incubatorInfo = incubatorInfos[i] as ArrayList;
                    int incubatorUpgrade = Singleton<UserInfoManager>.Instance.getIncubatorUpgrade(i);

                    // Scans level entries 0 through the current level. For example, upgrade 2
                    // checks j = 0, 1 and 2 and stops at 3. A quest_id found at any reached level
                    // completes the quest with count 1.
                    for (int j = 0; j < incubatorInfo.Count; j++)
                    {
                        if (incubatorUpgrade < j)
                        {
                            break;
                        }
                        DataIncubatorUpgrade dataIncubatorUpgrade = incubatorInfo[j] as DataIncubatorUpgrade;

                        if (dataIncubatorUpgrade.quest_id == dataQuest.type)
                        {
                            Singleton<UserInfoManager>.Instance.setQuestCount(1);
                            Singleton<UserInfoManager>.Instance.setQuestProcess(Integers.QUEST_COMPLETE);

                            if (showPopup)
                            {
                                StartCoroutine(waitShowAgainQuestPopup());
                            }

                            return true;
                        }
                    }
                }
            }
            else if (dataQuest.type >= Integers.QCODE_TOWN_UPGRADE_MIN && dataQuest.type <= Integers.QCODE_TOWN_UPGRADE_MAX)
            {

                ArrayList townInfos = Singleton<JsonDataManager>.Instance.getBuildInfo();

                for (int i = 0; i < townInfos.Count; i++)
                {
                    ArrayList townInfo = townInfos[i] as ArrayList;
                    int townBuildInfo = Singleton<UserInfoManager>.Instance.getTownBuildInfo(i);

                    for (int j = 0; j < townInfo.Count; j++)
                    {

                        // A locked building (-1) breaks at j = 0, so it never matches.
                        if (townBuildInfo < j)
                        {
                            break;
                        }

                        DataBuildInfo dataBuildInfo = townInfo[j] as DataBuildInfo;

                        if (dataBuildInfo.quest_id == dataQuest.type)
                        {
                            Singleton<UserInfoManager>.Instance.setQuestCount(1);
                            Singleton<UserInfoManager>.Instance.setQuestProcess(Integers.QUEST_COMPLETE);

                            if (showPopup)
                            {
                                StartCoroutine(waitShowAgainQuestPopup());
                            }

                            return true;
                        }
                    }
                }
            }
            else if (dataQuest.type == Integers.QCODE_ILLUST_GET)
            {

                // Sums the open illustrations of categories 1 to 5, each at the level ILLUST_LEVEL
                // holds for it, and stores the sum as the quest count even when it falls short.
                int count = 0;
                for (int i = 1; i <= 5; i++)
                {
                    count += Singleton<DBManager>.Instance.getIllustOpenCount(i, Integers.ILLUST_LEVEL[i - 1]);
                }

                Singleton<UserInfoManager>.Instance.setQuestCount(count);

                if (count >= dataQuest.count)
                {

                    Singleton<UserInfoManager>.Instance.setQuestProcess(Integers.QUEST_COMPLETE);

                    if (showPopup)
                    {
                        StartCoroutine(waitShowAgainQuestPopup());
                    }
                }
                else
                {

                    string toast = string.Format(Localization.Get("STRING_QUEST_ING_TOAST", true), dataQuest.title, count, dataQuest.count);
                    questIngToast.showText(toast);
                }
            }
        }
        catch
        {
        }

        return false;
    }

    /// <summary>
    /// Each call creates a new toast from the prefab. Setting transform.parent keeps the world
    /// scale, so the local scale is reset to 1 to size it for this object.
    /// </summary>
    public void showToast(string message)
    {
        GameObject loadResources = Resources.Load("Prefab/Toast") as GameObject;

        GameObject widget = Instantiate(loadResources);
        widget.transform.parent = this.transform;

        widget.transform.localScale = new Vector3(1f, 1f, 1f);

        widget.GetComponent<PopupToast>().popupAnimation(message);
    }

    /// <summary>
    /// The toast is created at once but animates only after any quest toast that is showing has
    /// finished. This lets quest toasts queue instead of overlapping.
    /// </summary>
    public void showQuestToast(string message)
    {
        GameObject loadResources = Resources.Load("Prefab/QuestToast") as GameObject;

        GameObject widget = Instantiate(loadResources);
        widget.transform.parent = this.transform;
        widget.transform.localScale = new Vector3(1f, 1f, 1f);

        PopupQuestToast popupQuestToast = widget.GetComponent<PopupQuestToast>();
        popupQuestToast.setText(message);

        StartCoroutine(waitShowQuestToast(popupQuestToast));
    }

    public void showQuestToast(string desc, string message)
    {
        GameObject loadResources = Resources.Load("Prefab/QuestToast") as GameObject;

        GameObject widget = Instantiate(loadResources);
        widget.transform.parent = this.transform;
        widget.transform.localScale = new Vector3(1f, 1f, 1f);

        PopupQuestToast popupQuestToast = widget.GetComponent<PopupQuestToast>();
        popupQuestToast.setDesc(desc);
        popupQuestToast.setText(message);

        StartCoroutine(waitShowQuestToast(popupQuestToast));
    }

    /// <summary>
    /// Polls the shared static flag at each end of frame until no quest toast is active, then
    /// starts this one.
    /// </summary>
    IEnumerator waitShowQuestToast(PopupQuestToast popupQuestToast)
    {
        while (PopupQuestToast.mEnable)
        {
            yield return new WaitForEndOfFrame();
        }

        popupQuestToast.popupAnimation();
    }
    /// <summary>
    /// The reward is not given here. The purchase result arrives later through PurchaseSucceedEvent
    /// in inappReward, which runs the stored callback for the package products.
    /// </summary>
    public void PackageInApp(System.Action _actionOK, string inAppKey)
    {
        mActionOK = _actionOK;
        Singleton<Day7InappManager>.Instance.InappPurchase(inAppKey);

    }
    // OnIABSucceeded
    public void inappReward(Day7InappManager.Product product)
    {
        string key = product.product_id;

        ArrayList mDatas = Singleton<JsonDataManager>.Instance.getShopGemInfo();

        int value = 0;

        string pachageName = string.Empty;

        for (int i = 0; i < mDatas.Count; i++)
        {

            DataShopItem dataShop = mDatas[i] as DataShopItem;

            if (dataShop.inapp_id.Equals(key))
            {
                value = dataShop.value;
                pachageName = dataShop.title;
            }

        }

        // Each bundle branch grants fixed amounts that do not depend on the table value, and
        // replaces the display name with a localized item name.
        if ("can_ruby_glo_099".Equals(key))
        {
            Singleton<UserInfoManager>.Instance.addGem(300);
            Singleton<UserInfoManager>.Instance.addGold(1000);
            Singleton<UserInfoManager>.Instance.addTicket(1);
            Singleton<UserInfoManager>.Instance.setPackageBuy();
            // Locks the bundle's button in the gold popup.
            Instance.popupGold.mThousandPackageLock.SetActive(true);
            Singleton<EventManager>.Instance.InAppBuyRefresh();
            pachageName = Localization.Get("ITEM_NAME_1", true);
        }
        else if ("can_ruby_glo_5500".Equals(key))
        {
            Singleton<UserInfoManager>.Instance.addGem(value);
            // Only this gem key also grants server bonus entry 0.
            onEventBonus(0);
            pachageName = string.Format(Localization.Get("ITEM_NAME_2", true), value);
        }
        else if ("can_ruby_glo_11000".Equals(key))
        {
            Singleton<UserInfoManager>.Instance.addGem(value);
            pachageName = string.Format(Localization.Get("ITEM_NAME_2", true), value);
            // The larger gem keys also set the view flag, which stops mid-game ads and makes exit
            // quit without the end ad.
            Singleton<UserInfoManager>.Instance.setViewFalse();
        }
        else if ("can_ruby_glo_22000".Equals(key))
        {
            Singleton<UserInfoManager>.Instance.addGem(value);
            pachageName = string.Format(Localization.Get("ITEM_NAME_2", true), value);
            Singleton<UserInfoManager>.Instance.setViewFalse();
        }
        else if ("can_ruby_glo_55000".Equals(key))
        {
            Singleton<UserInfoManager>.Instance.addGem(value);
            pachageName = string.Format(Localization.Get("ITEM_NAME_2", true), value);
            Singleton<UserInfoManager>.Instance.setViewFalse();
        }
        else if ("can_ruby_glo_88000".Equals(key))
        {
            Singleton<UserInfoManager>.Instance.addGem(value);
            pachageName = string.Format(Localization.Get("ITEM_NAME_2", true), value);
            Singleton<UserInfoManager>.Instance.setViewFalse();
        }
        else if ("can_rubypack_glo_5500".Equals(key))
        {
            Singleton<UserInfoManager>.Instance.addGem(1500);
            Singleton<UserInfoManager>.Instance.addGold(1000);
            Singleton<UserInfoManager>.Instance.addTicket(3);
            // Without package data no purchase mark is written, but the rewards are still given
            // and mActionOK still runs. The mark key combines slot "1" to "4" with goods_version.
            PackageData package = Singleton<NetWork_script>.Instance.getPackageData();
            if (package != null)
            {
                string key_pak = string.Format(Prefs.PACKAGE_BUY, "1", package.goods_version);
                Prefs.SetBool(key_pak, true);
            }
            mActionOK();

            pachageName = Localization.Get("ITEM_NAME_3", true);
        }
        else if ("can_kranpack_glo_5500".Equals(key))
        {

            Singleton<UserInfoManager>.Instance.addGold(30000);
            Singleton<UserInfoManager>.Instance.addGem(500);
            Singleton<UserInfoManager>.Instance.addTicket(5);
            PackageData package = Singleton<NetWork_script>.Instance.getPackageData();
            if (package != null)
            {
                string key_pak = string.Format(Prefs.PACKAGE_BUY, "2", package.goods_version);
                Prefs.SetBool(key_pak, true);
            }
            mActionOK();

            pachageName = Localization.Get("ITEM_NAME_4", true);
        }
        else if ("can_canpack_glo_8800".Equals(key))
        {
            Singleton<UserInfoManager>.Instance.addGem(1000);
            Singleton<UserInfoManager>.Instance.addGold(2000);
            PackageData package = Singleton<NetWork_script>.Instance.getPackageData();
            if (package != null)
            {
                string key_pak = string.Format(Prefs.PACKAGE_BUY, "3", package.goods_version);
                Prefs.SetBool(key_pak, true);
            }
            mActionOK();
            // This package also grants one random character, rolled with the shop-can odds.
            StartCoroutine(CanOpen());

            pachageName = Localization.Get("ITEM_NAME_5", true);
        }
        else if ("can_selectpack_glo_8800".Equals(key))
        {
            Singleton<UserInfoManager>.Instance.addGem(1000);
            Singleton<UserInfoManager>.Instance.addGold(2000);
            Singleton<UserInfoManager>.Instance.addPoint(500);
            PackageData package = Singleton<NetWork_script>.Instance.getPackageData();
            if (package != null)
            {
                string key_pak = string.Format(Prefs.PACKAGE_BUY, "4", package.goods_version);
                Prefs.SetBool(key_pak, true);
            }
            mActionOK();

            pachageName = Localization.Get("ITEM_NAME_6", true);
        }
        else if ("rubyparty30_5500".Equals(key))
        {
            // Stores an end date 30 days after the server time as DateTime text.
            Singleton<UserInfoManager>.Instance.setEveryDayEndTime(Singleton<TimeManager>.Instance.Now.AddDays(30).ToString());
            pachageName = Localization.Get("TEST_LAYOUT_INAPP", true);
        }
        else if (key.StartsWith("bless_trip_"))
        {
            int adventureSize = Singleton<UserInfoManager>.Instance.getAdventureSize();
            // The gem reward depends on how many of these have been bought. For example, size 0
            // gives 800, and 3 gives 1200. The size then goes up by one, and the title shows 5
            // minus the old size.
            value = new int[] { 800, 900, 1000, 1200 }[adventureSize];
            Singleton<UserInfoManager>.Instance.addGem(value);
            Singleton<UserInfoManager>.Instance.setAdventureSize(adventureSize + 1);
            pachageName = string.Format(Localization.Get("TEXT_BLEES_ITEM_TITLE_4", true), 5 - adventureSize, value);
        }
        else if (key.StartsWith("bless_incuslot_"))
        {
            int upgrade = Singleton<UserInfoManager>.Instance.getIncubatorUpgrade(4);
            // Same pattern with incubator slot 4: level 0 gives 10000 gold, then 12000, then
            // 17000, and the title shows 4 minus the old level.
            value = new int[] { 10000, 12000, 17000 }[upgrade];
            Singleton<UserInfoManager>.Instance.addGold(value);
            Singleton<UserInfoManager>.Instance.addIncubatorUpgrade(4);
            pachageName = string.Format(Localization.Get("TEXT_BLEES_ITEM_TITLE_5", true), 4 - upgrade, value);
        }

        // Products with these prefixes are stored as bought under their full key.
        if (key.StartsWith("rubyparty30_") || key.StartsWith("bless_") || key.StartsWith("giftbox_"))
        {
            Singleton<UserInfoManager>.Instance.setInappBuy(key, true);
        }

        Singleton<EventManager>.Instance.refresh();

        Singleton<AudioManager>.Instance.Play("e_4_2");
        string message = string.Format(Localization.Get("MENT_BUY_COMPLETE", true), pachageName);

        showToast(message);

        Singleton<CloudDataManager>.Instance.TryCloudSave(false);

        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.buy(pachageName);
    }

    /// <summary>
    /// Picks an index by weight. f is drawn from [0, 1] and each weight is subtracted until f fits.
    /// For example, with per {0.5, 0.3, 0.2} and f = 0.65, f is not &lt;= 0.5, becomes 0.15 and is
    /// &lt;= 0.3, giving index 1. If f is left over after all weights, it returns 0.
    /// </summary>
    int pickCanForPer(float[] per)
    {
        float f = UnityEngine.Random.Range(0f, 1f);

        for (int i = 0; i < per.Length; i++)
        {
            if (f <= per[i])
            {
                return i;
            }
            else
            {
                f -= per[i];
            }
        }

        return 0;
    }

    /// <summary>
    /// Rolls a class from shop-can entry 2's odds. Index i selects class i + 1. A random character
    /// of that class is then picked; the integer Random.Range excludes its maximum, so the index
    /// stays within the list.
    /// </summary>
    IEnumerator CanOpen()
    {

        yield return new WaitForSeconds(0.1f);


        ArrayList mDatas = Singleton<JsonDataManager>.Instance.getShopCanInfo();
        DataShopCan dataCan = mDatas[2] as DataShopCan;

        int canClass = pickCanForPer(dataCan.per);

        List<DataChInfo> chInfos = Singleton<DBManager>.Instance.getChInfosForClass(0, canClass + 1);

        int value = UnityEngine.Random.Range(0, chInfos.Count);
        DataChInfo newCharecter = chInfos[value] as DataChInfo;


        DBCharecter dbCharecter = Singleton<DBManager>.Instance.selectCharecter(newCharecter.chIndex);

        // A new character is inserted at level 1. A character already owned goes up one level
        // instead. Either way it is marked new, and the popup appears 0.2 s later.
        if (dbCharecter == null)
        {
            DBCharecter tmp = new DBCharecter();

            tmp.chIndex = newCharecter.chIndex;
            tmp.chClass = newCharecter.chclass;
            tmp.level = 1;
            tmp.isNew = true;

            dbCharecter = tmp;

            Singleton<DBManager>.Instance.insert(dbCharecter);
        }
        else
        {
            dbCharecter.level += 1;
            dbCharecter.isNew = true;

            dbCharecter.chClass = newCharecter.chclass;

            Singleton<DBManager>.Instance.update(dbCharecter);
        }

        yield return new WaitForSeconds(0.2f);

        popupGetCharecter.popupAnimation(newCharecter.chIndex, false);
    }

    /// <summary>
    /// Grants the server bonus entry at index when it is open. Type 1 gives gold, 2 gems and 3
    /// points, for the entry's value. class_flag 1 also opens a class-4 can, 2 a class-5 can, and 3
    /// a class-5 can plus 500 points. Nothing happens without bonus data.
    /// </summary>
    public void onEventBonus(int index)
    {
        BounusData bounusData = Singleton<NetWork_script>.Instance.getBounusData();
        if (bounusData != null)
        {
            List<BounusArrayData> arDatas = bounusData.arBounusList;

            BounusArrayData eventData = arDatas[index];

            if (eventData.open)
            {

                if (eventData.type == 1)
                {
                    Singleton<UserInfoManager>.Instance.addGold(eventData.value);
                }
                else if (eventData.type == 2)
                {
                    Singleton<UserInfoManager>.Instance.addGem(eventData.value);
                }
                else if (eventData.type == 3)
                {
                    Singleton<UserInfoManager>.Instance.addPoint(eventData.value);
                }

                if (eventData.class_flag == 1)
                {
                    StartCoroutine(onCanOpen(4));
                }
                else if (eventData.class_flag == 2)
                {
                    StartCoroutine(onCanOpen(5));
                }
                else if (eventData.class_flag == 3)
                {
                    StartCoroutine(onCanOpen(5));
                    Singleton<UserInfoManager>.Instance.addPoint(500);
                }
            }
        }
    }

    /// <summary>
    /// Works like CanOpen but skips the odds roll and uses the class it is given.
    /// </summary>
    IEnumerator onCanOpen(int canClass)
    {
        yield return new WaitForSeconds(0.1f);

        List<DataChInfo> chInfos = Singleton<DBManager>.Instance.getChInfosForClass(0, canClass);

        int value = UnityEngine.Random.Range(0, chInfos.Count);
        DataChInfo newCharecter = chInfos[value] as DataChInfo;


        DBCharecter dbCharecter = Singleton<DBManager>.Instance.selectCharecter(newCharecter.chIndex);

        if (dbCharecter == null)
        {
            DBCharecter tmp = new DBCharecter();

            tmp.chIndex = newCharecter.chIndex;
            tmp.chClass = newCharecter.chclass;
            tmp.level = 1;
            tmp.isNew = true;

            dbCharecter = tmp;

            Singleton<DBManager>.Instance.insert(dbCharecter);
        }
        else
        {
            dbCharecter.level += 1;
            dbCharecter.isNew = true;

            dbCharecter.chClass = newCharecter.chclass;

            Singleton<DBManager>.Instance.update(dbCharecter);
        }

        yield return new WaitForSeconds(0.2f);

        Instance.popupGetCharecter.popupAnimation(newCharecter.chIndex, false);
    }

    public void showQuestPopup()
    {
        GameObject widget = Instantiate(mPrefabQuest, new Vector3(0f, 0f, 0f), Quaternion.identity);

        widget.transform.parent = gameObject.transform;

        widget.transform.localScale = new Vector3(1f, 1f, 1f);

        PopupQuest popupQuest = widget.GetComponent<PopupQuest>();

        popupQuest.popupAnimation();
    }

    /// <summary>
    /// The 0.5 s delay lets the completion toast or other UI settle before the quest popup opens.
    /// </summary>
    IEnumerator waitShowAgainQuestPopup()
    {
        yield return new WaitForSeconds(0.5f);
        showQuestPopup();
    }

    public void againQuestPopup()
    {
        StartCoroutine(waitShowAgainQuestPopup());
    }

    /// <summary>
    /// Counted per action type by setMiddleCount. A mid-game ad shows when a counter reaches
    /// exactly 100 taps, 3 adventures or 8 town boxes, and that counter then goes back to 0.
    /// </summary>
    public int mCanTapCount;
    public int mAdventureCount;
    public int mTownBoxCount;

    public void MiddleAdView()
    {
        // Players with the view flag from a large purchase never see these ads.
        if (Singleton<UserInfoManager>.Instance.getViewFalse())
        {
            return;
        }

        if (mCanTapCount == 100)
        {
            mCanTapCount = 0;
            Day7ADLib.Instance.ShowADMid(Day7ADLib.AniType.none);
        }

        if (mAdventureCount == 3)
        {
            mAdventureCount = 0;
            Day7ADLib.Instance.ShowADMid(Day7ADLib.AniType.none);
        }
        if (mTownBoxCount == 8)
        {
            mTownBoxCount = 0;
            Day7ADLib.Instance.ShowADMid(Day7ADLib.AniType.none);
        }
    }

    /// <summary>
    /// 0 counts a tap, 1 an adventure and 2 a town box. Any other type only runs the threshold
    /// check.
    /// </summary>
    public void setMiddleCount(int type)
    {
        if (type == 0)
            mCanTapCount++;
        else if (type == 1)
            mAdventureCount++;
        else if (type == 2)
            mTownBoxCount++;

        MiddleAdView();
    }


    /// <summary>
    /// Started once in Start and loops for as long as this object runs. Every 600 s, if fewer than
    /// 10 rewarded ads have been watched, a coin flip decides whether to show the video prompt.
    /// Random.Range(0, 2) returns 0 or 1, so the chance is 50%. The prompt hides after 15 s.
    /// </summary>
    IEnumerator VideoAni()
    {

        while (true)
        {

            yield return new WaitForSeconds(600f);
            //10회 이상 했으면 x
            if (Singleton<UserInfoManager>.Instance.getUnityAdCount() < 10 && UnityEngine.Random.Range(0, 2) == 1
                )
            {

                ob_Vidoe.SetActive(true);
                ob_Vidoe.GetComponent<Animation>().Play("VideoAni");
                btn_Vidoe.GetComponent<Animation>().Play("VideoAnim_loop");

                yield return new WaitForSeconds(15f);

                ob_Vidoe.SetActive(false);

            }
        }

    }
    public GameObject ob_Vidoe;
    public GameObject btn_Vidoe;

    /// <summary>
    /// The reward is not given here. It comes when the ad manager raises Day7VideoAdFinished, which
    /// runs showUnityAd.
    /// </summary>
    public void onClick_Video()
    {

        ob_Vidoe.SetActive(false);
        Singleton<Day7VideoAdManager>.Instance.ShowVideoAd();

    }

    /// <summary>
    /// Rolls 0 to 9. A 1 gives 10 gems (10%), a 2 gives 1 ticket (10%), and anything else gives 200
    /// gold (80%). The ad count VideoAni checks against 10 and the video mission count then each go
    /// up by one.
    /// </summary>
    void showUnityAd()
    {

        int random = UnityEngine.Random.Range(0, 10);

        int reward = 0;
        string msg = string.Empty;

        if (random == 1)
        {
            reward = 10;
            Singleton<UserInfoManager>.Instance.addGem(reward);
            msg = string.Format(Localization.Get("STRING_GET_GEM", true), reward.ToString());
        }
        else if (random == 2)
        {
            reward = 1;
            Singleton<UserInfoManager>.Instance.addTicket(reward);
            msg = string.Format(Localization.Get("STRING_GET_TICKET", true), reward.ToString());
        }
        else
        {
            reward = 200;
            Singleton<UserInfoManager>.Instance.addGold(reward);
            msg = string.Format(Localization.Get("STRING_GET_GOLD", true), reward.ToString());
        }

        Singleton<UserInfoManager>.Instance.setUnityAdCount(Singleton<UserInfoManager>.Instance.getUnityAdCount() + 1);
        Singleton<UserInfoManager>.Instance.setVideoMisson(Singleton<UserInfoManager>.Instance.getVideoMisson() + 1);

        StartCoroutine(UIReplash(msg));
    }

    #region offerwall mission

    /// <summary>
    /// Grants the reported points as gems and counts one bonus mission.
    /// </summary>
    public void OfferwallSuccess(int point)
    {

        Singleton<UserInfoManager>.Instance.addGem(point);

        Singleton<UserInfoManager>.Instance.setBonusMission(Singleton<UserInfoManager>.Instance.getBonusMisson() + 1);

        string msg = string.Format(Localization.Get("STRING_GET_GEM", true), point);

        StartCoroutine(UIReplash(msg));

    }

    #endregion


    /// <summary>
    /// Waits 1 s before the toast and refresh, so they appear after the ad or offerwall screen has
    /// closed.
    /// </summary>
    IEnumerator UIReplash(string ment)
    {

        yield return new WaitForSeconds(1f);

        showToast(ment);
        Singleton<EventManager>.Instance.refresh();

    }
}
