/*
 * Runs the shop screen, which sells cans that turn into characters or timed incubator cans, a pet
 * package, and in-app and offerwall items. buyCan and buyCanEvent store the chosen offer in a
 * field and open a confirmation popup, and the popup calls onBuyOk or onEventCanBuyOk, which read
 * that field, charge gold, gems or tickets, and grant the result. pickCanForPer makes every
 * weighted draw, for the class and for the character. Each successful purchase records quest
 * progress, refreshes the event manager and sends an analytics retention event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using IgaworksUnityAOS;

public class SceneShop : Scene {
    public UILabel mLabelTip;
	public UILabel mLabelTalk;
	public GameObject mShopIntro;
	public Animation mAnimation;

    /// <summary>
    /// Tab toggles in order: premium and cans, pets, themes, skins; enableLayout and setDictionary
    /// index into this order.
    /// </summary>
    public UIToggle[] mTabs;

    public GameObject[] mAdButtons;

    // 재료 구입을 위해
    private DataShopCan mBuyCan;
    // 이벤트 캔 정보
    private CanData mEventCanData;


    /// <summary>
    /// With Day7 ads in use only the fourth button is switched on and the others keep their scene
    /// state; without them, every ad button is hidden.
    /// </summary>
    private void Awake()
    {
        if (Day7ADLib.Instance.isUseDay7Ad())
        {
            mAdButtons[3].SetActive(true);
        }
        else
        {
            for (int i = 0; i < mAdButtons.Length; i++)
                mAdButtons[i].SetActive(false);
        }
    }

    private void Start()
    {
        // The flag is saved before the intro plays, so the intro runs only on the first visit,
        // even if the player leaves partway through.
        if (!UserInfoManager.Instance.getShopIntro())
        {
            UserInfoManager.Instance.setShopIntro(true);
            mLabelTalk.text = JsonDataManager.Instance.getTip(Integers.TIP_SHOP_BOTTOM).Replace("\\n", "\n");
            mShopIntro.SetActive(true);
            mAnimation.Play();
        }
    }

    /// <summary>
    /// Skipping jumps the "Shop" clip to 4 seconds; if the clip is already past that point, nothing
    /// changes.
    /// </summary>
    public void onIntroSkip()
    {
        if (mAnimation["Shop"].time < 4)
        {
            mAnimation["Shop"].time = 4f;
        }
    }

    public override void setDictionary(Dictionary<string, System.Object> datas)
    {
        base.setDictionary(datas);

        // 특별 할인할때 인덱스 처리
        if (datas.ContainsKey("index"))
        {
            int index = (int)datas["index"];

            // The index is 1-based, so an index of 2 selects mTabs[1]; the toggle is set with
            // notification, so its listeners run as if it had been tapped.
            mTabs[index-1].Set(true, true);
        }
    }

    /// <summary>
    /// All tab labels are reset to white first, then the tab that matches the sender's exact type
    /// gets the highlight colour (250, 220, 100 out of 255). Premium and can layouts both highlight
    /// tab 0, and a type that matches none leaves every tab white.
    /// </summary>
    private void enableLayout(System.Object sender)
    {
        for (int i = 0; i < mTabs.Length; i++)
        {
            mTabs[i].gameObject.GetComponentInChildren<UILabel>().color = new Color(1f, 1f, 1f);
        }

        if (sender.GetType() == typeof(LayoutShopPremium))
        {
            mTabs[0].gameObject.GetComponentInChildren<UILabel>().color = new Color(250f/255f, 220f/255f, 100f/255f);
        }

        else if (sender.GetType() == typeof(LayoutShopCan))
        {
            mTabs[0].gameObject.GetComponentInChildren<UILabel>().color = new Color(250f / 255f, 220f / 255f, 100f / 255f);
        }

        else if (sender.GetType() == typeof(LayoutShopPet))
        {
            mTabs[1].gameObject.GetComponentInChildren<UILabel>().color = new Color(250f / 255f, 220f / 255f, 100f / 255f);
        }

        else if (sender.GetType() == typeof(LayoutShopThema))
        {
            mTabs[2].gameObject.GetComponentInChildren<UILabel>().color = new Color(250f / 255f, 220f / 255f, 100f / 255f);
        }
        else if (sender.GetType() == typeof(LayoutShopSkin))
        {
            mTabs[3].gameObject.GetComponentInChildren<UILabel>().color = new Color(250f / 255f, 220f / 255f, 100f / 255f);
        }
        
    }
    

    /// <summary>
    /// Draws a weighted index by subtracting each weight from a random value in 0 to 1 until the
    /// value fits. For weights {0.5, 0.3, 0.2} and a draw of 0.65: 0.65 &gt; 0.5 leaves 0.15, and
    /// 0.15 &lt;= 0.3 returns 1.
    /// </summary>
    private int pickCanForPer(float[] per)
    {
        float random = UnityEngine.Random.Range(0f, 1f);

        for (int i = 0; i < per.Length; i++)
        {
            if (random <= per[i])
            {
                return i;
            }
            else
            {
                random -= per[i];
            }
        }

        // Reached only when the weights add up to less than the draw, or when the array is empty;
        // index 0 is returned in that case.
        return 0;
    }

    private void onBuyOk()
    {
        if (mBuyCan == null)
        {
            return;
        }

        // Currency 1 is gold, 2 gems and 3 tickets; any other value, such as 99 for ad-rewarded
        // cans, charges nothing.
        int currency = mBuyCan.currency;

        if (currency == 1)
        {
            int gold = UserInfoManager.Instance.getGold();
            if (gold < mBuyCan.price)
            {
                SceneBase.Instance.popupGuide.popup();
                return;
            }

            UserInfoManager.Instance.minusGold(mBuyCan.price);
        }
        else if (currency == 2)
        {
            int gem = UserInfoManager.Instance.getGem();
            if (gem < mBuyCan.price)
            {
                SceneBase.Instance.showToast(Localization.Get("MENT_LOW_GEM", true));
                return;
            }

            UserInfoManager.Instance.minusGem(mBuyCan.price);
        }
        else if (currency == 3)
        {
            int ticket = UserInfoManager.Instance.getTicket();
            if (ticket < mBuyCan.price)
            {
                SceneBase.Instance.showToast(Localization.Get("MENT_LOW_TICKET", true));
                return;
            }

            UserInfoManager.Instance.minusTicket(mBuyCan.price);
        }

        AudioManager.Instance.Play("e_7");

        // 캔 확률로 뽑기
        int choice = pickCanForPer(mBuyCan.per);

        // A special can turns into a character at once: choice + 1 is the class, and one character
        // of that class is picked uniformly from the group 0 list.
        if (mBuyCan.special == true) // 특별 캔
        {
            // 랜덤 캐릭터
            List<DataChInfo> listCh = DBManager.Instance.getChInfosForClass(0, choice + 1);
            int index = UnityEngine.Random.Range(0, listCh.Count);
            DataChInfo dataCh = listCh[index];

            DBCharecter data = DBManager.Instance.selectCharecter(dataCh.chIndex);

            // A new character is stored at level 1; one already owned goes up one level. Either
            // way it is flagged as new and its class is rewritten from the table.
            if (data == null)
            {
                data = new DBCharecter
                {
                    chIndex = dataCh.chIndex,
                    chClass = dataCh.chclass,
                    level = 1,
                    isNew = true
                };
                DBManager.Instance.insert(data);
            }
            else
            {
                data.level++;
                data.isNew = true;
                data.chClass = dataCh.chclass;
                DBManager.Instance.update(data);
            }

            // 캐릭터 획득 후 팝업
            SceneBase.Instance.popupGetCharecter.popupAnimation(dataCh.chIndex, false);
            SceneBase.Instance.setDailyQuestData(Integers.QCODE_CAN_OPEN, 1);
            SceneBase.Instance.setQuestData(Integers.QCODE_CAN_OPEN);
            SceneBase.Instance.setQuestData(Integers.QCODE_CAN_OPEN + dataCh.chclass);
        }
        else
        {
            // During the quest steps 0, 1, 3 or 5, while the step's progress is 1, a can with
            // quest_id 1 always gives class index 0, whatever the draw gave.
            if( UserInfoManager.Instance.getQuestIndex() == 0 ||
                UserInfoManager.Instance.getQuestIndex() == 1 ||
                UserInfoManager.Instance.getQuestIndex() == 3 ||
                UserInfoManager.Instance.getQuestIndex() == 5 )
            {
                if (UserInfoManager.Instance.getQuestProcess() == 1)
                {
                    if (mBuyCan.quest_id == 1)
                    {
                        choice = 0;
                    }
                }
            }

            // The duration multiplier stays 1 unless incubator upgrade 2 has a level of 0 or more;
            // in that case the level indexes that upgrade's table, and its value becomes the
            // multiplier.
            float per = 1f;
            int upgradeLevel = UserInfoManager.Instance.getIncubatorUpgrade(2);
            if (upgradeLevel >= 0)
            {
                ArrayList arIncubator = JsonDataManager.Instance.getIncubatorInfo();
                ArrayList arUpgrades = (ArrayList)arIncubator[2];
                DataIncubatorUpgrade up = (DataIncubatorUpgrade)arUpgrades[upgradeLevel];
                per = up.value;
            }

            ArrayList arClass = JsonDataManager.Instance.getClassInfo();
            DataClassInfo classInfo = (DataClassInfo)arClass[choice];
            // 캔 시간 계산
            System.TimeSpan ts = System.TimeSpan.Parse(classInfo.canTime);
            System.DateTime now = TimeManager.Instance.Now;
            // The class's canTime span is scaled by the multiplier, for example a span of 2 hours
            // with a multiplier of 0.8 ends 1 hour 36 minutes after now.
            System.DateTime end = now.Add(new System.TimeSpan((long)((double)ts.Ticks * per)));

            DBCan data = new DBCan
            {
                createTime = now.ToString(),
                endTime = end.ToString(),
                touchSec = 0.0f,
                canClass = (choice + 1)
            };
            DBManager.Instance.insert(data);
            
            SceneBase.Instance.showToast(Localization.Get("MENT_ADD_CAN", true));
            // The notification fires after the can's full duration in seconds and is identified by
            // the canID read after the insert.
            UTNotifications.Manager.Instance.ScheduleNotification((int)(end - now).TotalSeconds, Localization.Get("STRING_NOTIFICATION_TITLE", true), Localization.Get("STRING_NOTIFICATION_CAN", true), data.canID);
        }

		// Quest progress for the offer is recorded for both can types, after the payment has
		// succeeded.
		SceneBase.Instance.setQuestData(mBuyCan.quest_id);
        // Ad-rewarded purchases also raise the ad counter and store the time of the last use.
        if (mBuyCan.currency == 99)
        {
            UserInfoManager.Instance.setUnityAdCount(UserInfoManager.Instance.getUnityAdCount() + 1);
            UserInfoManager.Instance.setUnityAdTime(TimeManager.Instance.Now.ToString());
        }
        EventManager.Instance.refresh();

        IgaworksUnityPluginAOS.Adbrix.retention(mBuyCan.title);
    }

    /// <summary>
    /// The offer is stored before any check, because onBuyOk reads it later through the popup
    /// callback.
    /// </summary>
    private void buyCan(System.Object sender)
    {
        mBuyCan = (DataShopCan)sender;

        // A normal can needs a free incubator slot; if none is free, a message is shown and no
        // popup opens.
        if (mBuyCan.special == false)
        {
            if (DBManager.Instance.isMoreIncubator() == false)
            {
                SceneBase.Instance.showToast(Localization.Get("MENT_CANT_BUY_CAN", true));
                return;
            }
        }

        if (mBuyCan.currency == 3)
        {
            string content = string.Format(Localization.Get("MENT_BUY_TICKET", true), mBuyCan.title);
            SceneBase.Instance.popupItemBuy.popupAnimation(content, mBuyCan.currency, mBuyCan.price, onBuyOk);
        }
        else if (mBuyCan.currency == 99)
        {
            // Ad-rewarded cans skip the confirmation popup and are granted at once.
            onBuyOk();
        }
        else
        {
            string content = string.Format(Localization.Get("MENT_BUY_ITEM", true), mBuyCan.title);
            SceneBase.Instance.popupItemBuy.popupAnimation(content, mBuyCan.currency, mBuyCan.price, onBuyOk);
        }

    }

    public void onClickPet()
    {
        AudioManager.Instance.Play("e_1");
        string content = string.Format(Localization.Get("MENT_BUY_ITEM", true), Localization.Get("PACKAGE_NAME_2", true));
        SceneBase.Instance.popupItemBuy.popupAnimation(content, 2, 2000, PetPackageBuyOk);
    }

    /// <summary>
    /// Gems are checked again when the player confirms, then every pet in the shop table is marked
    /// as bought, with the current time as its purchase time.
    /// </summary>
    public void PetPackageBuyOk()
    {
        long gem = UserInfoManager.Instance.getGem();
        if (gem < 2000)
        {
            SceneBase.Instance.showToast(Localization.Get("MENT_LOW_GEM", true));
            return;
        }

        UserInfoManager.Instance.minusGem(2000);
        ArrayList arPet = JsonDataManager.Instance.getShopPetInfo();
        for (int i = 0; i < arPet.Count; i++)
        {
            UserInfoManager.Instance.setPetBuy(i, true);
            UserInfoManager.Instance.setPetTime(i, TimeManager.Instance.Now.ToString());
        }
        // The pet layout child is told to refresh its buttons, and a cloud save follows so the
        // purchase is stored.
        GetComponentInChildren<LayoutShopPet>().SendMessage("BuyUIReset", this);
        
        string message = string.Format(Localization.Get("MENT_BUY_COMPLETE", true), Localization.Get("PACKAGE_NAME_2", true));
        SceneBase.Instance.showToast(message);
        CloudDataManager.Instance.TryCloudSave();

        IgaworksUnityPluginAOS.Adbrix.retention("펫 패키지");
    }

    /// <summary>
    /// All four free-gold buttons open the same offerwall; only the inline labels tell them apart.
    /// </summary>
    public void onGoldFree1()
    { // 채굴기
		AudioManager.Instance.Play("e_1");
        Day7OfferwallAds.Instance.ShowOfferwall2();
    }

    public void onGoldFree2()
    { // 혼합기
		AudioManager.Instance.Play("e_1");
        Day7OfferwallAds.Instance.ShowOfferwall2();
    }

    public void onGoldFree3()
    { // 반죽기
		AudioManager.Instance.Play("e_1");
        Day7OfferwallAds.Instance.ShowOfferwall2();
    }

    public void onGoldFree4()
    { // 조합기
		AudioManager.Instance.Play("e_1");
        Day7OfferwallAds.Instance.ShowOfferwall2();
    }

    /// <summary>
    /// The three premium buttons open the in-app popup on page 0, 1 or 2.
    /// </summary>
    public void onPremium1()
    { // 골드
        SceneBase.Instance.popupInapp.popup(0);
    }
    public void onPremium2()
    { // 젬
        SceneBase.Instance.popupInapp.popup(1);
    }
    public void onPremium3()
    { // 광고제거
        SceneBase.Instance.popupInapp.popup(2);
    }

    /// <summary>
    /// Stores the event can so that onEventCanBuyOk can read it after the popup confirms.
    /// </summary>
    private void buyCanEvent(System.Object sender)
    {
        mEventCanData = (CanData)sender;

        string content = string.Format(Localization.Get("MENT_BUY_ITEM", true), Localization.Get("EVENT_CAN_TITLE", true));
        SceneBase.Instance.popupItemBuy.popupAnimation(content, mEventCanData.price_type, mEventCanData.price, onEventCanBuyOk);
    }

    private void onEventCanBuyOk()
    {
        if (mEventCanData == null)
        {
            return;
        }

        AudioManager.Instance.Play("e_7");

        // 일반캔
        int selectClass = pickCanForPer(mEventCanData.class_percent) + 1;

        // Two draws: class_percent picks a 1-based class, then that class's ch_per weights pick
        // the character. A missing list or class ends the purchase silently, before anything is
        // charged.
        Dictionary<int, List<CanArrayData>> canList = mEventCanData.arCanList;
        if (canList == null)
            return;

        if (!canList.ContainsKey(selectClass))
            return;

        List<CanArrayData> arClassList = canList[selectClass];

        float[] chPer = new float[arClassList.Count];
        int[] chIdList = new int[arClassList.Count];

        for (int j = 0; j < arClassList.Count; j++)
        {
            chPer[j] = arClassList[j].ch_per;
            chIdList[j] = arClassList[j].ch_id;
        }

        int choice = pickCanForPer(chPer);
        int chid = chIdList[choice];

        // The draws above happen before payment, but nothing is stored until the chosen currency
        // has been checked and taken.
        int currency = mEventCanData.price_type;

        if (currency == 1)
        {
            int gold = UserInfoManager.Instance.getGold();
            if (gold < mEventCanData.price)
            {
                SceneBase.Instance.popupGuide.popup();
                return;
            }

            UserInfoManager.Instance.minusGold(mEventCanData.price);
        }
        else if (currency == 2)
        {
            int gem = UserInfoManager.Instance.getGem();
            if (gem < mEventCanData.price)
            {
                SceneBase.Instance.showToast(Localization.Get("MENT_LOW_GEM", true));
                return;
            }

            UserInfoManager.Instance.minusGem(mEventCanData.price);
        }

        else if (currency == 3)
        {
            int ticket = UserInfoManager.Instance.getTicket();
            if (ticket < mEventCanData.price)
            {
                SceneBase.Instance.showToast(Localization.Get("MENT_LOW_TICKET", true));
                return;
            }

            UserInfoManager.Instance.minusTicket(mEventCanData.price);
        }

        //캐릭터 획득에 대한 처리
        DBCharecter data = DBManager.Instance.selectCharecter(chid);

        // The drawn character is granted the same way as in the special can branch of onBuyOk,
        // with the drawn class written to the record.
        if (data == null)
        {
            data = new DBCharecter
            {
                chIndex = chid,
                chClass = selectClass,
                level = 1,
                isNew = true
            };
            DBManager.Instance.insert(data);
        }
        else
        {
            data.level++;
            data.isNew = true;
            data.chClass = selectClass;
            DBManager.Instance.update(data);
        }

        //캐릭터 획득 후 팝업
        SceneBase.Instance.popupGetCharecter.popupAnimation(chid, false);
        SceneBase.Instance.setDailyQuestData(Integers.QCODE_CAN_OPEN, 1);
        SceneBase.Instance.setQuestData(Integers.QCODE_CAN_OPEN);
        SceneBase.Instance.setQuestData(Integers.QCODE_CAN_OPEN + selectClass);

        // Quest progress uses the drawn class, so QCODE_CAN_OPEN + selectClass counts per class,
        // as in onBuyOk.
        EventManager.Instance.refresh();
        IgaworksUnityPluginAOS.Adbrix.retention("신비한 통조림 + 오프너");
    }
}
