/*
 * Runs the adventure popup for one character. popup loads the character record and picks one of
 * three layouts from its status: ready, in progress or ended. It also sets the scenery sprites
 * from elapsed time and starts a coroutine that counts down the remaining time. The coroutine,
 * onStart with startNow, useGem and onEnd each move the status forward, write the record back
 * through the DB manager and then notify listeners through the event manager. mChData is the state
 * the button handlers share, so popup must run before any of them. updateUI lets outside code push
 * new log lines and item counts while the popup is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PopupAdventure : Layer {

  /// <summary>
  /// Shown before the adventure starts. The in-progress layout below is reused by the ended layout,
  /// which swaps the gem button for the get button.
  /// </summary>
  public GameObject mLayoutReady;
  public GameObject mLayoutIng;

  public UIButton mBtnUseGem;
  public UILabel mLabelUseGem;
  public UIButton mBtnGet;

  public UILabel mLabelTickget;
  public UILabel mLabelCan;
  public UILabel mLabelGold;

  public UISprite mSpriteTimeBg;

  public UILabel mLabelKm;
  public UILabel mLabelTime;
  public UILabel mLabelTitle;
  
  public UILabel mLabelLeftTime;
  /// <summary>
  /// Enabled only in the in-progress layout; the ready and ended layouts turn them off.
  /// </summary>
  public Animator[] mAnimators;
  /// <summary>
  /// Every entry in this array and the grounds array gets the same sprite pair, chosen by the stage
  /// number computed in popup.
  /// </summary>
  public UI2DSprite[] mSpriteBackgrounds;
  public UI2DSprite[] mSpriteGrounds;
  public AdventureCharecter mSpineCharecter;
  public UITextList mTextList;

  public UIButton mBtnPotion;
  public UISprite mSpritePotion;
  /// <summary>
  /// Its active state is the potion toggle itself: onStart and startNow read activeSelf to decide
  /// whether to charge gems for the buff.
  /// </summary>
  public GameObject mPotionCheck;
  public UILabel mLabelGem;

  public UI2DSprite mSpriteTextBg;

  /// <summary>
  /// Record of the character on display. popup sets it and updateUI replaces it; each status change
  /// writes it back to the DB.
  /// </summary>
  private DBCharecter mChData;

  /// <summary>
  /// Adventure asset bundle fetched once in Awake and reused for every background load in popup.
  /// </summary>
  private AssetBundle mAssetBundle;

  void Awake()
  {
    string assetPath = Strings.getAssetBundleFile(Integers.ASSETBUNDLE_ADVENTURE);

    mAssetBundle = Singleton<AssetBundleManager>.Instance.getAssetBundle(assetPath);
    mSpriteTextBg.sprite2D = mAssetBundle.LoadAsset("box_p15_5", typeof(Sprite)) as Sprite;

  }


  public override void onEndLayer()
  {
    onClose();
  }

  /// <summary>
  /// Builds one color-tagged log line: the time in white, then the message tinted by log type
  /// (gold, can or ticket). Any other type is left white. The two closing tags close the inner and
  /// outer color.
  /// </summary>
  private string makeMessage(DBAdventureLog log)
  {
    string message = null;
    switch (log.type)
    {
      case Integers.LOG_GOLD:
        message = string.Format("[ffffff]{0}  [FACD37]{1}[-][-]", log.time, log.message);
        break;
      case Integers.LOG_CAN:
        message = string.Format("[ffffff]{0}  [41FFA5]{1}[-][-]", log.time, log.message);
        break;
      case Integers.LOG_TICKET:
        message = string.Format("[ffffff]{0}  [D269FF]{1}[-][-]", log.time, log.message);
        break;
      default:
        message = string.Format("[ffffff]{0}  {1}[-][-]", log.time, log.message);
        break;
    }
    return message;
  }

  private void updateTextList()
  {
    // Rebuilds the whole list from the stored logs, so reopening shows the same history. Clearing
    // first keeps lines from being duplicated.
    List<DBAdventureLog> list = Singleton<DBManager>.Instance.selectAdventureLog(mChData.chIndex);
    
    mTextList.Clear();

    for (int i = 0; i < list.Count; i++)
    {
      mTextList.Add(makeMessage(list[i]));
    }
  }

  public void popup(int chIndex)
  {
    // Must be loaded first, because every layout method and the timer read it.
    mChData = Singleton<DBManager>.Instance.selectCharecter(chIndex);
    gameObject.SetActive(true);
    mSpineCharecter.setChIndex(mChData.chIndex);

    // Counters and the log are filled before the status branch, so they appear for every status.
    updateItems();
    updateTextList();

    // Stage index for the scenery. It stays 0 for a character that is not on an adventure.
    int background = 0;

    switch (mChData.status)
    {
      case Integers.CH_NONE:
        layoutReady();

        break;
      
      case Integers.CH_ADVENTURE_ING:
        layoutIng();
        DateTime startTime;
        startTime = DateTime.Parse(mChData.adventureStartTime);
        TimeSpan total = Singleton<TimeManager>.Instance.Now.Subtract(startTime);
        // One stage per MIN_PER_CATEGORY minutes elapsed, starting at 1. For example, with
        // MIN_PER_CATEGORY at 10 and 25 minutes elapsed, 25 / 10 = 2.5, which casts to 2, plus 1
        // gives stage 3.
        background = (int)(total.TotalMinutes / Integers.MIN_PER_CATEGORY) + 1;
        break;
      
      case Integers.CH_ADVENTURE_END:
        layoutEnd();

        DataChInfo data = Singleton<DBManager>.Instance.getChInfo(mChData.chIndex);
        DataClassInfo classData = Singleton<JsonDataManager>.Instance.getClassInfo(data.chclass - 1);
        // An ended adventure shows the final stage, computed the same way but from the class's
        // full adventure duration.
        background = (int)(TimeSpan.Parse(classData.adventureTime).TotalMinutes / Integers.MIN_PER_CATEGORY) + 1;
        break;
    }

    // Clamped to 14, so the highest sprite requested is number 15. Stage 0 maps to number 1.
    background = (background > 14) ? 14 : background;
    for (int index = 0; index < mSpriteBackgrounds.Length; index++)
    {
      string name = string.Format("bg_mohum{0:D}_1", background + 1);
      mSpriteBackgrounds[index].sprite2D = mAssetBundle.LoadAsset(name, typeof(Sprite)) as Sprite;
    }

    for (int index = 0; index < mSpriteGrounds.Length; index++)
    {
      string name = string.Format("bg_mohum{0:D}_2", background + 1);
      mSpriteGrounds[index].sprite2D = mAssetBundle.LoadAsset(name, typeof(Sprite)) as Sprite;
      // Ground sprites are resized to their native pixel size; backgrounds keep their widget size.
      mSpriteGrounds[index].MakePixelPerfect();
    }

    // Started for every status; the coroutine only updates labels while the status is in progress.
    StartCoroutine(ingTimer());
  }

  public void onClose()
  {
    Singleton<AudioManager>.Instance.Play("e_1");
    StopCoroutine(ingTimer());
    // Deactivating the GameObject halts every coroutine running on this behaviour, including the
    // timer.
    gameObject.SetActive(false);
  }

  /// <summary>
  /// Ready state: previews the class's full duration as the countdown and resets the potion toggle
  /// and its gem cost to off and 0.
  /// </summary>
  private void layoutReady()
  {
    mLabelTitle.text = Localization.Get("ADVENTURE_TITLE_1");

    mSpineCharecter.setStatus(Integers.CH_NONE);

    mLayoutReady.SetActive(true);
    mLayoutIng.SetActive(false);

    mSpriteTimeBg.gameObject.SetActive(false);

    DataChInfo info = Singleton<DBManager>.Instance.getChInfo(mChData.chIndex);
    DataClassInfo classInfo = Singleton<JsonDataManager>.Instance.getClassInfo(info.chclass - 1);

    TimeSpan totalTime = TimeSpan.Parse(classInfo.adventureTime);

    // Days are folded into hours, so a duration of 1.02:30:00 prints 26:30:00 instead of wrapping.
    string totalTimeFormat = string.Format("{0:D2}:{1:D2}:{2:D2}", totalTime.Days * 24 + totalTime.Hours, totalTime.Minutes, totalTime.Seconds);
    mLabelLeftTime.text = totalTimeFormat;

    for (int index = 0; index < mAnimators.Length; index++)
      mAnimators[index].enabled = false;
  
    // The potion button sprite depends on the character class and the current language.
    mBtnPotion.normalSprite = string.Format("itembox_p15_1_{0:D}_{1}", info.chclass + 1,SceneBase.LANGUAGE_TYPE);
    mPotionCheck.SetActive(false);
    mLabelGem.text = "0";
  }

  private void layoutIng()
  {
    mLabelTitle.text = Localization.Get("ADVENTURE_TITLE_2");

    mSpineCharecter.setStatus(Integers.CH_ADVENTURE_ING);

    mLayoutReady.SetActive(false);
    mLayoutIng.SetActive(true);
    
    mBtnUseGem.gameObject.SetActive(true);
    mBtnGet.gameObject.SetActive(false);

    mSpriteTimeBg.gameObject.SetActive(true);

    for (int index = 0; index < mAnimators.Length; index++)
      mAnimators[index].enabled = true;

    // The potion icon appears only when adventureBuff is set on the record, which startNow does
    // when the potion is bought.
    if (mChData.adventureBuff)
    {
      mSpritePotion.gameObject.SetActive(true);
      DataChInfo info = Singleton<DBManager>.Instance.getChInfo(mChData.chIndex);
      mSpritePotion.spriteName = string.Format("itembox_p15_1_{0:D}_{1}", info.chclass + 1,SceneBase.LANGUAGE_TYPE);
    }
    else
    {
      mSpritePotion.gameObject.SetActive(false);
    }
  }

  private void updateItems()
  {
    mLabelTickget.text = mChData.adventureTicket.ToString();
    mLabelCan.text = mChData.adventureCan.ToString();
    mLabelGold.text = mChData.adventureGold.ToString();
  }

  /// <summary>
  /// Ticks every 0.1 seconds. While the adventure is in progress it shows the distance, the time
  /// left and the gem cost to finish early. Once the end time passes it clears the adventure
  /// fields, marks the record ended, saves it and calls popup again to show the ended layout. That
  /// call starts a fresh timer, so this one exits.
  /// </summary>
  IEnumerator ingTimer()
  {
    while (true)
    {

      // Any other status leaves the loop idling without touching the labels.
      if (mChData != null && mChData.status == Integers.CH_ADVENTURE_ING)
      {
        DateTime endTime = DateTime.Parse(mChData.adventureEndTime);
        TimeSpan left = endTime.Subtract(Singleton<TimeManager>.Instance.Now);

        if (left.TotalSeconds <= 0)
        {
          mLabelKm.text = string.Format(Localization.Get("STRING_LEFT_KM"), 0);
          mLabelTime.text = "00:00:00";
          mLabelUseGem.text = "0";
          mChData.adventureTime = string.Empty;
          mChData.adventureEndTime = string.Empty;
          mChData.adventureBuff = false;
          mChData.status = Integers.CH_ADVENTURE_END;

          Singleton<DBManager>.Instance.update(mChData);
          Singleton<EventManager>.Instance.dbUpdateRefresh();

          popup(mChData.chIndex);
          yield break;
        }
        else
        {
          double leftMinute = left.TotalSeconds / 60;
          // Distance is 0.1 km per minute left, so 45 minutes left shows 4.5.
          double leftKM = leftMinute * 0.1f;
          mLabelKm.text = string.Format(Localization.Get("STRING_LEFT_KM"), leftKM);

          string leftTimeString = string.Format("{0:D2}:{1:D2}:{2:D2}", left.Hours, left.Minutes, left.Seconds);
          mLabelTime.text = string.Format(Localization.Get("STRING_LEFT_TIME"), leftTimeString);
          // Costs one gem per full 15 minutes left, plus one: 44 minutes gives 44 / 15 = 2, plus 1
          // = 3, and anything under 15 minutes costs 1. onUseGem and useGem later parse this label
          // text as the price.
          int useGem = ((int)leftMinute / 15) + 1;
          mLabelUseGem.text = useGem.ToString();
        }
      }

      yield return new WaitForSeconds(0.1f);
    }
  }

  /// <summary>
  /// Ended state reuses the in-progress layout with the get button instead of the gem button, no
  /// timer background and the animators off.
  /// </summary>
  private void layoutEnd()
  {
    mLabelTitle.text = Localization.Get("ADVENTURE_TITLE_3");

    mSpineCharecter.setStatus(Integers.CH_ADVENTURE_END);

    mLayoutReady.SetActive(false);
    mLayoutIng.SetActive(true);
    
    mBtnUseGem.gameObject.SetActive(false);
    mBtnGet.gameObject.SetActive(true);

    mSpriteTimeBg.gameObject.SetActive(false);

    for (int index = 0; index < mAnimators.Length; index++)
      mAnimators[index].enabled = false;

    if (mChData.adventureBuff)
    {
      mSpritePotion.gameObject.SetActive(true);
      DataChInfo info = Singleton<DBManager>.Instance.getChInfo(mChData.chIndex);
      mSpritePotion.spriteName = string.Format("itembox_p15_1_{0:D}", info.chclass + 1);
    }
    else
    {
      mSpritePotion.gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// Starts the adventure. With the potion toggle on, it first charges the class's potion price, or
  /// shows a toast and returns if gems are short. It then stamps the start and end times, saves the
  /// record, switches the layout, schedules an end notification and reports quest progress.
  /// </summary>
  private void startNow()
  {
    DataChInfo chInfo = Singleton<DBManager>.Instance.getChInfo(mChData.chIndex);
    if (mPotionCheck.activeSelf)
    {
      int gem = Singleton<UserInfoManager>.Instance.getGem();
      if (gem < Integers.GEM_ADVENTURE_POTION[chInfo.chclass - 1])
      {
        SceneBase.Instance.showToast(Localization.Get("MENT_LOW_GEM"));
        return;
      }
      // The price table is indexed by chclass - 1, the same index onPotionCheck uses for the
      // displayed cost.
      Singleton<UserInfoManager>.Instance.minusGem(Integers.GEM_ADVENTURE_POTION[chInfo.chclass - 1]);
      Singleton<EventManager>.Instance.refresh();

      Singleton<AudioManager>.Instance.Play("e_7");
      mChData.adventureBuff = true;
      
      // Sends an analytics retention event for the potion purchase.
      IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("모험_물약");
    }
    SceneBase.Instance.setMiddleCount(1);

    DataClassInfo data = Singleton<JsonDataManager>.Instance.getClassInfo(chInfo.chclass - 1);
    mChData.status = Integers.CH_ADVENTURE_ING;
    // Times are stored as strings; popup and ingTimer parse them back with DateTime.Parse.
    mChData.adventureTime = Singleton<TimeManager>.Instance.Now.ToString();
    mChData.adventureStartTime = Singleton<TimeManager>.Instance.Now.ToString();
    // The end time is now plus the class duration string, so "02:00:00" ends two hours later.
    mChData.adventureEndTime = Singleton<TimeManager>.Instance.Now.Add(TimeSpan.Parse(data.adventureTime)).ToString();

    // Saved before dbUpdateRefresh, so listeners reload the in-progress status.
    Singleton<DBManager>.Instance.update(mChData);

    layoutIng();
    Singleton<EventManager>.Instance.dbUpdateRefresh();

    TimeSpan adventureTime = TimeSpan.Parse(data.adventureTime);

    // The notification id is 100 + chIndex, the same id useGem cancels, which gives one pending
    // notification per character.
    UTNotifications.Manager.Instance.ScheduleNotification((int)adventureTime.TotalSeconds, Localization.Get("STRING_NOTIFICATION_TITLE"), Localization.Get("STRING_NOTIFICATION_ADVENTURE"),100 + mChData.chIndex);

    // The potion quest is reported when adventureBuff is set, which happens above when the potion
    // is bought.
    if (mChData.adventureBuff)
    {
      SceneBase.Instance.setQuestData(Integers.QCODE_ADVENTURE_START_POTION);
    }
    
    SceneBase.Instance.setQuestData(Integers.QCODE_ADVENTURE_START);
    // A second, class-specific quest code is the base code offset by chclass.
    SceneBase.Instance.setQuestData(Integers.QCODE_ADVENTURE_START + chInfo.chclass);
  }

  /// <summary>
  /// Checks the adventure limit: the number of characters in progress or ended must be below the
  /// user's maximum. With the potion toggle on, startNow runs only as the purchase dialog's confirm
  /// callback; otherwise it runs at once.
  /// </summary>
  public void onStart()
  {
    Singleton<AudioManager>.Instance.Play("e_1");
    List<DBCharecter> dbList = Singleton<DBManager>.Instance.selectCharectersForAdventureIngEnd();

    if (dbList.Count < Singleton<UserInfoManager>.Instance.getAdventureMax())
    {
      DataChInfo chInfo = Singleton<DBManager>.Instance.getChInfo(mChData.chIndex);
      if (mPotionCheck.activeSelf)
      {
        SceneBase.Instance.popupItemBuy.popupAnimation(Localization.Get("MENT_ADVENTURE_POTION"), 2, Integers.GEM_ADVENTURE_POTION[chInfo.chclass - 1], startNow);
      }
      else
      {
        startNow();
      }
    }
    else
    {
      // At the limit, the popup shows a toast and closes without starting.
      SceneBase.Instance.showToast(Localization.Get("MENT_ADVENTURE_CANT_START"));
      onClose();
    }
  }

  /// <summary>
  /// Confirm callback for the early-finish dialog. It charges the gem count on the label, marks the
  /// record quick-finished, cancels the end notification and hands the record to the parent scene's
  /// quickEnd handler before closing.
  /// </summary>
  public void useGem()
  {
    Singleton<AudioManager>.Instance.Play("e_7");
    
    // The price is the label written by ingTimer, so it is the cost at the last tick.
    int gem = int.Parse(mLabelUseGem.text);
    Singleton<UserInfoManager>.Instance.minusGem(gem);
    Singleton<EventManager>.Instance.refresh();

    mChData.status = Integers.CH_ADVENTURE_QUICK;
    Singleton<DBManager>.Instance.update(mChData);

    UTNotifications.Manager.Instance.CancelNotification(100 + mChData.chIndex);

    SceneBase.Instance.setQuestData(Integers.QCODE_ADVENTURE_USE_QUICK);
    
    IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("모험_빨리돌아와");
    GetComponentInParent<Scene>().SendMessage("quickEnd", mChData);
    onClose();
  }

  /// <summary>
  /// Opens the confirm dialog only when the user holds at least the shown cost; useGem does the
  /// actual charge.
  /// </summary>
  public void onUseGem()
  {
    Singleton<AudioManager>.Instance.Play("e_1");
    
    int gem = Singleton<UserInfoManager>.Instance.getGem();
    int needGem = int.Parse(mLabelUseGem.text);
    if (gem >= needGem)
    {
      SceneBase.Instance.popupItemBuy.popupAnimation(Localization.Get("MENT_USE_QUICK"), 2, needGem, useGem);
    }
    else
    {
      SceneBase.Instance.showToast(Localization.Get("MENT_LOW_GEM"));
    }
  }

  /// <summary>
  /// Collects the rewards. Gold and tickets are added to the user, animated by the parent scene and
  /// zeroed on the record. The record then returns to the ready status and its logs are deleted.
  /// </summary>
  public void onEnd()
  {
    if (mChData.adventureGold > 0)
    {
      GetComponentInParent<Scene>().SendMessage("goldAnimation", mChData.adventureGold);
      Singleton<UserInfoManager>.Instance.addGold(mChData.adventureGold);
      mChData.adventureGold = 0;
    
      Singleton<AudioManager>.Instance.Play("e_4_1");
    }

    if (mChData.adventureTicket > 0)
    {
      GetComponentInParent<Scene>().SendMessage("ticketAnimation", mChData.adventureTicket);
      Singleton<UserInfoManager>.Instance.addTicket(mChData.adventureTicket);
      mChData.adventureTicket = 0;
    
      Singleton<AudioManager>.Instance.Play("e_4_4");
    }

    // Reset and saved after gold and tickets are zeroed, so the stored record keeps no collected
    // gold or tickets.
    mChData.status = Integers.CH_NONE;
    Singleton<DBManager>.Instance.update(mChData);
    Singleton<DBManager>.Instance.deleteAdventureLog(mChData.chIndex);
    Singleton<EventManager>.Instance.refresh();
    Singleton<EventManager>.Instance.dbUpdateRefresh();

    SceneBase.Instance.setDailyQuestData(Integers.QCODE_ADVENTURE_GET_ITEM, 1);

    // adventureCan is left on the record, and the record is passed to the scene's canOpen handler
    // after the save.
    if (mChData.adventureCan > 0)
    {
      GetComponentInParent<Scene>().SendMessage("canOpen", mChData);
    }

    onClose();

  }

  /// <summary>
  /// Takes a fresh record and a new log from outside and ignores them unless they belong to the
  /// character on display. In that case the line is appended rather than rebuilding the list.
  /// </summary>
  public void updateUI(DBCharecter chData, DBAdventureLog log)
  {
    if (mChData.chIndex == chData.chIndex)
    {
      mChData = chData;
      mTextList.Add(makeMessage(log));
      updateItems();
    }
  }

  /// <summary>
  /// Flips the potion toggle and shows its class-based gem cost, or 0 when off.
  /// </summary>
  public void onPotionCheck()
  {
    mPotionCheck.SetActive(!mPotionCheck.activeSelf);
    if (mPotionCheck.activeSelf)
    {
      DataChInfo chInfo = Singleton<DBManager>.Instance.getChInfo(mChData.chIndex);
      mLabelGem.text = Integers.GEM_ADVENTURE_POTION[chInfo.chclass - 1].ToString();
    }
    else
    {
      mLabelGem.text = "0";
    }
  }
}
