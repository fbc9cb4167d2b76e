/*
 * Runs an event shop screen where gems buy one of three item tiers, and each purchase adds event
 * points toward skin rewards. The public OnBuyItem handlers open a confirmation popup that calls
 * back into onBuyLevel1, 2 or 3. Those methods charge the gem price, then either store a timed can
 * with a scheduled notification (tiers 1 and 2) or grant or level up a character (tier 3). Each
 * purchase ends in addEventPoint, which saves the new point total, updates the label, plays the
 * floating point animation and unlocks any newly reached rewards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Globalization;

public class SceneEvent : Scene 
{
	public Animation Anim;
	public UILabel LabelTip;
	public UILabel LabelPoint;

	public PopupEventInfomation PopupInfomation;
	public PopupEventReward PopupReward;

	public GameObject mPointAnimation;
	public UISprite mSpriteIcon;
	public Animation mAnimation;

	/// <summary>
	/// Gem costs per tier, used both for the affordability check in onBuyLevelN and for the price
	/// shown in the confirmation popup.
	/// </summary>
	int PRICE_LEVEL1 = 20;
	int PRICE_LEVEL2 = 200;
	int PRICE_LEVEL3 = 250;

	/// <summary>
	/// Filled from localization in Awake, then used in the popup text and the retention call for
	/// each tier.
	/// </summary>
	string TITLE_LEVEL1 = string.Empty;
	string TITLE_LEVEL2 = string.Empty;
	string TITLE_LEVEL3 = string.Empty;

	void Awake () 
	{
		TITLE_LEVEL1 = Localization.Get("TITLE_LEVEL1");
		TITLE_LEVEL2 = Localization.Get("TITLE_LEVEL2");
		TITLE_LEVEL3 = Localization.Get("TITLE_LEVEL3");
	}
	
	/// <summary>
	/// Loops until stopped, so it must be started by name for StopCoroutine("randomAnimation") to
	/// end it. The integer Range excludes its upper bound, so each wait is 8 to 14 whole seconds.
	/// </summary>
	IEnumerator randomAnimation()
	{
		while(true)
		{
			yield return new WaitForSeconds( UnityEngine.Random.Range(8, 15) );
			mAnimation.Play();
		}
	}
	
	void pointAnimation(object sender)
	{
		mPointAnimation.SetActive(true);
		
		// sender must be a boxed int, since unboxing to int fails for any other type.
		int point = (int)sender;
		
		mPointAnimation.GetComponentInChildren<UILabel>().text = "+" + point.ToString();
		
		TweenPosition tPos = mPointAnimation.GetComponent<TweenPosition>(); 	
		TweenAlphaEx tAlpha = mPointAnimation.GetComponent<TweenAlphaEx>(); 
		
		// Rewinding both tweens first makes back-to-back purchases replay the "+N" popup from its
		// start rather than continuing a half-finished one.
		tPos.ResetToBeginning();
		tAlpha.ResetToBeginning();
		
		tPos.PlayForward();
		tAlpha.PlayForward();
	}

	// Use this for initialization
	IEnumerator Start () 
	{
		// After a short delay, plays Anim only while the TimeManager clock is earlier than a fixed
		// cutoff, which is parsed with the invariant culture so the month/day order does not
		// depend on device locale.
		yield return new WaitForSeconds(0.1f);
		
		DateTime targetTime = DateTime.Parse("1/30/2017 23:59:59", CultureInfo.InvariantCulture);
		
		if(DateTime.Compare(Singleton<TimeManager>.Instance.Now, targetTime) < 0)
		{
			Anim.Play();
		}
	}

	void OnEnable()
	{
		// Runs each time the screen is enabled, so the tip and point total are refreshed from
		// stored data. The tip text holds literal backslash-n pairs, which are turned into real
		// line breaks.
		LabelTip.text = Singleton<JsonDataManager>.Instance.getTip(Integers.TIP_EVENT_BOTTOM).Replace("\\n", "\n");
		LabelPoint.text = Singleton<UserInfoManager>.Instance.getEventPoint(Integers.EVENT_GROUP_ID).ToString();
	}

	void OnDisable()
	{

	}

	public void OnBadge()
	{
		PopupInfomation.popup();
	}

	public void OnReward()
	{
		// Hides the new-reward marker that addEventPoint turns on.
		mSpriteIcon.gameObject.SetActive(false);

		PopupReward.popup();
	}
	
	/// <summary>
	/// Weighted pick: draws r in [0,1] and subtracts each weight until r fits. For {0.7,0,0.3,0,0}
	/// and r = 0.82, index 0 leaves 0.12, index 1 leaves 0.12, and index 2 returns 2.
	/// </summary>
	int pickCanForPer(float[] per)
	{
		float randomValForPet = UnityEngine.Random.Range(0f, 1f);
		
		for(int i = 0; i < per.Length; i++)
		{
			if(randomValForPet <= per[i])
			{
				return i;
			}
			else
			{
				randomValForPet -= per[i];
			}
		}
		
		// Reached only if r is still larger than every remaining weight, for example through float
		// rounding when the weights add up to about 1.
		return 0;
	}

	/// <summary>
	/// Adds points, saves and shows the total, then grants every reward whose need_point has been
	/// reached and that has not been granted before.
	/// </summary>
	void addEventPoint(int addPoint)
	{
		int curPoint = Singleton<UserInfoManager>.Instance.getEventPoint(Integers.EVENT_GROUP_ID);

		int getPoint = curPoint + addPoint;

		Singleton<UserInfoManager>.Instance.setEventPoint(Integers.EVENT_GROUP_ID, getPoint);

		LabelPoint.text = getPoint.ToString();

		pointAnimation(addPoint);

		ArrayList list = Singleton<JsonDataManager>.Instance.getEventReward();

		// Rewards are checked in list order and the loop stops at the first unmet need_point. With
		// 28 points plus 3 and thresholds 30 and 60, only the 30-point reward is granted.
		for( int i = 0; i < list.Count; i++)
		{
			DataEventReward info = (DataEventReward)list[i];

			if(getPoint >= info.need_point)
			{
				if(!Singleton<UserInfoManager>.Instance.getBuySkin(info.ch_index, info.skin_index))
				{
					Singleton<UserInfoManager>.Instance.setBuySkin(info.ch_index, info.skin_index, true);

					mSpriteIcon.gameObject.SetActive(true);

					// One randomAnimation loop runs on this component; a newly granted reward
					// starts it again.
					StopCoroutine("randomAnimation");
					StartCoroutine("randomAnimation");

					SceneBase.Instance.showQuestToast(string.Format(Localization.Get("TEXT_EVENT_MENT_1"), info.title),
					                                  string.Format(Localization.Get("TEXT_EVENT_MENT_2"), info.need_point));
				}
			}
			else
			{
				break;
			}
		}
	}

	void onBuyLevel1()
	{
		int gem = Singleton<UserInfoManager>.Instance.getGem();
		
		// The gem total is read again here because the confirmation popup opens before this runs.
		if(gem < PRICE_LEVEL1)
		{
			SceneBase.Instance.showToast( Localization.Get("MENT_LOW_GEM") );
			
			return;
		}		
		
		Singleton<UserInfoManager>.Instance.minusGem(PRICE_LEVEL1);
		
		Singleton<AudioManager>.Instance.Play("e_7");
		
		// Index is the zero-based can class. Tier 1 yields class index 0 (70%) or 2 (30%).
		int index = pickCanForPer( new float[]{0.7f, 0f, 0.3f, 0f, 0f} );
		

		float bonus = 1f;
		
		// Upgrade slot 2 scales hatch time. A level below 0 means no upgrade, so bonus stays at 1.
		int level = Singleton<UserInfoManager>.Instance.getIncubatorUpgrade(2);
		
		if(level >= 0)
		{
			ArrayList list = Singleton<JsonDataManager>.Instance.getIncubatorInfo();
			
			ArrayList upgradeList = (ArrayList)list[2];
			
			DataIncubatorUpgrade info = (DataIncubatorUpgrade)upgradeList[level];
			
			bonus = info.value;
		}
		
		ArrayList classInfo = Singleton<JsonDataManager>.Instance.getClassInfo();
		
		DataClassInfo addInfo = (DataClassInfo)classInfo[index];
		
		TimeSpan item = TimeSpan.Parse(addInfo.canTime);
		
		DateTime createTime = Singleton<TimeManager>.Instance.Now;
		
		// The duration is scaled by the bonus. A canTime of "02:00:00" with bonus 0.8 gives an end
		// time 1h36m after now.
		DateTime endTime = createTime.Add( new TimeSpan ( (long)((double)item.Ticks * bonus) ) );
		
		// Times are stored as strings. canClass is one-based (index + 1), and groupId 3 marks cans
		// from this event.
		DBCan can = new DBCan
		{
			createTime = createTime.ToString(),
			endTime = endTime.ToString(),
			touchSec = 0f,
			canClass = index + 1,
			groupId = 3
		};
		
		Singleton<DBManager>.Instance.insert(can);
		
		SceneBase.Instance.showToast(Localization.Get("MENT_ADD_CAN"));
		
		// The notification fires after the scaled duration in seconds (5760 in the example above)
		// and is keyed by the can's id.
		UTNotifications.Manager.Instance.ScheduleNotification((int)(endTime - createTime).TotalSeconds,
		                                                      Localization.Get("STRING_NOTIFICATION_TITLE"),
		                                                      Localization.Get("STRING_NOTIFICATION_CAN"),
		                                                      can.canID);		
		
		Singleton<EventManager>.Instance.refresh();

		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention(TITLE_LEVEL1);	

		addEventPoint(3);
	}

	void onBuyLevel2()
	{
		int gem = Singleton<UserInfoManager>.Instance.getGem();
		
		if(gem < PRICE_LEVEL2)
		{
			SceneBase.Instance.showToast( Localization.Get("MENT_LOW_GEM") );
			
			return;
		}		
		
		Singleton<UserInfoManager>.Instance.minusGem(PRICE_LEVEL2);
		
		Singleton<AudioManager>.Instance.Play("e_7");
		
		// Tier 2 can only produce class indices 2, 3 or 4.
		int index = pickCanForPer( new float[]{0f, 0f, 0.5f, 0.35f, 0.15f} );
		
		float bonus = 1f;
		
		int level = Singleton<UserInfoManager>.Instance.getIncubatorUpgrade(2);
		
		if(level >= 0)
		{
			ArrayList list = Singleton<JsonDataManager>.Instance.getIncubatorInfo();
			
			ArrayList upgradeList = (ArrayList)list[2];
			
			DataIncubatorUpgrade info = (DataIncubatorUpgrade)upgradeList[level];
			
			bonus = info.value;
		}
		
		ArrayList classInfo = Singleton<JsonDataManager>.Instance.getClassInfo();
		
		DataClassInfo addInfo = (DataClassInfo)classInfo[index];
		
		TimeSpan item = TimeSpan.Parse(addInfo.canTime);
		
		DateTime createTime = Singleton<TimeManager>.Instance.Now;

		//2016-12-11 유저가 버튼을 누를때 서버시간 + 아이템시간으로 설정한다
		DateTime endTime = createTime.Add( new TimeSpan ( (long)((double)item.Ticks * bonus) ) );
		
		DBCan can = new DBCan
		{
			createTime = createTime.ToString(),
			endTime = endTime.ToString(),
			touchSec = 0f,
			canClass = index + 1,
			groupId = 3
		};
		
		Singleton<DBManager>.Instance.insert(can);
		
		SceneBase.Instance.showToast(Localization.Get("MENT_ADD_CAN"));
		
		UTNotifications.Manager.Instance.ScheduleNotification((int)(endTime - createTime).TotalSeconds,
		                                                      Localization.Get("STRING_NOTIFICATION_TITLE"),
		                                                      Localization.Get("STRING_NOTIFICATION_CAN"),
		                                                      can.canID);		
		
		Singleton<EventManager>.Instance.refresh();

		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention(TITLE_LEVEL2);	

		addEventPoint(30);
	}

	void onBuyLevel3()
	{
		int gem = Singleton<UserInfoManager>.Instance.getGem();
		
		if(gem < PRICE_LEVEL3)
		{
			SceneBase.Instance.showToast( Localization.Get("MENT_LOW_GEM") );
			
			return;
		}		
		
		Singleton<UserInfoManager>.Instance.minusGem(PRICE_LEVEL3);
		
		Singleton<AudioManager>.Instance.Play("e_7");
		
		// Here the weighted pick chooses the character class within group 3, not a can.
		int index = pickCanForPer( new float[]{0f, 0f, 0.4f, 0.35f, 0.25f} );
		
		float bonus = 1f;
		
		int level = Singleton<UserInfoManager>.Instance.getIncubatorUpgrade(2);
		
		if(level >= 0)
		{
			ArrayList list = Singleton<JsonDataManager>.Instance.getIncubatorInfo();
			
			ArrayList upgradeList = (ArrayList)list[2];
			
			DataIncubatorUpgrade upInfo = (DataIncubatorUpgrade)upgradeList[level];
			
			bonus = upInfo.value;
		}
		
		List<DataChInfo> list1 = Singleton<DBManager>.Instance.getChInfosForGroup(3, index + 1, false);
		
		// The integer Range excludes its upper bound, so this is a valid index into list1.
		int unitRandom = UnityEngine.Random.Range(0, list1.Count);
		
		DataChInfo addInfo = list1[unitRandom];
		
		DBCharecter charecter = Singleton<DBManager>.Instance.selectCharecter(addInfo.chIndex);
		
		// A character that is not stored yet is inserted at level 1. An owned one gains a level
		// and is flagged as new again.
		if(charecter == null)
		{
			charecter = new DBCharecter
			{
				chIndex = addInfo.chIndex,
				chClass = addInfo.chclass,
				level = 1,
				isNew = true
			};

			Singleton<DBManager>.Instance.insert(charecter);
		}
		else
		{
			charecter.level += 1;
			charecter.isNew = true;
			charecter.chClass = addInfo.chclass;

			Singleton<DBManager>.Instance.update(charecter);
		}
		
		SceneBase.Instance.popupGetCharecter.popupAnimation(addInfo.chIndex, false);

		SceneBase.Instance.setDailyQuestData(Integers.QCODE_CAN_OPEN, 1);
		
		SceneBase.Instance.setQuestData(Integers.QCODE_CAN_OPEN);
		
		// Class-specific quest codes are offsets from QCODE_CAN_OPEN by the character's class.
		SceneBase.Instance.setQuestData(Integers.QCODE_CAN_OPEN + addInfo.chclass);
		
		Singleton<EventManager>.Instance.refresh();

		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention(TITLE_LEVEL3);	

		addEventPoint(33);
	}

	/// <summary>
	/// Tier 1 needs free incubator room before the popup opens. On confirm, the popup calls
	/// onBuyLevel1.
	/// </summary>
	public void OnBuyItemLevel1()
	{
		if(!Singleton<DBManager>.Instance.isMoreIncubator())
		{
			SceneBase.Instance.showToast(Localization.Get("MENT_CANT_BUY_CAN"));
			
			return;
		}
		
		string content = string.Format(Localization.Get("MENT_BUY_ITEM"), TITLE_LEVEL1);
		
		SceneBase.Instance.popupItemBuy.popupAnimation(content, 2, PRICE_LEVEL1, onBuyLevel1);
	}

	public void OnBuyItemLevel2()
	{
		if(!Singleton<DBManager>.Instance.isMoreIncubator())
		{
			SceneBase.Instance.showToast(Localization.Get("MENT_CANT_BUY_CAN"));
			
			return;
		}
		
		string content = string.Format(Localization.Get("MENT_BUY_ITEM"), TITLE_LEVEL2);
		
		SceneBase.Instance.popupItemBuy.popupAnimation(content, 2, PRICE_LEVEL2, onBuyLevel2);
	}

	public void OnBuyItemLevel3()
	{
		// Tier 3 grants a character instead of a can, so no incubator-room check comes before the
		// popup.
		string content = string.Format(Localization.Get("MENT_BUY_ITEM"), TITLE_LEVEL3);
		
		SceneBase.Instance.popupItemBuy.popupAnimation(content, 2, PRICE_LEVEL3, onBuyLevel3);
	}
}
