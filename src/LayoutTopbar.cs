/*
 * Shows the player's gold, gem, ticket and point counts and opens the matching purchase popups.
 * The labels are filled on Start and again whenever EventManager raises refreshNotification while
 * the bar is enabled.
 */
using UnityEngine;

public class LayoutTopbar : MonoBehaviour {
	public UILabel mLabelGold;
	public UILabel mLabelGem;
	public UILabel mLabelTicket;
	public UILabel mLabelPoint;

	// Use this for initialization
	void Start () {
		updateLabels ();
	}

	void updateLabels() {
		mLabelGold.text = Singleton<UserInfoManager>.Instance.getGold().ToString();
		mLabelGem.text = Singleton<UserInfoManager>.Instance.getGem().ToString();
		mLabelTicket.text = Singleton<UserInfoManager>.Instance.getTicket().ToString();
		mLabelPoint.text = Singleton<UserInfoManager>.Instance.getPoint().ToString();
	}

	void OnEnable() {
		// Adding the handler here and removing it in OnDisable keeps a hidden bar from being
		// called and prevents duplicate handlers when it is enabled again.
		Singleton<EventManager>.Instance.refreshNotification += updateLabels;
	}

	void OnDisable() {
		Singleton<EventManager>.Instance.refreshNotification -= updateLabels;
	}

	public void onBack() {
		// Every button plays the same click sound before it acts.
		Singleton<AudioManager>.Instance.Play("e_1");
		Singleton<SceneManager>.Instance.action (SceneManager.ACTION_POP, null, null);
	}

	public void onPoint() {
		Singleton<AudioManager>.Instance.Play("e_1");
		SceneBase.Instance.popupPointBuy.popupAnimation ();
	}

	public void onTicket() {
		Singleton<AudioManager>.Instance.Play("e_1");
		SceneBase.Instance.popupGold.popupGold ();
	}

	public void onGem() {
		Singleton<AudioManager>.Instance.Play("e_1");
		SceneBase.Instance.popupGold.popupGem ();
	}

	public void onGold() {
		Singleton<AudioManager>.Instance.Play("e_1");
		SceneBase.Instance.popupGold.popupGold ();
	}
}
