/*
 * Plays a scripted dialogue read from an XML list of TalkData entries, one entry per step.
 * setDictionary loads the list from the "filepath" data and shows the first entry. Each tap goes
 * through onNext, which either advances at once or runs a fade that advances while the screen is
 * covered. loadTalkData picks a layout by entry type (narration, a character bubble or a choice),
 * and a choice sets mTag so that later entries tagged for other choices are skipped. Past the last
 * entry the scene pops and reports a quest code.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneTalk : Scene
{
	/// <summary>
	/// Separates the options inside select_message and select_tag; empty parts are kept, so part i
	/// of both strings describes the same option.
	/// </summary>
	public const string TOKEN = "*/*";
	
	public GameObject mAniFadeInOut;
	
	public UI2DSprite mSpriteBg;
	
	public GameObject mLayoutTextBox;
	public GameObject mLayout3Buttons;
	public GameObject mLayout2Buttons;
	public UIButton[] m3Buttons;
	public UIButton[] m2Buttons;
	
	public UILabel mLabelName;
	public UILabel mLabelText;
	
	public LayoutCharecter mLayoutChLeft;
	public LayoutCharecter mLayoutChCenter;
	public LayoutCharecter mLayoutChRight;
	
	public GameObject mNameBg;
	
	public GameObject mTouch;
	
	private List<TalkData> mTalkDatas;
	/// <summary>
	/// mTalkIndex is the entry on screen; mTag is the tag of the last choice picked, 0 until a
	/// choice is made.
	/// </summary>
	private int mTalkIndex;
	private int mTag = 0;
	
	/// <summary>
	/// True while fadeInOut runs, so onNext drops taps until the fade ends.
	/// </summary>
	private bool mIsAnimation;
	
	private AssetBundle mAssetBundleBg;
	private AssetBundle mAssetBundleCh;
	
	private bool mIsChStory = false;

	// Use this for initialization
	void Start ()
	{
		// Both bundles are kept for the scene's life; baseLayout loads every background and
		// character sprite from them by asset name.
		string file = Strings.getAssetBundleFile(Integers.ASSETBUNDLE_STORY_BG);
		mAssetBundleBg = AssetBundleManager.Instance.getAssetBundle(file);
		
		file = Strings.getAssetBundleFile(Integers.ASSETBUNDLE_STORY_CH);
		mAssetBundleCh = AssetBundleManager.Instance.getAssetBundle(file);
	}
	
	public override void setDictionary(Dictionary<string, object> datas)
	{
		base.setDictionary(datas);
		string path = (string)getData("filepath");
		// loadTalkData reads entry 0 right away, so the list must hold at least one entry.
		mTalkDatas = XmlParser.Read<TalkData>(path, false, false);
		
		loadTalkData();
		
		// A path under Xml/<language>/ch marks a character story; the flag only changes which
		// quest code onNextCallback reports at the end.
		string checkFilePath = string.Format("Xml/{0}/ch", SceneBase.LANGUAGE_TYPE);
		if (path.StartsWith(checkFilePath))
		{
			mIsChStory = true;
		}
	}
	
	private void loadTalkData()
	{
		// A tagged entry shows only when its tag equals the last choice. For example, after
		// picking the button named "2", entries tagged 1 or 3 are skipped and entries tagged 0 or
		// 2 are shown. Skipped entries return before their bgm or sound can play.
		if (mTalkDatas[mTalkIndex].tag != 0)
		{
			if (mTag != mTalkDatas[mTalkIndex].tag)
			{
				onNextCallback();
				return;
			}
		}
		
		// A type matching no case changes no layout, but its bgm and sound still play.
		switch (mTalkDatas[mTalkIndex].type)
		{
		case Integers.XML_TYPE_TALK:
			loadTalkLayout(mTalkDatas[mTalkIndex]);
			break;
		
		case Integers.XML_TYPE_TALK_LEFT:
		case Integers.XML_TYPE_TALK_CENTER:
		case Integers.XML_TYPE_TALK_RIGHT:
			loadCharecterLayout(mTalkDatas[mTalkIndex]);
			break;
		
		case Integers.XML_TYPE_CHOICE:
			addChoiceLayout(mTalkDatas[mTalkIndex]);
			break;
		}
		
		if (mTalkDatas[mTalkIndex].bgm != null && mTalkDatas[mTalkIndex].bgm.Equals(string.Empty) == false)
		{
			AudioManager.Instance.PlayMusic(mTalkDatas[mTalkIndex].bgm);
		}
		
		if (mTalkDatas[mTalkIndex].sound != null && mTalkDatas[mTalkIndex].sound.Equals(string.Empty) == false)
		{
			AudioManager.Instance.Play(mTalkDatas[mTalkIndex].sound);
		}
	}
	
	private void baseLayout(TalkData data)
	{
		// A null background leaves the previous sprite in place. Each character slot is hidden
		// when its sprite is null, and only the slot matching the entry type shows a bubble. The
		// center figure is drawn at 1.1 scale.
		if (data.background != null)
		{
			mSpriteBg.sprite2D = mAssetBundleBg.LoadAsset(data.background.Trim(), typeof(UnityEngine.Sprite)) as UnityEngine.Sprite;
		}
		
		if (data.ch_left_sprite != null)
		{
			Sprite sprite = mAssetBundleCh.LoadAsset(data.ch_left_sprite, typeof(UnityEngine.Sprite)) as UnityEngine.Sprite;
			mLayoutChLeft.setSprite(sprite, 1.0f);
			if (data.type == Integers.XML_TYPE_TALK_LEFT && data.ch_left_message != null)
			{
				mLayoutChLeft.showTextBox(data.ch_left_message);
			} else
			{
				mLayoutChLeft.hideTextBox();
			}
			mLayoutChLeft.gameObject.SetActive(true);
		} else
		{
			mLayoutChLeft.gameObject.SetActive(false);
		}
		
		if (data.ch_center_sprite != null)
		{
			Sprite sprite = mAssetBundleCh.LoadAsset(data.ch_center_sprite, typeof(UnityEngine.Sprite)) as UnityEngine.Sprite;
			mLayoutChCenter.setSprite(sprite, 1.1f);
			if (data.type == Integers.XML_TYPE_TALK_CENTER && data.ch_center_message != null)
			{
				mLayoutChCenter.showTextBox(data.ch_center_message);
			} else
			{
				mLayoutChCenter.hideTextBox();
			}
			mLayoutChCenter.gameObject.SetActive(true);
		} else
		{
			mLayoutChCenter.gameObject.SetActive(false);
		}
		
		if (data.ch_right_sprite != null)
		{
			Sprite sprite = mAssetBundleCh.LoadAsset(data.ch_right_sprite, typeof(UnityEngine.Sprite)) as UnityEngine.Sprite;
			mLayoutChRight.setSprite(sprite, 1.0f);
			if (data.type == Integers.XML_TYPE_TALK_RIGHT && data.ch_right_message != null)
			{
				mLayoutChRight.showTextBox(data.ch_right_message);
			} else
			{
				mLayoutChRight.hideTextBox();
			}
			mLayoutChRight.gameObject.SetActive(true);
		} else
		{
			mLayoutChRight.gameObject.SetActive(false);
		}
	}
	
	private void loadCharecterLayout(TalkData data)
	{
		// Hides the main text box and both button rows, so only the character bubbles show.
		mLayoutTextBox.gameObject.SetActive(false);
		mLayout3Buttons.SetActive(false);
		mLayout2Buttons.SetActive(false);
		
		baseLayout(data);
	}
	
	private void loadTalkLayout(TalkData data)
	{
		mLayoutTextBox.gameObject.SetActive(true);
		mLabelText.gameObject.SetActive(true);
		mLayout3Buttons.SetActive(false);
		mLayout2Buttons.SetActive(false);
		
		baseLayout(data);
		
		// With no name, the name plate is hidden as well as cleared.
		if (data.name != null)
		{
			mLabelName.text = data.name;
			mNameBg.SetActive(true);
		} else
		{
			mLabelName.text = string.Empty;
			mNameBg.SetActive(false);
		}
		
		if (data.message != null)
		{
			mLabelText.text = data.message;
		} else
		{
			mLabelText.text = string.Empty;
		}
	}
	
	private void addChoiceLayout(TalkData data)
	{
		mLayoutTextBox.gameObject.SetActive(true);
		mLabelText.gameObject.SetActive(false);
		// Tapping the screen can't advance past a choice; only onChoiceButton moves on.
		mTouch.SetActive(false);
		
		string[] select_messages = data.select_message.Split(new string[] { TOKEN }, System.StringSplitOptions.None);
		string[] select_tags = data.select_tag.Split(new string[] { TOKEN }, System.StringSplitOptions.None);
		
		// Only two or three options show buttons. Each loop runs over the whole button array, so
		// both split strings need at least that many parts. The tag goes into the button's name
		// for onChoiceButton to parse.
		int length = select_messages.Length;
		switch (length)
		{
		case 2:
			mLayout2Buttons.SetActive(true);
			for (int i=0; i<m2Buttons.Length; i++)
			{
				m2Buttons[i].GetComponentInChildren<UILabel>().text = select_messages[i];
				m2Buttons[i].name = select_tags[i];
			}
			break;
		
		case 3:
			mLayout3Buttons.SetActive(true);
			for (int i=0; i<m3Buttons.Length; i++)
			{
				m3Buttons[i].GetComponentInChildren<UILabel>().text = select_messages[i];
				m3Buttons[i].name = select_tags[i];
			}
			break;
		}
		
		if (data.name != null)
		{
			mLabelName.text = data.name;
		} else
		{
			mLabelName.text = string.Empty;
		}
	}
	
	public void onChoiceButton(GameObject gameObject)
	{
		// The button's name holds the tag copied from select_tag, so it must parse as an int. The
		// tag must be set before advancing, or the filter would still use the old choice. Touch is
		// turned back on first, so a choice that comes next can turn it off again.
		mTag = int.Parse(gameObject.name);
		mTouch.SetActive(true);
		
		onNextCallback();
	}
	
	public void onNextCallback()
	{
		mTalkIndex++;
		// Past the last entry the scene pops and a quest code is reported instead of loading a
		// layout.
		if (mTalkIndex >= mTalkDatas.Count)
		{
			SceneManager.Instance.action(SceneManager.ACTION_POP, null, null);
			if (mIsChStory)
			{
				SceneBase.Instance.setQuestData(Integers.QCODE_READ_STORY_CAN);
				
			} else
			{
				SceneBase.Instance.setQuestData(Integers.QCODE_READ_STORY_BUILD);
			}
		} else
		{
			loadTalkData();
		}
	}
	
	/// <summary>
	/// One second fading to opaque, then the advance happens while covered, then one second back to
	/// clear, so a fade takes about two seconds.
	/// </summary>
	IEnumerator fadeInOut()
	{
		float FADE_DURATION = 1.0f;
		
		mIsAnimation = true;
		mAniFadeInOut.SetActive(true);
		
		UI2DSprite sprite = mAniFadeInOut.GetComponentInChildren<UI2DSprite>();
		TweenAlpha tweenAlpha = TweenAlpha.Begin (sprite.gameObject, FADE_DURATION, 1.0f);
		tweenAlpha.from = 0.0f;
		yield return new WaitForSeconds(FADE_DURATION);
		
		onNextCallback();
		
		tweenAlpha = TweenAlpha.Begin (sprite.gameObject, FADE_DURATION, 0.0f);
		tweenAlpha.from = 1.0f;
		yield return new WaitForSeconds(FADE_DURATION);
		
		mAniFadeInOut.SetActive(false);
		mIsAnimation = false;
	}

	public void onNext()
	{
		// A tap during a fade is ignored; the fade advances on its own.
		if (mIsAnimation)
			return;
		
		if (mTalkDatas == null)
		{
			SceneManager.Instance.action(SceneManager.ACTION_POP, null, null);
			return;
		}
		
		// The animation value is read from the entry being left, so the fade plays on the way out
		// of that entry.
		if (mTalkDatas[mTalkIndex].animation == 2)
		{
			StartCoroutine(fadeInOut());
		} else
		{
			onNextCallback();
		}
	}
}
