/*
 * Shows the result of gaining a character. popupAnimation loads the character info and database
 * row into mChInfo and mCharecter, credits gold scaled by the incubator gold upgrade plus points,
 * and loads the portrait from an asset bundle. It then plays a pop-in whose end callback,
 * startAnimation, runs the gold tween and may show the illustration popup. The story, library and
 * Twitter handlers all read the fields set by popupAnimation, so it must run before them. Closing
 * plays a pop-out that deactivates the object when it ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupGetCharecter : Layer {

	public GameObject mSpriteBg;
	public GameObject mGoldAnimation;
	
	public UILabel mLabelTitle;
	public UILabel mLabelText;
	public UILabel mLabelGold;
	public UILabel mLabelPoint;
	public UILabel mLabelBottomGold;
	public UILabel mLabelBottomPoint;
	public UILabel mLabelBottomCount;
	public UILabel mLabelBottomIllust;
	public UILabel mLabelButton;
	
	public GameObject mNewStory;
	public UIButton mBtnStory;

	public UISprite mSpriteIcon;
	public UI2DSprite mSpriteCharecter;
	public UISprite mSpriteBadge;
	DataChInfo mChInfo;
	DBCharecter mCharecter;

	//adventure
	public GameObject mLayoutDefault;
	public GameObject mLayoutAdventure;

	public GameObject mSpriteAlphaBg;
	
	//Twitter
	public GameObject mSpriteTwitter;
	public UILabel mLabelTwitter;
	
	int mStoryIndex;
	bool TwitterClick = false;

	void Awake()
	{
		isStatic = true;
	}
	
	public override void onEndLayer()
	{
		onClose();
	}

	public void onPoppupOutEnd()
	{
		gameObject.SetActive(false);
	}
	

	/// <summary>
	/// Runs as the pop-in callback from popupAnimation.
	/// </summary>
	public void startAnimation()
	{
		mGoldAnimation.SetActive(true);
		TweenPosition tp = mGoldAnimation.GetComponentInChildren<TweenPosition>();
		TweenAlphaEx ta = mGoldAnimation.GetComponentInChildren<TweenAlphaEx>();

		tp.ResetToBeginning();
		ta.ResetToBeginning();
		tp.PlayForward();
		ta.PlayForward();

		// Equality means the illustration popup appears only on the draw that brings the level
		// exactly to the threshold for the class. The table is indexed by class minus one, so
		// class 1 uses index 0.
		if (mCharecter.level == Integers.ILLUST_LEVEL[mChInfo.chclass - 1])
		{
			SceneBase.Instance.popupIllustGet.showIllust(mChInfo);
			string eventName = string.Format ("일러스트_{0}", mChInfo.name);
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention(eventName);
		}
	}

	public void popupAnimation(int chIndex , bool isAdventure = false)
	{
		Singleton<AudioManager>.Instance.Play("e_6");
		TweenAlpha ta = mSpriteAlphaBg.GetComponent<TweenAlpha>();
		ta.ResetToBeginning();
		ta.PlayForward();
		
		gameObject.SetActive(true);
		
		System.Collections.ArrayList incubArray = Singleton<JsonDataManager>.Instance.getIncubatorInfo();
		
		int gold_level = Singleton<UserInfoManager>.Instance.getIncubatorUpgrade(1);
		// The incubator info at index 1 is a list indexed by the gold upgrade level.
		DataIncubatorUpgrade goldUpgrade = (DataIncubatorUpgrade)((System.Collections.ArrayList)incubArray[1])[gold_level];
		
		mChInfo = Singleton<DBManager>.Instance.getChInfo(chIndex);
		mCharecter = Singleton<DBManager>.Instance.selectCharecter(chIndex);
		
		
		// The float product is truncated. Example: reward 99 with value 1.5 gives 148.5, which
		// becomes 148.
		int reward = (int)((float)mChInfo.reward*goldUpgrade.value);
		
		mLabelTitle.text = mChInfo.name;
		mLabelGold.text = "+" + reward.ToString();
		mLabelPoint.text = "+" + mChInfo.point.ToString();
		mLabelBottomGold.text = reward.ToString();
		mLabelBottomPoint.text = mChInfo.point.ToString();
		mLabelBottomCount.text = "x" + mCharecter.level;
		
		// Here >= keeps "complete" shown for every level past the threshold.
		if (mCharecter.level >= Integers.ILLUST_LEVEL[mChInfo.chclass - 1])
		{
			mLabelBottomIllust.text = Localization.Get("STRING_ILLUST_OK", true);
		}
		else
		{
			mLabelBottomIllust.text = string.Format("{0:D}/{1:D}", mCharecter.level, Integers.ILLUST_LEVEL[mChInfo.chclass - 1]);
		}
		
		// Sprite names are one-based, so chIndex 0 maps to "ch1" and "ch1_b_1".
		mSpriteIcon.spriteName = "ch" + (chIndex + 1);
		// Turns literal backslash-n sequences from the data into real line breaks.
		mLabelText.text = Singleton<JsonDataManager>.Instance.getGreeting(chIndex).Replace("\\n","\n");
		mSpriteBadge.spriteName = string.Format("class_{0:D}", mChInfo.chclass);
		
		Singleton<UserInfoManager>.Instance.addGold(reward);
		Singleton<UserInfoManager>.Instance.addPoint(mChInfo.point);
		Singleton<UserInfoManager>.Instance.addCanCount();
		Singleton<EventManager>.Instance.refresh();

		Singleton<AudioManager>.Instance.Play("e_4_1");
		Singleton<AudioManager>.Instance.Play("e_4_3");

		string assetBundleFile = Strings.getAssetBundleFile(Integers.ASSETBUNDLE_STORY_CH);
		AssetBundle assetBundle =Singleton<AssetBundleManager>.Instance.getAssetBundle( assetBundleFile );
		mSpriteCharecter.sprite2D = assetBundle.LoadAsset(string.Format("ch{0:D}_b_1", chIndex+1), typeof(Sprite)) as Sprite;
		mSpriteCharecter.MakePixelPerfect();
	
		if (mCharecter.isTwitter)
		{
			mSpriteTwitter.SetActive(false);
		}
		else
		{
			mSpriteTwitter.SetActive(true);
			mLabelTwitter.text = Integers.POINT_TWITTER.ToString();
		}
	
		if (isAdventure)
		{
			mLayoutAdventure.SetActive(true);
			mLayoutDefault.SetActive(false);
		}
		else
		{
			mLayoutAdventure.SetActive(false);
			mLayoutDefault.SetActive(true);
		
			bool isNewStory = false;
			// Finds the first of the six story slots that is flagged new; onStory later reads
			// mStoryIndex. The button label shows the slot as one-based.
			for(int index = 0; index <6; index++)
			{
				if (Singleton<UserInfoManager>.Instance.getChStoryNew(mCharecter.chIndex, index))
				{
					isNewStory = true;
					mStoryIndex = index;
					mLabelButton.text = string.Format(Localization.Get("STRING_NEWSTORY", true), mStoryIndex+1);
					break;
				}
			}
			
			if (isNewStory)
			{
				// Centers the layout when the story button is shown and shifts it left when the
				// button is hidden.
				mLayoutDefault.transform.localPosition = new Vector3(0.0f, -7.0f, 0.0f);
				mBtnStory.gameObject.SetActive(true);
				mNewStory.SetActive(true);
			}
			else
			{
				mLayoutDefault.transform.localPosition = new Vector3(-69.0f, -7.0f, 0.0f);
				mBtnStory.gameObject.SetActive(false);
			}
		}

		AnimationUtil.PopupIn(mSpriteBg.gameObject, new EventDelegate.Callback(startAnimation));
		
		SceneBase.Instance.setQuestData(QUEST_TYPE.TROPHY_CLASS_POINT); //위대한 아이들 얻기
		SceneBase.Instance.setQuestData(QUEST_TYPE.TROPHY_CLASS_POINT + mChInfo.chclass); //각각 클래스의 아이들 얻기
		
		SceneBase.Instance.checkQuest(true);
    }
	
	public void onClose()
	{
		Singleton<EventManager>.Instance.TownOpenRefresh();
		Singleton<AudioManager>.Instance.Play("e_1");
		AnimationUtil.PopupOut(mSpriteBg.gameObject, new EventDelegate.Callback(onPoppupOutEnd));
	}
	
	public void onStory()
	{
		Singleton<AudioManager>.Instance.Play("e_1");
		mNewStory.SetActive(false);
		Singleton<UserInfoManager>.Instance.setChStoryNew(mCharecter.chIndex,mStoryIndex, false);
		
		// Example: language "EN", chIndex 2, story slot 0 gives "Xml/EN/ch3_1".
		string fileName = string.Format("Xml/{0}/ch{1:D}_{2:D}", SceneBase.LANGUAGE_TYPE, mCharecter.chIndex+1, mStoryIndex+1);
		
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("filepath", fileName);
		gameObject.SetActive(false);
		Singleton<SceneManager>.Instance.action(SceneManager.ACTION_PUSHFORADD, "Talk",parameters);
	}
	
	public void onPoppupEndLibrary()
	{
		gameObject.SetActive(false);		
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("index", mCharecter.chIndex);
		Singleton<SceneManager>.Instance.action(SceneManager.ACTION_PUSHFORADD, "Library",parameters);
	}
	
	public void onLibrary()
	{
		Singleton<AudioManager>.Instance.Play("e_1");
		onPoppupEndLibrary();
	}
	
	void OnTwitterPost()
	{
		// Points are granted once per character, since isTwitter is saved to the database. The
		// success toast is shown on every call.
		if (mCharecter.isTwitter == false)
		{
			Singleton<UserInfoManager>.Instance.addPoint(Integers.POINT_TWITTER);
			mCharecter.isTwitter = true;
			Singleton<DBManager>.Instance.update(mCharecter);
			mSpriteTwitter.SetActive(false);
			Singleton<EventManager>.Instance.refresh();
			Singleton<AudioManager>.Instance.Play("e_4_3");
		}

		SceneBase.Instance.showToast(Localization.Get("TEXT_TWITTER_SUCCESS", true));
		TwitterClick = false;
	}
	
	public void OnTwitterPostFail()
	{
		TwitterClick = false;
	}
	
	/// <summary>
	/// TwitterClick blocks repeated taps until the success or failure callback resets it.
	/// </summary>
	public void onTwitter()
	{
		if (TwitterClick == true)
		{
			return;
		}
		TwitterClick = true;

		Singleton<AudioManager>.Instance.Play("e_1");

		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		// One star per class number; class 3 gives "★★★".
		for (int i = 0; i < mChInfo.chclass; i++)
		{
			sb.Append("★");
		}
		string title = string.Format(Localization.Get("TEXT_TWITTER_1", true) , sb.ToString());

		string message = string.Format(Localization.Get("TEXT_TWITTER_2", true), mChInfo.name); 
		string sendMessage = string.Format(Localization.Get("TEXT_TWITTER_3", true) , sb.ToString(), mChInfo.name);

		// The callbacks are assigned before sending, so whichever result comes back reaches this
		// popup.
		SceneBase.Instance.TwitterCapture.TwitterPostSuccess = OnTwitterPost;
		SceneBase.Instance.TwitterCapture.TwitterPostFail = OnTwitterPostFail;
		SceneBase.Instance.TwitterCapture.SendTwitterGetCh(mSpriteCharecter.sprite2D, title, message, sendMessage);
	}
}
