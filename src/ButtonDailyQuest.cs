/*
 * Shows a completion mark when the daily quest is complete or getBonusMisson returns at least 1,
 * and redraws on dailyQuestNotification; the handler is added on enable and removed on disable.
 * While enabled, it also plays the button animation every 8 to 14 seconds.
 */
using UnityEngine;
using System.Collections;

public class ButtonDailyQuest : MonoBehaviour {
	public UISprite mSpriteIcon;
	public Animation mAnimation;
	
	IEnumerator randomAnimation() {
		while(true) {
			yield return new WaitForSeconds(Random.Range(8, 15));
			mAnimation.Play();
		}
	}
	void OnEnable() {
		Singleton<EventManager>.Instance.dailyQuestNotification += updateLayout;
		updateLayout();
		StartCoroutine(randomAnimation());
	}
	
	void OnDisable() {
		Singleton<EventManager>.Instance.dailyQuestNotification -= updateLayout;
		StopAllCoroutines();
	}
	
	void updateLayout() {
		if (Singleton<DBManager>.Instance.isCompleteDailyQuest() || Singleton<UserInfoManager>.Instance.getBonusMisson() >= 1) {
			mSpriteIcon.gameObject.SetActive(true);
			mSpriteIcon.spriteName = "quest_6_2";
		} else {
			mSpriteIcon.gameObject.SetActive(false);
		}
	}
}
