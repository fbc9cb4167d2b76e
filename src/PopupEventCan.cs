/*
 * Shows a timed event popup that sells a random character draw, with a remaining-time label and a
 * "hide for today" checkbox. DataLoad stores the CanData, picks the image URL by language and
 * starts loadImage, which fills the image and date label together once the download finishes.
 * Buying goes through popupItemBuy, whose confirm callback onEventCanBuyOk draws a class and then
 * a character within that class, charges the price, and saves the character. It then hands off to
 * popupGetCharecter. Every buy and close path reads the mCanData stored by DataLoad, so DataLoad
 * must run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupEventCan : Layer {

	public UILabel Label_date;
	public UITexture sp_img;

	public GameObject ob_check;

	private CanData mCanData;

	private bool popup_check = false;

	void Awake()
	{
		isStatic = true;
	}
	
	public override void onEndLayer()
	{
		onOk();
	}

	/// <summary>
	/// Called with the event data before the popup is used. The image is requested only when the
	/// chosen language's URL is non-empty.
	/// </summary>
	public void DataLoad( CanData canData)
	{
		mCanData = canData;
		SceneBase.Instance.PopupEventCanOFF = true;
		gameObject.SetActive(true);
		string url = "", strsDate = "";
		if (SceneBase.LANGUAGE_TYPE == "TW")
		{
			url = canData.image_url_TW;
		}
		else
		{
			url = canData.image_url_EN;
		}

		System.DateTime nowDate = Singleton<TimeManager>.Instance.Now;
		System.DateTime endDate = System.Convert.ToDateTime(canData.end_dt);

		
		// If the event has already ended, strsDate stays empty and the label is cleared. Example:
		// 2 days 5 hours 3 minutes left gives "02d 05h 03m".
		if (endDate > nowDate)
		{
			System.TimeSpan gapTime = endDate - nowDate;
			int day = gapTime.Days;
			int hour = gapTime.Hours;
			int min = gapTime.Minutes;
			strsDate = string.Format("{0}d {1}h {2}m", day.ToString("D2"), hour.ToString("D2"), min.ToString("D2"));
		}

		if (url.Length > 0)
		{
			StartCoroutine(loadImage( url , strsDate));
		}
	}
	
	IEnumerator loadImage (string imgUrl, string strsDate) {
		WWW www = new WWW (imgUrl);
		// The texture and date label are set only after the download completes, so both appear at
		// the same time.
		yield return www;
		sp_img.mainTexture = www.texture;
		Label_date.text = strsDate;
		www.Dispose();
	}

	public void onClick(GameObject _button)
	{
		Singleton<AudioManager>.Instance.Play("e_1");

		if (_button.name.Equals("btn_buy"))
		{
			string strConfirm = string.Format(Localization.Get("MENT_BUY_ITEM", true), Localization.Get("EVENT_CAN_TITLE", true)  );
			SceneBase.Instance.popupItemBuy.popupAnimation(strConfirm, mCanData.price_type, mCanData.price, new PopupItemBuy.Notification(onEventCanBuyOk));
		}
		else if (_button.name.Equals("btn_check"))
		{
			// The checkbox state only matters when the popup is closed with btn_x.
			popup_check = !popup_check;
			ob_check.SetActive(popup_check);
		}
		else if (_button.name.Equals("btn_x"))
		{
			if (popup_check)
			{
				//오늘 하루동안 그만보기
				string nowDate = Singleton<TimeManager>.Instance.Now.ToString("yyyy-MM-dd");
				// The key includes today's date, so the stored flag only matches a key built on
				// the same day.
				string eventCanPackageOff = string.Format(Prefs.PACKAGE_POPUP_OFF, "can", nowDate);
				Prefs.SetBool(eventCanPackageOff, true);
			}
			onOk();
		}
	}

	/// <summary>
	/// Treats per as consecutive probability slices and returns the index of the slice containing a
	/// random value in [0,1]. Example: per {0.5, 0.3, 0.2} with target 0.65 gives 0.65 &gt; 0.5, so
	/// target becomes 0.15, which is ≤ 0.3, so the result is 1. If the target runs past every
	/// slice, the result is 0.
	/// </summary>
	int pickCanForPer(float[] per)
	{
		float target = UnityEngine.Random.Range(0.0f, 1.0f);

		for (int i = 0; i < per.Length; i++)
		{
			if (target <= per[i])
			{
				return i;
			}
			else
			{
				target -= per[i];
			}
		}

		return 0;
	}

	void onEventCanBuyOk()
	{
		Singleton<AudioManager>.Instance.Play("e_7");

		// Shifts the zero-based slice index to a one-based class number. That number keys
		// arCanList, is stored as chClass and offsets the class trophy quest.
		int pick = pickCanForPer(mCanData.class_percent) + 1; //뽑기

		Dictionary<int, List<CanArrayData>> table = mCanData.arCanList;
		if (table == null) return;
		// These early returns happen before any currency is deducted.
		if (table.ContainsKey(pick) == false) return;

		List<CanArrayData> list = table[pick];
		float[] percent = new float[list.Count];
		int[] result_ch_id = new int[list.Count];

		for (int j = 0; j < list.Count; j++)
		{
			percent[j] = list[j].ch_per;
			result_ch_id[j] = list[j].ch_id;
		}

		// The second draw uses each character's ch_per within the chosen class, and pick2 indexes
		// result_ch_id in the same order.
		int pick2 = pickCanForPer(percent); //뽑기
		
		int chIndex = result_ch_id[pick2];
		int nPrice = mCanData.price;
		switch (mCanData.price_type)
		{
			case 1: //Gold
			{
				int _gold = Singleton<UserInfoManager>.Instance.getGold();
				// With insufficient funds the method returns before any database change or reward.
				if (_gold < nPrice)
				{
					SceneBase.Instance.popupGuide.popup();
					return;
				}
				else
				{
					Singleton<UserInfoManager>.Instance.minusGold(nPrice);
				}
				
				break;
			}
			case 2: //Gem
			{
				int _gem = Singleton<UserInfoManager>.Instance.getGem();
				if (_gem < nPrice)
				{
					SceneBase.Instance.showToast(Localization.Get("MENT_LOW_GEM", true));
					return;
				}
				else
				{
					Singleton<UserInfoManager>.Instance.minusGem(nPrice);
				}

				break;
			}
			case 3: //Ticket
			{
				int _ticket = Singleton<UserInfoManager>.Instance.getTicket();
				if (_ticket < nPrice)
				{
					SceneBase.Instance.showToast(Localization.Get("MENT_LOW_TICKET", true));
					return;
				}
				else
				{
					Singleton<UserInfoManager>.Instance.minusTicket(nPrice);
				}

				break;
			}
		}
		// An existing character's level is raised by one, which the result popup shows as its
		// owned count.
		DBCharecter database = Singleton<DBManager>.Instance.selectCharecter(chIndex);
		if (database == null)
		{
			database = new DBCharecter();
			database.chIndex = chIndex;
			database.chClass = pick;
			database.level = 1;
			database.isNew = true;
			Singleton<DBManager>.Instance.insert(database);
		}
		else
		{
			++database.level;
			database.isNew = true;
			database.chClass = pick;
			Singleton<DBManager>.Instance.update(database);
		}
		
		// popupAnimation re-reads this character from the database, so the insert or update above
		// must come first.
		SceneBase.Instance.popupGetCharecter.popupAnimation(chIndex);
		SceneBase.Instance.setDailyQuestData(QUEST_TYPE.USE_CAN, 1);
		// 통조림 뽑기
		SceneBase.Instance.setQuestData(QUEST_TYPE.TROPHY_USE_CAN);
		// class 뽑기
		SceneBase.Instance.setQuestData(QUEST_TYPE.TROPHY_USE_CAN + pick);

		Singleton<EventManager>.Instance.refresh();

		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("신비한 통조림 + 오프너");
	}

	public void onOk()
	{
		Singleton<AudioManager>.Instance.Play("e_1");
		gameObject.SetActive(false);
	}

	void OnApplicationPause(bool pause)
	{
		// On resume from pause the popup is closed.
		if (pause == false)
		{
			onOk();
        }
	}
}
