/*
 * Popup that rewards gold for following a link. onLink sets a flag and opens the URL. When the app
 * then pauses, OnApplicationPause sees the flag, grants the gold, shows a toast, disables main
 * button 0 and hides the popup.
 */
using UnityEngine;

public class PopupYellowId : Layer
{
	public UILabel mLabelGold;

	private bool mMoveLink;

	void Start() {
		// The label is filled with the reward amount once, when the popup first starts.
		mLabelGold.text = string.Format(Localization.Get("MENT_YEELOWID", true), Integers.GOLD_YELLOW_ID);
	}

	//////////////////////////////////////////////////////BackKey//////////////////////////////////////////////////////
	public override void onEndLayer()
	{
		onClose();
	}
	//////////////////////////////////////////////////////BackKey//////////////////////////////////////////////////////
	public void popupAnimation() {
		gameObject.SetActive(true);
	}

	public void onClose()
	{
		Singleton<AudioManager>.Instance.Play("e_1");
		gameObject.SetActive(false);
	}

	void OnApplicationPause(bool pause) {
		if (pause){
			// A pause without an earlier onLink grants nothing.
			if (mMoveLink == true){
				Singleton<UserInfoManager>.Instance.addGold(Integers.GOLD_YELLOW_ID);
				Singleton<AudioManager>.Instance.Play("e_4_1");
				Singleton<EventManager>.Instance.refresh();		
				string toastMsg = string.Format(Localization.Get("STRING_GET_GOLD", true), Integers.GOLD_YELLOW_ID);
				SceneBase.Instance.showToast(toastMsg);
				Singleton<UserInfoManager>.Instance.setMainButtonActive(0,false);
				gameObject.SetActive(false);
			}

		}
	}

	public void onLink() {
		mMoveLink = true;
		Application.OpenURL ("http://channel.example/home/@game");
	}

}
