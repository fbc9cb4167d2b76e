/*
 * Shows the quest button's completion mark from the current quest process, redraws on
 * questNotification, and animates every 8 to 14 seconds.
 */
using UnityEngine;
using System.Collections;

public class ButtonQuest : MonoBehaviour {
	public UISprite mSpriteIcon;
	public Animation mAnimation;
	
	IEnumerator randomAnimation() {
		while(true) {
			yield return new WaitForSeconds(Random.Range(8, 15));
			mAnimation.Play();
		}
	}
	void OnEnable() {
		Singleton<EventManager>.Instance.questNotification += updateLayout;
		
		int index = Singleton<UserInfoManager>.Instance.getQuestIndex();
		// Past the last quest, the button hides itself; that deactivation runs OnDisable, which
		// removes the handler added just above.
		if (index >= Singleton<JsonDataManager>.Instance.getQuestCount()){
			gameObject.SetActive(false);
			return;
		}
		
		updateLayout();
		StartCoroutine(randomAnimation());
	}
	
	void OnDisable() {
		Singleton<EventManager>.Instance.questNotification -= updateLayout;
		StopAllCoroutines();
	}
	
	void updateLayout() {
		switch(Singleton<UserInfoManager>.Instance.getQuestProcess()) {
			case Integers.QUEST_ING:
				mSpriteIcon.gameObject.SetActive(false);
				break;
				
			case Integers.QUEST_COMPLETE:
				mSpriteIcon.gameObject.SetActive(true);
				mSpriteIcon.spriteName = "quest_6_2";
				break;
				
			// Hides the whole button; a process value not listed here leaves the layout unchanged.
			case Integers.QUEST_NONE:
				gameObject.SetActive(false);
				break;
		}
	}
}
