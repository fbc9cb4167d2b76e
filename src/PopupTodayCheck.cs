/*
 * Daily check-in popup. popupAnimation replays the background fade and shows the gold message. It
 * then resets daily quests and the ad count, grants the gold and fires a refresh. The back key and
 * onOk both just hide it.
 */
using UnityEngine;

public class PopupTodayCheck : Layer
{
	public GameObject mSpriteBg;
	public UI2DSprite mSpriteAlphaBg;

	public UILabel mLabelGold;

	void Awake ()
	{
		isStatic = true;
	}

	//////////////////////////////////////////////////////BackKey//////////////////////////////////////////////////////
	public override void onEndLayer()
	{
		onOk();
	}
	//////////////////////////////////////////////////////BackKey//////////////////////////////////////////////////////

	public void popupAnimation(int gold) {
		Singleton<AudioManager>.Instance.Play("e_15");

		TweenAlpha alphaBg = mSpriteAlphaBg.GetComponent<TweenAlpha>();
		// Rewinding first lets the fade play again from the start each time the popup opens.
		alphaBg.ResetToBeginning();
		alphaBg.PlayForward();
		
		gameObject.SetActive(true);
		mLabelGold.text = string.Format(Localization.Get("MENT_TODAY_CHECK", true), gold);

		SceneBase.Instance.initDailyQuest();
		Singleton<UserInfoManager>.Instance.setUnityAdCount(0);
		Singleton<UserInfoManager>.Instance.addGold(gold);
		// Refresh is fired after the gold and quest changes, so listeners redraw with the new
		// values.
		Singleton<EventManager>.Instance.refresh();
		Singleton<AudioManager>.Instance.Play("e_4_1");
	}

	public void onOk() {
		Singleton<AudioManager>.Instance.Play("e_1");
		gameObject.SetActive(false);
	}
}
