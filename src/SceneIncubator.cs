/*
 * Shows a row of incubator slots in which stored cans count down to an opening time. Cans come
 * from the database and upgrade levels from JSON data; each slot is a grid object, and
 * mCurrentIndex tracks the slot in view. Start schedules the daily, event and in-app popups, each
 * through a coroutine that waits until getLayerCount() is zero. While enabled, a 0.1 second
 * coroutine refreshes the current can's countdown. Taps are batched in mUpdateCans and written to
 * the database two seconds after the last tap, and slot purchases charge gold or gems before
 * extending the grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneIncubator : Scene
{
    /// <summary>
    /// Restarted on each tap by onTouchCan: Stop then Play, so a fast second tap replays it from
    /// the beginning.
    /// </summary>
    public Animation mAnimationTime;
    private GameObject mPrefabCan;
    private GameObject mPrefabAnimationTime;
    public UI2DSprite mSpriteRoom;
    public UIButton mBtnLeft;
    public UIButton mBtnRight;
    public PopupIncubatorUpgrade mPopupIncubatorUpgrade;
    public PopupCanOpen mPopupCanOpen;
    public PopupAlert mPopupAlert;
    public PopupDailyQuest popupDailyQuest;
    public UIPanel mScrollViewPanel;
    public UIScrollView mScrollView;
    public UIGrid mGrid;
    public GameObject mPannelUI;
    public GameObject mTimeStemp;
    public UISprite mSpriteIcon;
    public UILabel mLabelTime;
    public UICamera mUICamera;
    public GameObject mPrefabParticleGem;
    public ButtonGemEvent mBtnGemEvent;
    public GameObject btnSlotPackage;
    public UILabel[] Lable_ShareGold;
    public GameObject[] btnShareGoldBox;
    public GameObject btnInStarShare;
    public UIGrid GridShare;
    public UIGrid GridPremium;
    /// <summary>
    /// Number of slots the arrows can reach. updateLayoutAll sets it to the category 4 upgrade
    /// level plus one, then adds one while it is below 5. Example: level 0 gives 1 owned slot plus
    /// one locked slot, so the size becomes 2.
    /// </summary>
    private int mIncubatorSize;
    /// <summary>
    /// Index of the slot in view. canTimer, onTouchCan, onOpen and the purchase handlers all read
    /// it; updateLayoutAll resets it to 0.
    /// </summary>
    private int mCurrentIndex;
    /// <summary>
    /// Cans read from the database; the can at index i belongs to slot i. A slot past the end of
    /// this list shows an empty can.
    /// </summary>
    private List<DBCan> mCans;
    /// <summary>
    /// Slot GameObjects in grid order, cast back to GameObject on every access.
    /// </summary>
    private ArrayList mIncubators = new ArrayList();
    private AssetBundle mAssetBundle;
    /// <summary>
    /// One entry per upgrade category, indexed by category. Entry 0 gives the room sprite filename
    /// and the gem chance per tap, entry 1 is handed to every slot, and entry 3 gives the seconds a
    /// tap takes off.
    /// </summary>
    private DataIncubatorUpgrade[] mUpgradeInfos = new DataIncubatorUpgrade[5];
    /// <summary>
    /// Cans touched since the last flush, held without duplicates. lateCanUpdate writes them out
    /// and empties the list.
    /// </summary>
    private List<DBCan> mUpdateCans = new List<DBCan>();

    private void Awake()
    {
        // Loaded in Awake so the bundle is ready when Start's updateLayoutAll reads the room
        // sprite from it.
        string bundleFile = Strings.getAssetBundleFile(Integers.ASSETBUNDLE_INCUBATOR);
        this.mAssetBundle = Singleton<AssetBundleManager>.Instance.getAssetBundle(bundleFile);
    }

    /// <summary>
    /// Polls once per frame until no popup layer is open. It then stores today's date, which makes
    /// Start's due check false until the date advances, and shows the daily popup.
    /// </summary>
    private IEnumerator waitShowTodayCheck()
    {
        while(true)
        {
            if(this.getLayerCount() == 0)
            {
                Singleton<UserInfoManager>.Instance.lastTodayCheck(Singleton<TimeManager>.Instance.Date.ToString());
                SceneBase.Instance.popupTodayCheck.popupAnimation(Integers.GOLD_TODAY_CHECK);
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    private IEnumerator waitShowGemParty()
    {
        while(true)
        {
            if(this.getLayerCount() == 0)
            {
                SceneBase.Instance.popupGemParty.popup();
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    private IEnumerator waitShowInapp()
    {
        while(true)
        {
            if(this.getLayerCount() == 0)
            {
                // Package checks run in priority order: package 2 picks popup variant 0, packages
                // 0 or 1 pick variant 1, and packages 3 to 5 pick variant 2. If none are enabled,
                // nothing is shown.
                if(Singleton<UserInfoManager>.Instance.getInappPackageEnable(2))
                {
                    SceneBase.Instance.popupInapp.popup(0);
                }
                else if(Singleton<UserInfoManager>.Instance.getInappPackageEnable(0) || Singleton<UserInfoManager>.Instance.getInappPackageEnable(1))
                {
                    SceneBase.Instance.popupInapp.popup(1);
                }
                else if(Singleton<UserInfoManager>.Instance.getInappPackageEnable(3) || Singleton<UserInfoManager>.Instance.getInappPackageEnable(4) || Singleton<UserInfoManager>.Instance.getInappPackageEnable(5))
                {
                    SceneBase.Instance.popupInapp.popup(2);
                }
                // The flag is set even when no popup was shown, so Start never schedules this
                // coroutine again.
                Singleton<UserInfoManager>.Instance.setOnceFlagIncubator(true);
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Same wait-for-no-layers pattern as the other wait coroutines, handing the event bonus data
    /// to its popup.
    /// </summary>
    private IEnumerator popupEventBonusCheck(BounusData bounusData)
    {
        while(true)
        {
            if(this.getLayerCount() == 0)
            {
                SceneBase.Instance.mPopupEventBonus.DataLoad(bounusData);
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    private IEnumerator popupEventCanCheck(CanData canData)
    {
        while(true)
        {
            if(this.getLayerCount() == 0)
            {
                SceneBase.Instance.popupEventCan.DataLoad(canData);
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    public void onShop() { }

    /// <summary>
    /// The order here matters: the popup coroutines are queued first, then loadDatas fills mCans
    /// and mUpgradeInfos, which updateLayoutAll needs.
    /// </summary>
    private void Start()
    {
        this.mPrefabCan = Resources.Load("Prefab/Can") as GameObject;
        this.mPrefabAnimationTime = Resources.Load("Prefab/AnimationTime") as GameObject;
        string bundleFile = Strings.getAssetBundleFile(Integers.ASSETBUNDLE_INAPP);
        AssetBundle assetBundle = Singleton<AssetBundleManager>.Instance.getAssetBundle(bundleFile);
        // The banner sprite is picked by appending the current language code to its asset name.
        this.btnSlotPackage.GetComponent<UI2DSprite>().sprite2D = (assetBundle.LoadAsset("banner_slot_" + SceneBase.LANGUAGE_TYPE, typeof(Sprite)) as Sprite);
        bool todayCheckDue = false;
        string todayCheck = Singleton<UserInfoManager>.Instance.getTodayCheck();
        // An empty stored date means the daily check has never run, so it is due.
        if(string.Empty.Equals(todayCheck))
        {
            todayCheckDue = true;
        }
        else
        {
            // Any positive difference in days marks the check as due. A stored date of yesterday
            // gives 1.0 days; the same date as today gives 0.
            TimeSpan ts = Singleton<TimeManager>.Instance.Date.Subtract(DateTime.Parse(todayCheck));
            if(ts.TotalDays > 0.0)
            {
                todayCheckDue = true;
            }
        }

        // Builds the premium buttons and package popups before any other popup is queued.
        EventPackage();

        // Runs once per new day and resets the per-day state below.
        if(todayCheckDue)
        {
            base.StartCoroutine(this.waitShowTodayCheck());
            string everyDayEndTime = Singleton<UserInfoManager>.Instance.getEveryDayEndTime();
            // The gem party popup is queued whenever an end time is stored. An end time that has
            // already passed is cleared, so the next day it is no longer queued.
            if(!string.Empty.Equals(everyDayEndTime))
            {
                base.StartCoroutine(this.waitShowGemParty());
                DateTime dateTime = DateTime.Parse(everyDayEndTime);
                TimeSpan ts2 = dateTime.Subtract(Singleton<TimeManager>.Instance.Now);
                if(ts2.TotalDays <= 0.0)
                {
                    Singleton<UserInfoManager>.Instance.setEveryDayEndTime(string.Empty);
                }
            }

            // Makes the six in-app packages visible again for the new day; indexes 0 to 5 are the
            // same ones waitShowInapp checks.
            for(var packageIndex = 0; packageIndex < 6; packageIndex++)
            {
                Singleton<UserInfoManager>.Instance.setInappNotVisible(packageIndex, false);
            }
            Singleton<UserInfoManager>.Instance.setLowGoldPopup(false);
        }

        BounusData bounusData = Singleton<NetWork_script>.Instance.getBounusData();
        if(bounusData != null)
        {
            var now = Singleton<TimeManager>.Instance.Now;
            DateTime packageEndTime = Convert.ToDateTime(bounusData.end_dt);
            // The bonus popup needs three things: an event that has not ended, the session flag
            // off, and no "off" key for today. The key joins "bonus" with today's date, so
            // declining it only lasts until the date changes.
            if(packageEndTime > now && !SceneBase.Instance.PopupEventBonusOFF)
            {
                string str = Singleton<TimeManager>.Instance.Now.ToString("yyyy-MM-dd");
                string eventPackageOff = string.Format(Prefs.PACKAGE_POPUP_OFF, "bonus", str);
                if(!Prefs.GetBool(eventPackageOff, false))
                {
                    base.StartCoroutine(this.popupEventBonusCheck(bounusData));
                }
            }
        }
        CanData canData = Singleton<NetWork_script>.Instance.getCanData();
        if(canData != null)
        {
            DateTime now2 = Singleton<TimeManager>.Instance.Now;
            DateTime dateTime3 = Convert.ToDateTime(canData.end_dt);
            // Same rule as the bonus popup, with "can" in the per-day key.
            if(dateTime3 > now2 && !SceneBase.Instance.PopupEventCanOFF)
            {
                string str2 = Singleton<TimeManager>.Instance.Now.ToString("yyyy-MM-dd");
                string eventCanPackageOff = string.Format(Prefs.PACKAGE_POPUP_OFF, "can", str2);
                if(!Prefs.GetBool(eventCanPackageOff, false))
                {
                    base.StartCoroutine(this.popupEventCanCheck(canData));
                }
            }
        }

        // Shown only until waitShowInapp sets the once flag.
        if(!Singleton<UserInfoManager>.Instance.getOnceFlagIncubator())
        {
            base.StartCoroutine(this.waitShowInapp());
        }
        this.loadDatas();
        this.updateLayoutAll(false);
        // OnEnable runs before Start, so OnHasTimeEvent is already subscribed when this check
        // reports back.
        this.checkEvent();
    }

    /// <summary>
    /// Waits one frame, then goes through the list in order. Each event waits until no popup layer
    /// is open; its popup is shown only if its id has no stored flag, and then the id is flagged.
    /// The user id, app id and event id are posted for every event, shown or not.
    /// </summary>
    private IEnumerator waitShowServerEvent(List<DataServerEvent> eventList)
    {
        yield return new WaitForEndOfFrame();

        int index = 0;
        do
        {
            // In a do-while, continue jumps to the condition with index unchanged, so the same
            // event is tried again on the next frame.
            if(this.getLayerCount() != 0)
            {
                yield return new WaitForEndOfFrame();
                continue;
            }
            
            if(!Singleton<UserInfoManager>.Instance.getSecurityBool(eventList[index].evtId, false))
            {
                SceneBase.Instance.popupServerEvent.popup(eventList[index]);
                Singleton<UserInfoManager>.Instance.setSecurityBool(eventList[index].evtId, true);
            }

            string userId = Singleton<UserInfoManager>.Instance.getUserId();
            var wwwManager = Singleton<WWWManager>.Instance;
            Dictionary<string, string> values = new Dictionary<string, string>();
            values.Add("userId", userId);
            values.Add("appPackage", "com.welnebex.littlecannedboyglobal");
            values.Add("appId", eventList[index].appId);
            values.Add("evtId", eventList[index].evtId);

            wwwManager.post(2, "http://event.example/becomeEventNew/evt/excuteConfEvtOne.ctv", values);
            index++;
        }
        while(eventList.Count > index);
    }

    /// <summary>
    /// Handler for the gem party purchase notification; it reveals the gem event button.
    /// </summary>
    private void buyGemParty()
    {
        this.mBtnGemEvent.gameObject.SetActive(true);
    }

    private void buyIncubator() { }

    /// <summary>
    /// Paired with OnDisable: the timer coroutine and three subscriptions start here and are
    /// stopped or removed there.
    /// </summary>
    private void OnEnable()
    {
        base.StartCoroutine(this.canTimer());
        SA.Common.Pattern.Singleton<TimeEventManager>.Instance.OnHasEvent += OnHasTimeEvent;
        Singleton<EventManager>.Instance.buyGemPartyNotification += new EventManager.Notification(this.buyGemParty);
        Singleton<EventManager>.Instance.buyIncubatorNotification += new EventManager.Notification(this.buyIncubator);
        for (int index = 0; index < this.btnShareGoldBox.Length; ++index)
        {
            // Share buttons are offset by one: box i shows the amount GOLD_SHERE[i + 1] and is
            // hidden once SNS entry i + 1 has been used.
            this.Lable_ShareGold[index].text = Integers.GOLD_SHERE[index + 1].ToString();
            this.btnShareGoldBox[index].SetActive(!Singleton<UserInfoManager>.Instance.getSns(index + 1));
        }
        // This button is shown only when the language code is "TW".
        if (SceneBase.LANGUAGE_TYPE == "TW")
            this.btnInStarShare.SetActive(true);
        else
            this.btnInStarShare.SetActive(false);
    }

    private void OnDisable()
    {
        // Cancels the delayed flush and runs it now, so taps from the last two seconds are written
        // before the scene goes inactive.
        base.CancelInvoke("lateCanUpdate");
        this.lateCanUpdate();
        // Stops canTimer and also any popup coroutine still waiting.
        base.StopAllCoroutines();
        SA.Common.Pattern.Singleton<TimeEventManager>.Instance.OnHasEvent -= OnHasTimeEvent;
        Singleton<EventManager>.Instance.buyGemPartyNotification -= new EventManager.Notification(this.buyGemParty);
        Singleton<EventManager>.Instance.buyIncubatorNotification -= new EventManager.Notification(this.buyIncubator);
    }

    public void onQuest()
    {
        Singleton<AudioManager>.Instance.Play("e_1");
        SceneBase.Instance.showQuestPopup();
    }

    public void onDailyQuest()
    {
        Singleton<AudioManager>.Instance.Play("e_1");
        popupDailyQuest.popup();
    }

    private IEnumerator waitShowQuest()
    {
        while(true)
        {
            if(0 == this.getLayerCount())
            {
                SceneBase.Instance.showQuestPopup();
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    public override void setDictionary(Dictionary<string, object> datas)
    {
        base.setDictionary(datas);
        // Only the presence of the "quest" key matters; its value is not read.
        if(datas != null && datas.ContainsKey("quest"))
        {
            base.StartCoroutine(this.waitShowQuest());
        }
    }

    private void OnApplicationPause(bool pause)
    {
        // On resume the pending taps are flushed at once, so notifications are rescheduled against
        // the current time.
        if(pause == false)
        {
            base.CancelInvoke("lateCanUpdate");
            this.lateCanUpdate();
        }
    }

    /// <summary>
    /// Runs every 0.1 seconds while enabled. Time left is endTime minus now minus touchSec.
    /// Example: endTime 12:00:00, now 11:59:00 and touchSec 30 leave 30 seconds, shown as
    /// "00:00:30".
    /// </summary>
    private IEnumerator canTimer()
    {
        while(true)
        {
            if(this.mCans != null && this.mCans.Count > this.mCurrentIndex)
            {
                this.mTimeStemp.SetActive(true);
                if(this.mCans[this.mCurrentIndex].isEnd)
                {
                    this.mLabelTime.text = "00:00:00";
                }
                else
                {
                    DateTime dateTime = DateTime.Parse(this.mCans[this.mCurrentIndex].endTime);
                    TimeSpan ts = dateTime.Subtract(Singleton<TimeManager>.Instance.Now).Subtract(new TimeSpan(0, 0, (int)this.mCans[this.mCurrentIndex].touchSec));
                    // When the time reaches zero, the pending notification is cancelled and the
                    // can is marked ended and saved. The slot is told it can open; after that the
                    // isEnd branch shows zeros.
                    if(ts.TotalSeconds <= 0.0)
                    {
                        UTNotifications.Manager.Instance.CancelNotification(this.mCans[this.mCurrentIndex].canID);
                        this.mCans[this.mCurrentIndex].isEnd = true;
                        Singleton<DBManager>.Instance.update(this.mCans[this.mCurrentIndex]);
                        this.mLabelTime.text = "00:00:00";
                        ((GameObject)this.mIncubators[this.mCurrentIndex]).GetComponent<PrefabCan>().openReady();
                    }
                    else
                    {
                        // Uses the Hours, Minutes and Seconds parts of the TimeSpan, each padded
                        // to two digits.
                        this.mLabelTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
                    }
                }
                this.mSpriteIcon.spriteName = "class_" + this.mCans[this.mCurrentIndex].canClass;
            }
            else
            {
                // The countdown is hidden when the current slot has no can.
                this.mTimeStemp.SetActive(false);
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void canOpen()
    {
        ((GameObject)this.mIncubators[this.mCurrentIndex]).GetComponent<PrefabCan>().openReady();
    }

    /// <summary>
    /// Refreshes the view after an upgrade in category index. Case 3 only reloads the tap bonus
    /// entry, since nothing on screen shows it.
    /// </summary>
    private void updateLayoutBuy(int index)
    {
        switch(index)
        {
            case 0:
            {
                this.updatelayoutRoom();
                break;
            }
            case 1:
            {
                this.updateLayoutIncubator();
                break;
            }
            case 2:
            {
                this.updateLayoutWorker();
                break;
            }
            case 3:
            {
                int incubatorUpgrade = Singleton<UserInfoManager>.Instance.getIncubatorUpgrade(3);
                ArrayList incubatorInfo = Singleton<JsonDataManager>.Instance.getIncubatorInfo();
                this.mUpgradeInfos[3] = (DataIncubatorUpgrade)((ArrayList)incubatorInfo[3])[incubatorUpgrade];
                break;
            }
        }
    }

    private void onTouchCan()
    {
        // Taps on an empty slot do nothing.
        if(this.mCans == null || this.mCans.Count <= this.mCurrentIndex)
        {
            return;
        }

        SceneBase.Instance.setMiddleCount(0);
        Singleton<AudioManager>.Instance.Play("e_3");
        this.mAnimationTime.Stop();
        this.mAnimationTime.Play();
        // The bonus is cast to int before it is added, so a value of 2.7 adds 2 seconds, while the
        // floating text below shows 2.7.
        this.mCans[this.mCurrentIndex].touchSec += (int)this.mUpgradeInfos[3].value;
        this.addAnimationTime(this.mUpgradeInfos[3].value);
        // Entry 0's value is the chance of a gem per tap. With 0.05, about one tap in twenty adds
        // a gem and plays the particle.
        if(this.mUpgradeInfos[0].value > UnityEngine.Random.Range(0f, 1f))
        {
            Singleton<UserInfoManager>.Instance.addGem(1);
            Singleton<EventManager>.Instance.refresh();
            Singleton<AudioManager>.Instance.Play("e_4_2");
            this.addParticleGem();
        }
        // Adding the can only once keeps lateCanUpdate from writing the same can twice.
        if(!this.mUpdateCans.Contains(this.mCans[this.mCurrentIndex]))
        {
            this.mUpdateCans.Add(this.mCans[this.mCurrentIndex]);
        }
        // Each tap restarts the two second delay, so a burst of taps is written once, two seconds
        // after the last tap.
        base.CancelInvoke("lateCanUpdate");
        base.Invoke("lateCanUpdate", 2f);
    }

    /// <summary>
    /// Saves each touched can. For cans still running it cancels the notification under canID and
    /// schedules a new one for the seconds left after touchSec, cut to whole seconds.
    /// </summary>
    private void lateCanUpdate()
    {
        for(int i = 0; i < this.mUpdateCans.Count; i++)
        {
            Singleton<DBManager>.Instance.update(this.mUpdateCans[i]);
            if(!this.mUpdateCans[i].isEnd)
            {
                UTNotifications.Manager.Instance.CancelNotification(this.mUpdateCans[i].canID);
                TimeSpan ts = DateTime.Parse(this.mUpdateCans[i].endTime).Subtract(Singleton<TimeManager>.Instance.Now).Subtract(new TimeSpan(0, 0, (int)this.mUpdateCans[i].touchSec));
                UTNotifications.Manager.Instance.ScheduleNotification((int)ts.TotalSeconds, Localization.Get("STRING_NOTIFICATION_TITLE", true), Localization.Get("STRING_NOTIFICATION_CAN", true), this.mUpdateCans[i].canID, null, null);
            }
        }
        this.mUpdateCans.Clear();
    }

    private void loadDatas()
    {
        // Both mCans and the upgrade entries must be loaded before updateLayoutAll or updateLayout
        // can run.
        this.mCans = Singleton<DBManager>.Instance.selectCans();
        ArrayList incubatorInfo = Singleton<JsonDataManager>.Instance.getIncubatorInfo();
        for(int i = 0; i < this.mUpgradeInfos.Length; i++)
        {
            int incubatorUpgrade = Singleton<UserInfoManager>.Instance.getIncubatorUpgrade(i);
            // A negative level leaves that entry as it was, which is null on the first load.
            if(incubatorUpgrade >= 0)
            {
                ArrayList incubatorData = (ArrayList)incubatorInfo[i];
                this.mUpgradeInfos[i] = (DataIncubatorUpgrade)incubatorData[incubatorUpgrade];
            }
        }
    }

    /// <summary>
    /// Reuses existing grid children and instantiates any that are missing, building one object
    /// more than the owned slot count. Slots past the end of mCans get an empty DBCan.
    /// </summary>
    private void updateLayoutAll(bool reset = false)
    {
        this.mIncubatorSize = Singleton<UserInfoManager>.Instance.getIncubatorUpgrade(4) + 1;
        this.mSpriteRoom.sprite2D = (this.mAssetBundle.LoadAsset(this.mUpgradeInfos[0].filename, typeof(Sprite)) as Sprite);
        if(!reset)
        {
            this.mIncubators.Clear();
        }
        int childCount = this.mGrid.transform.childCount;
        // Example: category 4 level 2 gives 3 owned slots and 4 objects; mIncubatorSize then goes
        // from 3 to 4.
        int objectCount = this.mIncubatorSize + 1;
        for(int i = 0; i < objectCount; i++)
        {
            if(childCount > i)
            {
                GameObject canObject = this.mGrid.transform.GetChild(i).gameObject;
                PrefabCan prefabCan = canObject.GetComponent<PrefabCan>();
                if(this.mCans.Count > i)
                {
                    prefabCan.updateLayout(this.mCans[i], this.mUpgradeInfos[1]);
                }
                else
                {
                    prefabCan.updateLayout(new DBCan(), this.mUpgradeInfos[1]);
                }
                this.mIncubators[i] = canObject;
            }
            else
            {
                GameObject canObject = Instantiate<GameObject>(this.mPrefabCan, new Vector3(0f, 0f, 0f), Quaternion.identity);
                // Objects are named by their slot index padded to two digits, such as "00" and
                // "01".
                canObject.name = string.Format("{0:D2}", i);
                canObject.transform.parent = this.mGrid.transform;
                canObject.transform.localScale = new Vector3(1f, 1f, 1f);
                PrefabCan prefabCan = canObject.GetComponent<PrefabCan>();
                if(this.mCans.Count > i)
                {
                    prefabCan.updateLayout(this.mCans[i], this.mUpgradeInfos[1]);
                }
                else
                {
                    prefabCan.updateLayout(new DBCan(), this.mUpgradeInfos[1]);
                }
                this.mIncubators.Add(canObject);
            }
        }
        if(this.mIncubatorSize < 5)
        {
            this.mIncubatorSize++;
        }
        this.mGrid.Reposition();
        // Scrolls back to the first slot; the index and arrows are reset to match.
        this.mScrollView.SetDragAmount(0f, 0f, false);
        this.mCurrentIndex = 0;
        this.updateArrow();
    }

    /// <summary>
    /// Refreshes one slot. An index at or past the owned count shows a locked slot (null can).
    /// Example: with one owned slot, viewing index 1 shows the locked slot and the slot package
    /// banner.
    /// </summary>
    private void updateLayout(int index)
    {
        int slotCount = Singleton<UserInfoManager>.Instance.getIncubatorUpgrade(4) + 1;
        if(index == 1 && slotCount == 1)
        {
            this.btnSlotPackage.SetActive(true);
        }
        else
        {
            this.btnSlotPackage.SetActive(false);
        }
        PrefabCan prefabCan = ((GameObject)this.mIncubators[index]).GetComponent<PrefabCan>();
        if(index >= slotCount)
        {
            prefabCan.updateLayout(null, this.mUpgradeInfos[1]);
        }
        else if(this.mCans.Count > index)
        {
            prefabCan.updateLayout(this.mCans[index], this.mUpgradeInfos[1]);
        }
        else
        {
            prefabCan.updateLayout(new DBCan(), this.mUpgradeInfos[1]);
        }
    }

    private void updatelayoutRoom()
    {
        int incubatorUpgrade = Singleton<UserInfoManager>.Instance.getIncubatorUpgrade(0);
        ArrayList incubatorInfo = Singleton<JsonDataManager>.Instance.getIncubatorInfo();
        this.mUpgradeInfos[0] = (DataIncubatorUpgrade)((ArrayList)incubatorInfo[0])[incubatorUpgrade];
        // The room sprite is loaded from the bundle by the filename in upgrade entry 0.
        this.mSpriteRoom.sprite2D = (this.mAssetBundle.LoadAsset(this.mUpgradeInfos[0].filename, typeof(Sprite)) as Sprite);
    }

    private void updateLayoutIncubator()
    {
        int incubatorUpgrade = Singleton<UserInfoManager>.Instance.getIncubatorUpgrade(1);
        ArrayList incubatorInfo = Singleton<JsonDataManager>.Instance.getIncubatorInfo();
        // Only the slot in view gets the new incubator data.
        this.mUpgradeInfos[1] = (DataIncubatorUpgrade)((ArrayList)incubatorInfo[1])[incubatorUpgrade];
        ((GameObject)this.mIncubators[this.mCurrentIndex]).GetComponent<PrefabCan>().updateIncubator(this.mUpgradeInfos[1]);
    }

    private void updateLayoutWorker()
    {
        ((GameObject)this.mIncubators[this.mCurrentIndex]).GetComponent<PrefabCan>().updateWorker();
    }

    public void onIncubatorUpgrade()
    {
        Singleton<AudioManager>.Instance.Play("e_1");
        this.mPopupIncubatorUpgrade.popupAnimation();
    }

    private IEnumerator waitShowGuide()
    {
        while(true)
        {
            if(0 == this.getLayerCount())
            {
                SceneBase.Instance.popupGuide.popup();
                Singleton<UserInfoManager>.Instance.setLowGoldPopup(true);
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    public void onCanOpen()
    {
        // Available only for a can that exists and has not ended.
        if(this.mCans != null && this.mCans.Count > this.mCurrentIndex && !this.mCans[this.mCurrentIndex].isEnd)
        {
            Singleton<AudioManager>.Instance.Play("e_1");
            this.mPopupCanOpen.popupAnimation(this.mCans[this.mCurrentIndex]);
        }
    }

    public void onBack()
    {
        Singleton<SceneManager>.Instance.action(SceneManager.ACTION_POP, null, null);
    }

    /// <summary>
    /// Turns off UI input while the opening animation plays; onOpen turns it back on.
    /// </summary>
    private void onCanOpenAnimationStart()
    {
        this.mUICamera.enabled = false;
    }

    /// <summary>
    /// Picks a character at random from the can's group and class. If the character is new it is
    /// inserted at level 1; if it exists it goes up one level. The can is then deleted, so later
    /// cans in mCans move down one index.
    /// </summary>
    public void onOpen()
    {
        Singleton<AudioManager>.Instance.Play("e_1");
        List<DataChInfo> chInfosForGroup = Singleton<DBManager>.Instance.getChInfosForGroup(this.mCans[this.mCurrentIndex].groupId, this.mCans[this.mCurrentIndex].canClass, true);
        int random = UnityEngine.Random.Range(0, chInfosForGroup.Count);
        // While quest 1 is in progress, a class 1 can from group 0 always gives the first entry.
        if(Singleton<UserInfoManager>.Instance.getQuestIndex() == 1 && Singleton<UserInfoManager>.Instance.getQuestProcess() == Integers.QUEST_ING && this.mCans[this.mCurrentIndex].canClass == 1 && this.mCans[this.mCurrentIndex].groupId == 0)
        {
            random = 0;
        }
        else if (Singleton<UserInfoManager>.Instance.getQuestIndex() == 5 && Singleton<UserInfoManager>.Instance.getQuestProcess() == Integers.QUEST_ING && this.mCans[this.mCurrentIndex].canClass == 1 && this.mCans[this.mCurrentIndex].groupId == 0)
        {
            // While quest 5 is in progress, the same kind of can always gives entry 6, so that
            // list needs at least seven entries.
            random = 6;
        }

        DataChInfo dataInfo = chInfosForGroup[random];
        DBCharecter dBCharecter = Singleton<DBManager>.Instance.selectCharecter(dataInfo.chIndex);
        if(dBCharecter == null)
        {
            dBCharecter = new DBCharecter();
            dBCharecter.chIndex = dataInfo.chIndex;
            dBCharecter.chClass = dataInfo.chclass;
            dBCharecter.level = 1;
            dBCharecter.isNew = true;
            Singleton<DBManager>.Instance.insert(dBCharecter);
        }
        else
        {
            dBCharecter.level++;
            dBCharecter.isNew = true;
            dBCharecter.chClass = dataInfo.chclass;
            Singleton<DBManager>.Instance.update(dBCharecter);
        }
        Singleton<DBManager>.Instance.deleteCan(this.mCans[this.mCurrentIndex]);
        this.mCans.Remove(this.mCans[this.mCurrentIndex]);
        this.updateLayout(this.mCurrentIndex);
        SceneBase.Instance.popupGetCharecter.popupAnimation(dataInfo.chIndex, false);
        SceneBase.Instance.setDailyQuestData(Integers.QCODE_CAN_OPEN, 1);
        SceneBase.Instance.setQuestData(Integers.QCODE_CAN_OPEN);
        // Records the quest once under the general open code and once under that code plus the
        // character's class.
        SceneBase.Instance.setQuestData(Integers.QCODE_CAN_OPEN + dataInfo.chclass);
        this.mUICamera.enabled = true;
        
        // When gold is below 500, the guide is queued once; waitShowGuide sets the flag that
        // prevents it from showing again.
        if (Singleton<UserInfoManager>.Instance.getGold() < 500 && !Singleton<UserInfoManager>.Instance.getLowGoldPopup())
        {
            base.StartCoroutine(this.waitShowGuide());
        }
    }

    private void updateArrow()
    {
        if(this.mCurrentIndex == 0)
        {
            this.mBtnLeft.gameObject.SetActive(false);
        }
        else
        {
            this.mBtnLeft.gameObject.SetActive(true);
        }
        // The right arrow is hidden on the last reachable slot, index mIncubatorSize - 1.
        if(this.mCurrentIndex >= this.mIncubatorSize - 1)
        {
            this.mBtnRight.gameObject.SetActive(false);
        }
        else
        {
            this.mBtnRight.gameObject.SetActive(true);
        }
    }

    public void onLeft()
    {
        if(this.mCurrentIndex > 0)
        {
            SpringPanel springPanel = this.mScrollView.GetComponent<SpringPanel>();
            // Each slot is 720 units wide. Moving the spring target +720 brings the previous slot
            // into view; strength 8 sets how fast it settles.
            Vector3 target = new Vector3(springPanel.target.x + 720f, springPanel.target.y, springPanel.target.z);
            SpringPanel.Begin(springPanel.gameObject, target, 8f);
            this.mCurrentIndex--;
            this.updateArrow();
            this.updateLayout(this.mCurrentIndex);
        }
    }

    public void onRight()
    {
        if(this.mCurrentIndex < this.mIncubatorSize - 1)
        {
            SpringPanel springPanel = this.mScrollView.GetComponent<SpringPanel>();
            Vector3 target = new Vector3(springPanel.target.x - 720f, springPanel.target.y, springPanel.target.z);
            SpringPanel.Begin(springPanel.gameObject, target, 8f);
            this.mCurrentIndex++;
            this.updateArrow();
            this.updateLayout(this.mCurrentIndex);
        }
    }

    /// <summary>
    /// Buys the next slot level, read from category 4's row at the current level plus one. Currency
    /// 1 is gold and currency 2 is gems. Not enough gold opens the guide; not enough gems shows a
    /// toast.
    /// </summary>
    private void onIncubatorBuyOk()
    {
        int num = Singleton<UserInfoManager>.Instance.getIncubatorUpgrade(4) + 1;
        ArrayList incubatorInfo = Singleton<JsonDataManager>.Instance.getIncubatorInfo();
        DataIncubatorUpgrade dataIncubatorUpgrade = (DataIncubatorUpgrade)((ArrayList)incubatorInfo[4])[num];
        int currency = dataIncubatorUpgrade.currency;
        if(currency != 1)
        {
            if(currency == 2)
            {
                long gem = Singleton<UserInfoManager>.Instance.getGem();
                if(gem < dataIncubatorUpgrade.price)
                {
                    SceneBase.Instance.showToast(Localization.Get("MENT_LOW_GEM", true));
                    return;
                }
                Singleton<UserInfoManager>.Instance.minusGem(dataIncubatorUpgrade.price);
            }
        }
        else
        {
            int gold = Singleton<UserInfoManager>.Instance.getGold();
            if(gold < dataIncubatorUpgrade.price)
            {
                SceneBase.Instance.popupGuide.popup();
                return;
            }
            Singleton<UserInfoManager>.Instance.minusGold(dataIncubatorUpgrade.price);
        }
        Singleton<EventManager>.Instance.refresh();
        Singleton<UserInfoManager>.Instance.addIncubatorUpgrade(4);
        this.updateLayout(this.mCurrentIndex);
        SceneBase.Instance.showToast(string.Format(Localization.Get("MENT_BUY_COMPLETE", true), dataIncubatorUpgrade.name));
        Singleton<AudioManager>.Instance.Play("e_7");
        int incubatorUpgrade2 = Singleton<UserInfoManager>.Instance.getIncubatorUpgrade(1);
        ArrayList arrayList = (ArrayList)incubatorInfo[1];
        DataIncubatorUpgrade dataInfo = (DataIncubatorUpgrade)arrayList[incubatorUpgrade2];
        // The last slot object, which was the locked slot, becomes an open empty slot.
        PrefabCan component = ((GameObject)this.mIncubators[this.mIncubators.Count - 1]).GetComponent<PrefabCan>();
        component.updateLayout(new DBCan(), dataInfo);
        // While under five slots, a new locked slot is added after it. Example: at size 2, object
        // "02" is created and the size becomes 3.
        if(this.mIncubatorSize < 5)
        {
            GameObject gameObject = Instantiate<GameObject>(this.mPrefabCan, new Vector3(0f, 0f, 0f), Quaternion.identity);
            gameObject.name = string.Format("{0:D2}", this.mIncubatorSize);
            gameObject.transform.parent = this.mGrid.transform;
            gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            PrefabCan component2 = gameObject.GetComponent<PrefabCan>();
            component2.updateLayout(null, dataInfo);
            this.mIncubators.Add(gameObject);
            this.mIncubatorSize++;
            this.mGrid.Reposition();
            this.updateArrow();
        }

        // Sends an analytics retention event named after the incubator entry.
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention(dataInfo.name);
    }

    private void onIncubatorBuy()
    {
        Singleton<AudioManager>.Instance.Play("e_1");
        int index = Singleton<UserInfoManager>.Instance.getIncubatorUpgrade(4) + 1;
        ArrayList incubatorInfo = Singleton<JsonDataManager>.Instance.getIncubatorInfo();
        DataIncubatorUpgrade dataInfo = (DataIncubatorUpgrade)((ArrayList)incubatorInfo[4])[index];
        string message = string.Empty;
        // The first purchase uses a message that also names the slot package.
        if(index > 1)
        {
            message = string.Format(Localization.Get("MENT_BUY_ITEM", true), dataInfo.name);
        }
        else
        {
            message = string.Format(Localization.Get("MENT_INCUBATOR_BUY_ITEM", true), Localization.Get("PACKAGE_NAME_1", true), dataInfo.name);
        }
        // The confirm button calls onIncubatorBuyOk, which checks the price again against the
        // current balance.
        SceneBase.Instance.popupItemBuy.popupAnimation(message, dataInfo.currency, dataInfo.price, new PopupItemBuy.Notification(this.onIncubatorBuyOk));
    }

    private void addParticleGem()
    {
        GameObject particleObject = Instantiate<GameObject>(this.mPrefabParticleGem, new Vector3(0f, 0f, 0f), Quaternion.identity);
        // The clone goes under the template's parent and sits at the pointer position.
        particleObject.transform.parent = this.mPrefabParticleGem.transform.parent;
        particleObject.transform.localScale = new Vector3(1f, 1f, 1f);
        Vector3 mousePosition = Integers.getMousePosition();
        particleObject.transform.localPosition = mousePosition;
        ParticleSystem particle = particleObject.GetComponent<ParticleSystem>();
        particle.gameObject.SetActive(true);
        particle.Clear();
        particle.Play();
    }

    private void addAnimationTime(float second)
    {
        GameObject timeObject = Instantiate<GameObject>(this.mPrefabAnimationTime, new Vector3(0f, 0f, 0f), Quaternion.identity);
        timeObject.transform.parent = this.mPannelUI.transform;
        timeObject.transform.localScale = new Vector3(1f, 1f, 1f);
        PrefabAnimationTime animationTime = timeObject.GetComponent<PrefabAnimationTime>();
        animationTime.setTime(second);
        Vector3 mousePosition = Integers.getMousePosition();
        // Starts 50 units right of the pointer and rises 50 units.
        mousePosition.x += 50f;
        Vector3 endPosition = mousePosition;
        endPosition.y += 50f;
        animationTime.startAnimation(mousePosition, endPosition);
    }

    public void onClick_SlotPackage()
    {
        var incubatorManager = Singleton<UserInfoManager>.Instance;
        int incubatorUpgrade = incubatorManager.getIncubatorUpgrade(4) + 1;
        // Offered only while one slot is owned.
        if (incubatorUpgrade > 1)
        {
            return;
        }

        Singleton<AudioManager>.Instance.Play("e_1");
        string text = string.Format(Localization.Get("MENT_BUY_ITEM", true), Localization.Get("PACKAGE_NAME_1", true));
        
        // Priced at 1000 in currency 2 (gems); SlotPackageBuyOk checks that amount again.
        SceneBase.Instance.popupItemBuy.popupAnimation(text, 2, 1000, new PopupItemBuy.Notification(SlotPackageBuyOk));
    }

    private void SlotPackageBuyOk()
    {
        var userInfoManager = Singleton<UserInfoManager>.Instance;
        long gem = userInfoManager.getGem();
        if(gem < 1000L)
        {
            SceneBase.Instance.showToast(Localization.Get("MENT_LOW_GEM", true));
            return;
        }
        // Sets category 4 straight to level 4, which means five slots, and turns off in-app
        // package 5.
        userInfoManager.setIncubatorUpgrade(4, 4);
        userInfoManager.setInappPackageEnable(5, false);
        userInfoManager.minusGem(1000);
        loadDatas();
        // reset is true, so the existing slot list is kept and updated instead of cleared.
        updateLayoutAll(true);
        updateLayout(mCurrentIndex);
        Singleton<EventManager>.Instance.refresh();

        SpringPanel component = mScrollView.GetComponent<SpringPanel>();
        // Moves the spring target one slot width (+720) after updateLayoutAll has reset the index
        // to 0.
        Vector3 target = new Vector3(component.target.x + 720f, component.target.y, component.target.z);
        SpringPanel.Begin(component.gameObject, target, 8f);
        Singleton<AudioManager>.Instance.Play("e_4_1");
        Singleton<AudioManager>.Instance.Play("e_4_4");
        string text = string.Format(Localization.Get("MENT_BUY_COMPLETE", true), Localization.Get("PACKAGE_NAME_1", true));
        SceneBase.Instance.showToast(text);
        Singleton<CloudDataManager>.Instance.TryCloudSave(false);

        // Sends an analytics retention event with a fixed label.
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("슬롯의 축복");
    }

    /// <summary>
    /// Shows the premium button grid only when there is package data. Button i is set up from that
    /// data and shown if its entry is open. The package popups are built only while
    /// SceneBase.PackagePopupOFF is false, and the flag is then set so later calls skip building
    /// them.
    /// </summary>
    public void EventPackage()
    {
        PackageData packageData = Singleton<NetWork_script>.Instance.getPackageData();
        string str = Singleton<TimeManager>.Instance.Now.ToString("yyyy-MM-dd");
        GridPremium.gameObject.SetActive(false);
        if(packageData != null)
        {
            GridPremium.gameObject.SetActive(true);
            List<PackageArrayData> arPackageList = packageData.arPackageList;

            for(int index = 0; index < arPackageList.Count; index++)
            {
                PackageArrayData item = arPackageList[index];
                // Button i is child i of the grid, so the grid needs at least as many children as
                // there are packages.
                GameObject premiumButton = GridPremium.gameObject.transform.GetChild(index).gameObject;
                premiumButton.GetComponent<PremiumPackageBtn>().SetPremiumDate(packageData);
                premiumButton.SetActive(item.open);
                if(!SceneBase.Instance.PackagePopupOFF)
                {
                    GameObject packagePrefab = Resources.Load("Prefab/prefab_EventPackage") as GameObject;
                    GameObject packagePopup = Instantiate(packagePrefab);
                    packagePopup.transform.parent = SceneBase.Instance.popupEventPackage.transform;
                    packagePopup.transform.localPosition = new Vector3(0f, 0f, 0f);
                    packagePopup.transform.localScale = new Vector3(1f, 1f, 1f);
                    packagePopup.name = "btn_premium_" + (index + 1);
                    packagePopup.GetComponent<PrefabEventPackage>().EventPackageSetting(index, packageData);
                    string eventPackageOff = string.Format(Prefs.PACKAGE_POPUP_OFF, index, str);
                    string key = string.Format(Prefs.PACKAGE_BUY, index + 1, packageData.goods_version);

                    packagePopup.SetActive(false);
                    // A popup starts active only if today's "off" key and the bought key for this
                    // goods_version are both unset.
                    if(!Prefs.GetBool(eventPackageOff, false) && !Prefs.GetBool(key, false))
                    {
                        packagePopup.SetActive(true);
                    }
                }
            }
            // Scans from child 1 and shows the shared background only when some popup is active,
            // stopping at the first active one.
            for(int index = 1; index < SceneBase.Instance.popupEventPackage.transform.transform.childCount; index++)
            {
                GameObject popup = SceneBase.Instance.popupEventPackage.transform.GetChild(index).gameObject;
                GameObject background = SceneBase.Instance.popupEventPackage.transform.Find("sprite_bg").gameObject;
                background.SetActive(false);
                if(popup.activeSelf)
                {
                    background.SetActive(true);
                    break;
                }
            }

            GridPremium.Reposition();
            SceneBase.Instance.PackagePopupOFF = true;
        }
    }

    public void checkEvent()
    {
        // The result comes back through OnHasTimeEvent, which OnEnable subscribes.
        SA.Common.Pattern.Singleton<TimeEventManager>.Instance.CheckEvent();
    }

    void OnHasTimeEvent(DataServerEvent eventData)
    {
        // A null event means there is nothing to reward.
        if (eventData == null)
        {
            return;
        }

        string text = eventData.evtName;
        // Grants each reward in the event's list, then shows one success toast.
        for(int i = 0; i < eventData.compList.Length; ++i)
        {
            TimeEventReward(eventData.compList[i], text);
        }

        SceneBase.Instance.showToast(Localization.Get("COUPON_SUCCESS", true));
        Singleton<EventManager>.Instance.refresh();
    }

    private void TimeEventReward(DataServerEvent.Reward reward, string eventName)
    {
        int returnType = reward.compIdx;
        string text = reward.compDesc;
        // Reward types: 1 gold, 2 gems, 3 points, 4 tickets. Other values grant nothing.
        switch(returnType)
        {
            case 1:
            {
                Singleton<UserInfoManager>.Instance.addGold(reward.compCnt);
                break;
            }
            case 2:
            {
                Singleton<UserInfoManager>.Instance.addGem(reward.compCnt);
                break;
            }
            case 3:
            {
                Singleton<UserInfoManager>.Instance.addPoint(reward.compCnt);
                break;
            }
            case 4:
            {
                Singleton<UserInfoManager>.Instance.addTicket(reward.compCnt);
                break;
            }
        }
        // A cloud save is tried after each reward, including rewards of an unknown type.
        Singleton<CloudDataManager>.Instance.TryCloudSave(false);
    }
}
