/*
 * Runs the adventure screen, where characters out on an adventure earn rewards over real time.
 * runningAdventureAll waits for the time service, then every 30 seconds replays each ongoing
 * adventure through runningAdventure. runningAdventure steps from the last saved time toward now
 * in 1 to 5 minute steps, rolling a ticket, can, gold or story log for each step and writing them
 * to the database. quickEnd runs one adventure straight to its end, and canOpen turns stored cans
 * into characters one popup at a time. Slot purchases spend gems and refresh the count label,
 * which also follows the database and buy events subscribed while the component is enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneAdventure : Scene
{
  [SerializeField]
  public UILabel mLabelBottomTip;
  [SerializeField]
  public PopupAdventure mPopupAdventure;
  [SerializeField]
  public GameObject mToastBg;
  [SerializeField]
  public ScrollViewAdventure mScrollView;
  [SerializeField]
  public AdventureLoading mLoading;
  [SerializeField]
  public AdventureMap mMap;
  [SerializeField]
  public UILabel mLabelText;
  [SerializeField]
  public GameObject mGoldAnimation;
  [SerializeField]
  public GameObject mTicketAnimation;
  [SerializeField]
  public GameObject mLabelEmptyText;
  [SerializeField]
  public GameObject mBtnAdventurePackage;

  /// <summary>
  /// True until the first full pass of runningAdventureAll finishes; it decides whether the loading
  /// overlay shows at start and whether the scroll view and labels get their first refresh.
  /// </summary>
  private bool mIsFirstLoading = true;
  /// <summary>
  /// Per-step chance tables indexed by character class minus one, so classes 1 to 5; ticket, can
  /// and gold hold percent per minute of the step, and giveGold holds the base gold for one gold
  /// roll.
  /// </summary>
  private float[] ticket = new float[] { 0.01F, 0.02F, 0.04F, 0.05F, 0.06F };
  private float[] can = new float[] { 0.0F, 0.00125F, 0.00375F, 0.0125F, 0.025F };
  private float[] gold = new float[] { 10.0F, 10.0F, 10.0F, 10.0F, 10.0F };
  private int[] giveGold = new int[] { 20, 18, 16, 15, 14 };

  private void Start()
  {
    mToastBg.SetActive(false);

    // The empty-list message stays visible only when no characters are stored.
    if (Singleton<DBManager>.Instance.selectCharecters().Count > 0)
      mLabelEmptyText.SetActive(false);
  
    // Started before anything else reads adventure data; the loading overlay it shows covers the
    // first pass.
    StartCoroutine(runningAdventureAll());

    AdventurePackageCheck();

    // The package button's banner sprite comes from the in-app asset bundle.
    var assetBundleFile = Strings.getAssetBundleFile(Integers.ASSETBUNDLE_INAPP);
    var assets = Singleton<AssetBundleManager>.Instance.getAssetBundle(assetBundleFile);
    mBtnAdventurePackage.GetComponent<UI2DSprite>().sprite2D
      = assets.LoadAsset("banner_adventure", typeof(Sprite)) as Sprite;
  }

  /// <summary>
  /// Pausing stops every coroutine on this component, including any can opening or quick end in
  /// progress; resuming restarts only the periodic loop, which catches up on the time that passed.
  /// </summary>
  private void OnApplicationPause(bool pause)
  {
    if (pause)
      StopAllCoroutines();
    else
      StartCoroutine(this.runningAdventureAll());
  }

  private void onTouchScrollViewItem(object sender)
  {
    // The sender is expected to be a boxed int item index; any other type makes the cast throw.
    var index = (int)sender;

    mPopupAdventure.popup(index);
  }

  private void buyAdventure()
  {
    // Shows how many characters are on or back from an adventure against the current slot maximum,
    // e.g. "2/5".
    var chDatas = Singleton<DBManager>.Instance.selectCharectersForAdventureIngEnd();

    mLabelText.text = string.Format("{0:D}/{1:D}", chDatas.Count, Singleton<UserInfoManager>.Instance.getAdventureMax());
  }

  private void OnEnable()
  {
    // Tip text stored with literal backslash-n sequences gets real line breaks.
    mLabelBottomTip.text = Singleton<JsonDataManager>.Instance.getTip(Integers.TIP_ADVENTURE_BOTTOM).Replace("\\n", "\n");

    // Each subscription is removed in OnDisable, keeping them paired so re-enabling does not add a
    // second handler.
    Singleton<EventManager>.Instance.dbUpdateNotification += updateData;
    Singleton<EventManager>.Instance.buyAdventureNotification += buyAdventure;
  }

  private void OnDisable()
  {
    Singleton<EventManager>.Instance.dbUpdateNotification -= updateData;
    Singleton<EventManager>.Instance.buyAdventureNotification -= buyAdventure;
  }

  /// <summary>
  /// Clears the adventure times and buff, marks the character as ended, saves it together with any
  /// rewards accumulated on chData, then broadcasts a database refresh.
  /// </summary>
  private void adventureEnd(DBCharecter chData)
  {
    chData.adventureTime = string.Empty;
    chData.adventureEndTime = string.Empty;
    chData.adventureBuff = false;
    chData.status = Integers.CH_ADVENTURE_END;
    Singleton<DBManager>.Instance.update(chData);
    Singleton<EventManager>.Instance.dbUpdateRefresh();
  }

  private void canOpen(object sender)
  {
    this.StartCoroutine(this.canOpenCorutine((DBCharecter)sender));
  }

  /// <summary>
  /// Opens one can per pass until the stored count reaches zero, waiting for each reward popup to
  /// close before rolling the next.
  /// </summary>
  private IEnumerator canOpenCorutine(DBCharecter chData)
  {
    while (chData.adventureCan > 0)
    {
      // The 0 to 100 value maps to a class: below 0.1 gives class 5 (0.1%), below 1.0 class 4
      // (0.9%), below 3.5 class 3 (2.5%), below 25.4 class 2 (21.9%), otherwise class 1 (74.6%).
      float randomValue = UnityEngine.Random.Range(0.0F, 100.0F);
      int chClass;
      if (randomValue < 0.1F)
        chClass = 5;
      else if (randomValue < 1.0F)
        chClass = 4;
      else if (randomValue < 3.5F)
        chClass = 3;
      else if (randomValue < 25.4F)
        chClass = 2;
      else
        chClass = 1;

      var chInfos = Singleton<DBManager>.Instance.getChInfosForClass(0, chClass);

      int reward = UnityEngine.Random.Range(0, chInfos.Count);

      var newCharecter = chInfos[reward];

      var ch = Singleton<DBManager>.Instance.selectCharecter(newCharecter.chIndex);

      // An unowned character is added at level 1; an owned one gains a level and takes the rolled
      // class; both are flagged new.
      if (ch == null)
      {
        ch = new DBCharecter
        {
          chIndex = newCharecter.chIndex,
          chClass = newCharecter.chclass,
          level = 1,
          isNew = true
        };
        Singleton<DBManager>.Instance.insert(ch);
      }
      else
      {
        ch.level += 1;
        ch.isNew = true;
        ch.chClass = newCharecter.chclass;
        Singleton<DBManager>.Instance.update(ch);
      }

      // chData is reloaded from the database before the decrement, so the saved count and the loop
      // condition use the stored record rather than the object passed in.
      chData = Singleton<DBManager>.Instance.selectCharecter(chData.chIndex);
      chData.adventureCan -= 1;
      Singleton<DBManager>.Instance.update(chData);

      SceneBase.Instance.popupGetCharecter.popupAnimation(newCharecter.chIndex, true);

      // Polled at each frame end; the next can opens only after the popup closes.
      while (SceneBase.Instance.popupGetCharecter.gameObject.activeSelf)
        yield return new WaitForEndOfFrame();
    }
  }

  private void quickEnd(object sender)
  {
    // Stopping all coroutines first halts the periodic loop, so runningAdventure cannot step this
    // character twice at the same time.
    base.StopAllCoroutines();
    base.StartCoroutine(this.quickEndCorutine((DBCharecter)sender));
  }

  private IEnumerator quickEndCorutine(DBCharecter chData)
  {
    // The overlay stays up while the adventure is run to its end.
    mLoading.gameObject.SetActive(true);
    yield return new WaitForEndOfFrame();

    yield return StartCoroutine(runningAdventure(chData));
    yield return new WaitForEndOfFrame();
    // Restarted without waiting, so the popup below opens while the loop's first pass runs in the
    // background.
    StartCoroutine(runningAdventureAll());
    yield return new WaitForEndOfFrame();

    mLoading.gameObject.SetActive(false);
    mPopupAdventure.popup(chData.chIndex);
  }

  private void updateData()
  {
    // Same count label as buyAdventure, and the map is rebuilt from the same list.
    var chDatas = Singleton<DBManager>.Instance.selectCharectersForAdventureIngEnd();

    mLabelText.text = string.Format("{0:D}/{1:D}", chDatas.Count, Singleton<UserInfoManager>.Instance.getAdventureMax());

    mMap.initData(chDatas);
  }

  private IEnumerator runningAdventureAll()
  {
    if (mIsFirstLoading)
      mLoading.gameObject.SetActive(true);

    // Waits for the time manager to report success, since every step compares against its Now.
    while (!Singleton<TimeManager>.Instance.isSuccess)
    {
      mLoading.gameObject.SetActive(true);
      yield return new WaitForEndOfFrame();
    }

    while (true)
    {
      // Characters are processed one after another, each waiting for the previous runningAdventure
      // to finish.
      var charecters = Singleton<DBManager>.Instance.selectCharectersForAdventureIng();

      for (int i = 0; i < charecters.Count; ++i)
      {
        var chData = charecters[i];
        yield return StartCoroutine(runningAdventure(chData));
        yield return new WaitForEndOfFrame();
      }

      if (mIsFirstLoading)
      {
        mIsFirstLoading = false;

        mScrollView.updateItems();
        updateData();
      }

      mLoading.gameObject.SetActive(false);

      // 30 seconds between passes; each pass only simulates the minutes elapsed since the saved
      // adventureTime.
      yield return new WaitForSeconds(30.0F);
    }
  }

  private DateTime parseStringForDateTime(string timeString)
  {
    DateTime parseDateTime;

    // Any parse failure, including an empty or null string, falls back to the time manager's
    // current time, so a blank adventureTime starts stepping from now.
    try
    {
      parseDateTime = DateTime.Parse(timeString);
    }
    catch
    {
      parseDateTime = Singleton<TimeManager>.Instance.Now;
    }

    return parseDateTime;
  }

  /// <summary>
  /// Only characters in ongoing or quick status are processed; others return at once.
  /// </summary>
  private IEnumerator runningAdventure(DBCharecter chData)
  {
    if (chData == null || (chData.status != Integers.CH_ADVENTURE_ING && chData.status != Integers.CH_ADVENTURE_QUICK))
      yield break;

    // goldUp multiplies base gold when the equipped skin's info is visible and of type 1, using
    // that skin's value.
    float goldUp = 1.0F;
    var skinIndex = Singleton<UserInfoManager>.Instance.getSkin(chData.chIndex);
    var data = Singleton<JsonDataManager>.Instance.getShopSkinInfo(chData.chIndex);

    if (data.visible && (data.infos[skinIndex].type == 1))
      goldUp = data.infos[skinIndex].value;

    var eventLogs = Singleton<JsonDataManager>.Instance.getAdventureLog();
    var chInfo = Singleton<DBManager>.Instance.getChInfo(chData.chIndex);



    // lastTime is the last simulated step, startTime sets the log category, and endTime ends the
    // adventure.
    DateTime lastTime = parseStringForDateTime(chData.adventureTime);
    DateTime startTime = parseStringForDateTime(chData.adventureStartTime);
    DateTime endTime = parseStringForDateTime(chData.adventureEndTime);
    int loopCount = 0;

    while (true)
    {
      // Integer Range(1, 6) gives 1 to 5 whole minutes, kept as float for the chance
      // multiplications.
      float addMin = UnityEngine.Random.Range(1, 6);
      DateTime newLastTime = lastTime.AddMinutes(addMin);

      // A normal adventure stops at the first step that would reach past now; a quick one skips
      // this check and runs straight to endTime.
      if (chData.status != Integers.CH_ADVENTURE_QUICK)
      {
        var compareResult = DateTime.Compare(Singleton<TimeManager>.Instance.Now, newLastTime);

        if (compareResult <= 0)
        {
          // If endTime has already passed while the step is not yet due, the adventure ends here;
          // otherwise the loop breaks and the state is saved below.
          TimeSpan duration = endTime.Subtract(Singleton<TimeManager>.Instance.Now);

          if (duration.TotalSeconds <= 0)
          {
            adventureEnd(chData);
            yield break;
          }

          break;
        }
      }


      // A step that would reach or pass endTime ends the adventure without rolling a reward for
      // it.
      if (DateTime.Compare(endTime, newLastTime) <= 0)
      {
        adventureEnd(chData);
        yield break;
      }

      TimeSpan passTime = newLastTime.Subtract(startTime);
      // category counts whole MIN_PER_CATEGORY spans since the start and selects which event log
      // group is used.
      int category = (int)(passTime.TotalMinutes / Integers.MIN_PER_CATEGORY);

      // At most one reward per step: ticket, can, gold and event are tried in that order, each
      // only if the earlier rolls failed. Example: class 1 with a 3 minute step gives ticket
      // 0.03%, can 0%, gold 30%, event 45%.
      var chClass = chInfo.chclass - 1;
      DBAdventureLog newLog = null;

      // 채우스 획득
      if (ticket[chClass] * addMin >= UnityEngine.Random.Range(0.0F, 100.0F))
      {
        chData.adventureTicket += 1;
        newLog = new DBAdventureLog
        {
          chIndex = chData.chIndex,
          type = Integers.LOG_TICKET,
          time = newLastTime.ToShortTimeString(),
          message = Localization.Get("STRING_ADVENTURE_GET_TICKET")
        };
      }

      // 캔 획득
      else if (can[chClass] * addMin >= UnityEngine.Random.Range(0.0F, 100.0F))
      {
        chData.adventureCan += 1;
        newLog = new DBAdventureLog
        {
          chIndex = chData.chIndex,
          type = Integers.LOG_CAN,
          time = newLastTime.ToShortTimeString(),
          message = Localization.Get("STRING_ADVENTURE_GET_CAN")
        };
      }

      // 골드 획득
      else if (gold[chClass] * addMin >= UnityEngine.Random.Range(0.0F, 100.0F))
      {
        // Example: class 1 with goldUp 1 gives 20, plus integer Range(-4, 3) of -4 to 2, so 16 to
        // 22; the buff doubles it to 32 to 44.
        int earGold = (int)(giveGold[chInfo.chclass - 1] * goldUp);

        earGold += UnityEngine.Random.Range(-4,3);

        if (chData.adventureBuff)
          earGold += earGold;

        chData.adventureGold += earGold;
        newLog = new DBAdventureLog
        {
          chIndex = chData.chIndex,
          type = Integers.LOG_GOLD,
          time = newLastTime.ToShortTimeString(),
          message = string.Format(Localization.Get("STRING_ADVENTURE_GET_GOLD"), earGold)
        };
      }

      // 이벤트
      else if (15.0F * addMin >= UnityEngine.Random.Range(0.0F, 100.0F))
      {
        // Picks a random log set, then the group for the current category, clamped to the set's
        // last group, then a random line in which each '#' becomes a random number from 1 to 10.
        int eventRand = UnityEngine.Random.Range(0, eventLogs.Count);
        ArrayList _eventLogs = (ArrayList)eventLogs[eventRand];
        int sizeCheck = category < _eventLogs.Count ? category : _eventLogs.Count - 1;
        ArrayList _eventLog = (ArrayList)_eventLogs[sizeCheck];
        string _eventString = (string)(_eventLog[UnityEngine.Random.Range(0, _eventLog.Count)]);
        if (_eventString != null)
        {
          newLog = new DBAdventureLog
          {
            chIndex = chData.chIndex,
            type = Integers.LOG_NORMAL,
            time = newLastTime.ToShortTimeString(),
            message = _eventString.Replace("#", UnityEngine.Random.Range(1, 11).ToString())
          };
        }

      }

      // Logs are saved at once and pushed to the open popup; rewards on chData stay in memory
      // until the final update or adventureEnd saves them.
      if (newLog != null)
      {
        Singleton<DBManager>.Instance.insert(newLog);
        if (mPopupAdventure.gameObject.activeSelf)
          mPopupAdventure.updateUI(chData, newLog);
      }

      lastTime = newLastTime;
      // adventureTime advances with each step so the next pass resumes from here.
      chData.adventureTime = newLastTime.ToString();

      // Yields on the first step and every tenth after it, spreading long catch-ups over frames.
      if (loopCount % 10 == 0)
        yield return new WaitForEndOfFrame();

      ++loopCount;
    }

    // Reached only through the break above; the ending paths save through adventureEnd instead.
    Singleton<DBManager>.Instance.update(chData);
  }

  private void adventureSizeBuy()
  {
    // adventureSize indexes GEM_ADVENTURE_SIZE for the price, the same index onAdventureSizeBuy
    // quoted.
    int adventureSize = Singleton<UserInfoManager>.Instance.getAdventureSize();
    var gem = Singleton<UserInfoManager>.Instance.getGem();

    if (gem < Integers.GEM_ADVENTURE_SIZE[adventureSize])
    {
      SceneBase.Instance.showToast(Localization.Get("MENT_LOW_GEM"));
      return;
    }

    // Gems are deducted before the size is raised by one.
    Singleton<UserInfoManager>.Instance.minusGem(Integers.GEM_ADVENTURE_SIZE[adventureSize]);
    Singleton<EventManager>.Instance.refresh();

    Singleton<AudioManager>.Instance.Play("e_7");

    Singleton<UserInfoManager>.Instance.setAdventureSize(adventureSize + 1);

    var chDatas = Singleton<DBManager>.Instance.selectCharectersForAdventureIngEnd();

    mLabelText.text = string.Format("{0:D}/{1:D}", chDatas.Count, Singleton<UserInfoManager>.Instance.getAdventureMax());

    SceneBase.Instance.showToast(Localization.Get("MENT_ADVENTURE_SLOT"));

    // Any bought size above 0 hides the package button; a retention event carrying the new slot
    // maximum is then sent.
    AdventurePackageCheck();

    //vector retention 기능 추가 
    IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("모험_슬롯확장" + Singleton<UserInfoManager>.Instance.getAdventureMax());
  }

	public void onAdventureSizeBuy()
	{
		// Purchases stop at a slot maximum of 8, which shows a toast instead.
		if (Singleton<UserInfoManager>.Instance.getAdventureMax() < 8)
		{
			var adventureSize = Singleton<UserInfoManager>.Instance.getAdventureSize();

			string text = string.Empty;
			// At a maximum of 3 the prompt names the slot package alongside the slot item;
			// otherwise the plain buy message is used.
			if (Singleton<UserInfoManager>.Instance.getAdventureMax() == 3)
			{
				text = string.Format(Localization.Get("MENT_INCUBATOR_BUY_ITEM"), Localization.Get("PACKAGE_NAME_3"), Localization.Get("STRING_ADVENTURE_SIZE"));
			}
			else
			{
				text = string.Format(Localization.Get("MENT_BUY_ITEM"), Localization.Get("STRING_ADVENTURE_SIZE"));
			}

			// adventureSizeBuy rechecks the gem balance when the purchase is confirmed.
			SceneBase.Instance.popupItemBuy.popupAnimation(
				text,
				2,
				Integers.GEM_ADVENTURE_SIZE[adventureSize],
				new PopupItemBuy.Notification(adventureSizeBuy)
			);
		}
		else
		{
			SceneBase.Instance.showToast(Localization.Get("MENT_ADVENTURE_CANT_SIZE"));
		}
	}

  private void goldAnimation(object sender)
  {
    mGoldAnimation.SetActive(true);

    // The sender must be a boxed int amount.
    int gold = (int)sender;
    mGoldAnimation.GetComponentInChildren<UILabel>().text = "+" + gold.ToString();
    TweenPosition tweenPosition = mGoldAnimation.GetComponent<TweenPosition>();
    TweenAlphaEx tweenAplha = mGoldAnimation.GetComponent<TweenAlphaEx>();

    // Both tweens are reset before playing so a repeated reward restarts the animation from its
    // start position and alpha.
    tweenPosition.ResetToBeginning();
    tweenAplha.ResetToBeginning();

    tweenPosition.PlayForward();
    tweenAplha.PlayForward();
  }

  private void ticketAnimation(object sender)
  {
    mTicketAnimation.SetActive(true);

    int ticket = (int)sender;
    mTicketAnimation.GetComponentInChildren<UILabel>().text = "+" + ticket.ToString();
    TweenPosition tweenPosition = mTicketAnimation.GetComponent<TweenPosition>();
    TweenAlphaEx tweenAplha = mTicketAnimation.GetComponent<TweenAlphaEx>();

    tweenPosition.ResetToBeginning();
    tweenAplha.ResetToBeginning();

    tweenPosition.PlayForward();
    tweenAplha.PlayForward();
  }

  public void AdventurePackageCheck()
  {
    // The package button shows only while no slot expansion has been bought.
    if (Singleton<UserInfoManager>.Instance.getAdventureSize() > 0)
    {

      mBtnAdventurePackage.GetComponent<UIButton>().enabled = false;
      mBtnAdventurePackage.SetActive(false);
    }
    else
    {
      mBtnAdventurePackage.SetActive(true);
    }
  }

  /// <summary>
  /// 모험 슬롯 패키지 구매 팝업 
  /// </summary>
  public void onClick_Adventure()
  {
    Singleton<AudioManager>.Instance.Play("e_1");
    string text = string.Format(Localization.Get("MENT_BUY_ITEM"), Localization.Get("PACKAGE_NAME_3"));

    // A fixed price of 1000 gems; AdventurePackageBuyOk runs on confirm.
    SceneBase.Instance.popupItemBuy.popupAnimation(
                text,
                2,             // type
                1000,           // price
                new PopupItemBuy.Notification(AdventurePackageBuyOk)
            );
  }

  /// <summary>
  /// 슬롯 확장 구매 
  /// </summary>
  public void AdventurePackageBuyOk()
  {
    // Gems are rechecked on confirm against the same 1000 shown in the prompt.
    long gem = Singleton<UserInfoManager>.Instance.getGem();

    if (gem < 1000)
    {
      SceneBase.Instance.showToast(Localization.Get("MENT_LOW_GEM"));
      return;
    }

    // The size is set to 5 outright rather than incremented; buyAdventure then refreshes the count
    // label and the package button is hidden.
    Singleton<UserInfoManager>.Instance.setAdventureSize(5);
    Singleton<UserInfoManager>.Instance.minusGem(1000);
    Singleton<EventManager>.Instance.refresh();

    this.buyAdventure();

    AdventurePackageCheck();

    SceneBase.Instance.showToast(Localization.Get("MENT_ADVENTURE_SLOT"));
  }
}
