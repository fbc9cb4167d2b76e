/*
 * Shows one character's detail sheet: portrait, class stars, texts, widget price and which
 * episodes and illustration the character's level has unlocked. popupAnimation must run first,
 * because it loads mChInfo and mCharecter, which every button handler reads. The illustration
 * comes from a remote asset bundle: onIllust starts the request, and the download-complete
 * delegate set in OnEnable routes the result to illustDownloadComplete. Buying the widget goes
 * through the shared item-buy popup, which calls back into widgetBuy.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PopupChInfo : Layer
{
	public GameObject		mSpriteBg;

	public UIScrollView		mScrollView;

	public UI2DSprite		mSpriteCh;
	public UISprite			mSpriteIcon;
	public UISprite			mSpriteWidget;

	public UILabel			mLabelName;
	public UILabel			mLabelSubName;
	public UILabel			mLabelOrigin;
	public UILabel			mLabelArea;
	public UILabel			mLabelWidget;
	public GameObject		mGemWidget;

	public GameObject		mLabelText;

	public UILabel			mLabelInfo;
	public UILabel			mLabelTip;
	public UILabel			mLabelLock;

	public UIButton			mBtnIllust;
	public GameObject		mLockIllust;
	public UIButton			mBtnWidget;

	public UIButton[]		mBtnEpisode;
	public GameObject[]		mEpisodeCheck;
	public GameObject[]		mEpisodeNew;
	public UISprite[]		mSpriteStar;

	public PrefabInfoButton	mInfoButton;

	private DataChInfo			mChInfo;
	private DBCharecter			mCharecter;

	private void Awake()
	{

	}
	
	public override void onEndLayer() { onClose(); }

	public override void OnEnable()
	{
		base.OnEnable();


		mLabelTip.text = Singleton<JsonDataManager>.Instance.getTip(Integers.TIP_LIBRARY_BOTTOM).Replace("\\n", "\n");
		Singleton<AssetBundleManager>.Instance.downloadProgress	= null;
		// The delegate is registered only while this popup is enabled and is cleared in OnDisable.
		// A download that finishes after the popup closes therefore does not reach
		// illustDownloadComplete.
		Singleton<AssetBundleManager>.Instance.downloadComplete = new AssetBundleManager.OnDownLoadNotification(illustDownloadComplete);;
	}

	public override void OnDisable()
	{
		base.OnDisable();

		Singleton<AssetBundleManager>.Instance.downloadComplete	= null;
	}

	public void popupAnimation(int chIndex)
	{
		gameObject.SetActive(true);
		
		// mChInfo holds the static character data and mCharecter holds the player's saved progress
		// for the same index. Both are read by all later handlers.
		mChInfo		= Singleton<DBManager>.Instance.getChInfo(chIndex);
		mCharecter	= Singleton<DBManager>.Instance.selectCharecter(chIndex);

		mInfoButton.mLabelText.text = string.Format(Localization.Get("STRING_TIP_CH", true), mChInfo.point, mCharecter.level);

		string filePath	= Strings.getAssetBundleFile(Integers.ASSETBUNDLE_STORY_CH);
		AssetBundle			bundle	= Singleton<AssetBundleManager>.Instance.getAssetBundle(filePath);

		// The sprite name is built from the one-based index: chIndex 0 loads "ch1_b_1". The story
		// bundle must already be loaded, because getAssetBundle is used without a download.
		mSpriteCh.sprite2D			= bundle.LoadAsset(string.Format("ch{0:D}_b_1", chIndex + 1), typeof(Sprite)) as Sprite;
		mSpriteCh.MakePixelPerfect();
		mSpriteCh.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
		mSpriteIcon.spriteName		= string.Format("class_{0:D}", mChInfo.chclass);

		mLabelName.text				= mChInfo.name;
		mLabelSubName.text			= mChInfo.subname;
		mLabelOrigin.text			= mChInfo.origin;
		mLabelArea.text				= mChInfo.area;
		mLabelWidget.text			= mChInfo.widget_price.ToString();
		// ILLUST_LEVEL is indexed by chclass minus one, so chclass is treated as starting at 1.
		// For example, chclass 3 reads ILLUST_LEVEL[2], and the label shows "level/required".
		mLabelLock.text				= string.Format("{0}/{1}", mCharecter.level, Integers.ILLUST_LEVEL[mChInfo.chclass - 1]);

		switch(mChInfo.widget_currency)
		{
			case Integers.CURRENCY_GOLD: mSpriteWidget.spriteName = "iteam_p0_f_2";		break;
			case Integers.CURRENCY_GEM: mSpriteWidget.spriteName = "iteam_p0_f_3";		break;
		}

		// Stars up to the class count get "star_2" and the rest get "star_1". For example, chclass
		// 2 with four stars gives two of each.
		for(int i=0; i<mSpriteStar.Length; i++)
		{
			if(mChInfo.chclass > i)
				mSpriteStar[i].spriteName = "star_2";
			else					
				mSpriteStar[i].spriteName = "star_1";
		}

		// While town building 0 has value 0, a fixed prompt replaces the character's info text.
		if(Singleton<UserInfoManager>.Instance.getTownBuildInfo(0) == 0)
			mLabelInfo.text	= Localization.Get("MENT_LIBRARY_UP", true);
		else
			mLabelInfo.text = mChInfo.info.Replace("\\n", "\n");

		// ident.
		if(mCharecter.isWidget)				
		{
			// An owned widget hides the price block and moves the text down to y -13. Otherwise
			// the price shows and the text sits at y 12.7. widgetBuy repeats the owned layout
			// after a purchase.
			mGemWidget.SetActive(false);
			mLabelText.transform.localPosition = new Vector3(0, -13, 0);
		}
		else								
		{
			mGemWidget.SetActive(true);
			mLabelText.transform.localPosition = new Vector3(0, 12.7f, 0);
		}

		// check episode unlock.
		for(int i=0; i<mBtnEpisode.Length; i++)
		{
			// Episodes below the character's level are playable. At level 3, buttons 0 to 2 are
			// enabled and the rest show their lock check, with the new-story marker forced off.
			if(i < mCharecter.level)
			{
				mBtnEpisode[i].enabled = true;
				mEpisodeCheck[i].SetActive(false);

				// new story.
				bool isNew = Singleton<UserInfoManager>.Instance.getChStoryNew(mCharecter.chIndex, i);
				mEpisodeNew[i].SetActive(isNew);
			}
			else
			{
				mBtnEpisode[i].enabled = false;
				mEpisodeCheck[i].SetActive(true);
				mEpisodeNew[i].SetActive(false);
			}

		}

		// check illust unlock.
		if(mCharecter.level >= Integers.ILLUST_LEVEL[mChInfo.chclass - 1])
		{
			mBtnIllust.enabled = true;
			mLockIllust.SetActive(false);
		}
		else
		{
			mBtnIllust.enabled = false;
			mLockIllust.SetActive(true);
		}

		mScrollView.SetDragAmount(0f, 0f, false);
	}

	public void onIllust()
	{
		Singleton<AudioManager>.Instance.Play("e_1");

		// The same level check as in popupAnimation runs again here, so a locked illustration only
		// produces a toast, even though the button is disabled.
		if(mCharecter.level >= Integers.ILLUST_LEVEL[mChInfo.chclass - 1])
		{
			SceneBase.Instance.showLoading(true );

			string url = Strings.URL_ASSETBUNDLE_PATH + mChInfo.illust;
			Singleton<AssetBundleManager>.Instance.assetBundleRequest(url, Integers.ASSETBUNDLE_VERSION);
		}
		else
		{
			SceneBase.Instance.showToast(Localization.Get("MENT_ILLUST_DONT", true ));
		}
	}

	private void illustDownloadComplete(bool isSuccess)
	{
		SceneBase.Instance.showLoading(false );

		if(isSuccess)
		{
			// The sprite is fetched by the same illust name that formed the download URL.
			Sprite tex = Singleton<AssetBundleManager>.Instance.getObject(mChInfo.illust, typeof(Sprite)) as Sprite;
			SceneBase.Instance.popupIllust.show(tex, mChInfo.chIndex);
		}
		else
		{
			SceneBase.Instance.showToast(Localization.Get("MENT_RETRY_INTERNET", true));
		}
	}

	private void widgetBuy()
	{
		// Currency 2 is paid in gems and 1 in gold. If the balance is too low, a toast appears and
		// the method returns before anything is granted. Any other currency value skips payment
		// and still grants the widget.
		switch (mChInfo.widget_currency)
		{
			case 2:
				{
					Singleton<AudioManager>.Instance.Play("e_7");
					int gem = Singleton<UserInfoManager>.Instance.getGem();
					if (gem >= mChInfo.widget_price)
					{
						Singleton<UserInfoManager>.Instance.minusGem(mChInfo.widget_price);
						Singleton<EventManager>.Instance.refresh();
					}
					else
					{
						SceneBase.Instance.showToast(Localization.Get("MENT_LOW_GEM", true));
						return;
					}
					break;
				}
			case 1:
				{
					Singleton<AudioManager>.Instance.Play("e_7");
					int gold = Singleton<UserInfoManager>.Instance.getGold();
					if (gold >= mChInfo.widget_price)
					{
						Singleton<UserInfoManager>.Instance.minusGold(mChInfo.widget_price);
						Singleton<EventManager>.Instance.refresh();
					}
					else
					{
						SceneBase.Instance.showToast(Localization.Get("MENT_LOW_GOLD", true));
						return;
					}
					break;
				}
		}

		Singleton<EventManager>.Instance.refresh();

		// Ownership is saved to the database before the layout changes and the Android widget is
		// added.
		mCharecter.isWidget			= true;
		Singleton<DBManager>.Instance.update(mCharecter);

		mGemWidget.SetActive(false);
		mLabelText.transform.localPosition = new Vector3(0, -13, 0);

		AndroidWidgetPlugin.Instance.addWidgetCharecter(mCharecter.chIndex);
	}

	public void onWidget()
	{
		Singleton<AudioManager>.Instance.Play("e_1");

		// An owned widget is added straight away. Otherwise the buy popup opens with widgetBuy as
		// its confirm callback.
		if(mCharecter.isWidget)
			AndroidWidgetPlugin.Instance.addWidgetCharecter(mCharecter.chIndex);
		else
		{
			string ment	= string.Format(Localization.Get("MENT_BUY_ITEM", true), Localization.Get("STRING_WIDGET", true));
			SceneBase.Instance.popupItemBuy.popupAnimation(ment, mChInfo.widget_currency, mChInfo.widget_price, widgetBuy );
		}
	}

	public void onEpisode(GameObject gameObject)
	{
		Singleton<AudioManager>.Instance.Play("e_1");

		// The button's GameObject name must be its zero-based episode index, because it is parsed
		// and used to index mEpisodeNew.
		int	index	= int.Parse(gameObject.name);

		if(mEpisodeNew[index].activeSelf)
		{
			mEpisodeNew[index].SetActive(false);
			Singleton<UserInfoManager>.Instance.setChStoryNew(mCharecter.chIndex, index, false);
		}

		// For example, chIndex 0 and index 2 give "Xml/<language>/ch1_3", which is passed to the
		// Talk scene under the key "filepath".
		string filepath		= string.Format("Xml/{0}/ch{1:D}_{2:D}", SceneBase.LANGUAGE_TYPE, mCharecter.chIndex+1, index+1);

		Dictionary<string, object>	data	= new Dictionary<string, object>();
		data.Add("filepath", filepath);

		// The flag is set just before the Talk scene is pushed on top of this popup.
		dontRemoveOnce	= true;
		Singleton<SceneManager>.Instance.action(SceneManager.ACTION_PUSHFORADD, "Talk", data);
	}

	public void onClose()
	{
		Singleton<AudioManager>.Instance.Play("e_1");

		// This popup is destroyed rather than hidden, so popupAnimation must be called on a fresh
		// instance each time.
		Destroy(gameObject);
	}
}
