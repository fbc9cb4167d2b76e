/*
 * Runs a shop popup with three tabs: event rewards, gold items and gem items. Start fills the gold
 * and gem grids with one prefab per entry from JsonDataManager, then applies any live bonus event
 * to the gem items. popupEvent, popupGold and popupGem open the popup on a tab, and the update
 * methods switch the visible tab, labels and button sprites. Event rewards come from a successful
 * Twitter post (slot 1) or from opening a page and then pausing the app (slots 2–5); setReward
 * pays the gold and stores the slot as done. The static showOfferwall flag decides whether closing
 * asks to show an offerwall.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SA.Common.Pattern;
using System;

public class PopupGold : Layer
{
	public UnityEngine.GameObject		mSpriteBg;

	public UnityEngine.GameObject		mTabEvent;
	public UnityEngine.GameObject		mTabGold;
	public UnityEngine.GameObject		mTabGem;
	/// <summary>
	/// mButtons, mLabels and mSpriteCompletes are indexed by event slot, matching
	/// Integers.GOLD_SHERE; the loops that fill them start at 1, so element 0 is not updated there.
	/// </summary>
	public UIButton[]					mButtons;
	public UILabel[]					mLabels;
	public UnityEngine.GameObject[]		mSpriteCompletes;

	public UnityEngine.GameObject		mLabelEventOff;
	public UnityEngine.GameObject		mLabelEventOn;
	public UnityEngine.GameObject		mLabelGoldOff;
	public UnityEngine.GameObject		mLabelGoldOn;
	public UnityEngine.GameObject		mLabelGemOff;
	public UnityEngine.GameObject		mLabelGemOn;

	public UIButton 					mBtnEvent;
	public UIButton 					mBtnGold;
	public UIButton 					mBtnGem;

	public UIGrid						mGridGold;
	public UIGrid						mGridGem;

	public UnityEngine.GameObject[]		mAdButtons;
	/// <summary>
	/// Static, so one value is shared by every instance. popupGold and popupGem set it true;
	/// popupEvent, the freeGold buttons and ThousandPackageBuy clear it; onClose reads it.
	/// </summary>
	public static bool					showOfferwall;
	/// <summary>
	/// Set per opening; animationEnd offers the in-app box popup only when the popup was opened on
	/// the gold or gem tab.
	/// </summary>
	private bool						_showAd;
	/// <summary>
	/// -1 means no pending reward; OnEventItem stores slots 2–5 here and OnApplicationPause pays
	/// and resets it.
	/// </summary>
	private int					mRewardIndex = -1;

	// p_17 청록
	public GameObject mThousandPackageLock;

	// p_18 인앱 패키지
	public UILabel Label_PackagePrice;

	//오퍼월 프리골드
	public GameObject mFreeGold;
	public GameObject Label_ment;

	//이벤트 보너스
	public GameObject ob_EventMesBox;

	public UILabel Label_date;

	void Start()
    {
		// Every item uses the same prefab and is named by its two-digit position, e.g. i = 3 gives
		// "03".
		System.Collections.ArrayList list = Singleton<JsonDataManager>.Instance.getShopGoldInfo();

		GameObject prefab = Resources.Load("Prefab/ShopGoldGemItem") as GameObject;
		for(int i=0; i<list.Count; ++i )
		{
			GameObject item = UnityEngine.Object.Instantiate(prefab, new Vector3(0, 0, 0), Quaternion.identity);
			item.name = string.Format("{0:D2}", i);
			item.transform.parent = mGridGold.transform;
			item.transform.localScale = new Vector3(1, 1, 1);

			PrefabShopGoldGemItem prebabItem = item.GetComponent<PrefabShopGoldGemItem>();
			prebabItem.setData( (DataShopItem)list[i]);
		}
		// Reposition lays out the newly parented children in the grid.
		mGridGold.Reposition();

		System.Collections.ArrayList list2 = Singleton<JsonDataManager>.Instance.getShopGemInfo();
		for(int i=0; i<list2.Count; ++i )
		{
			GameObject item = UnityEngine.Object.Instantiate(prefab, new Vector3(0, 0, 0), Quaternion.identity);
			item.name = string.Format("{0:D2}", i);
			item.transform.parent = mGridGem.transform;
			item.transform.localScale = new Vector3(1, 1, 1);
			
			PrefabShopGoldGemItem prebabItem = item.GetComponent<PrefabShopGoldGemItem>();
			prebabItem.setData( (DataShopItem)list2[i]);
		}
		mGridGem.Reposition();

		//보너스 쿠폰
		EventDateCheck ();
    }

    private void Awake()
    {
        isStatic = true;

        // With the Day7 ad in use, only the fourth ad button (index 3) is switched on and the
        // others keep their scene state, so the array needs at least four entries. Otherwise every
        // ad button is hidden.
        if (Day7ADLib.Instance.isUseDay7Ad() )
        {
			mAdButtons[3].SetActive(true);
        }
        else
        {
            for (int i = 0; i < mAdButtons.Length; i++)
            {
                mAdButtons[i].SetActive(false);
            }
        }
    }

	/// <summary>
	/// Disables the slot's button and shows its complete mark, adds GOLD_SHERE[index] gold, and
	/// stores the slot through setSns. popupEvent and onEvent read that flag, so the slot stays
	/// disabled on later openings. It then refreshes EventManager and shows a toast with the
	/// amount.
	/// </summary>
	void setReward(int index)
	{
		mButtons[index].enabled = false;
		mSpriteCompletes[index].SetActive(true);
		Singleton<UserInfoManager>.Instance.addGold(Integers.GOLD_SHERE[index]);
		Singleton<UserInfoManager>.Instance.setSns(index, true);
		Singleton<AudioManager>.Instance.Play("e_4_1");
		Singleton<EventManager>.Instance.refresh();
		
		SceneBase.Instance.showToast(string.Format(Localization.Get("STRING_GET_GOLD"), Integers.GOLD_SHERE[index]));
	}

	void OnApplicationPause(bool pause)
	{
		// Pays a pending page-visit reward as soon as the app is paused, e.g. when the opened page
		// takes focus. Resetting to -1 keeps a second pause from paying again.
		if(pause && mRewardIndex > 0)
		{
			setReward(mRewardIndex);
			mRewardIndex = -1;
		}
	}

	public override void onEndLayer()
	{
		onClose();
	}
	
	public void	onPoppupOutEnd()
	{
		// Callback for the MoveUp in onClose, so the object is hidden only after the slide-out
		// ends.
		base.gameObject.SetActive(false);
	}
	
	void animationEnd()
	{
		// Runs when the slide-in ends. The once-flag is stored in UserInfoManager, so after it is
		// set, later gold or gem openings skip the box popup.
		if( _showAd == true && Singleton<UserInfoManager>.Instance.getOnceFlagGoldPopup() == false )
		{
			SceneBase.Instance.popupInapp.popup(PopupInapp.TYPE_BOX);
			Singleton<UserInfoManager>.Instance.setOnceFlagGoldPopup(true);
		}
	}

	public void	popupEvent()
	{
		base.gameObject.SetActive(true);

		// Refreshes the reward amounts and the already-done states; onEvent repeats the same steps
		// when the event tab is pressed.
		for(int i=1; i<mLabels.Length; ++i )
		{
			mLabels[i].text = Integers.GOLD_SHERE[i].ToString();
		}

		for( int i=1; i<Integers.GOLD_SHERE.Length; ++i)
		{
			if(Singleton<UserInfoManager>.Instance.getSns(i))
			{
				mButtons[i].enabled = false;
				mSpriteCompletes[i].SetActive(true);
			}
		}

		updateEvent();
		// Opening on the event tab clears showOfferwall, so closing from here does not prompt for
		// the offerwall.
		showOfferwall = false;
		_showAd = false;

		AnimationUtil.MoveDown(mSpriteBg.gameObject, new EventDelegate.Callback(animationEnd));
	}
	
	public override void OnEnable()
	{
		base.OnEnable();
		// The lock object is shown once the package has been bought.
		mThousandPackageLock.SetActive( Singleton<UserInfoManager>.Instance.getPackageBuy() );

		// Price text depends on language: "30" for TW, "0.99" for every other language.
		if( SceneBase.LANGUAGE_TYPE == "TW" )
		{
			Label_PackagePrice.text = "30";
		}
		else
		{
			Label_PackagePrice.text = "0.99";
		}


		// Each subscription here is removed in OnDisable, so re-enabling the popup does not add a
		// handler twice.
		Singleton<EventManager>.Instance.InAppBuyNotification += InAppRefresh;

		SPTwitter.Instance.OnTwitterInitedAction += OnTwitterInit;
		SPTwitter.Instance.OnAuthCompleteAction += OnTwitterAuth;
		SPTwitter.Instance.OnPostingCompleteAction += OnTwitterPost;
	}

	public override void OnDisable()
	{
		base.OnDisable();
		
		SPTwitter.Instance.OnTwitterInitedAction -= OnTwitterInit;
		SPTwitter.Instance.OnAuthCompleteAction -= OnTwitterAuth;
		SPTwitter.Instance.OnPostingCompleteAction -= OnTwitterPost;

		Singleton<EventManager>.Instance.InAppBuyNotification -= InAppRefresh;
	}

	private void TwitterTextSend(string message)
	{
		// When not authenticated, this call only starts authentication; the message itself is not
		// posted.
		if(SPTwitter.Instance.IsAuthed == false) {
			SPTwitter.Instance.AuthenticateUser();
		}else {
			SPTwitter.Instance.Post(message);
		}
	}

	/// <summary>
	/// When the sprite covers only part of its texture (an atlas), copies that rect's pixels into a
	/// new texture of the sprite's size. For example, a 512-wide sprite in a 2048 atlas gives a new
	/// 512-wide texture. Otherwise it returns the sprite's own texture. Only the widths are
	/// compared, and Unity's GetPixels needs a readable texture.
	/// </summary>
	public Texture2D TextureFromSprite(Sprite sprite)
	{
		if(sprite.rect.width != sprite.texture.width){
			Texture2D newText = new Texture2D((int)sprite.rect.width,(int)sprite.rect.height);
			Color[] newColors = sprite.texture.GetPixels((int)sprite.textureRect.x, 
			                                             (int)sprite.textureRect.y, 
			                                             (int)sprite.textureRect.width, 
			                                             (int)sprite.textureRect.height );
			newText.SetPixels(newColors);
			newText.Apply();
			return newText;
		} else
			return sprite.texture;
	}

	private IEnumerator TwitterScreenShotSend(string message)
	{
		// Without authentication this only starts login and ends; OnTwitterAuth starts the
		// coroutine again after a successful login, and only then is the image posted.
		if(SPTwitter.Instance.IsAuthed == false) {
			SPTwitter.Instance.AuthenticateUser();
		}else {
			yield return new WaitForEndOfFrame();

			// The share image is loaded per language from Resources.
			string fileName = string.Format("Shere/{0}/twitter", SceneBase.LANGUAGE_TYPE);
			Sprite sprite = Resources.Load(fileName, typeof(Sprite)) as Sprite;
			SPTwitter.Instance.Post(message, TextureFromSprite(sprite));
		}
	}

	private void OnTwitterInit(TWResult res) {
		UnityEngine.Debug.Log("OnTwitterInit : " + res.IsSucceeded);
		if(res.IsSucceeded) {
			UnityEngine.Debug.Log("SPTwitter.Instance.IsAuthed : " + SPTwitter.Instance.IsAuthed);
		}
	}
	
	private void OnTwitterAuth(TWResult res) {
		UnityEngine.Debug.Log("OnTwitterAuth : " + res.IsSucceeded);
		
		if(res.IsSucceeded) {
			// Restarts the screenshot share after login, so the post happens in the same flow.
			StartCoroutine(TwitterScreenShotSend(Localization.Get("TEXT_POPUP_EVENT")));
		}
	}
	
	private void OnTwitterPost(TWResult res) {
		UnityEngine.Debug.Log("OnTwitterPost : " + res.IsSucceeded);
		
		// Only a successful post pays the slot 1 reward.
		if(res.IsSucceeded) {
			setReward(1);
		}
	}

	public void OnEventItem(GameObject sender)
	{
		Singleton<AudioManager>.Instance.Play("e_1");

		// The slot comes from the sender's object name, so event buttons must be named with
		// integers; int.Parse throws on any other name.
		int index = int.Parse(sender.name);
		switch(index)
		{
		// Slot 0 does nothing here.
		case 0:
			break;
		case 1: //Twitter
			StartCoroutine(TwitterScreenShotSend(Localization.Get("TEXT_POPUP_EVENT")));
			break;
		case 2: //Kakao Story
			// Slots 2–5 only record the pending slot before opening the page; the gold is paid
			// later in OnApplicationPause.
			mRewardIndex = index;
			Application.OpenURL("https://story.social.example/ch/samplegame");
			break;
		case 3:
			mRewardIndex = index;
			Application.OpenURL("https://www.facebook.example/SampleGames/?fref=ts");
			break;
		case 4:
			mRewardIndex = index;
			Application.OpenURL("https://twitter.example/SampleGames");
			break;
		case 5:
			mRewardIndex = index;
			Application.OpenURL("http://plus.social.example/home/@samplegame");
			break;
		}
	}
	
	public void	popupGold()
	{
		base.gameObject.SetActive(true);
		
		updateGold();
		// Gold and gem openings set showOfferwall and _showAd, so closing may prompt for the
		// offerwall and the slide-in end may offer the box popup.
		showOfferwall = true;
		_showAd = true;
		
		AnimationUtil.MoveDown(mSpriteBg.gameObject, new EventDelegate.Callback(animationEnd));
	}
	
	public void	popupGem()
	{
		base.gameObject.SetActive(true);
		
		updateGem();
		showOfferwall = true;
		_showAd = true;
		
		AnimationUtil.MoveDown(mSpriteBg.gameObject, new EventDelegate.Callback(animationEnd));
	}

	void updateEvent()
	{
		// 오퍼월 바로가기 활성
		mFreeGold.SetActive(true);
		// The free-gold shortcut is shown on the event and gold tabs; only the gem tab swaps it
		// for Label_ment.
		Label_ment.SetActive(false);

		mTabEvent.SetActive(true);
		mTabGold.SetActive(false);
		mTabGem.SetActive(false);
		
		mLabelEventOff.SetActive(false);
		mLabelEventOn.SetActive(true);
		mLabelGoldOff.SetActive(true);
		mLabelGoldOn.SetActive(false);
		mLabelGemOff.SetActive(true);
		mLabelGemOn.SetActive(false);
		
		mBtnEvent.normalSprite = "tap_p17_on";
		mBtnEvent.pressedSprite = "tap_p17_on";
		mBtnGold.normalSprite = "tap_p17_off";
		mBtnGold.pressedSprite = "tap_p17_off";
		mBtnGem.normalSprite = "tap_p17_off";
		mBtnGem.pressedSprite = "tap_p17_off";
	}

	void updateGem()
	{
		// 오퍼월 바로가기 비활성
		mFreeGold.SetActive(false);
		Label_ment.SetActive(true);

		mTabEvent.SetActive(false);
		mTabGold.SetActive(false);
		mTabGem.SetActive(true);
		
		mLabelEventOff.SetActive(true);
		mLabelEventOn.SetActive(false);
		mLabelGoldOff.SetActive(true);
		mLabelGoldOn.SetActive(false);
		mLabelGemOff.SetActive(false);
		mLabelGemOn.SetActive(true);
		
		mBtnEvent.normalSprite = "tap_p17_off";
		mBtnEvent.pressedSprite = "tap_p17_off";
		mBtnGold.normalSprite = "tap_p17_off";
		mBtnGold.pressedSprite = "tap_p17_off";
		mBtnGem.normalSprite = "tap_p17_on";
		mBtnGem.pressedSprite = "tap_p17_on";
	}

	void updateGold()
	{
		// 오퍼월 바로가기 활성
		mFreeGold.SetActive(true);
		Label_ment.SetActive(false);

		mTabEvent.SetActive(false);
		mTabGold.SetActive(true);
		mTabGem.SetActive(false);
		
		mLabelEventOff.SetActive(true);
		mLabelEventOn.SetActive(false);
		mLabelGoldOff.SetActive(false);
		mLabelGoldOn.SetActive(true);
		mLabelGemOff.SetActive(true);
		mLabelGemOn.SetActive(false);
		
		mBtnEvent.normalSprite = "tap_p17_off";
		mBtnEvent.pressedSprite = "tap_p17_off";
		mBtnGold.normalSprite = "tap_p17_on";
		mBtnGold.pressedSprite = "tap_p17_on";
		mBtnGem.normalSprite = "tap_p17_off";
		mBtnGem.pressedSprite = "tap_p17_off";
	}

	public void onEvent()
	{
		Singleton<AudioManager>.Instance.Play("e_1");
		
		for(int i=1; i<mLabels.Length; ++i )
		{
			mLabels[i].text = Integers.GOLD_SHERE[i].ToString();
		}
		
		for( int i=1; i<Integers.GOLD_SHERE.Length; ++i)
		{
			if(Singleton<UserInfoManager>.Instance.getSns(i))
			{
				mButtons[i].enabled = false;
				mSpriteCompletes[i].SetActive(true);
			}
		}
		
		updateEvent();
	}

	public void onGem()
	{
		Singleton<AudioManager>.Instance.Play("e_1");
		updateGem();
	}
	
	public void onGold()
	{
		Singleton<AudioManager>.Instance.Play("e_1");
		updateGold();
	}

	public void onClose()
	{
		Singleton<AudioManager>.Instance.Play("e_1");
		// Asks only when showOfferwall is set, the Day7 ad is in use and getViewFalse is false.
		// Yes opens the offerwall, No does nothing.
		if( showOfferwall && Day7ADLib.Instance.isUseDay7Ad() && !Singleton<UserInfoManager>.Instance.getViewFalse())
		{
			SceneBase.Instance.popupOKCancel.popupAnimation(Localization.Get("OFFERWALL_POPUP"), () =>
			{
				Day7OfferwallAds.Instance.ShowOfferwall2();
			}, 
			null,
			Localization.Get("TEXT_YES"), Localization.Get("TEXT_NO"));
		}
		// The slide-out starts right away and does not wait for the answer.
		AnimationUtil.MoveUp(mSpriteBg.gameObject, new EventDelegate.Callback(onPoppupOutEnd));
	}

	public void freeGold1()
	{
		// The four freeGold handlers are identical: each clears showOfferwall so closing won't
		// prompt again, then opens the offerwall.
		showOfferwall = false;
		Day7OfferwallAds.Instance.ShowOfferwall2();
	}
	
	public void freeGold2()
	{
		showOfferwall = false;
		Day7OfferwallAds.Instance.ShowOfferwall2();
	}
	
	
	public void freeGold3()
	{
		showOfferwall = false;
		Day7OfferwallAds.Instance.ShowOfferwall2();
	}
	
	public void freeGold4()
	{
		showOfferwall = false;
		Day7OfferwallAds.Instance.ShowOfferwall2();
	}

	// ==================================================
	// 이벤트 보너스 체크
	// ==================================================

	public void EventDateCheck()
	{
		BounusData Bounus_Data = Singleton<NetWork_script>.Instance.getBounusData();
		// With no bonus data it returns early, leaving the message box and date label unchanged.
		if (Bounus_Data == null)return;

		// 현재시간
		System.DateTime today = Singleton<TimeManager>.Instance.Now;

		// 이벤트 종료날짜.
		DateTime answer = System.Convert.ToDateTime(Bounus_Data.end_dt);

		// 남은날짜 시간 계산.
		if (  answer > today)
		{
			ob_EventMesBox.SetActive(true);

			List<BounusArrayData> BounusList = Bounus_Data.arBounusList;
			// 보석관련 객체 그리드..

			for (int k = 0; k < BounusList.Count ; k++)
			{
				// Bonus k goes to gem child k+1, so the first gem item gets none. With 3 bonuses
				// and 3 children: child 1 gets bonus 0, child 2 gets bonus 1, and k = 2 stops
				// because 3 <= 3.
				if (mGridGem.transform.childCount <= k + 1) { break; }

				BounusArrayData _data = BounusList[k];  // 입력될 객체.
				
				GameObject item = mGridGem.transform.GetChild(k+1).gameObject; // 타겟.

				PrefabShopGoldGemItem prebabItem = item.GetComponent<PrefabShopGoldGemItem>();
				prebabItem.EventBonusSetting(_data);							// 보너스 셋팅.
			}

			// 시간 차계산 하는곳..
			TimeSpan time_result = answer - today ;

			// Hours are total hours and minutes the remainder. For 1 day 3 h 5 m left the label
			// reads "27h 05m"; D2 only pads, so 100 or more hours show three digits.
			int int_result_hour = (int)time_result.TotalHours;
			int int_result_min = time_result.Minutes;

			Label_date.text = string.Format("{0}h {1}m" , int_result_hour.ToString("D2"), int_result_min.ToString("D2"));

		}
		else
		{
			ob_EventMesBox.SetActive(false);
			Label_date.text = "00h 00m";
		}
	}

	// p_17 해금관련 요청.
	public void ThousandPackageBuy()
	{
		// An already bought package only shows a toast and stops.
		if(Singleton<UserInfoManager>.Instance.getPackageBuy() == true )
		{
			SceneBase.Instance.showToast(Localization.Get("INAPP_BUY_MENT"));
			return;
		}
	
		showOfferwall = false;
		// Clears showOfferwall so closing does not prompt; on success the callback shows the lock.
		SceneBase.Instance.PackageInApp(ThousandPackageBuySuccess, "can_ruby_glo_099" );
	}

	public void ThousandPackageBuySuccess()
	{
		mThousandPackageLock.SetActive( true );
	}


	public void InAppRefresh()
	{
		// InAppBuyNotification handler subscribed in OnEnable; it shows the lock on every
		// notification.
		mThousandPackageLock.SetActive( true );
	}

}
