/*
 * Fills one row of the item shop from a DataShopCan through setData. onBuy forwards cans to the
 * parent Scene, or opens a confirm popup for a pet in mDataPet that calls onBuyOk. A can whose
 * icon is "EventCan" takes its text, price and end time from the server CanData. Update counts
 * that time down one minute at a time until EventCanLock locks the row. The quest_id 6 row is a
 * free ad reward, gated by quest progress, a cap of 5 and a one-hour wait. updateLayout recomputes
 * it whenever refreshNotification fires while the row is enabled.
 */
using System;
using System.Collections;
using UnityEngine;

public class PrefabShopItem : MonoBehaviour
{
	public UILabel mLabelTitle;

	public UILabel mLabelSubTitle;

	public UILabel mLabelDesc;

	public UILabel mLabelPrice;

	public UILabel mLabelSubTitle_Event;

	public UILabel mLabelDesc_Event;

	public UILabel mLabelDate_Event;

	public UISprite mSpriteIcon;

	public UISprite mSpritePrice;

	public UISprite mSpriteTitle;

	public GameObject mBuy;

	public GameObject mHave;

	public GameObject mSpecial;

	public GameObject mEventCan;

	public GameObject mEventLcok;

	public GameObject mEventLockLabal;

	public UIButton mBtnBuy;

	/// <summary>
	/// Server event-can data, fetched only when the can's icon is "EventCan".
	/// </summary>
	private CanData mCanData;

	public UILabel mLabel_Date;

	private int mIndex;

	private DataShopCan mDataCan;

	private DataShopPet mDataPet;

	/// <summary>
	/// Set by updateLayout when the ad reward can be claimed right now.
	/// </summary>
	private bool mFreeBuy;

	/// <summary>
	/// Countdown parts shown in mLabel_Date. EventCanDateCheck fills hours and minutes, and Update
	/// ticks them down.
	/// </summary>
	private int timeCalDays;

	private int timeCalHour;

	private int timeCalMinute;

	/// <summary>
	/// Seconds of frame time added up since the last minute tick.
	/// </summary>
	private float TimeDel;

	/// <summary>
	/// True while an event-can countdown is running; EventCanDateCheck sets it, and Update clears
	/// it at zero.
	/// </summary>
	private bool Timer;

	private void Update()
	{
		if (this.Timer)
		{
			this.TimeDel += Time.deltaTime * 1f;
			// Once more than 59 s have built up, one minute is taken off, borrowing from hours and
			// then days: 0 m with 2 h becomes 59 m with 1 h. The total is then reset to 0 rather
			// than reduced.
			if (this.TimeDel > 59f)
			{
				if (this.timeCalMinute > 0)
				{
					this.timeCalMinute--;
				}
				else if (this.timeCalHour > 0)
				{
					this.timeCalHour--;
					this.timeCalMinute = 59;
				}
				else if (this.timeCalDays > 0)
				{
					this.timeCalDays--;
					this.timeCalHour = 23;
					this.timeCalMinute = 59;
				}
				this.mLabel_Date.text = string.Format("{0}d {1}h {2}m", this.timeCalDays.ToString("D2"), this.timeCalHour.ToString("D2"), this.timeCalMinute.ToString("D2"));
				// When every part reaches zero, the timer stops and the row locks.
				if (this.timeCalDays <= 0 && this.timeCalHour <= 0 && this.timeCalMinute <= 0)
				{
					this.Timer = false;
					this.EventCanLock();
				}
				this.TimeDel = 0f;
			}
		}
	}

	public void EventCanLock()
	{
		// Shows the lock overlay and its text, hides the buy button, and clears the price so
		// nothing can be bought.
		this.mEventLcok.SetActive(true);
		this.mEventLockLabal.SetActive(true);
		this.mBtnBuy.gameObject.SetActive(false);
		this.mLabel_Date.text = "00h 00m";
		this.mLabelPrice.text = string.Empty;
	}

	public void setData(DataShopCan data)
	{
		this.mDataCan = data;
		// The "EventCan" icon name switches the row to server data; the title, icon and buy/have
		// objects of the normal path are not set on this path.
		if (data.icon.Equals("EventCan"))
		{
			this.mCanData = Singleton<NetWork_script>.Instance.getCanData();
			this.mEventCan.SetActive(true);
			// Missing server data locks the row but carries on to the special flag and
			// updateLayout below. An expired end date locks the row and returns before them.
			if (this.mCanData == null)
			{
				this.EventCanLock();
			}
			else
			{
				if (!this.EventCanDateCheck())
				{
					this.EventCanLock();
					return;
				}
				this.mEventLcok.SetActive(false);
				this.mEventLockLabal.SetActive(false);
				this.mBtnBuy.gameObject.SetActive(true);
				// TW uses the _TW fields and every other language the _EN ones; only the EN
				// message has literal \n sequences turned into line breaks.
				if (SceneBase.LANGUAGE_TYPE.Equals("TW"))
				{
					this.mLabelSubTitle_Event.text = this.mCanData.subtitle_TW;
					this.mLabelDesc_Event.text = this.mCanData.message_TW;
				}
				else
				{
					this.mLabelSubTitle_Event.text = this.mCanData.subtitle_EN;
					this.mLabelDesc_Event.text = this.mCanData.message_EN.Replace("\\n", "\n");
				}
				switch (this.mCanData.price_type)
				{
				case Integers.CURRENCY_GOLD:
					this.mSpritePrice.spriteName = "iteam_p0_f_2";
					break;
				case Integers.CURRENCY_GEM:
					this.mSpritePrice.spriteName = "iteam_p0_f_3";
					break;
				case Integers.CURRENCY_TICKET:
					this.mSpritePrice.spriteName = "iteam_p0_f_1";
					break;
				default:
					// An unknown price type hides the currency icon and moves the price label to
					// local position (0, 3, 1).
					this.mSpritePrice.gameObject.SetActive(false);
					this.mLabelPrice.transform.localPosition = new Vector3(0f, 3f, 1f);
					break;
				}
				this.mLabelPrice.text = this.mCanData.price.ToString();
			}
		}
		else
		{
			this.mEventCan.SetActive(false);
			this.mLabelTitle.text = data.title;
			this.mLabelSubTitle.text = data.subtitle;
			this.mLabelDesc.text = data.desc.Replace("\\n", "\n");
			this.mLabelPrice.text = data.price.ToString();
			this.mSpriteTitle.spriteName = data.title_image;
			this.mSpriteIcon.spriteName = data.icon;
			this.mSpriteIcon.MakePixelPerfect();
			// The icon is turned on each time, so a row hidden by an unknown currency in an
			// earlier call shows it again.
			this.mSpritePrice.gameObject.SetActive(true);
			switch (data.currency)
			{
			case Integers.CURRENCY_GOLD:
				this.mSpritePrice.spriteName = "iteam_p0_f_2";
				break;
			case Integers.CURRENCY_GEM:
				this.mSpritePrice.spriteName = "iteam_p0_f_3";
				break;
			case Integers.CURRENCY_TICKET:
				this.mSpritePrice.spriteName = "iteam_p0_f_1";
				break;
			default:
				this.mSpritePrice.gameObject.SetActive(false);
				this.mLabelPrice.transform.localPosition = new Vector3(0f, 3f, 1f);
				break;
			}
			this.mBuy.SetActive(true);
			this.mHave.SetActive(false);
		}
		if (data.special)
		{
			this.mSpecial.SetActive(true);
		}
		else
		{
			this.mSpecial.SetActive(false);
		}
		this.updateLayout();
	}

	private void OnEnable()
	{
		// Subscribes while enabled and unsubscribes on disable. A new delegate for the same method
		// and target compares equal, so the removal matches the earlier add.
		Singleton<EventManager>.Instance.refreshNotification += new EventManager.Notification(this.updateLayout);
	}

	private void OnDisable()
	{
		Singleton<EventManager>.Instance.refreshNotification -= new EventManager.Notification(this.updateLayout);
	}

	/// <summary>
	/// Sets the countdown from mCanData.end_dt against the game clock and returns whether time is
	/// left. Hours are not split into days, so 30 h 10 m left shows "30h 10m". mCanData must be
	/// non-null.
	/// </summary>
	public bool EventCanDateCheck()
	{
		DateTime now = Singleton<TimeManager>.Instance.Now;
		DateTime t = Convert.ToDateTime(this.mCanData.end_dt);
		if (t > now)
		{
			TimeSpan timeSpan = t - now;
			this.timeCalHour = (int)timeSpan.TotalHours;
			this.timeCalMinute = timeSpan.Minutes;
			this.mLabel_Date.text = string.Format("{0}h {1}m", this.timeCalHour.ToString("D2"), this.timeCalMinute.ToString("D2"));
			this.Timer = true;
		}
		else
		{
			this.mLabel_Date.text = "00h 00m";
			this.Timer = false;
		}
		return this.Timer;
	}

	private void updateLayout()
	{
		// Only the quest_id 6 row is handled here; for it, a quest index below 6 hides the whole
		// row.
		if (this.mDataCan != null && this.mDataCan.quest_id == 6)
		{
			if (Singleton<UserInfoManager>.Instance.getQuestIndex() < 6)
			{
				base.gameObject.SetActive(false);
				return;
			}
			int unityAdCount = Singleton<UserInfoManager>.Instance.getUnityAdCount();
			// The description gets a progress suffix such as "[3/5]" for an ad count of 3. At 5
			// the button is disabled and shows the TEXT_SHOP_ITEM_1 text.
			this.mLabelDesc.text = string.Format("{0} [{1}/{2}]", this.mDataCan.desc, unityAdCount, 5).Replace("\\n", "\n");
			if (unityAdCount >= 5)
			{
				this.mLabelPrice.text = Localization.Get("TEXT_SHOP_ITEM_1", true);
				this.mBtnBuy.enabled = false;
				this.mBtnBuy.normalSprite = "btn_s_3";
			}
			else
			{
				this.mFreeBuy = false;
				string unityAdTime = Singleton<UserInfoManager>.Instance.getUnityAdTime();
				// An empty stored time counts as free now. Otherwise the reward is free once the
				// game clock is strictly past the stored time plus one hour. DateTime.Parse throws
				// on text it cannot read.
				if (string.Empty.Equals(unityAdTime))
				{
					this.mFreeBuy = true;
				}
				else
				{
					DateTime d = DateTime.Parse(unityAdTime);
					DateTime d2 = d.Add(new TimeSpan(1, 0, 0));
					if (DateTime.Compare(Singleton<TimeManager>.Instance.Now, d2) > 0)
					{
						this.mFreeBuy = true;
					}
				}
				if (this.mFreeBuy)
				{
					this.mLabelPrice.text = Localization.Get("TEXT_SHOP_ITEM_2", true);
					this.mBtnBuy.enabled = true;
					this.mBtnBuy.normalSprite = "btn_s_1";
				}
				else
				{
					// Stopping first keeps a single countdown running when refreshNotification
					// calls updateLayout again and again.
					base.StopAllCoroutines();
					base.StartCoroutine(this.labelTimer());
					this.mBtnBuy.enabled = false;
					this.mBtnBuy.normalSprite = "btn_s_3";
				}
			}
		}
	}

	/// <summary>
	/// Shows the time left before the stored time plus one hour as minutes:seconds every 0.1 s, so
	/// 12 min 5 s left shows "12:05". When the time is up it calls updateLayout, which recomputes
	/// the button state.
	/// </summary>
	private IEnumerator labelTimer()
	{
		if (this.mDataCan != null && this.mDataCan.quest_id == 6)
		{
			string unityAdTime = Singleton<UserInfoManager>.Instance.getUnityAdTime();
			DateTime lastTime = DateTime.Parse(unityAdTime);
			while (true)
			{
				DateTime newTime = lastTime.Add(new TimeSpan(1, 0, 0));
				TimeSpan leftTime = newTime.Subtract(Singleton<TimeManager>.Instance.Now);
				this.mLabelPrice.text = string.Format("{0:D2}:{1:D2}", leftTime.Minutes, leftTime.Seconds);
				if (leftTime.TotalSeconds <= 0.0)
				{
					break;
				}
				yield return new WaitForSeconds(0.1f);
			}
			this.updateLayout();
		}
		yield break;
	}

	private void onBuyOk()
	{
		// Runs from the confirm popup; the branches read gold for currency 1, gems for 2 and
		// tickets for 3. A balance below the price returns before anything is deducted or
		// recorded. Gold then opens the guide popup, while gems and tickets show a toast.
		int currency = this.mDataPet.currency;
		int ticket;
		switch (currency)
		{
		case 1:
		{
			int gold = Singleton<UserInfoManager>.Instance.getGold();
			if (gold < this.mDataPet.price)
			{
				SceneBase.Instance.popupGuide.popup();
				return;
			}
			Singleton<UserInfoManager>.Instance.minusGold(this.mDataPet.price);
			break;
		}
		case 2:
		{
			int gem = Singleton<UserInfoManager>.Instance.getGem();
			if (gem < this.mDataPet.price)
			{
				SceneBase.Instance.showToast(Localization.Get("MENT_LOW_GEM", true));
				return;
			}
			Singleton<UserInfoManager>.Instance.minusGem(this.mDataPet.price);
			break;
		}
		case 3:
			ticket = Singleton<UserInfoManager>.Instance.getTicket();
			if (ticket < this.mDataPet.price)
			{
				SceneBase.Instance.showToast(Localization.Get("MENT_LOW_TICKET", true));
				return;
			}
			Singleton<UserInfoManager>.Instance.minusTicket(this.mDataPet.price);
			break;
		}
		Singleton<EventManager>.Instance.refresh();
		// After payment, the row switches from buy to have, and the pet at mIndex is stored as
		// bought.
		this.mBuy.SetActive(false);
		this.mHave.SetActive(true);
		Singleton<UserInfoManager>.Instance.setPetBuy(this.mIndex, true);
		string ment = string.Format(Localization.Get("MENT_BUY_COMPLETE", true), this.mDataPet.title);
		SceneBase.Instance.showToast(ment);
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention(this.mDataPet.title);
	}

	public void onBuy()
	{
		Singleton<AudioManager>.Instance.Play("e_1");
		// Can rows are not charged here. The parent Scene receives buyCanEvent with the server
		// data for an event can, or buyCan with the row data otherwise.
		if (this.mDataCan != null)
		{
			if (this.mDataCan.icon.Equals("EventCan"))
			{
				base.GetComponentInParent<Scene>().SendMessage("buyCanEvent", this.mCanData);
			}
			else
			{
				base.GetComponentInParent<Scene>().SendMessage("buyCan", this.mDataCan);
			}
		}
		else if (this.mDataPet != null)
		{
			string text = string.Format(Localization.Get("MENT_BUY_ITEM", true), this.mDataPet.title);
			SceneBase.Instance.popupItemBuy.popupAnimation(text, this.mDataPet.currency, this.mDataPet.price, new PopupItemBuy.Notification(this.onBuyOk));
		}
	}
}
